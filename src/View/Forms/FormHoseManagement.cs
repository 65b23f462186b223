/*
 * Lists the hoses from repoHose and lets the user add, update or delete them. The combo box holds
 * the hose types with their ID as value, and each list row keeps the hose ID in a hidden seventh
 * column. Selecting a row copies that hose into the fields. Add and update both build a hose
 * through hoseFromFields, which validates every field. Every change ends by rebuilding the list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the hoses this company added and adds, updates and deletes them, each with its hose type.
    /// </summary>
    public partial class FormHoseManagement : Form
    {
        public FormHoseManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormHoseManagement_Load(object sender, EventArgs e)
        {
            cbHoseType.DataSource = repoHoseType.getRecs();
            cbHoseType.DisplayMember = "Name";
            // With ValueMember set to ID, SelectedValue gives the type ID, which both the
            // selection handler and hoseFromFields use.
            cbHoseType.ValueMember = "ID";
            loadLv();
        }

        private void loadLv()
        {
            lvHose.Items.Clear();
            // The order of these cells must match the designer's columns, because selectedID reads
            // the ID at index 6.
            foreach (csHose h in repoHose.getObjects())
                lvHose.Items.Add(new ListViewItem(new string[] { h.TypeName, str(h.InternalDiameter), str(h.ExternalDiameter), str(h.Weight), str(h.MaxPressure), str(h.BendingRadius), h.ID.ToString() }));
        }

        /// <summary>
        /// The invariant culture always writes a dot separator, for example 2.5. hoseFromFields
        /// parses with the same culture, so shown values read back unchanged.
        /// </summary>
        private static string str(double value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// The ID is the last, zero-width column; -1 when nothing is selected.
        /// </summary>
        private int selectedID()
        {
            // Only the first selected item is read; the designer turns MultiSelect off.
            return lvHose.SelectedItems.Count == 0 ? -1 : Convert.ToInt32(lvHose.SelectedItems[0].SubItems[6].Text);
        }

        private void lvHose_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselecting returns early, so the fields keep the last hose's values.
            if (selectedID() == -1) return;
            csHose h = repoHose.getObject(selectedID());
            cbHoseType.SelectedValue = h.TypeID;
            tbInternalDiameter.Text = str(h.InternalDiameter);
            tbExternalDiameter.Text = str(h.ExternalDiameter);
            tbWeight.Text = str(h.Weight);
            tbMaxPressure.Text = str(h.MaxPressure);
            tbBendingRadius.Text = str(h.BendingRadius);
        }

        /// <summary>
        /// The hose of the fields, or null after telling which field is wrong.
        /// </summary>
        private csHose hoseFromFields()
        {
            var fields = new (string name, TextBox box)[] { ("Internal Diameter", tbInternalDiameter), ("External Diameter", tbExternalDiameter), ("Weight", tbWeight), ("Max Pressure", tbMaxPressure), ("Bending Radius", tbBendingRadius) };
            double[] values = new double[fields.Length];
            // The hose type is checked first, then the five boxes in order. Only the first failure
            // is kept, though every box is still parsed.
            string wrong = cbHoseType.SelectedValue == null ? "Hose Type" : null;
            for (int i = 0; i < fields.Length; i++)
                if (!double.TryParse(fields[i].box.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]) && wrong == null)
                    wrong = fields[i].name;
            if (wrong != null)
            {
                csLogger.msgBox("Check field '" + wrong + "' !");
                return null;
            }
            // The ID is -1 when no row is selected, otherwise the selected row's ID. This holds
            // for add as well as update.
            return new csHose() { ID = selectedID(), TypeID = (int)cbHoseType.SelectedValue, InternalDiameter = values[0], ExternalDiameter = values[1], Weight = values[2], MaxPressure = values[3], BendingRadius = values[4] };
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            csHose hose = hoseFromFields();
            if (hose == null) return;
            repoHose.create(hose);
            // cbHoseType.Text gives the displayed type name for the message.
            csLogger.msgBox("Hose '" + cbHoseType.Text + "' added to database!");
            loadLv();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Update needs a selected row, because the hose's ID comes from that row.
            if (selectedID() == -1)
            {
                csLogger.msgBox("Check field 'Hose' !");
                return;
            }
            csHose hose = hoseFromFields();
            if (hose == null) return;
            repoHose.Update(hose);
            csLogger.msgBox("Hose '" + cbHoseType.Text + "' updated!");
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (selectedID() == -1)
            {
                csLogger.msgBox("Check field 'Hose' !");
                return;
            }
            // delete takes a list, so the single ID is wrapped in a one-element list.
            repoHose.delete(new[] { selectedID() }.ToList());
            loadLv();
        }
    }
}
