// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Input.Custom GetBaseClass, the command-line prompt engine, and its options.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
    /// <summary>A command-line option added to a prompt.</summary>
    public class CommandLineOption
    {
        internal string value;
        internal string[] list;
        internal OptionToggle toggle;

        internal CommandLineOption(string name) { EnglishName = name; }

        public string EnglishName { get; }

        public int CurrentListOptionIndex { get; internal set; }

        internal string Display
        {
            get
            {
                if (toggle != null) return EnglishName + "=" + toggle.Name(toggle.CurrentValue);
                if (list != null) return EnglishName + "=" + (CurrentListOptionIndex >= 0 && CurrentListOptionIndex < list.Length ? list[CurrentListOptionIndex] : "");
                return value == null ? EnglishName : EnglishName + "=" + value;
            }
        }
    }

    /// <summary>A two-state option whose value the prompt flips or sets.</summary>
    public class OptionToggle
    {
        readonly string off, on;

        public OptionToggle(bool initialValue, string offValue, string onValue)
        {
            CurrentValue = initialValue; off = offValue; on = onValue;
        }

        public bool CurrentValue { get; internal set; }

        internal string Name(bool v) => v ? on : off;
    }

    /// <summary>The base of the command-line getters: prompt, options, and what was got.</summary>
    /// <remarks>Each Get reads one line from RhinoApp.CommandLineIn: an option (Name or Name=Value), Enter (empty line),
    /// Esc or end of input (cancel), or what the getter takes (objects, a point, text).</remarks>
    public abstract class GetBaseClass : IDisposable
    {
        string prompt = "";
        readonly List<CommandLineOption> options = new List<CommandLineOption>();
        bool acceptNothing, acceptString;
        internal bool acceptPoint = true;
        GetResult result = GetResult.Cancel;
        CommandLineOption option;
        int optionIndex = -1;
        string stringResult;
        internal Point3d point = Point3d.Unset;
        internal ObjRef[] objects = new ObjRef[0];

        public void SetCommandPrompt(string prompt) => this.prompt = prompt ?? "";

        public void AcceptNothing(bool enable) => acceptNothing = enable;

        public void AcceptPoint(bool enable) => acceptPoint = enable;

        public void AcceptString(bool enable) => acceptString = enable;

        /// <summary>Accepted; the command line has no undo.</summary>
        public void AcceptUndo(bool enable) { }

        public int AddOption(string englishOption) => Add(new CommandLineOption(englishOption));

        public int AddOption(string englishOption, string englishOptionValue) =>
            Add(new CommandLineOption(englishOption) { value = englishOptionValue });

        public int AddOption(string englishOption, string englishOptionValue, bool hiddenOption) =>
            AddOption(englishOption, englishOptionValue);

        public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex) =>
            Add(new CommandLineOption(englishOptionName) { list = listValues.ToArray(), CurrentListOptionIndex = listCurrentIndex });

        public int AddOptionToggle(string englishName, ref OptionToggle toggleValue) =>
            Add(new CommandLineOption(englishName) { toggle = toggleValue });

        int Add(CommandLineOption o) { options.Add(o); return options.Count; }

        public Result CommandResult() =>
            result == GetResult.Cancel ? Result.Cancel : result == GetResult.Nothing ? Result.Nothing : Result.Success;

        public ObjRef Object(int index) => index >= 0 && index < objects.Length ? objects[index] : null;

        public ObjRef[] Objects() => (ObjRef[])objects.Clone();

        public CommandLineOption Option() => option;

        /// <summary>The chosen option's index: 1-based, in the order the options were added.</summary>
        public int OptionIndex() => optionIndex;

        public Point3d Point() => point;

        public string StringResult() => stringResult;

        public void Dispose() { }

        internal string PromptText() =>
            options.Count == 0 ? prompt + ":" : (prompt.Length > 0 ? prompt + " " : "") + "( " + string.Join("  ", options.Select(o => o.Display)) + " ):";

        /// <summary>From a parse: the line was of the getter's kind but not acceptable (already said why); ask again.</summary>
        internal const GetResult Retry = (GetResult)(-1);

        internal GetResult Done(GetResult r) { result = r; return r; }

        /// <summary>Prompts until an answer is got. parse turns a line into the getter's own result, or null when the line isn't its kind.</summary>
        internal GetResult Run(Func<string, GetResult?> parse)
        {
            option = null; optionIndex = -1; stringResult = null;
            while (true)
            {
                Console.Out.WriteLine(PromptText());
                string line = NextLine();
                if (line == null) return Done(GetResult.Cancel);
                if (line.Length == 0) return Done(acceptNothing ? GetResult.Nothing : GetResult.Cancel);
                bool? opt = TryOption(line);
                if (opt == true) return Done(GetResult.Option);
                if (opt == false) continue;
                var r = parse(line);
                if (r.HasValue)
                {
                    if (r.Value == Retry) continue;
                    return Done(r.Value);
                }
                if (acceptString) { stringResult = line; return Done(GetResult.String); }
                RhinoApp.WriteLine("Unknown command-line input: " + line);
            }
        }

        /// <summary>The next line, trimmed; "" for Enter or _Enter; null for Esc or the end of input.</summary>
        internal static string NextLine()
        {
            string line = RhinoApp.ReadLine();
            if (line == null) return null;
            line = line.Trim();
            if (line.Equals("Esc", StringComparison.OrdinalIgnoreCase) || line.Equals("_Cancel", StringComparison.OrdinalIgnoreCase)) return null;
            if (line.Equals("_Enter", StringComparison.OrdinalIgnoreCase)) return "";
            return line;
        }

        /// <summary>true: an option was chosen; false: an option was named but the answer was not valid; null: not an option.</summary>
        bool? TryOption(string line)
        {
            string text = line.TrimStart('_', '-');
            int eq = text.IndexOf('=');
            string name = (eq < 0 ? text : text.Substring(0, eq)).Trim();
            string val = eq < 0 ? null : text.Substring(eq + 1).Trim();
            int i = Match(options.Select(o => o.EnglishName).ToList(), name);
            if (i < 0) return null;
            var o = options[i];
            if (o.toggle != null)
            {
                if (val == null) o.toggle.CurrentValue = !o.toggle.CurrentValue;
                else
                {
                    int v = Match(new List<string> { o.toggle.Name(false), o.toggle.Name(true) }, val);
                    if (v < 0) { RhinoApp.WriteLine(o.EnglishName + " is " + o.toggle.Name(false) + " or " + o.toggle.Name(true)); return false; }
                    o.toggle.CurrentValue = v == 1;
                }
            }
            else if (o.list != null)
            {
                if (val == null)
                {
                    Console.Out.WriteLine(o.EnglishName + " <" + o.Display.Substring(o.EnglishName.Length + 1) + "> ( " + string.Join("  ", o.list) + " ):");
                    val = NextLine();
                    if (val == null) return false; // Esc: back to the main prompt
                    if (val.Length == 0) val = null; // Enter keeps the current value
                }
                if (val != null)
                {
                    int v = Match(o.list.ToList(), val.TrimStart('_'));
                    if (v < 0) { RhinoApp.WriteLine(val + " is not one of: " + string.Join(", ", o.list)); return false; }
                    o.CurrentListOptionIndex = v;
                }
            }
            else if (val != null) RhinoApp.pushback.Enqueue(val); // "Name=Value": the value answers the prompt the code opens next
            option = o; optionIndex = i + 1;
            return true;
        }

        /// <summary>Index of the name matching text (case-insensitive; else a unique prefix), or -1.</summary>
        static int Match(List<string> names, string text)
        {
            if (text.Length == 0) return -1;
            int i = names.FindIndex(n => string.Equals(n, text, StringComparison.OrdinalIgnoreCase));
            if (i >= 0) return i;
            var hits = Enumerable.Range(0, names.Count).Where(k => names[k] != null && names[k].StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
            return hits.Count == 1 ? hits[0] : -1;
        }

        internal static bool TryNumber(string s, out double d) =>
            double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d) && !double.IsInfinity(d);

        /// <summary>A point "x,y,z", or "x,y" on z = 0.</summary>
        internal static bool TryPoint(string s, out Point3d p)
        {
            p = Point3d.Unset;
            var parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var c = new double[3];
            for (int k = 0; k < parts.Length; k++)
                if (!TryNumber(parts[k].Trim(), out c[k])) return false;
            p = new Point3d(c[0], c[1], c[2]);
            return true;
        }

        /// <summary>A one-value prompt "Prompt &lt;default&gt;:" (RhinoGet.GetNumber, GetInteger).</summary>
        internal static Result GetValue(string prompt, bool acceptNothing, string current, Func<string, bool> parse)
        {
            while (true)
            {
                Console.Out.WriteLine(prompt + " <" + current + ">:");
                string line = NextLine();
                if (line == null) return Result.Cancel;
                if (line.Length == 0) return acceptNothing ? Result.Nothing : Result.Cancel;
                if (parse(line)) return Result.Success;
                RhinoApp.WriteLine("Not a valid value: " + line);
            }
        }
    }
}
