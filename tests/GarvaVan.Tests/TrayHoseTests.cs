using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Cable trays, channels and hoses (make, edit, flip, connect, split) and the rules they rest on: the tray layer
    /// name and its flip, the split keeping the user strings, the hose bends.
    /// </summary>
    public class TrayHoseTests
    {
        const string Tray = "CABLETRAY_300x100_ALU", Channel = "CHANNEL_200x80_ALU", IsoChannel = "CHANNEL_200x80_ISOLATED_ALU", Hydraulic25 = "Hydraulic_HOSE_25x35";

        /// <summary>
        /// The pipe catalogue, Aluminium (material 4) trays 300x100 and 400x100, channels 200x80 plain and with 10 mm isolation, and
        /// the company's Hydraulic hoses ID 25 (OD 35, bend radius 150, 0.9 kg/m) and ID 32 (OD 44, bend radius 200).
        /// </summary>
        static void Seed()
        {
            Catalogue.Seed();
            using (var ctx = new pipingEntities())
            {
                ctx.HousingMaterial.Add(new HousingMaterial { Name = "Aluminium", AddedBy = 1, ShowTo = 1 });
                foreach (var (w, h, type, iso) in new[] { (300, 100, "CableTray", 0), (400, 100, "CableTray", 0), (200, 80, "Channel", 0), (200, 80, "Channel", 10) })
                    ctx.Channel.Add(new Channel { Width = w, Height = h, MaterialID = 4, Type = type, Isolation = iso, Radius = 40, AddedBy = 1, ShowTo = 1 });
                ctx.HoseType.Add(new HoseType { Name = "Hydraulic", Code = "HYD", AddedBy = 1, ShowTo = 1 });
                ctx.Hose.Add(new Hose { TypeID = 1, InternalDiameter = 25, ExternalDiameter = 35, Weight = 0.9, MaxPressure = 250, BedingRadius = 150, AddedBy = -1, ShowTo = -1 });
                ctx.Hose.Add(new Hose { TypeID = 1, InternalDiameter = 32, ExternalDiameter = 44, Weight = 1.2, MaxPressure = 250, BedingRadius = 200, AddedBy = -1, ShowTo = -1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Answers FormCableTraySelection or FormChannelSelection (every size and material listed, system Ballast, the
        /// named row) or FormSelectHose (the hose of this inner diameter), as a user does.
        /// </summary>
        static Action<Form> Pick(string row) => form =>
        {
            if (form is FormSelectHose)
            {
                Dialogs.Field<ListView>(form, "lvHose").Items.Cast<ListViewItem>().First(r => r.SubItems[1].Text == row).Selected = true;
                Dialogs.Field<Button>(form, "btnSelect").PerformClick();
                return;
            }
            foreach (var name in new[] { "cbWidth", "cbHeight", "cbMaterial", "cbIsolation" }.Where(n => form.GetType().GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) != null))
                Dialogs.Field<ComboBox>(form, name).SelectedIndex = 0;
            var system = Dialogs.Field<ComboBox>(form, "cbSystem");
            system.SelectedIndex = system.FindStringExact(SystemName);
            Dialogs.Field<ListView>(form, "lvChannel").Items.Cast<ListViewItem>().First(r => r.Text == row).Selected = true;
            Dialogs.Field<Button>(form, "btnSelect").PerformClick();
        };

        /// <summary>A polyline through the points, unselected; its id.</summary>
        static Guid Draw(params string[] points)
        {
            Session.Run("Polyline", string.Join("\n", points) + "\n\n");
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            return RhinoDoc.ActiveDoc.Objects.Last().Id;
        }

        static (Guid curve, Result result) Make(string command, string row, params string[] points)
        {
            var curve = Draw(points);
            var (result, _) = Session.Run(command, curve + "\n", new Dialogs { OnForm = Pick(row) });
            return (curve, result);
        }

        static RhinoObject Obj(Guid id) => RhinoDoc.ActiveDoc.Objects.FindId(id);

        static string[] Blocks(RhinoObject[] parts) => parts.OfType<InstanceObject>().Select(o => o.InstanceDefinition.Name).OrderBy(s => s).ToArray();

        static RhinoObject[] HoseParts(Guid curve) => RhinoDoc.ActiveDoc.Objects.FindByUserString("HosePLK", curve.ToString(), true).Where(o => o.Id != curve).ToArray();

        static BoundingBox Box(RhinoObject[] parts)
        {
            var box = BoundingBox.Empty;
            foreach (var p in parts.Where(p => p.ObjectType == ObjectType.Brep))
                box.Union(p.Geometry.GetBoundingBox(true));
            return box;
        }

        [Fact]
        public void MakeCableTray_CancelledFormEndsCommand_SelectBuildsBodiesAndElbowOnTrayLayer()
        {
            Session.Start();
            Seed();
            var curve = Draw("0,0,0", "2000,0,0", "2000,2000,0");

            var (cancelled, _) = Session.Run("npMakeCableTray", curve + "\n", new Dialogs { OnForm = f => f.Close() });
            Assert.Equal((Result.Failure, 1), (cancelled, RhinoDoc.ActiveDoc.Objects.Count()));
            var (result, output) = Session.Run("npMakeCableTray", curve + "\n", new Dialogs { OnForm = Pick(Tray) });

            Assert.True(Result.Success == result, output);
            var crv = Obj(curve);
            Assert.Equal("PIPING MODEL::Ballast::" + Tray, LayerOf(crv));
            Assert.Equal(new[] { "300", "100", "4", "CableTray", "0", "", "Aluminium", "CABLETRAY", "300x100" },
                new[] { "NPChannelWidth", "NPChannelHeight", "NPChannelMatID", "NPChannelType", "NPChannelIsolation", "NPSubsystem", "NPMaterial", "NPType", "NPDimension" }.Select(crv.Attributes.GetUserString));
            var parts = Parts(curve);
            Assert.Equal(4, parts.Count(p => p.ObjectType == ObjectType.Brep));
            Assert.Equal(new[] { Tray + "_90ELBOW_H" }, Blocks(parts));
            Assert.All(parts, p => Assert.Equal(("PIPING MODEL::Ballast::" + Tray, "300x100"), (LayerOf(p), p.Attributes.GetUserString("NPDimension"))));
            // The tray lies flat: 300 wide across the run, 100 high, cut back at the corner for the elbow.
            var box = Box(parts);
            Assert.Equal((-150.0, 50.0, 2150.0), (Math.Round(box.Min.Y, 6), Math.Round(box.Max.Z, 6), Math.Round(box.Max.X, 6)));
        }

        [Fact]
        public void MakeChannel_IsolationWidensBodyAndNamesLayerAndElbow()
        {
            Session.Start();
            Seed();

            var (curve, result) = Make("npMakeChannel", IsoChannel, "0,0,0", "2000,0,0", "2000,2000,0");

            Assert.Equal(Result.Success, result);
            var crv = Obj(curve);
            Assert.Equal("PIPING MODEL::Ballast::" + IsoChannel, LayerOf(crv));
            Assert.Equal(new[] { "200", "80", "Channel", "10", "CHANNEL", "200x80" },
                new[] { "NPChannelWidth", "NPChannelHeight", "NPChannelType", "NPChannelIsolation", "NPType", "NPDimension" }.Select(crv.Attributes.GetUserString));
            var parts = Parts(curve);
            Assert.Equal(new[] { "CHANNEL_200x80_ISOLATED10_ALU_90ELBOW_H" }, Blocks(parts));
            Assert.All(parts.Where(p => p.ObjectType == ObjectType.Brep), p => Assert.Equal("CHANNEL", p.Attributes.GetUserString("NPType")));
            var box = Box(parts);
            Assert.Equal((-110.0, 50.0), (Math.Round(box.Min.Y, 6), Math.Round(box.Max.Z, 6)));
        }
    }
}
