/*
 * Drives each library command through its real form in an in-process session, typing into named
 * controls and clicking named buttons, then checks the messages the command showed and the rows
 * left in the database. Every test first calls Session.Start and Catalogue.Seed, so the seeded
 * catalogue (a shared Ballast system, the EN 10220 standard, the DN50_ST and DN65_CU pipes) is the
 * baseline each assertion builds on. Session.Drive returns the command result with the shown
 * messages in order, which lets one test join several runs into one list. The commands' static
 * added-counters outlive a test, so most tests read a baseline first and assert an increase from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using Rhino.Commands;
using Xunit;
using static GarvaVan.Tests.Dialogs;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The npAdd*ToLibrary commands of brands, standards, pressure nominales, pipe systems, penetrations, channels
    /// and cable trays, and npEditPipeInLibrary, each through its form; the rules they rest on: the session limit
    /// of additions, update and delete only of the company's rows.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// The brand counter is the one test that writes the static limit counter directly, so it
        /// resets it to 0 before and after, keeping other runs below the limit.
        /// </summary>
        [Fact]
        public void AddBrand_AddsCompanyRow_NamesEmptyField_RefusesSameName_AndTheCommandStopsPast50()
        {
            Session.Start();
            Catalogue.Seed();
            CmdAddBrandToLibrary.addedBrandNumber = 0;
            // An empty name is refused before any row is written, so one run yields two messages:
            // the field check, then the addition.
            Action<Form> add = form => { Type(form, ("tbName", "")); Click(form, "btnAdd"); Type(form, ("tbName", "Danfoss")); Click(form, "btnAdd"); };

            var (result, messages) = Session.Drive("npAddBrandToLibrary", "", add);
            // A second run with the same name must be refused, leaving one Brand row and the
            // counter at 1, not 2.
            messages.AddRange(Session.Drive("npAddBrandToLibrary", "", form => { Type(form, ("tbName", "Danfoss")); Click(form, "btnAdd"); }).messages);

            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { "Check field 'Name' !", "Brand 'Danfoss' added to database!", "Brand 'Danfoss' already exists" }, messages);
            using (var ctx = new pipingEntities())
            {
                var brand = ctx.Brand.Single();
                // The tests treat AddedBy and ShowTo of -1 as the company's own row.
                Assert.Equal(("Danfoss", -1, -1), (brand.Name, brand.AddedBy, brand.ShowTo));
            }
            Assert.Equal(1, CmdAddBrandToLibrary.addedBrandNumber);

            // With the counter preset to 50 the command still runs once; the next run, with an
            // empty callback, must return Failure with the limit text as its only message.
            CmdAddBrandToLibrary.addedBrandNumber = 50;
            Session.Drive("npAddBrandToLibrary", "", form => { Type(form, ("tbName", "KSB")); Click(form, "btnAdd"); });
            var (refused, limit) = Session.Drive("npAddBrandToLibrary", "", form => { });
            // Restored before the assertion so that a failing assert cannot leave the limit
            // reached for later tests.
            CmdAddBrandToLibrary.addedBrandNumber = 0;

            Assert.Equal((Result.Failure, "You have reached the limit! Re-open Rhino and try again"), (refused, limit.Single()));
        }

        [Fact]
        public void AddPN_AddsCompanyRow_NamesEmptyField_AndRefusesSameName()
        {
            Session.Start();
            Catalogue.Seed();
            // Baseline read rather than reset, because the counter is static and may already be
            // non-zero from earlier runs.
            int added = CmdAddPNToLibrary.addedPNNumber;

            // The loop types "", "PN16", "PN16" in one form, yet only two messages come back: the
            // repeated name in the same form yields no message here, while the separate run below
            // does report it.
            var (_, messages) = Session.Drive("npAddPNToLibrary", "", form =>
            {
                foreach (var name in new[] { "", "PN16", "PN16" })
                {
                    Type(form, ("tbName", name));
                    Click(form, "btnAdd");
                }
            });

            Assert.Equal(new[] { "Check field 'Name' !", "Pressure Nominale 'PN16' added to database!" }, messages);
            using (var ctx = new pipingEntities())
                Assert.Equal(-1, ctx.PressureNominale.Single(r => r.Name == "PN16").ShowTo);
            Assert.Equal(added + 1, CmdAddPNToLibrary.addedPNNumber);
            Assert.Equal("Pressure Nominale 'PN16' already exists",
                Session.Drive("npAddPNToLibrary", "", form => { Type(form, ("tbName", "PN16")); Click(form, "btnAdd"); }).messages.Single());
        }

        [Fact]
        public void AddStandard_AddsCompanyRow_RefusesSharedName_DeletesOnlyOwnStandard()
        {
            Session.Start();
            Catalogue.Seed();
            int added = CmdAddStandardToLibrary.addedStandardNumber;
            var listed = new List<string>();

            // The seed already holds EN 10220, so adding it is refused and only ISO 1127 counts,
            // raising the counter by one.
            var (_, messages) = Session.Drive("npAddStandardToLibrary", "", form =>
            {
                var list = Dialogs.Field<ListBox>(form, "lbStandard");
                foreach (var name in new[] { "", "EN 10220", "ISO 1127" })
                {
                    Type(form, ("tbName", name));
                    Click(form, "btnAdd");
                }
                // The list box is read after the adds and before the deletes, so it shows the
                // seeded standard plus the new one, in that order.
                listed.AddRange(list.Items.Cast<Standard>().Select(r => r.Name));
                foreach (var name in new[] { "EN 10220", "ISO 1127" })
                {
                    // FindStringExact selects by the item's shown text; the delete acts on the
                    // selected standard.
                    list.SelectedIndex = list.FindStringExact(name);
                    Click(form, "btnDelete");
                }
            });

            Assert.Equal(new[] { "Check field 'Name' !", "Standard 'EN 10220' already exists", "Standard 'ISO 1127' added to database!",
                "Standard 'EN 10220' is shared or used by flanges, it can't be deleted", "Standard 'ISO 1127' is deleted from the database!" }, messages);
            Assert.Equal(new[] { "EN 10220", "ISO 1127" }, listed);
            Assert.Equal(added + 1, CmdAddStandardToLibrary.addedStandardNumber);
            // Only the shared EN 10220 survives: the company's ISO 1127 is deleted, so the seeded
            // catalogue must hold EN 10220 as its only standard for this to pass.
            Assert.Equal(new[] { "EN 10220" }, repoStandard.GetRecords().Select(r => r.Name));
        }

        [Fact]
        public void AddPipeSystem_AddsSystemWithDensitySpoolCodeAndSubsystems_RefusesEmptyDensityAndSameNames()
        {
            Session.Start();
            Catalogue.Seed();
            int added = CmdAddPipeSystemToLibrary.addedPSystemNumber;

            var (_, messages) = Session.Drive("npAddPipeSystemToLibrary", "", form =>
            {
                // An empty density is refused even though name and spool code are given.
                Type(form, ("tbName", "Fuel Oil"), ("tbFluidDensity", ""), ("tbSpoolCode", "FO"));
                Click(form, "btnAdd");
                // Type sets only the listed boxes, so "1,025" stays in the density box for the
                // later Fuel Oil add, which is why that add succeeds and stores 1.025.
                Type(form, ("tbName", "Ballast"), ("tbFluidDensity", "1,025"));
                Click(form, "btnAdd");
                // The Ballast add was refused as already seeded, so the name is retyped to Fuel
                // Oil.
                Type(form, ("tbName", "Fuel Oil"), ("tbSpoolCode", "FO"));
                Click(form, "btnAdd");
                // The second Day Tank under the same system is refused as a duplicate subsystem.
                foreach (var sub in new[] { "Day Tank", "Day Tank" })
                {
                    Type(form, ("tbSubSystem", sub));
                    Click(form, "btnAddSub");
                }
            });

            Assert.Equal(new[] { "Check field 'Fluid Density' !", "Pipe system 'Ballast' already exists", "Pipe system 'Fuel Oil' added to database!",
                "Subsystem 'Day Tank' added to database!", "Subsystem 'Day Tank' already exists" }, messages);
            using (var ctx = new pipingEntities())
            {
                var system = ctx.PipeSystem.Single(r => r.Name == "Fuel Oil");
                // "1,025" with a decimal comma is stored as 1.025.
                Assert.Equal((1.025, "FO", -1, -1), (system.FluidDensity.Value, system.SpoolCode, system.AddedBy, system.ShowTo));
                Assert.Equal(new[] { "Day Tank" }, system.PipeSubSystem.Select(r => r.Name));
            }
            Assert.Equal("FO", repoPipeSystem.GetLayerCode("Fuel Oil"));
            // The counter rises by 2, one for the system and one for its subsystem, so subsystems
            // count toward the same limit.
            Assert.Equal(added + 2, CmdAddPipeSystemToLibrary.addedPSystemNumber);
        }

        [Fact]
        public void PipeSystemForm_UpdatesAndDeletesOnlyOwnSystems_DeleteTakesItsSubsystems()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // Bilge is written as a company row (AddedBy and ShowTo -1) with one subsystem,
                // Aft, so the form has one row it may change and the seeded Ballast it may not.
                var bilge = ctx.PipeSystem.Add(new PipeSystem { Name = "Bilge", FluidDensity = 1, AddedBy = -1, ShowTo = -1 });
                ctx.PipeSubSystem.Add(new PipeSubSystem { PipeSystem = bilge, Name = "Aft", AddedBy = -1, ShowTo = -1 });
                ctx.SaveChanges();
            }
            var subsystems = new List<string>();

            var (_, messages) = Session.Drive("npAddPipeSystemToLibrary", "", form =>
            {
                var system = Dialogs.Field<ComboBox>(form, "cbSystem");
                foreach (var name in new[] { "Ballast", "Bilge" })
                {
                    system.SelectedIndex = system.FindStringExact(name);
                    // The subsystem list is read right after selection; Ballast has none, so only
                    // Bilge:Aft is recorded.
                    subsystems.AddRange(Dialogs.Field<ListBox>(form, "lbSubSystem").Items.Cast<PipeSubSystem>().Select(r => name + ":" + r.Name));
                    Type(form, ("tbFluidDensity", "1.1"), ("tbSpoolCode", "BW"));
                    // Update then delete on each system: both are refused for Ballast, both
                    // succeed for Bilge.
                    Click(form, "btnUpdate");
                    Click(form, "btnDelete");
                }
            });

            Assert.Equal(new[] { "You don't have authorization to update pipe system 'Ballast'", "You don't have authorization to delete pipe system 'Ballast'",
                "Pipe system 'Bilge' updated!", "Pipe system 'Bilge' is deleted from the database!" }, messages);
            Assert.Equal(new[] { "Bilge:Aft" }, subsystems);
            using (var ctx = new pipingEntities())
            {
                var left = ctx.PipeSystem.Single();
                // Ballast keeps its null density and spool code, proving the refused update wrote
                // nothing.
                Assert.Equal(("Ballast", (double?)null, (string)null), (left.Name, left.FluidDensity, left.SpoolCode));
                // No subsystems remain anywhere, so deleting Bilge also removed Aft.
                Assert.Empty(ctx.PipeSubSystem);
            }
        }

        [Fact]
        public void AddPenetration_AddsCompanyRowOfTheChosenKind_NamesEmptyField_AndListsIt()
        {
            Session.Start();
            Catalogue.Seed();
            int added = CmdAddPenetrationToLibrary.addedPenNumber;
            var listed = new List<string>();

            var (_, messages) = Session.Drive("npAddPenetrationToLibrary", "", form =>
            {
                // Radius is left empty so the first add is refused on that field alone.
                Type(form, ("tbWidth", "110"), ("tbHeight", "110"), ("tbThickness", "10"), ("tbLength", "500"), ("tbRadius", ""));
                Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedItem = "ALU";
                Dialogs.Field<ComboBox>(form, "cbType").SelectedItem = "ROUND";
                Click(form, "btnAdd");
                // "55,5" is stored as 55.5 and the list view shows it with a decimal point.
                Type(form, ("tbRadius", "55,5"));
                Click(form, "btnAdd");
                // Each list view row is flattened into its sub-item texts joined by spaces, in
                // column order.
                listed.AddRange(Dialogs.Field<ListView>(form, "lvPen").Items.Cast<ListViewItem>().Select(r => string.Join(" ", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            });

            Assert.Equal(new[] { "Check field 'Radius' !", "ROUND penetration 110x110 added to database!" }, messages);
            Assert.Equal(new[] { "110 110 10 500 ALU 55.5 ROUND" }, listed);
            using (var ctx = new pipingEntities())
            {
                var pen = ctx.Penetration.Single();
                Assert.Equal((110.0, 110.0, 10.0, 500.0, "ALU", 55.5, "ROUND", -1, -1),
                    (pen.Width, pen.Height, pen.Thickness, pen.PenLength, pen.Material, pen.Radius, pen.PenType, pen.AddedBy, pen.ShowTo));
            }
            Assert.Equal(added + 1, CmdAddPenetrationToLibrary.addedPenNumber);
        }

        [Fact]
        public void AddChannel_AddsChannelRow_NamesEmptyField_AndShowsTheRepoAlreadyExist()
        {
            Session.Start();
            Catalogue.Seed();
            Action<Form> fill = form =>
            {
                // Height is empty for the first click; material 2 is shown as ST in the messages.
                Type(form, ("tbWidth", "300"), ("tbHeight", ""), ("tbThickness", "2,5"), ("tbIsolation", "20"));
                Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedValue = 2;
                Click(form, "btnAdd");
                Type(form, ("tbHeight", "100"));
                Click(form, "btnAdd");
            };

            var (result, messages) = Session.Drive("npAddChannelToLibrary", "", fill);
            // The same fill runs twice: each run first hits the empty-height check, and the second
            // run's add is refused as existing, so one Channel row remains.
            messages.AddRange(Session.Drive("npAddChannelToLibrary", "", fill).messages);

            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { "Check field 'Height' !", "Channel 300x100 ST added to database!", "Check field 'Height' !", "Channel 300x100 ST already exists" }, messages);
            using (var ctx = new pipingEntities())
            {
                var channel = ctx.Channel.Single();
                // Type "Channel" and Radius 10 are set by the command, not typed by the test.
                Assert.Equal(("Channel", 300, 100, 2.5, 20.0, 2, 10.0, -1), (channel.Type, channel.Width, channel.Height, channel.Thickness.Value, channel.Isolation, channel.MaterialID, channel.Radius, channel.ShowTo));
            }
        }

        [Fact]
        public void AddCableTray_AddsTrayRowWithoutThicknessOrIsolation_AndShowsTheRepoAlreadyExist()
        {
            Session.Start();
            Catalogue.Seed();
            Action<Form> fill = form =>
            {
                // The tray form hides the thickness and isolation boxes; the assert runs inside
                // each of both runs.
                Assert.False(Dialogs.Field<TextBox>(form, "tbThickness").Visible || Dialogs.Field<TextBox>(form, "tbIsolation").Visible);
                Type(form, ("tbWidth", "200"), ("tbHeight", "60"));
                Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedValue = 3;
                Click(form, "btnAdd");
            };

            // The command name is spelt as registered, npAddCableTrayToLibray.
            var (result, messages) = Session.Drive("npAddCableTrayToLibray", "", fill);
            messages.AddRange(Session.Drive("npAddCableTrayToLibray", "", fill).messages);

            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { "Cable tray 200x60 CU added to database!", "Cable tray 200x60 CU already exists" }, messages);
            // Width 200, height 60 and material 3 (CU) yield the component name
            // CABLETRAY_200_60_CU.
            Assert.Equal(new[] { "CABLETRAY_200_60_CU" }, repoCabletray.GetComponentList());
            // The tray row must not appear among channels.
            Assert.Empty(repoChannel.GetObjects());
        }

        [Fact]
        public void EditPipeInLibrary_UpdatesCompanyPipe_RefusesToUpdateOrDeleteSharedOne_DeletesOwn()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // Two pipes with the same sizes differ only in ShowTo: -1 marks the company's
                // pipe, 1 the shared one.
                foreach (var (layer, showTo) in new[] { ("DN50_ST_OWN", -1), ("DN50_ST_SHARED", 1) })
                    ctx.Pipe.Add(new Pipe { LayerName = layer, OuterDiameter = 60.3, Thickness = 2.9, InnerDiameter = 54.5, Bend90Rad = 76, Bend45Rad = 76,
                        ElbowType = 1, Standard = "EN 10220", DimensionID = 2, MaterialID = 2, ConnTypeID = 2, AddedBy = -1, ShowTo = showTo });
                ctx.SaveChanges();
            }
            Pipe updated = null, shared = null;
            // Answer Yes makes the delete confirmation go through; the question itself is recorded
            // among the messages.
            var dialogs = new Dialogs { Answer = DialogResult.Yes };
            dialogs.OnForm = form =>
            {
                var layer = Dialogs.Field<ComboBox>(form, "cbLayerName");
                layer.SelectedIndex = layer.FindStringExact("DN50_ST_OWN");
                Type(form, ("tbEditThickness", "3.6"), ("tbEditInnerDiameter", "53.1"));
                Click(form, "btnUpdate");
                layer.SelectedIndex = layer.FindStringExact("DN50_ST_SHARED");
                Type(form, ("tbEditThickness", "3.6"));
                Click(form, "btnUpdate");
                // Rows are read after both updates and before the deletes, so they show the
                // updated company pipe and the untouched shared one.
                using (var ctx = new pipingEntities())
                    (updated, shared) = (ctx.Pipe.Single(r => r.LayerName == "DN50_ST_OWN"), ctx.Pipe.Single(r => r.LayerName == "DN50_ST_SHARED"));
                // The shared pipe is tried first: it is refused without a confirmation question,
                // while the company pipe is asked about and deleted.
                foreach (var name in new[] { "DN50_ST_SHARED", "DN50_ST_OWN" })
                {
                    layer.SelectedIndex = layer.FindStringExact(name);
                    Click(form, "btnDeletePipe");
                }
                // The callback closes the form itself so that Session.Run can return.
                form.Close();
            };

            var (result, _) = Session.Run("npEditPipeInLibrary", "", dialogs);

            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { "Pipe updated!", "You don't have authorization to update pipe 'DN50_ST_SHARED'", "You don't have authorization to delete pipe 'DN50_ST_SHARED'",
                "Are you sure to delete pipe 'DN50_ST_OWN' from database?", "Pipe 'DN50_ST_OWN' is deleted from the database!" }, dialogs.Messages);
            Assert.Equal((3.6, 53.1, 2.9), (updated.Thickness, updated.InnerDiameter, shared.Thickness));
            using (var ctx = new pipingEntities())
                Assert.Equal(new[] { "DN50_ST", "DN50_ST_SHARED", "DN65_CU" }, ctx.Pipe.Select(r => r.LayerName).OrderBy(r => r).ToArray());
        }

        [Fact]
        public void EditPipeInLibrary_WithNoOwnPipe_RefusesDelete_AndAddsPipeTypedWithDecimalCommasPastStrayCharacters()
        {
            Session.Start();
            Catalogue.Seed();
            // The thread culture is saved and restored in finally, so de-DE never leaks into tests
            // run later on this thread.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            List<string> messages;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                (_, messages) = Session.Drive("npEditPipeInLibrary", "", form =>
                {
                    // Dimension DN50 and material ST are chosen, but no existing pipe is selected.
                    foreach (var (box, item) in new[] { ("cbDimension", "DN50"), ("cbMaterial", "ST") })
                        Field<ComboBox>(form, box).SelectedIndex = Field<ComboBox>(form, box).FindStringExact(item);
                    // Delete with no pipe selected is refused with an empty name. The "-" and "x"
                    // are typed into the diameter and thickness boxes before the valid values
                    // replace them; the form is closed in finally even if a click throws.
                    try { Click(form, "btnDeletePipe"); Type(form, ("tbOutDiameter", "-"), ("tbThickness", "x"), ("tbOutDiameter", "60,3"), ("tbThickness", "2,9"), ("tbInsThickness", "0"), ("tbBend90Rad", "76,5"), ("tbBend45Rad", "76,5")); Click(form, "button1"); }
                    finally { form.Close(); }
                });
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            Assert.Equal("You don't have authorization to delete pipe ''", messages.First());
            using (var ctx = new pipingEntities())
            {
                var pipe = ctx.Pipe.Single(r => r.AddedBy == -1);
                // The inner diameter is derived, not typed: 60.3 - 2 × 2.9 = 54.5.
                Assert.Equal((60.3, 2.9, 54.5, 76.5), (pipe.OuterDiameter, pipe.Thickness, pipe.InnerDiameter, pipe.Bend90Rad));
            }
        }

        [Fact]
        public void EditPipeInLibrary_BringFromFillsTheFormWithThePipePickedInPipeLayer()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // ElbowType 4 on the seeded copper pipe is shown by the form as "Bended".
                ctx.Pipe.Single(r => r.LayerName == Catalogue.Copper).ElbowType = 4;
                ctx.SaveChanges();
            }
            string[] brought = null;

            Session.Drive("npEditPipeInLibrary", "", form =>
            {
                // PickPipe answers the pipe layer pick, so the callback also receives forms other
                // than FormPipeLibrary; those return after picking.
                Catalogue.PickPipe(Catalogue.Copper)(form);
                if (!(form is FormPipeLibrary))
                    return;
                try { Click(form, "btnBringFrom"); }
                finally { form.Close(); }
                // The texts are read after Close, from the controls still held by the form object.
                brought = new[] { "cbDimension", "cbMaterial", "tbOutDiameter", "tbThickness", "tbBend90Rad", "cbConnType", "cbElbowType" }.Select(n => Field<Control>(form, n).Text).ToArray();
            });

            // The form shows the picked pipe's dimension, material, outer diameter, thickness, 90°
            // bend radius, connection and elbow type, with decimals written with a point.
            Assert.Equal(new[] { "DN65", "CU", "76.1", "2", "95", "Flanged", "Bended" }, brought);
        }
    }
}
