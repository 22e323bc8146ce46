using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>
    /// About box: the program's name and version and the licence holder from settings row 1.
    /// </summary>
    public class FrmOprogramie : FrmStandart
    {
        private LabelControl lblNazwa;
        private LabelControl lblLicencja;

        public FrmOprogramie()
        {
            InitializeComponent();
            lblNazwa.Text = GloU.NazwaWersjaProg();
            // Only settings row 1 holds the licence data.
            DataRow row = MsSqlU.ExeComToDataRow("SELECT * FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1");
            string nazwa = row == null ? "" : row["UsLicNazwa"].ToString().Trim();
            // A missing settings row reads as no licence, so the other fields are read only when
            // the holder's name is present. The premises number goes after the house number with a
            // slash only when given (house 5, premises 12 gives "5/12"). The outer Trim drops the
            // leading space when the street is empty.
            if (nazwa.Length == 0)
                lblLicencja.Text = "Brak licencji";
            else
                lblLicencja.Text = "Licencja dla:" + Environment.NewLine + nazwa + Environment.NewLine
                    + (row["UsLicUlica"].ToString().Trim() + " " + row["UsLicNrDomu"].ToString().Trim()
                    + (row["UsLicNrLokalu"].ToString().Trim().Length > 0 ? "/" + row["UsLicNrLokalu"].ToString().Trim() : "")).Trim() + Environment.NewLine
                    + row["UsLicKodPt"].ToString().Trim() + " " + row["UsLicMiejsc"].ToString().Trim() + Environment.NewLine
                    + "NIP: " + row["UsLicNip"].ToString().Trim();
        }

        private void InitializeComponent()
        {
            this.lblNazwa = new LabelControl();
            this.lblLicencja = new LabelControl();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(297, 177);
            // 
            // btnCancel
            // 
            this.btnCancel.Visible = false;
            // 
            // lblNazwa
            // 
            this.lblNazwa.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblNazwa.Location = new System.Drawing.Point(12, 12);
            this.lblNazwa.Name = "lblNazwa";
            // 
            // lblLicencja
            // 
            this.lblLicencja.Location = new System.Drawing.Point(12, 52);
            this.lblLicencja.Name = "lblLicencja";
            // 
            // FrmOprogramie
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(384, 212);
            this.Controls.Add(this.lblNazwa);
            this.Controls.Add(this.lblLicencja);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmOprogramie";
            this.Text = "O programie";
            this.ResumeLayout(false);
        }
    }
}
