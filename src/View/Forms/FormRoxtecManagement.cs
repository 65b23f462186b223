/*
 * Fills the material drop-down and lists the Roxtec records, with the ID in a zero-width fifth
 * column and Tag marking the company's own. Select Block keeps the serialized bytes of a picked
 * block in roxtecData. Create needs those bytes along with the name, size, module space and
 * material. After a successful create the bytes are cleared, so the next Roxtec needs a fresh
 * pick. Delete passes the ID column to csFormHandler, and every change reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the Roxtec penetrations, creates one from its fields and a picked block instance (its geometry
    /// serialized in block space) and deletes the company's own.
    /// </summary>
    public partial class FormRoxtecManagement : Form
    {
        /// <summary>
        /// Stays null until a pick succeeds, and is reset after a successful create.
        /// </summary>
        byte[] roxtecData = null;

        public FormRoxtecManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormRoxtecManagement_Load(object sender, EventArgs e)
        {
            // Null records are dropped before binding; with ValueMember set to ID, SelectedValue
            // is the material ID that btnCreate casts to int.
            cbMaterial.DataSource = repoMaterial.GetRecords().Where(r => r != null).ToList();
            cbMaterial.DisplayMember = "Name";
            cbMaterial.ValueMember = "ID";
            loadLv();
        }

        private void loadLv()
        {
            lvRoxtec.Items.Clear();
            // The columns are Name, Size, ModuleSpace, Material and ID, so the ID sits at index 4.
            foreach (csRoxtec r in repoRoxtec.GetFormObjs())
                lvRoxtec.Items.Add(new ListViewItem(new string[] { r.Name, r.Size, r.ModuleSpace, r.Material, r.ID.ToString() }) { Tag = r.ShowTo == csDbConfig.companyCodeID });
        }

        private void btnSelectBlock_Click(object sender, EventArgs e)
        {
            try
            {
                // The form goes behind so the block can be picked in the viewport; its geometry is kept in block space,
                // as FormAddRoxtec places it on the penetration's plane.
                SendToBack();
                roxtecData = csMethods.SerializePickedBlock(out string blockName);
                // A failed pick also overwrites any earlier bytes with null and shows Not
                // Selected.
                tbSelectBlock.Text = roxtecData == null ? "Not Selected" : blockName;
            }
            finally
            {
                // Runs even if the pick throws, so the form always comes back, and it stays
                // TopMost afterwards.
                BringToFront();
                TopMost = true;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Reports only the first missing field in this order. For example, with Name filled
            // and Size empty the result is "Size". SelectedValue is null when the material list is
            // empty.
            string field = tbName.Text == "" ? "Name" : tbSize.Text == "" ? "Size" : tbModuleSpace.Text == "" ? "Module Space"
                : cbMaterial.SelectedValue == null ? "Material" : roxtecData == null ? "Block" : null;
            if (field != null)
            {
                csLogger.msgBox("Check field '" + field + "' !");
                return;
            }

            csEnum.DatabaseRecordCreateResult result = repoRoxtec.Create(new csRoxtec()
            {
                Name = tbName.Text,
                Size = tbSize.Text,
                ModuleSpace = tbModuleSpace.Text,
                MaterialID = (int)cbMaterial.SelectedValue,
                Data = roxtecData
            });

            if (result == csEnum.DatabaseRecordCreateResult.Successful)
            {
                csLogger.msgBox("Roxtec '" + tbName.Text + "' added to database!");
                // Only success clears the block; on AlreadyExist or failure the block and fields
                // are kept, so the user can change the name and try again.
                roxtecData = null;
                tbSelectBlock.Text = "Not Selected";
            }
            else if (result == csEnum.DatabaseRecordCreateResult.AlreadyExist)
                csLogger.msgBox("Roxtec '" + tbName.Text + "' already exists");
            else
                csLogger.msgBox("Roxtec '" + tbName.Text + "' could not be added!");
            // Reloads after every outcome, not only success.
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Column 4 holds the ID; a null result leaves everything unchanged.
            List<int> ids = csFormHandler.GetOwnSelectedIDs(lvRoxtec, 4, "roxtec");
            if (ids == null) return;
            repoRoxtec.Delete(ids);
            loadLv();
        }
    }
}
