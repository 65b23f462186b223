namespace GarvaVan.View.Forms
{
    partial class FormWeightInfo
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
            this.lvWeight = new System.Windows.Forms.ListView();
            this.colSystem = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colWeight = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLength = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLCG = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colTCG = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colVCG = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btnCopy = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblWeightInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lvWeight
            // 
            this.lvWeight.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSystem,
            this.colWeight,
            this.colLength,
            this.colLCG,
            this.colTCG,
            this.colVCG});
            this.lvWeight.FullRowSelect = true;
            this.lvWeight.HideSelection = false;
            this.lvWeight.Location = new System.Drawing.Point(12, 89);
            this.lvWeight.Name = "lvWeight";
            this.lvWeight.Size = new System.Drawing.Size(776, 324);
            this.lvWeight.TabIndex = 0;
            this.lvWeight.UseCompatibleStateImageBehavior = false;
            this.lvWeight.View = System.Windows.Forms.View.Details;
            // 
            // colSystem
            // 
            this.colSystem.Text = "System";
            this.colSystem.Width = 270;
            // 
            // colWeight
            // 
            this.colWeight.Text = "Weight (Kg)";
            this.colWeight.Width = 129;
            // 
            // colLength
            // 
            this.colLength.Text = "Length (m)";
            this.colLength.Width = 72;
            // 
            // colLCG
            // 
            this.colLCG.Text = "LCG (m)";
            this.colLCG.Width = 92;
            // 
            // colTCG
            // 
            this.colTCG.Text = "TCG (m)";
            this.colTCG.Width = 102;
            // 
            // colVCG
            // 
            this.colVCG.Text = "VCG (m)";
            this.colVCG.Width = 106;
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(713, 419);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 23);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.Text = "Copy Table";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GarvaVan.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(624, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(164, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 31;
            this.pictureBox1.TabStop = false;
            // 
            // lblWeightInfo
            // 
            this.lblWeightInfo.AutoSize = true;
            this.lblWeightInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWeightInfo.Location = new System.Drawing.Point(31, 49);
            this.lblWeightInfo.Name = "lblWeightInfo";
            this.lblWeightInfo.Size = new System.Drawing.Size(14, 18);
            this.lblWeightInfo.TabIndex = 32;
            this.lblWeightInfo.Text = "-";
            // 
            // FormWeightInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.lblWeightInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.lvWeight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWeightInfo";
            this.Text = "Weight Info";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormWeightInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvWeight;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblWeightInfo;
        private System.Windows.Forms.ColumnHeader colSystem;
        private System.Windows.Forms.ColumnHeader colWeight;
        private System.Windows.Forms.ColumnHeader colLCG;
        private System.Windows.Forms.ColumnHeader colTCG;
        private System.Windows.Forms.ColumnHeader colVCG;
        private System.Windows.Forms.ColumnHeader colLength;
    }
}
