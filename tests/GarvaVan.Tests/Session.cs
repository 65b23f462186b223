using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using RhinoHost;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The program as Rhino starts it: the host loads GarvaVan once per run (its OnLoad runs against the database
    /// folder set here, where a newer release is recorded), and each test gets a fresh document and database folder.
    /// Commands run through the host's runner with scripted command-line answers.
    /// </summary>
    internal static class Session
    {
        public static readonly string LoadFolder;
        public static readonly string PipingAtLoad;
        /// <summary>The document event handlers attached when the load ended, by event name.</summary>
        public static readonly Dictionary<string, Delegate[]> HandlersAtLoad;

        static Session()
        {
            LoadFolder = TestDb.Fresh();
            using (var db = new generalEntities())
            {
                db.PluginParameter.Add(new PluginParameter { Plugin = "GarvaVan", Name = "Version", Value = "99.1.0", Info = "Faster pipes\\nNew menus" });
                db.SaveChanges();
            }
            csDbConfig.pipingBaseStr = null;
            Host.Load(typeof(GarvaVanPlugIn).Assembly);
            PipingAtLoad = csDbConfig.pipingBaseStr;
            HandlersAtLoad = new[] { "AddRhinoObject", "ReplaceRhinoObject", "DeleteRhinoObject" }.ToDictionary(e => e, Subscribers);
        }

        /// <summary>The handlers attached to a static event of RhinoDoc.</summary>
        public static Delegate[] Subscribers(string eventName) =>
            ((Delegate)typeof(RhinoDoc).GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.GetInvocationList() ?? new Delegate[0];

        public static string Start()
        {
            var folder = TestDb.Fresh();
            RhinoDoc.NewActiveDoc();
            return folder;
        }

        public static (Result result, string output) Run(string command, string answers = "", Dialogs dialogs = null)
        {
            RhinoApp.CommandLineIn = new StringReader(answers);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            var result = Result.Nothing;
            try { (dialogs ?? new Dialogs()).Run(() => result = Host.Run(command)); }
            finally { Console.SetOut(console); }
            return (result, output.ToString());
        }

        /// <summary>
        /// Runs the command with these answers and answers the form it opens with fill, then closes it. A form the
        /// command shows modelessly is still open when the command returns and is answered there. Returns the
        /// command's result and the messages shown.
        /// </summary>
        public static (Result result, List<string> messages) Drive(string command, string answers, Action<Form> fill)
        {
            var done = new HashSet<Form>();
            Action<Form> once = form => { if (done.Add(form)) { fill(form); if (form.Visible) form.Close(); } };
            var before = Application.OpenForms.Cast<Form>().ToList();
            var dialogs = new Dialogs { OnForm = once };
            var (result, _) = Run(command, answers, dialogs);
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Except(before).ToList())
                dialogs.Run(() => once(form));
            return (result, dialogs.Messages);
        }
    }
}
