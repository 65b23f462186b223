using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.View.Forms;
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
    /// The jobs that check built pipes: npDetectCollision (pipes, structure, PPR elbows) and
    /// npCalculatePipeWeightCenter (pipes with unknown blocks, fluids, cable trays).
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
            var ppr = Pipe(PickPipe("DN20_PPR"), "0,0,0", "1000,0,0", "1000,1000,0");
            var steel = Pipe(null, "1000,-30,-300", "1000,-30,300");

            Session.Run("npDetectCollision", "\n");
            Assert.Single(Dots());

            Session.Run("npDetectCollision", "ControlPPRElbows\n\n");
            Assert.Equal(3, Dots().Length);

            // the PPR pipe picked second: its elbow is checked against the first all the same
            Session.Run("npDetectCollision", Segment(steel) + " " + Segment(ppr) + "\n");
            Assert.Equal(5, Dots().Length);
        }

        /// <summary>
        /// Runs npCalculatePipeWeightCenter with the answers, fills the weights of FormUnknownBlockWeights' rows;
        /// returns the rows of the FormWeightInfo it leaves open (which is closed) and the CoG dot.
        /// </summary>
        static (string[][] table, Point3d cog) Weigh(string answers, params string[] blockWeights)
        {
            var dialogs = new Dialogs { OnForm = form =>
            {
                if (!(form is FormUnknownBlockWeights))
                    return;
                var rows = Dialogs.Field<DataGridView>(form, "dgvBlocks").Rows;
                for (int i = 0; i < blockWeights.Length; i++)
                    rows[i].Cells[1].Value = blockWeights[i];
                Dialogs.Field<Button>(form, "btnCalculate").PerformClick();
            } };
            Assert.Equal(Result.Success, Session.Run("npCalculatePipeWeightCenter", answers, dialogs).result);
            var cog = Doc.Objects.Select(o => o.Geometry).OfType<TextDot>().Single(d => d.Text.StartsWith("CoG of ")).Point;
            return (WeightTable(), cog);
        }

        /// <summary>The rows of the FormWeightInfo the command left open, which is closed.</summary>
        static string[][] WeightTable()
        {
            var info = Application.OpenForms.OfType<FormWeightInfo>().Single();
            var table = Dialogs.Field<ListView>(info, "lvWeight").Items.Cast<ListViewItem>().Select(r => r.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()).ToArray();
            info.Close();
            return table;
        }

        /// <summary>A row of the weight table as FormWeightInfo writes it: weight, length, LCG, TCG, VCG.</summary>
        static string[] Row(string name, double weight, double length, double x, double y, double z) =>
            new[] { name }.Concat(new[] { weight, length, x, y, z }.Select(v => v.ToString("F3"))).ToArray();

        static void SetDensity(string material, double density)
        {
            using (var ctx = new pipingEntities())
            {
                ctx.HousingMaterial.Single(r => r.Name == material).Density = density;
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// A metre of the DN50 steel pipe (layer 60.3x2.9) weighs π/4·(60.3² − 54.5²) mm² × 7850 kg/m³; its CoG is the
        /// centre of its curves' box. A block the library doesn't know is weighed in FormUnknownBlockWeights at its
        /// box centre and added to the total.
        /// </summary>
        [Fact]
        public void CalculatePipeWeightCenter_Pipe_WeighsRunsFromODWTAndDensity_WithTheUnknownBlocksTyped()
        {
            Session.Start();
            Catalogue.Seed();
            SetDensity("ST", 7850);
            Default.pipeWeightCalcType = "Pipe";
            Default.pipeWeightAppendUnknownBlocks = "No";
            var run = Pipe(null, "0,0,0", "1000,0,0", "1000,1000,0");
            MakeBlock("Crate", "3000,0,0", "3200,200,200", "3000,0,0");
            Doc.Objects.UnselectAll();

            var (table, cog) = Weigh("AppendUnknownBlocks\n" + Segment(run) + "\n", "100");

            var pipe = Math.PI / 4 * (60.3 * 60.3 - 54.5 * 54.5) / 1e6 * 7850 * 2;
            var total = pipe + 100;
            var centre = new Point3d((pipe * 500 + 100 * 3100) / total, (pipe * 500 + 100 * 100) / total, 100 * 100 / total);
            Assert.Equal(new[] { Row("Unknown Blocks", 100, 0, 3.1, 0.1, 0.1), Row(SystemName, pipe, 2, 0.5, 0.5, 0), Row("Total", total, 2, centre.X / 1000, centre.Y / 1000, centre.Z / 1000) }, table);
            Assert.True(cog.DistanceTo(centre) < 1e-6, cog + " is not " + centre);
            Assert.Equal("Yes", Default.pipeWeightAppendUnknownBlocks);
        }

        /// <summary>
        /// Fluid: the bore π/4·54.5² mm² × the system's FluidDensity. Cable trays: the section of the layer's WidthxHeight
        /// less the inside (2 mm walls) × the material density (Aluminium 2710 kg/m³).
        /// </summary>
        [Fact]
        public void CalculatePipeWeightCenter_FluidFromTheSystemsDensity_ChannelsCabletraysFromTheirSection()
        {
            Session.Start();
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.PipeSystem.Single().FluidDensity = 1025;
                ctx.HousingMaterial.Add(new HousingMaterial { ID = 4, Name = "Aluminium", AddedBy = 1, ShowTo = 1 });
                ctx.Channel.Add(new Channel { Width = 300, Height = 100, MaterialID = 4, Type = "CableTray", Isolation = 0, Radius = 40, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            Default.pipeWeightCalcType = "Pipe";
            Default.pipeWeightAppendUnknownBlocks = "No";
            Default.pipeWeightWallThk = 2;
            var run = Pipe(null, "0,0,0", "1000,0,0", "1000,1000,0");

            var (table, cog) = Weigh("CalculationType\n" + Segment(run) + "\n");

            var fluid = Math.PI / 4 * 54.5 * 54.5 / 1e6 * 1025 * 2;
            Assert.Equal(new[] { Row(SystemName, fluid, 2, 0.5, 0.5, 0), Row("Total", fluid, 2, 0.5, 0.5, 0) }, table);
            Assert.Equal(new Point3d(500, 500, 0), cog);

            Session.Start();
            SeedTraysAndHoses();
            var (tray, _) = MakeTrayOrHose("npMakeCableTray", "CABLETRAY_300x100_ALU", "0,0,0", "2000,0,0");

            (table, cog) = Weigh("CalculationType\n" + Segment(tray) + "\n");

            var trays = (300 * 100 - 296 * 96) / 1e6 * 2710 * 2;
            Assert.Equal(new[] { Row(SystemName, trays, 2, 1, 0, 0), Row("Total", trays, 2, 1, 0, 0) }, table);
            Assert.Equal(new Point3d(1000, 0, 0), cog);
            Assert.Equal("ChannelsCabletrays", Default.pipeWeightCalcType);
        }

        /// <summary>
        /// A pipe counts for the system its layer is under only, not also for a system whose name is part of that one
        /// ("Ballast" in "Ballast Water"); a system without fluid density has no fluid; a pipe curve and a hose curve
        /// moved to a top-level layer are under no system and left out, in pipe and in fluid mode.
        /// </summary>
        [Fact]
        public void CalculatePipeWeightCenter_PipesCountForTheirOwnSystemOnly_CurvesOnATopLevelLayerAreLeftOut()
        {
            Session.Start();
            SeedTraysAndHoses();
            SetDensity("ST", 7850);
            using (var ctx = new pipingEntities())
            {
                ctx.PipeSystem.Single().FluidDensity = 1000;
                ctx.PipeSystem.Add(new PipeSystem { ID = 2, Name = "Ballast Water", AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            Default.pipeWeightCalcType = "Pipe";
            Default.pipeWeightAppendUnknownBlocks = "No";
            var run = Pipe(null, "0,0,0", "1000,0,0");
            var water = Pipe(PickPipe(Steel, "", "Ballast Water"), "0,1000,0", "1000,1000,0");
            var (hose, _) = MakeTrayOrHose("npMakeHose", "25", "0,2000,0", "1000,2000,0");
            var moved = Pipe(null, "0,3000,0", "1000,3000,0");
            var topLevel = Doc.Layers.Add("Sketch", System.Drawing.Color.Black);
            foreach (var curve in new[] { Doc.Objects.FindId(hose), Doc.Objects.FindId(moved) })
            {
                curve.Attributes.LayerIndex = topLevel;
                curve.CommitChanges();
            }
            Doc.Objects.UnselectAll();
            var picked = Segment(run) + " " + Segment(water) + " " + hose + " " + moved + "\n";

            Assert.Equal(Result.Success, Session.Run("npCalculatePipeWeightCenter", picked).result);
            var pipe = Math.PI / 4 * (60.3 * 60.3 - 54.5 * 54.5) / 1e6 * 7850;
            Assert.Equal(new[] { Row(SystemName, pipe, 1, 0.5, 0, 0), Row("Ballast Water", pipe, 1, 0.5, 1, 0), Row("Total", 2 * pipe, 2, 0.5, 0.5, 0) }, WeightTable());

            Default.pipeWeightCalcType = "Fluid";
            Assert.Equal(Result.Success, Session.Run("npCalculatePipeWeightCenter", picked).result);
            var fluid = Math.PI / 4 * 54.5 * 54.5 / 1e6 * 1000;
            Assert.Equal(new[] { Row(SystemName, fluid, 1, 0.5, 0, 0), Row("Total", fluid, 1, 0.5, 0, 0) }, WeightTable());
        }

        /// <summary>
        /// Hoses picked by their centre lines: one of known weight (0.9 kg/m) adds its system's "-Hose" row, one of
        /// unknown weight (the library's -1) is left out of the sums and left selected with a message.
        /// </summary>
        [Fact]
        public void CalculatePipeWeightCenter_HoseOfKnownWeightAddsItsRow_HoseOfUnknownWeightIsSelected()
        {
            Session.Start();
            SeedTraysAndHoses();
            SetDensity("ST", 7850);
            using (var ctx = new pipingEntities())
            {
                ctx.Hose.Single(r => r.InternalDiameter == 32).Weight = -1;
                ctx.SaveChanges();
            }
            Default.pipeWeightCalcType = "Pipe";
            Default.pipeWeightAppendUnknownBlocks = "No";
            var run = Pipe(null, "0,1000,0", "1000,1000,0");
            var (known, _) = MakeTrayOrHose("npMakeHose", "25", "0,0,0", "1000,0,0");
            var (unknown, _) = MakeTrayOrHose("npMakeHose", "32", "0,500,0", "2000,500,0");
            Doc.Objects.UnselectAll();

            var dialogs = new Dialogs();
            Assert.Equal(Result.Success, Session.Run("npCalculatePipeWeightCenter", Segment(run) + " " + known + " " + unknown + "\n", dialogs).result);

            var table = WeightTable();
            var pipe = Math.PI / 4 * (60.3 * 60.3 - 54.5 * 54.5) / 1e6 * 7850;
            var total = pipe + 0.9;
            Assert.Equal(new[] { Row(SystemName, pipe, 1, 0.5, 1, 0), Row(SystemName + "-Hose", 0.9, 1, 0.5, 0, 0), Row("Total", total, 2, 0.5, pipe / total, 0) }, table);
            Assert.Equal(new[] { "Selected hose(s) weights are unknown!" }, dialogs.Messages);
            Assert.Equal(new[] { unknown }, Doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id));
        }
    }
}
