using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using Rhino;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Chooses the system and the library hose that hose curves are built as; the choice is read back from the
    /// static fields after the dialog closes.
    /// </summary>
    public partial class FormSelectHose : Form
    {
        /// <summary>
        /// The choice of the last dialog: the hose layer "PIPING MODEL::system::TYPE_HOSE_IDxOD" and the hose's
        /// values. selectClicked stays false when the dialog closes without a choice.
        /// </summary>
        internal static bool selectClicked = false;
        internal static int layerIndex;
        internal static string hoseType;
        internal static string cap;
        internal static double bendRad;
        internal static double weightKgM;
        internal static double extDia;

        readonly string layerFullPath;

        /// <summary>
        /// layerFullPath: the layer of the curves, whose system is preselected.
        /// </summary>
        public FormSelectHose(string layerFullPath)
        {
            InitializeComponent();
            this.layerFullPath = layerFullPath;
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormSelectHose_Load(object sender, EventArgs e)
        {
            selectClicked = false;
            try
            {
                cbSystem.DataSource = repoPipeSystem.getRecs();
                cbSystem.DisplayMember = "Name";
                cbSystem.ValueMember = "ID";
                cbHoseType.DataSource = repoHoseType.getRecs();
                cbHoseType.DisplayMember = "Name";
                cbHoseType.ValueMember = "ID";
            }
            catch (Exception)
            {
                csLogger.log("FAILED TO CONNECT TO DATABASE! PLEASE TRY AGAIN");
                this.Close();
                return;
            }

            // The system named in the curves' layer path, and the last hose type used.
            var system = cbSystem.Items.Cast<PipeSystem>().FirstOrDefault(r => layerFullPath.Contains(r.Name));
            if (system != null) cbSystem.SelectedItem = system;
            var type = cbHoseType.Items.Cast<HoseType>().FirstOrDefault(r => r.Name == Properties.Settings.Default.formHoseType);
            if (type != null) cbHoseType.SelectedItem = type;

            cbHoseType.SelectedIndexChanged += cbHoseType_SelectedIndexChanged;
            cbHoseType_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Lists the company's hoses of the chosen type.
        /// </summary>
        void cbHoseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvHose.Items.Clear();
            foreach (var hose in repoHose.getObjects().Where(r => r.TypeID == Convert.ToInt32(cbHoseType.SelectedValue)))
                lvHose.Items.Add(new ListViewItem(new[] { hose.TypeName, Num(hose.InternalDiameter), Num(hose.ExternalDiameter),
                    Num(hose.BendingRadius), Num(hose.Weight), Num(hose.MaxPressure) }));
        }

        static string Num(double value) => value.ToString(CultureInfo.InvariantCulture);

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvHose.SelectedItems.Count == 0 || cbSystem.SelectedItem == null)
            {
                csLogger.msgBox("Please select a hose first!");
                return;
            }

            var item = lvHose.SelectedItems[0];
            hoseType = item.SubItems[0].Text;
            cap = item.SubItems[1].Text;
            extDia = double.Parse(item.SubItems[2].Text, CultureInfo.InvariantCulture);
            bendRad = double.Parse(item.SubItems[3].Text, CultureInfo.InvariantCulture);
            weightKgM = double.Parse(item.SubItems[4].Text, CultureInfo.InvariantCulture);

            // The hose layer sits under its system layer, which is made when missing.
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            string layerName = hoseType + "_HOSE_" + cap + "x" + item.SubItems[2].Text;
            layerIndex = doc.Layers.FindByFullPath("PIPING MODEL::" + cbSystem.Text + "::" + layerName, -2);
            if (layerIndex == -2)
            {
                var sysLayer = csLayerHandler.getSystemLayer(cbSystem.Text);
                layerIndex = csMethods.addChildLayer(layerName, sysLayer.Index, sysLayer.Color);
            }

            selectClicked = true;
            this.Close();
        }

        private void lvHose_DoubleClick(object sender, EventArgs e)
        {
            btnSelect.PerformClick();
        }
    }
}
