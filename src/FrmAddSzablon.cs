/*
 * Dialog that adds, duplicates or edits one row of the message-template table. The constructor
 * stores the mode and row id and checks the user's permission. Load fills the type combos and,
 * when editing or duplicating, copies the stored row into the controls. Marker menu buttons insert
 * "<caption>" text into the body or the subject. When the dialog closes with OK, validation,
 * marker checks and a name-uniqueness query run in that order, then an INSERT or UPDATE runs, and
 * any failure sets e.Cancel so the dialog stays open.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit.API.Native;
using Pelmeto.Utils;
using System;
using System.Data;
using System.Windows.Forms;

namespace Pelmeto
{
    public class FrmAddSzablon : DevExpress.XtraEditors.XtraForm
    {
        #region Kontrolki
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        public  DevExpress.XtraEditors.LabelControl lblTemat;
        public DevExpress.XtraEditors.LabelControl label1;
        public DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit txtNazwa;
        private DevExpress.XtraEditors.CheckEdit checkIsHtml;
        private UsDevEditorRtf txtTresc;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarEditItem comboWstaw;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraBars.BarSubItem bmnuDokument;
    private DevExpress.XtraBars.BarSubItem bmnuPodPodmiot;
    private DevExpress.XtraBars.BarSubItem bmnuPodWspolnik;
    private DevExpress.XtraBars.BarSubItem bmnuTerminyPlatnosci;
    private DevExpress.XtraBars.BarSubItem bmnuTerminyPodmiot;
    private DevExpress.XtraBars.BarSubItem bmnuTerminyWspolnik;
    private DevExpress.XtraBars.BarSubItem bmnuUsWspolnik;
    private DevExpress.XtraBars.BarSubItem bmnuInneWspolnik;
    private DevExpress.XtraBars.BarSubItem bmnuKontrahent;
    private DevExpress.XtraBars.BarSubItem barSubItem1;
    private DevExpress.XtraBars.BarSubItem bmnuVat;
    private DevExpress.XtraBars.BarSubItem bmnuCit;
    private DevExpress.XtraBars.BarSubItem bmnuInnePodmiot;
    private DevExpress.XtraEditors.ComboBoxEdit comboPriorytet;
    private DevExpress.XtraEditors.CheckEdit checkPotwOdcz;
    public DevExpress.XtraEditors.LabelControl lblPriorytet;
    private DevExpress.XtraEditors.MemoEdit txtTemat;
    private DevExpress.XtraBars.BarSubItem bmnuUsKontaZus;
    private DevExpress.XtraBars.BarSubItem bmnuIdentyfDekl;
    private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider Validator;
    private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider Validator2;
    public DevExpress.XtraEditors.LabelControl label16;
    private DevExpress.XtraEditors.ImageComboBoxEdit comboTypWiad;
    public DevExpress.XtraEditors.LabelControl labelControl1;
    public LookUpEdit lookSzablonSms;
    public DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.ImageComboBoxEdit comboTypSzablonu;
    #endregion

    #region Deklaracje
    /// <summary>
    /// Mode chosen by the public constructor: Dodaj and Powiel both end in an INSERT, Edytuj in an
    /// UPDATE of the row idSzablonu points at.
    /// </summary>
    private eAction    Funk          = eAction.Dodaj;
    /// <summary>
    /// Row id kept as text; every SQL statement reads it through IdSzablonuSql, so a non-numeric
    /// value becomes NULL there.
    /// </summary>
    private string     idSzablonu    = "0";
    #endregion

    #region Konstruktor
    /// <summary>
    /// Builds the controls, then the marker menus, then the name rule. The menus must exist before
    /// the template-type combo changes, because that handler indexes into bmnuDokument.ItemLinks.
    /// </summary>
    private FrmAddSzablon()
        {
            InitializeComponent();
            UstawMenuZnacznikow();
            UstawienieRegulSprawdzania();
        }

    /// <summary>
    /// Throws when the permission for the mode is missing, so the caller must catch the exception
    /// and the dialog is never shown. Dodaj and Powiel need SzablonyDodaj; every other mode needs
    /// SzablonyEdytuj.
    /// </summary>
    public FrmAddSzablon(eAction funk, string id) : this()
        {
            Funk = funk;
            idSzablonu = id;

            if (Funk == eAction.Dodaj || Funk == eAction.Powiel)
            {
                if (!glo.GetUprawnienie(en.Uprawnienia.SzablonyDodaj)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.SzablonyDodaj));
            }
            else
            {
                if (!glo.GetUprawnienie(en.Uprawnienia.SzablonyEdytuj)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.SzablonyEdytuj));
            }
        }
    #endregion

    #region Procedury sprawdzania poprawności danych
        private void UstawienieRegulSprawdzania()
        {
            // The name must not be empty; the rule is only enforced when FormClosing calls
            // Validator.Validate.
            Validator.SetValidationRule(txtNazwa, new VrNiePuste());
        }
    #endregion

    #region Zdarzenia i podboedzie
        private void FrmAddSzablon_Load(object sender, EventArgs e)
        {
            // Every message type except Wszystkie becomes an item whose value is the enum's int.
            // Setting EditValue to 1 then selects the item with value 1.
            foreach (en.TypWiad item in Enum.GetValues(typeof(en.TypWiad)))
                if (item != en.TypWiad.Wszystkie)
                    comboTypWiad.Properties.Items.Add(
                        new ImageComboBoxItem(en.Get(item), (int)item));
            comboTypWiad.EditValue = 1;


            // The template-type combo is filled the same way: Wszystkie is left out and the item
            // with value 1 starts selected.
            foreach (en.TypSzabl item in Enum.GetValues(typeof(en.TypSzabl)))
                if (item != en.TypSzabl.Wszystkie)
                    comboTypSzablonu.Properties.Items.Add(
                        new ImageComboBoxItem(en.Get(item), (int)item));
            comboTypSzablonu.EditValue = 1;


            this.Text = en.Get(eTabl.Zzzqa_Inv_Szablony) + " - ";
            switch (Funk)
            {
                case eAction.Dodaj:
                    this.Text = this.Text + "Dodaj";
                    this.Icon = Properties.Resources.dodaj;                   
                    break;
                case eAction.Edytuj:
                case eAction.Powiel:
                    // The message type is read-only in edit mode because the UPDATE in FormClosing
                    // never writes SzTypWiad, so a change there would not be saved.
                    if (Funk == eAction.Edytuj)
                    {
                        this.Text = this.Text + "Edytuj";
                        this.Icon = Properties.Resources.edytuj;
                        comboTypWiad.Properties.ReadOnly = true;
                    }
                    else
                    {
                        this.Text = this.Text + "Powiel";
                        this.Icon = Properties.Resources.powiel;
                    }
                    // When IdSzablonuSql returns NULL, the condition "= NULL" matches no row, dr
                    // is null and the controls keep their defaults.
                    string strCom = "SELECT * " +
                                      " FROM " + eTabl.Zzzqa_Inv_Szablony +
                                     " WHERE " + t.sz.SzId + " = " + IdSzablonuSql();

                    DataRow dr = MsSqlU.ExeComToDataRow(strCom);

                    if (dr != null)
                    {
                        comboTypWiad.EditValue = dr[t.sz.SzTypWiad.ToString()];
                        comboTypSzablonu.EditValue = dr[t.sz.SzTypSzabl.ToString()];
                        txtNazwa.Text = dr[t.sz.SzNazwa.ToString()].ToString();
                        txtTemat.Text = dr[t.sz.SzTemat.ToString()].ToString();
                        // Priority is stored as the combo index: 0 Normalny, 1 Niski, 2 Wysoki.
                        // These casts throw if the column holds DBNull.
                        comboPriorytet.SelectedIndex = (int)dr[t.sz.SzPriorytet.ToString()];
                        checkPotwOdcz.Checked = (bool)dr[t.sz.SzPotwOdcz.ToString()];
                        checkIsHtml.Checked = (bool)dr[t.sz.SzIsHtml.ToString()];
                        lookSzablonSms.EditValue = dr[t.sz.SzIdSzablSms.ToString()];
                       
                        
                        // checkIsHtml is set above before the body is loaded. Its CheckedChanged
                        // handler resets the editor when it is unchecked, and the flag also
                        // decides whether the stored body is read as RTF or as plain text,
                        // matching how FormClosing saved it.
                        if (checkIsHtml.Checked)
                            txtTresc.rtf.RtfText = dr[t.sz.SzTresc.ToString()].ToString();
                        else
                            txtTresc.rtf.Text = dr[t.sz.SzTresc.ToString()].ToString();
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds one button for each enum value between the two bounds, inclusive, so the loops rely
        /// on those values being contiguous. Each caption reads "&lt;table&gt; - &lt;field&gt;",
        /// becomes the marker text when clicked, and all buttons share bb_ItemClick.
        /// </summary>
        private void UstawMenuZnacznikow()
        {
            //Kontrahent
            for (t.adr a = t.adr.adr_NazwaPelna; a <= t.adr.kh_EMail; a++)
            {
                DevExpress.XtraBars.BarButtonItem bb =
                new DevExpress.XtraBars.BarButtonItem(this.barManager1, en.Get(eTabl.kh__Kontrahent) + " - " + t.Get(a));
                bb.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bb_ItemClick);
                bmnuKontrahent.ItemLinks.Add(bb);
            }

            //Dokument
            for (eFaktury z = eFaktury.PoczLista; z <= eFaktury.Waluta; z++)
            {
                DevExpress.XtraBars.BarButtonItem bb =
                new DevExpress.XtraBars.BarButtonItem(this.barManager1, Znaczniki.GetZnacz(eFaktury.NazwaTab) + " - " + Znaczniki.GetZnacz(z));
                bb.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bb_ItemClick);
                bmnuDokument.ItemLinks.Add(bb);
            }
        }

        /// <summary>
        /// Wraps the clicked caption in angle brackets. For example, a caption "A - B" inserts
        /// "&lt;A - B&gt;". The body target replaces the current rich-text selection, while the
        /// subject target replaces the subject's selected text.
        /// </summary>
        private void bb_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The comparison uses the exact text of the first item in repositoryItemComboBox1. Any
            // other value, including "Wstaw do Tytułu", sends the marker to the subject.
            if (comboWstaw.EditValue.ToString() == "Wstaw do Treści")
            {
                txtTresc.rtf.Document.Replace(txtTresc.rtf.Document.Selection, "<" + e.Item.Caption + ">");
            }
            else
            {
                txtTemat.SelectedText = "<" + e.Item.Caption + ">";
            }
        }

        /// <summary>
        /// Checks and saving run only when the dialog closes with OK; Cancel closes it without
        /// touching the database. Each later step runs only while e.Cancel is still false.
        /// </summary>
        private void FrmAddSzablon_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                e.Cancel = !Validator.Validate();

                // SprawdzPoprawnoscZnacznikow returns true when it finds an error, so its result
                // is assigned to e.Cancel without negation.
                if (!e.Cancel) { e.Cancel = SprawdzPoprawnoscZnacznikow(); }
                if (!e.Cancel)
                {
                    // SprawdzOgraniczenie returns true when the name is free, so a false result
                    // blocks the save.
                    if (!SprawdzOgraniczenie())
                    {
                        MsgU.UwagaStandart("Już istnieje szablon o nazwie '" + txtNazwa.Text + "'");
                        e.Cancel = true;
                    }
                }
                if (!e.Cancel)
                {
                string strCom = "";
                if (Funk == eAction.Dodaj || Funk == eAction.Powiel)
                {
                    // The body is stored as RTF when the HTML box is checked and as plain text
                    // otherwise; Load reads it back the same way.
                    string tresc = checkIsHtml.Checked ? txtTresc.rtf.RtfText : txtTresc.rtf.Text;
                        // The column list and the VALUES list must stay in the same order, one
                        // value per column.
                        strCom =
                        "INSERT INTO " + eTabl.Zzzqa_Inv_Szablony +
                        "(" + t.sz.SzNazwa + ", "
                                     + t.sz.SzTypWiad + ", "
                                     + t.sz.SzTypSzabl + ", "
                                     + t.sz.SzIdSzablSms + ", "
                                     + t.sz.SzTemat + ", "
                                     + t.sz.SzTresc + ", "
                                     + t.sz.SzPriorytet + ", "
                                     + t.sz.SzPotwOdcz + ", "
                                     + t.sz.SzIsHtml + ")" +
                        " VALUES(" + kU.s(txtNazwa.Text) + ", "
                                   + comboTypWiad.EditValue + ", "
                                   + comboTypSzablonu.EditValue + ", "
                                   + lookSzablonSms.EditValue + ", "
                                   + kU.s(txtTemat.Text) + ", "
                                   + kU.s(tresc) + ", "
                                   + comboPriorytet.SelectedIndex + ", "
                                   + kU.b(checkPotwOdcz.Checked) + ", "
                                   + kU.b(checkIsHtml.Checked) + ")";
                    // Powiel also inserts, so the row it was loaded from stays unchanged. If
                    // ExeCom returns false, the dialog stays open.
                    e.Cancel = !MsSqlU.ExeCom(strCom);
                }
                if (Funk == eAction.Edytuj)
                {
                    string tresc = checkIsHtml.Checked ? txtTresc.rtf.RtfText : txtTresc.rtf.Text;
                    // Every editable field is written except SzTypWiad, which matches the
                    // read-only message-type combo in edit mode.
                    strCom =
                    "UPDATE " + eTabl.Zzzqa_Inv_Szablony +
                      " SET " + t.sz.SzNazwa + " = " + kU.s(txtNazwa.Text) + ", "
                              + t.sz.SzTypSzabl + " = " + comboTypSzablonu.EditValue + ", "
                              + t.sz.SzIdSzablSms + " = " + lookSzablonSms.EditValue + ", "
                              + t.sz.SzTresc + " = " + kU.s(tresc) + ", "
                              + t.sz.SzPotwOdcz + " = " + kU.b(checkPotwOdcz.Checked) + ", "
                              + t.sz.SzIsHtml + " = " + kU.b(checkIsHtml.Checked) + ", "
                              + t.sz.SzTemat + " = " + kU.s(txtTemat.Text) + ", "
                              + t.sz.SzPriorytet + " = " + comboPriorytet.SelectedIndex +
                    " WHERE " + t.sz.SzId + " = " + IdSzablonuSql();
                    e.Cancel = !MsSqlU.ExeCom(strCom);
                    }
                }
            }
        }

        private string IdSzablonuSql()
        {
            long id;
            // The id is parsed and then re-formatted, so only a parsed number reaches the SQL
            // text. For example, "12" gives "12", while "" or "abc" gives "NULL".
            return long.TryParse(idSzablonu, out id) ? id.ToString() : "NULL";
        }

        /// <summary>
        /// Looks for other rows with the same name. In Edytuj the row's own id is excluded, so
        /// keeping the current name passes. In Powiel the source row is not excluded, so a copy
        /// needs a new name.
        /// </summary>
        private bool SprawdzOgraniczenie()
        {
            string com = "SELECT " + t.sz.SzId +
                         " FROM " + eTabl.Zzzqa_Inv_Szablony +
                        " WHERE " + t.sz.SzNazwa + " = " + kU.s(txtNazwa.Text) +
                            (Funk == eAction.Edytuj ?
                         " AND " + t.sz.SzId + " <> " + IdSzablonuSql() : "");
            DataTable dt = MsSqlU.ExeComToDataTable(com);

            return (dt.Rows.Count == 0);

        }

        /// <summary>
        /// Runs five checks in a fixed order and stops at the first error: special-character
        /// sequences in the subject, then in the body, then marker validity for the template type
        /// in the subject, then in the body, and finally an RTF check when HTML is on. It focuses
        /// and selects the reported span and returns true on error.
        /// </summary>
        private bool SprawdzPoprawnoscZnacznikow()
        {
            bool jestBlad = false;

            Blad wynik = Znaczniki.SprawdzKolejZnakowSpec(txtTemat.Text);
            // An Index of -1 means no error was found. Otherwise Index and Length mark the
            // offending span.
            if (wynik.Index > -1)
            {
                XtraMessageBox.Show(wynik.Msg, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtTemat.Focus();
                txtTemat.Select(wynik.Index, wynik.Length);
                jestBlad = true;
            }

            if (!jestBlad)
            {
                wynik = Znaczniki.SprawdzKolejZnakowSpec(txtTresc.rtf.Text);
                if (wynik.Index > -1)
                {
                    XtraMessageBox.Show(wynik.Msg, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtTresc.Focus();
                    // Index comes from the plain text rtf.Text and is used directly as a document
                    // position to select the faulty span in the editor.
                    DocumentPosition startPos = txtTresc.rtf.Document.CreatePosition(wynik.Index);
                    DocumentRange range = txtTresc.rtf.Document.CreateRange(startPos, wynik.Length);
                    txtTresc.rtf.Document.Selection = range;
                    jestBlad = true;
                }
            }

            if (!jestBlad)
            {
                // Marker validity depends on the template type, so the combo's EditValue is cast
                // to en.TypSzabl.
                wynik = Znaczniki.SprawdzPoprawnosc(txtTemat.Text, (en.TypSzabl)comboTypSzablonu.EditValue); 
                if (wynik.Index > -1)
                {
                    XtraMessageBox.Show(wynik.Msg, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtTemat.Focus();
                    txtTemat.Select(wynik.Index, wynik.Length);
                    jestBlad = true;
                }
            }

            if (!jestBlad)
            {
                wynik = Znaczniki.SprawdzPoprawnosc(txtTresc.rtf.Text, (en.TypSzabl)comboTypSzablonu.EditValue);
                if (wynik.Index > -1)
                {
                    MsgU.UwagaStandart(wynik.Msg);
                    txtTresc.Focus();
                    DocumentPosition startPos = txtTresc.rtf.Document.CreatePosition(wynik.Index);
                    DocumentRange range = txtTresc.rtf.Document.CreateRange(startPos, wynik.Length);
                    txtTresc.rtf.Document.Selection = range;
                    jestBlad = true;
                }
            }

            if (!jestBlad)
            {
                if (checkIsHtml.Checked)
                {
                    // Both the plain text and the RTF source are passed, and the reported span is
                    // then selected in the editor.
                    wynik = Znaczniki.SprawdzPoprawnoscRtf(txtTresc.rtf.Text, txtTresc.rtf.RtfText);
                    if (wynik.Index > -1)
                    {
                        MsgU.UwagaStandart(wynik.Msg);
                        txtTresc.Focus();
                        DocumentPosition startPos = txtTresc.rtf.Document.CreatePosition(wynik.Index);
                        DocumentRange range = txtTresc.rtf.Document.CreateRange(startPos, wynik.Length);
                        txtTresc.rtf.Document.Selection = range;
                        jestBlad = true;
                    }
                }
            }

            return jestBlad;
        }


        /// <summary>
        /// The font, paragraph and table toolbars are shown only in HTML mode. The handler ignores
        /// its arguments, which is why comboTypWiad_SelectedIndexChanged can call it with nulls.
        /// </summary>
        private void checkIsHtml_CheckedChanged(object sender, EventArgs e)
        {
            txtTresc.BarFont.Visible = checkIsHtml.Checked;
            txtTresc.BarFont.OptionsBar.Hidden = !checkIsHtml.Checked;

            txtTresc.BarParagraph.Visible = checkIsHtml.Checked;
            txtTresc.BarParagraph.OptionsBar.Hidden = !checkIsHtml.Checked;

            txtTresc.BarTables.Visible = checkIsHtml.Checked;
            txtTresc.BarTables.OptionsBar.Hidden = !checkIsHtml.Checked;

            if (!checkIsHtml.Checked)
            {
                txtTresc.ResetRtfText();
            }
        }

        /// <summary>
        /// Only Email keeps the subject, priority, read confirmation, HTML and SMS template
        /// enabled. Other types disable them and reset their values, which are still written on
        /// save: priority as the current index and the SMS template as 0.
        /// </summary>
        private void comboTypWiad_SelectedIndexChanged(object sender, EventArgs e)
        {
            en.TypWiad typWiad = (en.TypWiad)comboTypWiad.EditValue;

            if (typWiad == en.TypWiad.Email)
            {
                txtTemat.Enabled = true;
                comboWstaw.Enabled = true;
                lblTemat.Enabled = true;
                checkIsHtml.Enabled = true;
                comboPriorytet.Enabled = true;
                lblPriorytet.Enabled = true;
                checkPotwOdcz.Enabled = true;
                lookSzablonSms.Enabled = true;
            }
            else
            {
                comboPriorytet.Enabled = false;
                lblPriorytet.Enabled = false;
                txtTemat.Enabled = false;
                comboWstaw.EditValue = "Wstaw do Treści";
                comboWstaw.Enabled = false;
                lblTemat.Enabled = false;
                checkPotwOdcz.Checked = false;
                checkPotwOdcz.Enabled = false;
                checkIsHtml.Enabled = false;
                checkIsHtml.Checked = false;
                lookSzablonSms.Enabled = false;
                lookSzablonSms.EditValue = 0;
                
            }
            // Called directly because CheckedChanged fires only on a real change, so the toolbars
            // would otherwise stay unchanged when the box was already unchecked.
            checkIsHtml_CheckedChanged(null, null);
        }

        /// <summary>
        /// DokPojedyn hides the first four Dokument marker links and DokZbiorczo shows them; any
        /// other type leaves them as they were. The SMS template lookup is then reloaded for the
        /// chosen type, with "(brak)" passed as the last argument.
        /// </summary>
        private void comboTypSzablonu_SelectedIndexChanged(object sender, EventArgs e)
        {
            en.TypSzabl ts = (en.TypSzabl) comboTypSzablonu.EditValue;
            switch (ts)
            {
                case en.TypSzabl.DokPojedyn:
                    this.bmnuDokument.ItemLinks[0].Visible = false;
                    this.bmnuDokument.ItemLinks[1].Visible = false;
                    this.bmnuDokument.ItemLinks[2].Visible = false;
                    this.bmnuDokument.ItemLinks[3].Visible = false;
                    break;
                case en.TypSzabl.DokZbiorczo:
                    this.bmnuDokument.ItemLinks[0].Visible = true;
                    this.bmnuDokument.ItemLinks[1].Visible = true;
                    this.bmnuDokument.ItemLinks[2].Visible = true;
                    this.bmnuDokument.ItemLinks[3].Visible = true;
                    break;
            }

            tab.SzablonySmsToLookUp(lookSzablonSms, (int) ts, "(brak)");
        }

        #endregion

        #region Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // components owns the bar manager and both validation providers created with it in
        // InitializeComponent, so disposing it releases them too.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
	
	#region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.lblTemat = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.txtTresc = new Pelmeto.UsDevEditorRtf();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.txtNazwa = new DevExpress.XtraEditors.TextEdit();
            this.checkIsHtml = new DevExpress.XtraEditors.CheckEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.comboWstaw = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bmnuKontrahent = new DevExpress.XtraBars.BarSubItem();
            this.bmnuDokument = new DevExpress.XtraBars.BarSubItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bmnuPodPodmiot = new DevExpress.XtraBars.BarSubItem();
            this.bmnuPodWspolnik = new DevExpress.XtraBars.BarSubItem();
            this.bmnuTerminyPlatnosci = new DevExpress.XtraBars.BarSubItem();
            this.bmnuTerminyPodmiot = new DevExpress.XtraBars.BarSubItem();
            this.bmnuTerminyWspolnik = new DevExpress.XtraBars.BarSubItem();
            this.bmnuUsWspolnik = new DevExpress.XtraBars.BarSubItem();
            this.bmnuInneWspolnik = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.bmnuVat = new DevExpress.XtraBars.BarSubItem();
            this.bmnuCit = new DevExpress.XtraBars.BarSubItem();
            this.bmnuInnePodmiot = new DevExpress.XtraBars.BarSubItem();
            this.bmnuUsKontaZus = new DevExpress.XtraBars.BarSubItem();
            this.bmnuIdentyfDekl = new DevExpress.XtraBars.BarSubItem();
            this.comboPriorytet = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkPotwOdcz = new DevExpress.XtraEditors.CheckEdit();
            this.lblPriorytet = new DevExpress.XtraEditors.LabelControl();
            this.txtTemat = new DevExpress.XtraEditors.MemoEdit();
            this.Validator = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.Validator2 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.label16 = new DevExpress.XtraEditors.LabelControl();
            this.comboTypWiad = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lookSzablonSms = new DevExpress.XtraEditors.LookUpEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboTypSzablonu = new DevExpress.XtraEditors.ImageComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNazwa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIsHtml.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPriorytet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPotwOdcz.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTypWiad.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookSzablonSms.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTypSzablonu.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(704, 488);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 507;
            this.btnCancel.Text = "Anuluj";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(621, 488);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 506;
            this.btnOk.Text = "OK";
            // 
            // lblTemat
            // 
            this.lblTemat.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblTemat.Location = new System.Drawing.Point(20, 67);
            this.lblTemat.Name = "lblTemat";
            this.lblTemat.Size = new System.Drawing.Size(86, 13);
            this.lblTemat.TabIndex = 509;
            this.lblTemat.Text = "Tytuł wiadomości:";
            // 
            // label1
            // 
            this.label1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label1.Location = new System.Drawing.Point(19, 176);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 510;
            this.label1.Text = "Treść wiadomości:";
            // 
            // txtTresc
            // 
            this.txtTresc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTresc.Location = new System.Drawing.Point(2, 24);
            this.txtTresc.Name = "txtTresc";
            this.txtTresc.Size = new System.Drawing.Size(664, 315);
            this.txtTresc.TabIndex = 520;
            // 
            // label3
            // 
            this.label3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label3.Location = new System.Drawing.Point(25, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 522;
            this.label3.Text = "Nazwa szablonu:";
            // 
            // txtNazwa
            // 
            this.txtNazwa.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNazwa.Location = new System.Drawing.Point(112, 38);
            this.txtNazwa.Name = "txtNazwa";
            this.txtNazwa.Properties.MaxLength = 100;
            this.txtNazwa.Size = new System.Drawing.Size(668, 20);
            this.txtNazwa.TabIndex = 521;
            // 
            // checkIsHtml
            // 
            this.checkIsHtml.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkIsHtml.Location = new System.Drawing.Point(219, 462);
            this.checkIsHtml.Name = "checkIsHtml";
            this.checkIsHtml.Properties.Caption = "Wiadomość w formacie HTML";
            this.checkIsHtml.Size = new System.Drawing.Size(164, 19);
            this.checkIsHtml.TabIndex = 525;
            this.checkIsHtml.CheckedChanged += new System.EventHandler(this.checkIsHtml_CheckedChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Controls.Add(this.txtTresc);
            this.panelControl1.Controls.Add(this.standaloneBarDockControl1);
            this.panelControl1.Location = new System.Drawing.Point(112, 115);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(668, 341);
            this.panelControl1.TabIndex = 538;
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.AutoSize = true;
            this.standaloneBarDockControl1.CausesValidation = false;
            this.standaloneBarDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControl1.Location = new System.Drawing.Point(2, 2);
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Size = new System.Drawing.Size(664, 22);
            this.standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.comboWstaw,
            this.bmnuDokument,
            this.bmnuPodPodmiot,
            this.bmnuPodWspolnik,
            this.bmnuTerminyPlatnosci,
            this.bmnuTerminyPodmiot,
            this.bmnuTerminyWspolnik,
            this.bmnuUsWspolnik,
            this.bmnuInneWspolnik,
            this.bmnuKontrahent,
            this.barSubItem1,
            this.bmnuVat,
            this.bmnuCit,
            this.bmnuInnePodmiot,
            this.bmnuUsKontaZus,
            this.bmnuIdentyfDekl});
            this.barManager1.LayoutVersion = "2";
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 28;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.FloatLocation = new System.Drawing.Point(133, 330);
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.comboWstaw),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuKontrahent),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuDokument)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.StandaloneBarDockControl = this.standaloneBarDockControl1;
            this.bar1.Text = "Tools";
            // 
            // comboWstaw
            // 
            this.comboWstaw.Caption = "barEditItem1";
            this.comboWstaw.Edit = this.repositoryItemComboBox1;
            this.comboWstaw.EditValue = "Wstaw do Treści";
            this.comboWstaw.Id = 1;
            this.comboWstaw.Name = "comboWstaw";
            this.comboWstaw.Width = 109;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Items.AddRange(new object[] {
            "Wstaw do Treści",
            "Wstaw do Tytułu"});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // bmnuKontrahent
            // 
            this.bmnuKontrahent.Caption = "&Kontrahent";
            this.bmnuKontrahent.Id = 18;
            this.bmnuKontrahent.Name = "bmnuKontrahent";
            // 
            // bmnuDokument
            // 
            this.bmnuDokument.Caption = "&Dokument";
            this.bmnuDokument.Id = 5;
            this.bmnuDokument.Name = "bmnuDokument";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(792, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 524);
            this.barDockControlBottom.Size = new System.Drawing.Size(792, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 524);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(792, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 524);
            // 
            // bmnuPodPodmiot
            // 
            this.bmnuPodPodmiot.Caption = "&Podmiot";
            this.bmnuPodPodmiot.Id = 9;
            this.bmnuPodPodmiot.Name = "bmnuPodPodmiot";
            // 
            // bmnuPodWspolnik
            // 
            this.bmnuPodWspolnik.Caption = "&Wspólnik";
            this.bmnuPodWspolnik.Id = 10;
            this.bmnuPodWspolnik.Name = "bmnuPodWspolnik";
            // 
            // bmnuTerminyPlatnosci
            // 
            this.bmnuTerminyPlatnosci.Caption = "&Terminy płatności";
            this.bmnuTerminyPlatnosci.Id = 11;
            this.bmnuTerminyPlatnosci.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuTerminyPodmiot),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuTerminyWspolnik)});
            this.bmnuTerminyPlatnosci.Name = "bmnuTerminyPlatnosci";
            // 
            // bmnuTerminyPodmiot
            // 
            this.bmnuTerminyPodmiot.Caption = "&Podmiot";
            this.bmnuTerminyPodmiot.Id = 12;
            this.bmnuTerminyPodmiot.Name = "bmnuTerminyPodmiot";
            // 
            // bmnuTerminyWspolnik
            // 
            this.bmnuTerminyWspolnik.Caption = "&Wspólnik";
            this.bmnuTerminyWspolnik.Id = 13;
            this.bmnuTerminyWspolnik.Name = "bmnuTerminyWspolnik";
            // 
            // bmnuUsWspolnik
            // 
            this.bmnuUsWspolnik.Caption = "&Wspólnik";
            this.bmnuUsWspolnik.Id = 15;
            this.bmnuUsWspolnik.Name = "bmnuUsWspolnik";
            // 
            // bmnuInneWspolnik
            // 
            this.bmnuInneWspolnik.Caption = "&Wspólnik";
            this.bmnuInneWspolnik.Id = 17;
            this.bmnuInneWspolnik.Name = "bmnuInneWspolnik";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "&Podmiot";
            this.barSubItem1.Id = 21;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuVat),
            new DevExpress.XtraBars.LinkPersistInfo(this.bmnuCit)});
            this.barSubItem1.Name = "barSubItem1";
            // 
            // bmnuVat
            // 
            this.bmnuVat.Caption = "&VAT";
            this.bmnuVat.Id = 22;
            this.bmnuVat.Name = "bmnuVat";
            // 
            // bmnuCit
            // 
            this.bmnuCit.Caption = "&CIT";
            this.bmnuCit.Id = 23;
            this.bmnuCit.Name = "bmnuCit";
            // 
            // bmnuInnePodmiot
            // 
            this.bmnuInnePodmiot.Caption = "&Podmiot";
            this.bmnuInnePodmiot.Id = 24;
            this.bmnuInnePodmiot.Name = "bmnuInnePodmiot";
            // 
            // bmnuUsKontaZus
            // 
            this.bmnuUsKontaZus.Caption = "&Nr konta ZUS";
            this.bmnuUsKontaZus.Id = 25;
            this.bmnuUsKontaZus.Name = "bmnuUsKontaZus";
            // 
            // bmnuIdentyfDekl
            // 
            this.bmnuIdentyfDekl.Caption = "&Identyfikatory deklaracji";
            this.bmnuIdentyfDekl.Id = 26;
            this.bmnuIdentyfDekl.Name = "bmnuIdentyfDekl";
            // 
            // comboPriorytet
            // 
            this.comboPriorytet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboPriorytet.EditValue = "Normalny";
            this.comboPriorytet.Location = new System.Drawing.Point(114, 462);
            this.comboPriorytet.Name = "comboPriorytet";
            this.comboPriorytet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboPriorytet.Properties.Items.AddRange(new object[] {
            "Normalny",
            "Niski",
            "Wysoki"});
            this.comboPriorytet.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboPriorytet.Size = new System.Drawing.Size(88, 20);
            this.comboPriorytet.TabIndex = 545;
            // 
            // checkPotwOdcz
            // 
            this.checkPotwOdcz.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkPotwOdcz.Location = new System.Drawing.Point(394, 462);
            this.checkPotwOdcz.Name = "checkPotwOdcz";
            this.checkPotwOdcz.Properties.Caption = "Potwierdzenie odczytu";
            this.checkPotwOdcz.Size = new System.Drawing.Size(132, 19);
            this.checkPotwOdcz.TabIndex = 543;
            // 
            // lblPriorytet
            // 
            this.lblPriorytet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPriorytet.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblPriorytet.Location = new System.Drawing.Point(60, 465);
            this.lblPriorytet.Name = "lblPriorytet";
            this.lblPriorytet.Size = new System.Drawing.Size(46, 13);
            this.lblPriorytet.TabIndex = 544;
            this.lblPriorytet.Text = "Priorytet:";
            // 
            // txtTemat
            // 
            this.txtTemat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTemat.Location = new System.Drawing.Point(112, 64);
            this.txtTemat.Name = "txtTemat";
            this.txtTemat.Size = new System.Drawing.Size(668, 45);
            this.txtTemat.TabIndex = 508;
            // 
            // label16
            // 
            this.label16.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.label16.Location = new System.Drawing.Point(28, 15);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(79, 13);
            this.label16.TabIndex = 551;
            this.label16.Text = "Typ wiadomości:";
            // 
            // comboTypWiad
            // 
            this.comboTypWiad.Location = new System.Drawing.Point(112, 12);
            this.comboTypWiad.Name = "comboTypWiad";
            this.comboTypWiad.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboTypWiad.Size = new System.Drawing.Size(88, 20);
            this.comboTypWiad.TabIndex = 550;
            this.comboTypWiad.SelectedIndexChanged += new System.EventHandler(this.comboTypWiad_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl1.Location = new System.Drawing.Point(449, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(64, 13);
            this.labelControl1.TabIndex = 553;
            this.labelControl1.Text = "Szablon SMS:";
            // 
            // lookSzablonSms
            // 
            this.lookSzablonSms.Location = new System.Drawing.Point(519, 12);
            this.lookSzablonSms.Name = "lookSzablonSms";
            this.lookSzablonSms.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.lookSzablonSms.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookSzablonSms.Properties.NullText = "(nie wybrano)";
            this.lookSzablonSms.Properties.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.AutoComplete;
            this.lookSzablonSms.Properties.ShowFooter = false;
            this.lookSzablonSms.Properties.ShowHeader = false;
            this.lookSzablonSms.Size = new System.Drawing.Size(259, 20);
            this.lookSzablonSms.TabIndex = 557;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelControl2.Location = new System.Drawing.Point(212, 15);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(67, 13);
            this.labelControl2.TabIndex = 563;
            this.labelControl2.Text = "Typ szablonu:";
            // 
            // comboTypSzablonu
            // 
            this.comboTypSzablonu.Location = new System.Drawing.Point(285, 12);
            this.comboTypSzablonu.Name = "comboTypSzablonu";
            this.comboTypSzablonu.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboTypSzablonu.Properties.DropDownRows = 10;
            this.comboTypSzablonu.Size = new System.Drawing.Size(146, 20);
            this.comboTypSzablonu.TabIndex = 562;
            this.comboTypSzablonu.SelectedIndexChanged += new System.EventHandler(this.comboTypSzablonu_SelectedIndexChanged);
            // 
            // FrmAddSzablon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(792, 524);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.comboTypSzablonu);
            this.Controls.Add(this.lookSzablonSms);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.comboTypWiad);
            this.Controls.Add(this.checkIsHtml);
            this.Controls.Add(this.comboPriorytet);
            this.Controls.Add(this.lblPriorytet);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtNazwa);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblTemat);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtTemat);
            this.Controls.Add(this.checkPotwOdcz);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MinimumSize = new System.Drawing.Size(640, 460);
            this.Name = "FrmAddSzablon";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmAddWiadomosc";
            this.Load += new System.EventHandler(this.FrmAddSzablon_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAddSzablon_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.txtNazwa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkIsHtml.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPriorytet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkPotwOdcz.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Validator2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTypWiad.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookSzablonSms.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTypSzablonu.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
	#endregion
    #endregion Designer generated code
}
}
