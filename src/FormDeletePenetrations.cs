/*
 * Lists the penetration records whose AddedBy equals csDbConfig.companyCodeID and deletes the ones
 * the user selects. Loading puts one row per record in the list view, with the record ID in the
 * last, zero-width column; the delete handler reads that ID back, removes each matching record,
 * then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormDeletePenetrations : Form
    {
        public FormDeletePenetrations()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormManagePenetrations_Load(object sender, EventArgs e)
        {
            loadLv();
        }

        private void loadLv()
        {
            // Clearing first keeps each reload from adding duplicate rows.
            lvPen.Items.Clear();

            using (var db = new pipingEntities())
            {
                var res = db.Penetration.Where(r => r.AddedBy == csDbConfig.companyCodeID).ToList();
                foreach (var item in res)
                {
                    lvPen.Items.Add(new ListViewItem(new string[] { item.Width.ToString(), item.Height.ToString(), item.Thickness.ToString(),
                        item.PenLength.ToString(),item.Material,item.Radius.ToString(),item.PenType, item.ID.ToString() }));
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            using (var db = new pipingEntities())
            {
                foreach (var item in lvPen.SelectedItems )
                {
                    // SubItems[7] is the ID, the eighth value added in loadLv, so the two column
                    // orders must match.
                    var recId = Convert.ToInt32((item as ListViewItem).SubItems[7].Text);
                    var find = db.Penetration.Where(r => r.ID == recId).FirstOrDefault();
                    db.Penetration.Remove(find);
                    // Saving after each row means rows removed before a failure stay deleted.
                    db.SaveChanges();
                }
            }

            // Reloading rebuilds the list so the deleted rows no longer show.
            loadLv();
        }
    }
}
