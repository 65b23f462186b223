/*
 * Shows rows from the Penetration table and saves new ones typed into five numeric boxes and two
 * combo boxes. The load handler binds the combos and then calls loadLv, whose filter depends on
 * the onlyCompany flag given to the constructor. btnAdd_Click saves in its own context, raises the
 * command's counter and calls loadLv again so the new row appears.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;

namespace GarvaVan
{
    /// <summary>
    /// The penetration library: lists the penetrations npAddPenetration picks from (the shared ones and this
    /// company's, or with onlyCompany this company's alone) and adds one for this company. Each one added raises
    /// CmdAddPenetrationToLibrary.addedPenNumber, the count the command refuses past 50.
    /// </summary>
    public partial class FormAddPenetrationToLibrary : Form
    {
        private readonly bool onlyCompany;

        /// <summary>
        /// onlyCompany is read by loadLv on every reload; the default false also lists the shared
        /// rows, those with ShowTo 1.
        /// </summary>
        public FormAddPenetrationToLibrary(bool onlyCompany = false)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            this.onlyCompany = onlyCompany;
        }

        private void FormAddPenetrationToLibrary_Load(object sender, EventArgs e)
        {
            cbMaterial.DataSource = repoPenetration.GetPenMaterials();
            // The kinds npAddPenetration looks for: ROUND and OVAL for a normal penetration, CORNER_RADIUS otherwise.
            cbType.DataSource = new[] { "ROUND", "OVAL", "CORNER_RADIUS" };
            loadLv();
        }

        private void loadLv()
        {
            lvPen.Items.Clear();
            using (var db = new pipingEntities())
            {
                // With onlyCompany false a row shows if its ShowTo is this company or 1; with true
                // only this company's rows remain, sorted by type, then width, then height.
                var recs = db.Penetration.Where(r => r.ShowTo == csDbConfig.companyCodeID || (!onlyCompany && r.ShowTo == 1))
                    .OrderBy(r => r.PenType).ThenBy(r => r.Width).ThenBy(r => r.Height).ToList();
                foreach (var item in recs)
                    lvPen.Items.Add(new ListViewItem(new string[] { item.Width.ToString(), item.Height.ToString(), item.Thickness.ToString(),
                        item.PenLength.ToString(), item.Material, item.Radius.ToString(), item.PenType }));
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var values = new double[5];
            var boxes = new[] { (tbWidth, "Width"), (tbHeight, "Height"), (tbThickness, "Thickness"), (tbLength, "Length"), (tbRadius, "Radius") };
            // Boxes are read in the order of values, so values[0] is Width through values[4] is
            // Radius; the first bad box stops the loop and nothing is saved. A comma becomes a dot
            // first, so "12,5" reads as 12.5 under the invariant culture.
            for (int i = 0; i < boxes.Length; i++)
                if (!double.TryParse(boxes[i].Item1.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    csLogger.msgBox("Check field '" + boxes[i].Item2 + "' !");
                    return;
                }

            using (var db = new pipingEntities())
            {
                // AddedBy and ShowTo are both this company, so the new row passes loadLv's filter
                // in either mode.
                db.Penetration.Add(new Penetration()
                {
                    Width = values[0],
                    Height = values[1],
                    Thickness = values[2],
                    PenLength = values[3],
                    Radius = values[4],
                    Material = cbMaterial.Text,
                    PenType = cbType.Text,
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID
                });
                db.SaveChanges();
            }
            // Raised only after SaveChanges returns, so a save that throws is not counted.
            CmdAddPenetrationToLibrary.addedPenNumber++;
            csLogger.msgBox(cbType.Text + " penetration " + values[0] + "x" + values[1] + " added to database!");
            loadLv();
        }
    }
}
