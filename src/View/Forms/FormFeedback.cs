/*
 * Checks both fields, then saves one npFeedback row with the company ID, license duration and
 * current time through a pipingEntities context, and closes the form.
 */
using System;
using System.Windows.Forms;

namespace GarvaVan.View.Forms
{
    /// <summary>
    /// Sends the user's e-mail and message as an npFeedback row of the company.
    /// </summary>
    public partial class FormFeedback : Form
    {
        public FormFeedback()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // The nested conditional names the first empty field, e-mail before message, so with
            // both blank only 'E-mail' is reported. An empty result means both are filled.
            string field = tbEmail.Text.Trim() == "" ? "E-mail" : tbMessage.Text.Trim() == "" ? "Message" : "";
            if (field != "")
            {
                csLogger.msgBox("Check field '" + field + "' !");
                return;
            }

            // Trimming only serves the check, so the untrimmed texts are stored. The message and
            // Close come only after SaveChanges returns.
            using (pipingEntities db = new pipingEntities())
            {
                db.npFeedback.Add(new npFeedback()
                {
                    Email = tbEmail.Text,
                    Message = tbMessage.Text,
                    CompanyID = csDbConfig.companyCodeID,
                    LicenseDuration = csDbConfig.licenseDuration,
                    CreateDate = DateTime.Now,
                });
                db.SaveChanges();
            }
            csLogger.msgBox("Feedback sent!");
            this.Close();
        }
    }
}
