// Stand-in for the Rhino host program (a CAD system, not rebuilt here): loads a plug-in as Rhino does and runs
// commands typed on its command line (standard input, or RhinoApp.CommandLineIn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

namespace RhinoHost
{
    /// <summary>The host: plug-in loading and the command runner, for the program and for tests.</summary>
    public static class Host
    {
        static readonly List<Command> commands = new List<Command>();
        static readonly Dictionary<Assembly, PlugIn> loaded = new Dictionary<Assembly, PlugIn>();
        static bool exitRequested;

        /// <summary>The commands the host runs: its own, then those of the loaded plug-ins (a later one wins a name).</summary>
        public static IReadOnlyList<Command> Commands { get { AddHostCommands(); return commands; } }

        /// <summary>The exception the last command run by Run threw (its result was Failure), else null.</summary>
        public static Exception LastException { get; private set; }

        /// <summary>Loop writes the command it read after "Command: " (for input that the terminal does not echo).</summary>
        public static bool Echo { get; set; } = true;

        /// <summary>Makes a fresh active document and loads the plug-in assembly at this path (once per process).</summary>
        public static PlugIn Load(string pluginPath)
        {
            string path = Path.GetFullPath(pluginPath);
            // As Rhino does, the plug-in's references are found in its folder, whatever version they name.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var file = Path.Combine(Path.GetDirectoryName(path), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var name = AssemblyName.GetAssemblyName(path);
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == name.FullName)
                           ?? Assembly.LoadFrom(path);
            return Load(assembly);
        }

        /// <summary>Makes a fresh active document and loads the plug-in assembly as Rhino does: creates its PlugIn class,
        /// one instance of each of its Command classes, then runs the plug-in's OnLoad. A plug-in already loaded is not
        /// loaded again. Throws when the assembly has no PlugIn class or its OnLoad fails.</summary>
        public static PlugIn Load(Assembly assembly)
        {
            AddHostCommands();
            RhinoDoc.NewActiveDoc();
            if (loaded.TryGetValue(assembly, out var done)) return done;

            var types = LoadableTypes(assembly);
            var plugInTypes = types.Where(t => Makeable(t, typeof(PlugIn))).ToList();
            if (plugInTypes.Count == 0) throw new InvalidOperationException(assembly.GetName().Name + " has no PlugIn class.");
            var plugIn = (PlugIn)Activator.CreateInstance(plugInTypes[0], true);

            var made = new List<Command>();
            foreach (var t in types.Where(t => Makeable(t, typeof(Command))))
            {
                try { made.Add((Command)Activator.CreateInstance(t, true)); }
                catch (Exception e) { Console.Error.WriteLine("Command " + t.FullName + " was not created: " + (e.InnerException ?? e)); }
            }

            string title = "Unable to load " + assembly.GetName().Name + " plug-in: initialization failed.";
            LoadReturnCode rc;
            try { rc = plugIn.Load(); }
            catch (Exception e) { throw new InvalidOperationException(title + " " + e.Message, e); }
            if (rc != LoadReturnCode.Success) throw new InvalidOperationException(title);

            commands.AddRange(made);
            loaded[assembly] = plugIn;
            return plugIn;
        }

        /// <summary>Runs the command with this English name (case-insensitive; leading _, - and ! ignored) with the active
        /// document, its prompts reading RhinoApp.CommandLineIn, and writes "Name: Result". Unknown names: Failure.</summary>
        public static Result Run(string commandName)
        {
            LastException = null;
            string name = (commandName ?? "").Trim();
            if (name.Length == 0) return Result.Nothing;
            var cmd = Find(name.TrimStart('_', '-', '!'));
            if (cmd == null)
            {
                RhinoApp.WriteLine("Unknown command: " + name);
                return Result.Failure;
            }
            Result rc;
            try { rc = cmd.Execute(RhinoDoc.ActiveDoc); }
            catch (Exception e)
            {
                LastException = e;
                Console.Error.WriteLine("Exception in " + cmd.EnglishName + ": " + e);
                rc = Result.Failure;
            }
            RhinoApp.WriteLine(cmd.EnglishName + ": " + rc);
            return rc;
        }

        /// <summary>The command line: writes "Command: ", reads a line from RhinoApp.CommandLineIn and runs it, until
        /// Exit or the end of the input. Empty lines are skipped.</summary>
        public static void Loop()
        {
            exitRequested = false;
            while (!exitRequested)
            {
                Console.Out.Write("Command: ");
                Console.Out.Flush();
                string line = RhinoApp.CommandLineIn.ReadLine();
                if (line == null) { Console.Out.WriteLine(); break; }
                if (Echo) Console.Out.WriteLine(line);
                Run(line);
            }
        }

        /// <summary>Ends Loop after the running command.</summary>
        internal static void RequestExit() => exitRequested = true;

        static Command Find(string name)
        {
            var all = Commands;
            for (int i = all.Count - 1; i >= 0; i--)
                if (string.Equals(all[i].EnglishName, name, StringComparison.OrdinalIgnoreCase)) return all[i];
            return null;
        }

        static void AddHostCommands()
        {
            if (commands.Count > 0) return;
            commands.AddRange(new Command[]
            {
                new LineCommand(), new PolylineCommand(), new PointCommand(), new BoxCommand(), new BlockCommand(), new MoveCommand(), new MoveVertexCommand(), new DeleteCommand(), new ListCommand(), new ExitCommand(), new ExplodeCommand(),
            });
        }

        static Type[] LoadableTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e)
            {
                foreach (var le in e.LoaderExceptions.Where(x => x != null).Select(x => x.Message).Distinct())
                    Console.Error.WriteLine("Type not loaded from " + assembly.GetName().Name + ": " + le);
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        static bool Makeable(Type t, Type baseType) =>
            t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && baseType.IsAssignableFrom(t) &&
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }
}
