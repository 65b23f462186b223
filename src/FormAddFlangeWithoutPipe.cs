/*
 * A Windows Forms dialog that lists flange records from the database, filtered by dimension,
 * material, standard, pressure nominale and connection type. The user then either returns one
 * flange or places it repeatedly in the active Rhino document. Load fills the combo boxes, and
 * each selection change re-runs LoadList, which rebuilds the list from a combined query predicate.
 * The static fields fromFailure, dimension and _flange are shared by all instances: the
 * constructor sets the first two, Load clears _flange, and in failure mode btnAdd_Click sets
 * _flange before closing, so the choice outlives the form.
 */
namespace GarvaVan
{
    using GarvaVan.DataAccessLayer;
    using GarvaVan.Logic.Extensions;
    using GarvaVan.Logic.Objects;
    using Rhino;
    using Rhino.Geometry;
    using Rhino.Input.Custom;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Forms;

    public class FormAddFlangeWithoutPipe : Form
    {
        /// <summary>
        /// Selects the mode for every instance, because it is static; the most recently constructed
        /// form decides it. When true, the dimension combo stays hidden and flanges are matched by
        /// the pipe's dimension name.
        /// </summary>
        internal static bool fromFailure;
        /// <summary>
        /// Holds the chosen flange after the form closes in failure mode; it is null whenever the
        /// form closes without a successful Add.
        /// </summary>
        internal static csFlange _flange;
        /// <summary>
        /// Dimension name given to the constructor; it is shown in lblDimension and compared with
        /// Dimension.Name in failure mode.
        /// </summary>
        internal static string dimension;
        private ComboBox cbMaterial;
        private Label label2;
        private ComboBox cbStandard;
        private Label label3;
        private ComboBox cbPN;
        private Label label4;
        private Button btnAdd;
        private PictureBox pictureBox1;
        private ListView lvFlange;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private ColumnHeader columnHeader13;
        private ComboBox cbConnType;
        private Label label5;
        private Label lblDimField;
        private ComboBox cbDimension;
        private GroupBox gbSelPipe;
        private Label label6;
        private Label lblDimension;
        private IContainer components = null;

        /// <summary>
        /// Both arguments overwrite the static fields, so creating a second form changes the mode
        /// and dimension of one that is already open.
        /// </summary>
        public FormAddFlangeWithoutPipe(bool _fromFailure = false, string _dimension = "")
        {
            this.InitializeComponent();
            this.Icon = GarvaVan.Properties.Resources.valvivellcon;
            fromFailure = _fromFailure;
            dimension = _dimension;
        }

