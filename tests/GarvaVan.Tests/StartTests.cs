/*
 * These tests check what Session's one-time plug-in load leaves behind: the commands registered,
 * the piping connection string captured at load, the version and notes read from the seeded
 * record, and one csEventHandler subscriber on each document event. They also run the version
 * check against an empty and a matching record, add the handlers twice, and drive the settings
 * form through Dialogs. Some tests depend on that shared load and on static settings such as
 * csDbConfig.companyCodeID.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using RhinoHost;
using Xunit;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The start, the settings jobs, and the handler rules they rest on.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void Start_LoadsPlugIn_RegistersCommands_SetsConnections_AttachesHandlers_AndReportsNewVersion()
        {
            Session.Start();

            Assert.Contains(Host.Commands, c => c.EnglishName == "npMakePipe");
            Assert.Contains(Host.Commands, c => c.EnglishName == "npSettings");
            Assert.Equal("Data Source=" + Path.Combine(Session.LoadFolder, "GarvaVanPiping.sqlite"), Session.PipingAtLoad);
            // The record's notes hold a literal backslash-n, and the loaded text is expected to
            // hold a real line break there.
            Assert.Equal(("99.1.0", "Faster pipes\nNew menus"), (GarvaVanPlugIn.version, GarvaVanPlugIn.versionInfo));
            // Other subscribers may share an event, but exactly one of them may come from
            // csEventHandler.
            foreach (var handlers in Session.HandlersAtLoad.Values)
                Assert.Single(handlers, d => d.Method.DeclaringType == typeof(csEventHandler));
        }

        [Fact]
        public void VersionCheck_WithoutRecordSaysNothing_WithSameVersionSaysUpToDate()
        {
            Session.Start();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The database is fresh with no version record, so this call must print nothing.
                csAppConfig.ControlVersion();
                using (var db = new generalEntities())
                {
                    db.PluginParameter.Add(new PluginParameter { Plugin = "GarvaVan", Value = GeneralSettings.Default.newFixedVersion });
                    db.SaveChanges();
                }
                csAppConfig.ControlVersion();
            }
            finally { Console.SetOut(console); }

            // The whole output is one line, which proves that the first call printed nothing and
            // the matching record gave only the up-to-date line.
            Assert.Equal("[GarvaVan] GarvaVan is up to date." + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void DisablingAndAddingHandlersAgain_LeavesOneSubscriptionEach()
        {
            csEventHandler.disableHandlers();
            csEventHandler.AddHandlers();
            // A second AddHandlers must not subscribe again; each event still has one
            // csEventHandler delegate.
            csEventHandler.AddHandlers();

            foreach (var e in new[] { "AddRhinoObject", "ReplaceRhinoObject", "DeleteRhinoObject" })
                Assert.Single(Session.Subscribers(e), d => d.Method.DeclaringType == typeof(csEventHandler));
        }

        [Fact]
        public void Settings_AddsAndRemovesChamferSystem_SetsLanPath_AndResolvesCompanyOnClose()
        {
            var folder = Session.Start();
            var lanFolder = Directory.CreateDirectory(Path.Combine(folder, "LAN")).FullName;
            csDbConfig.companyCodeID = 5;
            // Opening the settings and closing it at once, with no input, must still succeed.
            Assert.Equal(Result.Success, Session.Drive("npSettings", "", form => { }).result);
            csDbConfig.companyCodeID = 5;
            using (var ctx = new pipingEntities())
            {
                // Ballast with ShowTo 1 is the system the add button puts into the chamfer list,
                // which goes from 0 to 1 item.
                ctx.PipeSystem.Add(new PipeSystem { Name = "Ballast", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            int listedAfterAdd = -1, listedAfterRemove = -1;
            var dialogs = new Dialogs();
            dialogs.OnForm = form =>
            {
                if (form is FormSettings)
                {
                    var list = Dialogs.Field<ListView>(form, "lvChamferSystems");
                    Dialogs.Field<Button>(form, "btnAddChamferSys").PerformClick();
                    listedAfterAdd = list.Items.Count;
                    list.Items[0].Selected = true;
                    // Deleting goes through the context menu with the first row selected, and the
                    // list is expected to be empty afterwards.
                    Dialogs.Field<ContextMenuStrip>(form, "contextMenuStrip").Items["Delete"].PerformClick();
                    listedAfterRemove = list.Items.Count;
                    Dialogs.Field<Button>(form, "btnLANDbPath").PerformClick();
                    // The company code is cleared just before closing, so the close must resolve
                    // the company and show the licence message.
                    csDbConfig.companyCodeID = -1;
                    form.Close();
                }
                else if (form.GetType().Name == "DialogForm")
                {
                    // The folder browser runs inside a form of type DialogForm whose owner field
                    // holds the FolderBrowserDialog, so the path is set there and OK is returned.
                    Dialogs.Field<FolderBrowserDialog>(form, "owner").SelectedPath = lanFolder;
                    form.DialogResult = DialogResult.OK;
                }
            };

            var result = Session.Run("npSettings", "", dialogs);

            Assert.Equal(Result.Success, result.result);
            Assert.Equal((1, 0), (listedAfterAdd, listedAfterRemove));
            using (var ctx = new pipingEntities())
                Assert.Empty(ctx.ChamferSystem);
            // Choosing the folder creates the LAN database file in it.
            Assert.True(File.Exists(Path.Combine(lanFolder, "GarvaVanLAN.sqlite")));
            Assert.Equal(new[] { "System added to chamfer systems!", "System removed from chamfer systems", "Local database created successfully!",
                "Please contact with software@plugin-vendor.example for floating license activation!" }, dialogs.Messages);
            Assert.Equal(-1, csDbConfig.companyCodeID);
        }
    }
}
