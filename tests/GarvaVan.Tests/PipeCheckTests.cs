using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Properties.Settings;
using static GarvaVan.Tests.Catalogue;
using static GarvaVan.Tests.PipeChangeTests;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The jobs that check built pipes: npDetectCollision (pipes, structure, PPR elbows).
    /// </summary>
    public class PipeCheckTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        static Point3d[] Dots() => Doc.Objects.Where(o => o.Geometry is TextDot d && d.Text == "Collision").Select(o => ((TextDot)o.Geometry).Point).ToArray();

        /// <summary>
        /// The DN50 steel pipe passes through the DN65 copper pipe it crosses: two intersection loops, one dot each.
        /// A box is structure: the steel pipe goes in and out of it.
        /// </summary>
        [Fact]
        public void DetectCollision_MarksEachCrossingOfAllPipes_AndWithControlStructureEachPassThroughStructure()
        {
            Session.Start();
            Catalogue.Seed();
            Default.detectCollisionControlStructure = "No";
            Default.detectCollisionControlPPRElbows = "No";
            Pipe(null, "0,0,0", "1000,0,0");
            Pipe(PickPipe(Copper), "500,-500,0", "500,500,0");
            Session.Run("Box", "700,-100,-100\n800,100,100\n");
            Doc.Objects.UnselectAll();

            Assert.Equal(Result.Success, Session.Run("npDetectCollision", "\n").result);

            var crossing = Dots();
            Assert.Equal(2, crossing.Length);
            Assert.All(crossing, p => Assert.True(p.DistanceTo(new Point3d(500, 0, 0)) < 60, p + " is not at the crossing"));

            Assert.Equal(Result.Success, Session.Run("npDetectCollision", "ControlStructure\n\n").result);

            var structure = Dots().Skip(2).Where(p => p.X > 600).Select(p => System.Math.Round(p.X, 3)).OrderBy(x => x);
            Assert.Equal(4, Dots().Length - 2);
            Assert.Equal(new[] { 700.0, 800.0 }, structure);
            Assert.Equal("Yes", Default.detectCollisionControlStructure);
        }

        /// <summary>
        /// A PPR pipe's elbows are blocks; with ControlPPRElbows their solids are checked too: the steel pipe through
        /// the corner of the DN20 PPR pipe hits the run and the elbow.
        /// </summary>
        [Fact]
        public void DetectCollision_ControlPPRElbows_AddsTheElbowsOfPPRPipes()
        {
            Session.Start();
            Catalogue.Seed();
            Default.detectCollisionControlStructure = "No";
            Default.detectCollisionControlPPRElbows = "No";
            Catalogue.SeedPpr();
            Pipe(PickPipe("DN20_PPR"), "0,0,0", "1000,0,0", "1000,1000,0");
            Pipe(null, "1000,-30,-300", "1000,-30,300");

            Session.Run("npDetectCollision", "\n");
            Assert.Single(Dots());

            Session.Run("npDetectCollision", "ControlPPRElbows\n\n");
            Assert.Equal(3, Dots().Length);
        }
    }
}
