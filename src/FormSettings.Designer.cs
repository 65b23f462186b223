namespace GarvaVan
{
    partial class FormSettings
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
            this.components = new System.ComponentModel.Container();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbSubSystem = new System.Windows.Forms.ComboBox();
            this.lblSubSystem = new System.Windows.Forms.Label();
            this.btnSetColor = new System.Windows.Forms.Button();
            this.cbColor = new System.Windows.Forms.ComboBox();
            this.lblColor = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnAddChamferSys = new System.Windows.Forms.Button();
            this.cbChamferSystem = new System.Windows.Forms.ComboBox();
            this.lvChamferSystems = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnResetCache = new System.Windows.Forms.Button();
            this.cbAutoBuildCrvs = new System.Windows.Forms.CheckBox();
            this.cbAlignChannels = new System.Windows.Forms.CheckBox();
            this.cbMoveAllSamePlaneSegs = new System.Windows.Forms.CheckBox();
            this.cbCategorizeWldElbows = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnLANDbPath = new System.Windows.Forms.Button();
            this.lblLANDbPath = new System.Windows.Forms.Label();
            this.cbOnly90HTrayElbowsAtBOM = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbBOMPurchaseCode = new System.Windows.Forms.CheckBox();
            this.cbBOMPressure = new System.Windows.Forms.CheckBox();
            this.cbBOMStandard = new System.Windows.Forms.CheckBox();
            this.cbBOMQuantity = new System.Windows.Forms.CheckBox();
            this.cbBOMLength = new System.Windows.Forms.CheckBox();
            this.cbBOMDiaThk = new System.Windows.Forms.CheckBox();
            this.cbBOMDimension = new System.Windows.Forms.CheckBox();
            this.cbBOMMaterial = new System.Windows.Forms.CheckBox();
            this.cbBOMType = new System.Windows.Forms.CheckBox();
            this.cbAutoFixShortSegment = new System.Windows.Forms.CheckBox();
            this.cbAddFittingNamesToBOM = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbHotIns = new System.Windows.Forms.TextBox();
            this.tbChilledIns = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblLicenseInfo = new System.Windows.Forms.Label();
            this.cbCategorizeBOMwrtSystems = new System.Windows.Forms.CheckBox();
            this.tbSafeAreaPipeDist = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbSystem
            // 
            this.cbSystem.FormattingEnabled = true;
            this.cbSystem.Location = new System.Drawing.Point(168, 28);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(274, 21);
            this.cbSystem.TabIndex = 0;
            this.cbSystem.SelectedIndexChanged += new System.EventHandler(this.cbSystem_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(112, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "System : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbSubSystem);
            this.groupBox1.Controls.Add(this.lblSubSystem);
            this.groupBox1.Controls.Add(this.btnSetColor);
            this.groupBox1.Controls.Add(this.cbColor);
            this.groupBox1.Controls.Add(this.lblColor);
            this.groupBox1.Controls.Add(this.cbSystem);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 378);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(606, 143);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "System Layer Color";
            // 
            // cbSubSystem
            // 
            this.cbSubSystem.FormattingEnabled = true;
            this.cbSubSystem.Location = new System.Drawing.Point(168, 55);
            this.cbSubSystem.Name = "cbSubSystem";
            this.cbSubSystem.Size = new System.Drawing.Size(274, 21);
            this.cbSubSystem.TabIndex = 6;
            this.cbSubSystem.SelectedIndexChanged += new System.EventHandler(this.cbSubSystem_SelectedIndexChanged);
            // 
            // lblSubSystem
            // 
            this.lblSubSystem.AutoSize = true;
            this.lblSubSystem.Location = new System.Drawing.Point(93, 58);
            this.lblSubSystem.Name = "lblSubSystem";
            this.lblSubSystem.Size = new System.Drawing.Size(69, 13);
            this.lblSubSystem.TabIndex = 7;
            this.lblSubSystem.Text = "SubSystem : ";
            // 
            // btnSetColor
            // 
            this.btnSetColor.Location = new System.Drawing.Point(392, 114);
            this.btnSetColor.Name = "btnSetColor";
            this.btnSetColor.Size = new System.Drawing.Size(50, 23);
            this.btnSetColor.TabIndex = 5;
            this.btnSetColor.Text = "Set";
            this.btnSetColor.UseVisualStyleBackColor = true;
            this.btnSetColor.Click += new System.EventHandler(this.btnSetColor_Click);
            // 
            // cbColor
            // 
            this.cbColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbColor.FormattingEnabled = true;
            this.cbColor.Location = new System.Drawing.Point(168, 82);
            this.cbColor.Name = "cbColor";
            this.cbColor.Size = new System.Drawing.Size(274, 21);
            this.cbColor.TabIndex = 3;
            this.cbColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColor_DrawItem);
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(122, 85);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(40, 13);
            this.lblColor.TabIndex = 4;
            this.lblColor.Text = "Color : ";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnAddChamferSys);
            this.groupBox2.Controls.Add(this.cbChamferSystem);
            this.groupBox2.Controls.Add(this.lvChamferSystems);
            this.groupBox2.Location = new System.Drawing.Point(12, 527);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(606, 146);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Auto transform 90-elbows to 45-elbows";
            // 
            // btnAddChamferSys
            // 
            this.btnAddChamferSys.Location = new System.Drawing.Point(527, 47);
            this.btnAddChamferSys.Name = "btnAddChamferSys";
            this.btnAddChamferSys.Size = new System.Drawing.Size(50, 23);
            this.btnAddChamferSys.TabIndex = 6;
            this.btnAddChamferSys.Text = "Add";
            this.btnAddChamferSys.UseVisualStyleBackColor = true;
            this.btnAddChamferSys.Click += new System.EventHandler(this.btnAddChamferSys_Click);
            // 
            // cbChamferSystem
            // 
            this.cbChamferSystem.FormattingEnabled = true;
            this.cbChamferSystem.Location = new System.Drawing.Point(334, 20);
            this.cbChamferSystem.Name = "cbChamferSystem";
            this.cbChamferSystem.Size = new System.Drawing.Size(243, 21);
            this.cbChamferSystem.TabIndex = 1;
            // 
            // lvChamferSystems
            // 
            this.lvChamferSystems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.colID});
            this.lvChamferSystems.ContextMenuStrip = this.contextMenuStrip;
            this.lvChamferSystems.HideSelection = false;
            this.lvChamferSystems.Location = new System.Drawing.Point(6, 19);
            this.lvChamferSystems.Name = "lvChamferSystems";
            this.lvChamferSystems.Size = new System.Drawing.Size(322, 121);
            this.lvChamferSystems.TabIndex = 0;
            this.lvChamferSystems.UseCompatibleStateImageBehavior = false;
            this.lvChamferSystems.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "System Name";
            this.columnHeader1.Width = 313;
            // 
            // colID
            // 
            this.colID.Text = "ColID";
            this.colID.Width = 0;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Version : ";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(69, 43);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(10, 13);
            this.lblVersion.TabIndex = 8;
            this.lblVersion.Text = "-";
            // 
            // btnResetCache
            // 
            this.btnResetCache.Location = new System.Drawing.Point(12, 341);
            this.btnResetCache.Name = "btnResetCache";
            this.btnResetCache.Size = new System.Drawing.Size(92, 23);
            this.btnResetCache.TabIndex = 9;
            this.btnResetCache.Text = "Reset Cache";
            this.btnResetCache.UseVisualStyleBackColor = true;
            this.btnResetCache.Click += new System.EventHandler(this.btnResetCache_Click);
            // 
            // cbAutoBuildCrvs
            // 
            this.cbAutoBuildCrvs.AutoSize = true;
            this.cbAutoBuildCrvs.Location = new System.Drawing.Point(15, 70);
            this.cbAutoBuildCrvs.Name = "cbAutoBuildCrvs";
            this.cbAutoBuildCrvs.Size = new System.Drawing.Size(131, 17);
            this.cbAutoBuildCrvs.TabIndex = 10;
            this.cbAutoBuildCrvs.Text = "Auto build pipe curves";
            this.cbAutoBuildCrvs.UseVisualStyleBackColor = true;
            this.cbAutoBuildCrvs.CheckedChanged += new System.EventHandler(this.cbAutoBuildCrvs_CheckedChanged);
            // 
            // cbAlignChannels
            // 
            this.cbAlignChannels.AutoSize = true;
            this.cbAlignChannels.Location = new System.Drawing.Point(355, 70);
            this.cbAlignChannels.Name = "cbAlignChannels";
            this.cbAlignChannels.Size = new System.Drawing.Size(229, 17);
            this.cbAlignChannels.TabIndex = 11;
            this.cbAlignChannels.Text = "Align cable tray && channels for not-90\' turns";
            this.cbAlignChannels.UseVisualStyleBackColor = true;
            this.cbAlignChannels.CheckedChanged += new System.EventHandler(this.cbAlignChannels_CheckedChanged);
            // 
            // cbMoveAllSamePlaneSegs
            // 
            this.cbMoveAllSamePlaneSegs.AutoSize = true;
            this.cbMoveAllSamePlaneSegs.Location = new System.Drawing.Point(15, 92);
            this.cbMoveAllSamePlaneSegs.Name = "cbMoveAllSamePlaneSegs";
            this.cbMoveAllSamePlaneSegs.Size = new System.Drawing.Size(213, 17);
            this.cbMoveAllSamePlaneSegs.TabIndex = 12;
            this.cbMoveAllSamePlaneSegs.Text = "Move all same plane segments together";
            this.cbMoveAllSamePlaneSegs.UseVisualStyleBackColor = true;
            this.cbMoveAllSamePlaneSegs.CheckedChanged += new System.EventHandler(this.cbMoveAllSamePlaneSegs_CheckedChanged);
            // 
            // cbCategorizeWldElbows
            // 
            this.cbCategorizeWldElbows.AutoSize = true;
            this.cbCategorizeWldElbows.Location = new System.Drawing.Point(15, 115);
            this.cbCategorizeWldElbows.Name = "cbCategorizeWldElbows";
            this.cbCategorizeWldElbows.Size = new System.Drawing.Size(322, 17);
            this.cbCategorizeWldElbows.TabIndex = 13;
            this.cbCategorizeWldElbows.Text = "Categorize welded subdegree elbows to 45\' && 90\' at BOM table";
            this.cbCategorizeWldElbows.UseVisualStyleBackColor = true;
            this.cbCategorizeWldElbows.CheckedChanged += new System.EventHandler(this.cbCategorizeWldElbows_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(462, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // btnLANDbPath
            // 
            this.btnLANDbPath.Location = new System.Drawing.Point(119, 341);
            this.btnLANDbPath.Name = "btnLANDbPath";
            this.btnLANDbPath.Size = new System.Drawing.Size(92, 23);
            this.btnLANDbPath.TabIndex = 15;
            this.btnLANDbPath.Text = "LAN Db Path";
            this.btnLANDbPath.UseVisualStyleBackColor = true;
            this.btnLANDbPath.Click += new System.EventHandler(this.btnLANDbPath_Click);
            // 
            // lblLANDbPath
            // 
            this.lblLANDbPath.AutoSize = true;
            this.lblLANDbPath.Location = new System.Drawing.Point(217, 346);
            this.lblLANDbPath.Name = "lblLANDbPath";
            this.lblLANDbPath.Size = new System.Drawing.Size(10, 13);
            this.lblLANDbPath.TabIndex = 16;
            this.lblLANDbPath.Text = "-";
            // 
            // cbOnly90HTrayElbowsAtBOM
            // 
            this.cbOnly90HTrayElbowsAtBOM.AutoSize = true;
            this.cbOnly90HTrayElbowsAtBOM.Location = new System.Drawing.Point(15, 138);
            this.cbOnly90HTrayElbowsAtBOM.Name = "cbOnly90HTrayElbowsAtBOM";
            this.cbOnly90HTrayElbowsAtBOM.Size = new System.Drawing.Size(332, 17);
            this.cbOnly90HTrayElbowsAtBOM.TabIndex = 19;
            this.cbOnly90HTrayElbowsAtBOM.Text = "Show only 90\' H elbows for channels and cabletray at BOM table";
            this.cbOnly90HTrayElbowsAtBOM.UseVisualStyleBackColor = true;
            this.cbOnly90HTrayElbowsAtBOM.CheckedChanged += new System.EventHandler(this.cbOnly90HTrayElbowsAtBOM_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbBOMPurchaseCode);
            this.groupBox3.Controls.Add(this.cbBOMPressure);
            this.groupBox3.Controls.Add(this.cbBOMStandard);
            this.groupBox3.Controls.Add(this.cbBOMQuantity);
            this.groupBox3.Controls.Add(this.cbBOMLength);
            this.groupBox3.Controls.Add(this.cbBOMDiaThk);
            this.groupBox3.Controls.Add(this.cbBOMDimension);
            this.groupBox3.Controls.Add(this.cbBOMMaterial);
            this.groupBox3.Controls.Add(this.cbBOMType);
            this.groupBox3.Location = new System.Drawing.Point(12, 218);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(606, 117);
            this.groupBox3.TabIndex = 21;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "BOM Table Columns";
            // 
            // cbBOMPurchaseCode
            // 
            this.cbBOMPurchaseCode.AutoSize = true;
            this.cbBOMPurchaseCode.Location = new System.Drawing.Point(389, 39);
            this.cbBOMPurchaseCode.Name = "cbBOMPurchaseCode";
            this.cbBOMPurchaseCode.Size = new System.Drawing.Size(96, 17);
            this.cbBOMPurchaseCode.TabIndex = 8;
            this.cbBOMPurchaseCode.Text = "PurchaseCode";
            this.cbBOMPurchaseCode.UseVisualStyleBackColor = true;
            this.cbBOMPurchaseCode.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMPressure
            // 
            this.cbBOMPressure.AutoSize = true;
            this.cbBOMPressure.Location = new System.Drawing.Point(314, 62);
            this.cbBOMPressure.Name = "cbBOMPressure";
            this.cbBOMPressure.Size = new System.Drawing.Size(67, 17);
            this.cbBOMPressure.TabIndex = 7;
            this.cbBOMPressure.Text = "Pressure";
            this.cbBOMPressure.UseVisualStyleBackColor = true;
            this.cbBOMPressure.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMStandard
            // 
            this.cbBOMStandard.AutoSize = true;
            this.cbBOMStandard.Location = new System.Drawing.Point(314, 39);
            this.cbBOMStandard.Name = "cbBOMStandard";
            this.cbBOMStandard.Size = new System.Drawing.Size(69, 17);
            this.cbBOMStandard.TabIndex = 6;
            this.cbBOMStandard.Text = "Standard";
            this.cbBOMStandard.UseVisualStyleBackColor = true;
            this.cbBOMStandard.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMQuantity
            // 
            this.cbBOMQuantity.AutoSize = true;
            this.cbBOMQuantity.Location = new System.Drawing.Point(232, 62);
            this.cbBOMQuantity.Name = "cbBOMQuantity";
            this.cbBOMQuantity.Size = new System.Drawing.Size(65, 17);
            this.cbBOMQuantity.TabIndex = 5;
            this.cbBOMQuantity.Text = "Quantity";
            this.cbBOMQuantity.UseVisualStyleBackColor = true;
            this.cbBOMQuantity.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMLength
            // 
            this.cbBOMLength.AutoSize = true;
            this.cbBOMLength.Location = new System.Drawing.Point(232, 39);
            this.cbBOMLength.Name = "cbBOMLength";
            this.cbBOMLength.Size = new System.Drawing.Size(76, 17);
            this.cbBOMLength.TabIndex = 4;
            this.cbBOMLength.Text = "Length (m)";
            this.cbBOMLength.UseVisualStyleBackColor = true;
            this.cbBOMLength.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMDiaThk
            // 
            this.cbBOMDiaThk.AutoSize = true;
            this.cbBOMDiaThk.Location = new System.Drawing.Point(154, 62);
            this.cbBOMDiaThk.Name = "cbBOMDiaThk";
            this.cbBOMDiaThk.Size = new System.Drawing.Size(72, 17);
            this.cbBOMDiaThk.TabIndex = 3;
            this.cbBOMDiaThk.Text = "Dia x Thk";
            this.cbBOMDiaThk.UseVisualStyleBackColor = true;
            this.cbBOMDiaThk.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMDimension
            // 
            this.cbBOMDimension.AutoSize = true;
            this.cbBOMDimension.Location = new System.Drawing.Point(154, 39);
            this.cbBOMDimension.Name = "cbBOMDimension";
            this.cbBOMDimension.Size = new System.Drawing.Size(75, 17);
            this.cbBOMDimension.TabIndex = 2;
            this.cbBOMDimension.Text = "Dimension";
            this.cbBOMDimension.UseVisualStyleBackColor = true;
            this.cbBOMDimension.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMMaterial
            // 
            this.cbBOMMaterial.AutoSize = true;
            this.cbBOMMaterial.Location = new System.Drawing.Point(85, 62);
            this.cbBOMMaterial.Name = "cbBOMMaterial";
            this.cbBOMMaterial.Size = new System.Drawing.Size(63, 17);
            this.cbBOMMaterial.TabIndex = 1;
            this.cbBOMMaterial.Text = "Material";
            this.cbBOMMaterial.UseVisualStyleBackColor = true;
            this.cbBOMMaterial.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbBOMType
            // 
            this.cbBOMType.AutoSize = true;
            this.cbBOMType.Location = new System.Drawing.Point(85, 39);
            this.cbBOMType.Name = "cbBOMType";
            this.cbBOMType.Size = new System.Drawing.Size(50, 17);
            this.cbBOMType.TabIndex = 0;
            this.cbBOMType.Text = "Type";
            this.cbBOMType.UseVisualStyleBackColor = true;
            this.cbBOMType.CheckedChanged += new System.EventHandler(this.cbBOMColumn_CheckedChanged);
            // 
            // cbAutoFixShortSegment
            // 
            this.cbAutoFixShortSegment.AutoSize = true;
            this.cbAutoFixShortSegment.Location = new System.Drawing.Point(355, 92);
            this.cbAutoFixShortSegment.Name = "cbAutoFixShortSegment";
            this.cbAutoFixShortSegment.Size = new System.Drawing.Size(161, 17);
            this.cbAutoFixShortSegment.TabIndex = 22;
            this.cbAutoFixShortSegment.Text = "Auto fix short segment cases";
            this.cbAutoFixShortSegment.UseVisualStyleBackColor = true;
            this.cbAutoFixShortSegment.CheckedChanged += new System.EventHandler(this.cbAutoFixShortSegment_CheckedChanged);
            // 
            // cbAddFittingNamesToBOM
            // 
            this.cbAddFittingNamesToBOM.AutoSize = true;
            this.cbAddFittingNamesToBOM.Location = new System.Drawing.Point(355, 115);
            this.cbAddFittingNamesToBOM.Name = "cbAddFittingNamesToBOM";
            this.cbAddFittingNamesToBOM.Size = new System.Drawing.Size(218, 17);
            this.cbAddFittingNamesToBOM.TabIndex = 23;
            this.cbAddFittingNamesToBOM.Text = "Add fitting names to type column at BOM";
            this.cbAddFittingNamesToBOM.UseVisualStyleBackColor = true;
            this.cbAddFittingNamesToBOM.CheckedChanged += new System.EventHandler(this.cbAddFittingNamesToBOM_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 167);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 13);
            this.label4.TabIndex = 24;
            this.label4.Text = "Hot Insulation : ";
            // 
            // tbHotIns
            // 
            this.tbHotIns.Location = new System.Drawing.Point(111, 164);
            this.tbHotIns.Name = "tbHotIns";
            this.tbHotIns.Size = new System.Drawing.Size(100, 20);
            this.tbHotIns.TabIndex = 25;
            this.tbHotIns.TextChanged += new System.EventHandler(this.tbHotIns_TextChanged);
            // 
            // tbChilledIns
            // 
            this.tbChilledIns.Location = new System.Drawing.Point(111, 190);
            this.tbChilledIns.Name = "tbChilledIns";
            this.tbChilledIns.Size = new System.Drawing.Size(100, 20);
            this.tbChilledIns.TabIndex = 27;
            this.tbChilledIns.TextChanged += new System.EventHandler(this.tbChilledIns_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 193);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "Chilled Insulation : ";
            // 
            // lblLicenseInfo
            // 
            this.lblLicenseInfo.AutoSize = true;
            this.lblLicenseInfo.Location = new System.Drawing.Point(12, 18);
            this.lblLicenseInfo.Name = "lblLicenseInfo";
            this.lblLicenseInfo.Size = new System.Drawing.Size(0, 13);
            this.lblLicenseInfo.TabIndex = 28;
            // 
            // cbCategorizeBOMwrtSystems
            // 
            this.cbCategorizeBOMwrtSystems.AutoSize = true;
            this.cbCategorizeBOMwrtSystems.Location = new System.Drawing.Point(355, 138);
            this.cbCategorizeBOMwrtSystems.Name = "cbCategorizeBOMwrtSystems";
            this.cbCategorizeBOMwrtSystems.Size = new System.Drawing.Size(205, 17);
            this.cbCategorizeBOMwrtSystems.TabIndex = 29;
            this.cbCategorizeBOMwrtSystems.Text = "Categorize BOM according to systems";
            this.cbCategorizeBOMwrtSystems.UseVisualStyleBackColor = true;
            this.cbCategorizeBOMwrtSystems.CheckedChanged += new System.EventHandler(this.cbCategorizeBOMwrtSystems_CheckedChanged);
            // 
            // tbSafeAreaPipeDist
            // 
            this.tbSafeAreaPipeDist.Location = new System.Drawing.Point(515, 161);
            this.tbSafeAreaPipeDist.Name = "tbSafeAreaPipeDist";
            this.tbSafeAreaPipeDist.Size = new System.Drawing.Size(69, 20);
            this.tbSafeAreaPipeDist.TabIndex = 31;
            this.tbSafeAreaPipeDist.TextChanged += new System.EventHandler(this.tbSafeAreaPipeDist_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(352, 164);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(157, 13);
            this.label2.TabIndex = 30;
            this.label2.Text = "Safe Area Pipe Distance (mm) : ";
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 685);
            this.Controls.Add(this.tbSafeAreaPipeDist);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCategorizeBOMwrtSystems);
            this.Controls.Add(this.lblLicenseInfo);
            this.Controls.Add(this.tbChilledIns);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbHotIns);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbAddFittingNamesToBOM);
            this.Controls.Add(this.cbAutoFixShortSegment);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cbOnly90HTrayElbowsAtBOM);
            this.Controls.Add(this.lblLANDbPath);
            this.Controls.Add(this.btnLANDbPath);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbCategorizeWldElbows);
            this.Controls.Add(this.cbMoveAllSamePlaneSegs);
            this.Controls.Add(this.cbAlignChannels);
            this.Controls.Add(this.cbAutoBuildCrvs);
            this.Controls.Add(this.btnResetCache);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_FormClosing);
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbColor;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Button btnSetColor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnAddChamferSys;
        private System.Windows.Forms.ComboBox cbChamferSystem;
        private System.Windows.Forms.ListView lvChamferSystems;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Button btnResetCache;
        private System.Windows.Forms.CheckBox cbAutoBuildCrvs;
        private System.Windows.Forms.CheckBox cbAlignChannels;
        private System.Windows.Forms.CheckBox cbMoveAllSamePlaneSegs;
        private System.Windows.Forms.CheckBox cbCategorizeWldElbows;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnLANDbPath;
        private System.Windows.Forms.Label lblLANDbPath;
        private System.Windows.Forms.CheckBox cbOnly90HTrayElbowsAtBOM;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox cbBOMType;
        private System.Windows.Forms.CheckBox cbBOMQuantity;
        private System.Windows.Forms.CheckBox cbBOMLength;
        private System.Windows.Forms.CheckBox cbBOMDiaThk;
        private System.Windows.Forms.CheckBox cbBOMDimension;
        private System.Windows.Forms.CheckBox cbBOMMaterial;
        private System.Windows.Forms.CheckBox cbBOMPressure;
        private System.Windows.Forms.CheckBox cbBOMStandard;
        private System.Windows.Forms.CheckBox cbBOMPurchaseCode;
        private System.Windows.Forms.CheckBox cbAutoFixShortSegment;
        private System.Windows.Forms.CheckBox cbAddFittingNamesToBOM;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbHotIns;
        private System.Windows.Forms.TextBox tbChilledIns;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblLicenseInfo;
        private System.Windows.Forms.CheckBox cbCategorizeBOMwrtSystems;
        private System.Windows.Forms.ComboBox cbSubSystem;
        private System.Windows.Forms.Label lblSubSystem;
        private System.Windows.Forms.TextBox tbSafeAreaPipeDist;
        private System.Windows.Forms.Label label2;
    }
}
