namespace GarvaVan.View.Forms
{
    partial class FormHoseManagement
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
            this.lvHose = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colInternalDiameter = new System.Windows.Forms.ColumnHeader();
            this.colExternalDiameter = new System.Windows.Forms.ColumnHeader();
            this.colWeight = new System.Windows.Forms.ColumnHeader();
            this.colMaxPressure = new System.Windows.Forms.ColumnHeader();
            this.colBendingRadius = new System.Windows.Forms.ColumnHeader();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.cbHoseType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbInternalDiameter = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbExternalDiameter = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbWeight = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbMaxPressure = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbBendingRadius = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvHose
            // 
            this.lvHose.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colInternalDiameter,
            this.colExternalDiameter,
            this.colWeight,
            this.colMaxPressure,
            this.colBendingRadius,
            this.colID});
            this.lvHose.FullRowSelect = true;
            this.lvHose.HideSelection = false;
            this.lvHose.Location = new System.Drawing.Point(12, 12);
            this.lvHose.MultiSelect = false;
            this.lvHose.Name = "lvHose";
            this.lvHose.Size = new System.Drawing.Size(520, 300);
            this.lvHose.TabIndex = 0;
            this.lvHose.UseCompatibleStateImageBehavior = false;
            this.lvHose.View = System.Windows.Forms.View.Details;
            this.lvHose.SelectedIndexChanged += new System.EventHandler(this.lvHose_SelectedIndexChanged);
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 110;
            // 
            // colInternalDiameter
            // 
            this.colInternalDiameter.Text = "Internal Dia.";
            this.colInternalDiameter.Width = 80;
            // 
            // colExternalDiameter
            // 
            this.colExternalDiameter.Text = "External Dia.";
            this.colExternalDiameter.Width = 80;
            // 
            // colWeight
            // 
            this.colWeight.Text = "Weight (kg/m)";
            this.colWeight.Width = 80;
            // 
            // colMaxPressure
            // 
            this.colMaxPressure.Text = "Max Pressure";
            this.colMaxPressure.Width = 80;
            // 
            // colBendingRadius
            // 
            this.colBendingRadius.Text = "Bending Radius";
            this.colBendingRadius.Width = 85;
            // 
            // colID
            // 
            this.colID.Text = "ID";
            this.colID.Width = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(550, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Hose Type :";
            // 
            // cbHoseType
            // 
            this.cbHoseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHoseType.FormattingEnabled = true;
            this.cbHoseType.Location = new System.Drawing.Point(660, 12);
            this.cbHoseType.Name = "cbHoseType";
            this.cbHoseType.Size = new System.Drawing.Size(150, 21);
            this.cbHoseType.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(550, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Internal Diameter :";
            // 
            // tbInternalDiameter
            // 
            this.tbInternalDiameter.Location = new System.Drawing.Point(660, 42);
            this.tbInternalDiameter.Name = "tbInternalDiameter";
            this.tbInternalDiameter.Size = new System.Drawing.Size(150, 20);
            this.tbInternalDiameter.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(550, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(118, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "External Diameter :";
            // 
            // tbExternalDiameter
            // 
            this.tbExternalDiameter.Location = new System.Drawing.Point(660, 72);
            this.tbExternalDiameter.Name = "tbExternalDiameter";
            this.tbExternalDiameter.Size = new System.Drawing.Size(150, 20);
            this.tbExternalDiameter.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(550, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(94, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Weight (kg/m) :";
            // 
            // tbWeight
            // 
            this.tbWeight.Location = new System.Drawing.Point(660, 102);
            this.tbWeight.Name = "tbWeight";
            this.tbWeight.Size = new System.Drawing.Size(150, 20);
            this.tbWeight.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(550, 135);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Max Pressure :";
            // 
            // tbMaxPressure
            // 
            this.tbMaxPressure.Location = new System.Drawing.Point(660, 132);
            this.tbMaxPressure.Name = "tbMaxPressure";
            this.tbMaxPressure.Size = new System.Drawing.Size(150, 20);
            this.tbMaxPressure.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(550, 165);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Bending Radius :";
            // 
            // tbBendingRadius
            // 
            this.tbBendingRadius.Location = new System.Drawing.Point(660, 162);
            this.tbBendingRadius.Name = "tbBendingRadius";
            this.tbBendingRadius.Size = new System.Drawing.Size(150, 20);
            this.tbBendingRadius.TabIndex = 12;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(550, 200);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 30);
            this.btnAdd.TabIndex = 13;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(640, 200);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(80, 30);
            this.btnUpdate.TabIndex = 14;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(730, 200);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 30);
            this.btnDelete.TabIndex = 15;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // FormHoseManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(825, 325);
            this.Controls.Add(this.lvHose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbHoseType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbInternalDiameter);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbExternalDiameter);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbWeight);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbMaxPressure);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbBendingRadius);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHoseManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hose";
            this.Load += new System.EventHandler(this.FormHoseManagement_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvHose;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colInternalDiameter;
        private System.Windows.Forms.ColumnHeader colExternalDiameter;
        private System.Windows.Forms.ColumnHeader colWeight;
        private System.Windows.Forms.ColumnHeader colMaxPressure;
        private System.Windows.Forms.ColumnHeader colBendingRadius;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbHoseType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbInternalDiameter;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbExternalDiameter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbWeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbMaxPressure;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbBendingRadius;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnDelete;
    }
}
