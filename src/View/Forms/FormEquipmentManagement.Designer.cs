namespace GarvaVan.View.Forms
{
    partial class FormEquipmentManagement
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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbCoGZ = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbCoGY = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbCoGX = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lvConnections = new System.Windows.Forms.ListView();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colDim = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbOut = new System.Windows.Forms.RadioButton();
            this.rbIn = new System.Windows.Forms.RadioButton();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbConnType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnFlipConnectionDir = new System.Windows.Forms.Button();
            this.btnAddConnection = new System.Windows.Forms.Button();
            this.tbEntryName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbConnEntry = new System.Windows.Forms.TextBox();
            this.btnSelectConnectionEntry = new System.Windows.Forms.Button();
            this.btnCreateEquipment = new System.Windows.Forms.Button();
            this.btnSelectEqupmentCoG = new System.Windows.Forms.Button();
            this.tbSelectBlock = new System.Windows.Forms.TextBox();
            this.tbWeight = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbBrand = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSelectEquipmentBlock = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.lvEquipments = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colNamee = new System.Windows.Forms.ColumnHeader();
            this.colBrand = new System.Windows.Forms.ColumnHeader();
            this.colWeight = new System.Windows.Forms.ColumnHeader();
            this.cmConnections = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.cmConnections.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbCoGZ);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbCoGY);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbCoGX);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lvConnections);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.btnCreateEquipment);
            this.groupBox1.Controls.Add(this.btnSelectEqupmentCoG);
            this.groupBox1.Controls.Add(this.tbSelectBlock);
            this.groupBox1.Controls.Add(this.tbWeight);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbBrand);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnSelectEquipmentBlock);
            this.groupBox1.Location = new System.Drawing.Point(12, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(342, 524);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Add New";
            // 
            // tbCoGZ
            // 
            this.tbCoGZ.Location = new System.Drawing.Point(283, 146);
            this.tbCoGZ.Name = "tbCoGZ";
            this.tbCoGZ.Size = new System.Drawing.Size(48, 20);
            this.tbCoGZ.TabIndex = 19;
            this.tbCoGZ.TextChanged += new System.EventHandler(this.tbCoG_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(257, 149);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "Z: ";
            // 
            // tbCoGY
            // 
            this.tbCoGY.Location = new System.Drawing.Point(203, 146);
            this.tbCoGY.Name = "tbCoGY";
            this.tbCoGY.Size = new System.Drawing.Size(48, 20);
            this.tbCoGY.TabIndex = 17;
            this.tbCoGY.TextChanged += new System.EventHandler(this.tbCoG_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(178, 149);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(20, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Y: ";
            // 
            // tbCoGX
            // 
            this.tbCoGX.Location = new System.Drawing.Point(121, 146);
            this.tbCoGX.Name = "tbCoGX";
            this.tbCoGX.Size = new System.Drawing.Size(48, 20);
            this.tbCoGX.TabIndex = 15;
            this.tbCoGX.TextChanged += new System.EventHandler(this.tbCoG_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(95, 149);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "X: ";
            // 
            // lvConnections
            // 
            this.lvConnections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNo,
            this.colName,
            this.colDim,
            this.colType});
            this.lvConnections.FullRowSelect = true;
            this.lvConnections.HideSelection = false;
            this.lvConnections.Location = new System.Drawing.Point(14, 367);
            this.lvConnections.MultiSelect = false;
            this.lvConnections.Name = "lvConnections";
            this.lvConnections.Size = new System.Drawing.Size(317, 122);
            this.lvConnections.TabIndex = 13;
            this.lvConnections.UseCompatibleStateImageBehavior = false;
            this.lvConnections.View = System.Windows.Forms.View.Details;
            this.lvConnections.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvConnections_MouseClick);
            // 
            // colNo
            // 
            this.colNo.Text = "No";
            this.colNo.Width = 30;
            // 
            // colName
            // 
            this.colName.Text = "Connection Name";
            this.colName.Width = 112;
            // 
            // colDim
            // 
            this.colDim.Text = "Dimension";
            this.colDim.Width = 70;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 100;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbOut);
            this.groupBox2.Controls.Add(this.rbIn);
            this.groupBox2.Controls.Add(this.cbDimension);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cbConnType);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.btnFlipConnectionDir);
            this.groupBox2.Controls.Add(this.btnAddConnection);
            this.groupBox2.Controls.Add(this.tbEntryName);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.tbConnEntry);
            this.groupBox2.Controls.Add(this.btnSelectConnectionEntry);
            this.groupBox2.Location = new System.Drawing.Point(14, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(317, 187);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Add Connection";
            // 
            // rbOut
            // 
            this.rbOut.AutoSize = true;
            this.rbOut.Location = new System.Drawing.Point(269, 127);
            this.rbOut.Name = "rbOut";
            this.rbOut.Size = new System.Drawing.Size(42, 17);
            this.rbOut.TabIndex = 20;
            this.rbOut.Text = "Out";
            this.rbOut.UseVisualStyleBackColor = true;
            // 
            // rbIn
            // 
            this.rbIn.AutoSize = true;
            this.rbIn.Checked = true;
            this.rbIn.Location = new System.Drawing.Point(229, 127);
            this.rbIn.Name = "rbIn";
            this.rbIn.Size = new System.Drawing.Size(34, 17);
            this.rbIn.TabIndex = 19;
            this.rbIn.TabStop = true;
            this.rbIn.Text = "In";
            this.rbIn.UseVisualStyleBackColor = true;
            this.rbIn.CheckedChanged += new System.EventHandler(this.updateConnectionConduit);
            // 
            // cbDimension
            // 
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(87, 74);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(224, 21);
            this.cbDimension.TabIndex = 18;
            this.cbDimension.SelectedIndexChanged += new System.EventHandler(this.updateConnectionConduit);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 77);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "Dimension : ";
            // 
            // cbConnType
            // 
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Location = new System.Drawing.Point(87, 45);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(224, 21);
            this.cbConnType.TabIndex = 15;
            this.cbConnType.SelectedIndexChanged += new System.EventHandler(this.updateConnectionConduit);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(40, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Type : ";
            // 
            // btnFlipConnectionDir
            // 
            this.btnFlipConnectionDir.Location = new System.Drawing.Point(12, 158);
            this.btnFlipConnectionDir.Name = "btnFlipConnectionDir";
            this.btnFlipConnectionDir.Size = new System.Drawing.Size(104, 23);
            this.btnFlipConnectionDir.TabIndex = 16;
            this.btnFlipConnectionDir.Text = "Flip Direction";
            this.btnFlipConnectionDir.UseVisualStyleBackColor = true;
            this.btnFlipConnectionDir.Click += new System.EventHandler(this.btnFlipConnectionDir_Click);
            // 
            // btnAddConnection
            // 
            this.btnAddConnection.Location = new System.Drawing.Point(252, 158);
            this.btnAddConnection.Name = "btnAddConnection";
            this.btnAddConnection.Size = new System.Drawing.Size(59, 23);
            this.btnAddConnection.TabIndex = 15;
            this.btnAddConnection.Text = "Add";
            this.btnAddConnection.UseVisualStyleBackColor = true;
            this.btnAddConnection.Click += new System.EventHandler(this.btnAddConnection_Click);
            // 
            // tbEntryName
            // 
            this.tbEntryName.Location = new System.Drawing.Point(87, 101);
            this.tbEntryName.Name = "tbEntryName";
            this.tbEntryName.Size = new System.Drawing.Size(224, 20);
            this.tbEntryName.TabIndex = 14;
            this.tbEntryName.TextChanged += new System.EventHandler(this.updateConnectionConduit);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Entry Name : ";
            // 
            // tbConnEntry
            // 
            this.tbConnEntry.Location = new System.Drawing.Point(87, 19);
            this.tbConnEntry.Name = "tbConnEntry";
            this.tbConnEntry.Size = new System.Drawing.Size(224, 20);
            this.tbConnEntry.TabIndex = 14;
            this.tbConnEntry.Text = "Not Selected";
            // 
            // btnSelectConnectionEntry
            // 
            this.btnSelectConnectionEntry.Location = new System.Drawing.Point(6, 17);
            this.btnSelectConnectionEntry.Name = "btnSelectConnectionEntry";
            this.btnSelectConnectionEntry.Size = new System.Drawing.Size(75, 23);
            this.btnSelectConnectionEntry.TabIndex = 13;
            this.btnSelectConnectionEntry.Text = "Select Entry";
            this.btnSelectConnectionEntry.UseVisualStyleBackColor = true;
            this.btnSelectConnectionEntry.Click += new System.EventHandler(this.btnSelectConnectionEntry_Click);
            // 
            // btnCreateEquipment
            // 
            this.btnCreateEquipment.Location = new System.Drawing.Point(219, 495);
            this.btnCreateEquipment.Name = "btnCreateEquipment";
            this.btnCreateEquipment.Size = new System.Drawing.Size(112, 23);
            this.btnCreateEquipment.TabIndex = 11;
            this.btnCreateEquipment.Text = "Create Equipment";
            this.btnCreateEquipment.UseVisualStyleBackColor = true;
            this.btnCreateEquipment.Click += new System.EventHandler(this.btnCreateEquipment_Click);
            // 
            // btnSelectEqupmentCoG
            // 
            this.btnSelectEqupmentCoG.Location = new System.Drawing.Point(14, 144);
            this.btnSelectEqupmentCoG.Name = "btnSelectEqupmentCoG";
            this.btnSelectEqupmentCoG.Size = new System.Drawing.Size(75, 23);
            this.btnSelectEqupmentCoG.TabIndex = 9;
            this.btnSelectEqupmentCoG.Text = "Select CoG";
            this.btnSelectEqupmentCoG.UseVisualStyleBackColor = true;
            this.btnSelectEqupmentCoG.Click += new System.EventHandler(this.btnSelectEqupmentCoG_Click);
            // 
            // tbSelectBlock
            // 
            this.tbSelectBlock.Location = new System.Drawing.Point(95, 120);
            this.tbSelectBlock.Name = "tbSelectBlock";
            this.tbSelectBlock.Size = new System.Drawing.Size(236, 20);
            this.tbSelectBlock.TabIndex = 8;
            this.tbSelectBlock.Text = "Not Selected";
            // 
            // tbWeight
            // 
            this.tbWeight.Location = new System.Drawing.Point(95, 94);
            this.tbWeight.Name = "tbWeight";
            this.tbWeight.Size = new System.Drawing.Size(236, 20);
            this.tbWeight.TabIndex = 6;
            this.tbWeight.TextChanged += new System.EventHandler(this.tbWeight_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 97);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Weight (Kg) : ";
            // 
            // cbBrand
            // 
            this.cbBrand.FormattingEnabled = true;
            this.cbBrand.Location = new System.Drawing.Point(67, 67);
            this.cbBrand.Name = "cbBrand";
            this.cbBrand.Size = new System.Drawing.Size(264, 21);
            this.cbBrand.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Brand : ";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(67, 41);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(264, 20);
            this.tbName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name : ";
            // 
            // btnSelectEquipmentBlock
            // 
            this.btnSelectEquipmentBlock.Location = new System.Drawing.Point(14, 118);
            this.btnSelectEquipmentBlock.Name = "btnSelectEquipmentBlock";
            this.btnSelectEquipmentBlock.Size = new System.Drawing.Size(75, 23);
            this.btnSelectEquipmentBlock.TabIndex = 0;
            this.btnSelectEquipmentBlock.Text = "Select Block";
            this.btnSelectEquipmentBlock.UseVisualStyleBackColor = true;
            this.btnSelectEquipmentBlock.Click += new System.EventHandler(this.btnSelectEquipmentBlock_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(745, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 27;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnDeleteSelected);
            this.groupBox3.Controls.Add(this.lvEquipments);
            this.groupBox3.Location = new System.Drawing.Point(360, 68);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(549, 524);
            this.groupBox3.TabIndex = 28;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Preview && Delete";
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Location = new System.Drawing.Point(431, 495);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(112, 23);
            this.btnDeleteSelected.TabIndex = 14;
            this.btnDeleteSelected.Text = "Delete Selected";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // lvEquipments
            // 
            this.lvEquipments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colNamee,
            this.colBrand,
            this.colWeight});
            this.lvEquipments.FullRowSelect = true;
            this.lvEquipments.HideSelection = false;
            this.lvEquipments.Location = new System.Drawing.Point(6, 41);
            this.lvEquipments.Name = "lvEquipments";
            this.lvEquipments.Size = new System.Drawing.Size(537, 448);
            this.lvEquipments.TabIndex = 0;
            this.lvEquipments.UseCompatibleStateImageBehavior = false;
            this.lvEquipments.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // colNamee
            // 
            this.colNamee.Text = "Name";
            this.colNamee.Width = 287;
            // 
            // colBrand
            // 
            this.colBrand.Text = "Brand";
            this.colBrand.Width = 137;
            // 
            // colWeight
            // 
            this.colWeight.Text = "Weight (Kg)";
            this.colWeight.Width = 107;
            // 
            // cmConnections
            // 
            this.cmConnections.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteMenuItem});
            this.cmConnections.Name = "cmConnections";
            this.cmConnections.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteMenuItem.Text = "Delete";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
            // 
            // FormEquipmentManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(921, 604);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEquipmentManagement";
            this.Text = "Equipment Management";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEquipmentManagement_FormClosing);
            this.Load += new System.EventHandler(this.FormEquipmentManagement_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.cmConnections.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSelectEquipmentBlock;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbConnEntry;
        private System.Windows.Forms.Button btnSelectConnectionEntry;
        private System.Windows.Forms.Button btnCreateEquipment;
        private System.Windows.Forms.Button btnSelectEqupmentCoG;
        private System.Windows.Forms.TextBox tbSelectBlock;
        private System.Windows.Forms.TextBox tbWeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbBrand;
        private System.Windows.Forms.Button btnFlipConnectionDir;
        private System.Windows.Forms.Button btnAddConnection;
        private System.Windows.Forms.TextBox tbEntryName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView lvConnections;
        private System.Windows.Forms.ColumnHeader colNo;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ComboBox cbConnType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ColumnHeader colDim;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnDeleteSelected;
        private System.Windows.Forms.ListView lvEquipments;
        private System.Windows.Forms.ContextMenuStrip cmConnections;
        private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colNamee;
        private System.Windows.Forms.ColumnHeader colBrand;
        private System.Windows.Forms.ColumnHeader colWeight;
        private System.Windows.Forms.RadioButton rbOut;
        private System.Windows.Forms.RadioButton rbIn;
        private System.Windows.Forms.TextBox tbCoGZ;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbCoGY;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbCoGX;
        private System.Windows.Forms.Label label7;
    }
}
