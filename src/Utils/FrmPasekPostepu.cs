using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Runs its Worker when shown, shows the percentage and the text that the worker reports, and
    /// closes when the worker ends; until then closing it is refused.
    /// </summary>
    public class FrmPasekPostepu : XtraForm
    {
        public WorkerPasek Worker = new WorkerPasek();
        private LabelControl lblTekst;
        private ProgressBar pasek;
        private bool koniec;

        public FrmPasekPostepu(string tytul)
        {
            InitializeComponent();
            Text = tytul;
            Worker.ProgressChanged += Worker_ProgressChanged;
            Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Starting in Shown rather than in the constructor means the window exists when reports
        /// and the end arrive. Shown is raised once, so the worker starts once.
        /// </summary>
        private void FrmPasekPostepu_Shown(object sender, EventArgs e)
        {
            Worker.RunWorkerAsync();
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The bar accepts only 0 to 100, and its setter throws outside that range. A report of
            // 120 therefore shows as 100, and -5 as 0.
            pasek.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            // A report without UserState keeps the last text.
            if (e.UserState != null)
                lblTekst.Text = e.UserState.ToString();
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This is set before Close so that FrmPasekPostepu_FormClosing lets this close
            // through.
            koniec = true;
            if (e.Error != null)
                MsgU.ErrorStandart(e.Error.Message);
            // The caller tells success (OK) from an error (Abort) by the dialog result.
            DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
            Close();
        }

        private void FrmPasekPostepu_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing waits for the worker's end.
            if (!koniec && Worker.IsBusy)
                e.Cancel = true;
        }

        private void InitializeComponent()
        {
            this.lblTekst = new LabelControl();
            this.pasek = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblTekst
            // 
            this.lblTekst.AutoSizeMode = LabelAutoSizeMode.None;
            this.lblTekst.Location = new System.Drawing.Point(12, 12);
            this.lblTekst.Name = "lblTekst";
            this.lblTekst.Size = new System.Drawing.Size(436, 52);
            this.lblTekst.Text = "Proszę czekać...";
            // 
            // pasek
            // 
            this.pasek.Location = new System.Drawing.Point(12, 72);
            this.pasek.Name = "pasek";
            this.pasek.Size = new System.Drawing.Size(436, 23);
            // 
            // FrmPasekPostepu
            // 
            this.ClientSize = new System.Drawing.Size(460, 107);
            this.Controls.Add(this.lblTekst);
            this.Controls.Add(this.pasek);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmPasekPostepu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.FrmPasekPostepu_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FrmPasekPostepu_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
