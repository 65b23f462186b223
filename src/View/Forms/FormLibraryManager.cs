/*
 * Hub window whose buttons each create a fresh library editing form. Some of those forms open with
 * ShowDialog, which blocks this window until they close; others open with Show, which leaves this
 * window usable. Seven buttons first check a static counter and refuse to open their form once it
 * exceeds 50. The window's screen position is read from user settings on construction and written
 * back on closing.
 */
using System;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using static GarvaVan.Properties.Resources;
using static GarvaVan.Properties.Settings;

namespace GarvaVan.View.Forms
{
    public partial class FormLibraryManager : Form
    {
        /// <summary>
        /// The Manual start position is what lets the saved Location take effect; with the default
        /// start position, Windows would pick the placement instead.
        /// </summary>
        public FormLibraryManager()
        {
            InitializeComponent();
            Icon = valvivellcon;
            StartPosition = FormStartPosition.Manual;
            Location = Default.lastPositionFormLibraryManager;
        }

        /// <summary>
        /// Static counters shared by every instance of this form for as long as the process runs.
        /// This class only reads them: each gated button compares its counter against 50.
        /// </summary>
        internal static int addedBrandNumber;
        internal static int addedComponentNumber;
        internal static int addedFTypeNumber;
        internal static int addedPenNumber;
        internal static int addedPSystemNumber;
        internal static int addedPNNumber;
        internal static int addedStandardNumber;
        internal static int addedValveNumber;

        #region Events

        private void FormLibraryManager_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The comparison is strictly greater than 50, so at 50 the add form still opens, and at 51
        /// the user gets the message instead.
        /// </summary>
        private void btnBrand_Click(object sender, EventArgs e)
        {
            if (addedBrandNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddBrandToLibrary frmAddBrandToLibrary = new FormAddBrandToLibrary();
                frmAddBrandToLibrary.BringToFront();
                frmAddBrandToLibrary.Show();
            }
        }

        /// <summary>
        /// The channel form is reused in cable tray mode by passing cableTray; ShowDialog keeps
        /// this window blocked until that form closes.
        /// </summary>
        private void btnCableTray_Click(object sender, EventArgs e)
        {
            FormChannelManagement frmCableTray = new FormChannelManagement(cableTray: true);
            frmCableTray.BringToFront();
            frmCableTray.ShowDialog();
        }

        /// <summary>
        /// The default constructor gives the plain channel mode, which is also shown modally.
        /// </summary>
        private void btnChannel_Click(object sender, EventArgs e)
        {
            FormChannelManagement frmChannel = new FormChannelManagement();
            frmChannel.BringToFront();
            frmChannel.ShowDialog();
        }

        /// <summary>
        /// Fitting is gated by the component counter. TopMost is set because this window is itself
        /// TopMost, and a normal window would stay beneath it.
        /// </summary>
        private void btnFitting_Click(object sender, EventArgs e)
        {
            if (addedComponentNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddComponentToLibrary frmAddFittingToLibrary = new FormAddComponentToLibrary();
                frmAddFittingToLibrary.TopMost = true;
                frmAddFittingToLibrary.BringToFront();
                frmAddFittingToLibrary.Show();
            }
        }

        /// <summary>
        /// The flange form is shown modally, unlike the other counter-gated forms, which open with
        /// Show.
        /// </summary>
        private void btnFlange_Click(object sender, EventArgs e)
        {
            if (addedFTypeNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddFlangeTypeToLibrary frmAddFlangeToLibrary = new FormAddFlangeTypeToLibrary();
                frmAddFlangeToLibrary.BringToFront();
                frmAddFlangeToLibrary.TopMost = true;
                frmAddFlangeToLibrary.ShowDialog();
            }
        }

        private void btnMaterial_Click(object sender, EventArgs e)
        {
            FormAddMaterialToLibrary frmMaterialToLibrary = new FormAddMaterialToLibrary();
            frmMaterialToLibrary.TopMost = true;
            frmMaterialToLibrary.BringToFront();
            frmMaterialToLibrary.Show();
        }

