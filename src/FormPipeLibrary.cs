/*
 * Lets the user add, edit and delete pipe records in the piping database through an Add New panel
 * and an Edit panel. Add, Edit loading, Update and Delete use the ImperialPipe table when the
 * active Rhino document is in inches and the Pipe table otherwise. loadCbs binds the lookup lists
 * into both panels and then runs cbLayerName_SelectedIndexChanged by hand, which fills the Edit
 * panel from the selected record; Update and Delete write back and call loadCbs again to rebind.
 * In the Add New panel, inner diameter follows outer diameter and thickness, and layer name
 * follows dimension and material; Bring From fills the panel from a record picked in
 * FormPipeLayer. Each database action opens and disposes its own pipingEntities context.
 */
using GarvaVan.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public partial class FormPipeLibrary : Form
    {
        public FormPipeLibrary()
        {
            // InitializeComponent must run first, because it creates every control and wires the
            // event handlers that the rest of the class relies on.
            InitializeComponent();
            this.Icon = GarvaVan.Properties.Resources.valvivellcon;
        }

        private void FormAddPipeType_Load(object sender, EventArgs e)
        {
            // Binding happens on Load rather than in the constructor, so the database is queried
            // only when the form is about to be shown.
            loadCbs();
        }

        private void loadCbs()
        {
            // The handler is detached while the DataSources are reassigned, because binding
            // cbLayerName would otherwise fire it before the Edit combos have any items to match
            // against.
            cbLayerName.SelectedIndexChanged -= cbLayerName_SelectedIndexChanged;
            
            var dimensions = Logic.Handlers.csDimensionHandler.GetDimensions();
            var pipes = Logic.Handlers.csPipeHandler.GetPipes(true);
            // Setting DataSource selects the first pipe, and SelectedValue then returns that
            // pipe's ID through ValueMember.
            cbLayerName.DataSource = pipes;
            cbLayerName.DisplayMember = "LayerName";
            cbLayerName.ValueMember = "ID";
            using (var pipingDB = new pipingEntities())
            {               
                // Each combo gets its own list copy, because WinForms keeps one shared current
                // position per list instance, and combos bound to the same list would change
                // selection together.
                cbEditDimension.DataSource = new List<Logic.Objects.csDimension>(dimensions);
                cbEditDimension.DisplayMember = "Name";
                cbEditDimension.ValueMember = "ID";
                // Only rows whose ShowTo is 1 or equals csDbConfig.companyCodeID are listed.
                // ToList runs the query while the context is still open, which is needed because
                // the context is disposed at the end of the using block.
                var materials = pipingDB.HousingMaterial.Where(r => (r.ShowTo == 1) | (r.ShowTo == csDbConfig.companyCodeID)).OrderBy(r => r.Name).ToList();
                cbEditMaterial.DataSource = new List<HousingMaterial>(materials);
                cbEditMaterial.DisplayMember = "Name";
                cbEditMaterial.ValueMember = "ID";
                cbEditConnType.DataSource = pipingDB.ConnectionType.Where(r => (r.ShowTo == 1) | (r.ShowTo == csDbConfig.companyCodeID)).ToList();
                cbEditConnType.DisplayMember = "Name";
                cbEditConnType.ValueMember = "ID";

                cbDimension.DataSource = new List<Logic.Objects.csDimension>(dimensions);
                cbDimension.DisplayMember = "Name";
                cbDimension.ValueMember = "ID";
                cbMaterial.DataSource = new List<HousingMaterial>(materials);
                cbMaterial.DisplayMember = "Name";
                cbMaterial.ValueMember = "ID";
                // Standard and ConnectionType are queried once for each combo, so the Add and Edit
                // combos also receive separate lists.
                cbStandard.DataSource = pipingDB.Standard.Where(r => (r.ShowTo == 1) | (r.ShowTo == csDbConfig.companyCodeID)).ToList();
                cbStandard.DisplayMember = "Name";
                cbStandard.ValueMember = "ID";
                cbEditStandard.DataSource = pipingDB.Standard.Where(r => (r.ShowTo == 1) | (r.ShowTo == csDbConfig.companyCodeID)).ToList();
                cbEditStandard.DisplayMember = "Name";
                cbEditStandard.ValueMember = "ID";
                cbConnType.DataSource = pipingDB.ConnectionType.Where(r => (r.ShowTo == 1) | (r.ShowTo == csDbConfig.companyCodeID)).ToList();
                cbConnType.DisplayMember = "Name";
                cbConnType.ValueMember = "ID";
            }
            // Index 0 is "Straight" in both elbow combos, and that item maps to code 1.
            cbElbowType.SelectedIndex = 0;
            cbEditElbowType.SelectedIndex = 0;

            // The handler is reattached and then called once directly, so the Edit panel shows the
            // first pipe without a click. If the pipe list is empty, SelectedValue is null and the
            // handler returns at once.
            cbLayerName.SelectedIndexChanged += cbLayerName_SelectedIndexChanged;
            cbLayerName_SelectedIndexChanged(null, null);
        }

        #region Buttons

        #region Add New

        private void button1_Click(object sender, EventArgs e)
        {
            // ControlFields only rejects empty boxes. Text that is not a number passes that check
            // and makes Double.Parse below throw a FormatException.
            var result = ControlFields();
            var check = result.Item1;
            var fieldName = result.Item2;
            if (!check)
            {
                csLogger.msgBox("Check field '" + fieldName + "' !");
                return;
            }

            using (pipingEntities pipingDB = new pipingEntities())
            {
                // The unit system of the active document picks the table: inches write an
                // ImperialPipe with ImperialDimensionID, and any other unit writes a Pipe with
                // DimensionID.
                if(Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Inches)
                {
                    // Commas are turned into points before an invariant-culture parse, so "2,5"
                    // and "2.5" both give 2.5. Standard is stored as the combo's text, not its ID.
                    // AddedBy and ShowTo are both set to the current company code, which is the
                    // value Update and Delete later filter on.
                    var imperialPipe = new ImperialPipe()
                    {
                        LayerName = tbLayerName.Text,
                        ImperialDimensionID = Convert.ToInt32(cbDimension.SelectedValue),
                        MaterialID = Convert.ToInt32(cbMaterial.SelectedValue),
                        OuterDiameter = Double.Parse(tbOutDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Thickness = Double.Parse(tbThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        InnerDiameter = Double.Parse(tbInnerDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        InsulationThickness = Double.Parse(tbInsThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Bend90Rad = Double.Parse(tbBend90Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Bend45Rad = Double.Parse(tbBend45Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Standard = cbStandard.Text,
                        ElbowType = getElbowTypeInt(),
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID,
                        ConnTypeID = Convert.ToInt32(cbConnType.SelectedValue)
                    };
                    pipingDB.ImperialPipe.Add(imperialPipe);
                }
                else
                {
                    var pipetype = new Pipe()
                    {
                        LayerName = tbLayerName.Text,
                        DimensionID = Convert.ToInt32(cbDimension.SelectedValue),
                        MaterialID = Convert.ToInt32(cbMaterial.SelectedValue),
                        OuterDiameter = Double.Parse(tbOutDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Thickness = Double.Parse(tbThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        InnerDiameter = Double.Parse(tbInnerDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        InsulationThickness = Double.Parse(tbInsThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Bend90Rad = Double.Parse(tbBend90Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Bend45Rad = Double.Parse(tbBend45Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture),
                        Standard = cbStandard.Text,
                        ElbowType = getElbowTypeInt(),
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID,
                        ConnTypeID = Convert.ToInt32(cbConnType.SelectedValue)
                    };
                    pipingDB.Pipe.Add(pipetype);
                }               
                // One SaveChanges call commits the single added row. The form closes only after
                // the save returns without throwing.
                pipingDB.SaveChanges();
            }
            csLogger.msgBox("Pipe with LayerName '" + tbLayerName.Text + "' added to database!");
            this.Close();
        }

        /// <summary>
        /// Turns the Add panel's elbow text into its stored code: "Straight" 1, "Plastic" 2,
        /// "PressFit" 3, "Bended" 4. Any other text, including typed text, gives 1. For example,
        /// "PressFit" returns 3, and bringFrom turns 3 back into "PressFit".
        /// </summary>
        private int? getElbowTypeInt()
        {
            switch (cbElbowType.Text)
            {
                case "Straight":
                    return 1;
                case "Plastic":
                    return 2;
                case "PressFit":
                    return 3;
                case "Bended":
                    return 4;
                default:
                    return 1;
            }
        }
        /// <summary>
        /// Returns on the first empty field, in the order listed, and gives the name shown in the
        /// error message; the dimension combo is reported as "Pipe". Standard and connection type
        /// are not checked.
        /// </summary>
        private (bool res, string fieldName) ControlFields()
        {
            if (tbLayerName.Text == "") return (false, "LayerName");
            else if (cbDimension.Text == "") return (false, "Pipe");
            else if (cbMaterial.Text == "") return (false, "Material");
            else if (tbOutDiameter.Text == "") return (false, "OutDiameter");
            else if (tbInnerDiameter.Text == "") return (false, "InnerDiameter");
            else if (tbThickness.Text == "") return (false, "Thickness");
            else if (tbInsThickness.Text == "") return (false, "InsulationThickness");
            else if (tbBend45Rad.Text == "") return (false, "Bend45Rad");
            else if (tbBend90Rad.Text == "") return (false, "Bend90Rad");
            else if (cbElbowType.Text == "") return (false, "Elbow Type");
            else return (true, "");
        }

        private void tbBend45Rad_TextChanged(object sender, EventArgs e)
        {
        }

        #endregion

        private void groupBox1_Paint(object sender, PaintEventArgs e)
        {
            GroupBox box = sender as GroupBox;
            // Draws this group box's frame through csMethods.DrawGroupBox, passing black and a
            // blue made from RGB 72, 131, 214. Only groupBox1 is wired to this handler.
            csMethods.DrawGroupBox(box, e.Graphics, Color.Black, Color.FromArgb(72, 131, 214));
        }

        #endregion

        /// <summary>
        /// Recomputes the read-only inner diameter each time the outer diameter or wall thickness
        /// changes. An empty box, or text that is not a number yet (such as a lone minus sign),
        /// counts as 0.
        /// </summary>
        private void tbDiameter_TextChanged(object sender, EventArgs e)
        {
            double dia = 0;
            // A failed TryParse still sets dia to 0, so text that is not a number counts as zero.
            if (tbOutDiameter.Text != "") Double.TryParse(tbOutDiameter.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out dia);
            double thick = 0;
            if (tbThickness.Text != "") Double.TryParse(tbThickness.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out thick);
            // Example: outer 60 and thickness 3 give 60 - 2*3 = 54. ToString follows the current
            // culture, so the text may use a decimal comma, which button1_Click converts back
            // before parsing.
            tbInnerDiameter.Text = (dia - 2 * thick).ToString();
        }

        private void tbBend90Rad_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the Add New panel, not the Edit panel, from one record read from the Pipe table by
        /// ID. If no row has that ID, pipeType is null and the first member access throws.
        /// </summary>
        private void bringFrom(int RecID)
        {
            using (var pipingDB = new pipingEntities())
            {               
                var pipeType = pipingDB.Pipe.Where(r => r.ID == RecID).FirstOrDefault();

                // Dimension, material and connection type are matched by ID, and standard by name.
                // If nothing matches, the previous selection stays. Changing the dimension or
                // material fires UpdateLayerName, which rebuilds the layer name.
                for (int i = 0; i < cbDimension.Items.Count; i++)
                {
                    if ((cbDimension.Items[i] as Logic.Objects.csDimension).ID == pipeType.DimensionID)
                    {
                        cbDimension.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < cbMaterial.Items.Count; i++)
                {
                    if ((cbMaterial.Items[i] as HousingMaterial).ID == pipeType.MaterialID)
                    {
                        cbMaterial.SelectedIndex = i;
                        break;
                    }
                }
                // Setting outer diameter and thickness fires tbDiameter_TextChanged, so the
                // read-only inner diameter is recomputed instead of being copied from the record.
                tbOutDiameter.Text = pipeType.OuterDiameter.ToString();
                tbThickness.Text = pipeType.Thickness.ToString();
                tbInsThickness.Text = pipeType.InsulationThickness.ToString();
                tbBend90Rad.Text = pipeType.Bend90Rad.ToString();
                tbBend45Rad.Text= pipeType.Bend45Rad.ToString();

                for (int i = 0; i < cbStandard.Items.Count; i++)
                {
                    if ((cbStandard.Items[i] as Standard).Name == pipeType.Standard)
                    {
                        cbStandard.SelectedIndex = i;
                        break;
                    }
                }
                string elbowtype = "";
                // Codes 1 to 4 are listed here. Every other code selects "Straight".
                switch (pipeType.ElbowType)
                {
                    case 1:
                        elbowtype = "Straight";
                        break;
                    case 2:
                        elbowtype = "Plastic";
                        break;
                    case 3:
                        elbowtype = "PressFit";
                        break;
                    case 4:
                        elbowtype = "Bended";
                        break;
                    default:
                        elbowtype = "Straight";
                        break;
                }
                for (int i = 0; i < cbElbowType.Items.Count; i++)
                {
                    if((cbElbowType.Items[i] as string) == elbowtype)
                    {
                        cbElbowType.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < cbConnType.Items.Count; i++)
                {
                    if((cbConnType.Items[i] as ConnectionType).ID == pipeType.ConnTypeID)
                    {
                        cbConnType.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        private void cbElbowType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        #region Edit

        /// <summary>
        /// Loads the record whose ID is in cbLayerName.SelectedValue, converts it to a csPipe
        /// through the repository, and copies its values into the Edit controls. It is called with
        /// null sender and args from loadCbs.
        /// </summary>
        private void cbLayerName_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (pipingEntities pipingDB = new pipingEntities())
            {
                // The check sits inside the using block, so a context is created and disposed even
                // when there is nothing selected.
                if (cbLayerName.SelectedValue == null)
                    return;
                var recid = Convert.ToInt32(cbLayerName.SelectedValue);
                Logic.Objects.csPipe csPipe;
                if (Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Inches)
                {
                    var imperialPipe = pipingDB.ImperialPipe.Where(r => r.ID == recid).FirstOrDefault();
                    csPipe = DataAccessLayer.repoImperialPipe.ConvertRecsToObjs(new List<ImperialPipe>() { imperialPipe }).FirstOrDefault();
                }
                else
                {
                    var pipe = pipingDB.Pipe.Where(r => r.ID == recid).FirstOrDefault();
                    csPipe = DataAccessLayer.repoPipe.ConvertRecsToObjs(new List<Pipe>() { pipe }).FirstOrDefault();
                }                

                #region setting cbs

                // The Edit combos are matched by display Name against the csPipe strings, not by
                // ID. If no item matches, the combo keeps its previous selection.
                for (int i = 0; i < cbEditDimension.Items.Count; i++)
                {
                    if ((cbEditDimension.Items[i] as Logic.Objects.csDimension).Name == csPipe.dimension)
                    {
                        cbEditDimension.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < cbEditMaterial.Items.Count; i++)
                {
                    if ((cbEditMaterial.Items[i] as HousingMaterial).Name == csPipe.material)
                    {
                        cbEditMaterial.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < cbEditConnType.Items.Count; i++)
                {
                    if ((cbEditConnType.Items[i] as ConnectionType).Name == csPipe.connType)
                    {
                        cbEditConnType.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < cbEditStandard.Items.Count; i++)
                {
                    if ((cbEditStandard.Items[i] as Standard).Name == csPipe.standard)
                    {
                        cbEditStandard.SelectedIndex = i;
                        break;
                    }
                }

                // Elbow codes 1 to 4 map to indices 0 to 3 of the fixed item list, so code 4
                // selects "Bended". This is the inverse of the SelectedIndex + 1 written by
                // btnUpdate_Click.
                cbEditElbowType.SelectedIndex = csPipe.elbowType - 1;

                #endregion

                #region setting tb's

                
                tbEditOuterDiameter.Text = csPipe.outerDiameter.ToString();
                // The inner diameter is recomputed as outer minus twice the thickness rather than
                // read from the record. Example: 60 and 3 give 54.
                tbEditInnerDiameter.Text = (csPipe.outerDiameter - (2 * csPipe.Thickness)).ToString();
                tbEditInsulationThickness.Text = csPipe.insThckness.ToString();
                tbEditThickness.Text = csPipe.Thickness.ToString();
                tbEditBend90Rad.Text = csPipe.rad90.ToString();
                tbEditBend45Rad.Text = csPipe.rad45.ToString();


                #endregion    
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {            
            // Text and ID are read before the context opens, and the text is used only in
            // messages.
            string layername = cbLayerName.Text;
            int pipeID = Convert.ToInt32(cbLayerName.SelectedValue);
            using (pipingEntities pipingDB = new pipingEntities())
            {
                if (Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Inches)
                {
                    // The ShowTo filter means only rows whose ShowTo equals this company's code
                    // are found. Rows listed only because their ShowTo is 1 return null and get
                    // the authorization message.
                    var impPipe = pipingDB.ImperialPipe.Where(r => (r.ShowTo == csDbConfig.companyCodeID) & (r.ID == pipeID)).FirstOrDefault();               
                    if (impPipe == null)
                    {
                        csLogger.msgBox("You don't have authorization to delete pipe '" + layername + "'");
                        return;
                    }

                    // A new TopMost form is passed as the owner so the confirmation appears
                    // centred and above other windows. Answering No leaves the record and the
                    // combos unchanged.
                    var result = MessageBox.Show(new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen, Icon = GarvaVan.Properties.Resources.valvivellcon }, "Are you sure to delete pipe '" + layername + "' from database?", "GarvaVan", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        pipingDB.ImperialPipe.Remove(impPipe);
                        pipingDB.SaveChanges();
                        csLogger.msgBox("Pipe '" + layername + "' is deleted from the database!");
                        // loadCbs rebinds every combo, so the deleted layer name leaves
                        // cbLayerName and the Edit panel shows the new first pipe.
                        this.loadCbs();
                    }
                }
                else
                {
                    var pipe = pipingDB.Pipe.Where(r => (r.ShowTo == csDbConfig.companyCodeID) & (r.ID == pipeID)).FirstOrDefault();
                    if (pipe == null)
                    {
                        csLogger.msgBox("You don't have authorization to delete pipe '" + layername + "'");
                        return;
                    }

                    var result = MessageBox.Show(new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen, Icon = GarvaVan.Properties.Resources.valvivellcon }, "Are you sure to delete pipe '" + layername + "' from database?", "GarvaVan", MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        pipingDB.Pipe.Remove(pipe);
                        pipingDB.SaveChanges();
                        csLogger.msgBox("Pipe '" + layername + "' is deleted from the database!");
                        this.loadCbs();
                    }
                }               
            }
        }
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            using (pipingEntities pipingDB = new pipingEntities())
            {
                int recid = Convert.ToInt32(cbLayerName.SelectedValue);
                if (Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Inches)
                {
                    // Uses the same ownership filter as delete, and the early return also skips
                    // the reload after the using block.
                    var imperialPipe = pipingDB.ImperialPipe.Where(r => (r.ShowTo == csDbConfig.companyCodeID) & (r.ID == recid)).FirstOrDefault();                  
                    if (imperialPipe == null)
                    {
                        csLogger.msgBox("You don't have authorization to update pipe '" + cbLayerName.Text + "'");
                        return;
                    }
                    imperialPipe.ImperialDimensionID = Convert.ToInt32(cbEditDimension.SelectedValue);
                    imperialPipe.MaterialID = Convert.ToInt32(cbEditMaterial.SelectedValue);
                    imperialPipe.OuterDiameter = Double.Parse(tbEditOuterDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    // Unlike the Add panel, the Edit inner diameter box is editable, and its text
                    // is saved as typed without being recomputed from outer diameter and
                    // thickness.
                    imperialPipe.InnerDiameter = Double.Parse(tbEditInnerDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    imperialPipe.InsulationThickness = Double.Parse(tbEditInsulationThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    imperialPipe.Thickness = Double.Parse(tbEditThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    imperialPipe.Bend90Rad = Double.Parse(tbEditBend90Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    imperialPipe.Bend45Rad = Double.Parse(tbEditBend45Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    imperialPipe.Standard = cbEditStandard.Text;
                    // SelectedIndex + 1 gives code 1 to 4 because the Edit item list has the same
                    // order as getElbowTypeInt. Example: "PressFit" at index 2 stores 3. With no
                    // selection, the index is -1 and 0 is stored.
                    imperialPipe.ElbowType = cbEditElbowType.SelectedIndex + 1;
                    imperialPipe.ConnTypeID = Convert.ToInt32(cbEditConnType.SelectedValue);
                    // The record was loaded by this context, so changing its properties is enough
                    // for SaveChanges to write an UPDATE.
                    pipingDB.SaveChanges();
                }
                else
                {
                    var pipe = pipingDB.Pipe.Where(r => (r.ShowTo == csDbConfig.companyCodeID) & (r.ID == recid)).FirstOrDefault();                   
                    if (pipe == null)
                    {
                        csLogger.msgBox("You don't have authorization to update pipe '" + cbLayerName.Text + "'");
                        return;
                    }
                    pipe.DimensionID = Convert.ToInt32(cbEditDimension.SelectedValue);
                    pipe.MaterialID = Convert.ToInt32(cbEditMaterial.SelectedValue);
                    pipe.OuterDiameter = Double.Parse(tbEditOuterDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.InnerDiameter = Double.Parse(tbEditInnerDiameter.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.InsulationThickness = Double.Parse(tbEditInsulationThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.Thickness = Double.Parse(tbEditThickness.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.Bend90Rad = Double.Parse(tbEditBend90Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.Bend45Rad = Double.Parse(tbEditBend45Rad.Text.Replace(",", "."), CultureInfo.InvariantCulture);
                    pipe.Standard = cbEditStandard.Text;
                    pipe.ElbowType = cbEditElbowType.SelectedIndex + 1;
                    pipe.ConnTypeID = Convert.ToInt32(cbEditConnType.SelectedValue);
                    pipingDB.SaveChanges();
                }               
                csLogger.msgBox("Pipe updated!");

            }    
            // loadCbs runs after the context is disposed and reselects the first pipe, so the Edit
            // panel does not stay on the record just updated.
            this.loadCbs();
        }

        #endregion

        /// <summary>
        /// Fired by TextChanged on both the dimension and material combos. For dimension "DN50" and
        /// a material abbreviation "X", the result is "DN50_X", matching the format hint on the
        /// form. tbLayerName is disabled, so this handler and the initial binding are the only
        /// things that set its text.
        /// </summary>
        private void UpdateLayerName(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the abbreviation lookup is swallowed, and the previous layer
                // name stays.
                tbLayerName.Text = cbDimension.Text + "_" + Logic.Handlers.csLayerHandler.getMaterialAbbr(cbMaterial.Text);
            }
            catch { }            
        }

        private void btnBringFrom_Click(object sender, EventArgs e)
        {            
            // A temporary point is added at the world origin so that FormPipeLayer receives a real
            // RhinoObject.
            var objID = Rhino.RhinoDoc.ActiveDoc.Objects.AddPoint(Rhino.Geometry.Point3d.Origin);

            try
            {
                Rhino.DocObjects.RhinoObject obj = null;
                var objref = new Rhino.DocObjects.ObjRef(objID);
                obj = objref.Object();

                // The dialog is modal. Its result is read afterwards from FormPipeLayer's static
                // addClicked and pipeLibrarySelRecID rather than from the instance.
                FormPipeLayer form = new FormPipeLayer("", -2, obj, false);
                form.TopMost = true;
                form.BringToFront();
                form.ShowDialog();
                if (FormPipeLayer.addClicked)
                {
                    int recid = FormPipeLayer.pipeLibrarySelRecID;
                    bringFrom(recid);
                }
            }
            finally
            {
                // The finally block deletes the temporary point even if the dialog or bringFrom
                // throws. The second argument, true, makes the delete quiet.
                Rhino.RhinoDoc.ActiveDoc.Objects.Delete(objID, true);
            }
        }
    }
}
