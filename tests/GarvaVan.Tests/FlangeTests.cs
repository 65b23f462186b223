/*
 * Runs npAddFlange with scripted command-line answers and checks the block instances it places.
 * Each test seeds a flange catalogue and the flange settings, makes a pipe curve, and runs the
 * command with picks, option names, empty lines to accept and Esc to end. It then reads the
 * definitions' names, the sizes of their geometry, user strings and axes. MakePipe, Open, Click
 * and Axis come from the statically imported Catalogue and ComponentTests classes. The last test
 * calls CmdAddFlange.BuildFlangeGeometry directly and probes the brep it builds with points.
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
using static GarvaVan.Tests.ComponentTests;

namespace GarvaVan.Tests
{
    /// <summary>
    /// npAddFlange: each flange type generated from its catalogue row on a pipe, the inner flange, Flip, the placement
    /// without a pipe (FormAddFlangeWithoutPipe), and the flange geometry the blocks are made of.
    /// </summary>
    public class FlangeTests
    {
        /// <summary>
        /// Read on every use, so each session's active document is the one inspected.
        /// </summary>
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>
        /// The catalogue with flanges of every type for DN50 steel, EN 1092-1, PN16, welded: two plain flanges (18 and 30
        /// thick: a normal flange takes the thinnest, a doubler the thickest), a thru-hull, a shore connection and a
        /// square flange, and the DIN 85387 flange with its inner flange. The flange options start as installed.
        /// </summary>
        static void SeedFlanges()
        {
            // Catalogue.Seed runs first because the rows below refer to dimension, material and
            // connection type ID 2, which the block names show as DN50, ST and Welded.
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                // Standard IDs 2 and 3 are added here, together with the PN row ID 1 that every
                // flange row uses.
                ctx.Standard.Add(new Standard { ID = 2, Name = "EN 1092-1", AddedBy = 1, ShowTo = 1 });
                ctx.Standard.Add(new Standard { ID = 3, Name = "DIN 85387", AddedBy = 1, ShowTo = 1 });
                ctx.PressureNominale.Add(new PressureNominale { ID = 1, Name = "PN16", AddedBy = 1, ShowTo = 1 });
                // Three flange rows that differ only in b and standard: 18 and 30 under standard
                // 2, and 20 under standard 3.
                foreach (var (b, std) in new[] { (18.0, 2), (30.0, 2), (20.0, 3) })
                    ctx.Flange.Add(new Flange { D = 165, k = 125, d5 = 61.5, d2 = 18, BoltNumber = 4, b = b, DimensionID = 2, MaterialID = 2, StandardID = std, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.ThruhullFlange.Add(new ThruhullFlange { fiB = 60.3, H = 120, C = 60, fiQ = 110, fiR = 80, SW = 75, DimensionID = 2, MaterialID = 2, StandardID = 2, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.ShoreConnectionFlange.Add(new ShoreConnectionFlange { D = 63, D1 = 150, K = 110, A = 20, boltD = 18, boltN = 4, DimensionID = 2, MaterialID = 2, StandardID = 2, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SquareFlange.Add(new SquareFlange { D = 120, L = 100, f = 14, K = 110, InnerDiameter = 61.5, b = 16, DimensionID = 2, MaterialID = 2, StandardID = 2, pnID = 1, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                // The inner flange row exists only under standard 3, so only the DIN 85387
                // placements find one.
                ctx.InnerFlange.Add(new InnerFlange { d2 = 61, d4 = 90, h3 = 30, h1 = 10, DimensionID = 2, StandardID = 3, MaterialID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // The settings outlive a single test in the process, so they are reset here to a known
            // start after seeding.
            var settings = Properties.Settings.Default;
            (settings.flangeType, settings.flangeBlind, settings.flangeStandard, settings.flangeMaterial, settings.flangeConnType, settings.flangePressureNominale) =
                ("Normal", "No", "EN 1092-1", "ST", "Welded", "PN16");
        }

        /// <summary>
        /// Every block instance in the document, flanges and inner flanges alike.
        /// </summary>
        static InstanceObject[] Flanges() => Doc.Objects.OfType<InstanceObject>().ToArray();

        /// <summary>The size of the block's own geometry (in its definition's coordinates).</summary>
        static Vector3d Size(InstanceObject block)
        {
            // The box is built from the definition's objects rather than the instance, so the
            // placement's rotation does not change the size. It is rounded to 3 decimals so small
            // tolerance noise does not break equality.
            var box = BoundingBox.Empty;
            foreach (var id in block.InstanceDefinition.GetObjectIds())
                box.Union(Doc.Objects.FindId(id).Geometry.GetBoundingBox(true));
            return new Vector3d(Math.Round(box.Max.X - box.Min.X, 3), Math.Round(box.Max.Y - box.Min.Y, 3), Math.Round(box.Max.Z - box.Min.Z, 3));
        }

        [Fact]
        public void AddFlange_EachTypeFromItsCatalogueRow_OnPickedPipePoints()
        {
            Session.Start();
            SeedFlanges();
            var (curve, _) = MakePipe("0,0,0", "1000,0,0");
            Doc.Objects.UnselectAll();

            // The pipe is selected once, then five points are picked, each accepted with an empty
            // line. The Type option between picks moves to the next flange type, and the final Esc
            // ends the command, hence Result.Cancel.
            var (result, _) = Session.Run("npAddFlange", curve + "\n1000,0,0\n\nType\n800,0,0\n\nType\n600,0,0\n\nType\n400,0,0\n\nType\n200,0,0\n\nEsc\n");

            Assert.Equal(Result.Cancel, result);
            // Sorted by descending x, so the first entry is the flange picked at 1000.
            var flanges = Flanges().OrderByDescending(r => r.InsertionPoint.X).ToArray();
            Assert.Equal(new[] { "FL_DN50_PN16_EN 1092-1_ST_Welded", "DFL_DN50_PN16_EN 1092-1_ST_Welded", "THRFL_DN50_PN16_EN 1092-1_ST",
                "ISCFL_DN50_PN16_EN 1092-1_ST_Welded", "SQRFL_DN50_PN16_EN 1092-1_ST_Welded" }, flanges.Select(r => r.InstanceDefinition.Name));
            // Normal and Doubler take the 18 and 30 rows. The thru-hull block measures 110 by 120,
            // which are the fiQ and H values of its row.
            Assert.Equal(new[] { new Vector3d(165, 165, 18), new Vector3d(165, 165, 30), new Vector3d(110, 110, 120), new Vector3d(150, 150, 20), new Vector3d(100, 100, 16) },
                flanges.Select(Size));
            Assert.Equal(new[] { "Flange, PN16, EN 1092-1, Welded", "Doubler Flange, PN16, EN 1092-1, Welded", "Thru-hull Flange, PN16, EN 1092-1, Welded",
                "ShoreConnection Flange, PN16, EN 1092-1, Welded", "Square Flange, PN16, EN 1092-1, Welded" }, flanges.Select(r => r.Attributes.GetUserString("NPType")));
            // The pipe runs from the origin along x, so the stored SegPointParam text equals the x
            // of each pick.
            Assert.Equal(new[] { "1000", "800", "600", "400", "200" }, flanges.Select(r => r.Attributes.GetUserString("SegPointParam")));
            // Each block carries the pipe's id in onPipe together with the pipe's dimension and
            // material.
            Assert.All(flanges, r => Assert.Equal(new[] { "true", curve.ToString(), "DN50", "ST" }, new[] { "isNPBlock", "onPipe", "NPDimension", "NPMaterial" }.Select(r.Attributes.GetUserString)));
        }

        [Fact]
        public void AddFlange_ShoreConnectionTakesTheRowOfTheChosenConnectionType()
        {
            Session.Start();
            SeedFlanges();
            using (var ctx = new pipingEntities())
            {
                ctx.ConnectionType.Add(new ConnectionType { ID = 4, Name = "Pressed", AddedBy = 1, ShowTo = 1 });
                // A second shore connection row with the same keys except connection type 4 and
                // larger values, so the chosen row can be told apart by its size.
                ctx.ShoreConnectionFlange.Add(new ShoreConnectionFlange { D = 63, D1 = 200, K = 160, A = 25, boltD = 18, boltN = 4, DimensionID = 2, MaterialID = 2, StandardID = 2, pnID = 1, ConnTypeID = 4, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
            // The type starts as ShoreConnection, so no Type option is needed between picks.
            Properties.Settings.Default.flangeType = "ShoreConnection";
            var (curve, _) = MakePipe("0,0,0", "1000,0,0");
            Doc.Objects.UnselectAll();

            // ConnType between the two picks switches from Welded to Pressed.
            Session.Run("npAddFlange", curve + "\n300,0,0\n\nConnType\n600,0,0\n\nEsc\n");

            var flanges = Flanges().OrderBy(r => r.InsertionPoint.X).ToArray();
            Assert.Equal(new[] { "ISCFL_DN50_PN16_EN 1092-1_ST_Welded", "ISCFL_DN50_PN16_EN 1092-1_ST_Pressed" }, flanges.Select(r => r.InstanceDefinition.Name));
            // 150 and 200 are the D1 values of the Welded and Pressed rows.
            Assert.Equal(new[] { new Vector3d(150, 150, 20), new Vector3d(200, 200, 25) }, flanges.Select(Size));
        }

        [Fact]
        public void AddFlange_DIN85387AddsInnerFlangeLinkedToIt_FlipTurnsBoth()
        {
            Session.Start();
            SeedFlanges();
            var (curve, _) = MakePipe("0,0,0", "1000,0,0");
            Doc.Objects.UnselectAll();
            // The Standard option opens a list form; this handler picks DIN 85387 and confirms.
            var dialogs = new Dialogs { OnForm = form => { Dialogs.Field<ListBox>(form, "lbItems").SelectedItem = "DIN 85387"; Dialogs.Field<Button>(form, "btnSelect").PerformClick(); } };

            // Flip comes after the pick and before the empty line that accepts the flange.
            Session.Run("npAddFlange", curve + "\nStandard\n500,0,0\nFlip\n\nEsc\n", dialogs);

            var flange = Flanges().Single(r => r.InstanceDefinition.Name == "FL_DN50_PN16_DIN 85387_ST_Welded");
            // The inner flange's name ends in Pressed even though its flange is Welded.
            var inner = Flanges().Single(r => r.InstanceDefinition.Name == "IFL_DN50_PN16_DIN 85387_ST_Pressed");
            Assert.Equal(new Vector3d(90, 90, 30), Size(inner));
            // The inner flange stores the outer flange's id and the same SegPointParam, which
            // links the pair.
            Assert.Equal((flange.Id.ToString(), "Inner Flange, PN16", "500"), (inner.Attributes.GetUserString("NPLinkedFlangeGuid"), inner.Attributes.GetUserString("NPType"), inner.Attributes.GetUserString("SegPointParam")));
            // After Flip both the flange and its inner flange point along -X.
            Assert.Equal(new[] { -Vector3d.XAxis, -Vector3d.XAxis }, new[] { flange, inner }.Select(Axis));
            Assert.Equal(new Point3d(500, 0, 0), flange.InsertionPoint);

            // With every inner flange row deleted, a second flange is still placed without asking
            // for a standard. It is again DIN 85387, so the choice made earlier persists, and this
            // time no inner flange is added: three blocks in all.
            using (var ctx = new pipingEntities()) { ctx.InnerFlange.RemoveRange(ctx.InnerFlange); ctx.SaveChanges(); }
            Doc.Objects.UnselectAll();
            Assert.Equal(Result.Cancel, Session.Run("npAddFlange", curve + "\n800,0,0\n\nEsc\n").result);
            Assert.Equal(new[] { "FL_DN50_PN16_DIN 85387_ST_Welded", "FL_DN50_PN16_DIN 85387_ST_Welded", "IFL_DN50_PN16_DIN 85387_ST_Pressed" },
                Flanges().Select(r => r.InstanceDefinition.Name).OrderBy(r => r));
        }

        [Fact]
        public void AddFlange_NoRowFound_FlangePickedInWindowPlacedWithItsInnerFlange()
        {
            Session.Start();
            SeedFlanges();
            (Properties.Settings.Default.flangeStandard, Properties.Settings.Default.flangePressureNominale) = ("DIN 85387", "PN10");
            var (curve, _) = MakePipe("0,0,0", "1000,0,0");
            Doc.Objects.UnselectAll();
            // The settings ask for DIN 85387 at PN10, which no row has. The message box is
            // answered Yes, and in the window DIN 85387 is chosen, the first listed flange
            // selected and added.
            var dialogs = new Dialogs { Answer = DialogResult.Yes, OnForm = form => { Dialogs.Field<ComboBox>(form, "cbStandard").Text = "DIN 85387"; Dialogs.Field<ListView>(form, "lvFlange").Items[0].Selected = true; Dialogs.Click(form, "btnAdd"); } };

            Session.Run("npAddFlange", curve + "\n500,0,0\n\nEsc\n", dialogs);

            // The block placed is the listed PN16 row, not the PN10 of the settings, and its inner
            // flange comes with it.
            Assert.Equal(new[] { "FL_DN50_PN16_DIN 85387_ST_Welded", "IFL_DN50_PN16_DIN 85387_ST_Pressed" }, Flanges().Select(r => r.InstanceDefinition.Name));
        }

        [Fact]
        public void AddFlange_WithoutPipe_PlacesListedFlangeAtPickedPoint()
        {
            Session.Start();
            SeedFlanges();
            Properties.Settings.Default.flangeType = "Doubler";

            // Esc at the first prompt leaves the window for placing without a pipe open, which
            // Open then finds.
            Session.Run("npAddFlange", "Esc\n");
            var form = Open<FormAddFlangeWithoutPipe>();
            try
            {
                Dialogs.Field<ComboBox>(form, "cbStandard").Text = "DIN 85387";
                // Only one DIN 85387 row exists, and column 10 of the list shows its value 20.
                Assert.Equal(new[] { "20" }, Dialogs.Field<ListView>(form, "lvFlange").Items.Cast<ListViewItem>().Select(r => r.SubItems[10].Text));
                Dialogs.Field<ListView>(form, "lvFlange").Items[0].Selected = true;
                // Click answers the point prompt with 300,200,0 and then an empty line.
                Click(form, "btnAdd", "300,200,0\n\n");
            }
            finally { form.Close(); }

            var flange = Flanges().Single();
            // With no pipe to follow, the flange stands on the Z axis at the picked point.
            Assert.Equal(("FL_DN50_PN16_DIN 85387_ST_Welded", new Point3d(300, 200, 0), Vector3d.ZAxis), (flange.InstanceDefinition.Name, flange.InsertionPoint, Axis(flange)));
            // The height 20 comes from the single DIN 85387 row.
            Assert.Equal(new Vector3d(165, 165, 20), Size(flange));
            // The standard chosen in the window is written back to the settings, while the type
            // stays Doubler.
            Assert.Equal(("Doubler", "DIN 85387"), (Properties.Settings.Default.flangeType, Properties.Settings.Default.flangeStandard));
        }

        [Fact]
        public void FlangeGeometry_DiscOfDiameterDAndThicknessB_BoltCountHolesOfD2OnCircleK_BoreUnlessBlind()
        {
            Session.Start();
            // Blind is read from the settings each time the geometry is built, so it can be
            // switched between the two builds.
            var settings = Properties.Settings.Default;
            (settings.flangeType, settings.flangeBlind) = ("Normal", "No");
            var flange = new Logic.Objects.csFlange { D = 165, k = 125, d5 = 61.5, d2 = 18, boltNumber = 8, b = 18, PressureNominale = "PN16", Standard = "EN 1092-1", Material = "ST", ConnectionType = "Welded" };
            // Each call builds a new definition and reads the brep of its single object.
            Func<Brep> build = () => (Brep)Doc.Objects.FindId(CmdAddFlange.BuildFlangeGeometry(flange, "DN50").GetObjectIds().Single()).Geometry;

            var open = build();
            settings.flangeBlind = "Yes";
            var blind = build();

            var box = open.GetBoundingBox(true);
            // Every extent is rounded to 6 decimals before comparing: 165 across in x and y, and
            // 18 in z.
            Assert.Equal((165.0, 165.0, 18.0), (Math.Round(box.Max.X - box.Min.X, 6), Math.Round(box.Max.Y - box.Min.Y, 6), Math.Round(box.Max.Z - box.Min.Z, 6)));
            var z = open.GetBoundingBox(true).Center.Z;
            Func<double, double, Point3d> polar = (r, deg) => new Point3d(r * Math.Cos(deg * Math.PI / 180), r * Math.Sin(deg * Math.PI / 180), z);
            // Probes at mid-height, with 8 holes at 45-degree steps on radius 62.5 (half of 125).
            // Radius 62.5 at 45 and 180 degrees falls in holes, and at 22.5 between them. 70.5 at
            // 45 is still inside an 18-wide hole (62.5 + 9 = 71.5). Radius 40 is solid past the
            // 30.75 bore, the centre is in the bore, and 82 is just inside the 82.5 rim.
            Assert.Equal(new[] { false, false, true, false, true, false, true }, new[] { polar(62.5, 45), polar(70.5, 45), polar(62.5, 22.5), polar(62.5, 180), polar(40, 0), Point3d.Origin + new Vector3d(0, 0, z), polar(82, 90) }.Select(p => open.IsPointInside(p, 1e-6, true)));
            // The blind build has no bore, so its centre point is inside the solid.
            Assert.True(blind.IsPointInside(new Point3d(0, 0, z), 1e-6, true));
            // The blind definition gets a _Blind suffix, so both definitions exist side by side.
            Assert.Equal(("FL_DN50_PN16_EN 1092-1_ST_Welded", "FL_DN50_PN16_EN 1092-1_ST_Welded_Blind"), (Doc.InstanceDefinitions.First().Name, Doc.InstanceDefinitions.Last().Name));
        }
    }
}
