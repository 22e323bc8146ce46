using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Shows a text; OK closes it with DialogResult.OK, closing the window gives Cancel.
    /// WczytajPlik loads a licence file into the settings.
    /// </summary>
    public class FrmInfo : FrmStandart
    {
        private MemoEdit txtInfo;

        // The licence columns of settings row 1 that a licence file may fill.
        private static readonly string[] kolumnyLic = { "UsLicNr", "UsLicKlucz", "UsLicNazwa", "UsLicUlica",
            "UsLicNrDomu", "UsLicNrLokalu", "UsLicKodPt", "UsLicMiejsc", "UsLicPoczta", "UsLicNip", "UsLicEmail", "UsLicTel" };

        public FrmInfo(string tekst)
        {
            InitializeComponent();
            txtInfo.Text = tekst;
        }

        /// <summary>
        /// Reads the licence file that the user picks, lines "column=value" (column: a licence column
        /// of Zzzqa_Inv_Ustawienia), into settings row 1. Says whether it did; true when saved.
        /// </summary>
        public static bool WczytajPlik()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Wczytaj plik licencji";
                dlg.Filter = "Plik licencji (*.lic)|*.lic|Wszystkie pliki (*.*)|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                try
                {
                    Dictionary<string, string> wartosci = new Dictionary<string, string>();
                    foreach (string linia in File.ReadAllLines(dlg.FileName, Encoding.UTF8))
                    {
                        int i = linia.IndexOf('=');
                        if (i < 0) continue;
                        string kol = Array.Find(kolumnyLic, k => k.Equals(linia.Substring(0, i).Trim(), StringComparison.OrdinalIgnoreCase));
                        if (kol != null) wartosci[kol] = linia.Substring(i + 1).Trim();
                    }
                    if (!wartosci.ContainsKey("UsLicKlucz"))
                        throw new Exception("Plik nie zawiera danych licencji");

                    List<string> set = new List<string>();
                    List<SqlParameter> par = new List<SqlParameter>();
                    foreach (KeyValuePair<string, string> w in wartosci)
                    {
                        set.Add(w.Key + " = @" + w.Key);
                        par.Add(new SqlParameter("@" + w.Key, w.Value));
                    }
                    if (!MsSqlU.ExeCom("UPDATE Zzzqa_Inv_Ustawienia SET " + string.Join(", ", set) + " WHERE UsId = 1", par.ToArray()))
                        return false;

                    new FrmInfo("Wczytano plik licencji." + Environment.NewLine + "Licencja dla: " + (wartosci.ContainsKey("UsLicNazwa") ? wartosci["UsLicNazwa"] : "")).ShowDialog();
                    return true;
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart("Nie wczytano pliku licencji" + Environment.NewLine + ex.Message);
                    return false;
                }
            }
        }

        private void InitializeComponent()
        {
            this.txtInfo = new MemoEdit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(297, 227);
            // 
            // btnCancel
            // 
            this.btnCancel.Visible = false;
            // 
            // txtInfo
            // 
            this.txtInfo.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.txtInfo.Location = new System.Drawing.Point(12, 12);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Properties.ReadOnly = true;
            this.txtInfo.Size = new System.Drawing.Size(360, 205);
            this.txtInfo.TabIndex = 1;
            // 
            // FrmInfo
            // 
            this.AcceptButton = this.btnOk;
            this.ActiveControl = this.btnOk;
            this.Controls.Add(this.txtInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmInfo";
            this.Text = "Informacja";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
