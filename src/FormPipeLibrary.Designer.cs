namespace GarvaVan
{
    partial class FormPipeLibrary
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbLayerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbOutDiameter = new System.Windows.Forms.TextBox();
            this.tbInnerDiameter = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbThickness = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbBend90Rad = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbBend45Rad = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.cbElbowType = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbInsThickness = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbConnType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnDeletePipe = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.cbEditConnType = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.cbLayerName = new System.Windows.Forms.ComboBox();
            this.tbEditInsulationThickness = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.cbEditElbowType = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.cbEditStandard = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tbEditBend45Rad = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.tbEditBend90Rad = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.tbEditThickness = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.tbEditInnerDiameter = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.tbEditOuterDiameter = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.cbEditMaterial = new System.Windows.Forms.ComboBox();
            this.label39 = new System.Windows.Forms.Label();
            this.cbEditDimension = new System.Windows.Forms.ComboBox();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.btnBringFrom = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "LayerName : ";
            // 
            // tbLayerName
            // 
            this.tbLayerName.Enabled = false;
            this.tbLayerName.Location = new System.Drawing.Point(153, 27);
            this.tbLayerName.Name = "tbLayerName";
            this.tbLayerName.Size = new System.Drawing.Size(204, 20);
            this.tbLayerName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 112);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Dimension : ";
            // 
            // cbDimension
            // 
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(153, 109);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(204, 21);
            this.cbDimension.TabIndex = 2;
            this.cbDimension.TextChanged += new System.EventHandler(this.UpdateLayerName);
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(153, 136);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(204, 21);
            this.cbMaterial.TabIndex = 3;
            this.cbMaterial.TextChanged += new System.EventHandler(this.UpdateLayerName);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(66, 139);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Material : ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "OuterDiameter : ";
            // 
            // tbOutDiameter
            // 
            this.tbOutDiameter.Location = new System.Drawing.Point(153, 163);
            this.tbOutDiameter.Name = "tbOutDiameter";
            this.tbOutDiameter.Size = new System.Drawing.Size(204, 20);
            this.tbOutDiameter.TabIndex = 4;
            this.tbOutDiameter.TextChanged += new System.EventHandler(this.tbDiameter_TextChanged);
            // 
            // tbInnerDiameter
            // 
            this.tbInnerDiameter.Location = new System.Drawing.Point(153, 189);
            this.tbInnerDiameter.Name = "tbInnerDiameter";
            this.tbInnerDiameter.ReadOnly = true;
            this.tbInnerDiameter.Size = new System.Drawing.Size(204, 20);
            this.tbInnerDiameter.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(37, 192);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "InnerDiameter : ";
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(153, 241);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(204, 20);
            this.tbThickness.TabIndex = 7;
            this.tbThickness.TextChanged += new System.EventHandler(this.tbDiameter_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(54, 244);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Thickness : ";
            // 
            // tbBend90Rad
            // 
            this.tbBend90Rad.Location = new System.Drawing.Point(153, 267);
            this.tbBend90Rad.Name = "tbBend90Rad";
            this.tbBend90Rad.Size = new System.Drawing.Size(204, 20);
            this.tbBend90Rad.TabIndex = 8;
            this.tbBend90Rad.TextChanged += new System.EventHandler(this.tbBend90Rad_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(46, 270);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Bend90Rad : ";
            // 
            // tbBend45Rad
            // 
            this.tbBend45Rad.Location = new System.Drawing.Point(153, 293);
            this.tbBend45Rad.Name = "tbBend45Rad";
            this.tbBend45Rad.Size = new System.Drawing.Size(204, 20);
            this.tbBend45Rad.TabIndex = 9;
            this.tbBend45Rad.TextChanged += new System.EventHandler(this.tbBend45Rad_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(46, 296);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Bend45Rad : ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(60, 324);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Standard : ";
            // 
            // cbStandard
            // 
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Location = new System.Drawing.Point(153, 321);
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.Size = new System.Drawing.Size(204, 21);
            this.cbStandard.TabIndex = 11;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(282, 431);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "Add";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbElbowType
            // 
            this.cbElbowType.FormattingEnabled = true;
            this.cbElbowType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit",
            "Bended"});
            this.cbElbowType.Location = new System.Drawing.Point(153, 348);
            this.cbElbowType.Name = "cbElbowType";
            this.cbElbowType.Size = new System.Drawing.Size(204, 21);
            this.cbElbowType.TabIndex = 12;
            this.cbElbowType.SelectedIndexChanged += new System.EventHandler(this.cbElbowType_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(47, 351);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "Elbow Type : ";
            // 
            // tbInsThickness
            // 
            this.tbInsThickness.Location = new System.Drawing.Point(153, 215);
            this.tbInsThickness.Name = "tbInsThickness";
            this.tbInsThickness.Size = new System.Drawing.Size(204, 20);
            this.tbInsThickness.TabIndex = 6;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 218);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(113, 13);
            this.label12.TabIndex = 23;
            this.label12.Text = "Insulation Thickness : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnBringFrom);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.cbConnType);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.tbInsThickness);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cbElbowType);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.cbStandard);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbBend45Rad);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbBend90Rad);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbThickness);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbInnerDiameter);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbOutDiameter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbDimension);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbLayerName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(10, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(363, 460);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Add New";
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(174, 52);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(179, 13);
            this.label14.TabIndex = 26;
            this.label14.Text = "Format : \"DIMENSION_MATERIAL\"";
            // 
            // cbConnType
            // 
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit",
            "Bended"});
            this.cbConnType.Location = new System.Drawing.Point(153, 375);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(204, 21);
            this.cbConnType.TabIndex = 13;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(22, 378);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(97, 13);
            this.label13.TabIndex = 25;
            this.label13.Text = "Connection Type : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(599, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 25;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnDeletePipe);
            this.groupBox3.Controls.Add(this.btnUpdate);
            this.groupBox3.Controls.Add(this.cbEditConnType);
            this.groupBox3.Controls.Add(this.label29);
            this.groupBox3.Controls.Add(this.cbLayerName);
            this.groupBox3.Controls.Add(this.tbEditInsulationThickness);
            this.groupBox3.Controls.Add(this.label30);
            this.groupBox3.Controls.Add(this.cbEditElbowType);
            this.groupBox3.Controls.Add(this.label31);
            this.groupBox3.Controls.Add(this.cbEditStandard);
            this.groupBox3.Controls.Add(this.label32);
            this.groupBox3.Controls.Add(this.tbEditBend45Rad);
            this.groupBox3.Controls.Add(this.label34);
            this.groupBox3.Controls.Add(this.tbEditBend90Rad);
            this.groupBox3.Controls.Add(this.label35);
            this.groupBox3.Controls.Add(this.tbEditThickness);
            this.groupBox3.Controls.Add(this.label36);
            this.groupBox3.Controls.Add(this.tbEditInnerDiameter);
            this.groupBox3.Controls.Add(this.label37);
            this.groupBox3.Controls.Add(this.tbEditOuterDiameter);
            this.groupBox3.Controls.Add(this.label38);
            this.groupBox3.Controls.Add(this.cbEditMaterial);
            this.groupBox3.Controls.Add(this.label39);
            this.groupBox3.Controls.Add(this.cbEditDimension);
            this.groupBox3.Controls.Add(this.label40);
            this.groupBox3.Controls.Add(this.label41);
            this.groupBox3.Location = new System.Drawing.Point(379, 58);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(384, 460);
            this.groupBox3.TabIndex = 31;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Edit";
            // 
            // btnDeletePipe
            // 
            this.btnDeletePipe.Location = new System.Drawing.Point(222, 426);
            this.btnDeletePipe.Name = "btnDeletePipe";
            this.btnDeletePipe.Size = new System.Drawing.Size(75, 28);
            this.btnDeletePipe.TabIndex = 32;
            this.btnDeletePipe.Text = "Delete Pipe";
            this.btnDeletePipe.UseVisualStyleBackColor = true;
            this.btnDeletePipe.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(303, 426);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 28);
            this.btnUpdate.TabIndex = 30;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // cbEditConnType
            // 
            this.cbEditConnType.FormattingEnabled = true;
            this.cbEditConnType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit"});
            this.cbEditConnType.Location = new System.Drawing.Point(168, 375);
            this.cbEditConnType.Name = "cbEditConnType";
            this.cbEditConnType.Size = new System.Drawing.Size(210, 21);
            this.cbEditConnType.TabIndex = 25;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(22, 378);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(97, 13);
            this.label29.TabIndex = 26;
            this.label29.Text = "Connection Type : ";
            // 
            // cbLayerName
            // 
            this.cbLayerName.FormattingEnabled = true;
            this.cbLayerName.Location = new System.Drawing.Point(168, 79);
            this.cbLayerName.Name = "cbLayerName";
            this.cbLayerName.Size = new System.Drawing.Size(210, 21);
            this.cbLayerName.TabIndex = 24;
            this.cbLayerName.SelectedIndexChanged += new System.EventHandler(this.cbLayerName_SelectedIndexChanged);
            // 
            // tbEditInsulationThickness
            // 
            this.tbEditInsulationThickness.Location = new System.Drawing.Point(168, 215);
            this.tbEditInsulationThickness.Name = "tbEditInsulationThickness";
            this.tbEditInsulationThickness.Size = new System.Drawing.Size(210, 20);
            this.tbEditInsulationThickness.TabIndex = 5;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(6, 218);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(113, 13);
            this.label30.TabIndex = 23;
            this.label30.Text = "Insulation Thickness : ";
            // 
            // cbEditElbowType
            // 
            this.cbEditElbowType.FormattingEnabled = true;
            this.cbEditElbowType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit",
            "Bended"});
            this.cbEditElbowType.Location = new System.Drawing.Point(168, 348);
            this.cbEditElbowType.Name = "cbEditElbowType";
            this.cbEditElbowType.Size = new System.Drawing.Size(210, 21);
            this.cbEditElbowType.TabIndex = 11;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(47, 351);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(72, 13);
            this.label31.TabIndex = 21;
            this.label31.Text = "Elbow Type : ";
            // 
            // cbEditStandard
            // 
            this.cbEditStandard.FormattingEnabled = true;
            this.cbEditStandard.Location = new System.Drawing.Point(168, 321);
            this.cbEditStandard.Name = "cbEditStandard";
            this.cbEditStandard.Size = new System.Drawing.Size(210, 21);
            this.cbEditStandard.TabIndex = 10;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(60, 324);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(59, 13);
            this.label32.TabIndex = 18;
            this.label32.Text = "Standard : ";
            // 
            // tbEditBend45Rad
            // 
            this.tbEditBend45Rad.Location = new System.Drawing.Point(168, 293);
            this.tbEditBend45Rad.Name = "tbEditBend45Rad";
            this.tbEditBend45Rad.Size = new System.Drawing.Size(210, 20);
            this.tbEditBend45Rad.TabIndex = 8;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(46, 296);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(73, 13);
            this.label34.TabIndex = 14;
            this.label34.Text = "Bend45Rad : ";
            // 
            // tbEditBend90Rad
            // 
            this.tbEditBend90Rad.Location = new System.Drawing.Point(168, 267);
            this.tbEditBend90Rad.Name = "tbEditBend90Rad";
            this.tbEditBend90Rad.Size = new System.Drawing.Size(210, 20);
            this.tbEditBend90Rad.TabIndex = 7;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(46, 270);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(73, 13);
            this.label35.TabIndex = 12;
            this.label35.Text = "Bend90Rad : ";
            // 
            // tbEditThickness
            // 
            this.tbEditThickness.Location = new System.Drawing.Point(168, 241);
            this.tbEditThickness.Name = "tbEditThickness";
            this.tbEditThickness.Size = new System.Drawing.Size(210, 20);
            this.tbEditThickness.TabIndex = 6;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(54, 244);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(65, 13);
            this.label36.TabIndex = 10;
            this.label36.Text = "Thickness : ";
            // 
            // tbEditInnerDiameter
            // 
            this.tbEditInnerDiameter.Location = new System.Drawing.Point(168, 189);
            this.tbEditInnerDiameter.Name = "tbEditInnerDiameter";
            this.tbEditInnerDiameter.Size = new System.Drawing.Size(210, 20);
            this.tbEditInnerDiameter.TabIndex = 4;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(37, 192);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(82, 13);
            this.label37.TabIndex = 8;
            this.label37.Text = "InnerDiameter : ";
            // 
            // tbEditOuterDiameter
            // 
            this.tbEditOuterDiameter.Location = new System.Drawing.Point(168, 163);
            this.tbEditOuterDiameter.Name = "tbEditOuterDiameter";
            this.tbEditOuterDiameter.Size = new System.Drawing.Size(210, 20);
            this.tbEditOuterDiameter.TabIndex = 3;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(35, 166);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(84, 13);
            this.label38.TabIndex = 6;
            this.label38.Text = "OuterDiameter : ";
            // 
            // cbEditMaterial
            // 
            this.cbEditMaterial.FormattingEnabled = true;
            this.cbEditMaterial.Location = new System.Drawing.Point(168, 136);
            this.cbEditMaterial.Name = "cbEditMaterial";
            this.cbEditMaterial.Size = new System.Drawing.Size(210, 21);
            this.cbEditMaterial.TabIndex = 2;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(66, 139);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(53, 13);
            this.label39.TabIndex = 4;
            this.label39.Text = "Material : ";
            // 
            // cbEditDimension
            // 
            this.cbEditDimension.FormattingEnabled = true;
            this.cbEditDimension.Location = new System.Drawing.Point(168, 109);
            this.cbEditDimension.Name = "cbEditDimension";
            this.cbEditDimension.Size = new System.Drawing.Size(210, 21);
            this.cbEditDimension.TabIndex = 1;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(54, 112);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(65, 13);
            this.label40.TabIndex = 2;
            this.label40.Text = "Dimension : ";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(49, 82);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(70, 13);
            this.label41.TabIndex = 0;
            this.label41.Text = "LayerName : ";
            // 
            // btnBringFrom
            // 
            this.btnBringFrom.Location = new System.Drawing.Point(266, 79);
            this.btnBringFrom.Name = "btnBringFrom";
            this.btnBringFrom.Size = new System.Drawing.Size(91, 23);
            this.btnBringFrom.TabIndex = 29;
            this.btnBringFrom.Text = "Bring From";
            this.btnBringFrom.UseVisualStyleBackColor = true;
            this.btnBringFrom.Click += new System.EventHandler(this.btnBringFrom_Click);
            // 
            // FormPipeLibrary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(775, 528);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPipeLibrary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pipe Library";
            this.Load += new System.EventHandler(this.FormAddPipeType_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbLayerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbOutDiameter;
        private System.Windows.Forms.TextBox tbInnerDiameter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbThickness;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbBend90Rad;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbBend45Rad;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox cbElbowType;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbInsThickness;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbConnType;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnDeletePipe;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.ComboBox cbEditConnType;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox cbLayerName;
        private System.Windows.Forms.TextBox tbEditInsulationThickness;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.ComboBox cbEditElbowType;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cbEditStandard;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox tbEditBend45Rad;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox tbEditBend90Rad;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox tbEditThickness;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox tbEditInnerDiameter;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox tbEditOuterDiameter;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.ComboBox cbEditMaterial;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox cbEditDimension;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Button btnBringFrom;
    }
}