        /// <summary>
        /// The penetration form is constructed with false and opens without blocking.
        /// </summary>
        private void btnPenetration_Click(object sender, EventArgs e)
        {
            FormAddPenetrationToLibrary frmPenetrationToLibrary = new FormAddPenetrationToLibrary(false);
            frmPenetrationToLibrary.TopMost = true;
            frmPenetrationToLibrary.BringToFront();
            frmPenetrationToLibrary.Show();
        }

        private void btnPipeSystem_Click(object sender, EventArgs e)
        {
            if (addedPSystemNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddPipeSysToLib frmPipeSystemManagement = new FormAddPipeSysToLib();
                frmPipeSystemManagement.TopMost = true;
                frmPipeSystemManagement.BringToFront();
                frmPipeSystemManagement.Show();
            }
        }
        private void btnPipe_Click(object sender, EventArgs e)
        {
            FormPipeLibrary frmPipeLibrary = new FormPipeLibrary();
            frmPipeLibrary.TopMost = true;
            frmPipeLibrary.BringToFront();
            frmPipeLibrary.Show();
        }

        private void btnPressureNominale_Click(object sender, EventArgs e)
        {
            if (addedPNNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddPNToLibrary frmAddPnToLibrary = new FormAddPNToLibrary();
                frmAddPnToLibrary.TopMost = true;
                frmAddPnToLibrary.BringToFront();
                frmAddPnToLibrary.Show();
            }
        }

        private void btnStandard_Click(object sender, EventArgs e)
        {
            if (addedStandardNumber > 50)
                csLogger.msgBox("You have reached the limit! Re-open Rhino and try again");
            else
            {
                FormAddStandardToLibrary frmStandardToLibrary = new FormAddStandardToLibrary();
                frmStandardToLibrary.BringToFront();
                frmStandardToLibrary.TopMost = true;
                frmStandardToLibrary.Show();
            }
        }

        /// <summary>
        /// The valve limit message has no reopen hint, and this form is not made TopMost, so it can
        /// open beneath this window.
        /// </summary>
        private void btnValve_Click(object sender, EventArgs e)
        {
            if (addedValveNumber > 50)
                csLogger.msgBox("You have reached the limit!");
            else
            {
                FormAddValveToLibrary frmValveLibrary = new FormAddValveToLibrary();
                frmValveLibrary.BringToFront();
                frmValveLibrary.Show();
            }
        }

        #endregion Events

        /// <summary>
        /// The position is saved on every close and persisted with Save, so the next construction
        /// of this form restores it.
        /// </summary>
        private void FormLibraryManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            Default.lastPositionFormLibraryManager = Location;
            Default.Save();
        }

        /// <summary>
        /// The equipment, connection type and Roxtec forms open without blocking, while the hose,
        /// hose type and purchase code forms open modally.
        /// </summary>
        private void btnEquipment_Click(object sender, EventArgs e)
        {
            FormEquipmentManagement frm = new FormEquipmentManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.Show();
        }

        private void btnEqConnType_Click(object sender, EventArgs e)
        {
            FormEquipmentConnectionTypeManagement frm = new FormEquipmentConnectionTypeManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.Show();
        }

        private void btnHose_Click(object sender, EventArgs e)
        {
            FormHoseManagement frm = new FormHoseManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.ShowDialog();
        }

        private void btnHoseType_Click(object sender, EventArgs e)
        {
            FormHoseTypeManagement frm = new FormHoseTypeManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.ShowDialog();
        }

        private void btnPurchaseCode_Click(object sender, EventArgs e)
        {
            FormPurchaseCodeManagement frm = new FormPurchaseCodeManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.ShowDialog();
        }

        private void btnRoxtec_Click(object sender, EventArgs e)
        {
            FormRoxtecManagement frm = new FormRoxtecManagement();
            frm.TopMost = true;
            frm.BringToFront();
            frm.Show();
        }
    }
}
