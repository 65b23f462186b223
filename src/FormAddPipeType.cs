/*
 * A dialog that adds one Pipe record to the piping database. On load, each lookup combo box is
 * filled with rows whose ShowTo is 1 or the current company code. Picking an existing pipe in the
 * bring-from box copies its values into the fields as a template. The read-only inner diameter is
 * recomputed whenever outer diameter or thickness changes. Add rejects a layer name that already
 * exists among visible pipes, validates the fields, inserts the record tagged with the company
 * code and closes the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormAddPipeType : Form
    {
        public FormAddPipeType()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }


        private void FormAddPipeType_Load(object sender, EventArgs e)
        {
            // Detached while binding, because assigning a DataSource selects its first item. The
            // handler would otherwise run before ValueMember is set and before the combos it
            // searches are filled.
            cbBringFrom.SelectedIndexChanged -= cbBringFrom_SelectedIndexChanged;
            using (pipingEntities db = new pipingEntities())
            {
                //Generally get the bring from list would have been populated on form load, however bring from will only use the layer with users code or 1
                cbBringFrom.DataSource = db.Pipe.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                cbBringFrom.DisplayMember = "LayerName";
                cbBringFrom.ValueMember = "ID";
                cbDimension.DataSource = db.Dimension.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                cbDimension.DisplayMember = "Name";
                cbDimension.ValueMember = "ID";
                cbMaterial.DataSource = db.HousingMaterial.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                cbMaterial.DisplayMember = "Name";
                cbMaterial.ValueMember = "ID";
                cbStandard.DataSource = db.Standard.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                cbStandard.DisplayMember = "Name";
                cbStandard.ValueMember = "ID";
                cbConnType.DataSource = db.ConnectionType.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                cbConnType.DisplayMember = "Name";
                cbConnType.ValueMember = "ID";

            }
            // Reattaching does not fire the handler, so the first pipe stays selected but its
            // values are only copied after the user changes the selection.
            cbBringFrom.SelectedIndexChanged += cbBringFrom_SelectedIndexChanged;

            // Index 0 is "Straight", the first designer item.
            cbElbowType.SelectedIndex = 0;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            using (pipingEntities db = new pipingEntities()) {
                // The duplicate search covers only pipes visible to this company (ShowTo 1 or the
                // company code), so a name used solely by another company does not block the
                // insert.
                Pipe temp = db.Pipe.Where(r => (r.LayerName == tbLayerName.Text && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))).FirstOrDefault();
                if (temp != null)
                {
                    csLogger.msgBox("Pipe with LayerName '"+ tbLayerName.Text + "' already exists");
                    return;
                }

            }
                   
            (bool status,string fieldName) =ControlFields();
            if (status == false)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;

            }
     

            using (pipingEntities db = new pipingEntities())
            {
                // Decimal commas become points before invariant parsing, so "12,5" is stored as
                // 12.5. ControlFields applies the same rule, so text that passed validation
                // converts here. Standard is stored as the displayed name, not an ID.
                db.Pipe.Add(new Pipe()
                {
                    LayerName = tbLayerName.Text,
                    DimensionID = Convert.ToInt32(cbDimension.SelectedValue),
                    MaterialID = Convert.ToInt32(cbMaterial.SelectedValue),
                    OuterDiameter = Convert.ToDouble(tbOutDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    Thickness = Convert.ToDouble(tbThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    InnerDiameter = Convert.ToDouble(tbInnerDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    InsulationThickness = Convert.ToDouble(tbInsThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    Bend90Rad = Convert.ToDouble(tbBend90Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    Bend45Rad = Convert.ToDouble(tbBend45Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    Weight = Convert.ToDouble(tbWeight.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                    Standard = cbStandard.Text,
                    ElbowType = getElbowTypeInt(),
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID,
                    ConnTypeID = Convert.ToInt32(cbConnType.SelectedValue),
                });
                db.SaveChanges();
            }
            csLogger.msgBox("Pipe with LayerName '" + tbLayerName.Text + "' added to database!");
            this.Close();
        }

        /// <summary>
        /// Inverse of the mapping in cbBringFrom_SelectedIndexChanged. Text typed into the combo
        /// that matches no item falls back to 1.
        /// </summary>
        private int? getElbowTypeInt()
        {
            switch (cbElbowType.Text)
            {
                case "Straight":
                    return 1;
                case "Plastic":
                    return 2;
                case "PressFit":
                    return 3;
            }
            return 1;
        }

        /// <summary>
        /// Fields are checked in order and only the first empty one is reported. Numeric fields
        /// must also hold a number.
        /// </summary>
        private (bool Status,string FieldName) ControlFields() {

            // Combo checks only test for non-empty text, not a selected item. A missing dimension
            // is reported as "Pipe". The read-only inner diameter is validated too, since it holds
            // the computed value that gets saved.
            if (tbLayerName.Text == "")
                return (false, "LayerName");
            else if (cbDimension.Text == "")
                return (false, "Pipe");
            else if (cbMaterial.Text == "")
                return (false, "Material");
            else if (!isNumber(tbOutDiameter.Text))
                return (false, "OutDiameter");
            else if (!isNumber(tbInnerDiameter.Text))
                return (false, "InnerDiameter");
            else if (!isNumber(tbThickness.Text))
                return (false, "Thickness");
            else if (!isNumber(tbInsThickness.Text))
                return (false, "InsulationThickness");
            else if (!isNumber(tbBend45Rad.Text))
                return (false,"Bend45Rad");
            else if (!isNumber(tbBend90Rad.Text))
                return (false,"Bend90Rad");
            else if (cbElbowType.Text == "")
                return (false, "Elbow Type");
            else if (!isNumber(tbWeight.Text))
                return (false, "Weight");

            return (true, "");
        }

        private static bool isNumber(string text)
        {
            // Uses the same comma handling as the save path, so "3,5" passes. Note that "1,000"
            // becomes "1.000" and is read as 1.0. Empty text fails.
            return double.TryParse(text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        }

        private void tbBend45Rad_TextChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Paint(object sender, PaintEventArgs e)
        {
            GroupBox box = sender as GroupBox;
            // Drawing is delegated to csMethods.DrawGroupBox with two fixed colours.
            csMethods.DrawGroupBox(box, e.Graphics, Color.Black, Color.FromArgb(72,131,214));
        }

        private void tbDiameter_TextChanged(object sender, EventArgs e)
        {
            // Shared by the outer diameter and thickness boxes. An empty box counts as 0.
            // Unparsable text leaves the inner diameter as it was. For example, outer "60" and
            // thickness "2,5" give 60 − 2×2.5 = 55.
            double dia = 0;
            if (this.tbOutDiameter.Text!="")
                if (!double.TryParse(this.tbOutDiameter.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out dia))
                    return;
            double thck = 0;
            if (this.tbThickness.Text != "")
                if (!double.TryParse(this.tbThickness.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out thck))
                    return;
            // ToString uses the current culture and may write a decimal comma. The save path's
            // comma replacement accepts this.
            this.tbInnerDiameter.Text = (dia - (2 * thck)).ToString();
        }

        private void tbBend90Rad_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the chosen pipe into the form. The layer name is left for the user to type.
        /// </summary>
        private void cbBringFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // This is the pipe ID because ValueMember was set to "ID" on load.
                int recId = Convert.ToInt32(cbBringFrom.SelectedValue);
                Pipe rec = db.Pipe.Where(r => r.ID == recId).FirstOrDefault();

                // Dimension, material and connection type are matched by ID. If no item matches,
                // that combo keeps its current selection.
                for (int i = 0; i < cbDimension.Items.Count; i++)
                    if ((cbDimension.Items[i] as Dimension).ID == rec.DimensionID) {
                        cbDimension.SelectedIndex = i;
                        break;
                    }
                for (int i = 0; i < cbMaterial.Items.Count; i++)
                    if ((cbMaterial.Items[i] as HousingMaterial).ID == rec.MaterialID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                // Setting outer diameter and thickness fires tbDiameter_TextChanged each time. The
                // inner diameter is therefore recomputed from the copied values, and the source
                // record's InnerDiameter is not used.
                this.tbOutDiameter.Text = rec.OuterDiameter.ToString();
                tbThickness.Text = rec.Thickness.ToString();
                tbInsThickness.Text = rec.InsulationThickness.ToString();
                tbBend90Rad.Text = rec.Bend90Rad.ToString();
                tbBend45Rad.Text = rec.Bend45Rad.ToString();
                tbWeight.Text = rec.Weight.ToString();
                // Matched by name because Pipe stores the standard as text.
                for (int i = 0; i < cbStandard.Items.Count; i++)
                    if ((cbStandard.Items[i] as Standard).Name == rec.Standard)
                    {
                        cbStandard.SelectedIndex = i;
                        break;
                    }
                string elbowStr = "";
                // Reverses getElbowTypeInt. A null or unknown code shows "Straight", which saves
                // back as 1.
                switch (rec.ElbowType)
                {
                    case 1:
                        elbowStr = "Straight";
                        break;
                    case 2:
                        elbowStr = "Plastic";
                        break;
                    case 3:
                        elbowStr = "PressFit";
                        break;
                    default:
                        elbowStr = "Straight";
                        break;
                }
                for (int i = 0; i < cbElbowType.Items.Count; i++)
                    if ((cbElbowType.Items[i] as string) == elbowStr)
                    {
                        cbElbowType.SelectedIndex = i;
                        break;
                    }
                for (int i = 0; i < cbConnType.Items.Count; i++)
                    if ((cbConnType.Items[i] as ConnectionType).ID == rec.ConnTypeID)
                    {
                        cbConnType.SelectedIndex = i;
                        break;
                    }
            }


        }
    }
}
