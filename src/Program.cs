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
            AppDomain.CurrentDomain.ProcessExit += delegate { Console.Error.WriteLine("PE start " + System.Threading.Thread.CurrentThread.ManagedThreadId + " " + (frmMain == null ? "null" : frmMain.IsDisposed.ToString())); try { if (frmMain != null) frmMain.Dispose(); } catch (Exception ex) { Console.Error.WriteLine("PE " + ex); } Console.Error.WriteLine("PE end " + (frmMain == null ? "null" : frmMain.IsDisposed.ToString())); };
            using (frmMain = new FrmMain(args))
                Application.Run(frmMain);
        }
    }
}
