namespace FitGui
{
    partial class CtrlBus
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
            this.lblName = new System.Windows.Forms.Label();
            this.picModul = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(39, 158);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(16, 13);
            this.lblName.TabIndex = 12;
            this.lblName.Text = "---";
            // 
            // picModul
            // 
            this.picModul.Image = global::FitGui.Properties.Resources.bus1;
            this.picModul.Location = new System.Drawing.Point(6, 15);
            this.picModul.Name = "picModul";
            this.picModul.Size = new System.Drawing.Size(93, 140);
            this.picModul.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picModul.TabIndex = 11;
            this.picModul.TabStop = false;
            // 
            // CtrlBus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picModul);
            this.Name = "CtrlBus";
            this.Size = new System.Drawing.Size(102, 287);
            this.Load += new System.EventHandler(this.CtrlBus_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picModul)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.PictureBox picModul;
    }
}
