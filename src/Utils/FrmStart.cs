/*
 * Edits the connection settings of a shared Config and checks them before they are accepted. The
 * constructor fills the editors from config, decoding the password. On OK, FormClosing builds a
 * fresh Config with Odczytaj and compares it with the current one. It then opens or tests a
 * connection through MsSqlU, and only on success writes the values back with Kopiuj.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Pelmeto.Utils
{
    /// <summary>
    /// Connection parameters: server, database, authentication (Windows or SQL Server), user and
    /// password (kept encoded in the config). At the start OK connects through MsSqlU.Start with the
    /// values given and keeps the connection open; a running program (start false) only tries them
    /// (MsSqlU.Sprawdz) and works on with its own connection until the restart, which Restart asks
    /// for. If the connection fails, the dialog stays open and says so.
    /// </summary>
    public class FrmStart : FrmStandart
    {
        /// <summary>
        /// Set only by a successful OK with start false and changed values; the caller reads it
        /// after the dialog closes.
        /// </summary>
        public bool Restart;
        private Config config;
        private bool start;
        private LabelControl lblSerwer, lblBaza, lblAutenty, lblUzytkownik, lblHaslo;
        private TextEdit txtSerwer, txtBaza, txtUzytkownik, txtHaslo;
        private ComboBoxEdit comboAutenty;

        public FrmStart(string nazwa, Config config, bool start = true)
        {
            InitializeComponent();
            this.config = config;
            this.start = start;
            Text = nazwa + " - połączenie z serwerem";
            txtSerwer.Text = config.msServer;
            txtBaza.Text = config.msDatabase;
            comboAutenty.SelectedIndex = config.msAutenty ? 0 : 1;
            txtUzytkownik.Text = config.msUser;
            txtHaslo.Text = SzyfrHaslaU.OdKoduj(config.msPassword);
            // Enables the user and password editors to match the loaded mode, whether or not
            // setting SelectedIndex fired the event.
            comboAutenty_SelectedIndexChanged(null, null);
        }

        private Config Odczytaj()
        {
            Config c = new Config();
            c.msServer = txtSerwer.Text.Trim();
            c.msDatabase = txtBaza.Text.Trim();
            c.msAutenty = comboAutenty.SelectedIndex == 0;
            c.msUser = c.msAutenty ? "" : txtUzytkownik.Text.Trim();
            // With Windows authentication the user and password are stored empty; otherwise the
            // password is stored encoded.
            c.msPassword = c.msAutenty ? "" : SzyfrHaslaU.ZaKoduj(txtHaslo.Text);
            return c;
        }

        /// <summary>
        /// Copies field by field into the caller's own instance, so every holder of that Config
        /// sees the accepted values.
        /// </summary>
        private static void Kopiuj(Config z, Config na)
        {
            na.msServer = z.msServer;
            na.msDatabase = z.msDatabase;
            na.msAutenty = z.msAutenty;
            na.msUser = z.msUser;
            na.msPassword = z.msPassword;
        }

        private void comboAutenty_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtUzytkownik.Enabled = txtHaslo.Enabled = comboAutenty.SelectedIndex != 0;
        }

        private void FrmStart_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            Config c = Odczytaj();
            // Passwords are compared after decoding, not as stored strings.
            bool zmiana = c.msServer != config.msServer || c.msDatabase != config.msDatabase || c.msAutenty != config.msAutenty
                || c.msUser != config.msUser || SzyfrHaslaU.OdKoduj(c.msPassword) != SzyfrHaslaU.OdKoduj(config.msPassword);
            // A running program keeps its connection when nothing changed.
            if (!start && !zmiana)
                return;
            // An empty server or database fails without any attempt; Start replaces the live
            // connection, while Sprawdz only opens a throwaway one.
            if (c.msServer.Length == 0 || c.msDatabase.Length == 0 || !(start ? MsSqlU.Start(c) : MsSqlU.Sprawdz(c)))
            {
                MsgU.ErrorStandart("Nie udało się połączyć z bazą danych '" + c.msDatabase + "' na serwerze '" + c.msServer + "'");
                e.Cancel = true;
                // Clears the OK result so the dialog stays open for another attempt.
                DialogResult = DialogResult.None;
                return;
            }
            Kopiuj(c, config);
            // At start the new connection is already live, so only a running program needs a
            // restart.
            Restart = !start;
        }

        private void InitializeComponent()
        {
            this.lblSerwer = new LabelControl();
            this.lblBaza = new LabelControl();
            this.lblAutenty = new LabelControl();
            this.lblUzytkownik = new LabelControl();
            this.lblHaslo = new LabelControl();
            this.txtSerwer = new TextEdit();
            this.txtBaza = new TextEdit();
            this.comboAutenty = new ComboBoxEdit();
            this.txtUzytkownik = new TextEdit();
            this.txtHaslo = new TextEdit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(216, 157);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 157);
            // 
            // labels
            // 
            this.lblSerwer.Location = new System.Drawing.Point(12, 15);
            this.lblSerwer.Text = "Serwer:";
            this.lblBaza.Location = new System.Drawing.Point(12, 43);
            this.lblBaza.Text = "Baza danych:";
            this.lblAutenty.Location = new System.Drawing.Point(12, 71);
            this.lblAutenty.Text = "Uwierzytelnianie:";
            this.lblUzytkownik.Location = new System.Drawing.Point(12, 99);
            this.lblUzytkownik.Text = "Użytkownik:";
            this.lblHaslo.Location = new System.Drawing.Point(12, 127);
            this.lblHaslo.Text = "Hasło:";
            // 
            // editors
            // 
            this.txtSerwer.Location = new System.Drawing.Point(120, 12);
            this.txtSerwer.Name = "txtSerwer";
            this.txtSerwer.Size = new System.Drawing.Size(252, 20);
            this.txtSerwer.TabIndex = 1;
            this.txtBaza.Location = new System.Drawing.Point(120, 40);
            this.txtBaza.Name = "txtBaza";
            this.txtBaza.Size = new System.Drawing.Size(252, 20);
            this.txtBaza.TabIndex = 2;
            this.comboAutenty.Location = new System.Drawing.Point(120, 68);
            this.comboAutenty.Name = "comboAutenty";
            this.comboAutenty.Properties.Items.AddRange(new object[] { "Windows", "SQL Server" });
            this.comboAutenty.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboAutenty.Size = new System.Drawing.Size(252, 20);
            this.comboAutenty.TabIndex = 3;
            this.comboAutenty.SelectedIndexChanged += new EventHandler(this.comboAutenty_SelectedIndexChanged);
            this.txtUzytkownik.Location = new System.Drawing.Point(120, 96);
            this.txtUzytkownik.Name = "txtUzytkownik";
            this.txtUzytkownik.Size = new System.Drawing.Size(252, 20);
            this.txtUzytkownik.TabIndex = 4;
            this.txtHaslo.Location = new System.Drawing.Point(120, 124);
            this.txtHaslo.Name = "txtHaslo";
            this.txtHaslo.Properties.PasswordChar = '*';
            this.txtHaslo.Size = new System.Drawing.Size(252, 20);
            this.txtHaslo.TabIndex = 5;
            // 
            // FrmStart
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(384, 192);
            this.Controls.AddRange(new Control[] { this.lblSerwer, this.lblBaza, this.lblAutenty, this.lblUzytkownik, this.lblHaslo,
                this.txtSerwer, this.txtBaza, this.comboAutenty, this.txtUzytkownik, this.txtHaslo });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStart";
            this.FormClosing += new FormClosingEventHandler(this.FrmStart_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
