namespace GarvaVan.View.Forms
{
    partial class FormLibraryManager
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnBrand = new System.Windows.Forms.Button();
            this.btnCableTray = new System.Windows.Forms.Button();
            this.btnChannel = new System.Windows.Forms.Button();
            this.btnFitting = new System.Windows.Forms.Button();
            this.btnFlange = new System.Windows.Forms.Button();
            this.btnMaterial = new System.Windows.Forms.Button();
            this.btnPenetration = new System.Windows.Forms.Button();
            this.btnPipeSystem = new System.Windows.Forms.Button();
            this.btnPressureNominale = new System.Windows.Forms.Button();
            this.btnStandard = new System.Windows.Forms.Button();
            this.btnValve = new System.Windows.Forms.Button();
            this.btnPipe = new System.Windows.Forms.Button();
            this.btnEquipment = new System.Windows.Forms.Button();
            this.btnEqConnType = new System.Windows.Forms.Button();
            this.btnHoseType = new System.Windows.Forms.Button();
            this.btnHose = new System.Windows.Forms.Button();
            this.btnPurchaseCode = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnRoxtec = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBrand
            // 
            this.btnBrand.Location = new System.Drawing.Point(39, 85);
            this.btnBrand.Name = "btnBrand";
            this.btnBrand.Size = new System.Drawing.Size(149, 35);
            this.btnBrand.TabIndex = 0;
            this.btnBrand.Text = "Brand";
            this.btnBrand.UseVisualStyleBackColor = true;
            this.btnBrand.Click += new System.EventHandler(this.btnBrand_Click);
            // 
            // btnCableTray
            // 
            this.btnCableTray.Location = new System.Drawing.Point(39, 126);
            this.btnCableTray.Name = "btnCableTray";
            this.btnCableTray.Size = new System.Drawing.Size(149, 35);
            this.btnCableTray.TabIndex = 1;
            this.btnCableTray.Text = "CableTray";
            this.btnCableTray.UseVisualStyleBackColor = true;
            this.btnCableTray.Click += new System.EventHandler(this.btnCableTray_Click);
            // 
            // btnChannel
            // 
            this.btnChannel.Location = new System.Drawing.Point(39, 167);
            this.btnChannel.Name = "btnChannel";
            this.btnChannel.Size = new System.Drawing.Size(149, 35);
            this.btnChannel.TabIndex = 2;
            this.btnChannel.Text = "Channel";
            this.btnChannel.UseVisualStyleBackColor = true;
            this.btnChannel.Click += new System.EventHandler(this.btnChannel_Click);
            // 
            // btnFitting
            // 
            this.btnFitting.Location = new System.Drawing.Point(39, 208);
            this.btnFitting.Name = "btnFitting";
            this.btnFitting.Size = new System.Drawing.Size(149, 35);
            this.btnFitting.TabIndex = 3;
            this.btnFitting.Text = "Fitting";
            this.btnFitting.UseVisualStyleBackColor = true;
            this.btnFitting.Click += new System.EventHandler(this.btnFitting_Click);
            // 
            // btnFlange
            // 
            this.btnFlange.Location = new System.Drawing.Point(39, 249);
            this.btnFlange.Name = "btnFlange";
            this.btnFlange.Size = new System.Drawing.Size(149, 35);
            this.btnFlange.TabIndex = 4;
            this.btnFlange.Text = "Flange";
            this.btnFlange.UseVisualStyleBackColor = true;
            this.btnFlange.Click += new System.EventHandler(this.btnFlange_Click);
            // 
            // btnMaterial
            // 
            this.btnMaterial.Location = new System.Drawing.Point(39, 290);
            this.btnMaterial.Name = "btnMaterial";
            this.btnMaterial.Size = new System.Drawing.Size(149, 35);
            this.btnMaterial.TabIndex = 5;
            this.btnMaterial.Text = "Material";
            this.btnMaterial.UseVisualStyleBackColor = true;
            this.btnMaterial.Click += new System.EventHandler(this.btnMaterial_Click);
            // 
            // btnPenetration
            // 
            this.btnPenetration.Location = new System.Drawing.Point(268, 85);
            this.btnPenetration.Name = "btnPenetration";
            this.btnPenetration.Size = new System.Drawing.Size(149, 35);
            this.btnPenetration.TabIndex = 6;
            this.btnPenetration.Text = "Penetration";
            this.btnPenetration.UseVisualStyleBackColor = true;
            this.btnPenetration.Click += new System.EventHandler(this.btnPenetration_Click);
            // 
            // btnPipeSystem
            // 
            this.btnPipeSystem.Location = new System.Drawing.Point(268, 126);
            this.btnPipeSystem.Name = "btnPipeSystem";
            this.btnPipeSystem.Size = new System.Drawing.Size(149, 35);
            this.btnPipeSystem.TabIndex = 7;
            this.btnPipeSystem.Text = "PipeSystem";
            this.btnPipeSystem.UseVisualStyleBackColor = true;
            this.btnPipeSystem.Click += new System.EventHandler(this.btnPipeSystem_Click);
            // 
            // btnPressureNominale
            // 
            this.btnPressureNominale.Location = new System.Drawing.Point(268, 208);
            this.btnPressureNominale.Name = "btnPressureNominale";
            this.btnPressureNominale.Size = new System.Drawing.Size(149, 35);
            this.btnPressureNominale.TabIndex = 8;
            this.btnPressureNominale.Text = "Pressure Nominale";
            this.btnPressureNominale.UseVisualStyleBackColor = true;
            this.btnPressureNominale.Click += new System.EventHandler(this.btnPressureNominale_Click);
            // 
            // btnStandard
            // 
            this.btnStandard.Location = new System.Drawing.Point(268, 249);
            this.btnStandard.Name = "btnStandard";
            this.btnStandard.Size = new System.Drawing.Size(149, 35);
            this.btnStandard.TabIndex = 9;
            this.btnStandard.Text = "Standard";
            this.btnStandard.UseVisualStyleBackColor = true;
            this.btnStandard.Click += new System.EventHandler(this.btnStandard_Click);
            // 
            // btnValve
            // 
            this.btnValve.Location = new System.Drawing.Point(268, 290);
            this.btnValve.Name = "btnValve";
            this.btnValve.Size = new System.Drawing.Size(149, 35);
            this.btnValve.TabIndex = 10;
            this.btnValve.Text = "Valve";
            this.btnValve.UseVisualStyleBackColor = true;
            this.btnValve.Click += new System.EventHandler(this.btnValve_Click);
            // 
            // btnPipe
            // 
            this.btnPipe.Location = new System.Drawing.Point(268, 167);
            this.btnPipe.Name = "btnPipe";
            this.btnPipe.Size = new System.Drawing.Size(149, 35);
            this.btnPipe.TabIndex = 11;
            this.btnPipe.Text = "Pipe";
            this.btnPipe.UseVisualStyleBackColor = true;
            this.btnPipe.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // btnEquipment
            // 
            this.btnEquipment.Location = new System.Drawing.Point(39, 331);
            this.btnEquipment.Name = "btnEquipment";
            this.btnEquipment.Size = new System.Drawing.Size(149, 35);
            this.btnEquipment.TabIndex = 12;
            this.btnEquipment.Text = "Equipment";
            this.btnEquipment.UseVisualStyleBackColor = true;
            this.btnEquipment.Click += new System.EventHandler(this.btnEquipment_Click);
            // 
            // btnEqConnType
            // 
            this.btnEqConnType.Location = new System.Drawing.Point(268, 331);
            this.btnEqConnType.Name = "btnEqConnType";
            this.btnEqConnType.Size = new System.Drawing.Size(149, 35);
            this.btnEqConnType.TabIndex = 13;
            this.btnEqConnType.Text = "Equipment Connection Type";
            this.btnEqConnType.UseVisualStyleBackColor = true;
            this.btnEqConnType.Click += new System.EventHandler(this.btnEqConnType_Click);
            // 
            // btnHoseType
            // 
            this.btnHoseType.Location = new System.Drawing.Point(268, 372);
            this.btnHoseType.Name = "btnHoseType";
            this.btnHoseType.Size = new System.Drawing.Size(149, 35);
            this.btnHoseType.TabIndex = 15;
            this.btnHoseType.Text = "Hose Type";
            this.btnHoseType.UseVisualStyleBackColor = true;
            this.btnHoseType.Click += new System.EventHandler(this.btnHoseType_Click);
            // 
            // btnHose
            // 
            this.btnHose.Location = new System.Drawing.Point(39, 372);
            this.btnHose.Name = "btnHose";
            this.btnHose.Size = new System.Drawing.Size(149, 35);
            this.btnHose.TabIndex = 14;
            this.btnHose.Text = "Hose";
            this.btnHose.UseVisualStyleBackColor = true;
            this.btnHose.Click += new System.EventHandler(this.btnHose_Click);
            // 
            // btnPurchaseCode
            // 
            this.btnPurchaseCode.Location = new System.Drawing.Point(39, 413);
            this.btnPurchaseCode.Name = "btnPurchaseCode";
            this.btnPurchaseCode.Size = new System.Drawing.Size(149, 35);
            this.btnPurchaseCode.TabIndex = 16;
            this.btnPurchaseCode.Text = "Purchase Code";
            this.btnPurchaseCode.UseVisualStyleBackColor = true;
            this.btnPurchaseCode.Click += new System.EventHandler(this.btnPurchaseCode_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(159, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 27;
            this.pictureBox1.TabStop = false;
            // 
            // btnRoxtec
            // 
            this.btnRoxtec.Location = new System.Drawing.Point(268, 413);
            this.btnRoxtec.Name = "btnRoxtec";
            this.btnRoxtec.Size = new System.Drawing.Size(149, 35);
            this.btnRoxtec.TabIndex = 28;
            this.btnRoxtec.Text = "Roxtec";
            this.btnRoxtec.UseVisualStyleBackColor = true;
            this.btnRoxtec.Click += new System.EventHandler(this.btnRoxtec_Click);
            // 
            // FormLibraryManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 469);
            this.Controls.Add(this.btnRoxtec);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnPurchaseCode);
            this.Controls.Add(this.btnHoseType);
            this.Controls.Add(this.btnHose);
            this.Controls.Add(this.btnEqConnType);
            this.Controls.Add(this.btnEquipment);
            this.Controls.Add(this.btnPipe);
            this.Controls.Add(this.btnValve);
            this.Controls.Add(this.btnStandard);
            this.Controls.Add(this.btnPressureNominale);
            this.Controls.Add(this.btnPipeSystem);
            this.Controls.Add(this.btnPenetration);
            this.Controls.Add(this.btnMaterial);
            this.Controls.Add(this.btnFlange);
            this.Controls.Add(this.btnFitting);
            this.Controls.Add(this.btnChannel);
            this.Controls.Add(this.btnCableTray);
            this.Controls.Add(this.btnBrand);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLibraryManager";
            this.Text = "Library Manager";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLibraryManager_FormClosing);
            this.Load += new System.EventHandler(this.FormLibraryManager_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnBrand;
        private System.Windows.Forms.Button btnCableTray;
        private System.Windows.Forms.Button btnChannel;
        private System.Windows.Forms.Button btnFitting;
        private System.Windows.Forms.Button btnFlange;
        private System.Windows.Forms.Button btnMaterial;
        private System.Windows.Forms.Button btnPenetration;
        private System.Windows.Forms.Button btnPipeSystem;
        private System.Windows.Forms.Button btnPressureNominale;
        private System.Windows.Forms.Button btnStandard;
        private System.Windows.Forms.Button btnValve;
        private System.Windows.Forms.Button btnPipe;
        private System.Windows.Forms.Button btnEquipment;
        private System.Windows.Forms.Button btnEqConnType;
        private System.Windows.Forms.Button btnHoseType;
        private System.Windows.Forms.Button btnHose;
        private System.Windows.Forms.Button btnPurchaseCode;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnRoxtec;
    }
}
