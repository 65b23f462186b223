/*
 * Keeps the material list and the three text fields in step: picking a row copies its record into
 * the fields, and each button checks the fields, writes through repoMaterial or a pipingEntities
 * context, reports with csLogger.msgBox and reloads the list. The zero-width ID column is the only
 * link from a list row back to its record, so loadLv must keep it fourth. Density is always
 * written and parsed with the invariant culture, and a typed comma becomes a point first, so
 * "7,85" and "7.85" both give 7.85.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the shared and the company's materials and adds, updates and deletes them. repoMaterial refuses to
    /// change shared rows and to delete rows that pipes or flanges use.
    /// </summary>
    public partial class FormAddMaterialToLibrary : Form
    {
        public FormAddMaterialToLibrary()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddMaterialToLibrary_Load(object sender, EventArgs e)
        {
            loadLv();
        }

        private void loadLv()
        {
            lvMaterial.Items.Clear();
            // GetRecords starts with a null entry when no "Not Defined" material exists.
            foreach (HousingMaterial rec in repoMaterial.GetRecords().Where(r => r != null))
                lvMaterial.Items.Add(new ListViewItem(new string[] { rec.Name, rec.Abbreviation, Convert.ToString(rec.Density, CultureInfo.InvariantCulture), rec.ID.ToString() }));
        }

        /// <summary>
        /// The ID is the last, zero-width column; -1 when nothing is selected.
        /// </summary>
        private int selectedID()
        {
            return lvMaterial.SelectedItems.Count == 0 ? -1 : Convert.ToInt32(lvMaterial.SelectedItems[0].SubItems[3].Text);
        }

        private void lvMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged also fires when the old row is deselected and nothing is
            // selected yet; that case leaves the fields as they are.
            if (selectedID() == -1) return;
            HousingMaterial rec = repoMaterial.GetRecord(selectedID());
            tbName.Text = rec.Name;
            tbAbbreviation.Text = rec.Abbreviation;
            tbDensity.Text = Convert.ToString(rec.Density, CultureInfo.InvariantCulture);
        }

        private (bool Status, string FieldName) ControlFields()
        {
            // Checks run in order and only the first failing field is named. Only an exactly empty
            // string fails Name or Abbreviation. For Density, "1,5" becomes "1.5" and passes,
            // while "abc" returns "Density".
            if (tbName.Text == "")
                return (false, "Name");
            else if (tbAbbreviation.Text == "")
                return (false, "Abbreviation");
            else if (!double.TryParse(tbDensity.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return (false, "Density");
            return (true, "");
        }

        private double density()
        {
            return Convert.ToDouble(tbDensity.Text.Replace(",", "."), CultureInfo.InvariantCulture);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            (bool status, string fieldName) = ControlFields();
            if (!status)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }

            using (pipingEntities db = new pipingEntities())
            {
                // A name counts as taken among the rows this company sees, as in FormAddPipeType.
                if (db.HousingMaterial.Any(r => r.Name == tbName.Text && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)))
                {
                    csLogger.msgBox("Material '" + tbName.Text + "' already exists");
                    return;
                }
                // AddedBy and ShowTo both get the company code, so the new row is one of the
                // company's own and repoMaterial will let it be updated or deleted.
                db.HousingMaterial.Add(new HousingMaterial()
                {
                    Name = tbName.Text,
                    Abbreviation = tbAbbreviation.Text,
                    Density = density(),
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID
                });
                db.SaveChanges();
            }
            csLogger.msgBox("Material '" + tbName.Text + "' added to database!");
            // Reloading clears the selection, but the fields keep the added values.
            loadLv();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            (bool status, string fieldName) = ControlFields();
            // With valid fields but no row selected, status is true and the message names
            // "Material". With invalid fields, the failing field is named whether or not a row is
            // selected.
            if (selectedID() == -1 || !status)
            {
                csLogger.msgBox("Check field '" + (status ? "Material" : fieldName) + "' !");
                return;
            }

            csEnum.DatabaseRecordUpdateResult result = repoMaterial.Update(selectedID(), tbName.Text, tbAbbreviation.Text, density());
            if (result == csEnum.DatabaseRecordUpdateResult.Successful)
                csLogger.msgBox("Material '" + tbName.Text + "' updated!");
            else if (result == csEnum.DatabaseRecordUpdateResult.NotAllowed)
                csLogger.msgBox("You don't have authorization to update material '" + lvMaterial.SelectedItems[0].Text + "'");
            else
                csLogger.msgBox("Material '" + lvMaterial.SelectedItems[0].Text + "' could not be updated!");
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (selectedID() == -1)
            {
                csLogger.msgBox("Check field 'Material' !");
                return;
            }

            // The name comes from the list row, not tbName, which may have been edited since the
            // row was selected.
            string name = lvMaterial.SelectedItems[0].Text;
            csEnum.DatabaseRecordDeleteResult result = repoMaterial.Delete(selectedID());
            if (result == csEnum.DatabaseRecordDeleteResult.Successful)
                csLogger.msgBox("Material '" + name + "' deleted!");
            else if (result == csEnum.DatabaseRecordDeleteResult.NotAllowed)
                csLogger.msgBox("Material '" + name + "' is shared or in use, it can't be deleted!");
            else
                csLogger.msgBox("Material '" + name + "' could not be deleted!");
            // Reloading after every outcome drops the selection, so a second Delete needs a new
            // pick.
            loadLv();
        }
    }
}
