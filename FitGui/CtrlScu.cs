/*
 * A fixed control that shows a bold SCU caption and holds no state or input.
 */
using System;
using System.Windows.Forms;

namespace FitGui {
    public partial class CtrlScu : UserControl {
        public CtrlScu() {
            InitializeComponent();
        }

        private void grpScu_Enter(object sender, EventArgs e) {

        }
    }
}
