namespace GarvaVan.View.Forms
{
    partial class FormUnknownBlockWeights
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
            this.dgvBlocks = new System.Windows.Forms.DataGridView();
            this.colBlock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBlocks)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvBlocks
            // 
            this.dgvBlocks.AllowUserToAddRows = false;
            this.dgvBlocks.AllowUserToDeleteRows = false;
            this.dgvBlocks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBlocks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBlock,
            this.colWeight,
            this.colX,
            this.colY,
            this.colZ});
            this.dgvBlocks.Location = new System.Drawing.Point(12, 35);
            this.dgvBlocks.Name = "dgvBlocks";
            this.dgvBlocks.RowHeadersVisible = false;
            this.dgvBlocks.Size = new System.Drawing.Size(560, 300);
            this.dgvBlocks.TabIndex = 0;
            // 
            // colBlock
            // 
            this.colBlock.HeaderText = "Block";
            this.colBlock.Name = "colBlock";
            this.colBlock.ReadOnly = true;
            this.colBlock.Width = 200;
            // 
            // colWeight
            // 
            this.colWeight.HeaderText = "Weight (Kg)";
            this.colWeight.Name = "colWeight";
            // 
            // colX
            // 
            this.colX.HeaderText = "X (m)";
            this.colX.Name = "colX";
            this.colX.ReadOnly = true;
            this.colX.Width = 85;
            // 
            // colY
            // 
            this.colY.HeaderText = "Y (m)";
            this.colY.Name = "colY";
            this.colY.ReadOnly = true;
            this.colY.Width = 85;
            // 
            // colZ
            // 
            this.colZ.HeaderText = "Z (m)";
            this.colZ.Name = "colZ";
            this.colZ.ReadOnly = true;
            this.colZ.Width = 85;
            // 
            // btnCalculate
            // 
            this.btnCalculate.Location = new System.Drawing.Point(497, 341);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(75, 23);
            this.btnCalculate.TabIndex = 1;
            this.btnCalculate.Text = "Calculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(260, 13);
            this.lblInfo.TabIndex = 2;
            this.lblInfo.Text = "Enter the weights of the blocks the library doesn't know:";
            // 
            // FormUnknownBlockWeights
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 376);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.dgvBlocks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUnknownBlockWeights";
            this.Text = "Unknown Block Weights";
            ((System.ComponentModel.ISupportInitialize)(this.dgvBlocks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvBlocks;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBlock;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn colX;
        private System.Windows.Forms.DataGridViewTextBoxColumn colY;
        private System.Windows.Forms.DataGridViewTextBoxColumn colZ;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.Label lblInfo;
    }
}
