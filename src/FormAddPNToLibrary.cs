/*
 * Adds one pressure nominale, visible to this company, after checking that its name is not empty
 * and not already visible to the company. The insert and the duplicate check share one database
 * context, and the two static counters are raised only after the save.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Adds a pressure nominale (PN16 ...) to the library, for this company only. Each one added raises
    /// CmdAddPNToLibrary.addedPNNumber, the count the command refuses past 50.
    /// </summary>
    public partial class FormAddPNToLibrary : Form
    {
        public FormAddPNToLibrary()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = tbName.Text;
            if (name == "")
            {
                csLogger.msgBox("Check field 'Name' !");
                return;
            }
            using (pipingEntities db = new pipingEntities())
            {
                // The name must match exactly, among the entries with ShowTo 1 or this company's
                // code. An entry that only another company can see does not block the name.
                if (db.PressureNominale.Any(r => r.Name == name && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)))
                {
                    csLogger.msgBox("Pressure Nominale '" + name + "' already exists");
                    return;
                }
                db.PressureNominale.Add(new PressureNominale() { Name = name, AddedBy = csDbConfig.companyCodeID, ShowTo = csDbConfig.companyCodeID });
                db.SaveChanges();
            }
            // These lines run only after SaveChanges returns, so a failed insert raises neither
            // counter.
            CmdAddPNToLibrary.addedPNNumber++;
            View.Forms.FormLibraryManager.addedPNNumber++;
            csLogger.msgBox("Pressure Nominale '" + name + "' added to database!");
            this.Close();
        }
    }
}
