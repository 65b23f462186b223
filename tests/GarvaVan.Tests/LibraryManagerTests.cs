/*
 * The library manager's forms are driven the way a user works them, while a Dialogs instance
 * receives each form that opens and each message box, and records the messages. Manage runs
 * npLibraryManager and clicks one button. The caller's handler then types into text boxes, selects
 * list rows and clicks buttons on the forms that open, and the test checks the recorded messages
 * and the rows left in the piping or LAN database. Click can pump the message loop until the forms
 * a button opened are closed, so one form's work finishes before the next step. Permission rules
 * are checked by seeding rows owned by company 1, by other companies, or in use by another row,
 * and asserting the refusals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarvaVan.View.Forms;
using Rhino;
using Xunit;
using static GarvaVan.Tests.Dialogs;

namespace GarvaVan.Tests
{
    /// <summary>
    /// npLibraryManager and the library forms its buttons open, each used as a user does: rows added, updated and
    /// deleted; then the rules they rest on: shared rows and rows in use are refused, a purchase code is kept once
    /// per component and company.
    /// </summary>
    public class LibraryManagerTests
    {
        /// <summary>
        /// Runs npLibraryManager, clicks its button and hands each form that opens (the button's and the forms it
        /// opens in turn) to onForm, which closes it when done; message boxes are answered with answer. The manager is
        /// closed at the end.
        /// </summary>
        private static Dialogs Manage(string button, Action<Form> onForm, DialogResult answer = DialogResult.OK)
        {
            // The manager is passed over because it must stay open for its buttons; every other
            // form goes to onForm.
            var dialogs = new Dialogs { OnForm = f => { if (!(f is FormLibraryManager)) onForm(f); }, Answer = answer };
            // The whole sequence runs inside Run, so the forms and message boxes it raises reach
            // the handler and the answer.
            dialogs.Run(() =>
            {
                Session.Run("npLibraryManager");
                // Looked up by form name after the command; the command keeps only one manager
                // open (see the first test).
                var manager = Application.OpenForms["FormLibraryManager"];
                // Waits so the opened form has been handled and closed before the manager is
                // closed.
                Click(manager, button, wait: true);
                manager.Close();
            });
            return dialogs;
        }

        /// <summary>
        /// Clicks the button; with wait, until the forms it opens are closed (a form shown without ShowDialog is answered
        /// while this waits).
        /// </summary>
        private static void Click(Form form, string button, bool wait = false)
        {
            // Forms already visible before the click are remembered, so only forms it newly opens
            // keep the wait going.
            var before = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            Dialogs.Field<Button>(form, button).PerformClick();
            // The wait stops after 60 seconds, so a form that never closes lets the test go on to
            // fail its asserts instead of blocking.
            var end = DateTime.Now.AddSeconds(60);
            while (wait && Application.OpenForms.Cast<Form>().Any(f => f.Visible && !before.Contains(f)) && DateTime.Now < end)
            {
                // DoEvents pumps the message loop, so a modeless form's handlers, including the
                // one that closes it, can run while this loop spins.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Selects the rows of the list whose first column is one of texts, only those.</summary>
        private static void Pick(Form form, string list, params string[] texts)
        {
            // Every row is assigned, so a row selected earlier but not among texts is cleared.
            foreach (ListViewItem item in Dialogs.Field<ListView>(form, list).Items)
                item.Selected = texts.Contains(item.Text);
        }

        /// <summary>
        /// Column 0 is the row's own text, since SubItems[0] is the item itself; higher columns are
        /// the further subitems.
        /// </summary>
        private static string[] Rows(Form form, string list, int column = 0) =>
            Dialogs.Field<ListView>(form, list).Items.Cast<ListViewItem>().Select(r => r.SubItems[column].Text).ToArray();

        /// <summary>The form each button of the manager opens (the cable tray button opens the channel form as trays).</summary>
        private static readonly (string button, string form)[] Buttons =
        {
            ("btnBrand", "FormAddBrandToLibrary"), ("btnCableTray", "FormChannelManagement:CableTray"), ("btnChannel", "FormChannelManagement:Channel"),
            ("btnFitting", "FormAddComponentToLibrary"), ("btnFlange", "FormAddFlangeTypeToLibrary"), ("btnMaterial", "FormAddMaterialToLibrary"),
            ("btnPenetration", "FormAddPenetrationToLibrary"), ("btnPipeSystem", "FormAddPipeSysToLib"), ("btnPressureNominale", "FormAddPNToLibrary"),
            ("btnStandard", "FormAddStandardToLibrary"), ("btnValve", "FormAddValveToLibrary"), ("btnPipe", "FormPipeLibrary"),
            ("btnEquipment", "FormEquipmentManagement"), ("btnEqConnType", "FormEquipmentConnectionTypeManagement"), ("btnHoseType", "FormHoseTypeManagement"),
            ("btnHose", "FormHoseManagement"), ("btnPurchaseCode", "FormPurchaseCodeManagement"), ("btnRoxtec", "FormRoxtecManagement"),
        };

        [Fact]
        public void LibraryManager_OpensOnce_EachButtonOpensItsForm_SavesItsPositionOnClose()
        {
            // The folder returned by Session.Start also serves as the LAN database path, which
            // btnEqConnType needs (see the last test).
            var folder = Session.Start();
            Catalogue.Seed();
            Properties.Settings.Default.LANDbPath = folder;
            // A separate Dialogs answers the creation message, so it does not appear among the
            // messages checked below.
            new Dialogs().Run(csDbConfig.createLANDatabase);
            var opened = new List<string>();
            int managers = 0;

            // Each form is recorded by name, with the channel form's title added to tell the cable
            // tray and channel uses apart, and then closed at once.
            var dialogs = new Dialogs { OnForm = form => { if (form is FormLibraryManager) return; opened.Add(form.Name + (form is FormChannelManagement ? ":" + form.Text : "")); form.Close(); } };
            dialogs.Run(() =>
            {
                Session.Run("npLibraryManager");
                // Run a second time, and the count shows it does not open a second manager.
                Session.Run("npLibraryManager");
                managers = Application.OpenForms.OfType<FormLibraryManager>().Count();
                var manager = Application.OpenForms["FormLibraryManager"];
                foreach (var (button, _) in Buttons)
                    Click(manager, button, wait: true);
                // Moved to a known point before closing, so the saved position can be compared
                // with it.
                manager.Location = new System.Drawing.Point(140, 90);
                manager.Close();
            });

            Assert.Equal(1, managers);
            Assert.Equal(Buttons.Select(b => b.form), opened);
            // None of the buttons may show a message.
            Assert.Empty(dialogs.Messages);
            Assert.Equal(new System.Drawing.Point(140, 90), Properties.Settings.Default.lastPositionFormLibraryManager);
        }

        /// <summary>
        /// The brand, fitting, flange, pipe system, PN, standard and valve buttons refuse their editor after more than 50
        /// additions in the session; an addition through the editor counts.
        /// </summary>
        [Fact]
        public void LibraryManager_RefusesEditorsPastFiftyAdditions_AnAdditionCounts()
        {
            Session.Start();
            Catalogue.Seed();
            // The session counters are private static fields of FormLibraryManager, reached by
            // reflection. The brand counter is first in the list, which Skip(1) below depends on.
            var counters = new[] { "addedBrandNumber", "addedComponentNumber", "addedFTypeNumber", "addedPSystemNumber", "addedPNNumber", "addedStandardNumber", "addedValveNumber" }
                .Select(name => typeof(FormLibraryManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)).ToList();
            var opened = new List<string>();
            var dialogs = new Dialogs
            {
                OnForm = form =>
                {
                    if (form is FormLibraryManager) return;
                    opened.Add(form.Name);
                    // Only the brand editor gets an addition, which raises its counter from 50 to
                    // 51.
                    if (form is FormAddBrandToLibrary)
                    {
                        Type(form, ("tbName", "Grundfos"));
                        Click(form, "btnAdd");
                    }
                    // Closed here unless the form is already closed.
                    if (form.Visible) form.Close();
                }
            };
            // The counters are static and would carry over to later tests in the same process, so
            // finally resets them to 0 even when a step throws.
            try
            {
                // At exactly 50 an editor still opens; only a count past 50 is refused.
                counters.ForEach(c => c.SetValue(null, 50));
                dialogs.Run(() =>
                {
                    Session.Run("npLibraryManager");
                    var manager = Application.OpenForms["FormLibraryManager"];
                    // The brand editor opens at 50, and adding Grundfos brings its counter to 51.
                    Click(manager, "btnBrand", wait: true);
                    // The other six counters are set past the limit directly.
                    counters.Skip(1).ToList().ForEach(c => c.SetValue(null, 51));
                    // All seven clicks are refused. The messages follow click order, so btnValve,
                    // clicked last, is the one whose refusal is the shorter "You have reached the
                    // limit!".
                    foreach (var button in new[] { "btnBrand", "btnFitting", "btnFlange", "btnPipeSystem", "btnPressureNominale", "btnStandard", "btnValve" })
                        Click(manager, button, wait: true);
                    manager.Close();
                });
            }
            finally { counters.ForEach(c => c.SetValue(null, 0)); }

            // Only the first brand click opened an editor.
            Assert.Equal(new[] { "FormAddBrandToLibrary" }, opened);
            Assert.Equal(new[] { "Brand 'Grundfos' added to database!" }.Concat(Enumerable.Repeat("You have reached the limit! Re-open Rhino and try again", 6))
                .Concat(new[] { "You have reached the limit!" }), dialogs.Messages);
        }

        [Fact]
        public void CableTrayAndChannel_ListedAddedThroughTheAddFormAndDeleted_SharedRowIsNotDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // A shared cable tray row owned by company 1, listed as 100 wide.
                ctx.Channel.Add(new Channel { Width = 100, Height = 50, MaterialID = 2, Type = "CableTray", Radius = 10, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            var listed = new List<string>();
            // One handler serves both buttons. The management form's btnAdd opens the add form,
            // which the first branch fills, and the list is read after the click returns.
            Action<Form> use(string width, string height) => form =>
            {
                if (form is FormAddChannelToLib)
                {
                    Type(form, ("tbWidth", width), ("tbHeight", height), ("tbThickness", "2.5"), ("tbIsolation", "1"));
                    // Material ID 2, which the listed rows show as ST.
                    Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedValue = 2;
                    Click(form, "btnAdd");
                    return;
                }
                Click(form, "btnAdd", wait: true);
                var rows = Dialogs.Field<ListView>(form, "lvChannel").Items.Cast<ListViewItem>();
                // Each row is shown as its first five columns joined by spaces, so an empty cell
                // gives a double space, as in "100 50  ST ".
                listed.Add(form.Text + ": " + string.Join(", ", rows.Select(r => string.Join(" ", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(c => c.Text)))));
                // The shared 100 row is picked together with the new row. Only the 100 row draws a
                // refusal, and the channel list has no 100 row, so no refusal appears there.
                Pick(form, "lvChannel", "100", width);
                Click(form, "btnDelete");
                // The new row is picked again on its own and deleted; afterwards only the shared
                // tray row is left in the table.
                Pick(form, "lvChannel", width);
                Click(form, "btnDelete");
                form.Close();
            };

            var trays = Manage("btnCableTray", use("200", "60"));
            var channels = Manage("btnChannel", use("150", "80"));

            // Cable trays list nothing for thickness and insulation, while the channel row shows
            // 2.5 and 1.
            Assert.Equal(new[] { "CableTray: 100 50  ST , 200 60  ST ", "Channel: 150 80 2.5 ST 1" }, listed);
            Assert.Equal(new[] { "Cable tray 200x60 ST added to database!", "You don't have authorization to delete cabletray '100'" }, trays.Messages);
            Assert.Equal(new[] { "Channel 150x80 ST added to database!" }, channels.Messages);
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "CableTray 100x50" }, ctx.Channel.ToList().Select(r => r.Type + " " + r.Width + "x" + r.Height));
        }

        [Fact]
        public void Material_AddedUpdatedAndDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            // Set inside the handler and checked after Manage returns.
            string[] listed = null;
            (string, string, double?) updated = default;

            var dialogs = Manage("btnMaterial", form =>
            {
                listed = Rows(form, "lvMaterial");
                Type(form, ("tbName", "AISI316"), ("tbAbbreviation", "316"), ("tbDensity", "8000"));
                Click(form, "btnAdd");
                // Update acts on the row selected in the list, so the new row is picked first.
                Pick(form, "lvMaterial", "AISI316");
                Type(form, ("tbAbbreviation", "SS316"), ("tbDensity", "7990.5"));
                Click(form, "btnUpdate");
                // Read inside the handler before the delete below removes the row. The query
                // projects to an anonymous type, and the tuple is made only after ToList, because
                // an expression tree passed to the query cannot contain a tuple literal.
                using (var ctx = new pipingEntities())
                    updated = ctx.HousingMaterial.Where(r => r.Name == "AISI316").Select(r => new { r.Abbreviation, r.Density, r.ShowTo }).ToList()
                        .Select(r => (r.Abbreviation, r.ShowTo.ToString(), r.Density)).Single();
                Pick(form, "lvMaterial", "AISI316");
                Click(form, "btnDelete");
                form.Close();
            });

            // The three materials seeded by Catalogue.Seed.
            Assert.Equal(new[] { "Not Defined", "CU", "ST" }, listed);
            // The update kept the name and changed abbreviation and density; the row is stored
            // with ShowTo -1.
            Assert.Equal(("SS316", "-1", 7990.5), updated);
            Assert.Equal(new[] { "Material 'AISI316' added to database!", "Material 'AISI316' updated!", "Material 'AISI316' deleted!" }, dialogs.Messages);
            using (var ctx = new pipingEntities())
                Assert.False(ctx.HousingMaterial.Any(r => r.Name == "AISI316"));
        }

        [Fact]
        public void Material_SharedRowIsNeitherChangedNorDeleted_OwnRowInUseIsNotDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // DUPLEX has AddedBy and ShowTo -1, like rows added through the forms, but pipe 10
                // below refers to it.
                ctx.HousingMaterial.Add(new HousingMaterial { ID = 10, Name = "DUPLEX", Abbreviation = "DX", Density = 7800, AddedBy = -1, ShowTo = -1 });
                ctx.Pipe.Add(new Pipe { ID = 10, LayerName = "DN50_DX", OuterDiameter = 60.3, Thickness = 2, InnerDiameter = 56.3, Bend90Rad = 76, Bend45Rad = 76,
                    ElbowType = 1, DimensionID = 2, MaterialID = 10, ConnTypeID = 2, AddedBy = -1, ShowTo = -1 });
                ctx.SaveChanges();
            }

            var dialogs = Manage("btnMaterial", form =>
            {
                Pick(form, "lvMaterial", "ST");
                Type(form, ("tbName", "STEEL"), ("tbAbbreviation", "ST"), ("tbDensity", "7850"));
                // ST is the shared seeded row, so both the update and the delete are refused.
                Click(form, "btnUpdate");
                Pick(form, "lvMaterial", "ST");
                Click(form, "btnDelete");
                Pick(form, "lvMaterial", "DUPLEX");
                // DUPLEX is refused because the pipe refers to it.
                Click(form, "btnDelete");
                form.Close();
            });

            Assert.Equal(new[] { "You don't have authorization to update material 'ST'", "Material 'ST' is shared or in use, it can't be deleted!",
                "Material 'DUPLEX' is shared or in use, it can't be deleted!" }, dialogs.Messages);
            // All four materials remain after the refusals.
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "CU", "DUPLEX", "Not Defined", "ST" }, ctx.HousingMaterial.Select(r => r.Name).OrderBy(r => r).ToArray());
        }

        [Fact]
        public void HoseType_AddedAndDeleted_SharedTypeIsNotDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // A hose type owned by company 1.
                ctx.HoseType.Add(new HoseType { Name = "Hydraulic", Code = "HY", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            string[] afterAdd = null;

            var dialogs = Manage("btnHoseType", form =>
            {
                Type(form, ("tbName", "Rubber"), ("tbCode", "RB"));
                Click(form, "btnAdd");
                // Column 1 holds the code.
                afterAdd = Rows(form, "lvHoseType", 1);
                // The shared type and the new one are picked together; only Hydraulic draws a
                // message, and the deletion of Rubber shows none.
                Pick(form, "lvHoseType", "Hydraulic", "Rubber");
                Click(form, "btnDelete");
                Pick(form, "lvHoseType", "Rubber");
                Click(form, "btnDelete");
                form.Close();
            });

            Assert.Equal(new[] { "HY", "RB" }, afterAdd);
            Assert.Equal(new[] { "Hose type 'Rubber' added to database!", "You don't have authorization to delete hose type 'Hydraulic'" }, dialogs.Messages);
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "Hydraulic" }, ctx.HoseType.Select(r => r.Name).ToArray());
        }

        [Fact]
        public void Hose_AddedWithItsTypeUpdatedAndDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.HoseType.Add(new HoseType { ID = 1, Name = "Rubber", Code = "RB", AddedBy = 1, ShowTo = 1 });
                ctx.HoseType.Add(new HoseType { ID = 2, Name = "Steel braided", Code = "SB", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            var rows = new List<string>();

            Manage("btnHose", form =>
            {
                // The hose type is chosen by ID; the list's first column shows the type name,
                // which Pick uses below.
                Dialogs.Field<ComboBox>(form, "cbHoseType").SelectedValue = 1;
                Type(form, ("tbInternalDiameter", "25"), ("tbExternalDiameter", "35"), ("tbWeight", "0.9"), ("tbMaxPressure", "16"), ("tbBendingRadius", "150"));
                Click(form, "btnAdd");
                Pick(form, "lvHose", "Rubber");
                Dialogs.Field<ComboBox>(form, "cbHoseType").SelectedValue = 2;
                // The comma decimal "36,5" is stored as 36.5, as the row read below shows.
                Type(form, ("tbExternalDiameter", "36,5"));
                Click(form, "btnUpdate");
                // Read before the delete below, so the updated row can be checked.
                using (var ctx = new pipingEntities())
                    rows.AddRange(ctx.Hose.ToList().Select(h => $"{h.HoseType.Name} {h.InternalDiameter} {h.ExternalDiameter} {h.Weight} {h.MaxPressure} {h.BedingRadius} {h.ShowTo}"));
                Pick(form, "lvHose", "Steel braided");
                Click(form, "btnDelete");
                form.Close();
            });

            // The update moved the hose to Steel braided and set the new diameter; ShowTo reads
            // -1.
            Assert.Equal(new[] { "Steel braided 25 36.5 0.9 16 150 -1" }, rows);
            using (var ctx = new pipingEntities())
                Assert.Empty(ctx.Hose);
        }

        [Fact]
        public void PurchaseCode_SetOnAPipeKey_ShowsInTheBOM()
        {
            Session.Start();
            Catalogue.Seed();
            // The drawn pipe gives the purchase-code key with Welded and Thk2.9.
            Catalogue.MakePipe("0,0,0", "1000,0,0");
            using (var ctx = new pipingEntities())
            {
                // A catalogue pipe without a connection type, whose key has an empty part between
                // DN50 and ST: "PIPE_DN50__ST_..."
                ctx.Pipe.Add(new Pipe { LayerName = "DN50_ST_PLAIN", OuterDiameter = 60.3, Thickness = 3.6, Standard = "EN 10220", DimensionID = 2, MaterialID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            const string key = "PIPE_DN50_Welded_ST_PressureNotDefined_EN 10220_Thk2.9";
            string[] keys = null;

            Manage("btnPurchaseCode", form =>
            {
                keys = Rows(form, "lvPurchaseCode", 1);
                // Only the row whose column 1 equals the key is selected.
                Dialogs.Field<ListView>(form, "lvPurchaseCode").Items.Cast<ListViewItem>().ToList().ForEach(r => r.Selected = r.SubItems[1].Text == key);
                Type(form, ("tbPurchaseCode", "PC-1001"));
                Click(form, "btnSet");
                form.Close();
            });
            // The BOM is created after the manager has closed and the code has been set.
            Session.Run("npCreateBOM");
            var bom = Application.OpenForms["FormBOM"];
            // The codes are read from the grid's PurchaseCode column.
            var codes = Dialogs.Field<DataGridView>(bom, "dgv").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["PurchaseCode"].Value).ToArray();
            bom.Close();

            Assert.Contains(key, keys);
            Assert.Contains("PIPE_DN50__ST_PressureNotDefined_EN 10220_Thk3.6", keys);
            Assert.Contains("PC-1001", codes);
        }

        [Fact]
        public void PurchaseCode_IsKeptOncePerComponentAndCompany()
        {
            Session.Start();
            Catalogue.Seed();
            const string key = "PIPE_DN65_Flanged_CU_PressureNotDefined_EN 10220_Thk2";
            using (var ctx = new pipingEntities())
            {
                // A code for the same key owned by company 7.
                ctx.PurchaseCode.Add(new PurchaseCode { ObjectName = key, Code = "OTHER-7", CompanyID = 7 });
                ctx.SaveChanges();
            }
            var shown = new List<string>();

            Manage("btnPurchaseCode", form =>
            {
                var list = Dialogs.Field<ListView>(form, "lvPurchaseCode");
                // A function, so the row is looked up again on each pass instead of being held
                // from before the first Set.
                Func<ListViewItem> row = () => list.Items.Cast<ListViewItem>().Single(r => r.SubItems[1].Text == key);
                foreach (var code in new[] { "CU-1", "CU-2" })
                {
                    row().Selected = true;
                    // The text box shows the current company's code for the row: empty at first
                    // (company 7's code is not shown), then CU-1.
                    shown.Add(Dialogs.Field<TextBox>(form, "tbPurchaseCode").Text);
                    Type(form, ("tbPurchaseCode", code));
                    Click(form, "btnSet");
                }
                form.Close();
            });

            Assert.Equal(new[] { "", "CU-1" }, shown);
            // One row per company: the second Set replaced CU-1 instead of adding a row, and
            // company 7's row is untouched.
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "-1 CU-2", "7 OTHER-7" }, ctx.PurchaseCode.Where(r => r.ObjectName == key).OrderBy(r => r.CompanyID).ToList().Select(r => r.CompanyID + " " + r.Code));
        }

        [Fact]
        public void Roxtec_CreatedFromAPickedBlock_ListedAndDeleted_SharedRowIsNotDeleted()
        {
            Session.Start();
            Catalogue.Seed();
            // The RX60 block lies at x 1000..1120; the check below finds its stored geometry moved
            // to start at the origin.
            var block = Catalogue.MakeBlock("RX60", "1000,0,0", "1120,60,60", "1000,0,0");
            using (var ctx = new pipingEntities())
            {
                // A shared roxtec row owned by company 1.
                ctx.RoxtecPenetration.Add(new RoxtecPenetration { Name = "RS-Shared", Size = "120", ModuleSpace = "60", MaterialID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            string[] listed = null;
            byte[] data = null;

            var dialogs = Manage("btnRoxtec", form =>
            {
                Type(form, ("tbName", "RX-60"), ("tbSize", "120x60"), ("tbModuleSpace", "40"));
                Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedValue = 2;
                // Answers the block pick that btnSelectBlock prompts for.
                RhinoApp.CommandLineIn = new StringReader(block + "\n");
                Click(form, "btnSelectBlock");
                Click(form, "btnCreate");
                // Each name is paired with column 3, which shows the material.
                listed = Rows(form, "lvRoxtec").Zip(Rows(form, "lvRoxtec", 3), (n, m) => n + " " + m).ToArray();
                // The serialized geometry is read before the row is deleted below.
                using (var ctx = new pipingEntities())
                    data = ctx.RoxtecPenetration.Single(r => r.Name == "RX-60").Data;
                Pick(form, "lvRoxtec", "RS-Shared", "RX-60");
                Click(form, "btnDelete");
                Pick(form, "lvRoxtec", "RX-60");
                Click(form, "btnDelete");
                form.Close();
            });

            Assert.Equal(new[] { "RS-Shared ST", "RX-60 ST" }, listed);
            Assert.Equal(new[] { "Roxtec 'RX-60' added to database!", "You don't have authorization to delete roxtec 'RS-Shared'" }, dialogs.Messages);
            // The bytes deserialize to the geometry array and its attributes.
            var (geometry, _) = ((Rhino.Geometry.GeometryBase[], Rhino.DocObjects.ObjectAttributes))csMethods.DeserializeFromBytes(data);
            var box = geometry.Single().GetBoundingBox(true);
            // The stored geometry spans 0..120, 0..60, 0..60, so the block's x offset of 1000 is
            // not kept.
            Assert.Equal((new Rhino.Geometry.Point3d(0, 0, 0), new Rhino.Geometry.Point3d(120, 60, 60)), (box.Min, box.Max));
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "RS-Shared" }, ctx.RoxtecPenetration.Select(r => r.Name).ToArray());
        }

        [Fact]
        public void EquipmentConnectionType_NeedsTheLANFolder_AddedListedAndDeleted()
        {
            var folder = Session.Start();
            string[] listed = null;
            // Without a LAN path the button only shows a message and opens no form for the
            // handler.
            var refused = Manage("btnEqConnType", form => form.Close());
            Properties.Settings.Default.LANDbPath = folder;
            // The LAN database is created with its 10 seeded connection types.
            new Dialogs().Run(csDbConfig.createLANDatabase);

            var dialogs = Manage("btnEqConnType", form =>
            {
                Type(form, ("tbName", "Victaulic"));
                Click(form, "btnAdd");
                // Adding the same name a second time is refused with the "already exists" message.
                Click(form, "btnAdd");
                listed = Rows(form, "lvConnType");
                Pick(form, "lvConnType", "Victaulic");
                Click(form, "btnDelete");
                form.Close();
            });

            Assert.Equal(new[] { "Please select a local db path for equipments from settings!" }, refused.Messages);
            // The 10 seeded types plus Victaulic.
            Assert.Equal(11, listed.Length);
            Assert.Contains("Victaulic", listed);
            Assert.Equal(new[] { "Equipment connection type 'Victaulic' added to database!", "EQUIPMENT CONNECTION TYPE WITH NAME 'Victaulic' ALREADY EXISTS!" }, dialogs.Messages);
            // After the delete, the LAN repository no longer lists Victaulic.
            Assert.DoesNotContain("Victaulic", DataAccessLayer.repoEquipmentConnectionType.getRecs().Select(r => r.Name));
        }
    }
}
