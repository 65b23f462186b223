// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.Commands (Command, Result, RunMode, Style, CommandStyleAttribute).
using System;
using System.Collections.Generic;

namespace Rhino.Commands
{
    /// <summary>What a command returns.</summary>
    public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3 }

    /// <summary>How a command is run.</summary>
    public enum RunMode { Interactive = 0, Scripted = 1 }

    /// <summary>Command style flags.</summary>
    [Flags]
    public enum Style { ScriptRunner = 2, NotFileAction = 32 }

    /// <summary>Marks a command class with style flags.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styleFlags) { }
    }

    /// <summary>A command the user runs by its English name.</summary>
    public abstract class Command
    {
        static readonly List<Command> registered = new List<Command>();
        static int depth;

        /// <summary>Stand-in only: every command made so far, in order of creation.</summary>
        public static IReadOnlyList<Command> Registered => registered;

        protected Command() { registered.Add(this); }

        public abstract string EnglishName { get; }

        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);

        /// <summary>Stand-in only: runs the command interactively, as typing its name does.</summary>
        public Result Execute(RhinoDoc doc) => Run(doc, RunMode.Interactive);

        internal Result Run(RhinoDoc doc, RunMode mode)
        {
            depth++;
            try { return RunCommand(doc, mode); }
            catch (RhinoApp.EndOfInputException) when (depth == 1) { return Result.Cancel; }
            finally { if (--depth == 0) RhinoApp.pushback.Clear(); }
        }

        internal static Command Find(string name)
        {
            for (int i = registered.Count - 1; i >= 0; i--)
                if (string.Equals(registered[i].EnglishName, name, StringComparison.OrdinalIgnoreCase)) return registered[i];
            return null;
        }
    }
}
