/*
 * Lets the user pick a pipe record from the piping database by system, dimension, material,
 * connection type and wall thickness, then places it on a matching layer in the active Rhino
 * document. Loading fills the combo boxes and preselects them from the given layer name or from
 * saved settings. When a pipe and its system both match outside edit mode, loading also selects
 * the list row and presses Select itself. Changing dimension, material or connection type
 * requeries the list and rebuilds the wall-thickness choices, and the thickness combo then narrows
 * that same query. Select writes its results into static fields that outlive the form (layer name
 * and index, system, connection and elbow type, record ID, addClicked), creates any missing
 * layers, caches the pipe, and can move a given Rhino object onto that layer.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.Entity.Migrations;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using Label = System.Windows.Forms.Label;


namespace GarvaVan
{
    public partial class FormPipeLayer : Form
    {
        /// <summary>
        /// Stores the arguments and restores the last saved window position. layerName, layerIndex
        /// and fromEditPipe are static, so each new instance overwrites what an earlier one left
        /// there, while pipeObj belongs to this instance only.
        /// </summary>
        public FormPipeLayer(string _layerName, int _layerIndex, RhinoObject _pipeObj, bool _fromEditPipe = false)
        {
            InitializeComponent();
            this.Icon = Resources.valvivellcon;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = Settings.Default.lastPositionFormPipeLayer;
            System.Drawing.Point startLocation;
            // A saved position with either coordinate negative is replaced by (100, 100); any
            // other saved point is used as it is.
            if (this.Location.X < 0 || this.Location.Y < 0)
                startLocation = new System.Drawing.Point(100, 100);
            else
                startLocation = this.Location;
            this.Location = startLocation;
            layerName = _layerName;
            layerIndex = _layerIndex;
            pipeObj = _pipeObj;
            fromEditPipe = _fromEditPipe;
        }

        /// <summary>
        /// Clears the static results before anything else runs, so a caller reading addClicked or
        /// pipeLibrarySelRecID after a cancelled dialog sees false and -1 rather than values from
        /// an earlier opening.
        /// </summary>
        private void FormPipeLayer_Load(object sender, EventArgs e)
        {
            addClicked = false;
            selPipeRecId = -1;
            pipeLibrarySelRecID = -1;

            loadCbs();
        }

        /// <summary>
        /// Fills and preselects every selector. The change handlers are detached first so that
        /// assigning DataSource and SelectedIndex does not requery the pipe list or rebuild the
        /// subsystem box for every intermediate state. They are reattached at the end, and
        /// cb_SelectedIndexChanged is then called once by hand to build the list from the final
        /// selection.
        /// </summary>
        private void loadCbs()
        {
            cbConnType.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbDimension.SelectedIndexChanged -= cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged -= cbSystem_SelectedIndexChanged;
            var doc = RhinoDoc.ActiveDoc;

            csPipe selPipelineProps = null;

            try
            {
                // Each of these combos shows Name and yields ID as SelectedValue, which the change
                // handlers convert to int for their queries and save to settings.
                cbDimension.DataSource = csDimensionHandler.GetDimensions();
                cbDimension.DisplayMember = "Name";
                cbDimension.ValueMember = "ID";

                cbMaterial.DataSource = repoMaterial.GetRecords();
                cbMaterial.DisplayMember = "Name";
                cbMaterial.ValueMember = "ID";

                cbConnType.DataSource = repoConnectionType.GetRecords();
                cbConnType.DisplayMember = "Name";
                cbConnType.ValueMember = "ID";
                using (var pipingEntities = new pipingEntities())
                {
                    // The connection opened here serves both the system query and the pipe lookup
                    // below, within this using block.
                    pipingEntities.Database.CommandTimeout = 60;
                    if (pipingEntities.Database.Connection.State == ConnectionState.Closed)
                        pipingEntities.Database.Connection.Open();
                    // Only systems whose ShowTo is 1 or the configured company code are offered,
                    // sorted by name. The same ShowTo filter recurs in every pipe query in this
                    // form.
                    cbSystem.DataSource = pipingEntities.PipeSystem
                        .Where(r => new[] { 1, csDbConfig.companyCodeID}.Contains(r.ShowTo))
                        .OrderBy(r => r.Name).ToList();
                    cbSystem.DisplayMember = "Name";
                    cbSystem.ValueMember = "ID";

                    // With a layer name, the pipe behind it is looked up so that the selectors can
                    // start on it. Only the parsed dimension and material are used in the lookup.
                    if (layerName != "")
                    {
                        var (selDimension, selMaterial, connType, selSubSystem) = CmdMakePipe.getSearchElementsFromLayername(layerName);

                        //check imperial project
                        if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
                        {
                            // A project in inches searches ImperialPipe. The first visible record
                            // whose dimension name equals the parsed dimension and whose LayerName
                            // contains the parsed material is taken, so several matches resolve to
                            // whichever one the database returns first.
                            var impPipe = pipingEntities.ImperialPipe
                                .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.ImperialDimension.Name == selDimension &
                                            r.LayerName.Contains(selMaterial)).FirstOrDefault();

                            // The matched record, or null from FirstOrDefault, is wrapped in a
                            // one-element list so that the list-based repository conversion can be
                            // reused.
                            selPipelineProps = repoImperialPipe.ConvertRecsToObjs(new List<ImperialPipe>
                            {
                                impPipe
                            }).FirstOrDefault();
                        }
                        else
                        {
                            // Any other unit system searches the metric Pipe table with the same
                            // matching rule.
                            var metrPipe = pipingEntities.Pipe
                                   .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Dimension.Name == selDimension &
                                               r.LayerName.Contains(selMaterial)).FirstOrDefault();

                            selPipelineProps = repoPipe.ConvertRecsToObjs(new List<Pipe>
                            {
                                metrPipe
                            }).FirstOrDefault();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while loading the lists or looking up the pipe is logged and the
                // form closes. The method then returns before the handlers are reattached, so none
                // of the preselection below runs.
                csLogger.log("FAILED TO CONNECT TO DATABASE! PLEASE TRY AGAIN");
                Close();
                return;
            }

            // Records whether the layer's pipe was found. It chooses between the two preset paths
            // below and is one of the three conditions for the automatic Select at the end.
            bool foundSelPipeProps = false;
            if (selPipelineProps != null)
            {
                foundSelPipeProps = true;
                // Each combo is matched by display name against the found pipe. When no item
                // matches, the combo keeps the index it had after binding.
                for (int i = 0; i < cbDimension.Items.Count; i++)
                {
                    if (selPipelineProps.dimension == ((csDimension)cbDimension.Items[i]).Name)
                    {
                        cbDimension.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if (selPipelineProps.material == ((HousingMaterial)cbMaterial.Items[i]).Name)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbConnType.Items.Count; i++)
                {
                    if (selPipelineProps.connType == ((ConnectionType)cbConnType.Items[i]).Name)
                    {
                        cbConnType.SelectedIndex = i;
                        break;
                    }
                }

                // Insulation thickness is read back from the layer name: the text after the last
                // "-INS" up to the first underscore. For example, "CU-22-INS30_22x1.2" splits into
                // "CU-22" and "30_22x1.2", which gives "30". A layer without "-INS" clears the
                // box.
                if (layerName.Contains("-INS"))
                {
                    tbInsulation.Text = layerName.Split(new string[] { "-INS" }, StringSplitOptions.RemoveEmptyEntries).Last().Split('_')[0];
                }
                else
                    tbInsulation.Text = "";
            }

            // Without a matched pipe, the choices last saved by Select or by
            // cb_SelectedIndexChanged are restored by ID, along with the elbow type and the
            // insulation option.
            if (!foundSelPipeProps)
            {
                for (int i = 0; i < cbDimension.Items.Count; i++)
                {
                    if (((csDimension)cbDimension.Items[i]).ID == Settings.Default.pipeFormDimID)
                    {
                        cbDimension.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if (((HousingMaterial)cbMaterial.Items[i]).ID == Settings.Default.pipeFormMatID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < cbConnType.Items.Count; i++)
                {
                    if (((ConnectionType)cbConnType.Items[i]).ID == Settings.Default.pipeFormConnTypeID)
                    {
                        cbConnType.SelectedIndex = i;
                        break;
                    }
                }

                // Setting Text selects the elbow item with that text when one exists.
                cbElbowType.Text = PipeSettings.Default.pipeFormElbowType;

                // pipeFormInsOption holds either "None" or "INS" followed by the thickness text,
                // as built by getSelectedInsOption. Dropping the first three characters turns
                // "INS25" back into "25", and "None" leaves the box untouched.
                if (Settings.Default.pipeFormInsOption.StartsWith("INS"))
                {
                    tbInsulation.Text = Settings.Default.pipeFormInsOption.Substring(3);
                }
            }

            bool foundSelPipeSystem = false;
            // A layer index of -2 (no layer yet, as npDrawPipe opens the form) preselects nothing here.
            for (int i = 0; layerIndex >= 0 && i < cbSystem.Items.Count; i++)
            {
                // A system is chosen when the layer's full path contains both the system name and
                // the given layer name. The first fitting system in name order wins, so a system
                // whose name is contained in another's can match first.
                if (doc.Layers[layerIndex].FullPath.Contains(((PipeSystem)cbSystem.Items[i]).Name) &&
                    doc.Layers[layerIndex].FullPath.Contains(layerName))
                {
                    foundSelPipeSystem = true;
                    cbSystem.SelectedIndex = i;
                    break;
                }
            }

            // Otherwise the system saved by the last Select is restored by name. If no system
            // matches, the combo keeps its bound default.
            if (!foundSelPipeSystem)
            {
                for (int i = 0; i < cbSystem.Items.Count; i++)
                {
                    if (Settings.Default.pipeFormSystem == ((PipeSystem)cbSystem.Items[i]).Name)
                    {
                        cbSystem.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Called directly because the system handler is still detached, so that the subsystem
            // box and the row layout follow the chosen system.
            setSubSystemCombobox();

            cbConnType.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbMaterial.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbDimension.SelectedIndexChanged += cb_SelectedIndexChanged;
            cbSystem.SelectedIndexChanged += cbSystem_SelectedIndexChanged;
            // Builds the pipe list and the wall-thickness choices once for the final selection.
            // This call also saves the current IDs to settings.
            cb_SelectedIndexChanged(null, null);

            // When the form is reopened for an existing pipe layer outside edit mode, and both its
            // pipe and its system were found, the matching row is selected and Select runs at
            // once, so the form can close without user input. A row matches when its name equals
            // layerName, or when its name plus the insulation suffix, an underscore and the Dia x
            // Thk column rebuild it, e.g. "CU-22" + "-INS30" + "_" + "22x1.2".
            if(!fromEditPipe && foundSelPipeProps && foundSelPipeSystem)
            {
                string insSuffix = (!string.IsNullOrWhiteSpace(tbInsulation.Text) && tbInsulation.Text != "0") ? "-INS" + tbInsulation.Text : "";
                for (int i = 0; i < lvPipe.Items.Count; i++)
                    if (lvPipe.Items[i].SubItems[0].Text == layerName ||
                        lvPipe.Items[i].SubItems[0].Text + insSuffix + "_" + lvPipe.Items[i].SubItems[7].Text == layerName)
                        lvPipe.Items[i].Selected = true;
                this.lvPipe.Select();
                btnSelect.PerformClick();
            }
        }

        /// <summary>
        /// Turns the chosen row into the dialog's result. With no selection, a list of exactly one
        /// row is selected automatically; otherwise the user is asked to pick a pipe and nothing is
        /// changed.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvPipe.SelectedItems.Count == 0)
            {
                if (lvPipe.Items.Count == 1)
                {
                    lvPipe.Items[0].Selected = true;
                }
                else
                {
                    csLogger.msgBox("Please select a pipe first!");
                    return;
                }
            }

            // Column 4 is the zero-width ID column that the list builders fill from csPipe.ID.
            // Columns 5 and 6 are the zero-width outer diameter and thickness columns used below.
            selPipeRecId = Convert.ToInt32(lvPipe.SelectedItems[0].SubItems[4].Text);
            pipeLibrarySelRecID = selPipeRecId;
            sysId = Convert.ToInt32(cbSystem.SelectedValue);
            // A hidden subsystem box means the system has no subsystems. An empty string then goes
            // to settings and to getLayerIndex, which builds the path without a subsystem level.
            var subSystemText = cbSubSystem.Visible ? cbSubSystem.Text : "";
            Properties.Settings.Default.pipeFormDimID = Convert.ToInt32(cbDimension.SelectedValue);
            Properties.Settings.Default.pipeFormMatID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.pipeFormConnTypeID = Convert.ToInt32(cbConnType.SelectedValue);
            Properties.Settings.Default.pipeFormSystem = cbSystem.Text;
            // The elbow type goes to a separate settings store that is saved straight away, so it
            // persists even if the insulation check below aborts.
            Properties.PipeSettings.Default.pipeFormElbowType = cbElbowType.Text;
            Properties.PipeSettings.Default.Save();
            Properties.Settings.Default.pipeFormSubSystem = subSystemText;
            // getSelectedInsOption returns null after its message when the insulation text is not
            // numeric. Select then aborts here, after the dimension, material and system settings
            // have been assigned but before this settings save.
            var insOption = getSelectedInsOption();
            if (insOption == null)
                return;
            Properties.Settings.Default.pipeFormInsOption = insOption;
            Properties.Settings.Default.Save();

            var doc = RhinoDoc.ActiveDoc;
            string name = lvPipe.SelectedItems[0].SubItems[0].Text;
            systemName = cbSystem.Text;
            subSystemName = subSystemText;
            layerNameWithoutDiaThk = name;
            // Built from the zero-width columns, e.g. 22 and 1.2 give "22x1.2". It must match the
            // text of the Dia x Thk column so that loadCbs can recognise this layer when it is
            // opened again.
            string diaThk = lvPipe.SelectedItems[0].SubItems[5].Text + "x" + lvPipe.SelectedItems[0].SubItems[6].Text;
            // An empty box or "0" adds no suffix. Any other text appends "-INS" plus that text,
            // e.g. "CU-22" becomes "CU-22-INS30".
            if (!string.IsNullOrWhiteSpace(tbInsulation.Text))
            {
                if (tbInsulation.Text != "0")
                {
                    name += "-INS" + tbInsulation.Text;
                }
            }

            // Returns the index of the leaf layer under PIPING MODEL, creating the missing levels.
            // layerName then becomes that leaf's name, e.g. "CU-22-INS30_22x1.2".
            pipeLayerIndex = getLayerIndex(cbSystem.Text, name, doc, diaThk, subSystemText);
            layerName = name + "_" + diaThk;

            // The cache is keyed by the full layer name, so each insulation variant of a record
            // gets its own entry. An entry that already exists is reused rather than reloaded.
            if (!csCacheHandler.pipeCache.ContainsKey(layerName))
                csCacheHandler.pipeCache.Add(layerName, csPipeHandler.GetObject(selPipeRecId));

            // Must come after the cache insertion, because updateInsulationValue indexes the cache
            // by this key.
            updateInsulationValue(layerName);
            connType = lvPipe.SelectedItems[0].SubItems[3].Text;
            elbowType = cbElbowType.Text;
            // When the form was opened for an existing Rhino object, the object is moved to the
            // chosen layer and its elbow type is stored in the NPElbowType user string.
            // CommitChanges writes these attribute changes back to the document.
            if (pipeObj != null)
            {
                pipeObj.Attributes.LayerIndex = pipeLayerIndex;
                pipeObj.Attributes.SetUserString("NPElbowType", cbElbowType.Text);
                pipeObj.CommitChanges();
            }

            // selPipeRecId is cleared while pipeLibrarySelRecID keeps the chosen ID. addClicked
            // tells the caller that Select, and not a plain close, ended the dialog.
            selPipeRecId = -1;
            addClicked = true;
            this.Close();
        }

        /// <summary>
        /// Writes the parsed insulation thickness into the cached pipe for this layer. Empty text
        /// or "0" leaves the cached value as it was. Parsing uses the invariant culture, so "30.5"
        /// reads as 30.5 on any system locale.
        /// </summary>
        private void updateInsulationValue(string layerName)
        {
            if (!string.IsNullOrWhiteSpace(tbInsulation.Text))
            {
                if (tbInsulation.Text != "0")
                {
                    double thk = double.Parse(tbInsulation.Text, CultureInfo.InvariantCulture);
                    csCacheHandler.pipeCache[layerName].insThckness = thk;
                }
            }
        }

        /// <summary>
        /// Produces the value stored in pipeFormInsOption: "None" for an empty box, otherwise "INS"
        /// plus the text as typed, e.g. "INS30". The parse only validates the text; "0" passes and
        /// gives "INS0".
        /// </summary>
        private string getSelectedInsOption()
        {
            if (string.IsNullOrWhiteSpace(tbInsulation.Text))
                return "None";
            else
            {
                try
                {
                    var thk = double.Parse(tbInsulation.Text, CultureInfo.InvariantCulture);
                }
                catch
                {
                    csLogger.msgBox("Please enter numeric value for insulation!");
                    return null;
                }
                return "INS" + tbInsulation.Text;
            }
        }

        /// <summary>
        /// Resolves the layer chain PIPING
        /// MODEL::system[::subsystem]::selLayerName::selLayerName_diaThk and returns the leaf's
        /// index. Each level's full path is looked up with -2 as the not-found value. The deepest
        /// existing level is taken, and only the missing children below it are created with
        /// csMethods.addChildLayer, each call returning the index used as the next parent.
        /// </summary>
        internal static int getLayerIndex(string systemName, string selLayerName, RhinoDoc doc, string diaThk, string subsystem)
        {
            // The leaf name repeats the pipe name, so a full leaf path reads e.g. PIPING
            // MODEL::HVAC::CU-22::CU-22_22x1.2.
            diaThk = selLayerName + "_" + diaThk;
            // "None" is the placeholder that setSubSystemCombobox puts first in the subsystem
            // list, so it is handled the same as having no subsystem.
            if (!string.IsNullOrWhiteSpace(subsystem) && subsystem != "None")
            {
                var parameter4Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName + "::" + subsystem + "::" + selLayerName + "::" + diaThk, -2);
                var parameter3Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName + "::" + subsystem + "::" + selLayerName, -2);
                var parameter2Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName + "::" + subsystem, -2);
                var parameter1Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName, -2);
                var baseIndex = doc.Layers.FindByFullPath("PIPING MODEL", -2);

                int resultIndex = -2;
                // The levels are checked from the deepest up. If only PIPING MODEL::system exists,
                // for example, the subsystem, pipe and leaf layers are created under it in that
                // order.
                if (parameter4Index != -2)
                {
                    resultIndex = parameter4Index;
                }
                else if (parameter3Index != -2)
                {
                    // Layers below a subsystem take the color for the joined string systemName +
                    // subsystem, while a system layer takes the color for systemName alone.
                    resultIndex = csMethods.addChildLayer(diaThk, parameter3Index, csLayerHandler.getSystemColor(systemName + subsystem));
                }
                else if (parameter2Index != -2)
                {
                    var tempIndex = csMethods.addChildLayer(selLayerName, parameter2Index, csLayerHandler.getSystemColor(systemName + subsystem));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                }
                else if (parameter1Index != -2)
                {
                    var tempIndex = csMethods.addChildLayer(subsystem, parameter1Index, csLayerHandler.getSystemColor(systemName + subsystem));
                    tempIndex = csMethods.addChildLayer(selLayerName, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                }
                else if (baseIndex != -2)
                {
                    var tempIndex = csMethods.addChildLayer(systemName, baseIndex, csLayerHandler.getSystemColor(systemName));
                    tempIndex = csMethods.addChildLayer(subsystem, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                    tempIndex = csMethods.addChildLayer(selLayerName, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                }
                else
                {
                    // When nothing exists yet, PIPING MODEL is created with parent -2 and colored
                    // black, and then the whole chain is created below it.
                    var tempIndex = csMethods.addChildLayer("PIPING MODEL", -2, System.Drawing.Color.Black);
                    tempIndex = csMethods.addChildLayer(systemName, tempIndex, csLayerHandler.getSystemColor(systemName));
                    tempIndex = csMethods.addChildLayer(subsystem, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                    tempIndex = csMethods.addChildLayer(selLayerName, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName + subsystem));
                }

                return resultIndex;
            }
            else
            {
                // Without a subsystem, the same search runs one level shallower and every created
                // layer takes the system's color.
                var parameter3Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName + "::" + selLayerName + "::" + diaThk, -2);
                var parameter2Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName + "::" + selLayerName, -2);
                var parameter1Index = doc.Layers.FindByFullPath("PIPING MODEL::" + systemName, -2);
                var baseIndex = doc.Layers.FindByFullPath("PIPING MODEL", -2);
                int resultIndex = -2;

                if (parameter3Index != -2)
                {
                    resultIndex = parameter3Index;
                }
                else if (parameter2Index != -2)
                {
                    resultIndex = csMethods.addChildLayer(diaThk, parameter2Index, csLayerHandler.getSystemColor(systemName));
                }
                else if (parameter1Index != -2)
                {
                    var tempIndex = csMethods.addChildLayer(selLayerName, parameter1Index, csLayerHandler.getSystemColor(systemName));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName));
                }
                else if (baseIndex != -2)
                {
                    var tempIndex = csMethods.addChildLayer(systemName, baseIndex, csLayerHandler.getSystemColor(systemName));
                    tempIndex = csMethods.addChildLayer(selLayerName, tempIndex, csLayerHandler.getSystemColor(systemName));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName));
                }
                else
                {
                    var tempIndex = csMethods.addChildLayer("PIPING MODEL", -2, System.Drawing.Color.Black);
                    tempIndex = csMethods.addChildLayer(systemName, tempIndex, csLayerHandler.getSystemColor(systemName));
                    tempIndex = csMethods.addChildLayer(selLayerName, tempIndex, csLayerHandler.getSystemColor(systemName));
                    resultIndex = csMethods.addChildLayer(diaThk, tempIndex, csLayerHandler.getSystemColor(systemName));
                }

                return resultIndex;
            }
        }

        /// <summary>
        /// Paint handler shared by both group boxes. It draws each box through
        /// csMethods.DrawGroupBox with black and with RGB(72, 131, 214).
        /// </summary>
        private void groupBox1_Paint(object sender, PaintEventArgs e)
        {
            GroupBox box = sender as GroupBox;
            csMethods.DrawGroupBox(box, e.Graphics, System.Drawing.Color.Black, System.Drawing.Color.FromArgb(72, 131, 214));
        }

        /// <summary>
        /// Refreshes the property panel whenever the list selection changes. When the selection
        /// becomes empty, loadProperties returns early and the previous values stay on screen.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadProperties();
        }

        private void cbSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            setSubSystemCombobox();
        }

        /// <summary>
        /// Fills the subsystem box for the chosen system, or hides it when the system has none. The
        /// rows below the subsystem row move with it, so they neither overlap it nor leave a gap.
        /// </summary>
        private void setSubSystemCombobox()
        {
            // SelectedValue is the system ID, because the combo binds ValueMember to ID.
            int cbSysId = (int)cbSystem.SelectedValue;
            var sysView = repoPipeSubSystem.getRecords(cbSysId, false);
            if (sysView.Count == 0)
            {
                // The Y of lblDimension records which layout is active: 69 is the designer layout
                // with the subsystem row shown. Hiding therefore shifts the rows by 27 only once,
                // moving Dimension from 69 to 42, where the subsystem row sat.
                if (lblDimension.Location.Y == 69)
                {
                    ////TurnOff
                    lblSubSystem.Visible = false;
                    cbSubSystem.Visible = false;
                    int yChange = 27;
                    lblDimension.Location = new System.Drawing.Point(lblDimension.Location.X, lblDimension.Location.Y - yChange);
                    lblMaterial.Location = new System.Drawing.Point(lblMaterial.Location.X, lblMaterial.Location.Y - yChange);
                    lblConnType.Location = new System.Drawing.Point(lblConnType.Location.X, lblConnType.Location.Y - yChange);
                    lblWallThk.Location = new System.Drawing.Point(lblWallThk.Location.X, lblWallThk.Location.Y - yChange);
                    lblElbowType.Location = new System.Drawing.Point(lblElbowType.Location.X, lblElbowType.Location.Y - yChange);
                    lblInsulation.Location = new System.Drawing.Point(lblInsulation.Location.X, lblInsulation.Location.Y - yChange);

                    cbDimension.Location = new System.Drawing.Point(cbDimension.Location.X, cbDimension.Location.Y - yChange);
                    cbMaterial.Location = new System.Drawing.Point(cbMaterial.Location.X, cbMaterial.Location.Y - yChange);
                    cbConnType.Location = new System.Drawing.Point(cbConnType.Location.X, cbConnType.Location.Y - yChange);
                    cbWallThckns.Location = new System.Drawing.Point(cbWallThckns.Location.X, cbWallThckns.Location.Y - yChange);
                    cbElbowType.Location = new System.Drawing.Point(cbElbowType.Location.X, cbElbowType.Location.Y - yChange);
                    tbInsulation.Location = new System.Drawing.Point(tbInsulation.Location.X, tbInsulation.Location.Y - yChange);

                    btnHotIns.Location = new System.Drawing.Point(btnHotIns.Location.X, btnHotIns.Location.Y - yChange);
                    btnChilledIns.Location = new System.Drawing.Point(btnChilledIns.Location.X, btnChilledIns.Location.Y - yChange);
                    btnNoneIns.Location = new System.Drawing.Point(btnNoneIns.Location.X, btnNoneIns.Location.Y - yChange);
                }
            }
            else
            {
                var subsysDataSource = new List<PipeSubSystem>();
                // A "None" entry with ID -1 is listed first so that choosing a subsystem is
                // optional.
                subsysDataSource.Add(new PipeSubSystem() { ID = -1, Name = "None" });
                subsysDataSource.AddRange(sysView);
                cbSubSystem.DataSource = subsysDataSource;
                cbSubSystem.DisplayMember = "Name";
                cbSubSystem.ValueMember = "ID";
                // Showing shifts the rows back by 27 only when they were previously moved up,
                // returning Dimension from 42 to 69.
                if (lblDimension.Location.Y != 69)
                {
                    ////TurnOn
                    lblSubSystem.Visible = true;
                    cbSubSystem.Visible = true;
                    int yChange = 27;
                    lblDimension.Location = new System.Drawing.Point(lblDimension.Location.X, lblDimension.Location.Y + yChange);
                    lblMaterial.Location = new System.Drawing.Point(lblMaterial.Location.X, lblMaterial.Location.Y + yChange);
                    lblConnType.Location = new System.Drawing.Point(lblConnType.Location.X, lblConnType.Location.Y + yChange);
                    lblWallThk.Location = new System.Drawing.Point(lblWallThk.Location.X, lblWallThk.Location.Y + yChange);
                    lblElbowType.Location = new System.Drawing.Point(lblElbowType.Location.X, lblElbowType.Location.Y + yChange);
                    lblInsulation.Location = new System.Drawing.Point(lblInsulation.Location.X, lblInsulation.Location.Y + yChange);

                    cbDimension.Location = new System.Drawing.Point(cbDimension.Location.X, cbDimension.Location.Y + yChange);
                    cbMaterial.Location = new System.Drawing.Point(cbMaterial.Location.X, cbMaterial.Location.Y + yChange);
                    cbConnType.Location = new System.Drawing.Point(cbConnType.Location.X, cbConnType.Location.Y + yChange);
                    cbWallThckns.Location = new System.Drawing.Point(cbWallThckns.Location.X, cbWallThckns.Location.Y + yChange);
                    cbElbowType.Location = new System.Drawing.Point(cbElbowType.Location.X, cbElbowType.Location.Y + yChange);
                    tbInsulation.Location = new System.Drawing.Point(tbInsulation.Location.X, tbInsulation.Location.Y + yChange);

                    btnHotIns.Location = new System.Drawing.Point(btnHotIns.Location.X, btnHotIns.Location.Y + yChange);
                    btnChilledIns.Location = new System.Drawing.Point(btnChilledIns.Location.X, btnChilledIns.Location.Y + yChange);
                    btnNoneIns.Location = new System.Drawing.Point(btnNoneIns.Location.X, btnNoneIns.Location.Y + yChange);
                }
            }
        }

        /// <summary>
        /// Saves the window position on every close, including the one triggered by Select, so that
        /// the constructor can restore it next time.
        /// </summary>
        private void FormPipeLayer_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.lastPositionFormPipeLayer = this.Location;
            Settings.Default.Save();
        }

        /// <summary>
        /// Shows the selected row's record in the Properties panel, reloading it by the zero-width
        /// ID column.
        /// </summary>
        private void loadProperties()
        {
            if (lvPipe.SelectedItems.Count == 0)
                return;
            int layerId = Convert.ToInt32(lvPipe.SelectedItems[0].SubItems[4].Text);
            var record = csPipeHandler.GetObject(layerId);

            this.lblName.Text = record.LayerName;
            this.lblDim.Text = record.dimension;
            this.lblMat.Text = record.material;
            this.lblOutDia.Text = record.outerDiameter.ToString();
            // Inner diameter is derived as outer diameter minus twice the wall thickness, e.g. 60
            // and 3 give 54.
            this.lblInDia.Text = (record.outerDiameter - 2 * record.Thickness).ToString();
            this.lblThickness.Text = record.Thickness.ToString();
            if (string.IsNullOrWhiteSpace(this.tbInsulation.Text))
                this.lblInsThickness.Text = "Not Defined";
            else
                this.lblInsThickness.Text = this.tbInsulation.Text;
        }

        /// <summary>
        /// The preset buttons fill the box from settings using the invariant culture, which matches
        /// the invariant parse used at Select. The text change then updates the insulation label.
        /// </summary>
        private void btnHotIns_Click(object sender, EventArgs e)
        {
            tbInsulation.Text = Settings.Default.hotInsulationValue.ToString(CultureInfo.InvariantCulture);
        }

        private void btnChilledIns_Click(object sender, EventArgs e)
        {
            tbInsulation.Text = Settings.Default.chilledInsulationValue.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "0" means no insulation: Select appends no -INS suffix and leaves the cached thickness
        /// alone, while the saved option becomes "INS0".
        /// </summary>
        private void btnNoneIns_Click(object sender, EventArgs e)
        {
            tbInsulation.Text = "0";
        }

        /// <summary>
        /// Mirrors the typed insulation into the Properties panel, so an empty box shows an empty
        /// label here, whereas loadProperties shows "Not Defined".
        /// </summary>
        private void tbInsulation_TextChanged(object sender, EventArgs e)
        {
            lblInsThickness.Text = tbInsulation.Text;
        }

        /// <summary>
        /// Requeries the pipe list with the wall thickness added to the dimension, material and
        /// connection-type filters, then repopulates the list; the thickness options themselves are
        /// left as they are. "Not Defined" in any combo turns its filter into an always-true
        /// predicate.
        /// </summary>
        private void cbWallThckns_SelectedIndexChanged(object sender, EventArgs e)
        {

            using (var pipingEntities = new pipingEntities())
            {
                int dimId = Convert.ToInt32(cbDimension.SelectedValue);
                int matId = Convert.ToInt32(cbMaterial.SelectedValue);
                int connTypeId = Convert.ToInt32(cbConnType.SelectedValue);
                double thk = 0;
                // The options were produced by Thickness.ToString() in cb_SelectedIndexChanged, so
                // parsing under the same current culture reads them back. The query compares
                // Thickness for exact equality.
                if (cbWallThckns.Text != "Not Defined")
                    thk = Convert.ToDouble(cbWallThckns.Text);
                List<csPipe> pipes;

                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
                {
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> dimFilt = r => r.ImperialDimensionID == dimId;
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> matFilt = r => r.MaterialID == matId;
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> connFilt = r => r.ConnTypeID == connTypeId;
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> thkFilt = r => r.Thickness == thk;
                    // Records whose LayerName contains "-Chilled" or "-Hot" are always left out of
                    // the list, whatever the selectors say.
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> analyticsFilter = r => !r.LayerName.Contains("-Chilled") & !r.LayerName.Contains("-Hot");
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> showToFilter = r => new[] { 1, csDbConfig.companyCodeID}.Contains(r.ShowTo);

                    if (cbDimension.Text == "Not Defined")
                        dimFilt = r => true;
                    if (cbMaterial.Text == "Not Defined")
                        matFilt = r => true;
                    if (cbConnType.Text == "Not Defined")
                        connFilt = r => true;
                    if (cbWallThckns.Text == "Not Defined")
                        thkFilt = r => true;

                    // AndAlso joins the predicates into a single expression for Where. A term
                    // replaced by r => true for "Not Defined" leaves the result unchanged.
                    var topLevelFilter1 = dimFilt.AndAlso(connFilt);
                    var topLevelFilter2 = topLevelFilter1.AndAlso(matFilt);
                    var topLevelFilter3 = topLevelFilter2.AndAlso(thkFilt);
                    var topLevelFilter4 = topLevelFilter3.AndAlso(showToFilter);

                    var impPipes = pipingEntities.ImperialPipe
                        .Where(analyticsFilter).Where(topLevelFilter4).ToList();

                    pipes = repoImperialPipe.ConvertRecsToObjs(impPipes);
                }
                else
                {
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> dimFilt = r => r.DimensionID == dimId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> matFilt = r => r.MaterialID == matId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> connFilt = r => r.ConnTypeID == connTypeId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> thkFilt = r => r.Thickness == thk;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> analyticsFilter = r => !r.LayerName.Contains("-Chilled") & !r.LayerName.Contains("-Hot");
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> showToFilter = r => new[] { 1, csDbConfig.companyCodeID}.Contains(r.ShowTo);

                    if (cbDimension.Text == "Not Defined")
                        dimFilt = r => true;
                    if (cbMaterial.Text == "Not Defined")
                        matFilt = r => true;
                    if (cbConnType.Text == "Not Defined")
                        connFilt = r => true;
                    if (cbWallThckns.Text == "Not Defined")
                        thkFilt = r => true;

                    var topLevelFilter1 = dimFilt.AndAlso(connFilt);
                    var topLevelFilter2 = topLevelFilter1.AndAlso(matFilt);
                    var topLevelFilter3 = topLevelFilter2.AndAlso(thkFilt);
                    var topLevelFilter4 = topLevelFilter3.AndAlso(showToFilter);

                    var pipes1 = pipingEntities.Pipe
                        .Where(analyticsFilter).Where(topLevelFilter4).ToList();

                    pipes = repoPipe.ConvertRecsToObjs(pipes1);
                }

                // The list is rebuilt from scratch. The column order here must stay in step with
                // the indexes that Select, loadProperties and loadCbs read: 0 name, 3 connection
                // type, 4 ID, 5 outer diameter, 6 thickness, 7 Dia x Thk.
                lvPipe.Items.Clear();
                foreach (var l in pipes)
                {
                    lvPipe.Items.Add(new System.Windows.Forms.ListViewItem(new string[]
                   {
                           l.LayerName, l.dimension, l.material, l.connType, l.ID.ToString(), l.outerDiameter.ToString(), l.Thickness.ToString(),
                           l.outerDiameter.ToString() + "x" + l.Thickness.ToString()
                   }));
                }
            }
        }

        /// <summary>
        /// Runs for dimension, material and connection-type changes, and once from loadCbs. It
        /// clears the property panel, saves the three IDs to settings, requeries the pipe list
        /// without a thickness filter, and rebuilds the wall-thickness options from the result.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            resetProperties();
            // Saving here keeps the last dimension, material and connection type even when the
            // dialog is closed without Select.
            Properties.Settings.Default.pipeFormDimID = Convert.ToInt32(cbDimension.SelectedValue);
            Properties.Settings.Default.pipeFormMatID = Convert.ToInt32(cbMaterial.SelectedValue);
            Properties.Settings.Default.pipeFormConnTypeID = Convert.ToInt32(cbConnType.SelectedValue);
            Properties.Settings.Default.Save();

            using (var pipingEntities = new pipingEntities())
            {
                int dimId = Convert.ToInt32(cbDimension.SelectedValue);
                int matId = Convert.ToInt32(cbMaterial.SelectedValue);
                int connTypeId = Convert.ToInt32(cbConnType.SelectedValue);
                List<csPipe> pipes;

                if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
                {
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> dimFilt = r => r.ImperialDimensionID == dimId;
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> matFilt = r => r.MaterialID == matId;
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> connFilt = r => r.ConnTypeID == connTypeId;

                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> analyticsFilter = r => !r.LayerName.Contains("-Chilled") & !r.LayerName.Contains("-Hot");
                    System.Linq.Expressions.Expression<Func<ImperialPipe, bool>> showToFilter = r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

                    if (cbDimension.Text == "Not Defined")
                        dimFilt = r => true;
                    if (cbMaterial.Text == "Not Defined")
                        matFilt = r => true;
                    if (cbConnType.Text == "Not Defined")
                        connFilt = r => true;

                    var topLevelFilter = dimFilt.AndAlso(connFilt).AndAlso(matFilt);
                    var topLevelFilter4 = topLevelFilter.AndAlso(showToFilter);

                    var impPipes = pipingEntities.ImperialPipe
                        .Where(analyticsFilter).Where(topLevelFilter4).ToList();

                    pipes = repoImperialPipe.ConvertRecsToObjs(impPipes);
                }
                else
                {
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> dimFilt = r => r.DimensionID == dimId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> matFilt = r => r.MaterialID == matId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> connFilt = r => r.ConnTypeID == connTypeId;
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> analyticsFilter = r => !r.LayerName.Contains("-Chilled") & !r.LayerName.Contains("-Hot");
                    System.Linq.Expressions.Expression<Func<Pipe, bool>> showToFilter = r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

                    if (cbDimension.Text == "Not Defined")
                        dimFilt = r => true;
                    if (cbMaterial.Text == "Not Defined")
                        matFilt = r => true;
                    if (cbConnType.Text == "Not Defined")
                        connFilt = r => true;

                    var topLevelFilter = dimFilt.AndAlso(connFilt).AndAlso(matFilt);
                    var topLevelFilter4 = topLevelFilter.AndAlso(showToFilter);
                    var pipes1 = pipingEntities.Pipe
                        .Where(analyticsFilter).Where(topLevelFilter4).ToList();

                    pipes = repoPipe.ConvertRecsToObjs(pipes1);
                }

                // Uses the same eight-column layout as the wall-thickness handler, so both
                // builders feed the same column indexes.
                lvPipe.Items.Clear();
                foreach (var l in pipes)
                {
                    lvPipe.Items.Add(new System.Windows.Forms.ListViewItem(new string[]
                   {
                           l.LayerName, l.dimension, l.material, l.connType, l.ID.ToString(), l.outerDiameter.ToString(), l.Thickness.ToString(),
                           l.outerDiameter.ToString() + "x" + l.Thickness.ToString()
                   }));
                }

                // The thickness handler is detached while its options are replaced, so binding and
                // preselecting do not start a second query. The options are the distinct
                // thicknesses of the listed pipes plus "Not Defined", which is selected. For
                // example, thicknesses 1.2, 1.5 and 1.2 give ["1.2", "1.5", "Not Defined"] with
                // index 2, which leaves the list unfiltered by thickness.
                cbWallThckns.SelectedIndexChanged -= cbWallThckns_SelectedIndexChanged;
                var wallThkList = pipes.Select(r => r.Thickness.ToString()).Distinct().ToList();
                wallThkList.Add("Not Defined");
                cbWallThckns.DataSource = wallThkList;
                cbWallThckns.SelectedIndex = wallThkList.Count - 1;
                cbWallThckns.SelectedIndexChanged += cbWallThckns_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Puts every property label back to "-", the designer default, so the panel does not show
        /// a pipe that may no longer be in the list.
        /// </summary>
        private void resetProperties()
        {
            this.lblName.Text = "-";
            this.lblDim.Text = "-";
            this.lblMat.Text = "-";
            this.lblOutDia.Text = "-";
            this.lblInDia.Text = "-";
            this.lblThickness.Text = "-";
            this.lblInsThickness.Text = "-";
        }

        /// <summary>
        /// Double-clicking acts as pressing Select with the current list selection.
        /// </summary>
        private void lvPipe_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            btnSelect.PerformClick();
        }
    }
}
