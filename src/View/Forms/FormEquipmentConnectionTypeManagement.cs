/*
 * Shows the equipment connection types in a list view and lets the user add one by name or delete
 * the selected rows. The load handler closes the form when the LAN database path setting is blank,
 * so loadLv only runs with a path set. Each row holds the record's name and then its ID as text,
 * and delete reads the IDs back from that second column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Model.Entity;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists, adds and deletes the connection types of the equipment database in the LAN folder.
    /// </summary>
    public partial class FormEquipmentConnectionTypeManagement : Form
    {
        public FormEquipmentConnectionTypeManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormEquipmentConnectionTypeManagement_Load(object sender, EventArgs e)
        {
            // Without a LAN folder there is no equipment database to open.
            if (String.IsNullOrWhiteSpace(Properties.Settings.Default.LANDbPath))
            {
                csLogger.msgBox("Please select a local db path for equipments from settings!");
                // Returning after Close keeps loadLv from running while the form closes.
                Close();
                return;
            }
            loadLv();
        }

        private void loadLv()
        {
            // Clearing first makes each reload replace the rows instead of appending copies.
            lvConnType.Items.Clear();
            foreach (EquipmentConnectionType rec in repoEquipmentConnectionType.getRecs())
                lvConnType.Items.Add(new ListViewItem(new string[] { rec.Name, rec.ID.ToString() }));
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only an exactly empty name is refused; a name made only of spaces still goes to
            // Create.
            if (tbName.Text == "")
            {
                csLogger.msgBox("Check field 'Name' !");
                return;
            }
            // Create tells of a name that already exists itself.
            if (repoEquipmentConnectionType.Create(tbName.Text))
                csLogger.msgBox("Equipment connection type '" + tbName.Text + "' added to database!");
            // The list reloads whether or not Create returned true.
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<int> ids = new List<int>();
            foreach (ListViewItem item in lvConnType.SelectedItems)
                ids.Add(Convert.ToInt32(item.SubItems[1].Text));

            repoEquipmentConnectionType.deleteRecs(ids);
            loadLv();
        }
    }
}
