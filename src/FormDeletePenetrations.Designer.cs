namespace GarvaVan
{
    partial class FormDeletePenetrations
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
            this.lvPen = new System.Windows.Forms.ListView();
            this.colWidth = new System.Windows.Forms.ColumnHeader();
            this.colHeight = new System.Windows.Forms.ColumnHeader();
            this.colThickness = new System.Windows.Forms.ColumnHeader();
            this.colLength = new System.Windows.Forms.ColumnHeader();
            this.colMat = new System.Windows.Forms.ColumnHeader();
            this.colRadius = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.colID = new System.Windows.Forms.ColumnHeader();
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
            this.lvPen.Location = new System.Drawing.Point(11, 12);
            this.lvPen.Name = "lvPen";
            this.lvPen.Size = new System.Drawing.Size(799, 395);
            this.lvPen.TabIndex = 0;
            this.lvPen.UseCompatibleStateImageBehavior = false;
            this.lvPen.View = System.Windows.Forms.View.Details;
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
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(688, 413);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(122, 23);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "Delete Selected";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // FormDeletePenetrations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 450);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lvPen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDeletePenetrations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Delete Penetrations";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormManagePenetrations_Load);
            this.ResumeLayout(false);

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
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ColumnHeader colID;
    }
}
