namespace FitGui
{
    partial class CtrlSgsDoppelt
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
            this.lblS3 = new System.Windows.Forms.Label();
            this.txtS3 = new System.Windows.Forms.TextBox();
            this.lblS2 = new System.Windows.Forms.Label();
            this.txtS2 = new System.Windows.Forms.TextBox();
            this.lblS1 = new System.Windows.Forms.Label();
            this.txtS1 = new System.Windows.Forms.TextBox();
            this.grpSwitch = new System.Windows.Forms.GroupBox();
            this.lblS6 = new System.Windows.Forms.Label();
            this.txtS6 = new System.Windows.Forms.TextBox();
            this.lblS5 = new System.Windows.Forms.Label();
            this.txtS5 = new System.Windows.Forms.TextBox();
            this.lblS4 = new System.Windows.Forms.Label();
            this.txtS4 = new System.Windows.Forms.TextBox();
            this.picModul = new System.Windows.Forms.PictureBox();
            this.grpSwitch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).BeginInit();
            this.SuspendLayout();
            // 
            // lblS3
            // 
            this.lblS3.AutoSize = true;
            this.lblS3.Location = new System.Drawing.Point(9, 91);
            this.lblS3.Name = "lblS3";
            this.lblS3.Size = new System.Drawing.Size(23, 13);
            this.lblS3.TabIndex = 2;
            this.lblS3.Text = "S3:";
            // 
            // txtS3
            // 
            this.txtS3.Location = new System.Drawing.Point(34, 88);
            this.txtS3.Name = "txtS3";
            this.txtS3.Size = new System.Drawing.Size(45, 20);
            this.txtS3.TabIndex = 5;
            this.txtS3.Text = "0";
            this.txtS3.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblS2
            // 
            this.lblS2.AutoSize = true;
            this.lblS2.Location = new System.Drawing.Point(9, 58);
            this.lblS2.Name = "lblS2";
            this.lblS2.Size = new System.Drawing.Size(23, 13);
            this.lblS2.TabIndex = 1;
            this.lblS2.Text = "S2:";
            // 
            // txtS2
            // 
            this.txtS2.Location = new System.Drawing.Point(34, 55);
            this.txtS2.Name = "txtS2";
            this.txtS2.Size = new System.Drawing.Size(45, 20);
            this.txtS2.TabIndex = 4;
            this.txtS2.Text = "0";
            this.txtS2.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblS1
            // 
            this.lblS1.AutoSize = true;
            this.lblS1.Location = new System.Drawing.Point(9, 21);
            this.lblS1.Name = "lblS1";
            this.lblS1.Size = new System.Drawing.Size(23, 13);
            this.lblS1.TabIndex = 0;
            this.lblS1.Text = "S1:";
            // 
            // txtS1
            // 
            this.txtS1.Location = new System.Drawing.Point(34, 18);
            this.txtS1.Name = "txtS1";
            this.txtS1.Size = new System.Drawing.Size(45, 20);
            this.txtS1.TabIndex = 3;
            this.txtS1.Text = "0";
            this.txtS1.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // grpSwitch
            // 
            this.grpSwitch.Controls.Add(this.lblS6);
            this.grpSwitch.Controls.Add(this.txtS6);
            this.grpSwitch.Controls.Add(this.lblS5);
            this.grpSwitch.Controls.Add(this.txtS5);
            this.grpSwitch.Controls.Add(this.lblS4);
            this.grpSwitch.Controls.Add(this.txtS4);
            this.grpSwitch.Controls.Add(this.lblS3);
            this.grpSwitch.Controls.Add(this.txtS3);
            this.grpSwitch.Controls.Add(this.lblS2);
            this.grpSwitch.Controls.Add(this.txtS2);
            this.grpSwitch.Controls.Add(this.lblS1);
            this.grpSwitch.Controls.Add(this.txtS1);
            this.grpSwitch.Location = new System.Drawing.Point(3, 161);
            this.grpSwitch.Name = "grpSwitch";
            this.grpSwitch.Size = new System.Drawing.Size(181, 123);
            this.grpSwitch.TabIndex = 10;
            this.grpSwitch.TabStop = false;
            this.grpSwitch.Text = "SGS";
            // 
            // lblS6
            // 
            this.lblS6.AutoSize = true;
            this.lblS6.Location = new System.Drawing.Point(101, 91);
            this.lblS6.Name = "lblS6";
            this.lblS6.Size = new System.Drawing.Size(23, 13);
            this.lblS6.TabIndex = 8;
            this.lblS6.Text = "S6:";
            // 
            // txtS6
            // 
            this.txtS6.Location = new System.Drawing.Point(126, 88);
            this.txtS6.Name = "txtS6";
            this.txtS6.Size = new System.Drawing.Size(45, 20);
            this.txtS6.TabIndex = 11;
            this.txtS6.Text = "0";
            this.txtS6.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblS5
            // 
            this.lblS5.AutoSize = true;
            this.lblS5.Location = new System.Drawing.Point(101, 58);
            this.lblS5.Name = "lblS5";
            this.lblS5.Size = new System.Drawing.Size(23, 13);
            this.lblS5.TabIndex = 7;
            this.lblS5.Text = "S5:";
            // 
            // txtS5
            // 
            this.txtS5.Location = new System.Drawing.Point(126, 55);
            this.txtS5.Name = "txtS5";
            this.txtS5.Size = new System.Drawing.Size(45, 20);
            this.txtS5.TabIndex = 10;
            this.txtS5.Text = "0";
            this.txtS5.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblS4
            // 
            this.lblS4.AutoSize = true;
            this.lblS4.Location = new System.Drawing.Point(101, 21);
            this.lblS4.Name = "lblS4";
            this.lblS4.Size = new System.Drawing.Size(23, 13);
            this.lblS4.TabIndex = 6;
            this.lblS4.Text = "S4:";
            // 
            // txtS4
            // 
            this.txtS4.Location = new System.Drawing.Point(126, 18);
            this.txtS4.Name = "txtS4";
            this.txtS4.Size = new System.Drawing.Size(45, 20);
            this.txtS4.TabIndex = 9;
            this.txtS4.Text = "0";
            this.txtS4.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // picModul
            // 
            this.picModul.Image = global::FitGui.Properties.Resources.sgs1;
            this.picModul.Location = new System.Drawing.Point(59, 15);
            this.picModul.Name = "picModul";
            this.picModul.Size = new System.Drawing.Size(79, 140);
            this.picModul.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picModul.TabIndex = 11;
            this.picModul.TabStop = false;
            // 
            // CtrlSgsDoppelt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picModul);
            this.Controls.Add(this.grpSwitch);
            this.Name = "CtrlSgsDoppelt";
            this.Size = new System.Drawing.Size(189, 287);
            this.Load += new System.EventHandler(this.CtrlSgsDoppelt_Load);
            this.grpSwitch.ResumeLayout(false);
            this.grpSwitch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblS3;
        private System.Windows.Forms.TextBox txtS3;
        private System.Windows.Forms.Label lblS2;
        private System.Windows.Forms.TextBox txtS2;
        private System.Windows.Forms.Label lblS1;
        private System.Windows.Forms.TextBox txtS1;
        private System.Windows.Forms.GroupBox grpSwitch;
        private System.Windows.Forms.Label lblS6;
        private System.Windows.Forms.TextBox txtS6;
        private System.Windows.Forms.Label lblS5;
        private System.Windows.Forms.TextBox txtS5;
        private System.Windows.Forms.Label lblS4;
        private System.Windows.Forms.TextBox txtS4;
        private System.Windows.Forms.PictureBox picModul;

    }
}
