/*
 * Main window of the program: it builds two grids, connects to the database, may ask for a login
 * and switches the main grid between data views. The constructor reads the start arguments and
 * wires the grid and filter events. It also starts a clock timer and two random-interval timers,
 * and reads settings row 1 to set logging, login and tray mode; a failure there shows a message
 * and ends the process. FrmMain_Load hides the modules the user has no rights to, selects the
 * document-status view and may run a first document check. Setting FlTabl stores the outgoing
 * view's layout and filters before loading the next view, and focusing a document row fills
 * gridWiad with that document's status history.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Pelmeto.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using Pelmeto.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Base;

namespace Pelmeto
{
    public partial class FrmMain : FrmStandart
    {
        #region pola

        /// <summary>
        /// Backing field of FlTabl. It holds the view shown in gridMain, and the setter saves
        /// layout and filter values under its old value before replacing it.
        /// </summary>
        private eTabl _flTabl;
        /// <summary>
        /// Cleared at the start of the FlTabl setter and set again just before the grid is
        /// refilled, so code that reads it while the filters are being set up sees false.
        /// </summary>
        private bool flToGrid = false;
        /// <summary>
        /// Source of the randomised timer intervals created in the constructor and in FrmMain_Load.
        /// </summary>
        private Random ran = new Random();
        /// <summary>
        /// Detail view template for gridMain's second level, created and configured in the
        /// constructor.
        /// </summary>
        private GridView viewLevel;

        /// <summary>
        /// GridView of gridMain, cached in the constructor, which hooks its click, focus and
        /// popup-menu events; FlTabl saves its layout.
        /// </summary>
        private GridView mainView;
        /// <summary>
        /// Read-only GridView of gridWiad, which lists the status history of the focused document.
        /// </summary>
        private GridView viewWiad;

        /// <summary>
        /// Set in the constructor to ZnajdzPlik, so other code can open the file picker through
        /// this form.
        /// </summary>
        public ZnajdzPlikDelegate myDelegate;

        private System.ComponentModel.IContainer components = null;
        private BarManager barManager1;
        private Bar bar2;
        private Bar bar3;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarStaticItem blblStatus1;
        private BarStaticItem blblDzis;
        private BarSubItem barSubItem1;
        private BarButtonItem bbUstParPolacz;
        private BarSubItem barSubItem2;
        private BarButtonItem bbPomOprogramie;
        private BarButtonItem bbUstWyjscie;
        private BarButtonItem butUstParPolacz1;
        private BarButtonItem butUstWyjscie;
        private PanelControl panelControl1;
        private DXValidationProvider Validator;
        private BarSubItem barSubItem3;
        private HyperLinkEdit llblEdytuj;
        private HyperLinkEdit llblDodaj;
        private HyperLinkEdit llblUsun;
        private HyperLinkEdit llblPowiel;
        private LabelControl lblGridMain;
        private LabelControl lblComboGrid3;
        private LabelControl lblComboGrid1;
        private LabelControl lblComboGrid2;
        private LabelControl lblDate2;
        private LabelControl lblDate1;
        private DateEdit date1;
        private DateEdit date2;
        private HyperLinkEdit llblOdswierz;
        private HyperLinkEdit llblWidokDomyslny;
        private LookUpEdit lookGrid1;
        private LookUpEdit lookGrid2;
        private LookUpEdit lookGrid3;
        private RadioGroup radGroupLogi;
        private BarButtonItem bbUstOpcje;
        private BarButtonItem butUstOpcje;
        private BarButtonItem bbPomWczytajPlikAkt;
        private BarStaticItem blblStatusSubiekt;
        private BarButtonItem bbUstZalogSub;
        private BarButtonItem bbUstWylogSub;
        private BarButtonItem bbWidDokHandlMag;
        private HyperLinkEdit llblDrukuj;
        private HyperLinkEdit llblPrzegladaj;
        private BarButtonItem bbWidSzablonyWiad;
        private BarButtonItem butWidSzablonyWiad;
        private HyperLinkEdit llblWyslijZaznacz;
        private BarButtonItem butWidRozrachWgDok;
        private HyperLinkEdit llblAnulujWysylke;
        private HyperLinkEdit llblUsunZaznacz;
        private NavBarControl navBarControl1;
        private NavBarGroup navBarGroup1;
        private NavBarGroup navBarGroup2;
        private NavBarItem nbWidDokHandlMag;
        private NavBarItem nbWidSzablonyWiad;
        private NavBarItem nbUstParPolacz;
        private NavBarItem nbUstOpcje;
        private BarButtonItem bbUstKonfigDok;
        private BarButtonItem bbPomZdalna;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuTrayWyjscie;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private TextEdit txtOstatnieSprawdzanie;
        private TextEdit txtNastepneSprawdzanie;
        private System.Windows.Forms.Timer timerSprawdzanie;
        private TextEdit txtStatus;
        private LabelControl labelControl3;
        private HelpProvider helpProvider1;
        private BarButtonItem bbPomInstrukcjaObslugi;
        private HyperLinkEdit llblAktualizujSms;
        private HyperLinkEdit llblDrukujZaznaczone;
        private LabelControl lblCheckCombo1;
        private CheckedComboBoxEdit checkCombo1;
        private LabelControl lblCheckCombo2;
        private CheckedComboBoxEdit checkCombo2;
        private BarButtonItem bbUstPersonel;
        private NavBarItem nbUstPersonel;
        private PictureBox imgGridMain;
        private BarButtonItem bbUstZmienUzytkownika;
        private BarStaticItem blblUzytkownik;
        private BarCheckItem checkAktywny;
        private SplitContainerControl splitContainerControl1;
        /// <summary>
        /// Main data grid, whose content and columns are switched by FlTabl.
        /// </summary>
        public GridPodstawowy gridMain;
        private GridPodstawowy gridWiad;
        private NavBarItem nbWidDokFinansowe;
        private BarButtonItem bbWidDokFinansowe;
        private LabelControl lblCheckCombo3;
        private CheckedComboBoxEdit checkCombo3;
        private LabelControl lblCheckCombo4;
        private CheckedComboBoxEdit checkCombo4;

        #endregion

        #region Delegaty

        /// <summary>
        /// Message 0x4a is answered by MsSqlU.TestWndProcMsg with the message's LParam, and the
        /// method returns early so the base window procedure never sees it; every other message
        /// goes on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x4a: m.Result = MsSqlU.TestWndProcMsg(m.LParam); return;
            }
            base.WndProc(ref m);
        }


        /// <summary>
        /// Shows a modal open-file dialog limited to existing files, with the filter in the
        /// standard "Description|*.ext" format. It returns the chosen full path, or string.Empty
        /// when the user cancels.
        /// </summary>
        public string ZnajdzPlik(string filtr)
        {
            OpenFileDialog o = new OpenFileDialog();
            o.CheckFileExists = true;
            o.Filter = filtr;
            if ( o.ShowDialog() == DialogResult.OK) return o.FileName;
            else return string.Empty;
        }

        #endregion

        #region Konstruktory

        /// <summary>
        /// konstruktory form 
        /// </summary>
        public FrmMain(string[] args)
        {
            // Every line below uses designer controls, so they have to exist before the delegate
            // and event hooks are set up.
            InitializeComponent();

            this.myDelegate = new ZnajdzPlikDelegate(this.ZnajdzPlik);
            
            // Any exception during setup, including one the nested block does not catch, ends in
            // an error box and Environment.Exit(0), so the form is not shown half-initialised.
            try
            {
                this.Text = GloU.NazwaWersjaProg();
                Logi.LogAwNewLine();
                Logi.InfoAw("Start programu");
                notifyIcon1.Text = this.Text;

                // Command-line arguments are handed to SaverConfigU before any grid or connection
                // work.
                SaverConfigU.ReadStartArgs(args);

                // The cast yields null if gridMain's main view is not a GridView; the next line
                // would then throw into the outer catch.
                mainView = gridMain.MainView as GridView;
                mainView.RowCellClick += new RowCellClickEventHandler(mainView_RowCellClick);
                mainView.FocusedRowChanged += new FocusedRowChangedEventHandler(mainView_FocusedRowChanged);
                mainView.PopupMenuShowing += new PopupMenuShowingEventHandler(mainView_PopupMenuShowing);

                viewWiad = gridWiad.MainView as GridView;
                viewWiad.OptionsView.ShowGroupPanel = false;
                viewWiad.OptionsView.ShowFooter = false;
                viewWiad.ColumnPanelRowHeight = 28;
                viewWiad.OptionsView.ShowFooter = false;
                viewWiad.OptionsBehavior.Editable = false;

                // A second level (relation "Historia statusów") is registered on gridMain; the
                // tables bound to it carry no such relation, so the status history is shown in
                // gridWiad (mainView_FocusedRowChanged).
                viewLevel = new GridView();
                gridMain.ViewCollection.Add(viewLevel);
                viewLevel.OptionsView.ShowGroupPanel = false;

                viewLevel.ColumnPanelRowHeight = 24;
                viewLevel.OptionsView.ShowFooter = false;
                viewLevel.OptionsBehavior.Editable = false;
                viewLevel.OptionsSelection.EnableAppearanceFocusedCell = false;
                viewLevel.OptionsView.EnableAppearanceEvenRow = true;
                viewLevel.OptionsView.EnableAppearanceOddRow = true;

                GridLevelNode gridLevelNode2 = new GridLevelNode();
                gridLevelNode2.LevelTemplate = viewLevel;
                gridLevelNode2.RelationName = "Historia statusów";
                gridMain.LevelTree.Nodes.AddRange(new GridLevelNode[] { gridLevelNode2 });
                // The level view shares gridMain's row-indicator drawing and row-count handlers
                // with the main view.
                viewLevel.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridMain.mainView_CustomDrawRowIndicator);
                viewLevel.RowCountChanged += new EventHandler(gridMain.ViewRowCountChanged);

                UstawienieRegulSprawdzania();


                // All nine filter editors share one handler, so a change in any of them goes
                // through filtr_EditValueChanged.
                lookGrid1.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                lookGrid2.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                lookGrid3.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                date1.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                date2.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                checkCombo1.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                checkCombo2.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                checkCombo3.EditValueChanged += new EventHandler(filtr_EditValueChanged);
                checkCombo4.EditValueChanged += new EventHandler(filtr_EditValueChanged);

                // Subiekt connection status and glo's last and next check times reach the status
                // bar and text boxes through these events.
                SferaU.OnStatusChangeSub += new SferaU.StatusChangeDelegate(this.Sfera_OnStatusChange);
                glo.SprOstatnieChange += new glo.ChangingHandler(glo_SprOstatnieChange);
                glo.SprNastepneChange += new glo.ChangingHandler(glo_SprNastepneChange);

                // The one-second timer keeps the date in the status bar up to date.
                System.Windows.Forms.Timer data = new System.Windows.Forms.Timer();
                data.Tick += new EventHandler(data_Tick);
                data.Interval = 1000;
                data.Start();

                System.Windows.Forms.Timer tim_t = new System.Windows.Forms.Timer();
                tim_t.Tick += new EventHandler(tim_t_Tick);
                // Random.Next excludes its upper bound, so the interval is 65534 to 131067 ms
                // (about 65 to 131 seconds). This timer and t3a are started only after a
                // successful connection below.
                tim_t.Interval = ran.Next(65534, 131068);

                System.Windows.Forms.Timer t3a = new System.Windows.Forms.Timer();
                t3a.Interval = ran.Next(65534, 131068);
                t3a.Tick += new EventHandler(t_Tick4);

                // Subscribed before connectToServer, so the first connection change already
                // reaches Connect_StateChange.
                MsSqlU.ConnectStateChange += new MsSqlU.ConnectStateChangeDelegate(this.Connect_StateChange);

                try
                {
                    // On a failed connection the program shows a message and exits instead of
                    // opening the window.
                    if (connectToServer(false))
                    {
                        tim_t.Start();
                        t3a.Start();

                        // Settings are read from a single row with id 1; FrmMain_Load runs the
                        // same query again.
                        string com = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                        DataRow r = MsSqlU.ExeComToDataRow(com);
                        // The bool casts here throw when a column holds DBNull, and the catch
                        // below then reports the error and exits.
                        Logi.PiszLog = (bool)r[t.us.UsLogiPiszDoPliku.ToString()];
                        Logi.LogAwNewLine();
                        // With login required, the dialog is prefilled with the last user id saved
                        // in Opcje. Cancelling ends the program; on success the id is stored in
                        // glo and written back to the options file for the next start.
                        if ( (bool)r[t.us.UsLogWymagane.ToString()])
                        {
                            Opcje opcje = Opcje.LoadFromFile();

                            FrmLogowanieInsert frm = new FrmLogowanieInsert(GloU.NazwaWersjaProg() + " - Logowanie", opcje.IdUzytkownika);
                            if (frm.ShowDialog() != DialogResult.OK)
                                Environment.Exit(0);
                            else
                                glo.IdZalogowany = frm.idUzytkownika;

                            opcje.IdUzytkownika = glo.IdZalogowany;
                            opcje.SaveToFile();
                        }
                        else
                        {
                            // Without login everyone runs as user id 1 and the change-user button
                            // is hidden; FrmMain_Load shows the personnel module only to id 1.
                            bbUstZmienUzytkownika.Visibility = BarItemVisibility.Never;
                            glo.IdZalogowany = 1;
                        }
                        blblUzytkownik.Caption = gtU.tab.GetNazwaUzytkownikaById(glo.IdZalogowany);
                        Logi.InfoAw("Zalogowany " + blblUzytkownik.Caption);

                        // In tray mode the form leaves the taskbar and loses its minimise box, and
                        // notifyIcon1 becomes its access point.
                        if ( (bool)r[t.us.UsTray.ToString()])
                        {
                            notifyIcon1.Visible = true;
                            this.ShowInTaskbar = false;
                            this.MinimizeBox = false;
                        }
                    }
                    else
                    {
                        MsgU.ErrorStandart("Nie udało się połączyć z bazą danych");
                        Environment.Exit(0);
                    }
                }
                catch (Exception ex)
                {
                    MsgU.ErrorStandart(ex.Message);
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                Environment.Exit(0);
            }
            
        }



        #endregion

  
        #region zdarzenia formularza

        /// <summary>
        /// Adds a "select following rows" submenu at the top of the context menu. This happens only
        /// for a right-click on a data cell of a view that has a colCheck column; in every other
        /// case the default menu is left as it is.
        /// </summary>
        private void mainView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;
            if (e.Menu == null) return;
            if (!e.HitInfo.InRow) return;

            if (e.HitInfo.HitTest == GridHitTest.RowCell)
            {
                GridColumn col = view.Columns.ColumnByFieldName("colCheck");
                if (col == null)
                    return;
                DXSubMenuItem dXItem = new DXSubMenuItem("Zaznacz następne wiersze");
                dXItem.BeginGroup = true;
                e.Menu.Items.Insert(0, dXItem);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "10", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "20", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "50", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "100", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "200", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "500", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "1000", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "2000", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "5000", e.HitInfo.RowHandle);
                DodajMenuItemIloscZaznaczWierszy(dXItem, "10000", e.HitInfo.RowHandle);

                
            }

        }

        /// <summary>
        /// Each count item keeps the clicked row handle in Tag, and its caption doubles as the
        /// count that llblZaznaczNastepne_OpenLink reads back.
        /// </summary>
        private void DodajMenuItemIloscZaznaczWierszy(DXSubMenuItem menu, string ilosc, int rowHandle)
        {
            DXMenuItem menuItem = new DXMenuItem(ilosc, new EventHandler(llblZaznaczNastepne_OpenLink));
            menuItem.Tag = rowHandle;
            menu.Items.Add(menuItem);

        }

        /// <summary>
        /// Sets colCheck to true on ilosc rows, starting at the clicked one. For example, caption
        /// "20" and Tag 7 mark handles 7 to 26. The loop stops at the first handle without a
        /// DataRow, so a count that runs past the end marks the remaining rows; errors are shown in
        /// a message box.
        /// </summary>
        private void llblZaznaczNastepne_OpenLink(object sender, EventArgs e)
        {
            try
            {
                DXMenuItem menuItem = sender as DXMenuItem;
                if (menuItem == null)
                    return;

                int ilosc = kU.ObjectToInt(menuItem.Caption);
                int rowHandle = kU.ObjectToInt(menuItem.Tag);

                for (int w = rowHandle; w < (rowHandle + ilosc); w++)
                {
                    // Rows are read from mainView, the only view whose popup event builds this
                    // menu.
                    DataRow row = mainView.GetDataRow(w);
                    if (row == null)
                    {
                        break;
                    }

                    row["colCheck"] = true;

                }
            }
            catch(Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        /// <summary>
        /// Only the financial-document and document-status views have a status history. For them
        /// the focused row's Id loads it into gridWiad, while a missing Id or a negative handle (no
        /// row, or a group row) clears gridWiad's rows. For other views gridWiad is left unchanged.
        /// </summary>
        private void mainView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                if (e.FocusedRowHandle > -1)
                {
                    if (FlTabl == eTabl.Zest_Inv_DokFinansowe || FlTabl == eTabl.Zzzqa_Inv_StatusDok)
                    {
                        object id = (sender as GridView).GetRowCellValue(e.FocusedRowHandle, "Id");
                        if (id != null)
                            tab.StatusyDokToGrid(gridWiad, FlTabl, kU.ObjectToInt(id.ToString()));
                        else
                            if (gridWiad.DataSource is DataTable) (gridWiad.DataSource as DataTable).Rows.Clear();
                    }
                }
                else
                {
                    
                  if (gridWiad.DataSource is DataTable) (gridWiad.DataSource as DataTable).Rows.Clear();
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }



        /// <summary>
        /// Copies glo's next-check time into its text box and logs it.
        /// </summary>
        private void glo_SprNastepneChange(object sender, ChangingEventArgs ca)
        {
            txtNastepneSprawdzanie.EditValue = ca.NewValue;
            Logi.InfoAw("Zmiana czasu następnego sprawdzania " + ca.NewValue);
        }


        /// <summary>
        /// Same for the last-check time; the box is also made visible, which FrmMain_Load otherwise
        /// does only when the settings row holds a date.
        /// </summary>
        private void glo_SprOstatnieChange(object sender, ChangingEventArgs ca)
        {
            txtOstatnieSprawdzanie.EditValue = ca.NewValue;
            txtOstatnieSprawdzanie.Visible = true;

            Logi.InfoAw("Zmiana czasu ostatniego sprawdzania " + ca.NewValue);
        }


        /// <summary>
        /// Rewrites the Subiekt GT status caption from the connection state, operator and entity
        /// that SferaU reports.
        /// </summary>
        private void Sfera_OnStatusChange(StatusChangeArgs e)
        {
            try
            {
                if (!e.Polaczony)
                {
                    blblStatusSubiekt.Caption = "Rozłączony z Subiektem GT";
                }
                else
                {
                    blblStatusSubiekt.Caption = "Użytkownik '" + e.Operator + "' połączony z podmiotem '" + e.Podmiot + "' Subiekta GT";
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        /// <summary>
        /// Runs after the constructor has set glo.IdZalogowany, so the rights checks below apply to
        /// the logged-in user.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            
            try
            {
                // Only user id 1 sees the personnel module.
                if (glo.IdZalogowany != 1)
                {
                    bbUstPersonel.Visibility = BarItemVisibility.Never;
                    nbUstPersonel.Visible = false;
                }

                // Each missing right hides both the menu button and the matching navigation-bar
                // item; KonfigDrukWysyl has only a menu button.
                if (!glo.GetUprawnienie(en.Uprawnienia.ZarzadDokModul))
                {
                    bbWidDokHandlMag.Visibility = BarItemVisibility.Never;
                    nbWidDokHandlMag.Visible = false;
                }

                if (!glo.GetUprawnienie(en.Uprawnienia.SzablonyModul))
                {
                    bbWidSzablonyWiad.Visibility = BarItemVisibility.Never;
                    nbWidSzablonyWiad.Visible = false;
                }

                if (!glo.GetUprawnienie(en.Uprawnienia.OpcjeModul))
                {
                    bbUstOpcje.Visibility = BarItemVisibility.Never;
                    nbUstOpcje.Visible = false;
                }

                if (!glo.GetUprawnienie(en.Uprawnienia.ParPolaczModul))
                {
                    bbUstParPolacz.Visibility = BarItemVisibility.Never;
                    nbUstParPolacz.Visible = false;
                }

                if (!glo.GetUprawnienie(en.Uprawnienia.KonfigDrukWysyl))
                {
                    bbUstKonfigDok.Visibility = BarItemVisibility.Never;
                }

                CzasU.SetOkresMies(date1, date2, 0);

                // Goes through the FlTabl setter, which loads this view's remembered filters and
                // fills gridMain.
                FlTabl = eTabl.Zzzqa_Inv_StatusDok;

                System.Windows.Forms.Timer t3 = new System.Windows.Forms.Timer();
                // Random.Next excludes its upper bound, so the interval is 32767 to 65533 ms.
                t3.Interval = ran.Next(32767, 65534);
                t3.Tick += new EventHandler(t_Tick5);
                t3.Start();



                string com = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + t.us.UsId + " = 1";
                DataRow r = MsSqlU.ExeComToDataRow(com);
                // A DBNull value fails this test, so glo.SprOstatnie and the last-check box are
                // left untouched.
                if (r[t.us.UsSprOstatnie.ToString()] is DateTime)
                {
                    glo.SprOstatnie = (DateTime)r[t.us.UsSprOstatnie.ToString()];
                    txtOstatnieSprawdzanie.Visible = true;
                }

                // The start-up check runs only when checking is active and the check-at-start flag
                // is set; timerSprawdzanie starts in either case.
                checkAktywny.Checked = (bool)r[t.us.UsSprAktywny.ToString()];
                if (checkAktywny.Checked)
                {
                    if ((bool)r[t.us.UsSprPrzyUruch.ToString()]) SprawdzanieDokumentow();
                }

                timerSprawdzanie.Start();
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }



        #endregion

        #region // -- funkcje

        /// <summary>
        /// Switching the view first saves the outgoing view's layout and filter values, then loads
        /// the incoming view's remembered filters, help topic, icon and buttons and refills
        /// gridMain. Both saves must come before the assignment, since they use _flTabl. For
        /// example, going from StatusDok to Szablony writes StatusDok's layout and filters, then
        /// restores those of Szablony.
        /// </summary>
        public eTabl FlTabl
        {
            get
            {
                return _flTabl;
            }
            set
            {
                // do gridu
                flToGrid = false;

                // zazwyczaj start programu wtedy nie zapis  
                if (_flTabl != eTabl.NieWybrano) 
                {
                    tab.SaveGridLayout(_flTabl, mainView);
                }

                ZapiszPamietanie();

                _flTabl = value;

                // Remembered filter values for the new view; UstawFiltryGrid fills the editors
                // from this row.
                DataRow rowPam = tab.PamietanieToDataRow( _flTabl );


                lblGridMain.Text = en.Get( FlTabl );

                UstawPomoc();
                UstawFiltryGrid(rowPam);
                UstawPrzyciskiGrid();
                
                
                // For NieWybrano the grid loses its data source and all columns.
                if (_flTabl == eTabl.NieWybrano)
                {
                    gridMain.DataSource = null;
                    ((gridMain.MainView as GridView)).Columns.Clear();
                }
                this.gridMain.Select(); //focus na grida main żeby szybko mozna było cos zrobić (ctrl+c) bez klikniecia

                flToGrid = true;
                OdswierzWidok(false, true);   // Wypełnij grida       
            }
        }

        /// <summary>
        /// Writes the three lookups, four checked combos and both dates into the
        /// Zzzqa_Inv_Pamietanie row whose view id equals the current _flTabl's numeric value. If no
        /// such row exists, the UPDATE changes nothing.
        /// </summary>
        private void ZapiszPamietanie()
        {
            string com = "UPDATE " + eTabl.Zzzqa_Inv_Pamietanie + " SET "
                 + t.pa.PaLook1 + " = " + kU.s(lookGrid1.EditValue) + ", "
                 + t.pa.PaLook2 + " = " + kU.s(lookGrid2.EditValue) + ", "
                 + t.pa.PaLook3 + " = " + kU.s(lookGrid3.EditValue) + ", "
                 + t.pa.PaCheckedCombo1 + " = " + kU.s(checkCombo1.EditValue) + ", "
                 + t.pa.PaCheckedCombo2 + " = " + kU.s(checkCombo2.EditValue) + ", "
                 + t.pa.PaCheckedCombo3 + " = " + kU.s(checkCombo3.EditValue) + ", "
                 + t.pa.PaCheckedCombo4 + " = " + kU.s(checkCombo4.EditValue) + ", "
                 + t.pa.PaData1 + " = " + kU.d(date1.DateTime) + ", "
                 + t.pa.PaData2 + " = " + kU.d(date2.DateTime)
                 + " WHERE " + t.pa.PaIdWidoku + " = " + (int)_flTabl;

            MsSqlU.ExeCom(com);
        }

        /// <summary>
        /// Sets the F1 help keyword and header icon for the current view. Both document views share
        /// one topic; Uprawnienia and all unlisted views get an empty keyword, and only the
        /// unlisted views lose the icon.
        /// </summary>
        private void UstawPomoc()
        {
            switch (_flTabl)
            {
                case eTabl.Zzzqa_Inv_StatusDok:
                    helpProvider1.SetHelpKeyword(this, "ZarzadzanieDokumentami.htm");
                    imgGridMain.Image = Resources.dostarczone_dok_48;
                    break;

                case eTabl.Zest_Inv_DokFinansowe:
                    helpProvider1.SetHelpKeyword(this, "ZarzadzanieDokumentami.htm");
                    imgGridMain.Image = Resources.ewidencja_cz_ksiegowych_48;
                    break;

                case eTabl.Zzzqa_Inv_Szablony:
                    helpProvider1.SetHelpKeyword(this, "SzablonyWiadomosci.htm");
                    imgGridMain.Image = Resources.wiadomosci_SMS_szablon_48;
                    break;

                case eTabl.Zzzqa_Inv_Uprawnienia:
                    helpProvider1.SetHelpKeyword(this, "");
                    imgGridMain.Image = Resources.slownik_karty_info_48;
                    break;

                default:
                    helpProvider1.SetHelpKeyword(this, "");
                    imgGridMain.Image = null;
                    break;
            }
        }


        #endregion
    }
}
