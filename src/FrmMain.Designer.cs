using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraNavBar;

namespace Pelmeto
{
    partial class FrmMain
    {
        private BarButtonItem bbWidKontrahenci;
        private NavBarItem nbWidKontrahenci;
        private FlowLayoutPanel flowLinki;

        #region Kod generowany przez Projektanta formularzy systemu Windows

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new BarManager(this.components);
            this.bar2 = new Bar();
            this.bar3 = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.barSubItem1 = new BarSubItem();
            this.barSubItem2 = new BarSubItem();
            this.barSubItem3 = new BarSubItem();
            this.bbUstParPolacz = new BarButtonItem();
            this.bbUstOpcje = new BarButtonItem();
            this.bbUstKonfigDok = new BarButtonItem();
            this.bbUstPersonel = new BarButtonItem();
            this.bbUstZalogSub = new BarButtonItem();
            this.bbUstWylogSub = new BarButtonItem();
            this.bbUstZmienUzytkownika = new BarButtonItem();
            this.bbUstWyjscie = new BarButtonItem();
            this.bbWidDokHandlMag = new BarButtonItem();
            this.bbWidDokFinansowe = new BarButtonItem();
            this.bbWidKontrahenci = new BarButtonItem();
            this.bbWidSzablonyWiad = new BarButtonItem();
            this.bbPomInstrukcjaObslugi = new BarButtonItem();
            this.bbPomZdalna = new BarButtonItem();
            this.bbPomWczytajPlikAkt = new BarButtonItem();
            this.bbPomOprogramie = new BarButtonItem();
            this.butUstParPolacz1 = new BarButtonItem();
            this.butUstWyjscie = new BarButtonItem();
            this.butUstOpcje = new BarButtonItem();
            this.butWidSzablonyWiad = new BarButtonItem();
            this.butWidRozrachWgDok = new BarButtonItem();
            this.checkAktywny = new BarCheckItem();
            this.blblStatus1 = new BarStaticItem();
            this.blblStatusSubiekt = new BarStaticItem();
            this.blblUzytkownik = new BarStaticItem();
            this.blblDzis = new BarStaticItem();
            this.navBarControl1 = new NavBarControl();
            this.navBarGroup1 = new NavBarGroup();
            this.navBarGroup2 = new NavBarGroup();
            this.nbWidDokHandlMag = new NavBarItem();
            this.nbWidDokFinansowe = new NavBarItem();
            this.nbWidKontrahenci = new NavBarItem();
            this.nbWidSzablonyWiad = new NavBarItem();
            this.nbUstParPolacz = new NavBarItem();
            this.nbUstOpcje = new NavBarItem();
            this.nbUstPersonel = new NavBarItem();
            this.panelControl1 = new PanelControl();
            this.imgGridMain = new PictureBox();
            this.lblGridMain = new LabelControl();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.labelControl3 = new LabelControl();
            this.txtOstatnieSprawdzanie = new TextEdit();
            this.txtNastepneSprawdzanie = new TextEdit();
            this.txtStatus = new TextEdit();
            this.lblComboGrid1 = new LabelControl();
            this.lblComboGrid2 = new LabelControl();
            this.lblComboGrid3 = new LabelControl();
            this.lookGrid1 = new LookUpEdit();
            this.lookGrid2 = new LookUpEdit();
            this.lookGrid3 = new LookUpEdit();
            this.lblCheckCombo1 = new LabelControl();
            this.lblCheckCombo2 = new LabelControl();
            this.lblCheckCombo3 = new LabelControl();
            this.lblCheckCombo4 = new LabelControl();
            this.checkCombo1 = new CheckedComboBoxEdit();
            this.checkCombo2 = new CheckedComboBoxEdit();
            this.checkCombo3 = new CheckedComboBoxEdit();
            this.checkCombo4 = new CheckedComboBoxEdit();
            this.lblDate1 = new LabelControl();
            this.lblDate2 = new LabelControl();
            this.date1 = new DateEdit();
            this.date2 = new DateEdit();
            this.radGroupLogi = new RadioGroup();
            this.flowLinki = new FlowLayoutPanel();
            this.llblOdswierz = new HyperLinkEdit();
            this.llblWidokDomyslny = new HyperLinkEdit();
            this.llblDodaj = new HyperLinkEdit();
            this.llblEdytuj = new HyperLinkEdit();
            this.llblPowiel = new HyperLinkEdit();
            this.llblUsun = new HyperLinkEdit();
            this.llblWyslijZaznacz = new HyperLinkEdit();
            this.llblDrukujZaznaczone = new HyperLinkEdit();
            this.llblAnulujWysylke = new HyperLinkEdit();
            this.llblAktualizujSms = new HyperLinkEdit();
            this.llblUsunZaznacz = new HyperLinkEdit();
            this.llblDrukuj = new HyperLinkEdit();
            this.llblPrzegladaj = new HyperLinkEdit();
            this.splitContainerControl1 = new SplitContainerControl();
            this.gridMain = new Pelmeto.Utils.GridPodstawowy();
            this.gridWiad = new Pelmeto.Utils.GridPodstawowy();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.components.Add(this.notifyIcon1); // Mono's NotifyIcon(container) does not add itself, so Dispose would miss it
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.mnuTrayWyjscie = new ToolStripMenuItem();
            this.timerSprawdzanie = new Timer(this.components);
            this.helpProvider1 = new HelpProvider();
            this.Validator = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new Bar[] { this.bar2, this.bar3 });
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] {
                this.barSubItem1, this.barSubItem2, this.barSubItem3, this.bbUstParPolacz, this.bbUstOpcje, this.bbUstKonfigDok,
                this.bbUstPersonel, this.bbUstZalogSub, this.bbUstWylogSub, this.bbUstZmienUzytkownika, this.bbUstWyjscie,
                this.bbWidDokHandlMag, this.bbWidDokFinansowe, this.bbWidKontrahenci, this.bbWidSzablonyWiad,
                this.bbPomInstrukcjaObslugi, this.bbPomZdalna, this.bbPomWczytajPlikAkt, this.bbPomOprogramie,
                this.butUstParPolacz1, this.butUstWyjscie, this.butUstOpcje, this.butWidSzablonyWiad, this.butWidRozrachWgDok,
                this.checkAktywny, this.blblStatus1, this.blblStatusSubiekt, this.blblUzytkownik, this.blblDzis });
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar2 (menu)
            // 
            this.bar2.BarName = "Menu główne";
            this.bar2.DockStyle = BarDockStyle.Top;
            this.bar2.Text = "Menu główne";
            this.bar2.AddItems(new BarItem[] { this.barSubItem1, this.barSubItem3, this.barSubItem2, this.checkAktywny });
            this.barSubItem1.Caption = "Ustawienia";
            this.barSubItem1.AddItems(new BarItem[] { this.bbUstParPolacz, this.bbUstOpcje, this.bbUstKonfigDok, this.bbUstPersonel,
                this.bbUstZalogSub, this.bbUstWylogSub, this.bbUstZmienUzytkownika, this.bbUstWyjscie });
            this.barSubItem3.Caption = "Widok";
            this.barSubItem3.AddItems(new BarItem[] { this.bbWidDokHandlMag, this.bbWidDokFinansowe, this.bbWidKontrahenci, this.bbWidSzablonyWiad });
            this.barSubItem2.Caption = "Pomoc";
            this.barSubItem2.AddItems(new BarItem[] { this.bbPomInstrukcjaObslugi, this.bbPomZdalna, this.bbPomWczytajPlikAkt, this.bbPomOprogramie });
            this.bbUstParPolacz.Caption = "Parametry połączenia";
            this.bbUstParPolacz.ItemClick += new ItemClickEventHandler(this.bbUstParPolacz_ItemClick);
            this.bbUstOpcje.Caption = "Opcje";
            this.bbUstOpcje.ItemClick += new ItemClickEventHandler(this.bbUstOpcje_ItemClick);
            this.bbUstKonfigDok.Caption = "Konfiguracja drukowania i wysyłania dokumentów";
            this.bbUstKonfigDok.ItemClick += new ItemClickEventHandler(this.bbUstKonfigDok_ItemClick);
            this.bbUstPersonel.Caption = "Personel i uprawnienia";
            this.bbUstPersonel.ItemClick += new ItemClickEventHandler(this.bbUstPersonel_ItemClick);
            this.bbUstZalogSub.Caption = "Zaloguj do Subiekta GT";
            this.bbUstZalogSub.ItemClick += new ItemClickEventHandler(this.bbUstZalogSub_ItemClick);
            this.bbUstWylogSub.Caption = "Wyloguj z Subiekta GT";
            this.bbUstWylogSub.ItemClick += new ItemClickEventHandler(this.bbUstWylogSub_ItemClick);
            this.bbUstZmienUzytkownika.Caption = "Zmień użytkownika";
            this.bbUstZmienUzytkownika.ItemClick += new ItemClickEventHandler(this.bbUstZmienUzytkownika_ItemClick);
            this.bbUstWyjscie.Caption = "Wyjście";
            this.bbUstWyjscie.ItemClick += new ItemClickEventHandler(this.bbUstWyjscie_ItemClick);
            this.bbWidDokHandlMag.Caption = "Dokumenty handlowe i magazynowe";
            this.bbWidDokHandlMag.ItemClick += new ItemClickEventHandler(this.bbWidDokHandlMag_ItemClick);
            this.bbWidDokFinansowe.Caption = "Dokumenty finansowe";
            this.bbWidDokFinansowe.ItemClick += new ItemClickEventHandler(this.bbWidDokFinansowe_ItemClick);
            this.bbWidKontrahenci.Caption = "Kontrahenci";
            this.bbWidKontrahenci.ItemClick += new ItemClickEventHandler(this.bbWidKontrahenci_ItemClick);
            this.bbWidSzablonyWiad.Caption = "Szablony wiadomości";
            this.bbWidSzablonyWiad.ItemClick += new ItemClickEventHandler(this.bbWidSzablonyWiad_ItemClick);
            this.bbPomInstrukcjaObslugi.Caption = "Instrukcja obsługi";
            this.bbPomInstrukcjaObslugi.ItemClick += new ItemClickEventHandler(this.bbPomInstrukcjaObslugi_ItemClick);
            this.bbPomZdalna.Caption = "Zdalna pomoc";
            this.bbPomZdalna.ItemClick += new ItemClickEventHandler(this.bbPomZdalna_ItemClick);
            this.bbPomWczytajPlikAkt.Caption = "Wczytaj plik aktywacyjny";
            this.bbPomWczytajPlikAkt.ItemClick += new ItemClickEventHandler(this.bbPomWczytajPlikAkt_ItemClick);
            this.bbPomOprogramie.Caption = "O programie";
            this.bbPomOprogramie.ItemClick += new ItemClickEventHandler(this.bbPomOprogramie_ItemClick);
            this.butUstParPolacz1.Caption = "Parametry połączenia";
            this.butUstWyjscie.Caption = "Wyjście";
            this.butUstOpcje.Caption = "Opcje";
            this.butWidSzablonyWiad.Caption = "Szablony wiadomości";
            this.butWidRozrachWgDok.Caption = "Rozrachunki wg dokumentów";
            this.checkAktywny.Caption = "Automatyczna wysyłka";
            this.checkAktywny.CheckedChanged += new ItemClickEventHandler(this.checkAktywny_CheckedChanged);
            // 
            // bar3 (pasek stanu)
            // 
            this.bar3.BarName = "Pasek stanu";
            this.bar3.DockStyle = BarDockStyle.Bottom;
            this.bar3.Text = "Pasek stanu";
            this.bar3.AddItems(new BarItem[] { this.blblStatus1, this.blblStatusSubiekt, this.blblUzytkownik, this.blblDzis });
            this.blblStatus1.Caption = "Rozłączony";
            this.blblStatusSubiekt.Caption = "Rozłączony z Subiektem GT";
            this.blblUzytkownik.Caption = "";
            this.blblDzis.Caption = "Dziś:";
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Width = 0;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Width = 0;
            // 
            // navBarControl1
            // 
            this.navBarControl1.Dock = DockStyle.Left;
            this.navBarControl1.Width = 220;
            this.navBarControl1.ActiveGroup = this.navBarGroup1;
            this.navBarControl1.Groups.AddRange(new NavBarGroup[] { this.navBarGroup1, this.navBarGroup2 });
            this.navBarControl1.Items.AddRange(new NavBarItem[] { this.nbWidDokHandlMag, this.nbWidDokFinansowe, this.nbWidKontrahenci,
                this.nbWidSzablonyWiad, this.nbUstParPolacz, this.nbUstOpcje, this.nbUstPersonel });
            this.navBarGroup1.Caption = "Widok";
            this.navBarGroup1.Expanded = true;
            this.navBarGroup1.ItemLinks.Add(this.nbWidDokHandlMag);
            this.navBarGroup1.ItemLinks.Add(this.nbWidDokFinansowe);
            this.navBarGroup1.ItemLinks.Add(this.nbWidKontrahenci);
            this.navBarGroup1.ItemLinks.Add(this.nbWidSzablonyWiad);
            this.navBarGroup2.Caption = "Ustawienia";
            this.navBarGroup2.Expanded = true;
            this.navBarGroup2.ItemLinks.Add(this.nbUstParPolacz);
            this.navBarGroup2.ItemLinks.Add(this.nbUstOpcje);
            this.navBarGroup2.ItemLinks.Add(this.nbUstPersonel);
            this.nbWidDokHandlMag.Caption = "Dokumenty handlowe i magazynowe";
            this.nbWidDokHandlMag.LinkClicked += new NavBarLinkEventHandler(this.nbWidDokHandlMag_LinkClicked);
            this.nbWidDokFinansowe.Caption = "Dokumenty finansowe";
            this.nbWidDokFinansowe.LinkClicked += new NavBarLinkEventHandler(this.nbWidDokFinansowe_LinkClicked);
            this.nbWidKontrahenci.Caption = "Kontrahenci";
            this.nbWidKontrahenci.LinkClicked += new NavBarLinkEventHandler(this.nbWidKontrahenci_LinkClicked);
            this.nbWidSzablonyWiad.Caption = "Szablony wiadomości";
            this.nbWidSzablonyWiad.LinkClicked += new NavBarLinkEventHandler(this.nbWidSzablonyWiad_LinkClicked);
            this.nbUstParPolacz.Caption = "Parametry połączenia";
            this.nbUstParPolacz.LinkClicked += new NavBarLinkEventHandler(this.nbUstParPolacz_LinkClicked);
            this.nbUstOpcje.Caption = "Opcje";
            this.nbUstOpcje.LinkClicked += new NavBarLinkEventHandler(this.nbUstOpcje_LinkClicked);
            this.nbUstPersonel.Caption = "Personel i uprawnienia";
            this.nbUstPersonel.LinkClicked += new NavBarLinkEventHandler(this.nbUstPersonel_LinkClicked);
            // 
            // panelControl1 (nagłówek widoku, filtry i odnośniki)
            // 
            this.panelControl1.Dock = DockStyle.Top;
            this.panelControl1.Height = 146;
            this.panelControl1.Controls.AddRange(new Control[] { this.imgGridMain, this.lblGridMain,
                this.labelControl1, this.txtOstatnieSprawdzanie, this.labelControl2, this.txtNastepneSprawdzanie, this.labelControl3, this.txtStatus,
                this.lblComboGrid1, this.lookGrid1, this.lblComboGrid2, this.lookGrid2, this.lblComboGrid3, this.lookGrid3,
                this.lblCheckCombo3, this.checkCombo3, this.lblCheckCombo4, this.checkCombo4,
                this.lblDate1, this.date1, this.lblDate2, this.date2, this.lblCheckCombo1, this.checkCombo1, this.lblCheckCombo2, this.checkCombo2,
                this.flowLinki });
            this.imgGridMain.Location = new Point(8, 4);
            this.imgGridMain.Size = new Size(48, 48);
            this.imgGridMain.SizeMode = PictureBoxSizeMode.Zoom;
            this.imgGridMain.Click += new System.EventHandler(this.imgGridMain_Click);
            this.lblGridMain.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.lblGridMain.Location = new Point(64, 18);
            this.lblGridMain.Text = "";
            this.labelControl1.Location = new Point(560, 8);
            this.labelControl1.Text = "Ostatnie sprawdzanie:";
            this.txtOstatnieSprawdzanie.Location = new Point(690, 5);
            this.txtOstatnieSprawdzanie.Size = new Size(130, 20);
            this.txtOstatnieSprawdzanie.Properties.ReadOnly = true;
            this.txtOstatnieSprawdzanie.Visible = false;
            this.labelControl2.Location = new Point(560, 32);
            this.labelControl2.Text = "Następne sprawdzanie:";
            this.txtNastepneSprawdzanie.Location = new Point(690, 29);
            this.txtNastepneSprawdzanie.Size = new Size(130, 20);
            this.txtNastepneSprawdzanie.Properties.ReadOnly = true;
            this.txtNastepneSprawdzanie.Visible = false;
            this.labelControl3.Location = new Point(840, 8);
            this.labelControl3.Text = "Status:";
            this.txtStatus.Location = new Point(885, 5);
            this.txtStatus.Size = new Size(150, 20);
            this.txtStatus.Properties.ReadOnly = true;
            // filtry: pierwszy wiersz (położenie w poziomie ustawia UstawFiltryGrid)
            this.lblComboGrid1.Location = new Point(8, 63);
            this.lookGrid1.Location = new Point(100, 60);
            this.lookGrid1.Size = new Size(90, 20);
            this.lblComboGrid2.Location = new Point(200, 63);
            this.lookGrid2.Location = new Point(290, 60);
            this.lookGrid2.Size = new Size(150, 20);
            this.lblComboGrid3.Location = new Point(450, 63);
            this.lookGrid3.Location = new Point(550, 60);
            this.lookGrid3.Size = new Size(90, 20);
            this.lblCheckCombo3.Location = new Point(8, 63);
            this.checkCombo3.Location = new Point(60, 60);
            this.checkCombo3.Size = new Size(140, 20);
            this.lblCheckCombo4.Location = new Point(210, 63);
            this.checkCombo4.Location = new Point(320, 60);
            this.checkCombo4.Size = new Size(170, 20);
            // filtry: drugi wiersz
            this.lblDate1.Location = new Point(8, 91);
            this.date1.Location = new Point(110, 88);
            this.date1.Size = new Size(100, 20);
            this.lblDate2.Location = new Point(220, 91);
            this.date2.Location = new Point(245, 88);
            this.date2.Size = new Size(100, 20);
            this.lblCheckCombo1.Location = new Point(360, 91);
            this.checkCombo1.Location = new Point(470, 88);
            this.checkCombo1.Size = new Size(200, 20);
            this.lblCheckCombo2.Location = new Point(680, 91);
            this.checkCombo2.Location = new Point(790, 88);
            this.checkCombo2.Size = new Size(200, 20);
            this.radGroupLogi.Visible = false;
            // odnośniki akcji widoku
            this.flowLinki.Location = new Point(4, 116);
            this.flowLinki.Size = new Size(1040, 26);
            this.flowLinki.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLinki.Controls.AddRange(new Control[] { this.llblOdswierz, this.llblWidokDomyslny, this.llblDodaj, this.llblEdytuj,
                this.llblPowiel, this.llblUsun, this.llblWyslijZaznacz, this.llblDrukujZaznaczone, this.llblAnulujWysylke,
                this.llblAktualizujSms, this.llblUsunZaznacz, this.llblDrukuj, this.llblPrzegladaj });
            this.llblOdswierz.EditValue = "Odśwież";
            this.llblOdswierz.OpenLink += new OpenLinkEventHandler(this.llblOdswierz_OpenLink);
            this.llblWidokDomyslny.EditValue = "Widok domyślny";
            this.llblWidokDomyslny.OpenLink += new OpenLinkEventHandler(this.llblWidokDomyslny_OpenLink);
            this.llblDodaj.EditValue = "Dodaj";
            this.llblDodaj.OpenLink += new OpenLinkEventHandler(this.llblDodaj_OpenLink);
            this.llblEdytuj.EditValue = "Edytuj";
            this.llblEdytuj.OpenLink += new OpenLinkEventHandler(this.llblEdytuj_OpenLink);
            this.llblPowiel.EditValue = "Powiel";
            this.llblPowiel.OpenLink += new OpenLinkEventHandler(this.llblPowiel_OpenLink);
            this.llblUsun.EditValue = "Usuń";
            this.llblUsun.OpenLink += new OpenLinkEventHandler(this.llblUsun_OpenLink);
            this.llblWyslijZaznacz.EditValue = "Wyślij zaznaczone";
            this.llblWyslijZaznacz.OpenLink += new OpenLinkEventHandler(this.llblWyslijZaznacz_OpenLink);
            this.llblDrukujZaznaczone.EditValue = "Drukuj zaznaczone";
            this.llblDrukujZaznaczone.OpenLink += new OpenLinkEventHandler(this.llblDrukujZaznaczone_OpenLink);
            this.llblAnulujWysylke.EditValue = "Anuluj wysyłkę";
            this.llblAnulujWysylke.OpenLink += new OpenLinkEventHandler(this.llblAnulujWysylke_OpenLink);
            this.llblAktualizujSms.EditValue = "Aktualizuj statusy SMS";
            this.llblAktualizujSms.OpenLink += new OpenLinkEventHandler(this.llblAktualizujSms_OpenLink);
            this.llblUsunZaznacz.EditValue = "Usuń zaznaczone";
            this.llblUsunZaznacz.OpenLink += new OpenLinkEventHandler(this.llblUsunZaznacz_OpenLink);
            this.llblDrukuj.EditValue = "Drukuj";
            this.llblPrzegladaj.EditValue = "Przeglądaj";
            // 
            // splitContainerControl1: lista nad historią statusów
            // 
            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Panel1.Controls.Add(this.gridMain);
            this.splitContainerControl1.Panel2.Controls.Add(this.gridWiad);
            this.splitContainerControl1.SplitterPosition = 330;
            this.gridMain.Dock = DockStyle.Fill;
            this.gridMain.Click += new System.EventHandler(this.gridMain_Click);
            this.gridWiad.Dock = DockStyle.Fill;
            // 
            // notifyIcon1, contextMenuStrip1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = Pelmeto.Properties.Resources.wiad_wyslane_szary;
            this.notifyIcon1.MouseClick += new MouseEventHandler(this.notifyIcon1_MouseClick);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.mnuTrayWyjscie });
            this.mnuTrayWyjscie.Text = "Wyjście";
            this.mnuTrayWyjscie.Click += new System.EventHandler(this.mnuTrayWyjscie_Click);
            // 
            // timerSprawdzanie
            // 
            this.timerSprawdzanie.Interval = 10000;
            this.timerSprawdzanie.Tick += new System.EventHandler(this.timerSprawdzanie_Tick);
            this.helpProvider1.HelpNamespace = "QInvoice2Mail.chm";
            // 
            // FrmMain
            // 
            this.btnOk.Visible = false;
            this.btnCancel.Visible = false;
            this.CancelButton = null;
            this.ClientSize = new Size(1260, 740);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.navBarControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            this.helpProvider1.SetShowHelp(this, true);
            this.Icon = Pelmeto.Properties.Resources.wiad_wyslane;
            this.Name = "FrmMain";
            this.ShowIcon = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.FrmMain_Activated);
            this.Deactivate += new System.EventHandler(this.FrmMain_Deactivate);
            this.FormClosing += new FormClosingEventHandler(this.FrmMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.Layout += new LayoutEventHandler(this.FrmMain_Layout);
            this.MaximizedBoundsChanged += new System.EventHandler(this.FrmMain_MaximizedBoundsChanged);
            this.Resize += new System.EventHandler(this.FrmMain_Resize);
            this.ResizeBegin += new System.EventHandler(this.FrmMain_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.FrmMain_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.FrmMain_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
