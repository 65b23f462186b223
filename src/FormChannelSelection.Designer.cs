namespace GarvaVan
{
    partial class FormChannelSelection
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
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colIsolation = new System.Windows.Forms.ColumnHeader();
            this.colMaterial = new System.Windows.Forms.ColumnHeader();
            this.colHeight = new System.Windows.Forms.ColumnHeader();
            this.colWidth = new System.Windows.Forms.ColumnHeader();
            this.colLayerName = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.lvChannel = new System.Windows.Forms.ListView();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbHeight = new System.Windows.Forms.ComboBox();
            this.cbWidth = new System.Windows.Forms.ComboBox();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.lblSubSystem = new System.Windows.Forms.Label();
            this.cbSubSystem = new System.Windows.Forms.ComboBox();
            this.lblIsolation = new System.Windows.Forms.Label();
            this.cbIsolation = new System.Windows.Forms.ComboBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // colID
            // 
            this.colID.Width = 0;
            // 
            // colMaterial
            // 
            this.colMaterial.Text = "Material";
            this.colMaterial.Width = 110;
            // 
            // colIsolation
            // 
            this.colIsolation.Text = "Isolation (mm)";
            this.colIsolation.Width = 90;
            // 
            // colHeight
            // 
            this.colHeight.Text = "Height (mm)";
            this.colHeight.Width = 80;
            // 
            // colWidth
            // 
            this.colWidth.Text = "Width (mm)";
            this.colWidth.Width = 80;
            // 
            // colLayerName
            // 
            this.colLayerName.Text = "Name";
            this.colLayerName.Width = 180;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(125, 142);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Material : ";
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(226, 139);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(212, 21);
            this.cbMaterial.TabIndex = 6;
            this.cbMaterial.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // lvChannel
            // 
            this.lvChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvChannel.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLayerName,
            this.colWidth,
            this.colHeight,
            this.colMaterial,
            this.colIsolation,
            this.colID});
            this.lvChannel.FullRowSelect = true;
            this.lvChannel.HideSelection = false;
            this.lvChannel.Location = new System.Drawing.Point(12, 293);
            this.lvChannel.Name = "lvChannel";
            this.lvChannel.Size = new System.Drawing.Size(552, 187);
            this.lvChannel.TabIndex = 20;
            this.lvChannel.UseCompatibleStateImageBehavior = false;
            this.lvChannel.View = System.Windows.Forms.View.Details;
            this.lvChannel.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvChannel_ColumnClick);
            this.lvChannel.DoubleClick += new System.EventHandler(this.lvChannel_DoubleClick);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(106, 115);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(72, 13);
            this.label17.TabIndex = 5;
            this.label17.Text = "Height (mm) : ";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(109, 88);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(69, 13);
            this.label16.TabIndex = 3;
            this.label16.Text = "Width (mm) : ";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(128, 34);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(50, 13);
            this.label15.TabIndex = 2;
            this.label15.Text = "System : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.cbHeight);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.cbWidth);
            this.groupBox1.Controls.Add(this.cbSystem);
            this.groupBox1.Controls.Add(this.lblSubSystem);
            this.groupBox1.Controls.Add(this.cbSubSystem);
            this.groupBox1.Controls.Add(this.lblIsolation);
            this.groupBox1.Controls.Add(this.cbIsolation);
            this.groupBox1.Location = new System.Drawing.Point(12, 81);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(552, 200);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            // 
            // cbHeight
            // 
            this.cbHeight.FormattingEnabled = true;
            this.cbHeight.Location = new System.Drawing.Point(226, 112);
            this.cbHeight.Name = "cbHeight";
            this.cbHeight.Size = new System.Drawing.Size(212, 21);
            this.cbHeight.TabIndex = 4;
            this.cbHeight.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // cbWidth
            // 
            this.cbWidth.FormattingEnabled = true;
            this.cbWidth.Location = new System.Drawing.Point(226, 85);
            this.cbWidth.Name = "cbWidth";
            this.cbWidth.Size = new System.Drawing.Size(212, 21);
            this.cbWidth.TabIndex = 1;
            this.cbWidth.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // cbSystem
            // 
            this.cbSystem.FormattingEnabled = true;
            this.cbSystem.Location = new System.Drawing.Point(226, 31);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(212, 21);
            this.cbSystem.TabIndex = 0;
            this.cbSystem.SelectedIndexChanged += new System.EventHandler(this.cbSystem_SelectedIndexChanged);
            // 
            // lblSubSystem
            // 
            this.lblSubSystem.AutoSize = true;
            this.lblSubSystem.Location = new System.Drawing.Point(107, 61);
            this.lblSubSystem.Name = "lblSubSystem";
            this.lblSubSystem.Size = new System.Drawing.Size(71, 13);
            this.lblSubSystem.TabIndex = 9;
            this.lblSubSystem.Text = "Sub-System : ";
            // 
            // cbSubSystem
            // 
            this.cbSubSystem.FormattingEnabled = true;
            this.cbSubSystem.Location = new System.Drawing.Point(226, 58);
            this.cbSubSystem.Name = "cbSubSystem";
            this.cbSubSystem.Size = new System.Drawing.Size(212, 21);
            this.cbSubSystem.TabIndex = 8;
            // 
            // lblIsolation
            // 
            this.lblIsolation.AutoSize = true;
            this.lblIsolation.Location = new System.Drawing.Point(93, 169);
            this.lblIsolation.Name = "lblIsolation";
            this.lblIsolation.Size = new System.Drawing.Size(85, 13);
            this.lblIsolation.TabIndex = 11;
            this.lblIsolation.Text = "Isolation (mm) : ";
            // 
            // cbIsolation
            // 
            this.cbIsolation.FormattingEnabled = true;
            this.cbIsolation.Location = new System.Drawing.Point(226, 166);
            this.cbIsolation.Name = "cbIsolation";
            this.cbIsolation.Size = new System.Drawing.Size(212, 21);
            this.cbIsolation.TabIndex = 10;
            this.cbIsolation.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Location = new System.Drawing.Point(489, 486);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 17;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // FormChannelSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(579, 519);
            this.Controls.Add(this.lvChannel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.pictureBox1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(595, 1558);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(595, 558);
            this.Name = "FormChannelSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Channel Selection";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormChannelSelection_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colIsolation;
        private System.Windows.Forms.ColumnHeader colMaterial;
        private System.Windows.Forms.ColumnHeader colHeight;
        private System.Windows.Forms.ColumnHeader colWidth;
        private System.Windows.Forms.ColumnHeader colLayerName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.ListView lvChannel;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbHeight;
        private System.Windows.Forms.ComboBox cbWidth;
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.Label lblSubSystem;
        private System.Windows.Forms.ComboBox cbSubSystem;
        private System.Windows.Forms.Label lblIsolation;
        private System.Windows.Forms.ComboBox cbIsolation;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
