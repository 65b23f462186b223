using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Adds a brand (valves and equipment refer to it) to the library, for this company only. Each brand added
    /// raises CmdAddBrandToLibrary.addedBrandNumber, the count the command refuses past 50.
    /// </summary>
    public partial class FormAddBrandToLibrary : Form
    {
        public FormAddBrandToLibrary()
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
                // A name counts as a duplicate among the shared rows and this company's.
                if (db.Brand.Any(r => r.Name == name && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)))
                {
                    csLogger.msgBox("Brand '" + name + "' already exists");
                    return;
                }
                db.Brand.Add(new Brand() { Name = name, AddedBy = csDbConfig.companyCodeID, ShowTo = csDbConfig.companyCodeID });
                db.SaveChanges();
            }
            CmdAddBrandToLibrary.addedBrandNumber++;
            View.Forms.FormLibraryManager.addedBrandNumber++;
            csLogger.msgBox("Brand '" + name + "' added to database!");
            this.Close();
        }
    }
}
