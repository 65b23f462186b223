// Stand-in for the Rhino host program (a CAD system, not rebuilt here): its command line keeps the windows that
// commands leave open (modeless forms) working while it waits for the next typed line, and lets closed ones leave the
// screen.
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace RhinoHost
{
    /// <summary>Reads lines from another reader on a background thread; while waiting for one, pumps the window
    /// messages of the calling thread once a form is open or has been (a closed form's last messages remain).</summary>
    public sealed class CommandLineReader : TextReader, IMessageFilter
    {
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        bool windows;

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
            Application.AddMessageFilter(this);
        }

        /// <summary>The next line; null at the end of the input.</summary>
        public override string ReadLine()
        {
            while (!lines.IsCompleted)
            {
                bool forms = windows || Application.OpenForms.Count > 0;
                if (lines.TryTake(out string line, forms ? 20 : Timeout.Infinite)) return line;
                if (forms) Application.DoEvents();
            }
            return null;
        }

        /// <summary>Notes that windows have had messages; lets each message through.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            windows = true;
            return false;
        }
    }
}
