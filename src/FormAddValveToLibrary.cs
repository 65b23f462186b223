/*
 * Lets the user manage a valve library stored through the pipingEntities context and the repo
 * classes. Load fills the lookup combo boxes and the valve list. Picking a block stores its
 * serialized geometry in blockData, and Add writes a new Valve only after ControlFields passes,
 * the block is set and the name is free. Selecting a list row copies that valve into the fields,
 * and Update or Delete then act on it only when ownSelectedValve confirms that the company owns
 * it.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// The valve library (npAddValveToLibrary and the Library Manager's Valve button): adds a Valve row with the
    /// geometry of a picked block instance, and updates or deletes the company's own valves.
    /// </summary>
    public partial class FormAddValveToLibrary : Form
    {
        /// <summary>
        /// The picked block's geometry as csMethods.Serialize stores it; null until a block is picked.
        /// </summary>
        private byte[] blockData;

        public FormAddValveToLibrary()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddValveToLibrary_Load(object sender, EventArgs e)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Only rows with ShowTo 1 or this company's code are offered, the same visibility
                // rule the name check in Add uses.
                cbValveType.DataSource = db.ValveType.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                cbPN.DataSource = db.PressureNominale.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
            }
            cbBrand.DataSource = repoBrand.getRecs();
            cbConnType.DataSource = repoConnectionType.GetRecords();
            // Each material combo box gets its own list; combo boxes bound to one list share its position.
            var materials = repoMaterial.GetRecords();
            cbBodyMaterial.DataSource = new List<HousingMaterial>(materials);
            cbSeatMaterial.DataSource = new List<HousingMaterial>(materials);
            cbStemMaterial.DataSource = new List<HousingMaterial>(materials);
            cbBallMaterial.DataSource = new List<HousingMaterial>(materials);
            cbDimension.DataSource = repoDimension.getRecs();
            cbStandard.DataSource = repoStandard.GetRecords();
            loadList();
        }

        /// <summary>
        /// Lists the valves shown to this company (ShowTo 1 or its code); column 0 holds the hidden ID.
        /// </summary>
        private void loadList()
        {
            lvValve.Items.Clear();
            // The ID goes in the first column, so SelectedItems[0].Text is the key that the
            // selection handler and ownSelectedValve parse back with int.Parse.
            foreach (var v in FormAddValve.getValves(r => true))
                lvValve.Items.Add(new ListViewItem(new[] { v.ID.ToString(), v.Name, v.Model, v.ValveTypeName, v.BrandName, v.ConnTypeName, v.BodyMaterialName, v.DimensionName }));
        }

        private void btnSelectBlock_Click(object sender, EventArgs e)
        {
            // The form steps behind the drawing so the user can pick a block; the finally brings
            // it back even when picking fails or throws.
            this.SendToBack();
            try
            {
                var data = csMethods.SerializePickedBlock(out string blockName);
                // A null result leaves any block picked earlier, with its label and name, as it
                // was.
                if (data == null)
                    return;
                blockData = data;
                lblBlock.Text = blockName;
                // The block name only fills an empty Name box, so a name the user already typed is
                // kept.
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
            // A missing field stops the add before any database work, and the message names the
            // first empty field.
            if (!status)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }

            using (pipingEntities db = new pipingEntities())
            {
                // The name becomes the block definition's name where the valve is placed, so it is unique among the
                // valves this company sees.
                if (db.Valve.Any(r => r.Name == tbName.Text && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)))
                {
                    csLogger.msgBox("Valve '" + tbName.Text + "' already exists");
                    return;
                }
                // Required lookups go through Convert.ToInt32, while seat, stem, ball, standard
                // and pressure use "as int?", so an empty optional combo box is stored as null.
                // AddedBy and ShowTo both take the company code, which makes the new valve one
                // that ownSelectedValve later accepts.
                db.Valve.Add(new Valve()
                {
                    Name = tbName.Text,
                    Model = tbModel.Text,
                    Data = blockData,
                    Type = Convert.ToInt32(cbValveType.SelectedValue),
                    Brand = Convert.ToInt32(cbBrand.SelectedValue),
                    ConnectionType = Convert.ToInt32(cbConnType.SelectedValue),
                    BodyMaterial = Convert.ToInt32(cbBodyMaterial.SelectedValue),
                    SeatMaterial = cbSeatMaterial.SelectedValue as int?,
                    StemSpindleMaterial = cbStemMaterial.SelectedValue as int?,
                    BallMaterial = cbBallMaterial.SelectedValue as int?,
                    Dimension = Convert.ToInt32(cbDimension.SelectedValue),
                    StandardID = cbStandard.SelectedValue as int?,
                    PressureNominaleID = cbPN.SelectedValue as int?,
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID
                });
                db.SaveChanges();
            }
            // Both counters go up only after SaveChanges has returned.
            CmdAddValveToLibrary.addedValveNumber++;
            View.Forms.FormLibraryManager.addedValveNumber++;
            csLogger.msgBox("Valve '" + tbName.Text + "' added to database!");
            // The form closes after one successful add.
            this.Close();
        }

        /// <summary>
        /// The first empty required field, in the order of the form; the block only matters for a new valve.
        /// </summary>
        private (bool Status, string FieldName) ControlFields(bool withBlock = true)
        {
            // Combo boxes are judged by their Text, not their SelectedValue. For example, with
            // Name filled and Model empty the result is (false, "Model"), even if later fields are
            // empty too.
            if (tbName.Text == "") return (false, "Name");
            else if (tbModel.Text == "") return (false, "Model");
            else if (cbValveType.Text == "") return (false, "Valve Type");
            else if (cbBrand.Text == "") return (false, "Brand");
            else if (cbConnType.Text == "") return (false, "Connection Type");
            else if (cbBodyMaterial.Text == "") return (false, "Body Material");
            else if (cbDimension.Text == "") return (false, "Dimension");
            else if (withBlock && blockData == null) return (false, "Block");
            return (true, "");
        }

        /// <summary>
        /// Shows the selected valve's values in the fields, for Update.
        /// </summary>
        private void lvValve_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared, and then there is no row to
            // read.
            if (lvValve.SelectedItems.Count == 0)
                return;
            Valve rec = repoValve.GetRecord(int.Parse(lvValve.SelectedItems[0].Text));
            tbName.Text = rec.Name;
            tbModel.Text = rec.Model;
            // Nullable foreign keys fall back to -1 so the combo box gets an int value. Standard
            // and pressure nominale are not set here, so those boxes keep whatever they showed
            // before.
            cbValveType.SelectedValue = rec.Type ?? -1;
            cbBrand.SelectedValue = rec.Brand;
            cbConnType.SelectedValue = rec.ConnectionType;
            cbBodyMaterial.SelectedValue = rec.BodyMaterial;
            cbSeatMaterial.SelectedValue = rec.SeatMaterial ?? -1;
            cbStemMaterial.SelectedValue = rec.StemSpindleMaterial ?? -1;
            cbBallMaterial.SelectedValue = rec.BallMaterial ?? -1;
            cbDimension.SelectedValue = rec.Dimension;
        }

        /// <summary>
        /// The selected valve when it is the company's own (ShowTo its code), else null after saying why.
        /// </summary>
        private Valve ownSelectedValve(string action)
        {
            if (lvValve.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a valve from the list!");
                return null;
            }
            // The record is read again from the repository, not taken from the list columns, so
            // the owner check uses stored data.
            Valve rec = repoValve.GetRecord(int.Parse(lvValve.SelectedItems[0].Text));
            // Shared valves with ShowTo 1 fail this check as well, so only rows with this
            // company's code can be changed.
            if (rec.ShowTo != csDbConfig.companyCodeID)
            {
                csLogger.msgBox("You don't have authorization to " + action + " valve '" + rec.Name + "'");
                return null;
            }
            return rec;
        }

        /// <summary>
        /// The valve ID comes from the checked record. The current field values are written over
        /// it.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            Valve rec = ownSelectedValve("update");
            if (rec == null)
                return;
            (bool status, string fieldName) = ControlFields(false);
            if (!status)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }
            // No Data is sent, so the picked block is not part of an update. The standard and
            // pressure selections are not passed either.
            repoValve.UpdateRecord(new csValve()
            {
                ID = rec.ID,
                Name = tbName.Text,
                Model = tbModel.Text,
                ValveTypeID = Convert.ToInt32(cbValveType.SelectedValue),
                BrandID = Convert.ToInt32(cbBrand.SelectedValue),
                ConnectionTypeID = Convert.ToInt32(cbConnType.SelectedValue),
                BodyMaterialID = Convert.ToInt32(cbBodyMaterial.SelectedValue),
                SeatMaterialID = Convert.ToInt32(cbSeatMaterial.SelectedValue),
                StemSpindleMaterialID = Convert.ToInt32(cbStemMaterial.SelectedValue),
                BallMaterialID = Convert.ToInt32(cbBallMaterial.SelectedValue),
                PipeDimensionID = Convert.ToInt32(cbDimension.SelectedValue)
            });
            csLogger.msgBox("Valve '" + tbName.Text + "' updated!");
            // The list is rebuilt so its columns show the new values. The selection is lost as a
            // result.
            loadList();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Valve rec = ownSelectedValve("delete");
            if (rec == null)
                return;
            // Nothing is deleted unless the user answers Yes. Any other answer leaves the list and
            // the record unchanged.
            if (csLogger.ask("Are you sure to delete valve '" + rec.Name + "' from database?") == DialogResult.Yes)
            {
                repoValve.delete(rec.ID);
                csLogger.msgBox("Valve '" + rec.Name + "' is deleted from the database!");
                loadList();
            }
        }
    }
}
