/*
 * Checks the valve, fitting and flange-type library forms through Session.Drive. Drive runs a
 * command with its pick input, lets a callback work the command's form, and returns the recorded
 * messages. Seed builds on SeedComponents with PN16 and one shared flange, so every test starts
 * with shared rows added by company 1, which the forms must refuse to change. Rows the forms add
 * carry AddedBy and ShowTo -1. Stored geometry is checked by deserializing Data and comparing box
 * corners relative to the block's base point. One test places a stored fitting again to show that
 * the geometry round-trips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Dialogs;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The library commands that store flanges, fittings and valves (npAddFlangeTypeToLibrary,
    /// npAddComponentToLibrary, npAddValveToLibrary) through their real forms, and the rules they rest on: update and
    /// delete only of the company's rows, picked block geometry that places again as a block.
    /// </summary>
    public class LibraryGeometryTests
    {
        /// <summary>
        /// The components of <see cref="ComponentTests.SeedComponents"/> (shared valves BV_DN50_3000 ..., valve type Ball,
        /// brand Genebre, fitting types), PN16, and a shared DN50 flange.
        /// </summary>
        private static void Seed()
        {
            Session.Start();
            ComponentTests.SeedComponents();
            using (var ctx = new pipingEntities())
            {
                // PN16 gets ID 1, which the flange's pnID refers to and which the valves, fittings
                // and flanges added later report as their PressureNominale.
                ctx.PressureNominale.Add(new PressureNominale { ID = 1, Name = "PN16", AddedBy = 1, ShowTo = 1 });
                // This flange, added by company 1 and shown to 1, is the shared row that the
                // delete step must refuse and leave in place.
                ctx.Flange.Add(new Flange { D = 165, k = 125, d5 = 18, d2 = 61, b = 18, BoltNumber = 4, DimensionID = 2, MaterialID = 2, StandardID = 1, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        private static (Point3d, Point3d) Corners(GeometryBase geometry)
        {
            var box = geometry.GetBoundingBox(true);
            return (box.Min, box.Max);
        }

        /// <summary>The one geometry that library Data holds, as FormAddFitting reads it.</summary>
        private static GeometryBase Stored(byte[] data) =>
            (csMethods.DeserializeFromBytes(data) as (GeometryBase[] Geos, ObjectAttributes Attrs)?).Value.Geos.Single();

        [Fact]
        public void AddValve_StoresPickedBlockWithItsValues_NamesEmptyField_AndTheCommandStopsAfter51Adds()
        {
            Seed();
            // The block spans 0..100, 0..50, 0..30 with base 50,25,0, so relative to its base it
            // spans -50..50, -25..25, 0..30, the stored box asserted below.
            var instance = Catalogue.MakeBlock("BV_DN50", "0,0,0", "100,50,30", "50,25,0");
            // Starting the static counter at 50 means the one successful add reaches the limit and
            // the next run is refused; finally resets it to 0 for the other tests.
            CmdAddValveToLibrary.addedValveNumber = 50;
            try
            {
                var messages = Session.Drive("npAddValveToLibrary", instance + "\n", form =>
                {
                    Dialogs.Field<TextBox>(form, "tbModel").Text = "BV-100";
                    // Clicked before the block is picked, so the name is still empty and the form
                    // answers with the Name check.
                    Click(form, "btnAdd");
                    Click(form, "btnSelectBlock");
                    // Each combo is set by its value ID, and the assertion below shows these IDs
                    // read back as Welded, ST, CU and DN50.
                    foreach (var (list, id) in new[] { ("cbConnType", 2), ("cbBodyMaterial", 2), ("cbSeatMaterial", 3), ("cbDimension", 2) })
                        Dialogs.Field<ComboBox>(form, list).SelectedValue = id;
                    Click(form, "btnAdd");
                }).messages;
                // Given no input and an empty callback, the command refuses before its form is
                // used.
                var refused = Session.Drive("npAddValveToLibrary", "", form => { }).messages;

                Assert.Equal(new[] { "Check field 'Name' !", "Valve 'BV_DN50' added to database!" }, messages);
                Assert.Equal(new[] { "You have reached the limit!" }, refused);
            }
            finally { CmdAddValveToLibrary.addedValveNumber = 0; }
            using (var ctx = new pipingEntities())
            {
                var valve = ctx.Valve.Single(r => r.Name == "BV_DN50");
                Assert.Equal(("BV-100", "Ball", "Genebre", "Welded", "ST", "CU", "DN50", "EN 10220", "PN16", -1, -1),
                    (valve.Model, valve.ValveType.Name, valve.Brand1.Name, valve.ConnectionType1.Name, valve.HousingMaterial.Name, valve.HousingMaterial1.Name,
                     valve.Dimension1.Name, valve.Standard.Name, valve.PressureNominale.Name, valve.AddedBy, valve.ShowTo));
                Assert.Equal((new Point3d(-50, -25, 0), new Point3d(50, 25, 30)), Corners(Stored(valve.Data)));
            }
            // The instance in the document keeps its placed extent, and only the stored copy is
            // relative to the base.
            Assert.Equal((new Point3d(0, 0, 0), new Point3d(100, 50, 30)), Corners(RhinoDoc.ActiveDoc.Objects.FindId(instance).Geometry));
        }

        [Fact]
        public void AddComponent_StoresPickedBlockAsFitting_RefusesSameName_AndNpAddFittingPlacesTheStoredGeometry()
        {
            Seed();
            var instance = Catalogue.MakeBlock("CPL_DN50", "0,0,0", "100,50,30", "50,25,0");
            // Reset because the counter is static and the assertion below expects exactly one add.
            CmdAddComponentToLibrary.addedComponentNumber = 0;
            Action<Form> add = form =>
            {
                Click(form, "btnSelectBlock");
                Dialogs.Field<ComboBox>(form, "cbMaterial").SelectedValue = 2;
                Dialogs.Field<ComboBox>(form, "cbDimension").SelectedValue = 2;
                Click(form, "btnAdd");
            };

            var messages = Session.Drive("npAddComponentToLibrary", instance + "\n", add).messages;
            // The second run picks the same block, so its name is refused as a duplicate and the
            // counter stays at 1.
            messages.AddRange(Session.Drive("npAddComponentToLibrary", instance + "\n", add).messages);

            Assert.Equal(new[] { "Fitting 'CPL_DN50' added to database!", "Fitting 'CPL_DN50' already exists" }, messages);
            Assert.Equal(1, CmdAddComponentToLibrary.addedComponentNumber);
            using (var ctx = new pipingEntities())
            {
                var fitting = ctx.Block.Single(r => r.Name == "CPL_DN50");
                Assert.Equal(("CPL_DN50", "End Cap", "ST", "DN50", "EN 10220", "PN16", -1, -1), (fitting.Name, fitting.BlockType.Name, fitting.HousingMaterial.Name,
                    fitting.Dimension.Name, fitting.Standard.Name, fitting.PressureNominale.Name, fitting.AddedBy, fitting.ShowTo));
            }
            // A new document drops the picked instance, so the only instance left afterwards is
            // the placed fitting.
            RhinoDoc.NewActiveDoc();
            // Given Esc as input, npAddFitting still opens the fitting form, which is then driven
            // directly.
            Session.Run("npAddFitting", "Esc\n");
            var placing = ComponentTests.Open<FormAddFittingNoPipe>();
            try
            {
                Dialogs.Field<ComboBox>(placing, "cbType").SelectedItem = "End Cap";
                ComponentTests.Pick(placing, "lvFitting", "CPL_DN50");
                // The stored box -50..50, -25..25, 0..30 placed at 1000,0,0 gives 950..1050,
                // -25..25, 0..30.
                ComponentTests.Click(placing, "btnAdd", "1000,0,0\n\n");
            }
            finally { placing.Close(); }
            var placed = RhinoDoc.ActiveDoc.Objects.OfType<InstanceObject>().Single();
            Assert.Equal((new Point3d(950, -25, 0), new Point3d(1050, 25, 30)), Corners(placed.Geometry));
        }

        [Fact]
        public void AddFlangeType_AddsEachKindToItsOwnTable_NamesTheKindsEmptyMeasure_AndDeletesOnlyOwnListedFlanges()
        {
            Seed();
            var messages = new List<string>();
            // Each kind gets its own command run, so each form starts fresh.
            foreach (var kind in new[] { "Normal", "Thru-hull", "ShoreConnection", "Square", "Inner Flange" })
                messages.AddRange(Session.Drive("npAddFlangeTypeToLibrary", "", form =>
                {
                    Dialogs.Field<ComboBox>(form, "cbType").SelectedItem = kind;
                    Dialogs.Field<ComboBox>(form, "cbDimension").SelectedValue = 2;
                    // Only the visible measure boxes are filled, with 10, 20, 30 and so on in
                    // order, so a kind's stored measures read back as those numbers.
                    var boxes = Enumerable.Range(1, 8).Select(i => Dialogs.Field<TextBox>(form, "tbM" + i)).Where(b => b.Visible).ToList();
                    for (int i = 0; i < boxes.Count; i++)
                        boxes[i].Text = (10 * (i + 1)).ToString();
                    if (kind == "Normal")
                        boxes[6].Text = boxes[7].Text = "";
                    if (kind == "Thru-hull")
                    {
                        // Emptying the third box makes the form name field C, and refilling it
                        // with 30 lets the next add pass.
                        boxes[2].Text = "";
                        Click(form, "btnAdd");
                        boxes[2].Text = "30";
                    }
                    Click(form, "btnAdd");
                }).messages);
            string[] listed = null;
            messages.AddRange(Session.Drive("npAddFlangeTypeToLibrary", "", form =>
            {
                // The list holds only Normal and Thru-hull flanges, tagged 1 for the seeded row
                // and -1 for the rows added here.
                var items = Dialogs.Field<ListView>(form, "lvFlange").Items.Cast<ListViewItem>().ToList();
                listed = items.Select(r => r.SubItems[1].Text + ":" + r.Tag).ToArray();
                items.ForEach(r => r.Selected = true);
                // With the shared row selected, the whole delete is refused.
                Click(form, "btnDelete");
                // Selecting only the -1 rows deletes two after the confirmation, which Dialogs
                // answers with OK.
                items.ForEach(r => r.Selected = (int)r.Tag == -1);
                Click(form, "btnDelete");
            }).messages);

            Assert.Equal(new[] { "Flange 'Normal DN50' added to database!", "Check field 'C' !", "Flange 'Thru-hull DN50' added to database!",
                "Flange 'ShoreConnection DN50' added to database!", "Flange 'Square DN50' added to database!", "Flange 'Inner Flange DN50' added to database!",
                "You don't have authorization to delete shared flanges!", "Are you sure to delete 2 flange(s) from database?",
                "Selected flanges are deleted from the database!" }, messages);
            Assert.Equal(new[] { "Normal:1", "Normal:-1", "Thru-hull:-1" }, listed);
            using (var ctx = new pipingEntities())
            {
                // Only the seeded shared flange is left in Flange, and the Thru-hull table is
                // empty again.
                Assert.Equal(1, ctx.Flange.Single().ShowTo);
                Assert.Empty(ctx.ThruhullFlange);
                var shore = ctx.ShoreConnectionFlange.Single();
                // The shore measures read back as the first six boxes in order.
                Assert.Equal((10.0, 20.0, 30.0, 40.0, 50.0, 60, "DN50", "PN16", "Not Defined", -1), (shore.D, shore.D1, shore.K, shore.A, shore.boltD, shore.boltN,
                    shore.Dimension.Name, shore.PressureNominale.Name, shore.ConnectionType.Name, shore.ShowTo));
                var square = ctx.SquareFlange.Single();
                Assert.Equal((10.0, 20.0, 30.0, 40.0, 50.0, 60.0, -1), (square.D, square.L, square.f, square.InnerDiameter, square.K, square.b, square.AddedBy));
                var inner = ctx.InnerFlange.Single();
                // Inner Flange fills four boxes, which read back as d2, d4, h3 and h1.
                Assert.Equal((10.0, 20.0, 30.0, 40.0, "EN 10220", -1), (inner.d2, inner.d4, inner.h3, inner.h1, inner.Standard.Name, inner.ShowTo));
            }
        }

        [Fact]
        public void ValveAndFittingLibraries_UpdateAndDeleteOnlyTheCompanysOwnRows()
        {
            Seed();
            using (var ctx = new pipingEntities())
            {
                // Rows with -1 count as the company's own, like those the forms add.
                ctx.Valve.Add(new Valve { Name = "OWN_BV", Model = "M1", Type = 1, Brand = 1, ConnectionType = 2, BodyMaterial = 2, Dimension = 2, AddedBy = -1, ShowTo = -1 });
                ctx.Block.Add(new Block { Name = "OWN_CPL", BlockTypeID = 1, MaterialID = 2, DimensionID = 2, AddedBy = -1, ShowTo = -1 });
                ctx.SaveChanges();
            }
            string updatedModel = null, updatedName = null;
            string[] fittings = null;

            var messages = Session.Drive("npAddValveToLibrary", "", form =>
            {
                var list = Dialogs.Field<ListView>(form, "lvValve");
                ComponentTests.Pick(form, "lvValve", "BV_DN50_3000");
                // The shared valve is refused for both update and delete.
                Click(form, "btnUpdate");
                Click(form, "btnDelete");
                ComponentTests.Pick(form, "lvValve", "OWN_BV");
                Dialogs.Field<TextBox>(form, "tbModel").Text = "M2";
                Click(form, "btnUpdate");
                // A list item's Text is the valve ID, used here to read the updated row back from
                // the repository.
                updatedModel = DataAccessLayer.repoValve.GetRecord(int.Parse(list.Items.Cast<ListViewItem>().Single(r => r.SubItems[1].Text == "OWN_BV").Text)).Model;
                ComponentTests.Pick(form, "lvValve", "OWN_BV");
                Click(form, "btnDelete");
            }).messages;
            messages.AddRange(Session.Drive("npAddComponentToLibrary", "", form =>
            {
                var list = Dialogs.Field<ListView>(form, "lvComponent");
                // The list shows only OWN_CPL, so the shared blocks stay out of it even though
                // they remain in the table.
                fittings = list.Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text).ToArray();
                ComponentTests.Pick(form, "lvComponent", "OWN_CPL");
                Dialogs.Field<TextBox>(form, "tbName").Text = "OWN_CPL2";
                Click(form, "btnUpdate");
                // The renamed row is the only item, so it sits at index 0.
                updatedName = list.Items[0].SubItems[1].Text;
                ComponentTests.Pick(form, "lvComponent", "OWN_CPL2");
                Click(form, "btnDelete");
            }).messages);

            Assert.Equal(new[] { "You don't have authorization to update valve 'BV_DN50_3000'", "You don't have authorization to delete valve 'BV_DN50_3000'",
                "Valve 'OWN_BV' updated!", "Are you sure to delete valve 'OWN_BV' from database?", "Valve 'OWN_BV' is deleted from the database!",
                "Fitting 'OWN_CPL2' updated!", "Are you sure to delete fitting 'OWN_CPL2' from database?", "Fitting 'OWN_CPL2' is deleted from the database!" }, messages);
            Assert.Equal(("M2", "OWN_CPL2"), (updatedModel, updatedName));
            Assert.Equal(new[] { "OWN_CPL" }, fittings);
            using (var ctx = new pipingEntities())
            {
                // After the deletes, both tables hold only the seeded rows.
                Assert.Equal(new[] { "BV_DN50_2025", "BV_DN50_3000", "BV_DN65_3000" }, ctx.Valve.Select(r => r.Name).OrderBy(r => r));
                Assert.Equal(new[] { "CU_REDU_DN65-DN50", "DN50_ST_CAP" }, ctx.Block.Select(r => r.Name).OrderBy(r => r));
            }
        }
    }
}
