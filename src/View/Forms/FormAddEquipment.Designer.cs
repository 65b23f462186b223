namespace GarvaVan.View.Forms
{
    partial class FormAddEquipment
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
            this.lvEquipments = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colBrand = new System.Windows.Forms.ColumnHeader();
            this.colWeight = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSystem = new System.Windows.Forms.ComboBox();
            this.btnPlace = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvEquipments
            // 
            this.lvEquipments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colID,
            this.colName,
            this.colBrand,
            this.colWeight});
            this.lvEquipments.FullRowSelect = true;
            this.lvEquipments.HideSelection = false;
            this.lvEquipments.Location = new System.Drawing.Point(12, 12);
            this.lvEquipments.MultiSelect = false;
            this.lvEquipments.Name = "lvEquipments";
            this.lvEquipments.Size = new System.Drawing.Size(410, 300);
            this.lvEquipments.TabIndex = 0;
            this.lvEquipments.UseCompatibleStateImageBehavior = false;
            this.lvEquipments.View = System.Windows.Forms.View.Details;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 200;
            // 
            // colBrand
            // 
            this.colBrand.Text = "Brand";
            this.colBrand.Width = 110;
            // 
            // colWeight
            // 
            this.colWeight.Text = "Weight (Kg)";
            this.colWeight.Width = 80;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 324);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "System";
            // 
            // cbSystem
            // 
            this.cbSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSystem.Location = new System.Drawing.Point(64, 321);
            this.cbSystem.Name = "cbSystem";
            this.cbSystem.Size = new System.Drawing.Size(200, 21);
            this.cbSystem.TabIndex = 2;
            // 
            // btnPlace
            // 
            this.btnPlace.Location = new System.Drawing.Point(292, 319);
            this.btnPlace.Name = "btnPlace";
            this.btnPlace.Size = new System.Drawing.Size(130, 23);
            this.btnPlace.TabIndex = 3;
            this.btnPlace.Text = "Place Equipment";
            this.btnPlace.UseVisualStyleBackColor = true;
            this.btnPlace.Click += new System.EventHandler(this.btnPlace_Click);
            // 
            // FormAddEquipment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 354);
            this.Controls.Add(this.lvEquipments);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbSystem);
            this.Controls.Add(this.btnPlace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddEquipment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Equipment";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormAddEquipment_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvEquipments;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colBrand;
        private System.Windows.Forms.ColumnHeader colWeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbSystem;
        private System.Windows.Forms.Button btnPlace;
    }
}
