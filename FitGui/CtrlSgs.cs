using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FitGui {
    public partial class CtrlSgs : UserControl {
        //Eigenschaften
        private Boolean isCorrect = true;
        public Boolean IsCorrect {
            get { return isCorrect; }
            set { isCorrect = value; }
        }

        //Konstruktor
        public CtrlSgs() {
            InitializeComponent();
            // Runs once here so IsCorrect matches the designer default "0" values before any edit.
            checkInput();
        }
        //Wenn einer der TextBoxen seinen Wert ändert
        private void txt_TextChanged(object sender, EventArgs e) {
            // All three boxes share this handler, so any edit revalidates every field.
            checkInput();
        }

        public void setName(String name) {
            grpSwitch.Text = name;
        }

        //Validiert eine TextBox
        private Boolean validate(TextBox txt) {
            // Reset first so a field that parses again loses its red colour.
            txt.ResetBackColor();
            //Parst die Daten
            int result = 0;
            // Only whole numbers within int range pass: " 12" passes; "1.5", "" and "3000000000"
            // fail.
            Boolean isParseCorrect = int.TryParse(txt.Text, out result);

            //Wenn die Daten nicht geparst werden können -> Error
            if (isParseCorrect == false) {
                txt.BackColor = System.Drawing.Color.Red;
            }
            return isParseCorrect;
        }

        /*
         * Überprüft die Eingabefelder
         */
        private void checkInput() {
            //Alle werden einzeln überprüft, damit die Felder auch entsprechend eingefärbt werden.
            Boolean s1 = validate(txtS1);
            Boolean s2 = validate(txtS2);
            Boolean s3 = validate(txtS3);

            //Es müssen alle richtig sein
            IsCorrect = s1 && s2 && s3;
        }


        

        private void grpSwitch_Enter(object sender, EventArgs e) {

        }

        /// <summary>
        /// Returns the raw text in order S1, S2, S3, even when IsCorrect is false.
        /// </summary>
        public List<String> getValues() {
            List<String> items = new List<string>();
            items.Add(txtS1.Text);
            items.Add(txtS2.Text);
            items.Add(txtS3.Text);
            return items;
        }

        private void CtrlSgs_Load(object sender, EventArgs e) {

        }

        private void lblS1_Click(object sender, EventArgs e) {

        }

        private void lblS2_Click(object sender, EventArgs e) {

        }

        private void lblS3_Click(object sender, EventArgs e) {

        }
    }
}