        private void FormAddFlangeWithoutPipe_Load(object sender, EventArgs e)
        {
            // Cleared on every load so that a result left by an earlier dialog is not read again
            // after this one is cancelled.
            _flange = null;
            // The designer starts both the pipe group box and the dimension controls hidden;
            // exactly one of them is revealed here.
            if (fromFailure)
            {
                this.lblDimension.Text = dimension;
                this.gbSelPipe.Visible = true;
            }
            else
            {
                this.lblDimField.Visible = true;
                this.cbDimension.Visible = true;
            }
            // The handlers attached in InitializeComponent are removed before binding, because
            // setting DataSource changes the selected index and would run LoadList against partly
            // bound combos.
            this.cbDimension.SelectedIndexChanged -= new EventHandler(this.cb_SelectedIndexChanged);
            this.cbMaterial.SelectedIndexChanged -= new EventHandler(this.cb_SelectedIndexChanged);
            this.cbStandard.SelectedIndexChanged -= new EventHandler(this.cb_SelectedIndexChanged);
            this.cbPN.SelectedIndexChanged -= new EventHandler(this.cb_SelectedIndexChanged);
            this.cbConnType.SelectedIndexChanged -= new EventHandler(this.cb_SelectedIndexChanged);
            // Unlike the other four lists, connection types get no "Not Defined" entry here, so
            // the first record is selected and filters the list from the start.
            this.cbConnType.DataSource = repoConnectionType.GetRecords();
            this.cbConnType.DisplayMember = "Name";
            this.cbConnType.ValueMember = "ID";
            using (pipingEntities entities = new pipingEntities())
            {
                // The placeholder with ID -1 comes first, so binding selects it and the dimension
                // filter starts as "match anything".
                List<Dimension> dList = new List<Dimension> {
                    new Dimension {
                        ID = -1,
                        Name = "Not Defined"
                    }
                };
                // Only dimensions used by flanges whose ShowTo is 1 or the current company code
                // are listed, each once and sorted by name; the material, standard and PN lists
                // below are built the same way.
                dList.AddRange((from r in (from r in entities.Flange
                    where new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                    select r.Dimension).Distinct<Dimension>()
                    orderby r.Name
                    select r).ToList<Dimension>());
                this.cbDimension.DataSource = dList;
                this.cbDimension.DisplayMember = "Name";
                this.cbDimension.ValueMember = "ID";
                List<HousingMaterial> mList = new List<HousingMaterial> {
                    new HousingMaterial {
                        ID = -1,
                        Name = "Not Defined"
                    }
                };
                mList.AddRange((from r in (from r in entities.Flange
                    where new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                    select r.HousingMaterial).Distinct<HousingMaterial>()
                    orderby r.Name
                    select r).ToList<HousingMaterial>());
                this.cbMaterial.DataSource = mList;
                this.cbMaterial.DisplayMember = "Name";
                this.cbMaterial.ValueMember = "ID";
                List<Standard> sList = new List<Standard> {
                    new Standard {
                        ID = -1,
                        Name = "Not Defined"
                    }
                };
                sList.AddRange((from r in (from r in entities.Flange
                    where new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                    select r.Standard).Distinct<Standard>()
                    orderby r.Name
                    select r).ToList<Standard>());
                this.cbStandard.DataSource = sList;
                this.cbStandard.DisplayMember = "Name";
                this.cbStandard.ValueMember = "ID";
                List<PressureNominale> pList = new List<PressureNominale> {
                    new PressureNominale {
                        ID = -1,
                        Name = "Not Defined"
                    }
                };
                pList.AddRange((from r in (from r in entities.Flange
                    where new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                    select r.PressureNominale).Distinct<PressureNominale>()
                    orderby r.Name
                    select r).ToList<PressureNominale>());
                this.cbPN.DataSource = pList;
                this.cbPN.DisplayMember = "Name";
                this.cbPN.ValueMember = "ID";
            }
            // Handlers are reattached only after all five data sources are set, and then a single
            // LoadList shows the initial state.
            this.cbDimension.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.cbMaterial.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.cbStandard.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.cbPN.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.cbConnType.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.LoadList();
        }

