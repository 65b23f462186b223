/*
 * Lets the user build and maintain library fitting records. The load handler fills the lookup
 * combo boxes and the list. Select Block captures a picked block's geometry into blockData. Add
 * validates the fields, rejects a name already visible to the company, and inserts a Block row.
 * Selecting a list row copies its values into the fields, so Update can save them over that row's
 * ID without new geometry, and Delete removes that ID after confirmation. Update and Delete reload
 * the list, while Add bumps two counters held on other types and closes the form.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// The fitting library (npAddComponentToLibrary and the Library Manager's Fitting button): adds a Block row with
    /// the geometry of a picked block instance, and updates or deletes the fittings the company added.
    /// </summary>
    public partial class FormAddComponentToLibrary : Form
    {
        /// <summary>
        /// The picked block's geometry as csMethods.Serialize stores it; null until a block is picked.
        /// </summary>
        private byte[] blockData;

        public FormAddComponentToLibrary()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddComponentToLibrary_Load(object sender, EventArgs e)
        {
            cbType.DataSource = repoBlockType.GetRecords();
            cbMaterial.DataSource = repoMaterial.GetRecords();
            cbDimension.DataSource = repoDimension.getRecs();
            cbStandard.DataSource = repoStandard.GetRecords();
            using (pipingEntities db = new pipingEntities())
                cbPN.DataSource = db.PressureNominale.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
            loadList();
        }

        /// <summary>
        /// Lists the fittings this company added; column 0 holds the hidden ID.
        /// </summary>
        private void loadList()
        {
            lvComponent.Items.Clear();
            foreach (csBlock b in repoBlock.GetCustomLibrary().OrderBy(r => r.Name))
                lvComponent.Items.Add(new ListViewItem(new[] { b.ID.ToString(), b.Name, b.Type, b.Material, b.Dimension, b.Standard, b.PressureNominale }));
        }

        private void btnSelectBlock_Click(object sender, EventArgs e)
        {
            // The form goes behind Rhino so the user can pick in a viewport; the finally block
            // brings it back even if the pick throws.
            this.SendToBack();
            try
            {
                var data = csMethods.SerializePickedBlock(out string blockName);
                // Null means nothing was picked, so the previous blockData and label are kept.
                if (data == null)
                    return;
                blockData = data;
                lblBlock.Text = blockName;
                // The block name is only a default: a name already typed is not overwritten.
                if (tbName.Text == "")
                    tbName.Text = blockName;
            }
            finally
            {
                this.BringToFront();
            }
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
                // The name becomes the block definition's name where the fitting is placed (csMethods.getBlock), so it
                // is unique among the fittings this company sees.
                if (db.Block.Any(r => r.Name == tbName.Text && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)))
                {
                    csLogger.msgBox("Fitting '" + tbName.Text + "' already exists");
                    return;
                }
                // AddedBy and ShowTo both take the company code, so the duplicate check above will
                // find this name for the same company later.
                db.Block.Add(new Block()
                {
                    Name = tbName.Text,
                    Data = blockData,
                    BlockTypeID = Convert.ToInt32(cbType.SelectedValue),
                    MaterialID = Convert.ToInt32(cbMaterial.SelectedValue),
                    DimensionID = Convert.ToInt32(cbDimension.SelectedValue),
                    StandardID = cbStandard.SelectedValue as int?,
                    PressureNominaleID = cbPN.SelectedValue as int?,
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID
                });
                db.SaveChanges();
            }
            // Both static counters rise by one for each saved fitting; this form does not read
            // them.
            CmdAddComponentToLibrary.addedComponentNumber++;
            View.Forms.FormLibraryManager.addedComponentNumber++;
            csLogger.msgBox("Fitting '" + tbName.Text + "' added to database!");
            // The form closes after a successful add, so the list is not reloaded here.
            this.Close();
        }

        /// <summary>
        /// The first empty required field, in the order of the form; the block only matters for a new fitting.
        /// </summary>
        private (bool Status, string FieldName) ControlFields(bool withBlock = true)
        {
            // Checks run in form order and only the first empty field is reported, e.g. empty Name
            // and Type gives "Name"; an unselected combo has empty Text.
            if (tbName.Text == "") return (false, "Name");
            else if (cbType.Text == "") return (false, "Type");
            else if (cbMaterial.Text == "") return (false, "Material");
            else if (cbDimension.Text == "") return (false, "Dimension");
            else if (withBlock && blockData == null) return (false, "Block");
            return (true, "");
        }

        /// <summary>
        /// Shows the selected fitting's values in the fields, for Update.
        /// </summary>
        private void lvComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvComponent.SelectedItems.Count == 0)
                return;
            // The ID comes from the hidden first column that loadList fills.
            Block rec = repoBlock.GetRecord(int.Parse(lvComponent.SelectedItems[0].Text));
            tbName.Text = rec.Name;
            // A null foreign key is turned into -1 before assignment. Only name, type, material
            // and dimension are copied; standard, pressure and block are left as they were.
            cbType.SelectedValue = rec.BlockTypeID ?? -1;
            cbMaterial.SelectedValue = rec.MaterialID ?? -1;
            cbDimension.SelectedValue = rec.DimensionID ?? -1;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (lvComponent.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a fitting from the list!");
                return;
            }
            (bool status, string fieldName) = ControlFields(false);
            if (!status)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }
            // Only the ID, the name and the three required IDs are sent to repoBlock.Update.
            repoBlock.Update(new csBlock()
            {
                ID = int.Parse(lvComponent.SelectedItems[0].Text),
                Name = tbName.Text,
                BlockTypeID = Convert.ToInt32(cbType.SelectedValue),
                MaterialID = Convert.ToInt32(cbMaterial.SelectedValue),
                DimensionID = Convert.ToInt32(cbDimension.SelectedValue)
            });
            csLogger.msgBox("Fitting '" + tbName.Text + "' updated!");
            loadList();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lvComponent.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a fitting from the list!");
                return;
            }
            // The name comes from sub-item 1 and is used only in the messages.
            string name = lvComponent.SelectedItems[0].SubItems[1].Text;
            if (csLogger.ask("Are you sure to delete fitting '" + name + "' from database?") != DialogResult.Yes)
                return;
            // Delete takes a list of IDs; any result other than Successful is reported as a
            // failure.
            if (repoBlock.Delete(new List<int> { int.Parse(lvComponent.SelectedItems[0].Text) }) == csEnum.DatabaseRecordDeleteResult.Successful)
                csLogger.msgBox("Fitting '" + name + "' is deleted from the database!");
            else
                csLogger.msgBox("Failed to delete fitting '" + name + "'!");
            // The list is reloaded whatever the outcome.
            loadList();
        }
    }
}
