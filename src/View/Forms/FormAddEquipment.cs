using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the equipment defined in the LAN database; the selected one is placed at a picked point on the equipment
    /// layer of the chosen system (csEquipmentHandler.placeEquipment). The form stays open for further placements.
    /// </summary>
    public partial class FormAddEquipment : Form
    {
        public FormAddEquipment()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddEquipment_Load(object sender, EventArgs e)
        {
            cbSystem.DataSource = repoPipeSystem.getRecs().Select(r => r.Name).ToList();

            if (String.IsNullOrWhiteSpace(Properties.Settings.Default.LANDbPath))
            {
                csLogger.msgBox("Please select a local db path for equipments from settings!");
                return;
            }

            foreach (csEquipmentListData eq in repoEquipment.getEquipmentListData())
                lvEquipments.Items.Add(new ListViewItem(new string[] { eq.ID.ToString(), eq.Name, eq.Brand, eq.Weight.ToString() }));
        }

        private void btnPlace_Click(object sender, EventArgs e)
        {
            if (lvEquipments.SelectedItems.Count == 0 || String.IsNullOrWhiteSpace(cbSystem.Text))
            {
                csLogger.msgBox("Please select an equipment and a system!");
                return;
            }

            try
            {
                // The form goes behind so the point can be picked in the viewport.
                this.SendToBack();
                if (RhinoGet.GetPoint("Select equipment insertion point", false, out Point3d pt) != Result.Success) return;
                csEquipmentHandler.placeEquipment(pt, Convert.ToInt32(lvEquipments.SelectedItems[0].Text), cbSystem.Text);
            }
            finally
            {
                this.BringToFront();
            }
        }
    }
}
