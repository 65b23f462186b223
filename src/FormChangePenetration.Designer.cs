namespace GarvaVan
{
    partial class FormChangePenetration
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
            this.lvPen = new System.Windows.Forms.ListView();
            this.colWidth = new System.Windows.Forms.ColumnHeader();
            this.colHeight = new System.Windows.Forms.ColumnHeader();
            this.colThickness = new System.Windows.Forms.ColumnHeader();
            this.colLength = new System.Windows.Forms.ColumnHeader();
            this.colMat = new System.Windows.Forms.ColumnHeader();
            this.colRadius = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.btnChange = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbWidth = new System.Windows.Forms.ComboBox();
            this.cbHeight = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbThickness = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbLength = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvPen
            // 
            this.lvPen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colWidth,
            this.colHeight,
            this.colThickness,
            this.colLength,
            this.colMat,
            this.colRadius,
            this.colType,
            this.colID});
            this.lvPen.FullRowSelect = true;
            this.lvPen.HideSelection = false;
            this.lvPen.Location = new System.Drawing.Point(14, 144);
            this.lvPen.MultiSelect = false;
            this.lvPen.Name = "lvPen";
            this.lvPen.Size = new System.Drawing.Size(799, 395);
            this.lvPen.TabIndex = 2;
            this.lvPen.UseCompatibleStateImageBehavior = false;
            this.lvPen.View = System.Windows.Forms.View.Details;
            this.lvPen.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvPen_ColumnClick);
            this.lvPen.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvPen_MouseDoubleClick);
            // 
            // colWidth
            // 
            this.colWidth.Text = "Width";
            this.colWidth.Width = 100;
            // 
            // colHeight
            // 
            this.colHeight.Text = "Height";
            this.colHeight.Width = 100;
            // 
            // colThickness
            // 
            this.colThickness.Text = "Thickness";
            this.colThickness.Width = 100;
            // 
            // colLength
            // 
            this.colLength.Text = "Length";
            this.colLength.Width = 100;
            // 
            // colMat
            // 
            this.colMat.Text = "Material";
            this.colMat.Width = 100;
            // 
            // colRadius
            // 
            this.colRadius.Text = "Radius";
            this.colRadius.Width = 100;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 100;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(718, 545);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(82, 23);
            this.btnChange.TabIndex = 3;
            this.btnChange.Text = "Change";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Width : ";
            // 
            // cbWidth
            // 
            this.cbWidth.FormattingEnabled = true;
            this.cbWidth.Location = new System.Drawing.Point(83, 23);
            this.cbWidth.Name = "cbWidth";
            this.cbWidth.Size = new System.Drawing.Size(219, 21);
            this.cbWidth.TabIndex = 5;
            this.cbWidth.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // cbHeight
            // 
            this.cbHeight.FormattingEnabled = true;
            this.cbHeight.Location = new System.Drawing.Point(83, 50);
            this.cbHeight.Name = "cbHeight";
            this.cbHeight.Size = new System.Drawing.Size(219, 21);
            this.cbHeight.TabIndex = 7;
            this.cbHeight.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Height : ";
            // 
            // cbThickness
            // 
            this.cbThickness.FormattingEnabled = true;
            this.cbThickness.Location = new System.Drawing.Point(83, 77);
            this.cbThickness.Name = "cbThickness";
            this.cbThickness.Size = new System.Drawing.Size(219, 21);
            this.cbThickness.TabIndex = 9;
            this.cbThickness.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Thickness : ";
            // 
            // cbLength
            // 
            this.cbLength.FormattingEnabled = true;
            this.cbLength.Location = new System.Drawing.Point(83, 104);
            this.cbLength.Name = "cbLength";
            this.cbLength.Size = new System.Drawing.Size(219, 21);
            this.cbLength.TabIndex = 11;
            this.cbLength.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 107);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Length : ";
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(392, 23);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(219, 21);
            this.cbMaterial.TabIndex = 13;
            this.cbMaterial.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(333, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Material : ";
            // 
            // cbType
            // 
            this.cbType.FormattingEnabled = true;
            this.cbType.Location = new System.Drawing.Point(392, 50);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(219, 21);
            this.cbType.TabIndex = 15;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(333, 53);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Type : ";
            // 
            // FormChangePenetration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 580);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cbLength);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbThickness);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbHeight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbWidth);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lvPen);
            this.Controls.Add(this.btnChange);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangePenetration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Penetration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormChangePenetration_FormClosing);
            this.Load += new System.EventHandler(this.FormChangePenetration_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvPen;
        private System.Windows.Forms.ColumnHeader colWidth;
        private System.Windows.Forms.ColumnHeader colHeight;
        private System.Windows.Forms.ColumnHeader colThickness;
        private System.Windows.Forms.ColumnHeader colLength;
        private System.Windows.Forms.ColumnHeader colMat;
        private System.Windows.Forms.ColumnHeader colRadius;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbWidth;
        private System.Windows.Forms.ComboBox cbHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbThickness;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbLength;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label label6;
    }
}
