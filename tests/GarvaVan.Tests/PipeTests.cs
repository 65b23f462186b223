/*
 * Checks the pipe commands end to end in a fresh Rhino session with the seeded catalogue: adding a
 * pipe type to the library, building a pipe on picked curves (npMakePipe) or on drawn points
 * (npDrawPipe), and rebuilding or deleting parts when the centre curve changes. Each test drives a
 * command through Session.Run with typed answers and a Dialogs hook that fills or closes forms. It
 * then reads the result back from the document: layer names, user strings, segment lengths and
 * elbow block names. Two helpers turn the parts into sorted lists so assertions don't depend on
 * creation order.
 */
using System;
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
    /// The pipe jobs (library pipe type, npMakePipe, npDrawPipe, the rebuild of a changed centre curve) and the
    /// rules they rest on: the pipe layer name and its parse back, the elbow chosen by the bend angle.
    /// </summary>
    public class PipeTests
    {
        /// <summary>
        /// Elbow blocks as "definition:NPType", sorted; non-block parts such as run solids and end
        /// caps are skipped.
        /// </summary>
        private static string[] Elbows(RhinoObject[] parts) =>
            parts.OfType<InstanceObject>().Select(o => o.InstanceDefinition.Name + ":" + o.Attributes.GetUserString("NPType")).OrderBy(s => s).ToArray();

        /// <summary>
        /// Parts without NPSegmentLength count as 0 and are dropped, so only the straight runs
        /// remain, sorted by length.
        /// </summary>
        private static double[] Segments(RhinoObject[] parts) =>
            parts.Select(o => double.Parse(o.Attributes.GetUserString("NPSegmentLength") ?? "0")).Where(l => l > 0).OrderBy(l => l).ToArray();

        [Fact]
        public void AddPipeType_AddsRow_NamesEmptyField_AndRefusesSameLayerName()
        {
            Session.Start();
            Catalogue.Seed();
            var dialogs = new Dialogs();
            // The hook runs on both command calls; any form other than FormAddPipeType is left
            // alone.
            dialogs.OnForm = form =>
            {
                if (!(form is FormAddPipeType))
                    return;
                foreach (var (box, text) in new[] { ("tbLayerName", "DN50_ST_SCH80"), ("tbOutDiameter", "60.3"), ("tbThickness", "5.5"), ("tbInsThickness", "0"), ("tbBend90Rad", "76"), ("tbBend45Rad", "76") })
                    Dialogs.Field<TextBox>(form, box).Text = text;
                // Value 2 in each list picks DN50, ST and Welded from the seeded catalogue, as the
                // row check below confirms.
                foreach (var list in new[] { "cbDimension", "cbMaterial", "cbConnType" })
                    Dialogs.Field<ComboBox>(form, list).SelectedValue = 2;
                // The first click has no weight yet and is refused with the "Check field 'Weight'"
                // message; the second click, after the weight is set, adds the row.
                Dialogs.Field<Button>(form, "button1").PerformClick();
                Dialogs.Field<TextBox>(form, "tbWeight").Text = "7.5";
                Dialogs.Field<Button>(form, "button1").PerformClick();
                // A refused or duplicate add leaves the form open, so it is closed here for the
                // command to return.
                if (form.Visible)
                    form.Close();
            };

            Session.Run("npAddPipeTypeToLibrary", "", dialogs);
            // A second run with the same layer name is refused on both clicks, giving the two
            // "already exists" messages.
            Session.Run("npAddPipeTypeToLibrary", "", dialogs);

            Assert.Equal(new[] { "Check field 'Weight' !", "Pipe with LayerName 'DN50_ST_SCH80' added to database!",
                "Pipe with LayerName 'DN50_ST_SCH80' already exists", "Pipe with LayerName 'DN50_ST_SCH80' already exists" }, dialogs.Messages);
            using (var ctx = new pipingEntities())
            {
                var pipe = ctx.Pipe.Single(r => r.LayerName == "DN50_ST_SCH80");
                Assert.Equal(("DN50", "ST", "Welded", "EN 10220", 1), (pipe.Dimension.Name, pipe.HousingMaterial.Name, pipe.ConnectionType.Name, pipe.Standard, pipe.ElbowType));
                // The inner diameter is derived: 60.3 − 2 × 5.5 = 49.3.
                Assert.Equal((60.3, 5.5, 49.3, 7.5, -1), (pipe.OuterDiameter, pipe.Thickness, pipe.InnerDiameter, pipe.Weight.Value, pipe.ShowTo));
            }
        }

        [Fact]
        public void MakePipe_CancelledFormEndsCommand_AddBuildsPipeLayerSegmentsElbowAndUserStrings()
        {
            Session.Start();
            Catalogue.Seed();
            var doc = RhinoDoc.ActiveDoc;
            Session.Run("Polyline", "0,0,0\n1000,0,0\n1000,1000,0\n\n");
            Session.Run("Line", "0,0,500\n1000,0,500\n");
            var (curve, line) = (doc.Objects.First().Id, doc.Objects.Last().Id);
            int forms = 0;

            // Closing the pipe form cancels the command: one form was shown and the document still
            // holds only the two input curves.
            Session.Run("npMakePipe", curve + " " + line + "\n", new Dialogs { OnForm = form => { forms++; form.Close(); } });
            Assert.Equal((1, 2), (forms, doc.Objects.Count()));
            // Only the polyline is picked this time, so the line must stay on its Default layer.
            var (result, _) = Session.Run("npMakePipe", curve + "\n", new Dialogs { OnForm = Catalogue.PickPipe() });

            Assert.Equal(Result.Success, result);
            var curveObj = doc.Objects.FindId(curve);
            Assert.Equal("PIPING MODEL::Ballast::DN50_ST::DN50_ST_60.3x2.9", LayerOf(curveObj));
            Assert.Equal(new[] { "DN50", "ST", "Welded", "Standard", "1", "PIPE" },
                new[] { "NPDimension", "NPMaterial", "NPConnType", "NPElbowType", "NPSystemID", "NPType" }.Select(curveObj.Attributes.GetUserString));
            var parts = Parts(curve);
            // Both legs are 1000 long; each keeps 924, so the elbow at the corner takes 76 off
            // each run.
            Assert.Equal(new[] { 924.0, 924.0 }, Segments(parts));
            Assert.Equal(new[] { "DN50_ST_60.3x2.9_90ELBOW:90' Elbow" }, Elbows(parts));
            Assert.All(parts, p => Assert.Equal(("DN50", "ST", "60.3", "PIPING MODEL::Ballast::DN50_ST::DN50_ST_60.3x2.9"),
                (p.Attributes.GetUserString("NPDimension"), p.Attributes.GetUserString("NPMaterial"), p.Attributes.GetUserString("NPOuterDiameter"), LayerOf(p))));
            // The four Breps are the two runs and two end caps; the elbow is a block instance.
            Assert.Equal(4, parts.Count(p => p.ObjectType == ObjectType.Brep));
            Assert.Equal("Default", LayerOf(doc.Objects.FindId(line)));
            using (var ctx = new pipingEntities())
                Assert.Equal("MakePipeCommand", ctx.EventCounter.Single().Event);
        }

        [Fact]
        public void MakePipe_DropsPointOnAxisRun_KeepsCornerWhoseNeighboursShareTwoAxes()
        {
            Session.Start();
            Catalogue.Seed();

            // The point at 500,0,0 lies on the straight run from 0 to 1000 and is dropped. At
            // 1000,0,0 the run turns 45° towards 2000,1000,0, and there it turns 90° down to
            // 3000,0,0.
            var (curve, _) = Catalogue.MakePipe("0,0,0", "500,0,0", "1000,0,0", "2000,1000,0", "3000,0,0");

            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(2000, 1000, 0), new Point3d(3000, 0, 0) },
                ((PolylineCurve)RhinoDoc.ActiveDoc.Objects.FindId(curve).Geometry).ToPolyline());
            Assert.Equal(new[] { "DN50_ST_60.3x2.9_45ELBOW:45' Elbow", "DN50_ST_60.3x2.9_90ELBOW:90' Elbow" }, Elbows(Parts(curve)));
        }

        [Fact]
        public void DrawPipe_ClosedFormEndsCommand_WithoutItsPoint_HandlersOn()
        {
            Session.Start();
            Catalogue.Seed();

            // Closing the form without picking a pipe type fails the command before any point is
            // asked for.
            var (result, _) = Session.Run("npDrawPipe", "", new Dialogs { OnForm = form => form.Close() });

            Assert.Equal(Result.Failure, result);
            Assert.Empty(RhinoDoc.ActiveDoc.Objects);
            // Each of the three document events must still have exactly one csEventHandler
            // subscriber after the failure, not none and not two.
            foreach (var e in new[] { "AddRhinoObject", "ReplaceRhinoObject", "DeleteRhinoObject" })
                Assert.Single(Session.Subscribers(e), d => d.Method.DeclaringType == typeof(csEventHandler));

            // A non-numeric insulation value is refused with a message, and again nothing is
            // built.
            var insulationText = new Dialogs { OnForm = form => { Catalogue.PickPipe(insulation: "abc")(form); form.Close(); } };
            Assert.Equal(Result.Failure, Session.Run("npDrawPipe", "", insulationText).result);
            Assert.Equal(new[] { "Please enter numeric value for insulation!" }, insulationText.Messages);
            Assert.Empty(RhinoDoc.ActiveDoc.Objects);
        }

        [Fact]
        public void DrawPipe_BuildsPipeAsDrawn_OnItsCentreCurve()
        {
            Session.Start();
            Catalogue.Seed();

            // Legs of 1000, 1000 and 800 with elbows at both inner corners.
            var (result, _) = Session.Run("npDrawPipe", "0,0,0\n1000,0,0\n1000,1000,0\n1000,1000,800\n\n", new Dialogs { OnForm = Catalogue.PickPipe() });

            var curve = RhinoDoc.ActiveDoc.Objects.Single(o => o.ObjectType == ObjectType.Curve);
            var parts = Parts(curve.Id);
            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0), new Point3d(1000, 1000, 800) }, ((PolylineCurve)curve.Geometry).ToPolyline());
            // Every object but the centre curve is one of its parts, and no picked point is left
            // in the document.
            Assert.Equal(RhinoDoc.ActiveDoc.Objects.Count() - 1, parts.Length);
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.ObjectType == ObjectType.Point);
            // With 76 taken at each elbow end: 800 − 76 = 724, 1000 − 152 = 848 for the middle
            // leg, 1000 − 76 = 924.
            Assert.Equal(new[] { 724.0, 848.0, 924.0 }, Segments(parts));
            Assert.Equal(new[] { "DN50_ST_60.3x2.9_90ELBOW:90' Elbow", "DN50_ST_60.3x2.9_90ELBOW:90' Elbow" }, Elbows(parts));
            Assert.All(parts, p => Assert.Equal("PIPING MODEL::Ballast::DN50_ST::DN50_ST_60.3x2.9", LayerOf(p)));
            using (var ctx = new pipingEntities())
                Assert.Equal("DrawPipeCommand", ctx.EventCounter.Single().Event);

            // a zero-length first line is dropped and the next line starts the run
            Session.Start();
            Catalogue.Seed();
            (result, _) = Session.Run("npDrawPipe", "0,0,0\n0,0,0\n0,0,0\n1000,0,0\n\n", new Dialogs { OnForm = Catalogue.PickPipe() });
            Assert.Equal(Result.Success, result);
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0) }, ((PolylineCurve)RhinoDoc.ActiveDoc.Objects.Single(o => o.ObjectType == ObjectType.Curve).Geometry).ToPolyline());
        }

        [Fact]
        public void MovedCentreCurve_RebuildsPipeFromItsLayer_DeletedCurveTakesItsParts()
        {
            Session.Start();
            Catalogue.Seed();
            // Insulation 25 gives the layer suffix "-INS25" and an outer diameter of 60.3 + 2 × 25
            // = 110.3, checked on every rebuilt part.
            var (curve, _) = Catalogue.MakePipe(Catalogue.PickPipe(insulation: "25"), "0,0,0", "1000,0,0", "1000,1000,0");
            var doc = RhinoDoc.ActiveDoc;
            var built = Parts(curve).Select(o => o.Id).ToList();
            Func<BoundingBox> elbow90 = () => Parts(curve).OfType<InstanceObject>().Single(o => o.InstanceDefinition.Name.EndsWith("90ELBOW")).Geometry.GetBoundingBox(true);
            var corner = elbow90();
            // The rebuild after the replace then starts without what the first build cached.
            CmdMakePipe.ClearCache();

            // Replacing the curve fires the document handlers, which rebuild the parts; the added
            // last leg turns 45° from +y towards 1500,1500.
            new Dialogs().Run(() => doc.Objects.Replace(curve, new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0), new Point3d(1500, 1500, 0) })));

            var rebuilt = Parts(curve);
            Assert.Equal("PIPING MODEL::Ballast::DN50_ST-INS25::DN50_ST-INS25_60.3x2.9", LayerOf(doc.Objects.FindId(curve)));
            Assert.DoesNotContain(rebuilt, o => built.Contains(o.Id));
            Assert.Equal(new[] { "DN50_ST-INS25_60.3x2.9_45ELBOW:45' Elbow", "DN50_ST-INS25_60.3x2.9_90ELBOW:90' Elbow" }, Elbows(rebuilt));
            Assert.Equal(3, Segments(rebuilt).Length);
            // The corner elbow at 1000,1000 is rebuilt in the same place, so its box matches the
            // first one.
            Assert.True(corner.Min.DistanceTo(elbow90().Min) < 1e-6 && corner.Max.DistanceTo(elbow90().Max) < 1e-6);
            Assert.All(rebuilt, p => Assert.Equal("110.3", p.Attributes.GetUserString("NPOuterDiameter")));

            // Deleting the centre curve removes all its parts too, leaving the document empty.
            new Dialogs().Run(() => doc.Objects.Delete(curve, true));

            Assert.Empty(doc.Objects);
        }

        [Fact]
        public void PipeLayerName_ParsesBackToDimensionMaterialDiameterAndThickness_InsulationFromItsSuffix()
        {
            Session.Start();
            Catalogue.Seed();

            Assert.Equal(("DN65", "CU", "76.1", "2"), CmdMakePipe.getSearchElementsFromLayername("DN65_CU_76.1x2"));
            // The "-INS25" suffix is dropped from the material when the name is parsed back.
            Assert.Equal(("DN50", "ST", "60.3", "2.9"), CmdMakePipe.getSearchElementsFromLayername("DN50_ST-INS25_60.3x2.9"));
            // A name without its diameter part gives empty strings for diameter and thickness, and
            // a name with no underscore comes back whole as the dimension.
            Assert.Equal(("DN50", "ST", "", ""), CmdMakePipe.getSearchElementsFromLayername("DN50_ST"));
            Assert.Equal(("Default", "", "", ""), CmdMakePipe.getSearchElementsFromLayername("Default"));
            // Any suffix after the dash, such as "-Hot" or "-INS40", is dropped from the material.
            Assert.Equal(("DN65", "CU"), CmdMakePipe.GetDimMatOfPipe("DN65_CU-Hot_76.1x2"));
            Assert.Equal(("DN50", "ST"), CmdMakePipe.GetDimMatOfPipe("DN50_ST-INS40_60.3x2.9"));
            // The cache is keyed by the full layer name, suffix included; the values checked come
            // from the seeded catalogue rows.
            var cache = Logic.Handlers.csCacheHandler.pipeCache;
            Assert.Equal((76.1, 9.0, 95.0), (cache["DN65_CU-Hot_76.1x2"].outerDiameter, cache["DN65_CU-Hot_76.1x2"].insThckness, cache["DN65_CU-Hot_76.1x2"].rad90));
            Assert.Equal(("60.3x2.9", 40.0), (cache["DN50_ST-INS40_60.3x2.9"].DiaThk, cache["DN50_ST-INS40_60.3x2.9"].insThckness));
        }

        [Fact]
        public void Elbow_NonWeldedBendTakesNearestStandardAngle_WeldedItsOwnAngle()
        {
            Session.Start();
            Catalogue.Seed();

            // The bend at 1000,0,0 turns 50° (direction cos 50°, sin 50°), and the next turns 85°
            // onto the direction (−707.1, 707.1). Copper is not welded, so these take the nearest
            // standard elbows, 45° and 90°.
            var (copper, _) = Catalogue.MakePipe(Catalogue.PickPipe(Catalogue.Copper), "0,0,0", "1000,0,0", "1642.7876,766.0444,0", "935.6808,1473.1512,0");
            // The same 50° bend on the welded steel pipe gets a 50° elbow of its own.
            var (steel, _) = Catalogue.MakePipe("0,0,2000", "1000,0,2000", "1642.7876,766.0444,2000");

            Assert.Equal(new[] { "DN65_CU_76.1x2_45ELBOW:45' Elbow", "DN65_CU_76.1x2_90ELBOW:90' Elbow" }, Elbows(Parts(copper)));
            Assert.Equal(new[] { "DN50_ST_60.3x2.9_50ELBOW:50' Elbow" }, Elbows(Parts(steel)));
        }
    }
}
