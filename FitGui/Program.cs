/*
 * Starts the Windows Forms main window with the language and article code from the command line,
 * using "de" and an empty code when they are missing.
 */
using System;
using System.Windows.Forms;

namespace FitGui
{
    static class Program
    {
        /// <summary>
        /// FitGui.exe &lt;lang&gt; [articleCode], e.g. "de USC42-I-DD-A".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string lang = args.Length > 0 ? args[0] : "de";
            string articleCode = args.Length > 1 ? args[1] : string.Empty;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain(lang, articleCode));
        }
    }
}
