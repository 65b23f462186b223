namespace GarvaVan
{
    partial class FormPipeLayer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSelect = new System.Windows.Forms.Button();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnNoneIns = new System.Windows.Forms.Button();
            this.btnChilledIns = new System.Windows.Forms.Button();
            this.btnHotIns = new System.Windows.Forms.Button();
            this.tbInsulation = new System.Windows.Forms.TextBox();
            this.lblInsulation = new System.Windows.Forms.Label();
            this.lblSubSystem = new System.Windows.Forms.Label();
            this.cbSubSystem = new System.Windows.Forms.ComboBox();
            this.lblWallThk = new System.Windows.Forms.Label();
            this.cbWallThckns = new System.Windows.Forms.ComboBox();
            this.lblConnType = new System.Windows.Forms.Label();
            this.cbConnType = new System.Windows.Forms.ComboBox();
            this.lblMaterial = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.lblDimension = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblInsThickness = new System.Windows.Forms.Label();
            this.lblThickness = new System.Windows.Forms.Label();
            this.lblInDia = new System.Windows.Forms.Label();
            this.lblOutDia = new System.Windows.Forms.Label();
            this.lblMat = new System.Windows.Forms.Label();
            this.lblDim = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lvPipe = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colDimension = new System.Windows.Forms.ColumnHeader();
            this.colMaterial = new System.Windows.Forms.ColumnHeader();
            this.colConnType = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colOuterDiameter = new System.Windows.Forms.ColumnHeader();
            this.colThickness = new System.Windows.Forms.ColumnHeader();
            this.colDiaxThk = new System.Windows.Forms.ColumnHeader();
            this.lblElbowType = new System.Windows.Forms.Label();
            this.cbElbowType = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Location = new System.Drawing.Point(541, 554);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 2;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // cbSystem
            // 
            this.cbSystem.FormattingEnabled = true;
            this.cbSystem.Location = new System.Drawing.Point(104, 12);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(212, 21);
            this.cbSystem.TabIndex = 0;
            this.cbSystem.SelectedIndexChanged += new System.EventHandler(this.cbSystem_SelectedIndexChanged);
            // 
            // cbDimension
            // 
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(104, 66);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(212, 21);
            this.cbDimension.TabIndex = 1;
            this.cbDimension.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblElbowType);
            this.groupBox1.Controls.Add(this.cbElbowType);
            this.groupBox1.Controls.Add(this.btnNoneIns);
            this.groupBox1.Controls.Add(this.btnChilledIns);
            this.groupBox1.Controls.Add(this.btnHotIns);
            this.groupBox1.Controls.Add(this.tbInsulation);
            this.groupBox1.Controls.Add(this.lblInsulation);
            this.groupBox1.Controls.Add(this.lblSubSystem);
            this.groupBox1.Controls.Add(this.cbSubSystem);
            this.groupBox1.Controls.Add(this.lblWallThk);
            this.groupBox1.Controls.Add(this.cbWallThckns);
            this.groupBox1.Controls.Add(this.lblConnType);
            this.groupBox1.Controls.Add(this.cbConnType);
            this.groupBox1.Controls.Add(this.lblMaterial);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.lblDimension);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.cbDimension);
            this.groupBox1.Controls.Add(this.cbSystem);
            this.groupBox1.Location = new System.Drawing.Point(12, 81);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 235);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // btnNoneIns
            // 
            this.btnNoneIns.Location = new System.Drawing.Point(274, 202);
            this.btnNoneIns.Name = "btnNoneIns";
            this.btnNoneIns.Size = new System.Drawing.Size(43, 20);
            this.btnNoneIns.TabIndex = 21;
            this.btnNoneIns.Text = "None";
            this.btnNoneIns.UseVisualStyleBackColor = true;
            this.btnNoneIns.Click += new System.EventHandler(this.btnNoneIns_Click);
            // 
            // btnChilledIns
            // 
            this.btnChilledIns.Location = new System.Drawing.Point(224, 202);
            this.btnChilledIns.Name = "btnChilledIns";
            this.btnChilledIns.Size = new System.Drawing.Size(50, 20);
            this.btnChilledIns.TabIndex = 20;
            this.btnChilledIns.Text = "Chilled";
            this.btnChilledIns.UseVisualStyleBackColor = true;
            this.btnChilledIns.Click += new System.EventHandler(this.btnChilledIns_Click);
            // 
            // btnHotIns
            // 
            this.btnHotIns.Location = new System.Drawing.Point(184, 202);
            this.btnHotIns.Name = "btnHotIns";
            this.btnHotIns.Size = new System.Drawing.Size(40, 20);
            this.btnHotIns.TabIndex = 19;
            this.btnHotIns.Text = "Hot";
            this.btnHotIns.UseVisualStyleBackColor = true;
            this.btnHotIns.Click += new System.EventHandler(this.btnHotIns_Click);
            // 
            // tbInsulation
            // 
            this.tbInsulation.Location = new System.Drawing.Point(104, 202);
            this.tbInsulation.Name = "tbInsulation";
            this.tbInsulation.Size = new System.Drawing.Size(77, 20);
            this.tbInsulation.TabIndex = 18;
            this.tbInsulation.TextChanged += new System.EventHandler(this.tbInsulation_TextChanged);
            // 
            // lblInsulation
            // 
            this.lblInsulation.AutoSize = true;
            this.lblInsulation.Location = new System.Drawing.Point(6, 205);
            this.lblInsulation.Name = "lblInsulation";
            this.lblInsulation.Size = new System.Drawing.Size(61, 13);
            this.lblInsulation.TabIndex = 17;
            this.lblInsulation.Text = "Insulation : ";
            // 
            // lblSubSystem
            // 
            this.lblSubSystem.AutoSize = true;
            this.lblSubSystem.Location = new System.Drawing.Point(6, 42);
            this.lblSubSystem.Name = "lblSubSystem";
            this.lblSubSystem.Size = new System.Drawing.Size(69, 13);
            this.lblSubSystem.TabIndex = 16;
            this.lblSubSystem.Text = "SubSystem : ";
            // 
            // cbSubSystem
            // 
            this.cbSubSystem.FormattingEnabled = true;
            this.cbSubSystem.Location = new System.Drawing.Point(104, 39);
            this.cbSubSystem.Name = "cbSubSystem";
            this.cbSubSystem.Size = new System.Drawing.Size(212, 21);
            this.cbSubSystem.TabIndex = 15;
            // 
            // lblWallThk
            // 
            this.lblWallThk.AutoSize = true;
            this.lblWallThk.Location = new System.Drawing.Point(6, 151);
            this.lblWallThk.Name = "lblWallThk";
            this.lblWallThk.Size = new System.Drawing.Size(89, 13);
            this.lblWallThk.TabIndex = 14;
            this.lblWallThk.Text = "Wall Thickness : ";
            // 
            // cbWallThckns
            // 
            this.cbWallThckns.FormattingEnabled = true;
            this.cbWallThckns.Location = new System.Drawing.Point(104, 148);
            this.cbWallThckns.Name = "cbWallThckns";
            this.cbWallThckns.Size = new System.Drawing.Size(212, 21);
            this.cbWallThckns.TabIndex = 13;
            this.cbWallThckns.SelectedIndexChanged += new System.EventHandler(this.cbWallThckns_SelectedIndexChanged);
            // 
            // lblConnType
            // 
            this.lblConnType.AutoSize = true;
            this.lblConnType.Location = new System.Drawing.Point(6, 124);
            this.lblConnType.Name = "lblConnType";
            this.lblConnType.Size = new System.Drawing.Size(94, 13);
            this.lblConnType.TabIndex = 7;
            this.lblConnType.Text = "ConnectionType : ";
            // 
            // cbConnType
            // 
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Location = new System.Drawing.Point(104, 121);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(212, 21);
            this.cbConnType.TabIndex = 6;
            this.cbConnType.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // lblMaterial
            // 
            this.lblMaterial.AutoSize = true;
            this.lblMaterial.Location = new System.Drawing.Point(6, 97);
            this.lblMaterial.Name = "lblMaterial";
            this.lblMaterial.Size = new System.Drawing.Size(53, 13);
            this.lblMaterial.TabIndex = 5;
            this.lblMaterial.Text = "Material : ";
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(104, 94);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(212, 21);
            this.cbMaterial.TabIndex = 4;
            this.cbMaterial.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // lblDimension
            // 
            this.lblDimension.AutoSize = true;
            this.lblDimension.Location = new System.Drawing.Point(6, 69);
            this.lblDimension.Name = "lblDimension";
            this.lblDimension.Size = new System.Drawing.Size(65, 13);
            this.lblDimension.TabIndex = 3;
            this.lblDimension.Text = "Dimension : ";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 15);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(50, 13);
            this.label15.TabIndex = 2;
            this.label15.Text = "System : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblInsThickness);
            this.groupBox2.Controls.Add(this.lblThickness);
            this.groupBox2.Controls.Add(this.lblInDia);
            this.groupBox2.Controls.Add(this.lblOutDia);
            this.groupBox2.Controls.Add(this.lblMat);
            this.groupBox2.Controls.Add(this.lblDim);
            this.groupBox2.Controls.Add(this.lblName);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(349, 72);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(266, 244);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Properties";
            this.groupBox2.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // lblInsThickness
            // 
            this.lblInsThickness.AutoSize = true;
            this.lblInsThickness.Location = new System.Drawing.Point(136, 140);
            this.lblInsThickness.Name = "lblInsThickness";
            this.lblInsThickness.Size = new System.Drawing.Size(10, 13);
            this.lblInsThickness.TabIndex = 13;
            this.lblInsThickness.Text = "-";
            // 
            // lblThickness
            // 
            this.lblThickness.AutoSize = true;
            this.lblThickness.Location = new System.Drawing.Point(136, 121);
            this.lblThickness.Name = "lblThickness";
            this.lblThickness.Size = new System.Drawing.Size(10, 13);
            this.lblThickness.TabIndex = 12;
            this.lblThickness.Text = "-";
            // 
            // lblInDia
            // 
            this.lblInDia.AutoSize = true;
            this.lblInDia.Location = new System.Drawing.Point(136, 102);
            this.lblInDia.Name = "lblInDia";
            this.lblInDia.Size = new System.Drawing.Size(10, 13);
            this.lblInDia.TabIndex = 11;
            this.lblInDia.Text = "-";
            // 
            // lblOutDia
            // 
            this.lblOutDia.AutoSize = true;
            this.lblOutDia.Location = new System.Drawing.Point(136, 83);
            this.lblOutDia.Name = "lblOutDia";
            this.lblOutDia.Size = new System.Drawing.Size(10, 13);
            this.lblOutDia.TabIndex = 10;
            this.lblOutDia.Text = "-";
            // 
            // lblMat
            // 
            this.lblMat.AutoSize = true;
            this.lblMat.Location = new System.Drawing.Point(136, 64);
            this.lblMat.Name = "lblMat";
            this.lblMat.Size = new System.Drawing.Size(10, 13);
            this.lblMat.TabIndex = 9;
            this.lblMat.Text = "-";
            // 
            // lblDim
            // 
            this.lblDim.AutoSize = true;
            this.lblDim.Location = new System.Drawing.Point(136, 45);
            this.lblDim.Name = "lblDim";
            this.lblDim.Size = new System.Drawing.Size(10, 13);
            this.lblDim.TabIndex = 8;
            this.lblDim.Text = "-";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(136, 26);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(10, 13);
            this.lblName.TabIndex = 7;
            this.lblName.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 140);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Insulation Thickness : ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 121);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Thickness : ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Inner Diameter : ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Outer Diameter : ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Material : ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Dimension : ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name : ";
            // 
            // lvPipe
            // 
            this.lvPipe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPipe.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colDimension,
            this.colMaterial,
            this.colConnType,
            this.colID,
            this.colOuterDiameter,
            this.colThickness,
            this.colDiaxThk});
            this.lvPipe.FullRowSelect = true;
            this.lvPipe.HideSelection = false;
            this.lvPipe.Location = new System.Drawing.Point(14, 322);
            this.lvPipe.MultiSelect = false;
            this.lvPipe.Name = "lvPipe";
            this.lvPipe.Size = new System.Drawing.Size(602, 226);
            this.lvPipe.TabIndex = 9;
            this.lvPipe.UseCompatibleStateImageBehavior = false;
            this.lvPipe.View = System.Windows.Forms.View.Details;
            this.lvPipe.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.lvPipe.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvPipe_MouseDoubleClick);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 205;
            // 
            // colDimension
            // 
            this.colDimension.Text = "Dimension";
            this.colDimension.Width = 61;
            // 
            // colMaterial
            // 
            this.colMaterial.DisplayIndex = 3;
            this.colMaterial.Text = "Material";
            this.colMaterial.Width = 130;
            // 
            // colConnType
            // 
            this.colConnType.DisplayIndex = 4;
            this.colConnType.Text = "Connection Type";
            this.colConnType.Width = 130;
            // 
            // colID
            // 
            this.colID.DisplayIndex = 5;
            this.colID.Width = 0;
            // 
            // colOuterDiameter
            // 
            this.colOuterDiameter.DisplayIndex = 6;
            this.colOuterDiameter.Width = 0;
            // 
            // colThickness
            // 
            this.colThickness.DisplayIndex = 7;
            this.colThickness.Width = 0;
            // 
            // colDiaxThk
            // 
            this.colDiaxThk.DisplayIndex = 2;
            this.colDiaxThk.Text = "Dia x Thk";
            this.colDiaxThk.Width = 70;
            // 
            // lblElbowType
            // 
            this.lblElbowType.AutoSize = true;
            this.lblElbowType.Location = new System.Drawing.Point(6, 178);
            this.lblElbowType.Name = "lblElbowType";
            this.lblElbowType.Size = new System.Drawing.Size(72, 13);
            this.lblElbowType.TabIndex = 23;
            this.lblElbowType.Text = "Elbow Type : ";
            // 
            // cbElbowType
            // 
            this.cbElbowType.FormattingEnabled = true;
            this.cbElbowType.Items.AddRange(new object[] {
            "Standard",
            "D2",
            "D3",
            "D5"});
            this.cbElbowType.Location = new System.Drawing.Point(104, 175);
            this.cbElbowType.Name = "cbElbowType";
            this.cbElbowType.Size = new System.Drawing.Size(212, 21);
            this.cbElbowType.TabIndex = 22;
            // 
            // FormPipeLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 590);
            this.Controls.Add(this.lvPipe);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSelect);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(644, 1553);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(644, 553);
            this.Name = "FormPipeLayer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Pipe Layer";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPipeLayer_FormClosing);
            this.Load += new System.EventHandler(this.FormPipeLayer_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal static string layerName;
        internal static string connType;
        internal static string elbowType;
        internal Rhino.DocObjects.RhinoObject pipeObj;
        internal static int selPipeRecId = -1;
        internal static int pipeLibrarySelRecID = -1;
        internal static bool addClicked = false;
        internal static string layerNameWithoutDiaThk;
        internal static string systemName;
        internal static string subSystemName;
        internal static int layerIndex;
        internal static bool fromEditPipe = false;
        internal static int sysId;
        internal static int pipeLayerIndex;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblConnType;
        private System.Windows.Forms.ComboBox cbConnType;
        private System.Windows.Forms.Label lblMaterial;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label lblDimension;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblInsThickness;
        private System.Windows.Forms.Label lblThickness;
        private System.Windows.Forms.Label lblInDia;
        private System.Windows.Forms.Label lblOutDia;
        private System.Windows.Forms.Label lblMat;
        private System.Windows.Forms.Label lblDim;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView lvPipe;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colDimension;
        private System.Windows.Forms.ColumnHeader colMaterial;
        private System.Windows.Forms.ColumnHeader colConnType;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Label lblWallThk;
        private System.Windows.Forms.ComboBox cbWallThckns;
        private System.Windows.Forms.ColumnHeader colOuterDiameter;
        private System.Windows.Forms.ColumnHeader colThickness;
        private System.Windows.Forms.ColumnHeader colDiaxThk;
        private System.Windows.Forms.Label lblSubSystem;
        private System.Windows.Forms.ComboBox cbSubSystem;
        private System.Windows.Forms.Label lblInsulation;
        private System.Windows.Forms.TextBox tbInsulation;
        private System.Windows.Forms.Button btnChilledIns;
        private System.Windows.Forms.Button btnHotIns;
        private System.Windows.Forms.Button btnNoneIns;
        private System.Windows.Forms.Label lblElbowType;
        private System.Windows.Forms.ComboBox cbElbowType;
    }
}
