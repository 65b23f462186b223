/*
 * Shows a dialog for picking a cable tray channel from the piping database and assigns that
 * channel to the Rhino curves passed in. On load it fills the system, width, height and material
 * combo boxes. It then preselects values from the first curve's stored channel, or from the last
 * saved settings if there is none, and picks the system whose name appears in the given layer's
 * path. Each combo change saves the choices to settings and requeries the matching channels into
 * the list. Select writes the chosen channel's data to each curve and moves the curves onto a
 * PIPING MODEL::system::channel layer. It leaves the outcome in this form's static fields and in
 * FormChannelSelection's static fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GarvaVan.Logic.Handlers;
using Rhino;
using Rhino.DocObjects;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormCableTraySelection : Form
    {
        /// <summary>
        /// Curves that receive the chosen channel; the first one supplies the preselection on load.
        /// </summary>
        ObjRef[] crvRefs;
        /// <summary>
        /// Set by Select to the name of the channel sublayer the curves were moved to; being
        /// static, it can still be read after the form closes.
        /// </summary>
        internal static string layerName;
        /// <summary>
        /// Holds the caller's layer index from the constructor, where a negative value skips the
        /// layer-based lookups. Select overwrites it with the index of the PIPING
        /// MODEL::system::channel layer.
        /// </summary>
        internal static int layerIndex;
        /// <summary>
        /// Material name of the selected list row, set by Select.
        /// </summary>
        internal static string material;
        /// <summary>
        /// Reset on load and set true only when Select completes, so after the dialog closes it
        /// tells whether a channel was actually assigned.
        /// </summary>
        internal static bool addClicked = false;

        /// <summary>
        /// Comparer used by the list view; lvChannel_ColumnClick changes its column and order.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;

        public FormCableTraySelection(int _layerIndex, ObjRef[] _crvRefs)
        {
            InitializeComponent();

            // Create an instance of a ListView column sorter and assign it  
            // to the ListView control.
            lvwColumnSorter = new ListViewColumnSorter();
            this.lvChannel.ListViewItemSorter = lvwColumnSorter;

            this.crvRefs = _crvRefs;
            // layerIndex is static, so it must be set here before Load reads it in loadCbs.
            layerIndex = _layerIndex;
            
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void FormCableTraySelection_Load(object sender, EventArgs e)
        {
            // Reset on each load because the static flag keeps its value from any earlier dialog.
            addClicked = false;
            loadCbs();
        }

        void loadCbs()
        {
            // Handlers are detached while data sources and preselections are set, because each
            // change would otherwise save settings and requery the database. They are reattached
            // at the end, and the list is then filled once.
            cbWidth.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbHeight.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged -= cb_SelectedIndexChanged;
            
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            Channel selChannel = null;

            try
            {
                using (pipingEntities contextDb = new pipingEntities())
                {
                    // The connection is opened explicitly, after csMethods.Delay, only when it is
                    // closed.
                    if (contextDb.Database.Connection.State == ConnectionState.Closed)
                    {
                        csMethods.Delay();
                        contextDb.Database.Connection.Open();
                    }
                    // Only rows whose ShowTo is 1 or the configured company code are offered;
                    // every query in this form applies the same rule.
                    cbSystem.DataSource = contextDb.PipeSystem.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                    cbSystem.DisplayMember = "Name";
                    cbSystem.ValueMember = "ID";

                    // 'Not Defined' comes first and acts as a wildcard in cb_SelectedIndexChanged;
                    // the rest are the distinct cable tray widths as strings.
                    List<string> wids = new List<string>() { "Not Defined" };
                    wids.AddRange(contextDb.Channel.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == "CableTray").Select(r => r.Width.ToString()).Distinct().ToList());
                    cbWidth.DataSource = wids;

                    List<string> hgts = new List<string>() { "Not Defined" };
                    hgts.AddRange(contextDb.Channel.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == "CableTray").Select(r => r.Height.ToString()).Distinct().ToList());
                    cbHeight.DataSource = hgts;

                    cbMaterial.DataSource = contextDb.HousingMaterial.Where(r=>new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                    cbMaterial.DisplayMember = "Name";
                    cbMaterial.ValueMember = "ID";

                    // The first curve's stored channel attributes are copied into
                    // FormChannelSelection's static fields. A curve with no NPChannelWidth leaves
                    // width null, so no lookup runs and selChannel stays null.
                    RhinoObject crv = crvRefs[0].Object();
                    FormChannelSelection.width = crv.Attributes.GetUserString("NPChannelWidth");
                    FormChannelSelection.height = crv.Attributes.GetUserString("NPChannelHeight");
                    FormChannelSelection.matId = crv.Attributes.GetUserString("NPChannelMatID");
                    FormChannelSelection.type = "CableTray";
                    FormChannelSelection._isolation = crv.Attributes.GetUserString("NPChannelIsolation");
                

                    //Sizes
                    if (FormChannelSelection.width != null)
                    {
                        FormChannelSelection._width = Convert.ToInt32(FormChannelSelection.width);
                        FormChannelSelection._height = Convert.ToInt32(FormChannelSelection.height);
                        FormChannelSelection._matId = Convert.ToInt32(FormChannelSelection.matId);
                        FormChannelSelection._dIsolation = Convert.ToDouble(FormChannelSelection._isolation);

                        // Looks up the exact stored channel, including type and isolation, so a
                        // match means the curve's earlier choice still exists in the database.
                        selChannel = contextDb.Channel
                            .Where(r => r.Width == FormChannelSelection._width & r.Height == FormChannelSelection._height
                            & r.MaterialID == FormChannelSelection._matId & r.Type == FormChannelSelection.type 
                            & r.Isolation == FormChannelSelection._dIsolation  & new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();
                    }
                }                
            }
            catch (Exception)
            {
                // Any exception in the block, not only a failed connection, ends up here. The form
                // closes before any preselection is made or any handler is reattached.
                csLogger.log("FAILED TO CONNECT TO DATABASE! PLEASE TRY AGAIN");
                this.Close();
                return;
            }

            // select last used selection in the beginning
            bool succ = false;

            // Preselects width, height and material from the stored channel; a value missing from
            // a list leaves that combo unchanged.
            if (selChannel != null)
            {
                succ = true;

                for (int i = 0; i < cbWidth.Items.Count; i++)
                {
                    if (selChannel.Width.ToString() == cbWidth.Items[i].ToString())
                    {
                        cbWidth.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbHeight.Items.Count; i++)
                {
                    if (selChannel.Height.ToString() == cbHeight.Items[i].ToString())
                    {
                        cbHeight.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if (selChannel.MaterialID == ((HousingMaterial)cbMaterial.Items[i]).ID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Without a stored channel, the values saved by the last combo change or Select are
            // used instead.
            if (!succ)
            {
                //last used
                for (int i = 0; i < cbWidth.Items.Count; i++)
                {
                    if (cbWidth.Items[i].ToString() == Properties.Settings.Default.cabletrayFormWidth)
                    {
                        cbWidth.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbHeight.Items.Count; i++)
                {
                    if (cbHeight.Items[i].ToString() == Properties.Settings.Default.cabletrayFormHeight)
                    {
                        cbHeight.SelectedIndex = i;
                        break;
                    }
                }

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

            // A system is chosen when its name occurs as a substring of the caller's layer full
            // path, and the first match in list order wins. For example, the path PIPING
            // MODEL::X::CABLETRAY_200x40_ST picks system X.
            for (int i = 0; i < cbSystem.Items.Count; i++)
            {
                if (layerIndex >= 0 && doc.Layers[layerIndex].FullPath.Contains(((PipeSystem)cbSystem.Items[i]).Name))
                {
                    succ2 = true;
                    cbSystem.SelectedIndex = i;
                    break;
                }
            }

            // Falls back to the last saved system ID.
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

            cbWidth.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbHeight.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged += cb_SelectedIndexChanged;
            // Called directly with null arguments so that, with all handlers restored, the
            // preselection is saved and the list is filled once.
            cb_SelectedIndexChanged(null, null);

            // When both the curve's stored channel and the layer's system were recognised, the
            // dialog confirms itself by selecting selChannel's row and clicking Select, then closes
            // without user input. The filters then match selChannel's width, height, material,
            // type and ShowTo, so the list holds that row.
            if (succ & succ2)
            {
                this.lvChannel.Items.Cast<ListViewItem>().First(r => r.SubItems[5].Text == selChannel.ID.ToString()).Selected = true;
                this.lvChannel.Select();
                this.btnSelect.PerformClick();
            }
        }

        /// <summary>
        /// Runs on every combo change: it persists all four choices, then rebuilds the list from
        /// the database using the current filters. Convert.ToInt32 of a null SelectedValue gives 0.
        /// </summary>
        void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save Formatting to Settings
            Properties.Settings.Default.cabletrayFormWidth = cbWidth.Text;
            Properties.Settings.Default.cabletrayFormHeight = cbHeight.Text;
            Properties.Settings.Default.cabletrayFormMatID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.cabletrayFormSysID = Convert.ToInt32(cbSystem.SelectedValue);
            Properties.Settings.Default.Save();

            using (pipingEntities db = new pipingEntities())
            {
                string width = cbWidth.Text;
                string height = cbHeight.Text;
                int matId = Convert.ToInt32(cbMaterial.SelectedValue);
                string type = "CableTray";

                System.Linq.Expressions.Expression<Func<Channel, bool>> wf, hf, mf, tf;

                // Each filter is an expression tree so the combined predicate can be passed to the
                // database query, and 'Not Defined' becomes an always-true filter. The parsed
                // number is kept in a local so the expression captures a plain value.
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

                mf = r => r.MaterialID == matId;
                tf = r => r.Type == type;
                System.Linq.Expressions.Expression<Func<Channel, bool>> sf = r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

                // Material 'Not Defined' is detected by the display text, because matId comes from
                // SelectedValue.
                if (cbMaterial.Text == "Not Defined") mf = r => true;

                // The five filters are chained pairwise through csFilter.AndAlso into one
                // predicate.
                var widthHFilt = csFilter.AndAlso(wf, hf);
                var widthHFiltMat = csFilter.AndAlso(widthHFilt, mf);
                var widthHFiltMatType = csFilter.AndAlso(widthHFiltMat, tf);
                var widthHFiltMatTypeCom = csFilter.AndAlso(widthHFiltMatType, sf);
                
                List<Channel> channels = db.Channel.Where(widthHFiltMatTypeCom).ToList();

                lvChannel.Items.Clear();
                foreach (Channel item in channels)
                {
                    string pipName = "";
                    // Short material code for the row name; any material other than these three
                    // gives an empty suffix.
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

                    // For example, width 200, height 40, Steel and isolation 0 give
                    // CABLETRAY_200x40_ST; with a nonzero isolation the name becomes
                    // CABLETRAY_200x40_ISOLATED_ST.
                    string name = "CABLETRAY_" + item.Width + "x" + item.Height + "_" + pipName;

                    if (item.Isolation != 0)
                        name = "CABLETRAY_" + item.Width + "x" + item.Height +"_ISOLATED_"+ pipName;

                    // Sub-item order is relied on by loadCbs and btnSelect_Click: 0 is the name, 1
                    // width, 2 height, 3 material name, 4 isolation and 5 the channel ID.
                    lvChannel.Items.Add(new ListViewItem(new string[] { name, item.Width.ToString(), item.Height.ToString(), item.HousingMaterial.Name, item.Isolation.ToString(), item.ID.ToString() }));
                }
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Shows a message and stops when no row is selected.
            if (lvChannel.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a channel first!");
                return;
            }

            FormChannelSelection.width = cbWidth.Text;
            FormChannelSelection.height = cbHeight.Text;
            // The isolation text is parsed as a double and rounded to an integer string; for
            // example, '25' stays '25' and '2.5' becomes '2' because Convert.ToInt32 rounds half
            // to even.
            FormChannelSelection._isolation = Convert.ToInt32(Convert.ToDouble(lvChannel.SelectedItems[0].SubItems[4].Text)).ToString();
            
            // get material
            material = lvChannel.SelectedItems[0].SubItems[3].Text;
            // The material ID is found by matching the row's material name against the combo
            // items. It stays -1 when no item matches, and a later item with the same name would
            // win.
            int matId = -1;
            for (int i = 0; i < cbMaterial.Items.Count; i++)
            {
                if (((HousingMaterial)cbMaterial.Items[i]).Name == material) matId = ((HousingMaterial)cbMaterial.Items[i]).ID;
            }
            FormChannelSelection.matId = matId.ToString();
            FormChannelSelection.type = "CableTray";



            // save form settings
            Properties.Settings.Default.cabletrayFormWidth = cbWidth.Text;
            Properties.Settings.Default.cabletrayFormHeight = cbHeight.Text;
            Properties.Settings.Default.cabletrayFormMatID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.cabletrayFormSysID = Convert.ToInt32(cbSystem.SelectedValue);
            Properties.Settings.Default.Save();

            // create/assign channel
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // Assign layer
            string layerName = lvChannel.SelectedItems[0].SubItems[0].Text;
            // When the caller's layer is already a cable tray layer, its name is kept, so the
            // curves stay on that channel layer instead of one named after the row.
            if (layerIndex >= 0 && doc.Layers[layerIndex].Name.Contains("CABLETRAY"))
                layerName = doc.Layers[layerIndex].Name;
            
            // -2 is passed as the not-found value, so the checks below compare against -2.
            int subLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text + @"::" + layerName, -2);

            bool newCreated = false;

            // Builds the missing hierarchy: the system layer goes under PIPING MODEL, which is
            // created black if absent, and the channel layer goes under the system layer.
            if (subLIndex == -2)
            {
                newCreated = true;
                int sysLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text, -2);
                if (sysLIndex == -2)
                {
                    // An existing top-level system layer is reused; if none is found, the layer is
                    // created with csLayerHandler's system color.
                    sysLIndex = doc.Layers.FindByFullPath(@"" + cbSystem.Text, -2);
                    if (sysLIndex == -1 || sysLIndex == -2) sysLIndex = doc.Layers.Add(@"" + cbSystem.Text, csLayerHandler.getSystemColor(@"" + cbSystem.Text));

                    int pipLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL", -2);
                    if (pipLIndex == -2) pipLIndex = doc.Layers.Add(@"PIPING MODEL",System.Drawing.Color.Black);
                    doc.Layers[sysLIndex].ParentLayerId = doc.Layers[pipLIndex].Id;
                    // Looked up again after re-parenting so sysLIndex refers to the layer at its
                    // new path.
                    sysLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text, -2);
                }

                // A top-level layer with the channel name is reused if present, otherwise created
                // black, and in both cases it is moved under the system layer.
                int chanLIndex = doc.Layers.FindByFullPath(@"" + layerName, -2);
                if (chanLIndex == -2) { chanLIndex = doc.Layers.Add("" + layerName, Color.Black); }
                doc.Layers[chanLIndex].ParentLayerId = doc.Layers[sysLIndex].Id;
            }

            // Looked up again so the index is valid whether the layer already existed or was just
            // created.
            subLIndex = doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text + @"::" + layerName, -2);

            FormCableTraySelection.layerName = layerName;
            // A newly created channel layer takes the color of its system layer.
            if (newCreated) doc.Layers[subLIndex].Color = doc.Layers[doc.Layers.FindByFullPath(@"PIPING MODEL::" + cbSystem.Text, -2)].Color;
            FormCableTraySelection.layerIndex = subLIndex;

            ListViewItem item = lvChannel.SelectedItems[0];
            // Each curve gets the selected channel's attributes, with the subsystem cleared, and
            // is moved onto the sublayer. CommitChanges then updates the object in the document.
            foreach (ObjRef objRef in crvRefs)
            {
                RhinoObject crv = objRef.Object();
                crv.Attributes.SetUserString("NPChannelWidth", item.SubItems[1].Text);
                crv.Attributes.SetUserString("NPChannelHeight", item.SubItems[2].Text);
                crv.Attributes.SetUserString("NPChannelMatID", matId.ToString());
                crv.Attributes.SetUserString("NPChannelType", "CableTray");
                crv.Attributes.SetUserString("NPChannelIsolation", FormChannelSelection._isolation);
                crv.Attributes.SetUserString("NPSubsystem", "");

                crv.Attributes.LayerIndex = FormCableTraySelection.layerIndex;
                crv.CommitChanges();
            }
            // Set only after every curve has been updated.
            addClicked = true;
            this.Close();
        }

        private void lvChannel_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row acts as Select, including its empty-selection message.
            btnSelect.PerformClick();
        }

        /// <summary>
        /// Clicking the sorted column flips the order, and clicking another column sorts it
        /// ascending. The sorter and the ListView.Sorting property are kept in step before Sort
        /// runs.
        /// </summary>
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
                // Set the sort order to ascending by default.
                myListView.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            myListView.Sort();
        }
    }
}
