namespace GarvaVan
{
    partial class FormAddFlangeTypeToLibrary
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbPN = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbConnType = new System.Windows.Forms.ComboBox();
            this.lblM1 = new System.Windows.Forms.Label();
            this.tbM1 = new System.Windows.Forms.TextBox();
            this.lblM2 = new System.Windows.Forms.Label();
            this.tbM2 = new System.Windows.Forms.TextBox();
            this.lblM3 = new System.Windows.Forms.Label();
            this.tbM3 = new System.Windows.Forms.TextBox();
            this.lblM4 = new System.Windows.Forms.Label();
            this.tbM4 = new System.Windows.Forms.TextBox();
            this.lblM5 = new System.Windows.Forms.Label();
            this.tbM5 = new System.Windows.Forms.TextBox();
            this.lblM6 = new System.Windows.Forms.Label();
            this.tbM6 = new System.Windows.Forms.TextBox();
            this.lblM7 = new System.Windows.Forms.Label();
            this.tbM7 = new System.Windows.Forms.TextBox();
            this.lblM8 = new System.Windows.Forms.Label();
            this.tbM8 = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvFlange = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.btnDelete = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbType);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbDimension);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbStandard);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbPN);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cbConnType);
            this.groupBox1.Controls.Add(this.lblM1);
            this.groupBox1.Controls.Add(this.tbM1);
            this.groupBox1.Controls.Add(this.lblM2);
            this.groupBox1.Controls.Add(this.tbM2);
            this.groupBox1.Controls.Add(this.lblM3);
            this.groupBox1.Controls.Add(this.tbM3);
            this.groupBox1.Controls.Add(this.lblM4);
            this.groupBox1.Controls.Add(this.tbM4);
            this.groupBox1.Controls.Add(this.lblM5);
            this.groupBox1.Controls.Add(this.tbM5);
            this.groupBox1.Controls.Add(this.lblM6);
            this.groupBox1.Controls.Add(this.tbM6);
            this.groupBox1.Controls.Add(this.lblM7);
            this.groupBox1.Controls.Add(this.tbM7);
            this.groupBox1.Controls.Add(this.lblM8);
            this.groupBox1.Controls.Add(this.tbM8);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(600, 246);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Flange";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Type : ";
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.Items.AddRange(new object[] {
            "Normal",
            "Thru-hull",
            "ShoreConnection",
            "Square",
            "Inner Flange"});
            this.cbType.Location = new System.Drawing.Point(140, 25);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(200, 21);
            this.cbType.TabIndex = 2;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Dimension : ";
            // 
            // cbDimension
            // 
            this.cbDimension.DisplayMember = "Name";
            this.cbDimension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(140, 52);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(200, 21);
            this.cbDimension.TabIndex = 4;
            this.cbDimension.ValueMember = "ID";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Material : ";
            // 
            // cbMaterial
            // 
            this.cbMaterial.DisplayMember = "Name";
            this.cbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(140, 79);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(200, 21);
            this.cbMaterial.TabIndex = 6;
            this.cbMaterial.ValueMember = "ID";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 109);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Standard : ";
            // 
            // cbStandard
            // 
            this.cbStandard.DisplayMember = "Name";
            this.cbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Location = new System.Drawing.Point(140, 106);
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.Size = new System.Drawing.Size(200, 21);
            this.cbStandard.TabIndex = 8;
            this.cbStandard.ValueMember = "ID";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Pressure Nominale : ";
            // 
            // cbPN
            // 
            this.cbPN.DisplayMember = "Name";
            this.cbPN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPN.FormattingEnabled = true;
            this.cbPN.Location = new System.Drawing.Point(140, 133);
            this.cbPN.Name = "cbPN";
            this.cbPN.Size = new System.Drawing.Size(200, 21);
            this.cbPN.TabIndex = 10;
            this.cbPN.ValueMember = "ID";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 163);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(108, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Connection Type : ";
            // 
            // cbConnType
            // 
            this.cbConnType.DisplayMember = "Name";
            this.cbConnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Location = new System.Drawing.Point(140, 160);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(200, 21);
            this.cbConnType.TabIndex = 12;
            this.cbConnType.ValueMember = "ID";
            // 
            // lblM1
            // 
            this.lblM1.AutoSize = true;
            this.lblM1.Location = new System.Drawing.Point(370, 28);
            this.lblM1.Name = "lblM1";
            this.lblM1.Size = new System.Drawing.Size(30, 13);
            this.lblM1.TabIndex = 13;
            this.lblM1.Text = "-";
            // 
            // tbM1
            // 
            this.tbM1.Location = new System.Drawing.Point(460, 25);
            this.tbM1.Name = "tbM1";
            this.tbM1.Size = new System.Drawing.Size(120, 20);
            this.tbM1.TabIndex = 14;
            // 
            // lblM2
            // 
            this.lblM2.AutoSize = true;
            this.lblM2.Location = new System.Drawing.Point(370, 55);
            this.lblM2.Name = "lblM2";
            this.lblM2.Size = new System.Drawing.Size(30, 13);
            this.lblM2.TabIndex = 15;
            this.lblM2.Text = "-";
            // 
            // tbM2
            // 
            this.tbM2.Location = new System.Drawing.Point(460, 52);
            this.tbM2.Name = "tbM2";
            this.tbM2.Size = new System.Drawing.Size(120, 20);
            this.tbM2.TabIndex = 16;
            // 
            // lblM3
            // 
            this.lblM3.AutoSize = true;
            this.lblM3.Location = new System.Drawing.Point(370, 82);
            this.lblM3.Name = "lblM3";
            this.lblM3.Size = new System.Drawing.Size(30, 13);
            this.lblM3.TabIndex = 17;
            this.lblM3.Text = "-";
            // 
            // tbM3
            // 
            this.tbM3.Location = new System.Drawing.Point(460, 79);
            this.tbM3.Name = "tbM3";
            this.tbM3.Size = new System.Drawing.Size(120, 20);
            this.tbM3.TabIndex = 18;
            // 
            // lblM4
            // 
            this.lblM4.AutoSize = true;
            this.lblM4.Location = new System.Drawing.Point(370, 109);
            this.lblM4.Name = "lblM4";
            this.lblM4.Size = new System.Drawing.Size(30, 13);
            this.lblM4.TabIndex = 19;
            this.lblM4.Text = "-";
            // 
            // tbM4
            // 
            this.tbM4.Location = new System.Drawing.Point(460, 106);
            this.tbM4.Name = "tbM4";
            this.tbM4.Size = new System.Drawing.Size(120, 20);
            this.tbM4.TabIndex = 20;
            // 
            // lblM5
            // 
            this.lblM5.AutoSize = true;
            this.lblM5.Location = new System.Drawing.Point(370, 136);
            this.lblM5.Name = "lblM5";
            this.lblM5.Size = new System.Drawing.Size(30, 13);
            this.lblM5.TabIndex = 21;
            this.lblM5.Text = "-";
            // 
            // tbM5
            // 
            this.tbM5.Location = new System.Drawing.Point(460, 133);
            this.tbM5.Name = "tbM5";
            this.tbM5.Size = new System.Drawing.Size(120, 20);
            this.tbM5.TabIndex = 22;
            // 
            // lblM6
            // 
            this.lblM6.AutoSize = true;
            this.lblM6.Location = new System.Drawing.Point(370, 163);
            this.lblM6.Name = "lblM6";
            this.lblM6.Size = new System.Drawing.Size(30, 13);
            this.lblM6.TabIndex = 23;
            this.lblM6.Text = "-";
            // 
            // tbM6
            // 
            this.tbM6.Location = new System.Drawing.Point(460, 160);
            this.tbM6.Name = "tbM6";
            this.tbM6.Size = new System.Drawing.Size(120, 20);
            this.tbM6.TabIndex = 24;
            // 
            // lblM7
            // 
            this.lblM7.AutoSize = true;
            this.lblM7.Location = new System.Drawing.Point(370, 190);
            this.lblM7.Name = "lblM7";
            this.lblM7.Size = new System.Drawing.Size(30, 13);
            this.lblM7.TabIndex = 25;
            this.lblM7.Text = "-";
            // 
            // tbM7
            // 
            this.tbM7.Location = new System.Drawing.Point(460, 187);
            this.tbM7.Name = "tbM7";
            this.tbM7.Size = new System.Drawing.Size(120, 20);
            this.tbM7.TabIndex = 26;
            // 
            // lblM8
            // 
            this.lblM8.AutoSize = true;
            this.lblM8.Location = new System.Drawing.Point(370, 217);
            this.lblM8.Name = "lblM8";
            this.lblM8.Size = new System.Drawing.Size(30, 13);
            this.lblM8.TabIndex = 27;
            this.lblM8.Text = "-";
            // 
            // tbM8
            // 
            this.tbM8.Location = new System.Drawing.Point(460, 214);
            this.tbM8.Name = "tbM8";
            this.tbM8.Size = new System.Drawing.Size(120, 20);
            this.tbM8.TabIndex = 28;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(140, 192);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 29;
            this.pictureBox1.TabStop = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(537, 266);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 30;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvFlange
            // 
            this.lvFlange.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.lvFlange.FullRowSelect = true;
            this.lvFlange.HideSelection = false;
            this.lvFlange.Location = new System.Drawing.Point(12, 297);
            this.lvFlange.Name = "lvFlange";
            this.lvFlange.Size = new System.Drawing.Size(600, 200);
            this.lvFlange.TabIndex = 31;
            this.lvFlange.UseCompatibleStateImageBehavior = false;
            this.lvFlange.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Dimension";
            this.columnHeader3.Width = 90;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Material";
            this.columnHeader4.Width = 90;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Standard";
            this.columnHeader5.Width = 100;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "PN";
            this.columnHeader6.Width = 80;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "ConnType";
            this.columnHeader7.Width = 90;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(537, 505);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 32;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // FormAddFlangeTypeToLibrary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 540);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lvFlange);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddFlangeTypeToLibrary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Flange Library";
            this.Load += new System.EventHandler(this.FormAddFlangeTypeToLibrary_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbPN;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbConnType;
        private System.Windows.Forms.Label lblM1;
        private System.Windows.Forms.TextBox tbM1;
        private System.Windows.Forms.Label lblM2;
        private System.Windows.Forms.TextBox tbM2;
        private System.Windows.Forms.Label lblM3;
        private System.Windows.Forms.TextBox tbM3;
        private System.Windows.Forms.Label lblM4;
        private System.Windows.Forms.TextBox tbM4;
        private System.Windows.Forms.Label lblM5;
        private System.Windows.Forms.TextBox tbM5;
        private System.Windows.Forms.Label lblM6;
        private System.Windows.Forms.TextBox tbM6;
        private System.Windows.Forms.Label lblM7;
        private System.Windows.Forms.TextBox tbM7;
        private System.Windows.Forms.Label lblM8;
        private System.Windows.Forms.TextBox tbM8;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListView lvFlange;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.Button btnDelete;
    }
}
