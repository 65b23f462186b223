using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Lists the channels, or the cable trays when cableTray is set (they share the Channel table), adds them
    /// through FormAddChannelToLib and deletes the company's own.
    /// </summary>
    public partial class FormChannelManagement : Form
    {
        private readonly bool cableTray;

        public FormChannelManagement(bool cableTray = false)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            this.cableTray = cableTray;
            if (cableTray)
            {
                Text = "CableTray";
                // Trays have no thickness and no isolation.
                colThickness.Width = 0;
                colIsolation.Width = 0;
            }
        }

        private void FormChannelManagement_Load(object sender, EventArgs e)
        {
            loadLv();
        }

        /// <summary>
        /// Rows as Width, Height, Thickness, Material, Isolation, ID; the tag tells whether the row is the company's.
        /// </summary>
        private void loadLv()
        {
            List<string[]> rows;
            HashSet<int> own;
            if (cableTray)
            {
                rows = repoCabletray.GetObjects(false).Select(r => new[] { r.WidthStr, r.HeightStr, "", r.Material, "", r.RecID.ToString() }).ToList();
                own = new HashSet<int>(repoCabletray.GetObjects(true).Select(r => r.RecID));
            }
            else
            {
                rows = repoChannel.GetObjects().Select(r => new[] { r.WidthStr, r.HeightStr, r.ThicknessStr, r.Material, r.IsolationStr, r.RecID.ToString() }).ToList();
                own = new HashSet<int>(repoChannel.GetObjects(true).Select(r => r.RecID));
            }

            lvChannel.Items.Clear();
            foreach (string[] row in rows)
                lvChannel.Items.Add(new ListViewItem(row) { Tag = own.Contains(Convert.ToInt32(row[5])) });
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            FormAddChannelToLib frm = new FormAddChannelToLib(cableTray: cableTray);
            frm.TopMost = true;
            frm.ShowDialog();
            loadLv();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<int> ids = csFormHandler.GetOwnSelectedIDs(lvChannel, 5, Text.ToLower());
            if (ids == null) return;
            if (cableTray) repoCabletray.Delete(ids);
            else repoChannel.Delete(ids);
            loadLv();
        }
    }
}
