/*
 * Edits pipe systems and their subsystems through repoPipeSystem and repoPipeSubSystem, with a
 * direct pipingEntities insert for a new system. Each button handler that gets past its checks
 * ends in loadSystems, which rebinds the system combo, reselects a system by ID and refills
 * density, spool code and subsystems through cbSystem_SelectedIndexChanged. The boxes then show
 * stored values again, so unsaved edits are dropped. Adding a system or subsystem raises two
 * counters, the command's and FormLibraryManager's.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;

namespace GarvaVan
{
    /// <summary>
    /// The pipe systems: adds a system (name, fluid density for the fluid weight, spool code for spool names) for
    /// this company, updates or deletes one of its own, and adds or deletes the company's subsystems of the chosen
    /// system. Each system or subsystem added raises CmdAddPipeSystemToLibrary.addedPSystemNumber, the count the
    /// command refuses past 50.
    /// </summary>
    public partial class FormAddPipeSysToLib : Form
    {
        public FormAddPipeSysToLib()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddPipeSysToLib_Load(object sender, EventArgs e)
        {
            // ID 0 is passed so that the first system is selected, unless one has that ID.
            loadSystems(0);
        }

        /// <summary>
        /// Rebinds the systems with the handler detached, selects the one with recID (else the first) and fills
        /// its values and subsystems.
        /// </summary>
        private void loadSystems(int recID)
        {
            // Detached while rebinding: setting DataSource before ValueMember raises the event
            // with the item itself as SelectedValue, which the handler's cast to int would not
            // accept.
            cbSystem.SelectedIndexChanged -= cbSystem_SelectedIndexChanged;
            var systems = repoPipeSystem.getRecs();
            cbSystem.DataSource = systems;
            cbSystem.DisplayMember = "Name";
            cbSystem.ValueMember = "ID";
            // FindIndex gives -1 when recID is absent, so Max falls back to 0; with an empty list
            // both sides are -1 and nothing is selected. Example: recID found at index 3 gives 3,
            // recID not found gives 0.
            cbSystem.SelectedIndex = Math.Max(systems.FindIndex(r => r.ID == recID), systems.Count > 0 ? 0 : -1);
            cbSystem.SelectedIndexChanged += cbSystem_SelectedIndexChanged;
            // Called once by hand, since the selection above was made while the handler was
            // detached.
            cbSystem_SelectedIndexChanged(null, null);
        }

        private void cbSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is null when nothing is selected; otherwise the record is read again
            // by ID so the boxes show stored values.
            PipeSystem rec = cbSystem.SelectedValue == null ? null : repoPipeSystem.getRecord((int)cbSystem.SelectedValue);
            // Written with the invariant culture so readDensity parses it back; a null density
            // leaves the box empty.
            tbFluidDensity.Text = rec?.FluidDensity?.ToString(CultureInfo.InvariantCulture) ?? "";
            tbSpoolCode.Text = rec?.SpoolCode ?? "";
            // Only the company's own subsystems are listed, as only those may be deleted.
            lbSubSystem.DataSource = rec == null ? new List<PipeSubSystem>() : repoPipeSubSystem.getRecords(rec.ID, onlyAddedBy: true);
            lbSubSystem.DisplayMember = "Name";
            lbSubSystem.ValueMember = "ID";
        }

        /// <summary>
        /// "1,03" becomes "1.03" and reads as 1.03; on false, density is 0.
        /// </summary>
        private bool readDensity(out double density) =>
            double.TryParse(tbFluidDensity.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out density);

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = tbName.Text;
            double density;
            // An empty name is reported before the density, so each message names one field.
            if (name == "" || !readDensity(out density))
            {
                csLogger.msgBox("Check field '" + (name == "" ? "Name" : "Fluid Density") + "' !");
                return;
            }
            if (repoPipeSystem.getRecs().Any(r => r.Name == name))
            {
                csLogger.msgBox("Pipe system '" + name + "' already exists");
                return;
            }
            var rec = new PipeSystem() { Name = name, FluidDensity = density, SpoolCode = tbSpoolCode.Text, AddedBy = csDbConfig.companyCodeID, ShowTo = csDbConfig.companyCodeID };
            using (pipingEntities db = new pipingEntities())
            {
                db.PipeSystem.Add(rec);
                db.SaveChanges();
            }
            // Both counters rise once per system here, and once per subsystem in btnAddSub_Click.
            CmdAddPipeSystemToLibrary.addedPSystemNumber++;
            View.Forms.FormLibraryManager.addedPSystemNumber++;
            csLogger.msgBox("Pipe system '" + name + "' added to database!");
            tbName.Text = "";
            // rec.ID is read after SaveChanges so the reload can select the new system.
            loadSystems(rec.ID);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (cbSystem.SelectedValue == null)
                return;
            int recID = (int)cbSystem.SelectedValue;
            double density;
            // A shared system, whose ShowTo is not this company, is refused before the density is
            // parsed.
            if (repoPipeSystem.getRecord(recID).ShowTo != csDbConfig.companyCodeID)
                csLogger.msgBox("You don't have authorization to update pipe system '" + cbSystem.Text + "'");
            else if (!readDensity(out density))
                csLogger.msgBox("Check field 'Fluid Density' !");
            else if (repoPipeSystem.updateRecVals(recID, density, tbSpoolCode.Text))
                csLogger.msgBox("Pipe system '" + cbSystem.Text + "' updated!");
            else
                csLogger.msgBox("Pipe system '" + cbSystem.Text + "' couldn't be updated");
            // Reloads in every outcome, so a rejected density is replaced again by the stored
            // value.
            loadSystems(recID);
        }

        /// <summary>
        /// repoPipeSystem.Delete refuses a shared system and takes the system's subsystems with it.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (cbSystem.SelectedValue == null)
                return;
            string name = cbSystem.Text;
            var result = repoPipeSystem.Delete((int)cbSystem.SelectedValue);
            if (result == csEnum.DatabaseRecordDeleteResult.Successful)
                csLogger.msgBox("Pipe system '" + name + "' is deleted from the database!");
            else if (result == csEnum.DatabaseRecordDeleteResult.NotAllowed)
                csLogger.msgBox("You don't have authorization to delete pipe system '" + name + "'");
            else
                csLogger.msgBox("Pipe system '" + name + "' couldn't be deleted");
            // With 0 the reload selects the first remaining system.
            loadSystems(0);
        }

        private void btnAddSub_Click(object sender, EventArgs e)
        {
            string name = tbSubSystem.Text;
            if (cbSystem.SelectedValue == null || name == "")
            {
                csLogger.msgBox("Check field '" + (name == "" ? "Subsystem" : "System") + "' !");
                return;
            }
            int recID = (int)cbSystem.SelectedValue;
            var result = repoPipeSubSystem.Create(recID, name);
            // Only a successful create raises the counters and clears the box; on AlreadyExist the
            // typed name stays for editing.
            if (result == csEnum.DatabaseRecordCreateResult.Successful)
            {
                CmdAddPipeSystemToLibrary.addedPSystemNumber++;
                View.Forms.FormLibraryManager.addedPSystemNumber++;
                csLogger.msgBox("Subsystem '" + name + "' added to database!");
                tbSubSystem.Text = "";
            }
            else if (result == csEnum.DatabaseRecordCreateResult.AlreadyExist)
                csLogger.msgBox("Subsystem '" + name + "' already exists");
            else
                csLogger.msgBox("Subsystem '" + name + "' couldn't be added to database");
            loadSystems(recID);
        }

        private void btnDeleteSub_Click(object sender, EventArgs e)
        {
            if (lbSubSystem.SelectedValue == null)
                return;
            // The name is taken before the reload rebinds the list and changes its Text.
            string name = lbSubSystem.Text;
            repoPipeSubSystem.Delete(new List<int>() { (int)lbSubSystem.SelectedValue });
            csLogger.msgBox("Subsystem '" + name + "' is deleted from the database!");
            // Subsystems are listed only while a system is selected, so SelectedValue is not null
            // here.
            loadSystems((int)cbSystem.SelectedValue);
        }
    }
}
