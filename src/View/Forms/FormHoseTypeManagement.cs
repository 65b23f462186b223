/*
 * Shows the hose types in a list view, adds one from the name and code boxes and deletes the
 * selected ones through csFormHandler. After every change loadLv rebuilds the whole list from
 * repoHoseType instead of editing rows in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the shared and the company's hose types, adds new ones and deletes the company's own.
    /// </summary>
    public partial class FormHoseTypeManagement : Form
    {
        public FormHoseTypeManagement()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormHoseTypeManagement_Load(object sender, EventArgs e)
        {
            loadLv();
        }

        private void loadLv()
        {
            lvHoseType.Items.Clear();
            // Each row holds name, code and ID, with the ID in column index 2 for delete to read
            // back; Tag is true when the record's ShowTo equals the company code ID, marking it as
            // the company's own.
            foreach (HoseType rec in repoHoseType.getRecs())
                lvHoseType.Items.Add(new ListViewItem(new string[] { rec.Name, rec.Code, rec.ID.ToString() }) { Tag = rec.ShowTo == csDbConfig.companyCodeID });
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // When both boxes are empty, the message names Name first.
            if (tbName.Text == "" || tbCode.Text == "")
            {
                csLogger.msgBox("Check field '" + (tbName.Text == "" ? "Name" : "Code") + "' !");
                return;
            }
            // Only the name is compared, as an exact string match, so a new code under an existing
            // name is still rejected.
            if (repoHoseType.getRecs().Any(r => r.Name == tbName.Text))
            {
                csLogger.msgBox("Hose type '" + tbName.Text + "' already exists");
                return;
            }

            repoHoseType.create(tbName.Text, tbCode.Text);
            csLogger.msgBox("Hose type '" + tbName.Text + "' added to database!");
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Column 2 holds the ID; a null result means nothing is to be deleted, so the
            // repository and the list stay unchanged.
            List<int> ids = csFormHandler.GetOwnSelectedIDs(lvHoseType, 2, "hose type");
            if (ids == null) return;
            repoHoseType.delete(ids);
            loadLv();
        }
    }
}
