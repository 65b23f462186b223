namespace GarvaVan.View.Forms
{
    partial class FormSelectHose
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
            this.lblSystem = new System.Windows.Forms.Label();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.lblHoseType = new System.Windows.Forms.Label();
            this.cbHoseType = new System.Windows.Forms.ComboBox();
            this.lvHose = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colInnerDiameter = new System.Windows.Forms.ColumnHeader();
            this.colOuterDiameter = new System.Windows.Forms.ColumnHeader();
            this.colBendRadius = new System.Windows.Forms.ColumnHeader();
            this.colWeight = new System.Windows.Forms.ColumnHeader();
            this.colMaxPressure = new System.Windows.Forms.ColumnHeader();
            this.btnSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSystem
            // 
            this.lblSystem.AutoSize = true;
            this.lblSystem.Location = new System.Drawing.Point(12, 15);
            this.lblSystem.Name = "lblSystem";
            this.lblSystem.Size = new System.Drawing.Size(50, 13);
            this.lblSystem.TabIndex = 0;
            this.lblSystem.Text = "System : ";
            // 
            // cbSystem
            // 
            this.cbSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSystem.FormattingEnabled = true;
            this.cbSystem.Location = new System.Drawing.Point(100, 12);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(212, 21);
            this.cbSystem.TabIndex = 1;
            // 
            // lblHoseType
            // 
            this.lblHoseType.AutoSize = true;
            this.lblHoseType.Location = new System.Drawing.Point(12, 42);
            this.lblHoseType.Name = "lblHoseType";
            this.lblHoseType.Size = new System.Drawing.Size(66, 13);
            this.lblHoseType.TabIndex = 2;
            this.lblHoseType.Text = "Hose Type : ";
            // 
            // cbHoseType
            // 
            this.cbHoseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHoseType.FormattingEnabled = true;
            this.cbHoseType.Location = new System.Drawing.Point(100, 39);
            this.cbHoseType.Name = "cbHoseType";
            this.cbHoseType.Size = new System.Drawing.Size(212, 21);
            this.cbHoseType.TabIndex = 3;
            // 
            // lvHose
            // 
            this.lvHose.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvHose.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colInnerDiameter,
            this.colOuterDiameter,
            this.colBendRadius,
            this.colWeight,
            this.colMaxPressure});
            this.lvHose.FullRowSelect = true;
            this.lvHose.HideSelection = false;
            this.lvHose.Location = new System.Drawing.Point(12, 70);
            this.lvHose.MultiSelect = false;
            this.lvHose.Name = "lvHose";
            this.lvHose.Size = new System.Drawing.Size(520, 187);
            this.lvHose.TabIndex = 4;
            this.lvHose.UseCompatibleStateImageBehavior = false;
            this.lvHose.View = System.Windows.Forms.View.Details;
            this.lvHose.DoubleClick += new System.EventHandler(this.lvHose_DoubleClick);
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 140;
            // 
            // colInnerDiameter
            // 
            this.colInnerDiameter.Text = "ID (mm)";
            this.colInnerDiameter.Width = 70;
            // 
            // colOuterDiameter
            // 
            this.colOuterDiameter.Text = "OD (mm)";
            this.colOuterDiameter.Width = 70;
            // 
            // colBendRadius
            // 
            this.colBendRadius.Text = "Bend Radius (mm)";
            this.colBendRadius.Width = 100;
            // 
            // colWeight
            // 
            this.colWeight.Text = "kg/m";
            this.colWeight.Width = 60;
            // 
            // colMaxPressure
            // 
            this.colMaxPressure.Text = "Max Pressure";
            this.colMaxPressure.Width = 76;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Location = new System.Drawing.Point(432, 265);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(100, 28);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // FormSelectHose
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 305);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.lvHose);
            this.Controls.Add(this.cbHoseType);
            this.Controls.Add(this.lblHoseType);
            this.Controls.Add(this.cbSystem);
            this.Controls.Add(this.lblSystem);
            this.Name = "FormSelectHose";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Hose";
            this.Load += new System.EventHandler(this.FormSelectHose_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSystem;
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.Label lblHoseType;
        private System.Windows.Forms.ComboBox cbHoseType;
        private System.Windows.Forms.ListView lvHose;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colInnerDiameter;
        private System.Windows.Forms.ColumnHeader colOuterDiameter;
        private System.Windows.Forms.ColumnHeader colBendRadius;
        private System.Windows.Forms.ColumnHeader colWeight;
        private System.Windows.Forms.ColumnHeader colMaxPressure;
        private System.Windows.Forms.Button btnSelect;
    }
}
