// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.RhinoApp, the application's command line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Rhino.Commands;

namespace Rhino
{
    /// <summary>The application: version, command-line output and scripts.</summary>
    public static class RhinoApp
    {
        static TextReader commandLineIn;
        static readonly Stack<Queue<string>> scripts = new Stack<Queue<string>>();
        internal static readonly Queue<string> pushback = new Queue<string>();
        static int endOfInputReads;

        /// <summary>Raised when the command line keeps reading past the end of its input (a prompt loop that can't end).</summary>
        internal sealed class EndOfInputException : Exception
        {
            public EndOfInputException() : base("The command line reached the end of its input.") { }
        }

        public static Version Version { get; } = new Version(8, 0);

        /// <summary>Stand-in only: where every Get* prompt reads its answer, one line each (default Console.In).</summary>
        public static TextReader CommandLineIn
        {
            get => commandLineIn ?? Console.In;
            set => commandLineIn = value;
        }

        public static void WriteLine(string message) => Console.Out.WriteLine(message);

        /// <summary>Runs registered commands named by the script; the tokens after a name answer its prompts.</summary>
        public static bool RunScript(string script, bool echo)
        {
            if (echo) WriteLine(script);
            var tokens = new Queue<string>(Tokenize(script ?? ""));
            bool ran = false;
            scripts.Push(tokens);
            try
            {
                while (tokens.Count > 0)
                {
                    string name = tokens.Dequeue();
                    bool scripted = name.TrimStart('_', '!').StartsWith("-");
                    var cmd = Command.Find(name.TrimStart('_', '-', '!'));
                    if (cmd == null) break;
                    ran = true;
                    cmd.Run(RhinoDoc.ActiveDoc, scripted ? RunMode.Scripted : RunMode.Interactive);
                }
            }
            finally { scripts.Pop(); }
            return ran;
        }

        static IEnumerable<string> Tokenize(string script)
        {
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in script)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) yield return Answer(sb.ToString());
                    sb.Clear(); any = false;
                }
                else { sb.Append(c); any = true; }
            }
            if (any) yield return Answer(sb.ToString());
        }

        static string Answer(string token) => string.Equals(token, "_Enter", StringComparison.OrdinalIgnoreCase) ? "" : token;

        /// <summary>The next command-line answer: pushed-back values, then running scripts, then CommandLineIn; null at the end.</summary>
        internal static string ReadLine()
        {
            if (pushback.Count > 0) return pushback.Dequeue();
            foreach (var q in scripts)
                if (q.Count > 0) return q.Dequeue();
            string line = CommandLineIn.ReadLine();
            if (line == null)
            {
                if (++endOfInputReads > 20) { endOfInputReads = 0; throw new EndOfInputException(); }
            }
            else endOfInputReads = 0;
            return line;
        }
    }
}
