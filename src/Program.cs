using System;
using System.Windows.Forms;

namespace Pelmeto
{
    /// <summary>
    /// Start programu: tworzy okno główne i je uruchamia.
    /// </summary>
    static class Program
    {
        public static FrmMain frmMain;

        [STAThread]
        static void Main(string[] args)
        {
            // Disposed on the window's thread (also at Environment.Exit): the tray icon left to the finalizer hangs Mono's exit.
            AppDomain.CurrentDomain.ProcessExit += delegate { if (frmMain != null) frmMain.Dispose(); };
            using (frmMain = new FrmMain(args))
                Application.Run(frmMain);
        }
    }
}
