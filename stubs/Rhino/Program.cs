// Stand-in for the Rhino host program (a CAD system, not rebuilt here): the start. `mono Rhino.exe PlugIn.dll`
// loads the plug-in into a fresh document and reads commands from standard input until Exit or its end.
using System;
using System.Windows.Forms;
using Rhino;

namespace RhinoHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: mono Rhino.exe path/to/PlugIn.dll");
                return 2;
            }
            // An exception in a window's event handler is reported, as in Rhino, and the program goes on.
            Application.ThreadException += (s, e) => Console.Error.WriteLine("Exception in a window: " + e.Exception);
            int exitCode = 0;
            try { Host.Load(args[0]); }
            catch (Exception e)
            {
                RhinoApp.WriteLine(e.Message);
                if (e.InnerException != null) Console.Error.WriteLine(e.InnerException);
                exitCode = 1;
            }
            Host.Echo = Console.IsInputRedirected;
            RhinoApp.CommandLineIn = new CommandLineReader(Console.In);
            Host.Loop();
            return exitCode;
        }
    }
}
