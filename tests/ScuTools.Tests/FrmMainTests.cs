/*
 * Drives the FrmMain window through its private fields and handlers by reflection. An article code
 * is given at start or typed in, the form fills the legend grid and builds module panels in
 * panMain, and calculating writes formatted figures into the result boxes. Each test changes
 * controls or invokes a handler, then checks the legend, the example label, the panels, enabled
 * and visible states, or the result texts. Assigning a control property raises its event at once,
 * so assertions can follow directly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FitGui;
using FitWerteTest;
using Xunit;

namespace ScuTools.Tests
{
    // Runs under xvfb-run: the window is shown so that visibility and the Load handler are real.
    public class FrmMainTests
    {
        private static FrmMain Open(string lang, string code)
        {
            // Show and DoEvents let the Load handler and queued messages run before the form is
            // inspected. The two arguments are the language and the article code.
            FrmMain frm = new FrmMain(lang, code);
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        private static T Get<T>(FrmMain frm, string name)
        {
            // Reads a private instance field by name. A misspelt name gives a null FieldInfo and
            // so a NullReferenceException.
            return (T)typeof(FrmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
        }

        private static object Call(FrmMain frm, string name, params object[] args)
        {
            try
            {
                return typeof(FrmMain).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the reflection wrapper so that Assert.Throws sees the handler's own
                // exception. Assert.Throws matches the exact type, not a subclass.
                throw e.InnerException;
            }
        }

        private static string[] Legend(FrmMain frm)
        {
            // The first column of each legend row holds the code letters and the second holds the
            // description.
            return Get<DataGridView>(frm, "dgvLegende").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
        }

        private static Control[] Modules(FrmMain frm)
        {
            return Get<Panel>(frm, "panMain").Controls.Cast<Control>().ToArray();
        }

        [Fact]
        public void StartWithArticleCodeChoosesFamilyFillsLegendAndBuildsPanel()
        {
            using (FrmMain frm = Open("de", "USC42-I-DD-A"))
            {
                // The article code's prefix picks the family: USC42 gives index 0 here and ERC40
                // gives index 1 below.
                Assert.Equal(0, Get<ComboBox>(frm, "cmbDevTyp").SelectedIndex);
                Assert.Equal(new[] { "I", "F", "G", "A", "AA", "D", "DD", "P", "O", "R" }, Legend(frm));
                Assert.Equal("Option Stromausgang", Get<DataGridView>(frm, "dgvLegende").Rows[0].Cells[1].Value);
                Control[] modules = Modules(frm);
                Assert.IsType<CtrlSgsDoppelt>(modules[0]);
                Assert.IsType<CtrlSgs>(modules[1]);
                Assert.Equal(2, modules.Length);
                Assert.True(Get<Button>(frm, "cmdCalc").Enabled);
            }
            using (FrmMain frm = Open("en", "ERC40-6"))
            {
                Assert.Equal(1, Get<ComboBox>(frm, "cmbDevTyp").SelectedIndex);
                Assert.Equal(new[] { "I", "3", "6", "9", "12", "15" }, Legend(frm));
                Assert.Equal("12 switching outputs", Get<DataGridView>(frm, "dgvLegende").Rows[4].Cells[1].Value);
                // ERC40-6 yields a single two-channel panel titled ERC / ERC.
                Assert.Equal("ERC / ERC", ((CtrlSgsDoppelt)Modules(frm).Single()).Controls.OfType<GroupBox>().Single().Text);
            }
        }

        [Fact]
        public void StartWithoutArticleCodeShowsUsc42Example()
        {
            using (FrmMain frm = Open("de", string.Empty))
            {
                Assert.Equal("USC42", Get<ComboBox>(frm, "cmbDevTyp").SelectedItem);
                Assert.Equal("Beispiel: I-DD-A", Get<Label>(frm, "lblExample").Text);
                Assert.Empty(Modules(frm));
            }
        }

        [Fact]
        public void ChoosingAFamilyChangesLegendExampleAndResultFields()
        {
            using (FrmMain frm = Open("de", "USC42-A"))
            {
                Assert.True(Get<TextBox>(frm, "txtPfd").Visible);
                // Family 2 drops the P and R legend rows, hides the PFD and DC boxes but keeps
                // MTTF, and empties the panel.
                Get<ComboBox>(frm, "cmbDevTyp").SelectedIndex = 2;
                Assert.Equal(new[] { "I", "F", "G", "A", "AA", "D", "DD", "O" }, Legend(frm));
                Assert.Equal("Beispiel: I-DD-A", Get<Label>(frm, "lblExample").Text);
                Assert.False(Get<TextBox>(frm, "txtPfd").Visible);
                Assert.False(Get<TextBox>(frm, "txtDc").Visible);
                Assert.True(Get<TextBox>(frm, "txtMttf").Visible);
                Assert.Empty(Modules(frm));

                Get<ComboBox>(frm, "cmbDevTyp").SelectedIndex = 1;
                Assert.Equal("Beispiel: -3", Get<Label>(frm, "lblExample").Text);
            }
        }

        [Fact]
        public void GenerateBuildsModulesAndRejectsTooManyOrBadTokens()
        {
            using (FrmMain frm = Open("de", string.Empty))
            {
                Get<TextBox>(frm, "txtId").Text = "I-AD-P-O";
                // In I-AD-P-O, AD gives an SGS/SRC two-channel panel, P an SPB bus panel and O an
                // EPF bus panel.
                Call(frm, "cmdGenerate_Click", null, EventArgs.Empty);
                Control[] modules = Modules(frm);
                Assert.Equal(3, modules.Length);
                Assert.Equal("SGS/SRC", ((CtrlSgsDoppelt)modules[0]).Controls.OfType<GroupBox>().Single().Text);
                Assert.Equal("SPB", ((CtrlBus)modules[1]).NameBus);
                Assert.Equal("EPF", ((CtrlBus)modules[2]).NameBus);
                Assert.True(Get<Button>(frm, "cmdCalc").Enabled);

                Get<TextBox>(frm, "txtId").Text = "DD-DD-DD-D-A";
                // This five-module code is refused: the panels are cleared, the picture is hidden
                // and Calculate is disabled.
                Call(frm, "generate");
                Assert.Empty(Modules(frm));
                Assert.False(Get<PictureBox>(frm, "picScu").Visible);
                Assert.False(Get<Button>(frm, "cmdCalc").Enabled);

                // Unknown letters and letters outside the family throw a plain Exception.
                // ERC40-15-9 is refused by a false return instead.
                Assert.Throws<Exception>(() => Call(frm, "analyse", "USC42-X"));
                Assert.Throws<Exception>(() => Call(frm, "analyse", "ERC40-A"));
                Assert.Throws<Exception>(() => Call(frm, "analyse", "ERC40-DD"));
                Assert.Equal(false, Call(frm, "analyse", "ERC40-15-9"));
            }
        }

        [Fact]
        public void CalculateShowsTheWeakestModulesFigures()
        {
            using (FrmMain frm = Open("de", "USC42-A-A-R"))
            {
                CtrlSgs[] sgs = Modules(frm).OfType<CtrlSgs>().ToArray();
                sgs[0].Controls.Find("txtS1", true)[0].Text = "1000";
                sgs[1].Controls.Find("txtS2", true)[0].Text = "50000";
                // The expected figures come from FitCalc run for SPN with 50000 and 1000 cycles on
                // S2, formatted as the form does: MTTF to one decimal, PFD in E2, PFH to two
                // decimals and DC as a percentage to one decimal.
                Call(frm, "cmdCalc_Click", null, EventArgs.Empty);

                FitCalc weakest = new FitCalc();
                weakest.calculate(new[] { new SwitchValues { cycle_s2 = 50000 }, new SwitchValues { cycle_s2 = 1000 } }, BusType.SPN, false);
                Assert.Equal(Math.Round(weakest.Mttf, 1).ToString(), Get<TextBox>(frm, "txtMttf").Text);
                Assert.Equal(weakest.PfValues.SumPfd.ToString("E2", System.Globalization.CultureInfo.InvariantCulture), Get<TextBox>(frm, "txtPfd").Text);
                Assert.Equal(Math.Round(weakest.PfValues.SumPfh, 2).ToString(), Get<TextBox>(frm, "txtPfh").Text);
                Assert.Equal(Math.Round(weakest.Dc * 100, 1).ToString(), Get<TextBox>(frm, "txtDc").Text);
            }
        }

        [Fact]
        public void NonNumericInputTurnsRedAndTheCalculationRefuses()
        {
            using (FrmMain frm = Open("de", "USC42-A-DD"))
            {
                CtrlSgs sgs = Modules(frm).OfType<CtrlSgs>().Single();
                TextBox s1 = (TextBox)sgs.Controls.Find("txtS1", true)[0];
                // A fractional count is not a valid entry: the box turns red and IsCorrect stays
                // false until a whole number is typed.
                s1.Text = "1.5";
                Assert.False(sgs.IsCorrect);
                Assert.Equal(Color.Red, s1.BackColor);
                s1.Text = "7";
                Assert.True(sgs.IsCorrect);

                CtrlSgsDoppelt dbl = Modules(frm).OfType<CtrlSgsDoppelt>().Single();
                dbl.Controls.Find("txtS6", true)[0].Text = "x";
                Assert.False(dbl.IsCorrect);
                // readValues parses the boxes and lets the FormatException from the invalid text
                // escape.
                Assert.Throws<FormatException>(() => Call(frm, "readValues"));

                // The diagnostics box is checked as it is typed, and non-numeric text turns it red
                // as well.
                Get<TextBox>(frm, "txtDiag").Text = "none";
                Assert.Equal(Color.Red, Get<TextBox>(frm, "txtDiag").BackColor);
            }
        }

        [Fact]
        public void ClickingTheExamplePutsTheCodeIntoTheTypeField()
        {
            using (FrmMain frm = Open("en", string.Empty))
            {
                Get<ComboBox>(frm, "cmbDevTyp").SelectedIndex = 1;
                // The example label's handler copies only the code part, -3 for family 1, without
                // the "Example:" prefix.
                Call(frm, "lblExample_Click", null, EventArgs.Empty);
                Assert.Equal("-3", Get<TextBox>(frm, "txtId").Text);
            }
        }

        [Fact]
        public void LanguageChoosesThePhrases()
        {
            using (FrmMain frm = Open("en", "USC42-A"))
            {
                // The first constructor argument picks the phrase table: en gives English captions
                // and de gives German ones.
                Assert.Equal("Calculate", Get<Button>(frm, "cmdCalc").Text);
                Assert.Equal("Code", Get<DataGridView>(frm, "dgvLegende").Columns[0].HeaderText);
                Assert.Equal("Example: I-DD-A", Get<Label>(frm, "lblExample").Text);
            }
            using (FrmMain frm = Open("de", "USC42-A"))
            {
                Assert.Equal("Berechnen", Get<Button>(frm, "cmdCalc").Text);
                Assert.Equal("Schaltspiele pro Jahr", Get<Label>(frm, "lblUnitInfo").Text);
            }
        }
    }
}
