namespace GarvaVan.View.Forms
{
    partial class FormPurchaseCodeManagement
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
            this.lvPurchaseCode = new System.Windows.Forms.ListView();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colComponent = new System.Windows.Forms.ColumnHeader();
            this.colPurchaseCode = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPurchaseCode = new System.Windows.Forms.TextBox();
            this.btnSet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvPurchaseCode
            // 
            this.lvPurchaseCode.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colType,
            this.colComponent,
            this.colPurchaseCode});
            this.lvPurchaseCode.FullRowSelect = true;
            this.lvPurchaseCode.HideSelection = false;
            this.lvPurchaseCode.Location = new System.Drawing.Point(12, 12);
            this.lvPurchaseCode.MultiSelect = false;
            this.lvPurchaseCode.Name = "lvPurchaseCode";
            this.lvPurchaseCode.Size = new System.Drawing.Size(620, 380);
            this.lvPurchaseCode.TabIndex = 0;
            this.lvPurchaseCode.UseCompatibleStateImageBehavior = false;
            this.lvPurchaseCode.View = System.Windows.Forms.View.Details;
            this.lvPurchaseCode.SelectedIndexChanged += new System.EventHandler(this.lvPurchaseCode_SelectedIndexChanged);
            // 
            // colType
            // 
            this.colType.Text = "Type";
            this.colType.Width = 90;
            // 
            // colComponent
            // 
            this.colComponent.Text = "Component";
            this.colComponent.Width = 380;
            // 
            // colPurchaseCode
            // 
            this.colPurchaseCode.Text = "Purchase Code";
            this.colPurchaseCode.Width = 130;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 408);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Purchase Code :";
            // 
            // tbPurchaseCode
            // 
            this.tbPurchaseCode.Location = new System.Drawing.Point(110, 405);
            this.tbPurchaseCode.Name = "tbPurchaseCode";
            this.tbPurchaseCode.Size = new System.Drawing.Size(200, 20);
            this.tbPurchaseCode.TabIndex = 2;
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(320, 400);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(100, 30);
            this.btnSet.TabIndex = 3;
            this.btnSet.Text = "Set Code";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // FormPurchaseCodeManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 440);
            this.Controls.Add(this.lvPurchaseCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbPurchaseCode);
            this.Controls.Add(this.btnSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPurchaseCodeManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Purchase Code";
            this.Load += new System.EventHandler(this.FormPurchaseCodeManagement_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvPurchaseCode;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colComponent;
        private System.Windows.Forms.ColumnHeader colPurchaseCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbPurchaseCode;
        private System.Windows.Forms.Button btnSet;
    }
}
