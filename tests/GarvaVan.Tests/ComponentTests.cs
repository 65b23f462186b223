using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Components on pipes: library fittings and valves placed through their forms (with and without a pipe), the
    /// valve swap, and the spool warning they raise.
    /// </summary>
    public class ComponentTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>
        /// A box drawn with the host's Box between the corners, serialized as the library stores block geometry
        /// (csMethods.Serialize); the box is deleted again.
        /// </summary>
        internal static byte[] BoxData(string corner, string otherCorner)
        {
            Session.Run("Box", corner + "\n" + otherCorner + "\n");
            // The Box command adds the box last, so Last() is the box just drawn.
            var box = Doc.Objects.Last();
            var data = csMethods.Serialize(box);
            // Deleted quietly so that later Last() lookups and block counts see only what the test
            // places.
            Doc.Objects.Delete(box, true);
            return data;
        }

        /// <summary>
        /// The catalogue of <see cref="Catalogue.Seed"/> with library components: the fitting types, a DN50 steel end
        /// cap, a copper DN65-DN50 reducer, and ball valves of two models in DN50 steel and one in DN65 copper (the
        /// valves' boxes lie along Z, the pipe direction of a placed block).
        /// </summary>
        internal static void SeedComponents()
        {
            Catalogue.Seed();
            // The cap runs from its insertion point along +Z, so the direction it is placed in
            // decides which way it faces along the pipe.
            var cap = BoxData("-40,-40,0", "40,40,20");
            var reducer = BoxData("-45,-45,0", "45,45,80");
            // Centred on the origin, so a placed valve's insertion point is the middle of its
            // 180-long body.
            var valve = BoxData("-50,-50,-90", "50,50,90");
            using (var ctx = new pipingEntities())
            {
                // With SQL, as a DBA: the reducer type has the fixed ID 9 that the reducer lookup names.
                foreach (var (id, name) in new[] { (1, "Not Defined"), (2, "End Cap"), (9, "Reducer") })
                    ctx.Database.ExecuteSqlCommand("INSERT INTO BlockType (ID, Name, AddedBy, ShowTo) VALUES ({0}, {1}, 1, 1)", id, name);
                ctx.Block.Add(new Block { ID = 1, Name = "DN50_ST_CAP", Data = cap, BlockTypeID = 2, DimensionID = 2, MaterialID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.Block.Add(new Block { ID = 2, Name = "CU_REDU_DN65-DN50", Data = reducer, BlockTypeID = 9, DimensionID = 3, MaterialID = 3, AddedBy = 1, ShowTo = 1 });
                ctx.Brand.Add(new Brand { ID = 1, Name = "Genebre", AddedBy = 1, ShowTo = 1 });
                ctx.Set<ValveType>().Add(new ValveType { ID = 1, Name = "Ball", AddedBy = 1, ShowTo = 1 });
                // Two DN50 models, so the pipe form lists two valves and the swap has another
                // model to pick. DN65 has a single model.
                foreach (var (id, name, model, dim) in new[] { (1, "BV_DN50_3000", "3000", 2), (2, "BV_DN50_2025", "2025", 2), (3, "BV_DN65_3000", "3000", 3) })
                    ctx.Valve.Add(new Valve { ID = id, Name = name, Model = model, Type = 1, ConnectionType = 3, BodyMaterial = dim, Brand = 1, Dimension = dim,
                        StandardID = 1, Data = valve, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>The one open form of this kind (a command left it open).</summary>
        internal static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().Single();

        /// <summary>Selects the list row whose column holds the text.</summary>
        internal static void Pick(Form form, string list, string text, int column = 1) =>
            Dialogs.Field<ListView>(form, list).Items.Cast<ListViewItem>().First(r => r.SubItems[column].Text == text).Selected = true;

        /// <summary>Clicks the form's button with the command-line answers its prompts read; returns the messages shown.</summary>
        internal static Dialogs Click(Form form, string button, string answers = "")
        {
            // Each prompt reads the next line. An empty line ends a pick, which is why the answers
            // end in "\n\n".
            RhinoApp.CommandLineIn = new StringReader(answers);
            var dialogs = new Dialogs();
            // Run through Dialogs so that any message box the click raises is recorded and closed
            // instead of blocking the test.
            dialogs.Run(() => Dialogs.Field<Button>(form, button).PerformClick());
            return dialogs;
        }

        static InstanceObject[] Blocks(string definition) =>
            Doc.Objects.OfType<InstanceObject>().Where(r => r.InstanceDefinition.Name == definition).ToArray();

        static string[] Strings(RhinoObject obj, params string[] keys) => keys.Select(obj.Attributes.GetUserString).ToArray();

        /// <summary>The block's Z axis (the pipe direction it was placed along).</summary>
        internal static Vector3d Axis(InstanceObject block)
        {
            // The world XY plane carried by the block transform. For example, a block placed along
            // +Y maps its Z axis to (0,1,0).
            var plane = Plane.WorldXY;
            plane.Transform(block.InstanceXform);
            return plane.ZAxis;
        }

        [Fact]
        public void AddFitting_PlacesChosenFittingOnPipe_EndCapTurnedOutward_SelectFromModelPlacesItAgain_WarnsForItsSpool()
        {
            Session.Start();
            SeedComponents();
            var (curve, _) = MakePipe("0,0,0", "1000,0,0");
            // Set before placing, so the spool warning checked at the end has a name to report.
            Doc.Objects.FindId(curve).Attributes.SetUserString("NPSpoolIsometryName", "BAL-001");

            Assert.Equal(Result.Success, Session.Run("npAddFitting", curve + "\n").result);
            var form = Open<FormAddFitting>();
            try
            {
                Click(form, "btnReset");
                Pick(form, "lvFitting", "DN50_ST_CAP");
                // The end point at x = 0, then an empty line to stop placing.
                Click(form, "btnAdd", "0,0,0\n\n");
                var first = Blocks("DN50_ST_CAP").Single();
                // Picks the cap just placed as the model, then places it again at the other end of
                // the pipe.
                Click(form, "btnSelFrom", first.Id + "\n1000,0,0\n\n");
            }
            finally { form.Close(); }

            var caps = Blocks("DN50_ST_CAP").OrderBy(r => r.InsertionPoint.X).ToArray();
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0) }, caps.Select(r => r.InsertionPoint));
            // Both caps face away from the pipe: -X at x = 0 and +X at x = 1000.
            Assert.Equal(new[] { -Vector3d.XAxis, Vector3d.XAxis }, caps.Select(Axis));
            Assert.All(caps, r => Assert.Equal(new[] { "true", curve.ToString(), "0", "End Cap", "DN50", "ST", "StandardNotDefined", "PressureNotDefined" },
                Strings(r, "isNPBlock", "onPipe", "Angle", "NPType", "NPDimension", "NPMaterial", "NPStandard", "NPPressureNominale")));
            // The parameter of the point on the 1000-long straight pipe, which here equals the
            // distance from its start.
            Assert.Equal(new[] { "0", "1000" }, caps.Select(r => r.Attributes.GetUserString("SegPointParam")));
            Assert.All(caps, r => Assert.Equal("PIPING MODEL::Ballast::DN50_ST::DN50_ST_60.3x2.9", LayerOf(r)));
            Assert.Equal("BAL-001", Doc.Strings.GetValue(csEventHandler.changedSpoolsKey));
        }

        [Fact]
        public void AddFitting_WithoutPipe_PlacesFittingOfChosenTypeAtPickedPoint()
        {
            Session.Start();
            SeedComponents();

            // Cancelling the pipe prompt opens the form for placing without a pipe.
            Assert.Equal(Result.Success, Session.Run("npAddFitting", "Esc\n").result);
            var form = Open<FormAddFittingNoPipe>();
            try
            {
                Dialogs.Field<ComboBox>(form, "cbType").SelectedItem = "End Cap";
                Pick(form, "lvFitting", "DN50_ST_CAP");
                Click(form, "btnAdd", "200,300,0\n\n");
            }
            finally { form.Close(); }

            var cap = Blocks("DN50_ST_CAP").Single();
            Assert.Equal(new Point3d(200, 300, 0), cap.InsertionPoint);
            Assert.Equal(new[] { "true", "End Cap", "DN50", "ST" }, Strings(cap, "isNPBlock", "NPType", "NPDimension", "NPMaterial"));
        }

        [Fact]
        public void AddValve_PlacesValveOfPipeDimensionOnPickedPart_InFrameCarriedToItsSegment_WithValveKeys()
        {
            Session.Start();
            SeedComponents();
            var (curve, _) = MakePipe("0,0,0", "1000,0,0", "1000,1000,0");
            var straight = Parts(curve).First(r => r.Attributes.GetUserString("NPSegmentLength") == "924");
            // Unselected so that the command takes the part from its answer rather than from any
            // current selection.
            Doc.Objects.UnselectAll();

            Assert.Equal(Result.Success, Session.Run("npAddValve", straight.Id + "\n").result);
            var form = Open<FormAddValve>();
            try
            {
                // Only valves of the pipe's DN50 are listed. The DN65 valve is left out.
                Assert.Equal(new[] { "BV_DN50_2025", "BV_DN50_3000" }, Dialogs.Field<ListView>(form, "lvValve").Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text));
                Pick(form, "lvValve", "BV_DN50_3000");
                Click(form, "btnAdd", "1000,500,0\n\n");
            }
            finally { form.Close(); }

            var valve = Blocks("BV_DN50_3000").Single();
            Assert.Equal((new Point3d(1000, 500, 0), Vector3d.YAxis), (valve.InsertionPoint, Axis(valve)));
            // SegPointParam 1500 is 1000 along the first leg plus 500 along the second, and SegNum
            // 1 is that second leg. The plane normal is the leg's +Y direction.
            Assert.Equal(new[] { "true", curve.ToString(), "1500", "1", "0,1,0", "0,0,1", "0", "0", "Ball Valve, Genebre, 3000", "DN50", "ST", "3000", "Ball", "Flanged", "Genebre", "EN 10220", "PressureNotDefined" },
                Strings(valve, "isNPBlock", "onPipe", "SegPointParam", "SegNum", "NPPlaneNormal", "AngleRefAxis", "AngleWithYAx", "Angle", "NPType", "NPDimension", "NPMaterial", "NPModel", "NPValveType", "NPConnType", "NPBrand", "NPStandard", "NPPressureNominale"));
        }

        [Fact]
        public void AddValve_WithoutPipe_PlacesValveOfChosenDimensionAtPickedPoint()
        {
            Session.Start();
            SeedComponents();

            Assert.Equal(Result.Success, Session.Run("npAddValve", "Esc\n").result);
            var form = Open<FormAddValveWithoutPipe>();
            try
            {
                Dialogs.Field<ComboBox>(form, "cbDimension").SelectedItem = "DN65";
                Assert.Equal(new[] { "BV_DN65_3000" }, Dialogs.Field<ListView>(form, "lvValve").Items.Cast<ListViewItem>().Select(r => r.SubItems[1].Text));
                Pick(form, "lvValve", "BV_DN65_3000");
                Click(form, "btnAdd", "0,500,0\n\n");
            }
            finally { form.Close(); }

            var valve = Blocks("BV_DN65_3000").Single();
            Assert.Equal(new Point3d(0, 500, 0), valve.InsertionPoint);
            Assert.Equal(new[] { "true", "Ball Valve, Genebre, 3000", "DN65", "CU", "3000" }, Strings(valve, "isNPBlock", "NPType", "NPDimension", "NPMaterial", "NPModel"));
        }

        /// <summary>Places the valve on the pipe through npAddValve and FormAddValve.</summary>
        static InstanceObject PlaceValve(Guid curve, string valve, string point)
        {
            Doc.Objects.UnselectAll();
            Session.Run("npAddValve", Parts(curve).First(r => r.ObjectType == ObjectType.Brep).Id + "\n");
            var form = Open<FormAddValve>();
            try
            {
                Pick(form, "lvValve", valve);
                Click(form, "btnAdd", point + "\n\n");
            }
            finally { form.Close(); }
            // Last, because valves of the same model may already be placed.
            return Blocks(valve).Last();
        }

        [Fact]
        public void ChangeValve_SwapsValvesForChosenModelInPlace_RefusesValvesOfTwoDimensions()
        {
            Session.Start();
            SeedComponents();
            var (steel, _) = MakePipe("0,0,0", "1000,0,0");
            var (copper, _) = MakePipe(PickPipe(Copper), "0,1000,0", "1000,1000,0");
            var old = PlaceValve(steel, "BV_DN50_3000", "300,0,0");
            var copperValve = PlaceValve(copper, "BV_DN65_3000", "500,1000,0");
            var refused = new Dialogs();

            // Valves on DN50 and DN65 pipes together are refused before any form opens.
            Assert.Equal(Result.Failure, Session.Run("npChangeValve", old.Id + " " + copperValve.Id + "\n", refused).result);
            Assert.Equal(new[] { "Please select valves with same pipe dimension!" }, refused.Messages);
            // OnForm runs from the form's own message loop, so the pick and click happen while the
            // command waits on the form.
            var chosen = new Dialogs
            {
                OnForm = form =>
                {
                    Pick(form, "lvValve", "BV_DN50_2025");
                    Dialogs.Field<Button>(form, "btnAdd").PerformClick();
                }
            };
            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Success, Session.Run("npChangeValve", old.Id + "\n", chosen).result);

            Assert.Null(Doc.Objects.FindId(old.Id));
            var swapped = Blocks("BV_DN50_2025").Single();
            // The new model takes the old valve's point and direction on the pipe.
            Assert.Equal((new Point3d(300, 0, 0), Vector3d.XAxis), (swapped.InsertionPoint, Axis(swapped)));
            Assert.Equal(new[] { steel.ToString(), "300", "2025", "Ball Valve, Genebre, 2025", "DN50" }, Strings(swapped, "onPipe", "SegPointParam", "NPModel", "NPType", "NPDimension"));
            Assert.Single(Blocks("BV_DN65_3000"));

            Doc.Objects.UnselectAll();
            // Closing the form without choosing cancels the command and leaves the valve in place.
            var closed = new Dialogs { OnForm = form => form.Close() };
            Assert.Equal(Result.Cancel, Session.Run("npChangeValve", copperValve.Id + "\n", closed).result);
            Assert.Single(Blocks("BV_DN65_3000"));
        }

        [Fact]
        public void AddReducer_PlacesLibraryReducerAtJointOfBiggerAndSmallerPipe_NotTwice()
        {
            Session.Start();
            SeedComponents();
            var (copper, _) = MakePipe(PickPipe(Copper), "0,0,0", "1000,0,0");
            var (steel, _) = MakePipe("1000,0,0", "2000,0,0");
            Doc.Objects.UnselectAll();

            Assert.Equal(Result.Success, Session.Run("npAddReducer", copper + "\n" + steel + "\n").result);
            Doc.Objects.UnselectAll();
            // The second run at the same joint must not add a second reducer (checked below).
            Assert.Equal(Result.Success, Session.Run("npAddReducer", copper + "\n" + steel + "\n").result);

            // The block name joins the library reducer's name with the layer names of the bigger
            // and the smaller pipe.
            var reducer = Blocks("CU_REDU_DN65-DN50_DN65_CU_76.1x2_DN50_ST_60.3x2.9").Single();
            Assert.Equal(new Point3d(1000, 0, 0), reducer.InsertionPoint);
            Assert.Equal(new[] { "true", "Reducer", "DN65-DN50", "CU", copper.ToString(), steel.ToString(), "76.1x2_60.3x2.9" },
                Strings(reducer, "isNPBlock", "NPType", "NPDimension", "NPMaterial", "NPCurveGuid", "NPLinkedCurveGuid", "NPDiaThk"));
            Assert.Single(Doc.Objects.OfType<InstanceObject>(), r => r.Attributes.GetUserString("NPType") == "Reducer");

            // a plain line across the pipe has no size: nothing is placed
            Session.Run("Line", "500,-100,0\n500,100,0\n");
            var line = Doc.Objects.Last().Id;
            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Cancel, Session.Run("npAddReducer", copper + "\n" + line + "\n").result);
        }
    }
}
