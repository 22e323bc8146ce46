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
            // Disposed here, on the window's thread: the tray icon left to the finalizer hangs Mono's exit.
            using (frmMain = new FrmMain(args))
                Application.Run(frmMain);
        }
    }
}
