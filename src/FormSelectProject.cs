using GarvaVan.DataAccessLayer;
using GarvaVan.Properties;
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Lists the projects shown to the company; the one selected becomes the active project: its name and frame
    /// positions are kept in the settings, where the location texts read them.
    /// </summary>
    public partial class FormSelectProject : Form
    {
        public FormSelectProject()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormSelectProject_Load(object sender, EventArgs e)
        {
            using (pipingEntities db = new pipingEntities())
            {
                lbProjects.DataSource = db.npProject.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).ToList();
                lbProjects.DisplayMember = "Name";
                lbProjects.ValueMember = "ID";
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (!(lbProjects.SelectedItem is npProject project))
                return;
            Settings.Default.projectName = project.Name;
            Settings.Default.framePositions = repoFrame.GetPositionString(project.ID);
            Settings.Default.Save();
            Close();
        }
    }
}
