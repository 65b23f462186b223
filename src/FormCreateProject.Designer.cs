namespace GarvaVan
{
    partial class FormCreateProject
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
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbBlockPositions = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbStartFrame = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbEndFrame = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbSpacing = new System.Windows.Forms.TextBox();
            this.btnAddFrames = new System.Windows.Forms.Button();
            this.lvFrames = new System.Windows.Forms.ListView();
            this.colStart = new System.Windows.Forms.ColumnHeader();
            this.colEnd = new System.Windows.Forms.ColumnHeader();
            this.colSpacing = new System.Windows.Forms.ColumnHeader();
            this.btnCreate = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(110, 12);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(250, 20);
            this.tbName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Code";
            // 
            // tbCode
            // 
            this.tbCode.Location = new System.Drawing.Point(110, 38);
            this.tbCode.Name = "tbCode";
            this.tbCode.Size = new System.Drawing.Size(250, 20);
            this.tbCode.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Block Positions";
            // 
            // tbBlockPositions
            // 
            this.tbBlockPositions.Location = new System.Drawing.Point(110, 64);
            this.tbBlockPositions.Name = "tbBlockPositions";
            this.tbBlockPositions.Size = new System.Drawing.Size(250, 20);
            this.tbBlockPositions.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbStartFrame);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbEndFrame);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbSpacing);
            this.groupBox1.Controls.Add(this.btnAddFrames);
            this.groupBox1.Controls.Add(this.lvFrames);
            this.groupBox1.Location = new System.Drawing.Point(12, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(348, 230);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Frames";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Start Frame";
            // 
            // tbStartFrame
            // 
            this.tbStartFrame.Location = new System.Drawing.Point(8, 38);
            this.tbStartFrame.Name = "tbStartFrame";
            this.tbStartFrame.Size = new System.Drawing.Size(70, 20);
            this.tbStartFrame.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(86, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "End Frame";
            // 
            // tbEndFrame
            // 
            this.tbEndFrame.Location = new System.Drawing.Point(86, 38);
            this.tbEndFrame.Name = "tbEndFrame";
            this.tbEndFrame.Size = new System.Drawing.Size(70, 20);
            this.tbEndFrame.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(164, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Spacing";
            // 
            // tbSpacing
            // 
            this.tbSpacing.Location = new System.Drawing.Point(164, 38);
            this.tbSpacing.Name = "tbSpacing";
            this.tbSpacing.Size = new System.Drawing.Size(70, 20);
            this.tbSpacing.TabIndex = 7;
            // 
            // btnAddFrames
            // 
            this.btnAddFrames.Location = new System.Drawing.Point(242, 36);
            this.btnAddFrames.Name = "btnAddFrames";
            this.btnAddFrames.Size = new System.Drawing.Size(98, 23);
            this.btnAddFrames.TabIndex = 8;
            this.btnAddFrames.Text = "Add Frames";
            this.btnAddFrames.UseVisualStyleBackColor = true;
            this.btnAddFrames.Click += new System.EventHandler(this.btnAddFrames_Click);
            // 
            // lvFrames
            // 
            this.lvFrames.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colStart,
            this.colEnd,
            this.colSpacing});
            this.lvFrames.FullRowSelect = true;
            this.lvFrames.HideSelection = false;
            this.lvFrames.Location = new System.Drawing.Point(8, 68);
            this.lvFrames.Name = "lvFrames";
            this.lvFrames.Size = new System.Drawing.Size(332, 152);
            this.lvFrames.TabIndex = 9;
            this.lvFrames.UseCompatibleStateImageBehavior = false;
            this.lvFrames.View = System.Windows.Forms.View.Details;
            // 
            // colStart
            // 
            this.colStart.Text = "Start Frame";
            this.colStart.Width = 100;
            // 
            // colEnd
            // 
            this.colEnd.Text = "End Frame";
            this.colEnd.Width = 100;
            // 
            // colSpacing
            // 
            this.colSpacing.Text = "Spacing";
            this.colSpacing.Width = 100;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(240, 334);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(120, 23);
            this.btnCreate.TabIndex = 10;
            this.btnCreate.Text = "Create Project";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // FormCreateProject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 369);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbCode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbBlockPositions);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCreate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCreateProject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Create Project";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbBlockPositions;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbStartFrame;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbEndFrame;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSpacing;
        private System.Windows.Forms.Button btnAddFrames;
        private System.Windows.Forms.ListView lvFrames;
        private System.Windows.Forms.ColumnHeader colStart;
        private System.Windows.Forms.ColumnHeader colEnd;
        private System.Windows.Forms.ColumnHeader colSpacing;
        private System.Windows.Forms.Button btnCreate;
    }
}
