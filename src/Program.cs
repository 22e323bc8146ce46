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
            frmMain = new FrmMain(args);
            Application.Run(frmMain);
        }
    }
}
