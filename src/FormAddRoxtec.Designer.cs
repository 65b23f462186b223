namespace GarvaVan
{
    partial class FormAddRoxtec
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
            this.lvRoxtec = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.colModuleSpace = new System.Windows.Forms.ColumnHeader();
            this.colMat = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvRoxtec
            // 
            this.lvRoxtec.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colSize,
            this.colModuleSpace,
            this.colMat,
            this.colID});
            this.lvRoxtec.FullRowSelect = true;
            this.lvRoxtec.HideSelection = false;
            this.lvRoxtec.Location = new System.Drawing.Point(11, 12);
            this.lvRoxtec.MultiSelect = false;
            this.lvRoxtec.Name = "lvRoxtec";
            this.lvRoxtec.Size = new System.Drawing.Size(480, 300);
            this.lvRoxtec.TabIndex = 0;
            this.lvRoxtec.UseCompatibleStateImageBehavior = false;
            this.lvRoxtec.View = System.Windows.Forms.View.Details;
            this.lvRoxtec.DoubleClick += new System.EventHandler(this.btnAdd_Click);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 150;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.Width = 100;
            // 
            // colModuleSpace
            // 
            this.colModuleSpace.Text = "Module Space";
            this.colModuleSpace.Width = 100;
            // 
            // colMat
            // 
            this.colMat.Text = "Material";
            this.colMat.Width = 100;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(391, 318);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // FormAddRoxtec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 353);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvRoxtec);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddRoxtec";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Roxtec";
            this.Load += new System.EventHandler(this.FormAddRoxtec_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvRoxtec;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colSize;
        private System.Windows.Forms.ColumnHeader colModuleSpace;
        private System.Windows.Forms.ColumnHeader colMat;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Button btnAdd;
    }
}
