/*
 * Each test starts a fresh session and drives a real form by filling its named text boxes and
 * clicking its buttons through Dialogs. That captures every message box text in order. Rows are
 * then read back through pipingEntities to check what the form saved. The refusals are tested by
 * clicking before a field is valid and matching the message, and the form is expected to keep
 * accepting input afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using GarvaVan.View.Forms;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Dialogs;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The ship project jobs (npCreateProject, npSelectProject) and npFeedback, through their real forms: the rows
    /// added, the frame positions a selection keeps and the location text that reads them, the empty-field refusals.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>Clicks a button of an open form, answering the message boxes it shows.</summary>
        private static void Click(Form form, string button, Dialogs dialogs) =>
            dialogs.Run(() => Dialogs.Field<Button>(form, button).PerformClick());

        [Fact]
        public void CreateProject_NamesEmptyField_AddsProjectAndFramesOfEachSequence()
        {
            Session.Start();
            var dialogs = new Dialogs();

            Session.Run("npCreateProject");
            var form = Application.OpenForms.OfType<FormCreateProject>().Single();
            // An end frame of "x" is not a number, so this first click is refused with the
            // 'Frames' message and adds nothing.
            Type(form, ("tbStartFrame", "-2"), ("tbEndFrame", "x"), ("tbSpacing", "500"));
            Click(form, "btnAddFrames", dialogs);
            // From −2 to 2 at spacing 500 gives positions −1000 to 1000.
            Type(form, ("tbEndFrame", "2"));
            Click(form, "btnAddFrames", dialogs);
            // This second sequence starts from frame 2 at 1000, so frame 3 lands at 1700 and frame
            // 4 at 2400; frame 2 is expected only once.
            Type(form, ("tbStartFrame", "2"), ("tbEndFrame", "4"), ("tbSpacing", "700"));
            Click(form, "btnAddFrames", dialogs);
            Type(form, ("tbCode", "NB101"), ("tbBlockPositions", "B10:-2-2"));
            // No name is typed yet, so Create is refused with the 'Name' message.
            Click(form, "btnCreate", dialogs);
            Type(form, ("tbName", "Tanker 101"));
            Click(form, "btnCreate", dialogs);

            Assert.Equal(new[] { "Check field 'Frames' !", "Check field 'Name' !", "Project 'Tanker 101' added to database!" }, dialogs.Messages);
            // After a successful create the form is hidden, not left open.
            Assert.False(form.Visible);
            using (var ctx = new pipingEntities())
            {
                var project = ctx.npProject.Single();
                Assert.Equal(("Tanker 101", "NB101", "B10:-2-2", -1, -1), (project.Name, project.Code, project.BlockPositions, project.AddedBy, project.ShowTo));
                Assert.Equal(new[] { "-2:-1000", "-1:-500", "0:0", "1:500", "2:1000", "3:1700", "4:2400" },
                    ctx.PipingFrame.Where(r => r.ProjectID == project.ID).OrderBy(r => r.Number).ToList().Select(r => r.Number + ":" + r.Position));
            }
        }

        [Fact]
        public void SelectProject_ListsProjectsShownToCompany_KeepsNameAndFramesForLocationTexts()
        {
            Session.Start();
            using (var ctx = new pipingEntities())
            {
                // Two projects with different ShowTo values; only the one with ShowTo 1 is
                // expected in the list.
                ctx.npProject.Add(new npProject { ID = 1, Name = "Shared ship", Code = "S1", AddedBy = 1, ShowTo = 1 });
                ctx.npProject.Add(new npProject { ID = 2, Name = "Other yard", Code = "O1", AddedBy = 7, ShowTo = 7 });
                foreach (var (number, position) in new[] { (0, 0.0), (1, 600.0), (2, 1200.0), (3, 1900.0) })
                    ctx.PipingFrame.Add(new PipingFrame { Number = number, Position = position, ProjectID = 1 });
                ctx.SaveChanges();
            }
            try
            {
                Session.Run("npSelectProject");
                var form = Application.OpenForms.OfType<FormSelectProject>().Single();
                var list = Dialogs.Field<ListBox>(form, "lbProjects");
                Assert.Equal(new[] { "Shared ship" }, list.Items.Cast<npProject>().Select(r => r.Name));
                list.SelectedIndex = 0;
                Click(form, "btnSelect", new Dialogs());

                // The frames are stored as one string of "#number_position" pairs, in number
                // order.
                Assert.Equal(("Shared ship", "#0_0#1_600#2_1200#3_1900"), (Settings.Default.projectName, Settings.Default.framePositions));
                // x 1300 lies 100 past frame 2 at 1200 and before frame 3 at 1900, so the text
                // reads FR2+100; y 50 becomes CL50.
                Assert.StartsWith("FR2+100\nY:CL50\n", csSpoolHandler.getLocationString(new Point3d(1300, 50, 300), Vector3d.Unset));
            }
            finally { Settings.Default.framePositions = Settings.Default.projectName = ""; }
        }

        [Fact]
        public void Feedback_RefusesEmptyEmailOrMessage_StoresRowOfCompany()
        {
            Session.Start();
            var dialogs = new Dialogs();
            // The callback fires for each form shown during the command, so anything other than
            // FormFeedback is ignored.
            dialogs.OnForm = form =>
            {
                if (!(form is FormFeedback))
                    return;
                // The e-mail is still empty, so this send is refused with the 'E-mail' message.
                Type(form, ("tbMessage", "Please add DN80 copper pipes."));
                Click(form, "btnSend", dialogs);
                // A message of only a space is refused too, so whitespace counts as empty.
                Type(form, ("tbEmail", "piping@yard.example"), ("tbMessage", " "));
                Click(form, "btnSend", dialogs);
                Type(form, ("tbMessage", "Please add DN80 copper pipes."));
                Click(form, "btnSend", dialogs);
            };

            Session.Run("npFeedback", "", dialogs);

            Assert.Equal(new[] { "Check field 'E-mail' !", "Check field 'Message' !", "Feedback sent!" }, dialogs.Messages);
            using (var ctx = new pipingEntities())
            {
                var row = ctx.npFeedback.Single();
                Assert.Equal(("piping@yard.example", "Please add DN80 copper pipes.", -1, 0), (row.Email, row.Message, row.CompanyID, row.LicenseDuration));
                // The stamp is checked against the local clock, allowing five minutes.
                Assert.True(row.CreateDate > DateTime.Now.AddMinutes(-5));
            }
        }
    }
}
