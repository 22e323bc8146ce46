// Stand-in for the remote-support program (ZdalnaPomocPelmeTopl.exe) that the program's help menu
// item "Zdalna pomoc" starts from its own folder: a window saying that it is a stand-in, no remote access.
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Form f = new Form { Text = "Zdalna pomoc", Width = 420, Height = 160, StartPosition = FormStartPosition.CenterScreen };
        f.Controls.Add(new Label
        {
            Dock = DockStyle.Fill,
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
            Text = "Program zastępczy: w tym miejscu uruchamiany jest program zdalnej pomocy.\nNie nawiązuje on żadnego połączenia."
        });
        Application.Run(f);
    }
}
