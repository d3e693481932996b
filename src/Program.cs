using System;
using System.Windows.Forms;

namespace WordprocessingML2HTML {
    static class Program {
        /// <summary>
        /// The start of the program: opens the main window.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.Run(new Form1());
        }
    }
}
