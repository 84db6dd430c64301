namespace FitGui
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.txtId = new System.Windows.Forms.TextBox();
            this.lblId = new System.Windows.Forms.Label();
            this.panMain = new System.Windows.Forms.FlowLayoutPanel();
            this.txtPfd = new System.Windows.Forms.TextBox();
            this.txtPfh = new System.Windows.Forms.TextBox();
            this.txtDc = new System.Windows.Forms.TextBox();
            this.txtMttf = new System.Windows.Forms.TextBox();
            this.lblPfd = new System.Windows.Forms.Label();
            this.lblPfh = new System.Windows.Forms.Label();
            this.lblDc = new System.Windows.Forms.Label();
            this.lblMttf = new System.Windows.Forms.Label();
            this.txtDiag = new System.Windows.Forms.TextBox();
            this.lblDiag = new System.Windows.Forms.Label();
            this.lblMTTFUnit = new System.Windows.Forms.Label();
            this.lblDcUnit = new System.Windows.Forms.Label();
            this.lblPfhUnit = new System.Windows.Forms.Label();
            this.picScu = new System.Windows.Forms.PictureBox();
            this.cmdCalc = new System.Windows.Forms.Button();
            this.cmdGenerate = new System.Windows.Forms.Button();
            this.lblUnitInfo = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.dgvLegende = new System.Windows.Forms.DataGridView();
            this.Kennung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Beschreibung = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRelaiStromInfo = new System.Windows.Forms.Label();
            this.cmbDevTyp = new System.Windows.Forms.ComboBox();
            this.lblExample = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picScu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLegende)).BeginInit();
            this.SuspendLayout();
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(155, 25);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(160, 20);
            this.txtId.TabIndex = 0;
            this.txtId.Text = "I-D";
            this.txtId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtId_KeyPress);
            // 
            // lblId
            // 
            this.lblId.AutoSize = true;
            this.lblId.Location = new System.Drawing.Point(21, 27);
            this.lblId.Name = "lblId";
            this.lblId.Size = new System.Drawing.Size(28, 13);
            this.lblId.TabIndex = 1;
            this.lblId.Text = "Typ:";
            // 
            // panMain
            // 
            this.panMain.Location = new System.Drawing.Point(162, 161);
            this.panMain.Name = "panMain";
            this.panMain.Size = new System.Drawing.Size(843, 327);
            this.panMain.TabIndex = 0;
            // 
            // txtPfd
            // 
            this.txtPfd.Location = new System.Drawing.Point(124, 527);
            this.txtPfd.Name = "txtPfd";
            this.txtPfd.ReadOnly = true;
            this.txtPfd.Size = new System.Drawing.Size(100, 20);
            this.txtPfd.TabIndex = 4;
            // 
            // txtPfh
            // 
            this.txtPfh.Location = new System.Drawing.Point(124, 558);
            this.txtPfh.Name = "txtPfh";
            this.txtPfh.ReadOnly = true;
            this.txtPfh.Size = new System.Drawing.Size(100, 20);
            this.txtPfh.TabIndex = 5;
            // 
            // txtDc
            // 
            this.txtDc.Location = new System.Drawing.Point(124, 589);
            this.txtDc.Name = "txtDc";
            this.txtDc.ReadOnly = true;
            this.txtDc.Size = new System.Drawing.Size(100, 20);
            this.txtDc.TabIndex = 6;
            // 
            // txtMttf
            // 
            this.txtMttf.Location = new System.Drawing.Point(124, 618);
            this.txtMttf.Name = "txtMttf";
            this.txtMttf.ReadOnly = true;
            this.txtMttf.Size = new System.Drawing.Size(100, 20);
            this.txtMttf.TabIndex = 7;
            // 
            // lblPfd
            // 
            this.lblPfd.AutoSize = true;
            this.lblPfd.Location = new System.Drawing.Point(45, 530);
            this.lblPfd.Name = "lblPfd";
            this.lblPfd.Size = new System.Drawing.Size(31, 13);
            this.lblPfd.TabIndex = 8;
            this.lblPfd.Text = "PFD:";
            // 
            // lblPfh
            // 
            this.lblPfh.AutoSize = true;
            this.lblPfh.Location = new System.Drawing.Point(44, 561);
            this.lblPfh.Name = "lblPfh";
            this.lblPfh.Size = new System.Drawing.Size(31, 13);
            this.lblPfh.TabIndex = 9;
            this.lblPfh.Text = "PFH:";
            // 
            // lblDc
            // 
            this.lblDc.AutoSize = true;
            this.lblDc.Location = new System.Drawing.Point(45, 592);
            this.lblDc.Name = "lblDc";
            this.lblDc.Size = new System.Drawing.Size(25, 13);
            this.lblDc.TabIndex = 10;
            this.lblDc.Text = "DC:";
            // 
            // lblMttf
            // 
            this.lblMttf.AutoSize = true;
            this.lblMttf.Location = new System.Drawing.Point(45, 621);
            this.lblMttf.Name = "lblMttf";
            this.lblMttf.Size = new System.Drawing.Size(45, 13);
            this.lblMttf.TabIndex = 11;
            this.lblMttf.Text = "MTTFd:";
            // 
            // txtDiag
            // 
            this.txtDiag.Location = new System.Drawing.Point(113, 113);
            this.txtDiag.Name = "txtDiag";
            this.txtDiag.Size = new System.Drawing.Size(70, 20);
            this.txtDiag.TabIndex = 12;
            this.txtDiag.Text = "1000";
            this.txtDiag.Visible = false;
            this.txtDiag.TextChanged += new System.EventHandler(this.txtDiag_TextChanged);
            // 
            // lblDiag
            // 
            this.lblDiag.AutoSize = true;
            this.lblDiag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiag.Location = new System.Drawing.Point(10, 116);
            this.lblDiag.Name = "lblDiag";
            this.lblDiag.Size = new System.Drawing.Size(89, 13);
            this.lblDiag.TabIndex = 13;
            this.lblDiag.Text = "power on p.a.:";
            this.lblDiag.Visible = false;
            this.lblDiag.Click += new System.EventHandler(this.lblDiag_Click);
            // 
            // lblMTTFUnit
            // 
            this.lblMTTFUnit.AutoSize = true;
            this.lblMTTFUnit.Location = new System.Drawing.Point(232, 621);
            this.lblMTTFUnit.Name = "lblMTTFUnit";
            this.lblMTTFUnit.Size = new System.Drawing.Size(13, 13);
            this.lblMTTFUnit.TabIndex = 14;
            this.lblMTTFUnit.Text = "a";
            // 
            // lblDcUnit
            // 
            this.lblDcUnit.AutoSize = true;
            this.lblDcUnit.Location = new System.Drawing.Point(232, 592);
            this.lblDcUnit.Name = "lblDcUnit";
            this.lblDcUnit.Size = new System.Drawing.Size(15, 13);
            this.lblDcUnit.TabIndex = 15;
            this.lblDcUnit.Text = "%";
            // 
            // lblPfhUnit
            // 
            this.lblPfhUnit.AutoSize = true;
            this.lblPfhUnit.Location = new System.Drawing.Point(232, 561);
            this.lblPfhUnit.Name = "lblPfhUnit";
            this.lblPfhUnit.Size = new System.Drawing.Size(23, 13);
            this.lblPfhUnit.TabIndex = 16;
            this.lblPfhUnit.Text = "FIT";
            // 
            // picScu
            // 
            this.picScu.Image = global::FitGui.Properties.Resources.scu1;
            this.picScu.Location = new System.Drawing.Point(-4, 174);
            this.picScu.Name = "picScu";
            this.picScu.Size = new System.Drawing.Size(173, 154);
            this.picScu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picScu.TabIndex = 18;
            this.picScu.TabStop = false;
            this.picScu.Visible = false;
            // 
            // cmdCalc
            // 
            this.cmdCalc.Enabled = false;
            this.cmdCalc.Image = global::FitGui.Properties.Resources.calcSmall;
            this.cmdCalc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCalc.Location = new System.Drawing.Point(904, 594);
            this.cmdCalc.Name = "cmdCalc";
            this.cmdCalc.Size = new System.Drawing.Size(95, 47);
            this.cmdCalc.TabIndex = 3;
            this.cmdCalc.Text = "Berechnen";
            this.cmdCalc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdCalc.UseVisualStyleBackColor = true;
            this.cmdCalc.Click += new System.EventHandler(this.cmdCalc_Click);
            // 
            // cmdGenerate
            // 
            this.cmdGenerate.Image = global::FitGui.Properties.Resources.opinion_okay;
            this.cmdGenerate.Location = new System.Drawing.Point(376, 19);
            this.cmdGenerate.Name = "cmdGenerate";
            this.cmdGenerate.Size = new System.Drawing.Size(75, 30);
            this.cmdGenerate.TabIndex = 2;
            this.cmdGenerate.UseVisualStyleBackColor = true;
            this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
            // 
            // lblUnitInfo
            // 
            this.lblUnitInfo.AutoSize = true;
            this.lblUnitInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitInfo.Location = new System.Drawing.Point(33, 375);
            this.lblUnitInfo.Name = "lblUnitInfo";
            this.lblUnitInfo.Size = new System.Drawing.Size(126, 13);
            this.lblUnitInfo.TabIndex = 19;
            this.lblUnitInfo.Text = "switching cycles p.a.";
            this.lblUnitInfo.Visible = false;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(921, -1);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(81, 13);
            this.lblVersion.TabIndex = 20;
            this.lblVersion.Text = "Version: 1.0.0.1";
            // 
            // dgvLegende
            // 
            this.dgvLegende.AllowUserToAddRows = false;
            this.dgvLegende.AllowUserToDeleteRows = false;
            this.dgvLegende.AllowUserToResizeColumns = false;
            this.dgvLegende.AllowUserToResizeRows = false;
            this.dgvLegende.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvLegende.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvLegende.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvLegende.ColumnHeadersHeight = 20;
            this.dgvLegende.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvLegende.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Kennung,
            this.Beschreibung});
            this.dgvLegende.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvLegende.EnableHeadersVisualStyles = false;
            this.dgvLegende.Location = new System.Drawing.Point(604, 12);
            this.dgvLegende.MultiSelect = false;
            this.dgvLegende.Name = "dgvLegende";
            this.dgvLegende.ReadOnly = true;
            this.dgvLegende.RowHeadersVisible = false;
            this.dgvLegende.Size = new System.Drawing.Size(269, 139);
            this.dgvLegende.TabIndex = 21;
            this.dgvLegende.SelectionChanged += new System.EventHandler(this.dgvLegende_SelectionChanged);
            // 
            // Kennung
            // 
            this.Kennung.HeaderText = "Kennung";
            this.Kennung.Name = "Kennung";
            this.Kennung.ReadOnly = true;
            this.Kennung.Width = 73;
            // 
            // Beschreibung
            // 
            this.Beschreibung.HeaderText = "Beschreibung";
            this.Beschreibung.Name = "Beschreibung";
            this.Beschreibung.ReadOnly = true;
            this.Beschreibung.Width = 95;
            // 
            // lblRelaiStromInfo
            // 
            this.lblRelaiStromInfo.AutoSize = true;
            this.lblRelaiStromInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRelaiStromInfo.Location = new System.Drawing.Point(45, 652);
            this.lblRelaiStromInfo.Name = "lblRelaiStromInfo";
            this.lblRelaiStromInfo.Size = new System.Drawing.Size(270, 13);
            this.lblRelaiStromInfo.TabIndex = 22;
            this.lblRelaiStromInfo.Text = "Sicherheitskennwerten gelten für Relaisstrom <= 100mA";
            // 
            // cmbDevTyp
            // 
            this.cmbDevTyp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevTyp.FormattingEnabled = true;
            this.cmbDevTyp.Items.AddRange(new object[] {
            "USC42",
            "ERC40",
            "UOC40"});
            this.cmbDevTyp.Location = new System.Drawing.Point(66, 24);
            this.cmbDevTyp.Name = "cmbDevTyp";
            this.cmbDevTyp.Size = new System.Drawing.Size(87, 21);
            this.cmbDevTyp.TabIndex = 25;
            this.cmbDevTyp.SelectedIndexChanged += new System.EventHandler(this.cmbDevTyp_SelectedIndexChanged);
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExample.Location = new System.Drawing.Point(152, 58);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(0, 13);
            this.lblExample.TabIndex = 26;
            this.lblExample.Click += new System.EventHandler(this.lblExample_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 674);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.cmbDevTyp);
            this.Controls.Add(this.lblRelaiStromInfo);
            this.Controls.Add(this.dgvLegende);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblUnitInfo);
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.picScu);
            this.Controls.Add(this.lblPfhUnit);
            this.Controls.Add(this.lblDcUnit);
            this.Controls.Add(this.lblMTTFUnit);
            this.Controls.Add(this.lblDiag);
            this.Controls.Add(this.txtDiag);
            this.Controls.Add(this.lblMttf);
            this.Controls.Add(this.lblDc);
            this.Controls.Add(this.lblPfh);
            this.Controls.Add(this.lblPfd);
            this.Controls.Add(this.txtMttf);
            this.Controls.Add(this.txtDc);
            this.Controls.Add(this.txtPfh);
            this.Controls.Add(this.txtPfd);
            this.Controls.Add(this.cmdCalc);
            this.Controls.Add(this.cmdGenerate);
            this.Controls.Add(this.lblId);
            this.Controls.Add(this.txtId);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.Text = "FitCalc";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picScu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLegende)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.Button cmdGenerate;
        private System.Windows.Forms.FlowLayoutPanel panMain;
        private System.Windows.Forms.Button cmdCalc;
        private System.Windows.Forms.TextBox txtPfd;
        private System.Windows.Forms.TextBox txtPfh;
        private System.Windows.Forms.TextBox txtDc;
        private System.Windows.Forms.TextBox txtMttf;
        private System.Windows.Forms.Label lblPfd;
        private System.Windows.Forms.Label lblPfh;
        private System.Windows.Forms.Label lblDc;
        private System.Windows.Forms.Label lblMttf;
        private System.Windows.Forms.TextBox txtDiag;
        private System.Windows.Forms.Label lblDiag;
        private System.Windows.Forms.Label lblMTTFUnit;
        private System.Windows.Forms.Label lblDcUnit;
        private System.Windows.Forms.Label lblPfhUnit;
        private System.Windows.Forms.PictureBox picScu;
        private System.Windows.Forms.Label lblUnitInfo;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.DataGridView dgvLegende;
        private System.Windows.Forms.DataGridViewTextBoxColumn Kennung;
        private System.Windows.Forms.DataGridViewTextBoxColumn Beschreibung;
        private System.Windows.Forms.Label lblRelaiStromInfo;
        private System.Windows.Forms.ComboBox cmbDevTyp;
        private System.Windows.Forms.Label lblExample;
    }
}
