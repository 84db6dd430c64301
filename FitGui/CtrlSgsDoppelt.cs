/*
 * Six text boxes take whole numbers, and every edit rechecks all six. Each box that fails to parse
 * is coloured red, and the combined result is stored in IsCorrect. getValues returns the raw texts
 * in S1 to S6 order, so callers should check IsCorrect before relying on them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FitGui {
    public partial class CtrlSgsDoppelt : UserControl {
        //Eigenschaften
        private Boolean isCorrect = true;
        public Boolean IsCorrect {
            get { return isCorrect; }
            set { isCorrect = value; }
        }

        public CtrlSgsDoppelt() {
            InitializeComponent();
            // This runs once so that IsCorrect reflects the designer's initial "0" texts before
            // any edit.
            checkInput();
        }
        //Wenn einer der TextBoxen seinen Wert ändert
        private void txt_TextChanged(object sender, EventArgs e) {
            checkInput();
        }
        public void setName(String name) {
            grpSwitch.Text = name;
        }

        //Validiert eine TextBox
        private Boolean validate(TextBox txt) {
            // An earlier red mark is cleared first, so a box that has become valid loses it.
            txt.ResetBackColor();
            //Parst die Daten
            int result = 0;
            // Under int.TryParse, "12" and "-3" pass, while "", "1.5" or a value beyond the int
            // range fail.
            Boolean isParseCorrect = int.TryParse(txt.Text, out result);

            //Wenn die Daten nicht geparst werden können -> Error
            if (isParseCorrect == false) {
                txt.BackColor = System.Drawing.Color.Red;
            }
            return isParseCorrect;
        }
        private void checkInput() {
            //Alle werden einzeln überprüft, damit die Felder auch entsprechend eingefärbt werden.
            Boolean s1 = validate(txtS1);
            Boolean s2 = validate(txtS2);
            Boolean s3 = validate(txtS3);
            Boolean s4 = validate(txtS4);
            Boolean s5 = validate(txtS5);
            Boolean s6 = validate(txtS6);

            //Es müssen alle richtig sein
            IsCorrect = s1 && s2 && s3 && s4 && s5 && s6;
        }


        /// <summary>
        /// The six texts are returned unparsed, even when some of them are invalid.
        /// </summary>
        public List<String> getValues() {
            List<String> items = new List<string>();
            items.Add(txtS1.Text);
            items.Add(txtS2.Text);
            items.Add(txtS3.Text);
            items.Add(txtS4.Text);
            items.Add(txtS5.Text);
            items.Add(txtS6.Text);
            return items;
        }

        private void CtrlSgsDoppelt_Load(object sender, EventArgs e) {

        }
    }
}
