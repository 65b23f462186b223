using System;
using System.Collections.Generic;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using Rhino;
using Rhino.DocObjects;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormChannelSelection : Form
    {
        ObjRef[] crvRefs;
        /// <summary>
        /// These are static, so they are shared by every instance and remain readable after the
        /// form closes.
        /// </summary>
        internal static string layerName;
        internal static int layerIndex;
        internal static string material;
        internal static bool addClicked = false;

        /// <summary>
        /// The chosen channel as written to the curves' user strings. FormCableTraySelection and
        /// CmdMakeCableTray read and write these too, so they hold whatever dialog ran last.
        /// </summary>
        internal static string width;
        internal static string height;
        internal static string matId;
        internal static string type;
        internal static string subSystem;
        internal static string _isolation;

        /// <summary>
        /// Isolation thickness in whole millimetres, passed to makeTray as its int isolation.
        /// </summary>
        internal static int isolation;

        /// <summary>
        /// Numeric copies of the curve's stored values, used to look up its catalogue row.
        /// </summary>
        internal static int _width;
        internal static int _height;
        internal static int _matId;
        internal static double _dIsolation;

        // Library rows of this Type are the channels; cable trays share the table as "CableTray".
        const string channelType = "Channel";

        private ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// A layer index of -2 opens the form for editing: no layer is known, and the dialog never
        /// confirms itself.
        /// </summary>
        public FormChannelSelection(int _layerIndex, ObjRef[] _crvRefs)
        {
            InitializeComponent();

            // Create an instance of a ListView column sorter and assign it  
            // to the ListView control.
            lvwColumnSorter = new ListViewColumnSorter();
            this.lvChannel.ListViewItemSorter = lvwColumnSorter;

            this.crvRefs = _crvRefs;
            layerIndex = _layerIndex;

            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormChannelSelection_Load(object sender, EventArgs e)
        {
            // Reset on every load so the caller reads false if the form closes without a
            // selection.
            addClicked = false;
            loadCbs();
        }

        void loadCbs()
        {
            // Detach the handlers while the lists are bound and preselected, so the settings are
            // not overwritten before the fallback below reads them.
            cbWidth.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbHeight.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbIsolation.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged -= cbSystem_SelectedIndexChanged;

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Channel selChannel = null;

            try
            {
                using (pipingEntities contextDb = new pipingEntities())
                {
                    if (contextDb.Database.Connection.State == ConnectionState.Closed)
                    {
                        csMethods.Delay();
                        contextDb.Database.Connection.Open();
                    }
                    // ShowTo 1 marks catalogue rows shown to everyone. The other accepted value is
                    // this company's code, and the same pair is applied to every query here.
                    cbSystem.DataSource = contextDb.PipeSystem.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                    cbSystem.DisplayMember = "Name";
                    cbSystem.ValueMember = "ID";

                    // "Not Defined" sits at index 0 and is read by cb_SelectedIndexChanged as "no
                    // filter on this dimension".
                    List<Channel> libChannels = contextDb.Channel.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == channelType).ToList();

                    List<string> wids = new List<string>() { "Not Defined" };
                    wids.AddRange(libChannels.Select(r => r.Width.ToString()).Distinct());
                    cbWidth.DataSource = wids;

                    List<string> hgts = new List<string>() { "Not Defined" };
                    hgts.AddRange(libChannels.Select(r => r.Height.ToString()).Distinct());
                    cbHeight.DataSource = hgts;

                    List<string> isos = new List<string>() { "Not Defined" };
                    isos.AddRange(libChannels.Select(r => r.Isolation.ToString()).Distinct());
                    cbIsolation.DataSource = isos;

                    cbMaterial.DataSource = contextDb.HousingMaterial.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                    cbMaterial.DisplayMember = "Name";
                    cbMaterial.ValueMember = "ID";

                    // Only the first curve's user strings seed the preselection, so crvRefs must
                    // hold at least one reference.
                    RhinoObject crv = crvRefs[0].Object();
                    width = crv.Attributes.GetUserString("NPChannelWidth");
                    height = crv.Attributes.GetUserString("NPChannelHeight");
                    matId = crv.Attributes.GetUserString("NPChannelMatID");
                    type = channelType;
                    _isolation = crv.Attributes.GetUserString("NPChannelIsolation");
                    subSystem = crv.Attributes.GetUserString("NPSubsystem");

                    //Sizes
                    if (width != null)
                    {
                        _width = Convert.ToInt32(width);
                        _height = Convert.ToInt32(height);
                        _matId = Convert.ToInt32(matId);
                        _dIsolation = string.IsNullOrWhiteSpace(_isolation) ? 0 : Convert.ToDouble(_isolation);

                        selChannel = contextDb.Channel
                            .Where(r => r.Width == _width & r.Height == _height
                            & r.MaterialID == _matId & r.Type == channelType
                            & r.Isolation == _dIsolation & new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();
                    }
                }
            }
            catch (Exception)
            {
                csLogger.log("FAILED TO CONNECT TO DATABASE! PLEASE TRY AGAIN");
                this.Close();
                return;
            }

            // select last used selection in the beginning
            bool succ = false;

            if (selChannel != null)
            {
                succ = true;

                selectText(cbWidth, selChannel.Width.ToString());
                selectText(cbHeight, selChannel.Height.ToString());
                selectText(cbIsolation, selChannel.Isolation.ToString());

                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if (selChannel.MaterialID == ((HousingMaterial)cbMaterial.Items[i]).ID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }
            }

            // No stored channel matched, so restore the last values saved in Settings. There are
            // no channel keys in Settings, so the cable tray dialog's keys are shared.
            if (!succ)
            {
                //last used
                selectText(cbWidth, Properties.Settings.Default.cabletrayFormWidth);
                selectText(cbHeight, Properties.Settings.Default.cabletrayFormHeight);

                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if (((HousingMaterial)cbMaterial.Items[i]).ID == Properties.Settings.Default.cabletrayFormMatID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }
            }

            bool succ2 = false;

            // In edit mode (-2) the system is read from the first curve's own layer instead.
            int sysLayerIndex = layerIndex >= 0 ? layerIndex : crvRefs[0].Object().Attributes.LayerIndex;
            for (int i = 0; i < cbSystem.Items.Count; i++)
            {
                // This is a substring match on the layer's full path, and the first system in list
                // order wins.
                if (sysLayerIndex >= 0 && doc.Layers[sysLayerIndex].FullPath.Contains(((PipeSystem)cbSystem.Items[i]).Name))
                {
                    succ2 = true;
                    cbSystem.SelectedIndex = i;
                    break;
                }
            }

            // Fall back to the last system saved in Settings when the layer path names none.
            if (!succ2)
            {
                for (int i = 0; i < cbSystem.Items.Count; i++)
                {
                    if (Properties.Settings.Default.cabletrayFormSysID == ((PipeSystem)cbSystem.Items[i]).ID)
                    {
                        cbSystem.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Sub-systems depend on the system, so they are loaded once it is chosen; the curve's
            // stored sub-system is preselected when the list holds it.
            loadSubSystems();
            if (!string.IsNullOrEmpty(subSystem)) selectText(cbSubSystem, subSystem);

            cbWidth.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbHeight.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbIsolation.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged += cbSystem_SelectedIndexChanged;
            // Handlers were detached during loading, so run the filter once by hand to fill
            // lvChannel from the final combo state.
            cb_SelectedIndexChanged(null, null);

            // When both the curve's stored channel and the layer's system were recognised, the
            // dialog confirms itself by selecting the first row and clicking Select. In edit mode
            // the user always chooses.
            if (succ & succ2 & layerIndex != -2 & lvChannel.Items.Count > 0)
            {
                this.lvChannel.Items[0].Selected = true;
                this.lvChannel.Select();
                this.btnSelect.PerformClick();
            }
        }

        /// <summary>
        /// Selects the first entry whose text equals text; leaves the selection as it is when none
        /// does.
        /// </summary>
        static void selectText(ComboBox cb, string text)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.GetItemText(cb.Items[i]) == text)
                {
                    cb.SelectedIndex = i;
                    break;
                }
            }
        }

        void loadSubSystems()
        {
            // "None" with ID -1 leads the list, so a sub-system is optional.
            List<PipeSubSystem> subs = new List<PipeSubSystem>() { new PipeSubSystem() { ID = -1, Name = "None" } };
            if (cbSystem.SelectedValue != null)
            {
                try { subs.AddRange(repoPipeSubSystem.getRecords(Convert.ToInt32(cbSystem.SelectedValue), false)); }
                catch (Exception) { }
            }
            cbSubSystem.DataSource = subs;
            cbSubSystem.DisplayMember = "Name";
            cbSubSystem.ValueMember = "ID";
        }

        void cbSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadSubSystems();
            cb_SelectedIndexChanged(sender, e);
        }

        void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save Formatting to Settings
            saveSettings();

            using (pipingEntities db = new pipingEntities())
            {
                string width = cbWidth.Text;
                string height = cbHeight.Text;
                string iso = cbIsolation.Text;
                int matId = Convert.ToInt32(cbMaterial.SelectedValue);
                string type = channelType;

                System.Linq.Expressions.Expression<Func<Channel, bool>> wf, hf, mf, tf, isf;

                // A wildcard predicate keeps the AndAlso chain uniform instead of branching on
                // which filters apply.
                if (width == "Not Defined") { wf = r => true; }
                else
                {
                    int widthInt = Convert.ToInt32(width);
                    wf = r => r.Width == widthInt;
                }

                if (height == "Not Defined") { hf = r => true; }
                else
                {
                    int heightInt = Convert.ToInt32(height);
                    hf = r => r.Height == heightInt;
                }

                if (iso == "Not Defined") { isf = r => true; }
                else
                {
                    double isoDbl = Convert.ToDouble(iso);
                    isf = r => r.Isolation == isoDbl;
                }

                mf = r => r.MaterialID == matId;
                tf = r => r.Type == type;
                System.Linq.Expressions.Expression<Func<Channel, bool>> sf = r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

                // This checks the displayed text, so a material entry named "Not Defined" drops
                // the material filter.
                if (cbMaterial.Text == "Not Defined") mf = r => true;

                var filt = csFilter.AndAlso(csFilter.AndAlso(csFilter.AndAlso(csFilter.AndAlso(wf, hf), mf), tf), sf);
                filt = csFilter.AndAlso(filt, isf);

                List<Channel> channels = db.Channel.Where(filt).ToList();

                lvChannel.Items.Clear();
                foreach (Channel item in channels)
                {
                    string pipName = "";
                    switch (item.HousingMaterial.Name)
                    {
                        case "Stainless Steel":
                            pipName = "SS";
                            break;
                        case "Steel":
                            pipName = "ST";
                            break;
                        case "Aluminium":
                            pipName = "ALU";
                            break;
                        default:
                            break;
                    }

                    // For width 200, height 40 and Steel this gives "CHANNEL_200x40_ST". The size
                    // must stay the second "_" part: makeTray and the elbow code read it there, and
                    // "CHANNEL" in the layer name marks a channel for RebuildPipe.
                    string name = "CHANNEL_" + item.Width + "x" + item.Height + "_" + pipName;

                    // Any nonzero Isolation produces, for example, "CHANNEL_200x40_ISOLATED_ST".
                    if (item.Isolation != 0)
                        name = "CHANNEL_" + item.Width + "x" + item.Height + "_ISOLATED_" + pipName;

                    // btnSelect_Click reads sub-items by position: 0 is the name, 1 the width, 2
                    // the height, 3 the material name, 4 the isolation.
                    lvChannel.Items.Add(new ListViewItem(new string[] { name, item.Width.ToString(), item.Height.ToString(), item.HousingMaterial.Name, item.Isolation.ToString(), item.ID.ToString() }));
                }
            }
        }

        void saveSettings()
        {
            Properties.Settings.Default.cabletrayFormWidth = cbWidth.Text;
            Properties.Settings.Default.cabletrayFormHeight = cbHeight.Text;
            Properties.Settings.Default.cabletrayFormMatID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.cabletrayFormSysID = Convert.ToInt32(cbSystem.SelectedValue);
            Properties.Settings.Default.Save();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvChannel.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a channel first!");
                return;
            }

            ListViewItem item = lvChannel.SelectedItems[0];

            width = item.SubItems[1].Text;
            height = item.SubItems[2].Text;
            // The catalogue value is a double, but makeTray and the user string readers take whole
            // millimetres.
            isolation = Convert.ToInt32(Convert.ToDouble(item.SubItems[4].Text));
            _isolation = isolation.ToString();
            subSystem = Convert.ToInt32(cbSubSystem.SelectedValue) == -1 ? "" : cbSubSystem.Text;

            // get material
            material = item.SubItems[3].Text;
            int _matIdSel = -1;
            for (int i = 0; i < cbMaterial.Items.Count; i++)
            {
                if (((HousingMaterial)cbMaterial.Items[i]).Name == material) _matIdSel = ((HousingMaterial)cbMaterial.Items[i]).ID;
            }
            matId = _matIdSel.ToString();
            type = channelType;

            // save form settings
            saveSettings();

            // create/assign channel
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // Assign layer
            string chLayerName = item.SubItems[0].Text;
            // If the curves' current layer is already a channel layer, its name is kept so they
            // stay on it instead of moving to the catalogue-derived name.
            if (layerIndex >= 0 && doc.Layers[layerIndex].Name.Contains("CHANNEL"))
                chLayerName = doc.Layers[layerIndex].Name;

            // -2 is passed as the not-found value. A missing channel layer is made under
            // "PIPING MODEL::system", which csLayerHandler creates when needed, in the system's
            // colour.
            int subLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text + @"::" + chLayerName, -2);
            if (subLIndex == -2)
            {
                Layer sysLayer = csLayerHandler.getSystemLayer(cbSystem.Text);
                subLIndex = csMethods.addChildLayer(chLayerName, sysLayer.Index, sysLayer.Color);
            }

            layerName = chLayerName;
            layerIndex = subLIndex;

            foreach (ObjRef objRef in crvRefs)
            {
                RhinoObject crv = objRef.Object();
                crv.Attributes.SetUserString("NPChannelWidth", width);
                crv.Attributes.SetUserString("NPChannelHeight", height);
                crv.Attributes.SetUserString("NPChannelMatID", matId);
                crv.Attributes.SetUserString("NPChannelType", type);
                crv.Attributes.SetUserString("NPChannelIsolation", _isolation);
                crv.Attributes.SetUserString("NPSubsystem", subSystem);

                crv.Attributes.LayerIndex = layerIndex;
                // Attribute and layer edits on the object reach the document only through
                // CommitChanges.
                crv.CommitChanges();
            }

            addClicked = true;
            this.Close();
        }

        /// <summary>
        /// A double-click uses the same path as the Select button, including its empty-selection
        /// check.
        /// </summary>
        private void lvChannel_DoubleClick(object sender, EventArgs e)
        {
            btnSelect.PerformClick();
        }

        private void lvChannel_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Get the new sorting column.
            ListView myListView = (ListView)sender;

            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                    myListView.Sorting = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    myListView.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
                myListView.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            myListView.Sort();
        }
    }
}
