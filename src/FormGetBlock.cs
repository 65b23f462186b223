using Rhino;
using Rhino.Geometry;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Lists the library blocks by name; the chosen one is inserted at the origin as its stored geometry, unchanged,
    /// so it can be edited and written back with npUpdateGeometryInLibrary or npUpdateBlock.
    /// </summary>
    public partial class FormGetBlock : Form
    {
        public FormGetBlock()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormGetBlock_Load(object sender, EventArgs e)
        {
            using (pipingEntities pe = new pipingEntities())
                lbBlocks.DataSource = pe.Block.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
                    .Select(r => r.Name).Distinct().OrderBy(r => r).ToList();
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (lbBlocks.SelectedItem == null)
            {
                csLogger.msgBox("Please select block to insert!");
                return;
            }
            int blockIndex = csMethods.getBlock(lbBlocks.SelectedItem.ToString());
            RhinoDoc.ActiveDoc.Objects.AddInstanceObject(blockIndex, Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldXY));
            RhinoDoc.ActiveDoc.Views.Redraw();
        }
    }
}
