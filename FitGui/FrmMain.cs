/*
 * Turns a device type and a dash-separated identifier into a row of module controls, reads the
 * switching cycles entered in them, and shows the safety figures of the worst-case calculation.
 * The constructor or cmdGenerate calls generate, which runs analyse; analyse empties panMain
 * through clearModules and refills it through the add helpers. cmdCalc_Click then checks the
 * inputs, readValues turns each module into SwitchValues pairs and one FitCalc per pair, and the
 * result with the lowest Mttf is displayed. selectedHeader, set when the combo selection changes,
 * drives fillGrid and the example text. translateForm must run before any combo selection, because
 * that handler builds lblExample from the translated example prefix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FitWerteTest;
using System.Reflection;
using System.Linq;
using TranslationTool;
using System.Globalization;

namespace FitGui
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Created at field initialisation, so it exists before the constructor subscribes to
        /// language changes.
        /// </summary>
        private ITranslation translate = TranslationFactory.Get();
        /// <summary>
        /// Stays NOTDEF until cmbDevTyp_SelectedIndexChanged casts the combo index into it.
        /// </summary>
        private DeviceTypeHeader selectedHeader = DeviceTypeHeader.NOTDEF;
        /// <summary>
        /// Translated prefix of the example label; lblExample_Click strips it off again, so both
        /// places must use the same value.
        /// </summary>
        private string example = "";
        
        /// <summary>
        /// With a non-empty articleCode, the device type is picked from its text, the legend is
        /// built, and the remaining identifier is analysed at once. With an empty code, USC42 is
        /// preselected.
        /// </summary>
        public FrmMain(string lang,string articleCode)
        {
            InitializeComponent();

            translate.ChangeLanguage += new LanguageSwitched(lanChange);
            translate.switchLanguage(lang);


            // Must come before the combo index is set below, because that selection fires
            // cmbDevTyp_SelectedIndexChanged, which reads example.
            this.translateForm();

            if (articleCode != string.Empty)
            {
                // nach typ schauen
                if (articleCode.Contains("USC42"))
                {
                    // Enum values double as combo indices, so the item order USC42, ERC40, UOC40
                    // in the designer must match DeviceTypeHeader.
                    this.cmbDevTyp.SelectedIndex = (int)DeviceTypeHeader.USC42;
                }
                if (articleCode.Contains("ERC40"))
                {
                    this.cmbDevTyp.SelectedIndex = (int)DeviceTypeHeader.ERC40;
                }
                // The checks are not exclusive: if the code contains several type names, the last
                // matching check wins, e.g. a code holding both "USC42" and "UOC40" selects UOC40.
                if (articleCode.Contains("UOC40"))
                {
                    this.cmbDevTyp.SelectedIndex = (int)DeviceTypeHeader.UOC40;
                }

                fillGrid();

                // Strips only the type names, e.g. "USC42-I-DD-A" becomes "-I-DD-A"; generate then
                // prefixes type and dash again, and the extra empty token is skipped by analyse.
                txtId.Text = articleCode.Replace("USC42", "").Replace("ERC40", "").Replace("UOC40", "");

                generate();
            }
            else
            {
                this.cmbDevTyp.SelectedIndex = (int)DeviceTypeHeader.USC42;
            }
        }

        private void translateForm()
        { 
            lblRelaiStromInfo.Text = translate.getPhrasesByControlName("FitCalc.RelaiInfo", "");
            example = translate.getPhrasesByControlName("FitCalc.example", "");
            cmdCalc.Text = translate.getPhrasesByControlName("FitCalc.calc", "");
            lblUnitInfo.Text = translate.getPhrasesByControlName("FitCalc.cycle", "");
        }

        /// <summary>
        /// Clears the result boxes and rebuilds the module panel from the combo type plus txtId.
        /// Any exception from analyse, such as an unknown token, ends in the message box, with the
        /// calculate button still disabled.
        /// </summary>
        private void generate()
        {
            try
            {
                txtMttf.Text = "";
                txtPfd.Text = "";
                txtPfh.Text = "";
                txtDc.Text = "";
                // Stays off unless analyse accepts the code, so no invalid or partial panel is
                // calculated.
                cmdCalc.Enabled = false;

                
                // The joined string always contains a dash, which analyse relies on for its
                // IndexOf.
                if (this.analyse(cmbDevTyp.SelectedItem + "-" + txtId.Text))
                {
                    cmdCalc.Enabled = true;

                    picScu.Visible = true;
                    lblUnitInfo.Visible = true;
                }
                else
                {
                    picScu.Visible = false;
                    lblUnitInfo.Visible = false;
                    // An identifier with more than 7 module slots leaves no modules in the panel.
                    clearModules();
                }
                
                // nur bestimmte kennungen werden berechnet
                bool infoVis = false;
                bool relaiStrominfoVis = false;
                // Contains("D") also matches "DD", "AD" and "DA", and "-3" etc. match the ERC40
                // size tokens.
                if (txtId.Text.Contains("A")  ||
                    txtId.Text.Contains("D")  ||
                    txtId.Text.Contains("-3") ||
                    txtId.Text.Contains("-6") ||
                    txtId.Text.Contains("-9") ||
                    txtId.Text.Contains("-12") ||
                    txtId.Text.Contains("-15") )
                {
                    infoVis = true;
                    relaiStrominfoVis = true;
                }
                // Overrides the visibility set by the analyse branch above, so the cycle hint
                // follows only these text checks.
                lblUnitInfo.Visible = infoVis;
                lblRelaiStromInfo.Visible = relaiStrominfoVis;
            }
            catch (Exception)
            {
                MessageBox.Show("Input Error!");
            }
        }

        private void cmdGenerate_Click(object sender, EventArgs e)
        {
            generate();
        }

        /// <summary>
        /// Disposes the module controls, so their window handles are freed, and empties the panel.
        /// </summary>
        private void clearModules()
        {
            panMain.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            panMain.Controls.Clear();
        }

        private bool analyse(string id)
        {
            bool isErc = false;
            bool isValid = true;
            // Prefix for module names: "S" for USC types, "E" for all others.
            string base_id = "E";
            if (id.Contains("USC"))
            {
                base_id = "S";
            }

            if (id.Contains("ERC"))
            {
                isErc = true;
            }

            // Clears first, so controls from an earlier analysis never mix with the new ones.
            clearModules();

            int moduleCount = 0;
            int index = id.IndexOf("-");
            // Keeps the first dash, so the first split token is always empty and hits the "" case.
            String sub = id.Substring(index, id.Length - index);
            
            String[] subStrings = sub.Split('-');

            foreach (String s in subStrings)
            {
                // Matching is case-sensitive; txtId_KeyPress upper-cases typed characters so
                // keyboard input fits these cases.
                switch (s)
                {
                    case "":
                        break;
                    case "I":
                        break;
                    case "F":
                        break;
                    case "G":
                        break;

                    case "D":
                        addSingleModul(ref moduleCount, base_id + "RC", isErc);
                        break;

                    case "A":
                        addSingleModul(ref moduleCount, base_id + "GS", isErc);
                        break;

                    case "DD":
                        addDoubleModul(ref moduleCount, base_id + "RC", isErc);
                        break;

                    case "AA":
                        addDoubleModul(ref moduleCount, base_id + "GS", isErc);
                        break;

                    case "AD":
                        addDoubleModul(ref moduleCount, base_id + "GS/" + base_id + "RC", isErc);
                        break;

                    case "DA":
                        addDoubleModul(ref moduleCount, base_id + "RC/" + base_id + "GS", isErc);
                        break;
                    // Bus tokens take one slot each; their name is later read by readValues to
                    // pick the bus type.
                    case "P":
                        moduleCount++;
                        CtrlBus spb = new CtrlBus(true);
                        spb.setName("SPB");
                        panMain.Controls.Add(spb);
                        break;
                    case "O":
                        moduleCount++;
                        CtrlBus epf = new CtrlBus(false);
                        epf.setName("EPF");
                        panMain.Controls.Add(epf);
                        break;
                    case "R":
                        moduleCount++;
                        CtrlBus spn = new CtrlBus(true);
                        spn.setName("SPN");
                        panMain.Controls.Add(spn);
                        break;

                    // The number selects how many ERC modules are added, in steps of three: "15"
                    // gives 5, added as two double modules and one single.
                    case "3":
                        addERC40Modul(ref moduleCount, 1, isErc);
                        break;

                    case "6":
                        addERC40Modul(ref moduleCount, 2, isErc);
                        break;

                    case "9":
                        addERC40Modul(ref moduleCount, 3, isErc);
                        break;

                    case "12":
                        addERC40Modul(ref moduleCount, 4, isErc);
                        break;

                    case "15":
                        addERC40Modul(ref moduleCount, 5, isErc);
                        break;

                    default:
                        // Any token not listed, e.g. "X" or a lower-case letter pasted in, aborts
                        // the whole analysis.
                        throw new Exception("Input Error!");
                }
            }

            // nicht mehr als 7
            if (moduleCount > 7)
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Adds one single module and counts one slot. On ERC40 it throws, which rejects D and A
        /// tokens for that device.
        /// </summary>
        private void addSingleModul(ref int moduleCount,String name,bool isErc)
        {
            if (!isErc)
            {
                moduleCount++;

                CtrlSgs sgs = new CtrlSgs();
                sgs.setName(name);
                panMain.Controls.Add(sgs);
            }
            else
            {
                throw new Exception("Input Error!");
            }
        }

        /// <summary>
        /// Same as addSingleModul but for a two-channel control that counts two slots.
        /// </summary>
        private void addDoubleModul(ref int moduleCount, String name, bool isErc)
        {
            if (!isErc)
            {
                moduleCount += 2;

                CtrlSgsDoppelt sgs = new CtrlSgsDoppelt();
                sgs.setName(name);
                panMain.Controls.Add(sgs);
            }
            else
            {
                throw new Exception("Input Error!");
            }
        }

        /// <summary>
        /// Splits nbr into double controls plus at most one single, e.g. nbr 3 gives one double and
        /// one single, 3 slots. On non-ERC devices numeric tokens silently add nothing. With the
        /// limit of 7, "-15-6" (7 slots) passes while "-15-9" (8) is rejected.
        /// </summary>
        private void addERC40Modul(ref int moduleCount, int nbr, bool isErc)
        {

            if (isErc)
            {
                int doublepair = nbr / 2;
                int singleCount = nbr % 2;

                for (int i = 0; i < doublepair; i++)
                {
                    moduleCount += 2;

                    CtrlSgsDoppelt sgs = new CtrlSgsDoppelt();
                    sgs.setName("ERC / ERC");
                    panMain.Controls.Add(sgs);
                }

                if (singleCount != 0)
                {
                    moduleCount++;

                    CtrlSgs sgs = new CtrlSgs();
                    sgs.setName("ERC");
                    panMain.Controls.Add(sgs);
                }
            }
        }

        /// <summary>
        /// Builds one pair of SwitchValues per switching channel and runs a FitCalc on each pair
        /// with the bus type found in the panel. Int32.Parse throws on non-numeric fields, which
        /// cmdCalc_Click turns into its message. The returned list is never empty.
        /// </summary>
        private List<FitCalc> readValues()
        {
            // Parallel is kept when no bus control exists or only EPF is present; with several bus
            // controls the last match in panel order wins.
            BusType bus = BusType.Parallel;
            List<SwitchValues[]> switchParams = new List<SwitchValues[]>();

            // txtDiag is hidden and defaults to "1000" from the designer, so this is normally that
            // value.
            Int32 signalPower = Int32.Parse(txtDiag.Text);

            foreach (UserControl uc in panMain.Controls)
            {
                if (uc is CtrlSgs)
                {
                    CtrlSgs sgs = (CtrlSgs)uc;

                    List<String> ctrlValues = sgs.getValues();
                    SwitchValues lastBgs = new SwitchValues();
                    lastBgs.cycle_s1 = Int32.Parse(ctrlValues[0]);
                    lastBgs.cycle_s2 = Int32.Parse(ctrlValues[1]);
                    lastBgs.cycle_s3 = Int32.Parse(ctrlValues[2]);



                    SwitchValues nextBgs = new SwitchValues();
                    nextBgs.cycle_s1 = 0;
                    nextBgs.cycle_s2 = 0;
                    nextBgs.cycle_s3 = 0;
                    // Only active channels get the power-on value, e.g. cycles 500, 0, 200 with
                    // 1000 give next values 1000, 0, 1000.
                    if (lastBgs.cycle_s1 != 0)
                    {
                        nextBgs.cycle_s1 = signalPower;
                    }
                    if (lastBgs.cycle_s2 != 0)
                    {
                        nextBgs.cycle_s2 = signalPower;
                    }
                    if (lastBgs.cycle_s3 != 0)
                    {
                        nextBgs.cycle_s3 = signalPower;
                    }

                    switchParams.Add(new SwitchValues[] { lastBgs, nextBgs });
                }

                if (uc is CtrlSgsDoppelt)
                {
                    CtrlSgsDoppelt sgs = (CtrlSgsDoppelt)uc;
                    List<String> ctrlValues = sgs.getValues();

                    SwitchValues lastBgs = new SwitchValues();
                    lastBgs.cycle_s1 = Int32.Parse(ctrlValues[0]);
                    lastBgs.cycle_s2 = Int32.Parse(ctrlValues[1]);
                    lastBgs.cycle_s3 = Int32.Parse(ctrlValues[2]);

                    // Unlike the single module, all three next values are set regardless of zeros,
                    // and the same object is shared by both channels below.
                    SwitchValues nextBgs = new SwitchValues();
                    nextBgs.cycle_s1 = signalPower;
                    nextBgs.cycle_s2 = signalPower;
                    nextBgs.cycle_s3 = signalPower;

                    SwitchValues lastBgs1 = new SwitchValues();
                    lastBgs1.cycle_s1 = Int32.Parse(ctrlValues[3]);
                    lastBgs1.cycle_s2 = Int32.Parse(ctrlValues[4]);
                    lastBgs1.cycle_s3 = Int32.Parse(ctrlValues[5]);

                    switchParams.Add(new SwitchValues[] { lastBgs, nextBgs });
                    switchParams.Add(new SwitchValues[] { lastBgs1, nextBgs });
                }

                if (uc is CtrlBus)
                {
                    CtrlBus busCtrl = (CtrlBus)uc;
                    if (busCtrl.NameBus.Contains("SPB"))
                    {
                        bus = BusType.Serial;
                    }

                    if (busCtrl.NameBus.Contains("SPN"))
                    {
                        bus = BusType.Standart;
                    }
                }
            }

            List<FitCalc> fitCalcs = new List<FitCalc>();
            
            foreach (SwitchValues[] values in switchParams)
            {
                FitCalc fitCalc = new FitCalc();
                fitCalc.calculate(values, bus,false);
                fitCalcs.Add(fitCalc);
            }

            // wenn switchParams leer ist nur für Bus berechnen
            if (switchParams.Count == 0)
            {
                FitCalc fitCalc = new FitCalc();
                fitCalc.calculate(new SwitchValues[]{new SwitchValues(),new SwitchValues()}, bus, true);
                fitCalcs.Add(fitCalc);
            }

            return fitCalcs;
        }

        /// <summary>
        /// Checks each single module's IsCorrect, computes all channels, and shows the figures of
        /// the calculation with the lowest Mttf. Any failure leaves the previous results in the
        /// boxes and shows one message.
        /// </summary>
        private void cmdCalc_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (UserControl uc in panMain.Controls)
                {
                    if (uc is CtrlSgs)
                    {
                        CtrlSgs sgs = (CtrlSgs)uc;
                        if (!sgs.IsCorrect)
                        {
                            throw new Exception("");
                        }
                    }
                }


                List<FitCalc> fitCalcs = readValues();
                // Safe to index because readValues always adds at least one calculation.
                FitCalc bestCalc = fitCalcs[0];

                foreach (FitCalc fitCalc in fitCalcs)
                {
                    if (fitCalc.Mttf < bestCalc.Mttf)
                    {
                        bestCalc = fitCalc;
                    }
                }

                // Scientific notation with two decimals and invariant culture, e.g. 0.000123 shows
                // as "1.23E-004"; the other boxes use the current culture.
                this.txtPfd.Text = bestCalc.PfValues.SumPfd.ToString("E2", CultureInfo.InvariantCulture);
                this.txtPfh.Text = Math.Round(bestCalc.PfValues.SumPfh, 2).ToString();
                // Dc is a fraction, so 0.9 is shown as 90 next to the % label.
                this.txtDc.Text = Math.Round(bestCalc.Dc * 100, 1).ToString();
                this.txtMttf.Text = Math.Round(bestCalc.Mttf, 1).ToString();
            }
            catch (Exception)
            {
                MessageBox.Show("Please correct inputdata!");
            }
        }

        private string makeVersioNbr()
        {
            string vers = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string[] numbers = vers.Split('.');
            return numbers[0] + "." + numbers[1] + "." + numbers[2];
        }

        /// <summary>
        /// Replaces the fixed version text set in the designer with the assembly version.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            this.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.lblVersion.Text = "Version: " + this.makeVersioNbr();
        }

        /// <summary>
        /// Only marks invalid input in red; the value is parsed again in readValues.
        /// </summary>
        private void txtDiag_TextChanged(object sender, EventArgs e)
        {
            int dummy = 0;
            bool zahl = Int32.TryParse(txtDiag.Text,out dummy);
            if (zahl)
            {
                txtDiag.ResetBackColor();
            }
            else
            {
                txtDiag.BackColor = Color.Red;
            }
        }

        /// <summary>
        /// Rebuilds the legend rows for selectedHeader, then sizes the grid and moves the panel,
        /// picture and cycle hint below it. The "I" row is always added, so Rows[0] exists for the
        /// height calculation.
        /// </summary>
        private void fillGrid()
        {
            int rowCount = 0;
 
            dgvLegende.Rows.Clear();
            // Set before rows are added so every new row takes height 16.
            dgvLegende.RowTemplate.Height = 16;
            dgvLegende.Columns[0].HeaderText = translate.getPhrasesByControlName("Legende.Kennung","");
            dgvLegende.Columns[1].HeaderText = translate.getPhrasesByControlName("Legende.Beschreibung","");
            dgvLegende.Rows.Add(new Object[] { "I", translate.getPhrasesByControlName("Legende.OptionI", "")});
            
            // nicht bei ERC
            if (this.selectedHeader != DeviceTypeHeader.ERC40)
            {
                dgvLegende.Rows.Add(new Object[] { "F", translate.getPhrasesByControlName("Legende.OptionF", "")});
                dgvLegende.Rows.Add(new Object[] { "G", translate.getPhrasesByControlName("Legende.OptionG", "")});
            }

            // nicht bei ERC
            if (this.selectedHeader == DeviceTypeHeader.USC42 || this.selectedHeader == DeviceTypeHeader.UOC40)
            {
                dgvLegende.Rows.Add(new Object[] { "A", translate.getPhrasesByControlName("Legende.A", "")});
                dgvLegende.Rows.Add(new Object[] { "AA", translate.getPhrasesByControlName("Legende.AA", "")});
                dgvLegende.Rows.Add(new Object[] { "D", translate.getPhrasesByControlName("Legende.D", "")});
                dgvLegende.Rows.Add(new Object[] { "DD", translate.getPhrasesByControlName("Legende.DD", "")});
            }
            
            // bei USC42
            if (this.selectedHeader == DeviceTypeHeader.USC42)
            {
                dgvLegende.Rows.Add(new Object[] { "P", translate.getPhrasesByControlName("Legende.P", "") });
                dgvLegende.Rows.Add(new Object[] { "O", translate.getPhrasesByControlName("Legende.O", "") });
                dgvLegende.Rows.Add(new Object[] { "R", translate.getPhrasesByControlName("Legende.R", "") });
                rowCount = 11;
            }

            if (this.selectedHeader == DeviceTypeHeader.UOC40)
            {
                dgvLegende.Rows.Add(new Object[] { "O", translate.getPhrasesByControlName("Legende.O", "") });
                rowCount = 9;
            }

            if (this.selectedHeader == DeviceTypeHeader.ERC40)
            {
                // The ErcD phrase carries a "#" placeholder that is replaced with each size token.
                dgvLegende.Rows.Add(new Object[] { "3", translate.getPhrasesByControlName("Legende.ErcD", "").Replace("#","3") });
                dgvLegende.Rows.Add(new Object[] { "6", translate.getPhrasesByControlName("Legende.ErcD", "").Replace("#","6") });
                dgvLegende.Rows.Add(new Object[] { "9", translate.getPhrasesByControlName("Legende.ErcD", "").Replace("#","9") });
                dgvLegende.Rows.Add(new Object[] { "12", translate.getPhrasesByControlName("Legende.ErcD", "").Replace("#","12") });
                dgvLegende.Rows.Add(new Object[] { "15", translate.getPhrasesByControlName("Legende.ErcD", "").Replace("#","15") });

                rowCount = 9;
            }

            int spaltenbreite = dgvLegende.Columns[0].Width + dgvLegende.Columns[1].Width;
            dgvLegende.Width = spaltenbreite + 3;
            // Height is the first row's height times rowCount plus 7, e.g. USC42 with 16-pixel
            // rows gives 16 * 11 + 7 = 183. For NOTDEF rowCount stays 0 and only 7 is left.
            dgvLegende.Height = (dgvLegende.Rows[0].Height * rowCount) + 7;
            panMain.Location = new Point(panMain.Location.X,dgvLegende.Location.Y + dgvLegende.Height + 1);
            picScu.Location = new Point(picScu.Location.X, dgvLegende.Location.Y + dgvLegende.Height + 10);
            lblUnitInfo.Location = new Point(lblUnitInfo.Location.X, picScu.Location.Y + picScu.Height + 50);
        }

        private void lblDiag_Click(object sender, EventArgs e)
        {

        }

        private void lanChange(object sender, EventArgsLanguageChange e)
        {

        }

        /// <summary>
        /// Clearing every selection keeps the grid a display-only legend.
        /// </summary>
        private void dgvLegende_SelectionChanged(object sender, EventArgs e)
        {
            dgvLegende.ClearSelection();
        }

        /// <summary>
        /// Works only on typed keys; text set from code or pasted in is not converted.
        /// </summary>
        private void txtId_KeyPress(object sender, KeyPressEventArgs e)
        {
           e.KeyChar = char.ToUpper(e.KeyChar);
        }

        /// <summary>
        /// Switching the type updates the visible result fields, the example, and the legend, and
        /// drops the modules of the previous type. generate is not called, so txtId must be
        /// analysed again.
        /// </summary>
        private void cmbDevTyp_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.selectedHeader = (DeviceTypeHeader)cmbDevTyp.SelectedIndex;
            
            switch (this.selectedHeader)
            {
                case DeviceTypeHeader.USC42:
                    this.setVisibeValue(true);
                    lblExample.Text = example + " I-DD-A";
                    break;
                    
                case DeviceTypeHeader.ERC40:
                    // ERC40 and UOC40 show only MTTFd; the PFD, PFH and DC rows are hidden.
                    setVisibeValue(false);
                    lblExample.Text = example + " -3";
                    break;
                    
                case DeviceTypeHeader.UOC40:
                    setVisibeValue(false);
                    lblExample.Text = example + " I-DD-A";
                    break;
            }
            this.fillGrid();
            clearModules();
        }

        /// <summary>
        /// Switches the PFD, PFH and DC labels, boxes and units together; the MTTFd row always
        /// stays visible.
        /// </summary>
        private void setVisibeValue(bool isVis)
        {
            lblPfd.Visible = isVis;
            txtPfd.Visible = isVis;
            lblPfh.Visible = isVis;
            txtPfh.Visible = isVis;
            lblPfhUnit.Visible = isVis;
            
            lblDc.Visible = isVis;
            txtDc.Visible = isVis;
            lblDcUnit.Visible = isVis;

        }

        /// <summary>
        /// Copies the example identifier, e.g. "I-DD-A", into txtId without generating it.
        /// </summary>
        private void lblExample_Click(object sender, EventArgs e)
        {
            txtId.Text = lblExample.Text.Replace(example + " ","");
        }
    }
}
