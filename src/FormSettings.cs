/*
 * Shows and edits the plug-in's user settings, and writes each change to the settings store as
 * soon as a control changes, with no separate save step. On load it fills every control from
 * `Settings.Default`, `AutoRouteSettings.Default` and the database. Handlers are detached while
 * controls are filled, so this loading does not write values straight back. System colours are
 * kept as "<key>_<ColorName>" strings in `Settings.Default.PipeSystemColors`, and chamfer systems
 * are kept as `ChamferSystem` database rows for the current company. Changes to chamfer systems
 * clear `csCacheHandler.chamfersRead`, so the cached chamfer data is read again next time.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormSettings : Form
    {
        public FormSettings()
        {
            InitializeComponent();
            // Setting `StartPosition` to Manual overrides the designer's CenterScreen. Without it
            // the saved location below would be ignored. `FormSettings_FormClosing` stores the
            // location that is restored here.
            Icon = Properties.Resources.valvivellcon;
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.lastPositionFormSettings;
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            // The license label is filled only when remaining days are known. Otherwise it keeps
            // the empty text the designer gave it.
            if (!String.IsNullOrWhiteSpace(GarvaVanPlugIn.remainingDays))
            {
                // A license type of exactly "PCLicense" picks the PC-based wording. Any other
                // value, including null, picks the floating-license wording.
                lblLicenseInfo.Text = GarvaVanPlugIn.licenseType == "PCLicense" ? 
                    "PC-based license remaining days: " + GarvaVanPlugIn.remainingDays : 
                    "Floating license remaining days(Gets Renewed In 2-3 Weeks): " + GarvaVanPlugIn.remainingDays;               
            }

            lblVersion.Text = GeneralSettings.Default.newFixedVersion;
            lblLANDbPath.Text = Settings.Default.LANDbPath;
            loadCheckboxes();
            loadTextboxes();
            // `loadColors` must run before `loadSystems`. `loadSystems` ends by calling
            // `cbSystem_SelectedIndexChanged`, which selects a colour by searching
            // `cbColor.Items`, so an empty list would leave no colour selected.
            loadColors();
            loadSystems();
            // The context menu needs its Delete item before the list it serves is filled.
            chamferListCMSAdd();
            updateChamferSysList();
        }

        /// <summary>
        /// Fills the two insulation boxes and the safe-area distance box from settings. Handlers
        /// are removed first, because assigning Text raises TextChanged, which would parse the
        /// value and save settings again.
        /// </summary>
        private void loadTextboxes()
        {
            tbHotIns.TextChanged -= new System.EventHandler(this.tbHotIns_TextChanged);
            tbChilledIns.TextChanged -= new System.EventHandler(this.tbChilledIns_TextChanged);
            tbSafeAreaPipeDist.TextChanged -= new System.EventHandler(this.tbSafeAreaPipeDist_TextChanged);

            // Invariant culture matches the invariant parse in `tbHotIns_TextChanged` and
            // `tbChilledIns_TextChanged`, so a saved value reads back the same way under any
            // regional format.
            tbHotIns.Text = Settings.Default.hotInsulationValue.ToString(CultureInfo.InvariantCulture);
            tbChilledIns.Text = Settings.Default.chilledInsulationValue.ToString(CultureInfo.InvariantCulture);
            tbSafeAreaPipeDist.Text = AutoRouteSettings.Default.safeAreaPipeDistance.ToStr();

            tbHotIns.TextChanged += new System.EventHandler(this.tbHotIns_TextChanged);
            tbChilledIns.TextChanged += new System.EventHandler(this.tbChilledIns_TextChanged);
            tbSafeAreaPipeDist.TextChanged += new System.EventHandler(this.tbSafeAreaPipeDist_TextChanged);
        }

        /// <summary>
        /// Builds the one-item context menu attached to `lvChamferSystems`. Clearing the items
        /// first keeps a second call from adding a duplicate Delete entry.
        /// </summary>
        private void chamferListCMSAdd()
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Name = "Delete";
            item.Text = "Delete";
            item.Click += new EventHandler(contextMenuStrip_deleteItemClick);
           
            contextMenuStrip.Items.Clear();
            contextMenuStrip.Items.Add(item);
        }

        /// <summary>
        /// Deletes the selected chamfer system row from the database, then rebuilds the list. With
        /// nothing selected it returns before touching the cache flag or the database.
        /// </summary>
        private void contextMenuStrip_deleteItemClick(object sender, EventArgs e)
        {
            if (lvChamferSystems.SelectedItems.Count == 0) return;
            // Clearing this flag makes the chamfer cache reload, so the removed system stops being
            // used.
            csCacheHandler.chamfersRead = false;         
            // The second sub-item is the hidden "ColID" column, which is 0 px wide. It holds the
            // `ChamferSystem` record ID written by `updateChamferSysList`, not the pipe system ID.
            int recID = Convert.ToInt32(lvChamferSystems.SelectedItems[0].SubItems[1].Text);
            using (var context = new pipingEntities())
            {
                context.ChamferSystem.Remove(context.ChamferSystem.Where(r => r.ID == recID).FirstOrDefault());
                context.SaveChanges();
                csLogger.msgBox("System removed from chamfer systems");
            }
            updateChamferSysList();
        }
       
        /// <summary>
        /// Copies every boolean setting into its checkbox. All CheckedChanged handlers are removed
        /// first and added back afterwards, so setting Checked here does not call
        /// `Settings.Default.Save` once per box.
        /// </summary>
        private void loadCheckboxes()
        {
            cbAutoBuildCrvs.CheckedChanged -= new System.EventHandler(this.cbAutoBuildCrvs_CheckedChanged);
            cbAlignChannels.CheckedChanged -= new System.EventHandler(this.cbAlignChannels_CheckedChanged);
            cbMoveAllSamePlaneSegs.CheckedChanged -= new System.EventHandler(this.cbMoveAllSamePlaneSegs_CheckedChanged);
            cbCategorizeWldElbows.CheckedChanged -= new System.EventHandler(this.cbCategorizeWldElbows_CheckedChanged);
            cbOnly90HTrayElbowsAtBOM.CheckedChanged -= new System.EventHandler(this.cbOnly90HTrayElbowsAtBOM_CheckedChanged);
            cbAutoFixShortSegment.CheckedChanged -= new System.EventHandler(this.cbAutoFixShortSegment_CheckedChanged);
            cbAddFittingNamesToBOM.CheckedChanged -= new System.EventHandler(this.cbAddFittingNamesToBOM_CheckedChanged);

            // All nine BOM column boxes share `cbBOMColumn_CheckedChanged`, so each box is
            // detached from that same handler.
            cbBOMType.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMMaterial.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMDimension.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMDiaThk.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMLength.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMQuantity.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMStandard.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMPressure.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMPurchaseCode.CheckedChanged -= new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbCategorizeBOMwrtSystems.CheckedChanged -= new System.EventHandler(this.cbCategorizeBOMwrtSystems_CheckedChanged);

            cbAutoBuildCrvs.Checked = Settings.Default.autoBuildPipeCurves;
            cbAlignChannels.Checked = Settings.Default.alignTrays;
            cbMoveAllSamePlaneSegs.Checked = Settings.Default.moveAllSamePlaneSegs;
            cbCategorizeWldElbows.Checked = Settings.Default.categorizeWldElbowsAtBOM;
            cbOnly90HTrayElbowsAtBOM.Checked = Settings.Default.only90HTrayElbowsAtBOM;
            cbAutoFixShortSegment.Checked = Settings.Default.autoFixShortSegmentCase;
            cbAddFittingNamesToBOM.Checked = Settings.Default.addFittingNamesToBOM;

            cbBOMType.Checked = Settings.Default.addBOMColumnType;
            cbBOMMaterial.Checked = Settings.Default.addBOMColumnMaterial;
            cbBOMDimension.Checked = Settings.Default.addBOMColumnDimension;
            cbBOMDiaThk.Checked = Settings.Default.addBOMColumnDiaThk;
            cbBOMLength.Checked = Settings.Default.addBOMColumnLength;
            cbBOMQuantity.Checked = Settings.Default.addBOMColumnQuantity;
            cbBOMStandard.Checked = Settings.Default.addBOMColumnStandard;
            cbBOMPressure.Checked = Settings.Default.addBOMColumnPressure;
            cbBOMPurchaseCode.Checked = Settings.Default.addBOMColumnPurchaseCode;
            cbCategorizeBOMwrtSystems.Checked = Settings.Default.CategorizeBOMwrtSystems;

            cbBOMType.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMMaterial.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMDimension.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMDiaThk.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMLength.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMQuantity.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMStandard.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMPressure.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            cbBOMPurchaseCode.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);

            cbAutoBuildCrvs.CheckedChanged += new System.EventHandler(this.cbAutoBuildCrvs_CheckedChanged);
            cbAlignChannels.CheckedChanged += new System.EventHandler(this.cbAlignChannels_CheckedChanged);
            cbMoveAllSamePlaneSegs.CheckedChanged += new System.EventHandler(this.cbMoveAllSamePlaneSegs_CheckedChanged);
            cbCategorizeWldElbows.CheckedChanged += new System.EventHandler(this.cbCategorizeWldElbows_CheckedChanged);
            cbOnly90HTrayElbowsAtBOM.CheckedChanged += new System.EventHandler(this.cbOnly90HTrayElbowsAtBOM_CheckedChanged);
            cbAutoFixShortSegment.CheckedChanged += new System.EventHandler(this.cbAutoFixShortSegment_CheckedChanged);
            cbAddFittingNamesToBOM.CheckedChanged += new System.EventHandler(this.cbAddFittingNamesToBOM_CheckedChanged);
            cbCategorizeBOMwrtSystems.CheckedChanged += new System.EventHandler(this.cbCategorizeBOMwrtSystems_CheckedChanged);
        }

        /// <summary>
        /// Binds the pipe systems to two combo boxes and then shows the first system's sub-systems
        /// and colour. When no company code is set (-1), it returns early and both combos stay
        /// empty.
        /// </summary>
        private void loadSystems()
        {
            if (csDbConfig.companyCodeID == -1) return;
            cbSystem.SelectedIndexChanged -= new System.EventHandler(this.cbSystem_SelectedIndexChanged);

            var list = repoPipeSystem.getRecs();
            // Each combo gets its own list instance. Two combos bound to the same list object
            // share one currency manager in WinForms, so choosing a system in one would also move
            // the other.
            List<PipeSystem> list2 = new List<PipeSystem>(list);

            // The handler is detached while binding, because assigning DataSource can change the
            // selection and fire it before DisplayMember and ValueMember are set.
            cbSystem.DataSource = list;
            cbSystem.DisplayMember = "Name";
            cbSystem.ValueMember = "ID";

            cbChamferSystem.DataSource = list2;
            cbChamferSystem.DisplayMember = "Name";
            cbChamferSystem.ValueMember = "ID";

            cbSystem.SelectedIndexChanged += new System.EventHandler(this.cbSystem_SelectedIndexChanged);
            // The handler is reattached before the index is set. It is also called directly,
            // because setting SelectedIndex to a value it already holds raises no event. This way
            // the sub-system and colour rows are filled on load whenever a system exists.
            if (list2.Count == 0) return;
            cbSystem.SelectedIndex = 0;
            cbSystem_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Lists every colour name `System.Drawing.Color` exposes as a public static property, such
        /// as "Red" or "Transparent". The list holds only names, and `cbColor_DrawItem` and the
        /// colour lookups turn them back into colours by name.
        /// </summary>
        private void loadColors()
        {
            ArrayList arrList = new ArrayList();
            Type type = typeof(System.Drawing.Color);

            System.Reflection.PropertyInfo[] arrInfo = type.GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            foreach (System.Reflection.PropertyInfo info in arrInfo)
            {
                cbColor.Items.Add(info.Name);
            }
        }

        /// <summary>
        /// Owner-draws each colour item, because `cbColor` uses DrawMode OwnerDrawFixed. The item's
        /// name is drawn in black at the left, and a swatch of that colour starts 110 px in and is
        /// inset 5 px top and bottom.
        /// </summary>
        private void cbColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;

            Rectangle rect = e.Bounds;
            if (e.Index >= 0)
            {
                string n = ((ComboBox)sender).Items[e.Index].ToString();
                Font f = new Font("Arial", 9, FontStyle.Regular);
                // `Color.FromName` works here because every item is an exact property name taken
                // from `loadColors`.
                Color c = Color.FromName(n);
                Brush b = new SolidBrush(c);
                g.DrawString(n, f, Brushes.Black, rect.X, rect.Top);
                g.FillRectangle(b, rect.X + 110, rect.Y + 5, rect.Width - 10, rect.Height - 10);
            }
        }

        /// <summary>
        /// Updates the sub-system row and the colour selection for the newly chosen system.
        /// `loadSystems` also calls it directly with null arguments, so it must not depend on
        /// sender or e.
        /// </summary>
        private void cbSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // `SelectedValue` is the bound system's ID because `ValueMember` is "ID". The cast to
            // int assumes a system is selected.
            int sysID = (int)cbSystem.SelectedValue;
            var subSystems = repoPipeSubSystem.getRecords(sysID, false);

            if (subSystems.Count == 0)
            {
                // `lblColor` at Y 85 is its designer position, with the sub-system row visible.
                // The row is hidden and the colour row moved up only from that state, so selecting
                // another system with no sub-systems does not move the controls a second time.
                if (lblColor.Location.Y == 85)
                {
                    lblSubSystem.Visible = false;
                    cbSubSystem.Visible = false;
                    int moveAmount = 27; // 85 - 58
                    lblColor.Location = new Point(lblColor.Location.X, lblColor.Location.Y - moveAmount);
                    cbColor.Location = new Point(cbColor.Location.X, cbColor.Location.Y - moveAmount);
                    btnSetColor.Location = new Point(btnSetColor.Location.X, btnSetColor.Location.Y - moveAmount);
                }
            }
            else
            {
                // A "None" entry with ID -1 is placed first, so the user can choose the plain
                // system colour. `btnSetColor_Click` and `cbSubSystem_SelectedIndexChanged` treat
                // the text "None" as no sub-system.
                var ensubSystems = new List<PipeSubSystem>() { new PipeSubSystem() { ID = -1, Name = "None"} };
                ensubSystems.AddRange(subSystems);

                cbSubSystem.DataSource = ensubSystems;
                cbSubSystem.DisplayMember = "Name";
                cbSubSystem.ValueMember = "ID";

                // The mirror check: the colour row moves back down only when it is currently
                // raised. This keeps Y at exactly 85 or 58.
                if (lblColor.Location.Y != 85)
                {
                    lblSubSystem.Visible = true;
                    cbSubSystem.Visible = true;
                    int moveAmount = 27; // 85 - 58
                    lblColor.Location = new Point(lblColor.Location.X, lblColor.Location.Y + moveAmount);
                    cbColor.Location = new Point(cbColor.Location.X, cbColor.Location.Y + moveAmount);
                    btnSetColor.Location = new Point(btnSetColor.Location.X, btnSetColor.Location.Y + moveAmount);
                }
            }
   
            // This lookup uses the system name alone, even when a sub-system row is shown, so it
            // reflects the colour saved with "None" or with no sub-system.
            string sysName = cbSystem.Text.Replace(" ", "");
            bool foundColor = false;

            // Each entry has the form "<SystemNameWithoutSpaces>_<ColorName>", for example "Hot
            // Water" set to Red is stored as "HotWater_Red". The first entry with that key wins.
            foreach (string s in Settings.Default.PipeSystemColors)
                if (s.StartsWith(sysName + "_"))
                {
                    // Takes the text after the first underscore as the colour name. If that name
                    // is not in `cbColor.Items`, `foundColor` stays false and Black is chosen
                    // below.
                    var color = s.Split("_".ToArray())[1];
                    for (int i = 0; i < cbColor.Items.Count; i++)
                    {
                        if (cbColor.Items[i].ToString() == color)
                        {
                            cbColor.SelectedIndex = i;
                            foundColor = true;
                            break;
                        }
                    }
                    // Only the first entry with a matching key is checked, even when its colour
                    // was not found.
                    break;
                }

            // Black is the fallback for a system with no saved colour or an unknown colour name.
            if (!foundColor)
            {
                for (int i = 0; i < cbColor.Items.Count; i++)
                {
                    if (cbColor.Items[i].ToString() == "Black")
                    {
                        cbColor.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the chosen colour for the current system, or for system plus sub-system, in
        /// `PipeSystemColors`. For example, with system "Hot Water", sub-system "Supply" and Blue
        /// chosen, the key is "HotWaterSupply", stored as "HotWaterSupply_Blue".
        /// </summary>
        private void btnSetColor_Click(object sender, EventArgs e)
        {
            string sysName = cbSystem.Text.Replace(" ", "");
            // With the sub-system row hidden, or "None" chosen, the key is the system name with
            // its spaces removed.
            if (cbSubSystem.Visible) sysName = cbSystem.Text.Replace(" ", "") + (cbSubSystem.Text == "None" ? "" : cbSubSystem.Text.Replace(" ", ""));

            var colors = Settings.Default.PipeSystemColors;
            bool foundC = false;

            for (int i = 0; i < colors.Count; i++)
                if (colors[i].StartsWith(sysName + "_"))
                {
                    // An existing entry keeps its text before the first underscore and gets the
                    // new colour. "HotWater_Red" becomes "HotWater_Blue", and only the first match
                    // changes.
                    colors[i] = colors[i].Split("_".ToArray())[0] + "_" + cbColor.Text;
                    foundC = true;
                    break;
                }

            if (!foundC)
            {
                colors.Add(sysName + "_" + cbColor.Text);
            }

            // The collection is assigned back before Save so the edited list is written to the
            // settings store.
            Settings.Default.PipeSystemColors = colors;
            Settings.Default.Save();
            csLogger.msgBox("Color changed!");
        }

        /// <summary>
        /// Adds the selected pipe system as a chamfer system for the current company, unless a row
        /// for that company and system already exists. In that case it only shows a message.
        /// </summary>
        private void btnAddChamferSys_Click(object sender, EventArgs e)
        {
            // The cache flag is cleared before validation, so it is reset even when no row is then
            // added.
            csCacheHandler.chamfersRead = false;
            if (cbChamferSystem.Text == "")
            {
                csLogger.msgBox("Please select a system!");
            }
            else
            {
                using (var context = new pipingEntities())
                {
                    int sysID = Convert.ToInt32(cbChamferSystem.SelectedValue);
                    // The duplicate check is limited to the current company. The same system can
                    // therefore have one row per company.
                    var chamferSys = context.ChamferSystem.Where(r => r.CompanyID == csDbConfig.companyCodeID & r.SystemID == sysID).FirstOrDefault();
                    if (chamferSys != null)
                    {
                        csLogger.msgBox("Selected system is already added to chamfer systems");
                        return;
                    }
                    else
                    {
                        context.ChamferSystem.Add(new ChamferSystem() { CompanyID = csDbConfig.companyCodeID, SystemID = sysID });
                        context.SaveChanges();
                        csLogger.msgBox("System added to chamfer systems!");
                    }
                }
                // The list is rebuilt only after a successful add. The early return for a
                // duplicate skips it, which is harmless because nothing changed.
                updateChamferSysList();
            }
        }

        /// <summary>
        /// Rebuilds `lvChamferSystems` from the database with one row per chamfer system of the
        /// current company. Each row holds the system name and a hidden record ID, which
        /// `contextMenuStrip_deleteItemClick` reads. With no company code (-1), the list is left as
        /// it was.
        /// </summary>
        private void updateChamferSysList()
        {
            if (csDbConfig.companyCodeID == -1) return;
            lvChamferSystems.Items.Clear();

            using (var context = new pipingEntities())
            {
                foreach (var chamfer in context.ChamferSystem.Where(r => r.CompanyID == csDbConfig.companyCodeID).ToList())
                {
                    // The `PipeSystem` navigation property is read inside the using block, while
                    // the context that loaded the chamfer rows is still open.
                    lvChamferSystems.Items.Add(new ListViewItem(new string[] { chamfer.PipeSystem.Name, chamfer.ID.ToString() }));
                }
            }

        }

        /// <summary>
        /// Clears both the shared data cache and the one held by `CmdMakePipe`, so later reads go
        /// back to their sources.
        /// </summary>
        private void btnResetCache_Click(object sender, EventArgs e)
        {
            csData.cacheHandler.ClearCache();
            CmdMakePipe.ClearCache();
            csLogger.msgBox("Caches cleared!");
        }

        /// <summary>
        /// This handler and the similar checkbox handlers below copy one Checked value into its
        /// matching setting and save at once. The form has no OK button, so closing it keeps every
        /// change already made.
        /// </summary>
        private void cbAutoBuildCrvs_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.autoBuildPipeCurves = cbAutoBuildCrvs.Checked;
            Settings.Default.Save();
        }

        private void cbAlignChannels_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.alignTrays = cbAlignChannels.Checked;
            Settings.Default.Save();
        }

        private void cbMoveAllSamePlaneSegs_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.moveAllSamePlaneSegs = cbMoveAllSamePlaneSegs.Checked;
            Settings.Default.Save();
        }

        private void cbCategorizeWldElbows_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.categorizeWldElbowsAtBOM = cbCategorizeWldElbows.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// Stores the window position that the constructor restores next time the form opens.
        /// `repoCompany.getCompanyCode` is called first, on every close.
        /// </summary>
        private void FormSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            repoCompany.getCompanyCode();
            Settings.Default.lastPositionFormSettings = Location;
            Settings.Default.Save();
        }

        /// <summary>
        /// Lets the user pick the folder for the shared LAN database, stores a normalised path,
        /// shows it, and then calls `csDbConfig.createLANDatabase`. A cancelled dialog or an empty
        /// selection changes nothing.
        /// </summary>
        private void btnLANDbPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                DialogResult result = fbd.ShowDialog();

                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                {
                    // Paths on a drive letter are stored exactly as chosen. Any other path is
                    // normalised as a network share.
                    if (fbd.SelectedPath.Length > 1 && fbd.SelectedPath[1] == ':')
                    {
                        Settings.Default.LANDbPath = fbd.SelectedPath;
                        Settings.Default.Save();
                    }
                    else
                    {
                        // A leading "\\" is stripped first, then added back below with every
                        // backslash turned into "/". For example, \\srv\share\db becomes
                        // srv\share\db, then //srv/share/db.
                        if (fbd.SelectedPath.StartsWith(@"\\")) Settings.Default.LANDbPath = fbd.SelectedPath.Substring(2);
                        else Settings.Default.LANDbPath = fbd.SelectedPath;
                        // The conversion to a "//" form runs only when the remaining path does not
                        // start with a backslash. A remainder that still begins with one is saved
                        // as it is.
                        if (!Settings.Default.LANDbPath.StartsWith(@"\")) Settings.Default.LANDbPath = (@"\\" + Settings.Default.LANDbPath).Replace("\\", "/");

                        Settings.Default.Save();
                    }
                    lblLANDbPath.Text = Settings.Default.LANDbPath;
                    // `createLANDatabase` runs only after the new path has been saved and shown,
                    // so it sees the newly chosen path.
                    csDbConfig.createLANDatabase();
                }
            }
        }

        private void cbOnly90HTrayElbowsAtBOM_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.only90HTrayElbowsAtBOM = cbOnly90HTrayElbowsAtBOM.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// One handler serves all nine BOM column checkboxes and picks the setting by the control's
        /// Name. The cases must match the names the designer assigns. A renamed box would match no
        /// case, and its state would not be saved.
        /// </summary>
        private void cbBOMColumn_CheckedChanged(object sender, EventArgs e)
        {
            var s = (sender as CheckBox).Name;
            switch (s)
            {
                case "cbBOMType":
                    Settings.Default.addBOMColumnType = cbBOMType.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMMaterial":
                    Settings.Default.addBOMColumnMaterial = cbBOMMaterial.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMDimension":
                    Settings.Default.addBOMColumnDimension = cbBOMDimension.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMDiaThk":
                    Settings.Default.addBOMColumnDiaThk = cbBOMDiaThk.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMLength":
                    Settings.Default.addBOMColumnLength = cbBOMLength.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMQuantity":
                    Settings.Default.addBOMColumnQuantity = cbBOMQuantity.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMStandard":
                    Settings.Default.addBOMColumnStandard = cbBOMStandard.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMPressure":
                    Settings.Default.addBOMColumnPressure = cbBOMPressure.Checked;
                    Settings.Default.Save();
                    break;
                case "cbBOMPurchaseCode":
                    Settings.Default.addBOMColumnPurchaseCode = cbBOMPurchaseCode.Checked;
                    Settings.Default.Save();
                    break;
            }
        }

        private void cbAutoFixShortSegment_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.autoFixShortSegmentCase = cbAutoFixShortSegment.Checked;
            Settings.Default.Save();
        }

        private void cbAddFittingNamesToBOM_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.addFittingNamesToBOM = cbAddFittingNamesToBOM.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// Saves the hot insulation value whenever the text parses as a whole number. Text such as
        /// "", "12.5" or "abc" throws inside `Convert.ToInt32`; the throw is caught, so the last
        /// valid value stays saved. Typing "50" saves 5 and then 50.
        /// </summary>
        private void tbHotIns_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int insValue = Convert.ToInt32(tbHotIns.Text, CultureInfo.InvariantCulture);
                Settings.Default.hotInsulationValue = insValue;
                Settings.Default.Save();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same rule as the hot insulation box: only whole-number text reaches
        /// `chilledInsulationValue`, and anything that fails to convert leaves the stored value
        /// unchanged.
        /// </summary>
        private void tbChilledIns_TextChanged(object sender, EventArgs e)
        {
            try
            {
                int insValue = Convert.ToInt32(tbChilledIns.Text, CultureInfo.InvariantCulture);
                Settings.Default.chilledInsulationValue = insValue;
                Settings.Default.Save();
            }
            catch (Exception) { }
        }

        private void cbCategorizeBOMwrtSystems_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Default.CategorizeBOMwrtSystems = cbCategorizeBOMwrtSystems.Checked;
            Settings.Default.Save();
        }

        /// <summary>
        /// Selects the colour saved for the system and sub-system pair. With "None" the key is the
        /// system name alone, the same key that `btnSetColor_Click` writes in that case. If there
        /// is no match, Black is selected.
        /// </summary>
        private void cbSubSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sysName = cbSystem.Text.Replace(" ", "") + (cbSubSystem.Text == "None" ? "" : cbSubSystem.Text.Replace(" ", ""));
            bool foundColor = false;

            foreach (string s in Settings.Default.PipeSystemColors)
                if (s.StartsWith(sysName + "_"))
                {
                    var color = s.Split("_".ToArray())[1];                   
                    for (int i = 0; i < cbColor.Items.Count; i++)
                    {
                        if (cbColor.Items[i].ToString() == color)
                        {
                            cbColor.SelectedIndex = i;
                            foundColor = true;
                            break;
                        }
                    }
                    break;
                }

            if (!foundColor)
            {
                for (int i = 0; i < cbColor.Items.Count; i++)
                {
                    if (cbColor.Items[i].ToString() == "Black")
                    {
                        cbColor.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        private void tbSafeAreaPipeDist_TextChanged(object sender, EventArgs e)
        {
            try
            {
                AutoRouteSettings.Default.safeAreaPipeDistance = tbSafeAreaPipeDist.Text.ToDouble();
                AutoRouteSettings.Default.Save();
            }
            catch (Exception) { }
        }
    }
}
