namespace FitGui
{
    partial class CtrlSgs
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblS1 = new System.Windows.Forms.Label();
            this.lblS2 = new System.Windows.Forms.Label();
            this.lblS3 = new System.Windows.Forms.Label();
            this.txtS1 = new System.Windows.Forms.TextBox();
            this.txtS2 = new System.Windows.Forms.TextBox();
            this.txtS3 = new System.Windows.Forms.TextBox();
            this.grpSwitch = new System.Windows.Forms.GroupBox();
            this.picModul = new System.Windows.Forms.PictureBox();
            this.grpSwitch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).BeginInit();
            this.SuspendLayout();
            // 
            // lblS1
            // 
            this.lblS1.AutoSize = true;
            this.lblS1.Location = new System.Drawing.Point(9, 21);
            this.lblS1.Name = "lblS1";
            this.lblS1.Size = new System.Drawing.Size(23, 13);
            this.lblS1.TabIndex = 0;
            this.lblS1.Text = "S1:";
            this.lblS1.Click += new System.EventHandler(this.lblS1_Click);
            // 
            // lblS2
            // 
            this.lblS2.AutoSize = true;
            this.lblS2.Location = new System.Drawing.Point(9, 58);
            this.lblS2.Name = "lblS2";
            this.lblS2.Size = new System.Drawing.Size(23, 13);
            this.lblS2.TabIndex = 1;
            this.lblS2.Text = "S2:";
            this.lblS2.Click += new System.EventHandler(this.lblS2_Click);
            // 
            // lblS3
            // 
            this.lblS3.AutoSize = true;
            this.lblS3.Location = new System.Drawing.Point(9, 91);
            this.lblS3.Name = "lblS3";
            this.lblS3.Size = new System.Drawing.Size(23, 13);
            this.lblS3.TabIndex = 2;
            this.lblS3.Text = "S3:";
            this.lblS3.Click += new System.EventHandler(this.lblS3_Click);
            // 
            // txtS1
            // 
            this.txtS1.Location = new System.Drawing.Point(47, 18);
            this.txtS1.Name = "txtS1";
            this.txtS1.Size = new System.Drawing.Size(45, 20);
            this.txtS1.TabIndex = 3;
            this.txtS1.Text = "0";
            this.txtS1.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // txtS2
            // 
            this.txtS2.Location = new System.Drawing.Point(47, 55);
            this.txtS2.Name = "txtS2";
            this.txtS2.Size = new System.Drawing.Size(45, 20);
            this.txtS2.TabIndex = 4;
            this.txtS2.Text = "0";
            this.txtS2.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // txtS3
            // 
            this.txtS3.Location = new System.Drawing.Point(47, 88);
            this.txtS3.Name = "txtS3";
            this.txtS3.Size = new System.Drawing.Size(45, 20);
            this.txtS3.TabIndex = 5;
            this.txtS3.Text = "0";
            this.txtS3.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // grpSwitch
            // 
            this.grpSwitch.Controls.Add(this.lblS3);
            this.grpSwitch.Controls.Add(this.txtS3);
            this.grpSwitch.Controls.Add(this.lblS2);
            this.grpSwitch.Controls.Add(this.txtS2);
            this.grpSwitch.Controls.Add(this.lblS1);
            this.grpSwitch.Controls.Add(this.txtS1);
            this.grpSwitch.Location = new System.Drawing.Point(9, 161);
            this.grpSwitch.Name = "grpSwitch";
            this.grpSwitch.Size = new System.Drawing.Size(118, 123);
            this.grpSwitch.TabIndex = 9;
            this.grpSwitch.TabStop = false;
            this.grpSwitch.Text = "SGS";
            this.grpSwitch.Enter += new System.EventHandler(this.grpSwitch_Enter);
            // 
            // picModul
            // 
            this.picModul.Image = global::FitGui.Properties.Resources.sgs1;
            this.picModul.Location = new System.Drawing.Point(37, 15);
            this.picModul.Name = "picModul";
            this.picModul.Size = new System.Drawing.Size(79, 140);
            this.picModul.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picModul.TabIndex = 10;
            this.picModul.TabStop = false;
            // 
            // CtrlSgs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picModul);
            this.Controls.Add(this.grpSwitch);
            this.Name = "CtrlSgs";
            this.Size = new System.Drawing.Size(133, 287);
            this.Load += new System.EventHandler(this.CtrlSgs_Load);
            this.grpSwitch.ResumeLayout(false);
            this.grpSwitch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblS1;
        private System.Windows.Forms.Label lblS2;
        private System.Windows.Forms.Label lblS3;
        private System.Windows.Forms.TextBox txtS1;
        private System.Windows.Forms.TextBox txtS2;
        private System.Windows.Forms.TextBox txtS3;
        private System.Windows.Forms.GroupBox grpSwitch;
        private System.Windows.Forms.PictureBox picModul;

    }
}