        /// <summary>
        /// Builds one equality predicate per combo, replaces any combo showing "Not Defined" with r
        /// =&gt; true, joins them all with the visibility rule through csFilter.AndAlso, and fills
        /// lvFlange with the matches.
        /// </summary>
        private void LoadList()
        {
            using (pipingEntities entities = new pipingEntities())
            {
                // Convert.ToInt32 turns a null SelectedValue into 0; a placeholder's -1 never
                // reaches the query, because its predicate is replaced below.
                int dimId = Convert.ToInt32(this.cbDimension.SelectedValue);
                int matId = Convert.ToInt32(this.cbMaterial.SelectedValue);
                int stdId = Convert.ToInt32(this.cbStandard.SelectedValue);
                int pnId = Convert.ToInt32(this.cbPN.SelectedValue);
                int connTypeId = Convert.ToInt32(this.cbConnType.SelectedValue);
                // The lambdas capture these locals, so the values read here are the ones the
                // database query compares against.
                Expression<Func<Flange, bool>> expression1 = r => r.DimensionID == dimId;
                Expression<Func<Flange, bool>> expression2 = r => r.MaterialID == matId;
                Expression<Func<Flange, bool>> expression3 = r => r.ConnTypeID == connTypeId;
                Expression<Func<Flange, bool>> expression4 = r => r.StandardID == stdId;
                Expression<Func<Flange, bool>> expression5 = r => r.pnID == pnId;
                // The same visibility rule Load uses, so the list never shows a flange whose
                // attribute values were left out of the combos.
                Expression<Func<Flange, bool>> expression6 = r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo);

                // Failure mode always matches by the pipe's dimension name, whatever the hidden
                // dimension combo holds.
                if (fromFailure)
                    expression1 = r => r.Dimension.Name == dimension;
                else if (this.cbDimension.Text == "Not Defined")
                    expression1 = r => true;

                // The placeholder is detected by its display text rather than its ID of -1.
                if (this.cbMaterial.Text == "Not Defined")
                    expression2 = r => true;
                if (this.cbConnType.Text == "Not Defined")
                    expression3 = r => true;
                if (this.cbStandard.Text == "Not Defined")
                    expression4 = r => true;
                if (this.cbPN.Text == "Not Defined")
                    expression5 = r => true;

                // The nesting order does not change the result, since everything is a conjunction.
                // For example, dimension "Not Defined" with material X gives true AND ConnTypeID =
                // c AND MaterialID = X AND visibility AND StandardID = s AND pnID = p.
                List<Flange> list = entities.Flange
                    .Where(csFilter.AndAlso<Flange>(csFilter.AndAlso<Flange>(csFilter.AndAlso<Flange>(csFilter.AndAlso<Flange>(csFilter.AndAlso<Flange>(expression1, expression3), expression2), expression6), expression4), expression5))
                    .ToList<Flange>();

                // The list is cleared before refilling. Subitem order must match the designer's
                // thirteen column headers, and the first one is the ID column, which has width 0
                // but is read back by btnAdd_Click.
                this.lvFlange.Items.Clear();
                foreach (Flange row in list)
                {
                    // Z and L are nullable and are shown as empty text when they have no value.
                    this.lvFlange.Items.Add(new ListViewItem(new string[] { row.ID.ToStr(), row.Dimension.Name, row.HousingMaterial.Name, row.Standard.Name, row.PressureNominale.Name, row.ConnectionType.Name, row.D.ToStr(), row.k.ToStr(), row.d5.ToStr(), row.d2.ToStr(), row.b.ToStr(), row.Z == null ? "" : row.Z.Value.ToStr(), row.L == null ? "" : row.L.Value.ToStr() }));
                }
            }
        }

