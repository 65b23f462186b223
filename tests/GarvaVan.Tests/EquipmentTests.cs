/*
 * Checks equipment definitions end to end. Pump geometry is picked and typed into the real forms,
 * then read back from GarvaVanLANDb and from the Rhino document. Each test starts with SeedLan,
 * and DefinePump builds the same pump, so the placement and connection tests can rely on known
 * coordinates. Forms are driven through their private controls, and each message box is answered
 * by a Dialogs run whose recorded messages the tests assert. Expected positions are traced from
 * the 600x400x500 pump box at its origin base point to the point where it is placed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using GarvaVan.Model.Context;
using GarvaVan.Properties;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.ComponentTests;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Equipment in the LAN database: defined in FormEquipmentManagement (npLibraryManager, Equipment), placed with npAddEquipment, its connections
    /// shown with npShowEquipmentConnections.
    /// </summary>
    public class EquipmentTests
    {
        /// <summary>
        /// Read on every use, so it follows whichever document Rhino has active at that moment.
        /// </summary>
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>A fresh test database with the catalogue, the brand Grundfos, and a LAN database in its own folder.</summary>
        static void SeedLan()
        {
            // Session.Start gives back the folder that the LAN database is created under.
            var folder = Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // Brand ID 1 is what the first test asserts as BrandID, and the name is what
                // Choose looks up in cbBrand.
                ctx.Brand.Add(new Brand { ID = 1, Name = "Grundfos", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // The LAN folder is made and stored in LANDbPath before createLANDatabase runs, and
            // the Dialogs run answers any message box it shows with OK, so the call cannot hang on
            // one.
            Settings.Default.LANDbPath = Directory.CreateDirectory(Path.Combine(folder, "LAN")).FullName;
            new Dialogs().Run(csDbConfig.createLANDatabase);
        }

        /// <summary>
        /// FindStringExact returns -1 for a missing text, and setting SelectedIndex to -1 clears
        /// the selection instead of throwing, so a misspelt item shows up only as a later assertion
        /// failure.
        /// </summary>
        static void Choose(Form form, string combo, string text)
        {
            var box = Dialogs.Field<ComboBox>(form, combo);
            box.SelectedIndex = box.FindStringExact(text);
        }

        /// <summary>
        /// Defines "Pump P1" (Grundfos, 120 kg) in the open FormEquipmentManagement: a 600x400x500 box made the block
        /// PUMP at the origin, its CoG point with its height typed over to 250, a DN50 flanged outlet on the side
        /// x = 300 (a circle through three points, facing +X) and an inlet on the top flipped to face -Z; returns the
        /// messages of Create Equipment.
        /// </summary>
        static Dialogs DefinePump(Form form)
        {
            // Corners -300,-200,0 and 300,200,500 around base 0,0,0 give the 600x400x500 box,
            // which keeps these numbers in the stored geometry and shifts by the placement point
            // later.
            var pump = Catalogue.MakeBlock("PUMP", "-300,-200,0", "300,200,500", "0,0,0");
            Session.Run("Point", "10,0,200\n");
            // The point just made is the last object in the document, so its id becomes the CoG
            // pick.
            var cog = Doc.Objects.Last().Id;

            Dialogs.Field<TextBox>(form, "tbName").Text = "Pump P1";
            Choose(form, "cbBrand", "Grundfos");
            Dialogs.Field<TextBox>(form, "tbWeight").Text = "120";
            // The text after the button name answers the pick that the button starts: the block's
            // id, then the point's id, each ended by a newline.
            Click(form, "btnSelectEquipmentBlock", pump + "\n");
            Click(form, "btnSelectEqupmentCoG", cog + "\n");
            // Typed after the pick, so the height 200 from the point becomes 250, while x 10 and y
            // 0 stay.
            Dialogs.Field<TextBox>(form, "tbCoGZ").Text = "250";

            // The three points lie in the plane x = 300 and form a circle with centre 300,0,250
            // and radius 40, which is the outlet position the tests expect.
            Click(form, "btnSelectConnectionEntry", "3Point\n300,40,250\n300,0,290\n300,-40,250\n");
            Dialogs.Field<TextBox>(form, "tbEntryName").Text = "Outlet";
            Choose(form, "cbConnType", "Flange");
            Choose(form, "cbDimension", "DN50");
            Dialogs.Field<RadioButton>(form, "rbOut").Checked = true;
            Click(form, "btnAddConnection");

            // The inlet keeps the Flange and DN50 choices still set on the form, as its stored
            // record shows.
            Click(form, "btnSelectConnectionEntry", "0,0,500\n30\n");
            Dialogs.Field<TextBox>(form, "tbEntryName").Text = "Inlet";
            Click(form, "btnFlipConnectionDir");
            Click(form, "btnAddConnection");
            // The Dialogs of this last click holds the create message that the first test asserts.
            return Click(form, "btnCreateEquipment");
        }

        /// <summary>FormEquipmentManagement as the user opens it: npLibraryManager, its Equipment button (the manager is closed again).</summary>
        static Form OpenEquipmentManagement()
        {
            Session.Run("npLibraryManager");
            var manager = Open<FormLibraryManager>();
            // The Equipment button is pressed inside a Dialogs run, so a message box it raises is
            // answered rather than blocking; the equipment form it opened is fetched after the
            // manager closes.
            new Dialogs().Run(() => Dialogs.Field<Button>(manager, "btnEquipment").PerformClick());
            manager.Close();
            return Open<FormEquipmentManagement>();
        }

        /// <summary>Pump P1 defined through the form, which is closed again; returns its ID.</summary>
        static int DefinePump()
        {
            var form = OpenEquipmentManagement();
            DefinePump(form);
            form.Close();
            // Single throws unless exactly one equipment exists, so this overload relies on the
            // fresh LAN database from SeedLan.
            return repoEquipment.getEquipmentListData().Single().ID;
        }

        /// <summary>
        /// Single throws when the data holds more than one geometry, and a geometry that is not a
        /// point makes the cast null.
        /// </summary>
        static Point3d Location(byte[] data) =>
            ((csMethods.DeserializeFromBytes(data) as (GeometryBase[], ObjectAttributes)?).Value.Item1.Single() as Rhino.Geometry.Point).Location;

        [Fact]
        public void DefineEquipment_RefusesEmptyName_StoresBlockCoGAndTwoConnections_DeletesThem()
        {
            SeedLan();
            var form = OpenEquipmentManagement();
            var refusal = new Dialogs();
            // Clicked before any field is filled, so the only message is the missing-name refusal.
            refusal.Run(() => Dialogs.Field<Button>(form, "btnCreateEquipment").PerformClick());

            var created = DefinePump(form);

            Assert.Equal(new[] { "PLEASE ENTER EQUIPMENT NAME!" }, refusal.Messages);
            Assert.Equal(new[] { "Equipment created successfully!" }, created.Messages);
            // The three-point circle leaves no point behind, so only the CoG point counts.
            Assert.Single(Doc.Objects.OfType<PointObject>());
            using (var db = new GarvaVanLANDb())
            {
                var equipment = db.Equipments.Single();
                Assert.Equal(("Pump P1", "Grundfos", 1, 120.0), (equipment.Name, equipment.Brand, equipment.BrandID, equipment.Weight));
                var geometry = (csMethods.DeserializeFromBytes(equipment.Geometry) as (GeometryBase[], ObjectAttributes)?).Value.Item1;
                var box = geometry.Single().GetBoundingBox(true);
                Assert.Equal((new Point3d(-300, -200, 0), new Point3d(300, 200, 500)), (box.Min, box.Max));
                // x and y come from the picked point 10,0,200, and z is the typed 250.
                Assert.Equal(new Point3d(10, 0, 250), Location(equipment.CoGPoint));
            }
            // Equipment ID 1 is the only row in this fresh LAN database, and ordering by No puts
            // the outlet, added first, before the inlet.
            var connections = repoEquipmentConnection.GetConnectionRecs(new List<int> { 1 }).OrderBy(r => r.No)
                .Select(r => (r.No, r.Name, r.Type, r.Dimension, r.isIn, Location(r.connPt), new Vector3d(Location(r.dirVecPoint))));
            Assert.Equal(new[] { (1, "Outlet", "Flange", "DN50", false, new Point3d(300, 0, 250), new Vector3d(1, 0, 0)),
                (2, "Inlet", "Flange", "DN50", true, new Point3d(0, 0, 500), new Vector3d(0, 0, -1)) }, connections);

            Pick(form, "lvEquipments", "Pump P1");
            Click(form, "btnDeleteSelected");
            form.Close();

            // Deleting clears the list and both tables, so the connections go with their
            // equipment.
            Assert.Empty(Dialogs.Field<ListView>(form, "lvEquipments").Items);
            using (var db = new GarvaVanLANDb())
                Assert.Equal((0, 0), (db.Equipments.Count(), db.EquipmentConnections.Count()));
        }

        [Fact]
        public void AddEquipment_PlacesItsBlockAtPickedPointOnSystemLayer_WithItsUserStrings()
        {
            SeedLan();
            int id = DefinePump();

            Session.Run("npAddEquipment");
            var form = Open<FormAddEquipment>();
            Pick(form, "lvEquipments", "Pump P1");
            Choose(form, "cbSystem", Catalogue.SystemName);
            // Placing at 1000,500,0 shifts the box -300..300, -200..200, 0..500 to 700..1300,
            // 300..700, 0..500, as asserted below.
            Click(form, "btnPlace", "1000,500,0\n");
            form.Close();

            var placed = Doc.Objects.OfType<InstanceObject>().Single(r => r.InstanceDefinition.Name == "Pump P1");
            Assert.Equal("EQUIPMENT MODEL::Ballast::Pump P1", Catalogue.LayerOf(placed));
            // Each user string is read by its key, in the order of the expected values; weight,
            // brand and name come from DefinePump and the ID from the database.
            Assert.Equal(new[] { "120", "Grundfos", id.ToString(), "Pump P1" },
                new[] { "NPWeight", "NPBrand", "NPEquipmentID", "NPEquipmentName" }.Select(placed.Attributes.GetUserString));
            var box = placed.Geometry.GetBoundingBox(true);
            Assert.Equal((new Point3d(700, 300, 0), new Point3d(1300, 700, 500)), (box.Min, box.Max));
        }

        [Fact]
        public void ShowEquipmentConnections_NeedsLanPath_ComputesPlacedConnections_SecondRunHidesThem()
        {
            SeedLan();
            int id = DefinePump();
            // Placed directly through the handler rather than the form, at the same point as the
            // previous test.
            csEquipmentHandler.placeEquipment(new Point3d(1000, 500, 0), id, Catalogue.SystemName);
            var lanPath = Settings.Default.LANDbPath;
            // Blanking the path makes the first run fail; the path is restored before the second
            // run.
            Settings.Default.LANDbPath = "";
            var noPath = new Dialogs();

            var refused = Session.Run("npShowEquipmentConnections", "", noPath);
            Settings.Default.LANDbPath = lanPath;
            var shown = Session.Run("npShowEquipmentConnections");
            // Captured between runs, because the third run hides the connections and leaves data
            // null.
            var data = csEntryDirectionConduit.data;
            var hidden = Session.Run("npShowEquipmentConnections");

            Assert.Equal(new[] { "Please select a local db path for equipments from settings!" }, noPath.Messages);
            Assert.Equal((Rhino.Commands.Result.Failure, Rhino.Commands.Result.Success, Rhino.Commands.Result.Success), (refused.result, shown.result, hidden.result));
            // Placement at 1000,500,0 is added to each stored point: outlet 300,0,250 becomes
            // 1300,500,250 and inlet 0,0,500 becomes 1000,500,500. With no rotation, the
            // directions are unchanged.
            Assert.Equal(new[] { ("Outlet", "Flange", "DN50", new Point3d(1300, 500, 250), new Vector3d(1, 0, 0), false),
                ("Inlet", "Flange", "DN50", new Point3d(1000, 500, 500), new Vector3d(0, 0, -1), true) },
                data.Select(r => (r.name, r.type, r.dimension, r.point, r.normal, r.isIn)));
            Assert.Null(csEntryDirectionConduit.data);
        }
    }
}
