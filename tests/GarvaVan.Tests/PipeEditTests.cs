using System;
using System.Globalization;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The jobs that change built pipes: npEditPipe (re-spec through FormPipeLayer), npMatchPipe (a reference pipe's
    /// spec) and npContinuePipe (a run extended from its end, plain and with the Two45Elbow option, and a split tray piece).
    /// </summary>
    public class PipeEditTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>A fresh document and catalogue with one steel pipe built along the points.</summary>
        static Guid SteelPipe(params string[] points)
        {
            Session.Start();
            Catalogue.Seed();
            var (curve, result) = Catalogue.MakePipe(points);
            Assert.Equal(Result.Success, result);
            Doc.Objects.UnselectAll();
            return curve;
        }

        static int Elbows(Guid curve, string type) => Parts(curve).Count(r => r.Attributes.GetUserString("NPType") == type);

        static Polyline Centreline(Guid curve) => ((PolylineCurve)Doc.Objects.FindId(curve).Geometry).ToPolyline();

        /// <summary>The curve and all its parts lie on the layer, with the dimension, material and outer diameter.</summary>
        static void AssertPipe(Guid curve, string layer, string dimension, string material, string od, int parts)
        {
            var obj = Doc.Objects.FindId(curve);
            Assert.Equal((layer, dimension, material), (LayerOf(obj), obj.Attributes.GetUserString("NPDimension"), obj.Attributes.GetUserString("NPMaterial")));
            Assert.Equal(parts, Parts(curve).Length);
            Assert.All(Parts(curve), r => Assert.Equal((layer, od), (LayerOf(r), r.Attributes.GetUserString("NPOuterDiameter"))));
        }

        const string CopperLayer = "PIPING MODEL::Ballast::DN65_CU::DN65_CU_76.1x2";

        [Fact]
        public void EditPipe_RebuildsPickedPipeOnChosenPipeType()
        {
            var curve = SteelPipe("0,0,0", "1000,0,0", "1000,1000,0");

            Assert.Equal(Result.Success, Session.Run("npEditPipe", curve + "\n", new Dialogs { OnForm = Catalogue.PickPipe(Catalogue.Copper) }).result);

            // two end caps, two straight runs and one 90° elbow, all copper; nothing of the steel pipe stays
            AssertPipe(curve, CopperLayer, "DN65", "CU", "76.1", 5);
            Assert.Equal(1, Elbows(curve, "90' Elbow"));
            Assert.DoesNotContain(Doc.Objects, r => LayerOf(r).Contains(Catalogue.Steel));
        }

        [Fact]
        public void MatchPipe_RebuildsPipelineOnReferencePipesLayer_HandlersStayOn()
        {
            var pipeline = SteelPipe("0,0,0", "1000,0,0", "1000,1000,0");
            var (reference, made) = Catalogue.MakePipe(Catalogue.PickPipe(Catalogue.Copper), "0,500,0", "800,500,0");
            Assert.Equal(Result.Success, made);
            Doc.Objects.UnselectAll();

            Assert.Equal(Result.Success, Session.Run("npMatchPipe", pipeline + "\n" + reference + "\n").result);

            AssertPipe(pipeline, CopperLayer, "DN65", "CU", "76.1", 5);
            Assert.DoesNotContain(Doc.Objects, r => LayerOf(r).Contains(Catalogue.Steel));

            // the document handlers are back: the deleted centre curve takes its parts with it
            Doc.Objects.Delete(pipeline, true);
            Assert.Empty(Parts(pipeline));
        }

        /// <summary>
        /// The Two45Elbow option offsets by the extension of socket elbows (elbow type 2 here), so the run is a DN20 PPR
        /// pipe (OD 25, WT 4.2, bend radius 25) seeded beside the shared catalogue.
        /// </summary>
        [Fact]
        public void ContinuePipe_ExtendsRunFromItsEnd_PlainAndWithTwo45Elbows()
        {
            Session.Start();
            Catalogue.Seed();
            Catalogue.SeedPpr();
            var (curve, made) = Catalogue.MakePipe(Catalogue.PickPipe("DN20_PPR"), "0,0,0", "1000,0,0", "1000,1000,0");
            Assert.Equal(Result.Success, made);
            Doc.Objects.UnselectAll();
            const string layer = "PIPING MODEL::Ballast::DN20_PPR::DN20_PPR_25x4.2";

            // picked at its end: up 500, then 1000 along x
            Assert.Equal(Result.Success, Session.Run("npContinuePipe", curve + "@1000,1000,0\n1000,1000,0\n1000,1000,500\n2000,1000,500\n\n").result);
            Assert.Equal(new[] { new Point3d(1000, 1000, 500), new Point3d(2000, 1000, 500) }, Centreline(curve).Skip(3));
            AssertPipe(curve, layer, "DN20", "PPR", "25", 9);
            Assert.Equal(3, Elbows(curve, "90' Elbow"));

            // two 45° elbows from x = 1800 rising towards +z by four extensions / √2, then on along x
            var z = 500 + 4 * Logic.Handlers.csElbowHandler.getExtLineLength(2, 12.5) / Math.Sqrt(2);
            Doc.Objects.UnselectAll();
            var answers = curve + "@2000,1000,500\nTwo45Elbow\n1800,1000,500\n1900,1000,600\n2500,1000," + z.ToString("R", CultureInfo.InvariantCulture) + "\n\n";
            Assert.Equal(Result.Success, Session.Run("npContinuePipe", answers).result);
            var pline = Centreline(curve);
            Assert.True(pline[pline.Count - 1].DistanceTo(new Point3d(2500, 1000, z)) < 1e-6);
            AssertPipe(curve, layer, "DN20", "PPR", "25", 13);
            Assert.Equal((3, 2), (Elbows(curve, "90' Elbow"), Elbows(curve, "45' Elbow")));

            // Esc at the elbows' start point ends the command; the lines typed after it draw nothing
            Doc.Objects.UnselectAll();
            var before = Centreline(curve);
            Assert.Equal(Result.Cancel, Session.Run("npContinuePipe", curve + "@2500,1000,500\nTwo45Elbow\nEsc\n3000,1000,500\n3000,2000,500\n\n").result);
            Assert.Equal(before, Centreline(curve));
            AssertPipe(curve, layer, "DN20", "PPR", "25", 13);

            // a single straight run keeps its far end and turns the same way
            var (straight, _) = Catalogue.MakePipe(Catalogue.PickPipe("DN20_PPR"), "0,3000,0", "1000,3000,0");
            Doc.Objects.UnselectAll();
            answers = straight + "@1000,3000,0\nTwo45Elbow\n800,3000,0\n900,3000,100\n1500,3000," + (z - 500).ToString("R", CultureInfo.InvariantCulture) + "\n\n";
            Assert.Equal(Result.Success, Session.Run("npContinuePipe", answers).result);
            pline = Centreline(straight);
            Assert.Equal(new Point3d(0, 3000, 0), pline[0]);
            Assert.True(pline[pline.Count - 1].DistanceTo(new Point3d(1500, 3000, z - 500)) < 1e-6);
            Assert.Equal(2, Elbows(straight, "45' Elbow"));
        }

        /// <summary>A piece split off a tray is one straight span, not a polyline (SplitChannel makes it with Line.ToNurbsCurve).</summary>
        [Fact]
        public void ContinuePipe_SplitTrayPieceKeepsItsCornerAndGetsAnElbow()
        {
            Session.Start();
            Catalogue.SeedTraysAndHoses();
            var (tray, _) = Catalogue.MakeTrayOrHose("npMakeCableTray", "CABLETRAY_300x100_ALU", "0,0,0", "2000,0,0");
            Session.Run("npSplitPipe", Parts(tray)[0].Id + "\n1000,0,0\n");
            var piece = Doc.Objects.Single(o => o.ObjectType == ObjectType.Curve && ((Curve)o.Geometry).PointAtEnd.X == 2000).Id;
            Doc.Objects.UnselectAll();

            Assert.Equal(Result.Success, Session.Run("npContinuePipe", piece + "@2000,0,0\n2000,0,0\n2000,1000,0\n\n").result);

            Assert.Equal(new[] { new Point3d(1000, 0, 0), new Point3d(2000, 0, 0), new Point3d(2000, 1000, 0) }, Centreline(piece));
            Assert.Equal(new[] { "CABLETRAY_300x100_ALU_90ELBOW_H" }, Parts(piece).OfType<InstanceObject>().Select(o => o.InstanceDefinition.Name));
        }
    }
}
