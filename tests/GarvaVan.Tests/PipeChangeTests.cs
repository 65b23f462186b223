using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Properties.Settings;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The jobs that change built pipes: npConnectPipes (each type and branch option), npJumpPipes, np90to45 and
    /// np45to90, npSetDistance and npToggleFix45 (a corner moved with the host's MoveVertex).
    /// </summary>
    public class PipeChangeTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>A fresh document and catalogue.</summary>
        static void Start()
        {
            Session.Start();
            Catalogue.Seed();
        }

        /// <summary>A steel pipe (or the pipe onForm picks) along the points, nothing left selected.</summary>
        static Guid Pipe(params string[] points) => Pipe(null, points);

        internal static Guid Pipe(Action<System.Windows.Forms.Form> onForm, params string[] points)
        {
            var (curve, result) = Catalogue.MakePipe(onForm, points);
            Assert.Equal(Result.Success, result);
            Doc.Objects.UnselectAll();
            return curve;
        }

        /// <summary>The longest straight piece of the pipe, as a user picks it.</summary>
        internal static Guid Segment(Guid curve) =>
            Parts(curve).Where(p => p.ObjectType == ObjectType.Brep).OrderBy(p => p.Geometry.GetBoundingBox(true).Min.DistanceTo(p.Geometry.GetBoundingBox(true).Max)).Last().Id;

        static Point3d[] Vertices(Guid curve) => ((PolylineCurve)Doc.Objects.FindId(curve).Geometry).ToPolyline().ToArray();

        static Point3d P(double x, double y, double z = 0) => new Point3d(x, y, z);

        static void AssertVertices(Point3d[] expected, Point3d[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.True(expected[i].DistanceTo(actual[i]) < 1e-6, "vertex " + i + ": " + actual[i] + " is not " + expected[i]);
        }

        static string[] Elbows(Guid curve) =>
            Parts(curve).OfType<InstanceObject>().Select(o => o.Attributes.GetUserString("NPType")).OrderBy(s => s).ToArray();

        /// <summary>The pipe curves of the document other than these.</summary>
        static Guid[] OtherCurves(params Guid[] known) =>
            Doc.Objects.Where(o => o.Geometry is Curve && o.Attributes.GetUserString("NPType") == "PIPE" && !known.Contains(o.Id)).Select(o => o.Id).ToArray();

        [Fact]
        public void ConnectPipes_Angle90JoinsBothRunsIntoOne_NonPipeAndOtherPipeTypeAreRefused()
        {
            Start();
            Default.connectPipesTypeIndex = 0;
            var first = Pipe("0,0,0", "1000,0,0");
            var second = Pipe("1500,500,0", "1500,1500,0");
            var copper = Pipe(PickPipe(Copper), "0,3000,0", "1000,3000,0");
            Session.Run("Box", "0,5000,0\n100,5100,100\n");
            var box = Doc.Objects.Last().Id;
            Doc.Objects.UnselectAll();

            var refused = new Dialogs();
            Assert.Equal(Result.Cancel, Session.Run("npConnectPipes", box + "\n" + Segment(first) + "\n" + Segment(copper) + "\n", refused).result);
            Assert.Equal(new[] { "Selected object is not a pipe!", "Selected pipe types doesn't match!" }, refused.Messages);
            // the refused command left the document handlers on: a moved pipe curve is rebuilt where it now is
            Session.Run("Move", copper + "\n0,0,0\n0,0,100\n");
            Assert.All(Parts(copper), p => Assert.Equal(100, Math.Round(p.Geometry.GetBoundingBox(true).Center.Z, 6)));

            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Success, Session.Run("npConnectPipes", "Type=Angle90\n" + Segment(first) + "\n" + Segment(second) + "\n").result);

            // one run from the first pipe's start to the second pipe's end, turning at the corner both lines meet
            Assert.Null(Doc.Objects.FindId(first));
            Assert.Null(Doc.Objects.FindId(second));
            var joined = OtherCurves(copper).Single();
            AssertVertices(new[] { P(0, 0), P(1500, 0), P(1500, 1500) }, Vertices(joined));
            Assert.Equal(new[] { "90' Elbow" }, Elbows(joined));
            Assert.Equal("PIPE", Doc.Objects.FindId(joined).Attributes.GetUserString("NPType"));

            // the handlers are on once each: a jump on the joined run (which replaces its curve) builds it once
            Session.Run("npJumpPipes", Segment(joined) + "\n200\n300,0,0\n1200,0,0\n");
            Assert.Equal(new[] { "45' Elbow", "45' Elbow", "45' Elbow", "45' Elbow", "90' Elbow" }, Elbows(joined));

            // two pipe curves with a dimension but no curve-guid key are two pipes, and are joined
            Start();
            var plain = new[] { Pipe("0,0,0", "1000,0,0"), Pipe("1500,500,0", "1500,1500,0") };
            foreach (var curve in plain)
                Doc.Objects.FindId(curve).Attributes.SetUserString("NPCurveGuid", null);
            Assert.Equal(Result.Success, Session.Run("npConnectPipes", "Type=Angle90\n" + plain[0] + "\n" + plain[1] + "\n").result);
            AssertVertices(new[] { P(0, 0), P(1500, 0), P(1500, 1500) }, Vertices(OtherCurves().Single()));
        }

        /// <summary>
        /// Connects the two pipes with the type and branch option (the second pipe picked at x); returns the curves
        /// left afterwards other than the second pipe, and whether the second pipe is still there.
        /// </summary>
        static (Point3d[] route, bool secondKept) Connect(string type, string teeType, string yeType, string[] first, string[] second, double pickX)
        {
            Start();
            Default.connectPipesTypeIndex = Array.IndexOf(new[] { "Angle90", "Angle45", "BranchTEE", "BranchYE" }, type);
            Default.connectPipesBranchTEEType = teeType;
            Default.connectPipesBranchYEType = yeType;
            var a = Pipe(first);
            var b = Pipe(second);
            var pick = Segment(b) + "@" + pickX + "," + Doc.Objects.FindId(b).Geometry.GetBoundingBox(true).Min.Y + ",0";
            Assert.Equal(Result.Success, Session.Run("npConnectPipes", Segment(a) + "\n" + pick + "\n").result);
            return (Vertices(OtherCurves(b).Single()), Doc.Objects.FindId(b) != null);
        }

        [Fact]
        public void ConnectPipes_EachTypeAndBranchOption_BuildsItsRoute()
        {
            // 45°: the first pipe runs on and turns 45° onto the second pipe's line, which it takes in
            var (route, kept) = Connect("Angle45", "90DegreeElbow", "StraightLine", new[] { "0,0,0", "1000,0,0" }, new[] { "2000,500,0", "3000,500,0" }, 2500);
            AssertVertices(new[] { P(0, 0), P(1000, 0), P(1500, 500), P(3000, 500) }, route);
            Assert.False(kept);

            // branches leave the main pipe as it is and end on it at the nearest end of the first pipe
            // tee with a 90° elbow: a square leg from the main pipe, then on along the first pipe
            (route, kept) = Connect("BranchTEE", "90DegreeElbow", "StraightLine", new[] { "600,300,0", "1500,300,0" }, new[] { "0,0,0", "2000,0,0" }, 500);
            AssertVertices(new[] { P(600, 0), P(600, 300), P(1500, 300) }, route);
            Assert.True(kept);

            // tee with 15-45° elbows: the leg to the main pipe turns by a whole number of 15° steps
            (route, _) = Connect("BranchTEE", "15_45DegreeElbow", "StraightLine", new[] { "600,300,0", "1500,700,0" }, new[] { "0,0,0", "2000,0,0" }, 500);
            Assert.Equal(P(600, 0), route.Last());
            var turn = Vector3d.VectorAngle(route[1] - route[0], route[2] - route[1]) * 180 / Math.PI;
            Assert.True(Math.Abs(turn / 15 - Math.Round(turn / 15)) < 1e-6, turn + "° is no 15° step");

            // ye in a straight line: 45° onto the main pipe, as far along it as the first pipe's end is from it
            (route, _) = Connect("BranchYE", "90DegreeElbow", "StraightLine", new[] { "600,300,0", "600,1000,0" }, new[] { "0,0,0", "2000,0,0" }, 900);
            AssertVertices(new[] { P(600, 1000), P(600, 300), P(900, 0) }, route);

            // ye with a 45° elbow: an entry of three times DN (150) at 45° to the main pipe, reached along x then y
            (route, _) = Connect("BranchYE", "90DegreeElbow", "With45Elbow", new[] { "1000,1000,0", "1000,2000,0" }, new[] { "0,0,0", "4000,0,0" }, 2000);
            var entry = 2000 - 300 / Math.Sqrt(2);
            AssertVertices(new[] { P(1000, 2000), P(1000, 1000), P(entry, 1000), P(entry, 300 / Math.Sqrt(2)), P(2000, 0) }, route);
            // the main pipe drawn the other way (its tangent along -x): the entry still turns 45° in the plane
            (route, _) = Connect("BranchYE", "90DegreeElbow", "With45Elbow", new[] { "1000,1000,0", "1000,2000,0" }, new[] { "4000,0,0", "0,0,0" }, 2000);
            AssertVertices(new[] { P(1000, 2000), P(1000, 1000), P(2000 - 150 / Math.Sqrt(2), 1000), P(2000 - 150 / Math.Sqrt(2), 150 / Math.Sqrt(2)), P(2000, 0) }, route);
        }

        [Fact]
        public void JumpPipes_RaisesTheSpanBetweenThePointsByTheTypedSize_AndKeepsIt()
        {
            Start();
            var run = Pipe("0,0,0", "3000,0,0");
            // text that is no number asks again, and Escape at the jump start ends the command
            Assert.Equal(Result.Cancel, Session.Run("npJumpPipes", Segment(run) + "\nhigh\nEsc\n").result);

            Assert.Equal(Result.Success, Session.Run("npJumpPipes", Segment(run) + "\n200\n1000,0,0\n2000,0,0\n").result);

            AssertVertices(new[] { P(0, 0), P(1000, 0), P(1200, 0, 200), P(1800, 0, 200), P(2000, 0), P(3000, 0) }, Vertices(run));
            Assert.Equal(Enumerable.Repeat("45' Elbow", 4), Elbows(run));
            Assert.Equal(200, Default.cmdJumpPipesSize);
        }

        /// <summary>
        /// The straight elbow of the steel pipe bends on radius 76, so a 45° elbow takes 76·tan(22.5°) of each leg:
        /// the corner is cut where the straight between the two 45° elbows is the ElbowDistance.
        /// </summary>
        [Fact]
        public void Elbows_90to45CutsTheCornerByElbowDistance_45to90BringsItBack()
        {
            Start();
            var run = Pipe("0,0,0", "1000,0,0", "1000,1000,0");
            var elbow = Parts(run).OfType<InstanceObject>().Single().Id;

            Assert.Equal(Result.Success, Session.Run("np90to45", "100\n" + elbow + "\n").result);

            var cut = (2 * 76 * Math.Tan(Math.PI / 8) + 100) / Math.Sqrt(2);
            AssertVertices(new[] { P(0, 0), P(1000 - cut, 0), P(1000, cut), P(1000, 1000) }, Vertices(run));
            Assert.Equal(new[] { "45' Elbow", "45' Elbow" }, Elbows(run));
            Assert.Equal(100, Default.cmd90to45Dist);

            var diagonal = Parts(run).Where(p => p.ObjectType == ObjectType.Brep).OrderBy(p => p.Geometry.GetBoundingBox(true).Center.DistanceTo(P(1000, 0))).First().Id;
            Assert.Equal(Result.Success, Session.Run("np45to90", diagonal + "\n").result);

            AssertVertices(new[] { P(0, 0), P(1000, 0), P(1000, 1000) }, Vertices(run));
            Assert.Equal(new[] { "90' Elbow" }, Elbows(run));
        }

        /// <summary>
        /// Each picked piece moves across to its slot on its side of the reference: the Distance between outer
        /// surfaces, pushed out by the outer diameters of the pieces nearer the reference.
        /// </summary>
        [Fact]
        public void SetDistance_SpacesPickedPiecesFromTheReferenceByDistanceAndOuterDiameters()
        {
            Start();
            var reference = Pipe("0,0,0", "1000,0,0");
            var pieces = new[] { Pipe("0,-500,0", "1000,-500,0"), Pipe("0,300,0", "1000,300,0"), Pipe("0,600,0", "1000,600,0") }.Select(Segment).ToArray();

            Assert.Equal(Result.Success, Session.Run("npSetDistance", Segment(reference) + "\n100\n" + string.Join(" ", pieces) + "\n").result);

            var y = pieces.Select(id => Doc.Objects.FindId(id).Geometry.GetBoundingBox(true).Center.Y).ToArray();
            Assert.Equal(new[] { -160.3, 160.3, 320.6 }, y.Select(v => Math.Round(v, 6)));
            Assert.Equal(100, Default.cmdSetDistanceValue);

            // a piece also off along the reference moves across only, to its slot: along Y, along Z, and along X beside
            // a reference along Y
            foreach (var (end, from, to, centre) in new[] { ("1000,0,0", "1200,600,0", "2200,600,0", P(1700, 160.3)),
                ("1000,0,0", "1200,0,600", "2200,0,600", P(1700, 0, 160.3)), ("0,1000,0", "330,1200,0", "330,2200,0", P(160.3, 1700)) })
            {
                Start();
                reference = Pipe("0,0,0", end);
                var aside = Segment(Pipe(from, to));
                Session.Run("npSetDistance", Segment(reference) + "\n100\n" + aside + "\n");
                AssertVertices(new[] { centre }, new[] { Doc.Objects.FindId(aside).Geometry.GetBoundingBox(true).Center });
            }
        }

        /// <summary>
        /// The corner of a flanged (not welded) pipe moved off 90°: with npToggleFix45 activated the curve is realigned
        /// to the 45° grid (each corner turned to the nearest of 45°, 90° and 135°, the last segment's line kept);
        /// deactivated it stays where it moved.
        /// </summary>
        [Fact]
        public void ToggleFix45_MovedVertexIsRealignedWhenActivated_StaysWhenDeactivated()
        {
            Start();
            Default.preserveNotWldPipes = false;
            var run = Pipe(PickPipe(Copper), "0,0,0", "1500,0,0", "1500,1500,0");

            Assert.Contains("45 Fix function activated.", Session.Run("npToggleFix45").output);
            Assert.Equal(Result.Success, Session.Run("MoveVertex", run + "\n1500,0,0\n1500,200,0\n").result);
            AssertVertices(new[] { P(0, 0), P(1500, 0), P(1500, 1500) }, Vertices(run));
            Assert.Equal(new[] { "90' Elbow" }, Elbows(run));
            // a 45° offset turns 45° again, not back on itself
            var offset = Pipe(PickPipe(Copper), "0,3000,0", "1000,3000,0", "1500,3500,0", "2500,3500,0");
            Session.Run("MoveVertex", offset + "\n1500,3500,0\n1600,3500,0\n");
            AssertVertices(new[] { P(0, 3000), P(1000, 3000), P(1500, 3500), P(2500, 3500) }, Vertices(offset));

            Assert.Contains("45 Fix function deactivated.", Session.Run("npToggleFix45").output);
            Assert.False(Default.preserveNotWldPipes);
            Assert.Equal(Result.Success, Session.Run("MoveVertex", run + "\n1500,0,0\n1500,200,0\n").result);
            AssertVertices(new[] { P(0, 0), P(1500, 200), P(1500, 1500) }, Vertices(run));
            Assert.Equal(new[] { "75' Elbow" }, Elbows(run));
        }
    }
}
