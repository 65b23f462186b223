namespace GarvaVan.View.Forms
{
    partial class FormRoxtecManagement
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
            this.colMaterial = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSize = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbModuleSpace = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.btnSelectBlock = new System.Windows.Forms.Button();
            this.tbSelectBlock = new System.Windows.Forms.TextBox();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvRoxtec
            // 
            this.lvRoxtec.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colSize,
            this.colModuleSpace,
            this.colMaterial,
            this.colID});
            this.lvRoxtec.FullRowSelect = true;
            this.lvRoxtec.HideSelection = false;
            this.lvRoxtec.Location = new System.Drawing.Point(12, 12);
            this.lvRoxtec.Name = "lvRoxtec";
            this.lvRoxtec.Size = new System.Drawing.Size(420, 300);
            this.lvRoxtec.TabIndex = 0;
            this.lvRoxtec.UseCompatibleStateImageBehavior = false;
            this.lvRoxtec.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 120;
            // 
            // colSize
            // 
            this.colSize.Text = "Size";
            this.colSize.Width = 80;
            // 
            // colModuleSpace
            // 
            this.colModuleSpace.Text = "Module Space";
            this.colModuleSpace.Width = 90;
            // 
            // colMaterial
            // 
            this.colMaterial.Text = "Material";
            this.colMaterial.Width = 100;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(450, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name :";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(550, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(150, 20);
            this.tbName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(450, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Size :";
            // 
            // tbSize
            // 
            this.tbSize.Location = new System.Drawing.Point(550, 42);
            this.tbSize.Name = "tbSize";
            this.tbSize.Size = new System.Drawing.Size(150, 20);
            this.tbSize.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(450, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Module Space :";
            // 
            // tbModuleSpace
            // 
            this.tbModuleSpace.Location = new System.Drawing.Point(550, 72);
            this.tbModuleSpace.Name = "tbModuleSpace";
            this.tbModuleSpace.Size = new System.Drawing.Size(150, 20);
            this.tbModuleSpace.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(450, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Material :";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(550, 102);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(150, 21);
            this.cbMaterial.TabIndex = 8;
            // 
            // btnSelectBlock
            // 
            this.btnSelectBlock.Location = new System.Drawing.Point(450, 130);
            this.btnSelectBlock.Name = "btnSelectBlock";
            this.btnSelectBlock.Size = new System.Drawing.Size(90, 30);
            this.btnSelectBlock.TabIndex = 9;
            this.btnSelectBlock.Text = "Select Block";
            this.btnSelectBlock.UseVisualStyleBackColor = true;
            this.btnSelectBlock.Click += new System.EventHandler(this.btnSelectBlock_Click);
            // 
            // tbSelectBlock
            // 
            this.tbSelectBlock.Location = new System.Drawing.Point(550, 135);
            this.tbSelectBlock.ReadOnly = true;
            this.tbSelectBlock.Name = "tbSelectBlock";
            this.tbSelectBlock.Size = new System.Drawing.Size(150, 20);
            this.tbSelectBlock.TabIndex = 10;
            this.tbSelectBlock.Text = "Not Selected";
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(450, 175);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(120, 30);
            this.btnCreate.TabIndex = 11;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(580, 175);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(120, 30);
            this.btnDelete.TabIndex = 12;
            this.btnDelete.Text = "Delete Selected";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // FormRoxtecManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(715, 325);
            this.Controls.Add(this.lvRoxtec);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbSize);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbModuleSpace);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbMaterial);
            this.Controls.Add(this.btnSelectBlock);
            this.Controls.Add(this.tbSelectBlock);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRoxtecManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Roxtec";
            this.Load += new System.EventHandler(this.FormRoxtecManagement_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvRoxtec;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colSize;
        private System.Windows.Forms.ColumnHeader colModuleSpace;
        private System.Windows.Forms.ColumnHeader colMaterial;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbModuleSpace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Button btnSelectBlock;
        private System.Windows.Forms.TextBox tbSelectBlock;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnDelete;
    }
}
