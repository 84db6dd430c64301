/*
 * Shows a module picture with a caption label. The constructor picks the picture once from a flag,
 * and setName keeps the caption and NameBus equal.
 */
using System;
using System.Windows.Forms;

namespace FitGui {
    public partial class CtrlBus : UserControl {
        /// <summary>
        /// True loads the bus1 resource image and false loads ModuleBusO. InitializeComponent must
        /// run first so that picModul exists.
        /// </summary>
        public CtrlBus(bool isSafe) {
            InitializeComponent();
            if (isSafe) {
                picModul.Image = Properties.Resources.bus1;
            } else {
                picModul.Image = Properties.Resources.ModuleBusO;
            }
        }
        public void setName(string name) {
            lblName.Text = name;
            this.NameBus = name;
        }
        //Get / Sets
        private String nameBus = "";
        public String NameBus {
            get { return nameBus; }
            set { nameBus = value; }
        }

        private void CtrlBus_Load(object sender, EventArgs e) {
            
        }

        private void grpBus_Enter(object sender, EventArgs e) {

        }
    }
}
