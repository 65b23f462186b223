// Stand-in for the Rhino host program (a CAD system, not rebuilt here): its command line keeps the windows that
// commands leave open (modeless forms) working while it waits for the next typed line.
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace RhinoHost
{
    /// <summary>Reads lines from another reader on a background thread; while waiting for one, pumps the window
    /// messages of the open forms of the calling thread.</summary>
    public sealed class CommandLineReader : TextReader
    {
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();

        public CommandLineReader(TextReader input)
        {
            var reader = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = input.ReadLine()) != null) lines.Add(line);
                }
                catch (IOException) { }
                finally { lines.CompleteAdding(); }
            }) { IsBackground = true, Name = "command line" };
            reader.Start();
        }

        /// <summary>The next line; null at the end of the input.</summary>
        public override string ReadLine()
        {
            while (!lines.IsCompleted)
            {
                bool forms = Application.OpenForms.Count > 0;
                if (lines.TryTake(out string line, forms ? 20 : Timeout.Infinite)) return line;
                if (forms) Application.DoEvents();
            }
            return null;
        }
    }
}
