using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The catalogue rows the pipe jobs read (no screen of the program adds them), and a pipe built the way a user
    /// builds one: a polyline drawn with the host's Polyline, then npMakePipe with FormPipeLayer driven through its
    /// controls.
    /// </summary>
    internal static class Catalogue
    {
        /// <summary>The pipe row of <see cref="Seed"/>: its layer name and its "ODxWT".</summary>
        public const string PipeLayer = "DN50_ST", DiaThk = "60.3x2.9", System = "Ballast";

        /// <summary>
        /// Fills the test's own database: the "Not Defined" rows the forms' lists start with, DN50, steel, Welded,
        /// the system Ballast and one DN50 steel pipe (OD 60.3, WT 2.9, bend radius 76, straight elbows).
        /// </summary>
        public static void Seed()
        {
            using (var ctx = new pipingEntities())
            {
                ctx.Set<CompanyCode>().Add(new CompanyCode { ID = 1, Name = "Shared" });
                ctx.Dimension.Add(new Dimension { ID = 1, Name = "Not Defined", AddedBy = 1, ShowTo = 1 });
                ctx.Dimension.Add(new Dimension { ID = 2, Name = "DN50", AddedBy = 1, ShowTo = 1 });
                ctx.HousingMaterial.Add(new HousingMaterial { ID = 1, Name = "Not Defined", AddedBy = 1, ShowTo = 1 });
                ctx.HousingMaterial.Add(new HousingMaterial { ID = 2, Name = "ST", AddedBy = 1, ShowTo = 1 });
                ctx.ConnectionType.Add(new ConnectionType { ID = 1, Name = "Not Defined", AddedBy = 1, ShowTo = 1 });
                ctx.ConnectionType.Add(new ConnectionType { ID = 2, Name = "Welded", AddedBy = 1, ShowTo = 1 });
                ctx.Standard.Add(new Standard { ID = 1, Name = "EN 10220", AddedBy = 1, ShowTo = 1 });
                ctx.PipeSystem.Add(new PipeSystem { ID = 1, Name = System, AddedBy = 1, ShowTo = 1 });
                ctx.Pipe.Add(new Pipe { ID = 1, LayerName = PipeLayer, OuterDiameter = 60.3, Thickness = 2.9, InnerDiameter = 54.5, Bend90Rad = 76, Bend45Rad = 76,
                    ElbowType = 1, Standard = "EN 10220", DimensionID = 2, MaterialID = 2, ConnTypeID = 2, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Answers FormPipeLayer as a user does: picks the seeded pipe in its list and clicks Add (btnSelect).
        /// </summary>
        public static void PickPipe(Form form)
        {
            if (!(form is FormPipeLayer))
                return;
            var list = Dialogs.Field<ListView>(form, "lvPipe");
            list.Items.Cast<ListViewItem>().First(r => r.Text == PipeLayer).Selected = true;
            Dialogs.Field<Button>(form, "btnSelect").PerformClick();
        }

        /// <summary>
        /// Draws a polyline through the points ("x,y,z" each) with the host's Polyline and builds its pipe with
        /// npMakePipe; returns the curve's id and the command's result.
        /// </summary>
        public static (System.Guid curve, Result result) MakePipe(params string[] points)
        {
            Session.Run("Polyline", string.Join("\n", points) + "\n\n");
            var curve = RhinoDoc.ActiveDoc.Objects.Last().Id;
            var (result, _) = Session.Run("npMakePipe", curve + "\n", new Dialogs { OnForm = PickPipe });
            return (curve, result);
        }
    }
}
