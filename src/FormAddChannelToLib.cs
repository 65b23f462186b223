/*
 * Collects a channel's or cable tray's sizes and material, checks them in field order, and passes
 * one new record to the matching repository. The constructor's flag decides which fields show and
 * which repository is used. The Load handler binds the material list, whose selected value becomes
 * the record's material ID. The repository's result picks the message, and the form closes only
 * when the row was created.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;

namespace GarvaVan
{
    /// <summary>
    /// Adds a channel (width, height, thickness, material, isolation) to the library through repoChannel.Create,
    /// or with cableTray a cable tray (width, height, material) through repoCabletray.Create; both refuse a row
    /// the company already sees.
    /// </summary>
    public partial class FormAddChannelToLib : Form
    {
        /// <summary>
        /// Set at construction; btnAdd_Click reads it to skip the thickness and isolation checks
        /// and to choose the record type.
        /// </summary>
        private readonly bool cableTray;

        public FormAddChannelToLib(bool cableTray = false)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
            this.cableTray = cableTray;
            // A tray has no thickness and no isolation of its own.
            label3.Visible = tbThickness.Visible = label5.Visible = tbIsolation.Visible = !cableTray;
            this.Text = cableTray ? "Add Cable Tray" : "Add Channel";
        }

        private void FormAddChannelToLib_Load(object sender, EventArgs e)
        {
            cbMaterial.DataSource = repoMaterial.GetRecords();
            cbMaterial.DisplayMember = "Name";
            // With ValueMember set to ID, SelectedValue gives the chosen row's ID, which
            // btnAdd_Click casts to int.
            cbMaterial.ValueMember = "ID";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            int width = 0, height = 0, isolation = 0;
            // Commas become dots so that "2,5" parses under the invariant culture as 2.5; the
            // string, not the parsed number, goes into ThicknessStr.
            string thickness = tbThickness.Text.Replace(",", ".");
            string field = "";
            // Only the first failing field is named, so a bad width hides a bad height; for a
            // tray, isolation stays 0.
            if (!int.TryParse(tbWidth.Text, out width))
                field = "Width";
            else if (!int.TryParse(tbHeight.Text, out height))
                field = "Height";
            else if (cbMaterial.SelectedValue == null)
                field = "Material";
            else if (!cableTray && !double.TryParse(thickness, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                field = "Thickness";
            else if (!cableTray && !int.TryParse(tbIsolation.Text, out isolation))
                field = "Isolation";
            if (field != "")
            {
                csLogger.msgBox("Check field '" + field + "' !");
                return;
            }

            int materialID = (int)cbMaterial.SelectedValue;
            // Used only in messages, e.g. width 100 and height 50 give "Channel 100x50 " followed
            // by the material's shown text.
            string name = (cableTray ? "Cable tray " : "Channel ") + width + "x" + height + " " + cbMaterial.Text;
            var result = cableTray
                ? repoCabletray.Create(new csCabletray() { Width = width, Height = height, MaterialID = materialID })
                : repoChannel.Create(new csChannel() { Width = width, Height = height, ThicknessStr = thickness, MaterialID = materialID, Isolation = isolation });
            // Any result other than AlreadyExist or Failed counts as success.
            if (result == csEnum.DatabaseRecordCreateResult.AlreadyExist)
                csLogger.msgBox(name + " already exists");
            else if (result == csEnum.DatabaseRecordCreateResult.Failed)
                csLogger.msgBox(name + " couldn't be added to database");
            else
            {
                csLogger.msgBox(name + " added to database!");
                this.Close();
            }
        }
    }
}