        /// <summary>
        /// One handler serves all five combos; any change re-queries with every current filter.
        /// </summary>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadList();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing is saved or placed without a selection; a double-click also ends here if no
            // row is selected.
            if (this.lvFlange.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a flange from the list!");
                return;
            }
            // The flange ID is taken from the hidden first column and parsed with the invariant
            // culture.
            int flangeID = int.Parse(this.lvFlange.SelectedItems[0].SubItems[0].Text, CultureInfo.InvariantCulture);
            ListViewItem selectedItem = this.lvFlange.SelectedItems[0];
            csFlange flange = repoFlange.GetObject(flangeID);
            // The chosen flange's attributes are persisted to settings in both modes, before the
            // branch.
            SaveSelectionCache(flange);
            if (fromFailure)
            {
                _flange = flange;
                this.Close();
            }
            else
            {
                // The current type and blind settings are kept so they can be restored when
                // placement ends, because they are forced to "Normal" and "No" while placing.
                string currentType = Properties.Settings.Default.flangeType;
                string currentBlind = Properties.Settings.Default.flangeBlind;

                Properties.Settings.Default.flangeType = "Normal";
                Properties.Settings.Default.flangeBlind = "No";
                Properties.Settings.Default.Save();

                try
                {
                    // The form is TopMost, so it is moved behind other windows to let the user
                    // pick in the Rhino viewport.
                    this.SendToBack();
                    // Each pass places one flange. The loop ends only when Get returns anything
                    // other than a point, such as a cancel, which restores the saved settings and
                    // returns through the finally block.
                    while (true)
                    {
                        GetPoint point = new GetPoint();
                        point.SetCommandPrompt("Select flange point");
                        point.AcceptNothing(false);
                        Rhino.Input.GetResult result = point.Get();
                        if (result != Rhino.Input.GetResult.Point)
                        {
                            Properties.Settings.Default.flangeType = currentType;
                            Properties.Settings.Default.flangeBlind = currentBlind;
                            Properties.Settings.Default.Save();
                            return;
                        }
                        Point3d location = point.Point();
                        string dimension = selectedItem.SubItems[1].Text;
                        string material = selectedItem.SubItems[2].Text;
                        string standard = this.cbStandard.Text;
                        string pn = this.cbPN.Text;
                        // The flange is oriented on a plane at the picked point, aligned with
                        // world X and Y.
                        Plane position = new Plane(location, Vector3d.XAxis, Vector3d.YAxis);

                        csInnerFlange innerFlange = null;
                        var instanceDefinition = CmdAddFlange.BuildFlangeGeometry(flange, dimension);
                        var innerDefinition = CmdAddFlange.BuildInnerFlangeGeo(false, dimension, Properties.Settings.Default.flangeStandard, material, innerFlange);

                        Guid id = CmdAddFlange.addFlangeToDoc(instanceDefinition, position, 0.0, null, "", dimension, RhinoDoc.ActiveDoc, 0, flange, null);
                        // Redrawing after each placement shows the new flange before the next
                        // point is requested.
                        RhinoDoc.ActiveDoc.Views.Redraw();
                    }
                }
                finally
                {
                    // This runs on every exit from the placement branch, including the normal
                    // return when point picking stops.
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Stores the flange's standard, material, connection type and pressure nominale in user
        /// settings and saves them immediately.
        /// </summary>
        private void SaveSelectionCache(csFlange flange)
        {
            Properties.Settings.Default.flangeStandard = flange.Standard;
            Properties.Settings.Default.flangeMaterial = flange.Material;
            Properties.Settings.Default.flangeConnType = flange.ConnectionType;
            Properties.Settings.Default.flangePressureNominale = flange.PressureNominale;
            Properties.Settings.Default.Save();
        }

        private void lvFlange_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click goes through the same checks and branches as the Add button.
            this.btnAdd.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. It attaches the combo handlers, which Load later detaches and
        /// reattaches, and it leaves cbDimension, lblDimField and gbSelPipe hidden until Load picks
        /// a mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbMaterial = new ComboBox();
            this.label2 = new Label();
            this.cbStandard = new ComboBox();
            this.label3 = new Label();
            this.cbPN = new ComboBox();
            this.label4 = new Label();
            this.btnAdd = new Button();
            this.pictureBox1 = new PictureBox();
            this.lvFlange = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.columnHeader8 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.columnHeader10 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.columnHeader12 = new ColumnHeader();
            this.columnHeader13 = new ColumnHeader();
            this.cbConnType = new ComboBox();
            this.label5 = new Label();
            this.lblDimField = new Label();
            this.cbDimension = new ComboBox();
            this.gbSelPipe = new GroupBox();
            this.label6 = new Label();
            this.lblDimension = new Label();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.gbSelPipe.SuspendLayout();
            base.SuspendLayout();
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(158, 40);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(243, 0x15);
            this.cbMaterial.TabIndex = 3;
            this.cbMaterial.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0x1c, 0x2b);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x35, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Material : ";
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Location = new System.Drawing.Point(158, 0x43);
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.Size = new System.Drawing.Size(243, 0x15);
            this.cbStandard.TabIndex = 5;
            this.cbStandard.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0x1c, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0x3b, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Standard : ";
            this.cbPN.FormattingEnabled = true;
            this.cbPN.Location = new System.Drawing.Point(158, 0x5e);
            this.cbPN.Name = "cbPN";
            this.cbPN.Size = new System.Drawing.Size(243, 0x15);
            this.cbPN.TabIndex = 7;
            this.cbPN.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0x1c, 0x61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x68, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Pressure Nominale : ";
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAdd.Location = new System.Drawing.Point(0x2d3, 0x1c7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(0x4b, 0x17);
            this.btnAdd.TabIndex = 10;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox1.Image = GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(0x27a, 0x10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(0xa4, 0x32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0x1d;
            this.pictureBox1.TabStop = false;
            this.lvFlange.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
            this.lvFlange.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5, this.columnHeader6, this.columnHeader7, this.columnHeader8, this.columnHeader9, this.columnHeader10, this.columnHeader11, this.columnHeader12, this.columnHeader13 });
            this.lvFlange.FullRowSelect = true;
            this.lvFlange.HideSelection = false;
            this.lvFlange.Location = new System.Drawing.Point(12, 0x94);
            this.lvFlange.MultiSelect = false;
            this.lvFlange.Name = "lvFlange";
            this.lvFlange.Size = new System.Drawing.Size(0x312, 0x12d);
            this.lvFlange.TabIndex = 30;
            this.lvFlange.UseCompatibleStateImageBehavior = false;
            this.lvFlange.View = System.Windows.Forms.View.Details;
            this.lvFlange.MouseDoubleClick += new MouseEventHandler(this.lvFlange_MouseDoubleClick);
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 0;
            this.columnHeader2.Text = "Dimension";
            this.columnHeader2.Width = 0x43;
            this.columnHeader3.Text = "Material";
            this.columnHeader3.Width = 100;
            this.columnHeader4.Text = "Standard";
            this.columnHeader5.Text = "PN";
            this.columnHeader6.Text = "ConnType";
            this.columnHeader6.Width = 0x43;
            this.columnHeader7.Text = "D";
            this.columnHeader8.Text = "k";
            this.columnHeader9.Text = "d5";
            this.columnHeader10.Text = "d2";
            this.columnHeader11.Text = "b";
            this.columnHeader12.Text = "Z";
            this.columnHeader13.Text = "L";
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Location = new System.Drawing.Point(158, 0x79);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(243, 0x15);
            this.cbConnType.TabIndex = 0x20;
            this.cbConnType.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0x1c, 0x7c);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0x61, 13);
            this.label5.TabIndex = 0x1f;
            this.label5.Text = "Connection Type : ";
            this.lblDimField.AutoSize = true;
            this.lblDimField.Location = new System.Drawing.Point(0x1c, 0x10);
            this.lblDimField.Name = "lblDimField";
            this.lblDimField.Size = new System.Drawing.Size(0x41, 13);
            this.lblDimField.TabIndex = 0;
            this.lblDimField.Text = "Dimension : ";
            this.lblDimField.Visible = false;
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(158, 13);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(243, 0x15);
            this.cbDimension.TabIndex = 1;
            this.cbDimension.Visible = false;
            this.cbDimension.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
            this.gbSelPipe.Controls.Add(this.label6);
            this.gbSelPipe.Controls.Add(this.lblDimension);
            this.gbSelPipe.Location = new System.Drawing.Point(0x197, 0x2e);
            this.gbSelPipe.Name = "gbSelPipe";
            this.gbSelPipe.Size = new System.Drawing.Size(0xd0, 0x60);
            this.gbSelPipe.TabIndex = 0x21;
            this.gbSelPipe.TabStop = false;
            this.gbSelPipe.Visible = false;
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Arial Black", 9.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label6.ForeColor = Color.FromArgb(0x48, 0x83, 0xd6);
            this.label6.Location = new System.Drawing.Point(40, 0x11);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0x76, 18);
            this.label6.TabIndex = 9;
            this.label6.Text = "SELECTED PIPE";
            this.lblDimension.AutoSize = true;
            this.lblDimension.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDimension.Location = new System.Drawing.Point(0x55, 0x35);
            this.lblDimension.Name = "lblDimension";
            this.lblDimension.Size = new System.Drawing.Size(14, 0x11);
            this.lblDimension.TabIndex = 1;
            this.lblDimension.Text = "-";
            this.lblDimension.TextAlign = ContentAlignment.TopCenter;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(810, 0x1eb);
            base.Controls.Add(this.gbSelPipe);
            base.Controls.Add(this.cbConnType);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.lvFlange);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.cbPN);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.cbStandard);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.cbMaterial);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.cbDimension);
            base.Controls.Add(this.lblDimField);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormAddFlangeWithoutPipe";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add Flange";
            base.TopMost = true;
            base.Load += new EventHandler(this.FormAddFlangeWithoutPipe_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.gbSelPipe.ResumeLayout(false);
            this.gbSelPipe.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
