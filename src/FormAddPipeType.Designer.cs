namespace GarvaVan
{
    partial class FormAddPipeType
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbLayerName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDimension = new System.Windows.Forms.ComboBox();
            this.cbMaterial = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbOutDiameter = new System.Windows.Forms.TextBox();
            this.tbInnerDiameter = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbThickness = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbBend90Rad = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbBend45Rad = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbWeight = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbStandard = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.cbElbowType = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbInsThickness = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbBringFrom = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.cbConnType = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "LayerName : ";
            // 
            // tbLayerName
            // 
            this.tbLayerName.Location = new System.Drawing.Point(153, 27);
            this.tbLayerName.Name = "tbLayerName";
            this.tbLayerName.Size = new System.Drawing.Size(204, 20);
            this.tbLayerName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 112);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Dimension : ";
            // 
            // cbDimension
            // 
            this.cbDimension.FormattingEnabled = true;
            this.cbDimension.Location = new System.Drawing.Point(153, 109);
            this.cbDimension.Name = "cbDimension";
            this.cbDimension.Size = new System.Drawing.Size(204, 21);
            this.cbDimension.TabIndex = 2;
            // 
            // cbMaterial
            // 
            this.cbMaterial.FormattingEnabled = true;
            this.cbMaterial.Location = new System.Drawing.Point(153, 136);
            this.cbMaterial.Name = "cbMaterial";
            this.cbMaterial.Size = new System.Drawing.Size(204, 21);
            this.cbMaterial.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(66, 139);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Material : ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "OuterDiameter : ";
            // 
            // tbOutDiameter
            // 
            this.tbOutDiameter.Location = new System.Drawing.Point(153, 163);
            this.tbOutDiameter.Name = "tbOutDiameter";
            this.tbOutDiameter.Size = new System.Drawing.Size(204, 20);
            this.tbOutDiameter.TabIndex = 4;
            this.tbOutDiameter.TextChanged += new System.EventHandler(this.tbDiameter_TextChanged);
            // 
            // tbInnerDiameter
            // 
            this.tbInnerDiameter.Location = new System.Drawing.Point(153, 189);
            this.tbInnerDiameter.Name = "tbInnerDiameter";
            this.tbInnerDiameter.ReadOnly = true;
            this.tbInnerDiameter.Size = new System.Drawing.Size(204, 20);
            this.tbInnerDiameter.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(37, 192);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "InnerDiameter : ";
            // 
            // tbThickness
            // 
            this.tbThickness.Location = new System.Drawing.Point(153, 241);
            this.tbThickness.Name = "tbThickness";
            this.tbThickness.Size = new System.Drawing.Size(204, 20);
            this.tbThickness.TabIndex = 7;
            this.tbThickness.TextChanged += new System.EventHandler(this.tbDiameter_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(54, 244);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Thickness : ";
            // 
            // tbBend90Rad
            // 
            this.tbBend90Rad.Location = new System.Drawing.Point(153, 267);
            this.tbBend90Rad.Name = "tbBend90Rad";
            this.tbBend90Rad.Size = new System.Drawing.Size(204, 20);
            this.tbBend90Rad.TabIndex = 8;
            this.tbBend90Rad.TextChanged += new System.EventHandler(this.tbBend90Rad_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(46, 270);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(73, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Bend90Rad : ";
            // 
            // tbBend45Rad
            // 
            this.tbBend45Rad.Location = new System.Drawing.Point(153, 293);
            this.tbBend45Rad.Name = "tbBend45Rad";
            this.tbBend45Rad.Size = new System.Drawing.Size(204, 20);
            this.tbBend45Rad.TabIndex = 9;
            this.tbBend45Rad.TextChanged += new System.EventHandler(this.tbBend45Rad_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(46, 296);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Bend45Rad : ";
            // 
            // tbWeight
            // 
            this.tbWeight.Location = new System.Drawing.Point(153, 319);
            this.tbWeight.Name = "tbWeight";
            this.tbWeight.Size = new System.Drawing.Size(204, 20);
            this.tbWeight.TabIndex = 10;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(34, 322);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(85, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Weight (Kg/m) : ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(60, 348);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "Standard : ";
            // 
            // cbStandard
            // 
            this.cbStandard.FormattingEnabled = true;
            this.cbStandard.Location = new System.Drawing.Point(153, 345);
            this.cbStandard.Name = "cbStandard";
            this.cbStandard.Size = new System.Drawing.Size(204, 21);
            this.cbStandard.TabIndex = 11;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(298, 495);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 14;
            this.button1.Text = "Add";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbElbowType
            // 
            this.cbElbowType.FormattingEnabled = true;
            this.cbElbowType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit"});
            this.cbElbowType.Location = new System.Drawing.Point(153, 372);
            this.cbElbowType.Name = "cbElbowType";
            this.cbElbowType.Size = new System.Drawing.Size(204, 21);
            this.cbElbowType.TabIndex = 12;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(47, 375);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "Elbow Type : ";
            // 
            // tbInsThickness
            // 
            this.tbInsThickness.Location = new System.Drawing.Point(153, 215);
            this.tbInsThickness.Name = "tbInsThickness";
            this.tbInsThickness.Size = new System.Drawing.Size(204, 20);
            this.tbInsThickness.TabIndex = 6;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 218);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(113, 13);
            this.label12.TabIndex = 23;
            this.label12.Text = "Insulation Thickness : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbBringFrom);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.cbConnType);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.tbInsThickness);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cbElbowType);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.cbStandard);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.tbWeight);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbBend45Rad);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.tbBend90Rad);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbThickness);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbInnerDiameter);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbOutDiameter);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbMaterial);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbDimension);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbLayerName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(10, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(363, 431);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // cbBringFrom
            // 
            this.cbBringFrom.FormattingEnabled = true;
            this.cbBringFrom.Location = new System.Drawing.Point(153, 82);
            this.cbBringFrom.Name = "cbBringFrom";
            this.cbBringFrom.Size = new System.Drawing.Size(204, 21);
            this.cbBringFrom.TabIndex = 1;
            this.cbBringFrom.SelectedIndexChanged += new System.EventHandler(this.cbBringFrom_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(54, 85);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(66, 13);
            this.label15.TabIndex = 28;
            this.label15.Text = "Bring From : ";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(174, 52);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(179, 13);
            this.label14.TabIndex = 26;
            this.label14.Text = "Format : \"DIMENSION_MATERIAL\"";
            // 
            // cbConnType
            // 
            this.cbConnType.FormattingEnabled = true;
            this.cbConnType.Items.AddRange(new object[] {
            "Straight",
            "Plastic",
            "PressFit"});
            this.cbConnType.Location = new System.Drawing.Point(153, 399);
            this.cbConnType.Name = "cbConnType";
            this.cbConnType.Size = new System.Drawing.Size(204, 21);
            this.cbConnType.TabIndex = 13;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(22, 402);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(97, 13);
            this.label13.TabIndex = 25;
            this.label13.Text = "Connection Type : ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 25;
            this.pictureBox1.TabStop = false;
            // 
            // FormAddPipeType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 530);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAddPipeType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add Pipe Type";
            this.Load += new System.EventHandler(this.FormAddPipeType_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbLayerName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbDimension;
        private System.Windows.Forms.ComboBox cbMaterial;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbOutDiameter;
        private System.Windows.Forms.TextBox tbInnerDiameter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbThickness;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbBend90Rad;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbBend45Rad;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbWeight;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbStandard;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox cbElbowType;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbInsThickness;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbConnType;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbBringFrom;
        private System.Windows.Forms.Label label15;
    }
}
