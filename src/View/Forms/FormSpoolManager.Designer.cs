namespace GarvaVan.View.Forms
{
    partial class FormSpoolManager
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

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lvIsometry = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.btnAddIsometry = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvSpool = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnAddSpool = new System.Windows.Forms.Button();
            this.btnCreateLayouts = new System.Windows.Forms.Button();
            this.btnEditSpool = new System.Windows.Forms.Button();
            this.btnDeleteSpools = new System.Windows.Forms.Button();
            this.cbOnlySpools = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.lvIsometry);
            this.groupBox2.Location = new System.Drawing.Point(13, 68);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(208, 370);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Isometry List";
            // 
            // lvIsometry
            // 
            this.lvIsometry.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvIsometry.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName});
            this.lvIsometry.FullRowSelect = true;
            this.lvIsometry.HideSelection = false;
            this.lvIsometry.Location = new System.Drawing.Point(6, 19);
            this.lvIsometry.Name = "lvIsometry";
            this.lvIsometry.Size = new System.Drawing.Size(196, 345);
            this.lvIsometry.TabIndex = 13;
            this.lvIsometry.UseCompatibleStateImageBehavior = false;
            this.lvIsometry.View = System.Windows.Forms.View.Details;
            this.lvIsometry.SelectedIndexChanged += new System.EventHandler(this.lvIsometry_SelectedIndexChanged);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 186;
            // 
            // btnAddIsometry
            // 
            this.btnAddIsometry.Location = new System.Drawing.Point(441, 87);
            this.btnAddIsometry.Name = "btnAddIsometry";
            this.btnAddIsometry.Size = new System.Drawing.Size(151, 23);
            this.btnAddIsometry.TabIndex = 14;
            this.btnAddIsometry.Text = "Add Isometry";
            this.btnAddIsometry.UseVisualStyleBackColor = true;
            this.btnAddIsometry.Click += new System.EventHandler(this.btnAddIsometry_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.lvSpool);
            this.groupBox1.Location = new System.Drawing.Point(227, 68);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(208, 370);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Spools of Isometry";
            // 
            // lvSpool
            // 
            this.lvSpool.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSpool.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvSpool.FullRowSelect = true;
            this.lvSpool.HideSelection = false;
            this.lvSpool.Location = new System.Drawing.Point(6, 19);
            this.lvSpool.Name = "lvSpool";
            this.lvSpool.Size = new System.Drawing.Size(196, 345);
            this.lvSpool.TabIndex = 16;
            this.lvSpool.UseCompatibleStateImageBehavior = false;
            this.lvSpool.View = System.Windows.Forms.View.Details;
            this.lvSpool.SelectedIndexChanged += new System.EventHandler(this.lvSpool_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 186;
            // 
            // btnAddSpool
            // 
            this.btnAddSpool.Location = new System.Drawing.Point(441, 116);
            this.btnAddSpool.Name = "btnAddSpool";
            this.btnAddSpool.Size = new System.Drawing.Size(151, 23);
            this.btnAddSpool.TabIndex = 15;
            this.btnAddSpool.Text = "Add Spool";
            this.btnAddSpool.UseVisualStyleBackColor = true;
            this.btnAddSpool.Click += new System.EventHandler(this.btnAddSpool_Click);
            // 
            // btnCreateLayouts
            // 
            this.btnCreateLayouts.Location = new System.Drawing.Point(441, 203);
            this.btnCreateLayouts.Name = "btnCreateLayouts";
            this.btnCreateLayouts.Size = new System.Drawing.Size(151, 23);
            this.btnCreateLayouts.TabIndex = 18;
            this.btnCreateLayouts.Text = "Create Layouts";
            this.btnCreateLayouts.UseVisualStyleBackColor = true;
            this.btnCreateLayouts.Click += new System.EventHandler(this.btnCreateLayouts_Click);
            // 
            // btnEditSpool
            // 
            this.btnEditSpool.Location = new System.Drawing.Point(441, 145);
            this.btnEditSpool.Name = "btnEditSpool";
            this.btnEditSpool.Size = new System.Drawing.Size(151, 23);
            this.btnEditSpool.TabIndex = 16;
            this.btnEditSpool.Text = "Edit Spool";
            this.btnEditSpool.UseVisualStyleBackColor = true;
            this.btnEditSpool.Click += new System.EventHandler(this.btnEditSpool_Click);
            // 
            // btnDeleteSpools
            // 
            this.btnDeleteSpools.Location = new System.Drawing.Point(441, 174);
            this.btnDeleteSpools.Name = "btnDeleteSpools";
            this.btnDeleteSpools.Size = new System.Drawing.Size(151, 23);
            this.btnDeleteSpools.TabIndex = 17;
            this.btnDeleteSpools.Text = "Delete Spool(s)";
            this.btnDeleteSpools.UseVisualStyleBackColor = true;
            this.btnDeleteSpools.Click += new System.EventHandler(this.btnDeleteSpools_Click);
            // 
            // cbOnlySpools
            // 
            this.cbOnlySpools.AutoSize = true;
            this.cbOnlySpools.Location = new System.Drawing.Point(452, 232);
            this.cbOnlySpools.Name = "cbOnlySpools";
            this.cbOnlySpools.Size = new System.Drawing.Size(127, 17);
            this.cbOnlySpools.TabIndex = 19;
            this.cbOnlySpools.Text = "Only Selected Spools";
            this.cbOnlySpools.UseVisualStyleBackColor = true;
            this.cbOnlySpools.CheckedChanged += new System.EventHandler(this.cbOnlySpools_CheckedChanged);
            // 
            // FormSpoolManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(604, 450);
            this.Controls.Add(this.cbOnlySpools);
            this.Controls.Add(this.btnDeleteSpools);
            this.Controls.Add(this.btnEditSpool);
            this.Controls.Add(this.btnCreateLayouts);
            this.Controls.Add(this.btnAddSpool);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnAddIsometry);
            this.MinimumSize = new System.Drawing.Size(620, 489);
            this.Name = "FormSpoolManager";
            this.Text = "Spool Manager";
            this.Load += new System.EventHandler(this.FormSpoolManager_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ListView lvIsometry;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.Button btnAddIsometry;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lvSpool;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnAddSpool;
        private System.Windows.Forms.Button btnCreateLayouts;
        private System.Windows.Forms.Button btnEditSpool;
        private System.Windows.Forms.Button btnDeleteSpools;
        private System.Windows.Forms.CheckBox cbOnlySpools;
    }
}
