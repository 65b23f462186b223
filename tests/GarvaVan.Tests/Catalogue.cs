using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The catalogue rows the pipe jobs read (no screen of the program adds them), and a pipe built the way a user
    /// builds one: a polyline drawn with the host's Polyline, then npMakePipe with FormPipeLayer driven through its
    /// controls; likewise the library's trays, channels and hoses and the runs built of them.
    /// </summary>
    internal static class Catalogue
    {
        /// <summary>The pipe rows of <see cref="Seed"/> (catalogue layer name and "ODxWT") and their system.</summary>
        public const string Steel = "DN50_ST", SteelDiaThk = "60.3x2.9", Copper = "DN65_CU", CopperDiaThk = "76.1x2", SystemName = "Ballast";

        /// <summary>
        /// Fills the test's own database: the "Not Defined" rows the forms' lists start with, the system Ballast and
        /// two pipes of the shared catalogue: DN50 steel, welded (OD 60.3, WT 2.9, bend radius 76) and DN65 copper,
        /// flanged (OD 76.1, WT 2, bend radius 95), both with straight elbows. The pipe cache of an earlier catalogue
        /// is emptied.
        /// </summary>
        public static void Seed()
        {
            CmdMakePipe.ClearCache();
            using (var ctx = new pipingEntities())
            {
                ctx.Set<CompanyCode>().Add(new CompanyCode { ID = 1, Name = "Shared" });
                ctx.PipeSystem.Add(new PipeSystem { ID = 1, Name = SystemName, AddedBy = 1, ShowTo = 1 });
                ctx.Standard.Add(new Standard { ID = 1, Name = "EN 10220", AddedBy = 1, ShowTo = 1 });
                foreach (var (id, dim, mat, conn) in new[] { (1, "Not Defined", "Not Defined", "Not Defined"), (2, "DN50", "ST", "Welded"), (3, "DN65", "CU", "Flanged") })
                {
                    ctx.Dimension.Add(new Dimension { ID = id, Name = dim, AddedBy = 1, ShowTo = 1 });
                    ctx.HousingMaterial.Add(new HousingMaterial { ID = id, Name = mat, AddedBy = 1, ShowTo = 1 });
                    ctx.ConnectionType.Add(new ConnectionType { ID = id, Name = conn, AddedBy = 1, ShowTo = 1 });
                }
                ctx.Pipe.Add(new Pipe { ID = 1, LayerName = Steel, OuterDiameter = 60.3, Thickness = 2.9, InnerDiameter = 54.5, Bend90Rad = 76, Bend45Rad = 76,
                    ElbowType = 1, Standard = "EN 10220", DimensionID = 2, MaterialID = 2, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.Pipe.Add(new Pipe { ID = 2, LayerName = Copper, OuterDiameter = 76.1, Thickness = 2, InnerDiameter = 72.1, Bend90Rad = 95, Bend45Rad = 95,
                    ElbowType = 1, Standard = "EN 10220", DimensionID = 3, MaterialID = 3, ConnTypeID = 3, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>The DN20 PPR pipe of catalogue.sql (OD 25, WT 4.2, bend radius 25, socket elbows) beside <see cref="Seed"/>.</summary>
        public static void SeedPpr()
        {
            using (var ctx = new pipingEntities())
            {
                ctx.Dimension.Add(new Dimension { ID = 4, Name = "DN20", AddedBy = 1, ShowTo = 1 });
                ctx.HousingMaterial.Add(new HousingMaterial { ID = 4, Name = "PPR", AddedBy = 1, ShowTo = 1 });
                ctx.Pipe.Add(new Pipe { ID = 4, LayerName = "DN20_PPR", OuterDiameter = 25, Thickness = 4.2, InnerDiameter = 16.6, Bend90Rad = 25, Bend45Rad = 25,
                    ElbowType = 2, Standard = "EN 10220", DimensionID = 4, MaterialID = 4, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Answers FormPipeLayer as a user does: lists every pipe (Not Defined dimension, material and connection),
        /// picks the system (default Ballast), straight elbows, the insulation and the pipe row, and clicks Add (btnSelect).
        /// </summary>
        public static Action<Form> PickPipe(string layer = Steel, string insulation = "", string systemName = SystemName) => form =>
        {
            if (!(form is FormPipeLayer))
                return;
            foreach (var name in new[] { "cbDimension", "cbMaterial", "cbConnType" })
                Dialogs.Field<ComboBox>(form, name).SelectedIndex = 0;
            var system = Dialogs.Field<ComboBox>(form, "cbSystem");
            system.SelectedIndex = system.FindStringExact(systemName);
            Dialogs.Field<ComboBox>(form, "cbElbowType").Text = "Standard";
            Dialogs.Field<TextBox>(form, "tbInsulation").Text = insulation;
            Dialogs.Field<ListView>(form, "lvPipe").Items.Cast<ListViewItem>().First(r => r.Text == layer).Selected = true;
            Dialogs.Field<Button>(form, "btnSelect").PerformClick();
        };

        /// <summary>
        /// The pipe catalogue, Aluminium (material 4) trays 300x100 and 400x100, channels 200x80 plain and with 10 mm isolation, and
        /// the company's Hydraulic hoses ID 25 (OD 35, bend radius 150, 0.9 kg/m) and ID 32 (OD 44, bend radius 200).
        /// </summary>
        public static void SeedTraysAndHoses()
        {
            Seed();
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
        public static Action<Form> PickTrayOrHose(string row) => form =>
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
        public static Guid Draw(params string[] points)
        {
            Session.Run("Polyline", string.Join("\n", points) + "\n\n");
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            return RhinoDoc.ActiveDoc.Objects.Last().Id;
        }

        /// <summary>Builds the polyline through the points with the command and the form row; the run is left unselected.</summary>
        public static (Guid curve, Result result) MakeTrayOrHose(string command, string row, params string[] points)
        {
            var curve = Draw(points);
            var (result, _) = Session.Run(command, curve + "\n", new Dialogs { OnForm = PickTrayOrHose(row) });
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            return (curve, result);
        }

        /// <summary>
        /// Draws a polyline through the points ("x,y,z" each) with the host's Polyline and builds its pipe with
        /// npMakePipe, answering FormPipeLayer with onForm (default: the steel pipe); returns the curve's id and the
        /// command's result. What an earlier build left selected is unselected first, else npMakePipe takes it.
        /// </summary>
        public static (Guid curve, Result result) MakePipe(Action<Form> onForm, params string[] points)
        {
            var curve = Draw(points);
            var (result, _) = Session.Run("npMakePipe", curve + "\n", new Dialogs { OnForm = onForm ?? PickPipe() });
            return (curve, result);
        }

        /// <summary>
        /// A box drawn with the host's Box between the corners made a block named name with the host's Block, its base
        /// point (where its instance stands) at basePoint; returns the instance.
        /// </summary>
        public static Guid MakeBlock(string name, string corner, string otherCorner, string basePoint)
        {
            Session.Run("Box", corner + "\n" + otherCorner + "\n");
            Session.Run("Block", RhinoDoc.ActiveDoc.Objects.Last().Id + "\n" + basePoint + "\n" + name + "\n");
            return RhinoDoc.ActiveDoc.Objects.Last().Id;
        }

        /// <summary>The steel pipe through the points, as <see cref="MakePipe(Action{Form}, string[])"/>.</summary>
        public static (Guid curve, Result result) MakePipe(params string[] points) => MakePipe(null, points);

        /// <summary>The parts built on the centre curve (NPCurveGuid), not the curve.</summary>
        public static Rhino.DocObjects.RhinoObject[] Parts(Guid curve) =>
            RhinoDoc.ActiveDoc.Objects.FindByUserString("NPCurveGuid", curve.ToString(), true).Where(o => o.Id != curve).ToArray();

        public static string LayerOf(Rhino.DocObjects.RhinoObject obj) => RhinoDoc.ActiveDoc.Layers[obj.Attributes.LayerIndex].FullPath;
    }
}
