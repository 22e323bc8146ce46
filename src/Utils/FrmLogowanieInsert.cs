using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using InsERT;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Login of the program's user: an active user of Subiekt GT (gtU.uz) and his password, checked
    /// against the one Subiekt stores (in the form Dodatki.Szyfruj gives). On OK idUzytkownika is the
    /// user and SferaU.HasloOperatora his password; a wrong password keeps the dialog open.
    /// </summary>
    public class FrmLogowanieInsert : FrmStandart
    {
        public int idUzytkownika;
        private LabelControl lblUzytkownik, lblHaslo;
        private LookUpEdit lookUzytkownik;
        private TextEdit txtHaslo;

        public FrmLogowanieInsert(string tytul, int idUser)
        {
            InitializeComponent();
            Text = tytul;
            DevU.TableToLookUp(MsSqlU.ExeComToDataTable("SELECT " + gtU.uz.uz_id + " AS 'Id', " + gtU.uz.Nazwisko + " + ' ' + " + gtU.uz.Imie
                + " AS 'Nazwa' FROM " + gtU.na.zzzqaInv_Uzytkownik + " WHERE " + gtU.uz.Status + " = 1 ORDER BY 'Nazwa'"), lookUzytkownik, null, idUser);
        }

        private void FrmLogowanieInsert_Shown(object sender, EventArgs e)
        {
            (lookUzytkownik.EditValue == null ? (Control)lookUzytkownik : txtHaslo).Select();
        }

        private void FrmLogowanieInsert_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            int id = kU.ObjectToInt(lookUzytkownik.EditValue);
            DataRow row = id <= 0 ? null : MsSqlU.ExeComToDataRow("SELECT " + gtU.uz.Haslo + " FROM " + gtU.na.zzzqaInv_Uzytkownik
                + " WHERE " + gtU.uz.uz_id + " = @id", new SqlParameter("@id", id));
            if (row == null)
                MsgU.UwagaStandart("Wybierz użytkownika");
            else if (row[0].ToString() != (txtHaslo.Text.Length == 0 ? "" : new Dodatki().Szyfruj(txtHaslo.Text)))
                MsgU.UwagaStandart("Nieprawidłowe hasło");
            else
            {
                idUzytkownika = id;
                SferaU.HasloOperatora = txtHaslo.Text;
                SferaU.idOperatora = id;
                return;
            }
            e.Cancel = true;
            DialogResult = DialogResult.None;
            txtHaslo.Text = "";
        }

        private void InitializeComponent()
        {
            this.lblUzytkownik = new LabelControl();
            this.lblHaslo = new LabelControl();
            this.lookUzytkownik = new LookUpEdit();
            this.txtHaslo = new TextEdit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(216, 77);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 77);
            // 
            // lblUzytkownik
            // 
            this.lblUzytkownik.Location = new System.Drawing.Point(12, 15);
            this.lblUzytkownik.Text = "Użytkownik:";
            // 
            // lblHaslo
            // 
            this.lblHaslo.Location = new System.Drawing.Point(12, 43);
            this.lblHaslo.Text = "Hasło:";
            // 
            // lookUzytkownik
            // 
            this.lookUzytkownik.Location = new System.Drawing.Point(100, 12);
            this.lookUzytkownik.Name = "lookUzytkownik";
            this.lookUzytkownik.Size = new System.Drawing.Size(272, 20);
            this.lookUzytkownik.TabIndex = 1;
            // 
            // txtHaslo
            // 
            this.txtHaslo.Location = new System.Drawing.Point(100, 40);
            this.txtHaslo.Name = "txtHaslo";
            this.txtHaslo.Properties.PasswordChar = '*';
            this.txtHaslo.Size = new System.Drawing.Size(272, 20);
            this.txtHaslo.TabIndex = 2;
            // 
            // FrmLogowanieInsert
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(384, 112);
            this.Controls.AddRange(new Control[] { this.lblUzytkownik, this.lblHaslo, this.lookUzytkownik, this.txtHaslo });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogowanieInsert";
            this.Shown += new EventHandler(this.FrmLogowanieInsert_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FrmLogowanieInsert_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
