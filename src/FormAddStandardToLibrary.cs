using System;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;

namespace GarvaVan
{
    /// <summary>
    /// Lists the standards this company sees, adds one for this company and deletes one of its own. Each standard
    /// added raises CmdAddStandardToLibrary.addedStandardNumber, the count the command refuses past 50.
    /// </summary>
    public partial class FormAddStandardToLibrary : Form
    {
        public FormAddStandardToLibrary()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormAddStandardToLibrary_Load(object sender, EventArgs e)
        {
            loadStandards();
        }

        private void loadStandards()
        {
            lbStandard.DataSource = repoStandard.GetRecords();
            lbStandard.DisplayMember = "Name";
            lbStandard.ValueMember = "ID";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = tbName.Text;
            if (name == "")
            {
                csLogger.msgBox("Check field 'Name' !");
                return;
            }
            // GetRecords holds the shared rows and this company's, where a name counts as a duplicate.
            if (repoStandard.GetRecords().Any(r => r.Name == name))
            {
                csLogger.msgBox("Standard '" + name + "' already exists");
                return;
            }
            using (pipingEntities db = new pipingEntities())
            {
                db.Standard.Add(new Standard() { Name = name, AddedBy = csDbConfig.companyCodeID, ShowTo = csDbConfig.companyCodeID });
                db.SaveChanges();
            }
            CmdAddStandardToLibrary.addedStandardNumber++;
            View.Forms.FormLibraryManager.addedStandardNumber++;
            csLogger.msgBox("Standard '" + name + "' added to database!");
            tbName.Text = "";
            loadStandards();
        }

        /// <summary>
        /// repoStandard.Delete refuses a shared standard and one that flanges use, with one answer for both.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbStandard.SelectedValue == null)
                return;
            string name = lbStandard.Text;
            var result = repoStandard.Delete((int)lbStandard.SelectedValue);
            if (result == csEnum.DatabaseRecordDeleteResult.Successful)
                csLogger.msgBox("Standard '" + name + "' is deleted from the database!");
            else if (result == csEnum.DatabaseRecordDeleteResult.NotAllowed)
                csLogger.msgBox("Standard '" + name + "' is shared or used by flanges, it can't be deleted");
            else
                csLogger.msgBox("Standard '" + name + "' couldn't be deleted");
            loadStandards();
        }
    }
}
