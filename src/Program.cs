/*
 * Starts the Windows Forms message loop on the main window, with visual styles enabled and GDI
 * text rendering as the default.
 */
using System;
using System.Windows.Forms;

namespace SaveDataBackupA16 {
    static class Program {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
