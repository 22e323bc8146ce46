/*
 * Partial of the main form that drives what the main window shows for the selected table: which
 * action links and filter controls appear, how filters are laid out and filled from remembered
 * values, and how grid clicks open dialogs. It also holds the connect-to-server flow, the settings
 * dialogs, tray behaviour on minimize and close, status-bar updates, and one-shot timers that read
 * the settings row with UsId 1, compare a byte derived from its key column with a computed value,
 * and schedule a message dialog when they differ. Most methods branch on _flTabl, so they assume
 * it is set before they run.
 */
using DevExpress.XtraEditors;
using System;
using System.Data;
using System.Windows.Forms;
using map = Pelmeto.Utils.MatmaU;
using Pelmeto.Utils;

namespace Pelmeto
{
  public partial class FrmMain
  {
    /// <summary>
    /// Shows or hides the grid's action links and the second split panel from _flTabl alone; it
    /// reads no data, so it can be called again after every table switch.
    /// </summary>
    private void UstawPrzyciskiGrid()
    {
      // Only the two document tables use the second panel; every other table collapses the split
      // to Panel1.
      if (_flTabl == eTabl.Zzzqa_Inv_StatusDok || _flTabl == eTabl.Zest_Inv_DokFinansowe)
          splitContainerControl1.PanelVisibility = SplitPanelVisibility.Both;
      else
          splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel1;

      // Add, edit, delete and duplicate links are hidden when no table is chosen and for the
      // contractor, permissions and the two document tables; any other table shows all four.
      if (_flTabl == eTabl.NieWybrano || _flTabl == eTabl.kh__Kontrahent || _flTabl == eTabl.Zzzqa_Inv_Uprawnienia
        || _flTabl == eTabl.Zzzqa_Inv_StatusDok || _flTabl == eTabl.Zest_Inv_DokFinansowe)
      {
        llblDodaj.Visible = false;
        llblEdytuj.Visible = false;
        llblUsun.Visible = false;
        llblPowiel.Visible = false;
      }
      else
      {
        llblDodaj.Visible = true;
        llblEdytuj.Visible = true;
        llblPowiel.Visible = true;
        llblUsun.Visible = true;
      }

      // The delete-selected link is hidden for every table.
      llblUsunZaznacz.Visible = false;

      // The send, print, cancel-sending and SMS-update links for selected rows are offered only
      // for the two document tables.
      if (_flTabl == eTabl.Zzzqa_Inv_StatusDok || _flTabl == eTabl.Zest_Inv_DokFinansowe)
      {
        llblWyslijZaznacz.Visible = true;
        llblDrukujZaznaczone.Visible = true;
        llblAnulujWysylke.Visible = true;
        llblAktualizujSms.Visible = true;
      }
      else
      {
        llblWyslijZaznacz.Visible = false;
        llblDrukujZaznaczone.Visible = false;
        llblAnulujWysylke.Visible = false;
        llblAktualizujSms.Visible = false;
      }

      // Print and browse links are hidden for every table.
      llblDrukuj.Visible = false;
      llblPrzegladaj.Visible = false;
    }

    /// <summary>
    /// One-shot handler: stops its timer first so the dialog opens only once, then shows the text
    /// from the timer's Tag; any result other than OK ends the whole process.
    /// </summary>
    void t_Tick0(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
      t.Stop();

      FrmInfo frm = new FrmInfo(t.Tag.ToString());
      if (frm.ShowDialog() != DialogResult.OK)
        Environment.Exit(0);
    }


    /// <summary>
    /// Rebinds a lookup to a two-column table whose display column is always "typ", then selects
    /// the remembered value, falling back to the first row.
    /// </summary>
    private void UstawFiltrLookUp(LookUpEdit look,
      DataTable table, Object editValue, string valueMember, bool sort)
    {
      look.Properties.ShowHeader = false;
      // The old data source is cleared before the columns are reset and the new table bound.
      look.Properties.DataSource = null;
      look.Properties.Columns.Clear();
      look.Properties.DataSource = table;
      look.Properties.DisplayMember = "typ";

      // An empty valueMember makes the display text itself the stored value.
      if (valueMember.Length > 0)
        look.Properties.ValueMember = valueMember;
      else
        look.Properties.ValueMember = "typ";

      DevExpress.XtraEditors.Controls.LookUpColumnInfo col1
        = new DevExpress.XtraEditors.Controls.LookUpColumnInfo("typ", 0);
      if (sort)
        col1.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
      look.Properties.Columns.Add(col1);

      // With a value member the remembered value is converted through kU.ObjectToInt, so a stored
      // "3" selects the row whose value is 3; with no value member the raw object is used.
      if (valueMember.Length > 0)
        look.EditValue = kU.ObjectToInt(editValue.ToString());
      else
        look.EditValue = editValue;
      // If the remembered value matches no row, ItemIndex is negative and the first row is
      // selected instead; with an empty table this assignment has no row to select.
      if (look.ItemIndex < 0)
        look.ItemIndex = 0;
      look.Visible = true;
    }

    /// <summary>
    /// Hides every filter label and control first, then for the current table makes some visible,
    /// fills them and restores their values from rowPam, whose columns are named by the t.pa
    /// values; tables with no case keep all filters hidden.
    /// </summary>
    private void UstawFiltryGrid(DataRow rowPam)
    {
      lblComboGrid1.Visible = false;
      lookGrid1.Visible = false;
      lblComboGrid2.Visible = false;
      lookGrid2.Visible = false;
      lblComboGrid3.Visible = false;
      lookGrid3.Visible = false;
      lblDate1.Visible = false;
      date1.Visible = false;
      lblDate2.Visible = false;
      date2.Visible = false;
      lblCheckCombo1.Visible = false;
      checkCombo1.Visible = false;
      lblCheckCombo2.Visible = false;
      checkCombo2.Visible = false;
      lblCheckCombo3.Visible = false;
      checkCombo3.Visible = false;
      lblCheckCombo4.Visible = false;
      checkCombo4.Visible = false;

      switch (_flTabl)
      {
        case eTabl.Zzzqa_Inv_StatusDok:
        case eTabl.Zest_Inv_DokFinansowe:

          // A default yearly period is set first and replaced only where the remembered column
          // holds a DateTime, so DBNull keeps the default.
          CzasU.SetOkresRok(date1, date2, 0);
          if (rowPam[t.pa.PaData1.ToString()] is DateTime)
            date1.DateTime = (DateTime)rowPam[t.pa.PaData1.ToString()];
          if (rowPam[t.pa.PaData2.ToString()] is DateTime)
            date2.DateTime = (DateTime)rowPam[t.pa.PaData2.ToString()];

          lblCheckCombo3.Text = "Magazyn:";
          // Controls are chained left to right: each editor starts at its label's left plus width
          // plus twice the label's right margin, and the next label starts four of the previous
          // control's margins after it.
          lblCheckCombo3.Left = imgGridMain.Left;
          // The warehouse filter appears only for the status table; for the financial table it
          // stays hidden.
          lblCheckCombo3.Visible = (FlTabl == eTabl.Zzzqa_Inv_StatusDok);

          checkCombo3.Left = lblCheckCombo3.Left + lblCheckCombo3.Width + 2 * lblCheckCombo3.Margin.Right;
          checkCombo3.Width = 140;
          gtU.c.MagazynyToCheckCombo(checkCombo3, rowPam[t.pa.PaCheckedCombo3.ToString()]);
          checkCombo3.Visible = (FlTabl == eTabl.Zzzqa_Inv_StatusDok);

          lblCheckCombo4.Text = "Rodzaj dokumentu:";
          // When the warehouse filter is hidden, the document-kind label moves to the row's left
          // edge instead of following the hidden combo.
          lblCheckCombo4.Left = (FlTabl == eTabl.Zzzqa_Inv_StatusDok) ?
            checkCombo3.Left + checkCombo3.Width + 4 * checkCombo3.Margin.Right : imgGridMain.Left;
          lblCheckCombo4.Visible = true;

          checkCombo4.Left = lblCheckCombo4.Left + lblCheckCombo4.Width + 2 * lblCheckCombo4.Margin.Right;
          checkCombo4.Width = 170;
          // The boolean tells the helper whether the financial table is shown; "(wszystkie)" is
          // the caption passed with the remembered selection.
          tab.RodzajeDokToCheckCombo(checkCombo4, (FlTabl == eTabl.Zest_Inv_DokFinansowe), "(wszystkie)", rowPam[t.pa.PaCheckedCombo4.ToString()]);

          lblComboGrid2.Text = "Ostatni status:";
          lblComboGrid2.Left = checkCombo4.Left + checkCombo4.Width + 4 * checkCombo4.Margin.Right;
          lblComboGrid2.Visible = true;

          lookGrid2.Left = lblComboGrid2.Left + lblComboGrid2.Width + 2 * lblComboGrid2.Margin.Right;
          lookGrid2.Width = 170;
          // The lookup rows are built from every value of eStatusDok: display text from en.Get and
          // the enum's integer as the value column, which UstawFiltrLookUp then binds as the value
          // member.
          DataTable dt2 = new DataTable();
          dt2.Columns.Add("typ", typeof(string));
          dt2.Columns.Add("value", typeof(int));

          foreach (eStatusDok v in Enum.GetValues(typeof(eStatusDok)))
            dt2.Rows.Add(en.Get(v), (int)v);

          UstawFiltrLookUp(lookGrid2, dt2, rowPam[t.pa.PaLook2.ToString()], "value", true);

          lblComboGrid3.Text = "Powiazane z KFS:";
          lblComboGrid3.Left = lookGrid2.Left + lookGrid2.Width + 4 * lookGrid2.Margin.Right;
          // The third lookup and its label are shown only for the status table, though the lookup
          // is filled for both.
          lblComboGrid3.Visible = (_flTabl == eTabl.Zzzqa_Inv_StatusDok);

          lookGrid3.Left = lblComboGrid3.Left + lblComboGrid3.Width + 2 * lblComboGrid3.Margin.Right;
          lookGrid3.Width = 90;
          dt2 = new DataTable();
          dt2.Columns.Add("typ", typeof(string));
          dt2.Columns.Add("value", typeof(int));

          foreach (enu.TakNieWszystkie v in Enum.GetValues(typeof(enu.TakNieWszystkie)))
            dt2.Rows.Add(enu.Get(v), (int)v);

          UstawFiltrLookUp(lookGrid3, dt2, rowPam[t.pa.PaLook3.ToString()], "value", true);
          lookGrid3.Visible = (_flTabl == eTabl.Zzzqa_Inv_StatusDok);

          // The date range starts again at imgGridMain.Left and is then chained like the other
          // filters.
          lblDate1.Text = "Data powstania od:";
          lblDate1.Left = imgGridMain.Left;
          lblDate1.Visible = true;
          date1.Left = lblDate1.Left + lblDate1.Width + 2 * lblDate1.Margin.Right;
          date1.Visible = true;
          lblDate2.Text = "do:";
          lblDate2.Left = date1.Left + date1.Width + 4 * date1.Margin.Right;
          lblDate2.Visible = true;
          date2.Left = lblDate2.Left + lblDate2.Width + 2 * lblDate2.Margin.Right;
          date2.Visible = true;

          lblCheckCombo1.Text = "Grupy Kontrahenta:";
          lblCheckCombo1.Left = date2.Left + date2.Width + 4 * date2.Margin.Right;
          lblCheckCombo1.Visible = true;

          checkCombo1.Left = lblCheckCombo1.Left + lblCheckCombo1.Width + 2 * lblCheckCombo1.Margin.Right;
          checkCombo1.Width = 200;
          gtU.c.GrupyKhToCheckCombo(checkCombo1, rowPam[t.pa.PaCheckedCombo1.ToString()]);

          lblCheckCombo2.Text = "Cechy Kontrahenta:";
          lblCheckCombo2.Left = checkCombo1.Left + checkCombo1.Width + 4 * checkCombo1.Margin.Right;
          lblCheckCombo2.Visible = true;

          checkCombo2.Left = lblCheckCombo2.Left + lblCheckCombo2.Width + 2 * lblCheckCombo2.Margin.Right;
          checkCombo2.Width = 200;
          gtU.c.CechyKhToCheckCombo(checkCombo2, rowPam[t.pa.PaCheckedCombo2.ToString()]);

          break;

        // The templates table gets two lookups, message type and template type, each filled from
        // all values of its enum and restored from its remembered column.
        case eTabl.Zzzqa_Inv_Szablony:
          lblComboGrid1.Text = "Typ wiadomości:";
          lblComboGrid1.Left = imgGridMain.Left;
          lblComboGrid1.Visible = true;
          lookGrid1.Left = lblComboGrid1.Left + lblComboGrid1.Width + 2 * lblComboGrid1.Margin.Right;
          lookGrid1.Width = 90;
          DataTable dt1 = new DataTable();
          dt1.Columns.Add("typ", typeof(string));
          dt1.Columns.Add("value", typeof(int));

          foreach (en.TypWiad v in Enum.GetValues(typeof(en.TypWiad)))
            dt1.Rows.Add(en.Get(v), (int)v);

          UstawFiltrLookUp(lookGrid1, dt1, rowPam[t.pa.PaLook1.ToString()], "value", true);

          lblComboGrid2.Text = "Typ szablonu:";
          lblComboGrid2.Left = lookGrid1.Left + lookGrid1.Width + 4 * lookGrid1.Margin.Right;
          lblComboGrid2.Visible = true;
          lookGrid2.Left = lblComboGrid2.Left + lblComboGrid2.Width + 2 * lblComboGrid2.Margin.Right;
          lookGrid2.Width = 150;
          dt1 = new DataTable();
          dt1.Columns.Add("typ", typeof(string));
          dt1.Columns.Add("value", typeof(int));

          foreach (en.TypSzabl v in Enum.GetValues(typeof(en.TypSzabl)))
            dt1.Rows.Add(en.Get(v), (int)v);

          UstawFiltrLookUp(lookGrid2, dt1, rowPam[t.pa.PaLook2.ToString()], "value", true);
          break;
      }
    }

    private void UstawNazwyGrid()
    {
      // The grid caption is the display text that en.Get returns for the current table value.
      lblGridMain.Text = en.Get(FlTabl);
    }

    /// <summary>
    /// Every click first handles the permissions column; a double click then opens the edit action
    /// for a data row.
    /// </summary>
    private void mainView_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
    {
      try
      {
        switch (_flTabl)
        {
          case eTabl.Zzzqa_Inv_Uprawnienia:
            // A click in the permissions column opens FrmUprawnienia for that row's Id; the cast
            // requires the Id cell to hold an int, otherwise the error is shown by the catch
            // below.
            if (e.Column.FieldName == "colUprawn")
            {
              FrmUprawnienia frm = new FrmUprawnienia(
                (int)(sender as DevExpress.XtraGrid.Views.Grid.GridView).GetRowCellValue(e.RowHandle, "Id"));
              frm.ShowDialog();
            }
            break;
        }
      }
      catch (Exception ex)
      {
        MsgU.ErrorStandart(ex.Message);
      }

      // The double-click check runs after the permissions block, so a double click in that column
      // can reach the edit step after the dialog closes.
      if (e.Clicks == 2)
      {
        try
        {
          // Negative row handles are skipped so only data rows are edited, and clicks in the check
          // column only toggle it without opening the editor.
          if (e.RowHandle > -1)
          {
            if (e.Column.FieldName != "colCheck")
              llblEdytuj_OpenLink(sender, new DevExpress.XtraEditors.Controls.OpenLinkEventArgs(string.Empty));
          }
        }
        catch (Exception ex)
        {
          MsgU.ErrorStandart(ex.Message);
        }
      }
    }

    /// <summary>
    /// One-shot check: stops its timer, reads the settings row with UsId 1 and, when the key column
    /// holds exactly 32 characters, compares one byte taken from the key with a byte computed from
    /// the other columns; any other key length skips the comparison.
    /// </summary>
    private void t_Tick(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
      t.Stop();

      string com = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE UsId = 1";
      DataRow row = MsSqlU.ExeComToDataRow(com);
      string klucz = row["UsLicKlucz"].ToString();
      if (klucz.Length == 32)
      {
        string dekodE = SzyfrHaslaU.OdKoduj("mxdmkjgxvfsbkfalcbmsxalkksmlzkxgkljvmdhkzhvzmmdg");
        byte chk = 0;
        // Every field is trimmed before concatenation and a fixed suffix is appended, so
        // surrounding spaces in a column do not change the computed value.
        string tresc = row["UsLicNrDomu"].ToString().Trim() + row["UsLicEmail"].ToString().Trim()
          + row["UsLicKodPt"].ToString().Trim() + row["UsLicMiejsc"].ToString().Trim() + row["UsLicNazwa"].ToString().Trim()
          + row["UsLicNip"].ToString().Trim() + row["UsLicPoczta"].ToString().Trim() + row["UsLicTel"].ToString().Trim()
          + row["UsLicUlica"].ToString().Trim() + row["UsLicNrLokalu"].ToString().Trim() + ":]";
        if (klucz.Length == 32)
        {
          // Each byte is built from two key characters: the first one's position in the decoded
          // alphabet times 16 plus the second one's position, so positions 3 and 10 give 3*16+10 =
          // 58; a character missing from the alphabet gives -1 and the byte cast wraps the result.
          chk = (byte)(dekodE.IndexOf(klucz.Substring(30, 1)) * 16 + dekodE.IndexOf(klucz.Substring(31, 1)));
          byte skladnik1 = (byte)(dekodE.IndexOf(klucz.Substring(20, 1)) * 16 + dekodE.IndexOf(klucz.Substring(21, 1)));
          byte skladnik2 = (byte)(dekodE.IndexOf(klucz.Substring(10, 1)) * 16 + dekodE.IndexOf(klucz.Substring(11, 1)));

          // Index 2 of the array returned by podpisz is compared with the byte from key characters
          // 30 and 31; on a mismatch a new timer shows a message through te_Tick after 5000 ms.
          if (map.podpisz(tresc + skladnik1.ToString() + skladnik2.ToString())[2] != chk)
          {
            System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer();
            t1.Interval = 5000;
            t1.Tick += new EventHandler(te_Tick);
            t1.Tag = (SzyfrHaslaU.OdKoduj("chjlhzakgxzsbladagjmzhhsbndnxzxlvzmkvdnngvlhzbdaxhlbnajkfnckganmcafadjhnsjjlsjhcasshjggcbvbsslsjfhjzbkdkcfznxabm")
      + Environment.NewLine + SzyfrHaslaU.OdKoduj("gvzjavfbbhshhxgmskdbscnfzmzgshffnbxgvnnshmslmvnmhkamfhnnzflkkszaknfbbfvvxajxbgam"));
            t1.Start();
          }
        }
      }
    }

    private void UstawienieRegulSprawdzania()
    {
      try
      {
        VrDirExists vr1 = new VrDirExists();
        VrNiePuste vr2 = new VrNiePuste();
      }
      catch (Exception ex)
      {
        MsgU.ErrorStandart(ex.Message);
      }
    }
    /// <summary>
    /// Refreshes the "today" caption in dd-MM-yyyy form and logs each tick.
    /// </summary>
    private void data_Tick(object sender, EventArgs e)
    {
      blblDzis.Caption = "Dziś: " + DateTime.Today.ToString("dd-MM-yyyy");
      Logi.InfoAw("Timer tick");
    }

    /// <summary>
    /// While the tray icon is visible, closing the window any way other than Application.Exit only
    /// hides it and cancels the close; exit calls pass through and the form really closes.
    /// </summary>
    private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
    {
      Logi.InfoAw("FrmMain_FormClosing");
      if (notifyIcon1.Visible)
      {
        if (e.CloseReason != CloseReason.ApplicationExitCall)
        {
          Logi.InfoAw("Użytkownik wcisnął krzyżyk");
          Logi.InfoAw("FrmMain_FormClosing - hide form start");
          this.Hide();
          Logi.InfoAw("FrmMain_FormClosing - hide form end");
          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// The remembered filters are saved first, then the sessions closed by SferaU.ZakonczWszystkie
    /// and the grid layout of the current table stored; an exception at any step skips the
    /// remaining steps and is only shown.
    /// </summary>
    private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
    {
      try
      {
        ZapiszPamietanie();
        SferaU.ZakonczWszystkie();
        tab.SaveGridLayout(FlTabl, mainView);
        Logi.InfoAw("Zamknięto program");
      }
      catch (Exception ex)
      {
        MsgU.ErrorStandart(ex.Message);
      }
    }
    /// <summary>
    /// Minimizing while the tray icon is visible hides the form, so it leaves the taskbar; without
    /// the icon the window just minimizes.
    /// </summary>
    private void FrmMain_Resize(object sender, EventArgs e)
    {
      Logi.InfoAw("FrmMain_Resize start");
      if (notifyIcon1.Visible)
      {
        Logi.InfoAw("FrmMain_Resize - in notify icon visible true");
        if (this.WindowState == FormWindowState.Minimized)
        {
          Logi.InfoAw("FrmMain_Resize - hide form start");
          this.Hide();
          Logi.InfoAw("FrmMain_Resize - hide form end");
        }
        else
        {
          Logi.InfoAw("FrmMain_Resize - int WindowState not minimized");
        }
      }
      else
        Logi.InfoAw("FrmMain_Resize - in notify icon visible false");
      Logi.InfoAw("FrmMain_Resize end");
    }

    /// <summary>
    /// One-shot check on the same settings row: the number column is passed through
    /// SzyfrHaslaU.OdKoduj and must print as exactly six hex digits starting with "209", that is
    /// 0x209000 to 0x209FFF (2134016 to 2138111).
    /// </summary>
    private void t_Tick5(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
      t.Stop();

      try
      {
        string com = "SELECT * FROM Zzzqa_Inv_Ustawienia WHERE UsId = 1";
        DataRow row = MsSqlU.ExeComToDataRow(com);
        string klucz = row["UsLicKlucz"].ToString();
        if (klucz.Length > 0)
        {
          string dekodE = SzyfrHaslaU.OdKoduj("mxdmkjgxvfsbkfalcbmsxalkksmlzkxgkljvmdhkzhvzmmdg");
          int nr = int.Parse(SzyfrHaslaU.OdKoduj(row["UsLicNr"].ToString()));
          // A number outside that range schedules t_Tick0 with a message; the interval 65536 / 10
          // is integer division, so the dialog appears after 6553 ms.
          if (nr.ToString("X").Substring(0, 3) == "209" && nr.ToString("X").Length == 6)
          {
            string tresc = "Pelmeto.pl" + nr + "ctaniclavk" + (byte)(dekodE.IndexOf(klucz.Substring(20, 1)) * 16 + dekodE.IndexOf(klucz.Substring(21, 1)));
            byte chk = (byte)(dekodE.IndexOf(klucz.Substring(6, 1)) * 16 + dekodE.IndexOf(klucz.Substring(7, 1)));
            // Here the byte from key characters 20 and 21 goes into the text, and index 1 of the
            // podpisz result is compared with the byte from characters 6 and 7; a mismatch throws
            // into the catch.
            if (map.podpisz(tresc)[1] != chk)
              throw new Exception();
          }
          else
          {
            System.Windows.Forms.Timer t4 = new System.Windows.Forms.Timer();
            t4.Tag = (SzyfrHaslaU.OdKoduj("clcbadjdvaskdljngchaznkzncznjjhfxxfhhdahcbzdjdxhlkklzcxhbavzkxxh")
            + Environment.NewLine + SzyfrHaslaU.OdKoduj("gvzjavfbbhshhxgmskdbscnfzmzgshffnbxgvnnshmslmvnmhkamfhnnzflkkszaknfbbfvvxajxbgam"));
            t4.Tick += new EventHandler(t_Tick0);
            t4.Interval = 65536 / 10;
            t4.Start();
          }
        }
      }
      catch
      {
        System.Windows.Forms.Timer t4 = new System.Windows.Forms.Timer();
        t4.Tag = (SzyfrHaslaU.OdKoduj("cffknzkvxacbhgbnnnlhxsxcbzbaclbagjkcdhnahnbmdsglshzahfhvmcsaxjdalsjlnjbjfnlhdddskglnzgchhcbgnakckvgbafbmzjxfbxhn")
        + Environment.NewLine + SzyfrHaslaU.OdKoduj("gvzjavfbbhshhxgmskdbscnfzmzgshffnbxgvnnshmslmvnmhkamfhnnzflkkszaknfbbfvvxajxbgam"));
        t4.Tick += new EventHandler(t_Tick0);
        t4.Interval = 65536 / 10;
        t4.Start();
      }
    }

    /// <summary>
    /// Mirrors the connection state in the status bar and log: Open shows the database and server
    /// names, every other state shows the disconnected text.
    /// </summary>
    private void Connect_StateChange(object sender, StateChangeEventArgs e)
    {
      try
      {
        if (e.CurrentState == System.Data.ConnectionState.Open)
        {
          blblStatus1.Caption = "Połączony z bazą '" + MsSqlU.Connection.Database + "' na serwerze '" + MsSqlU.GetServerName() + "'";
          Logi.InfoAw(blblStatus1.Caption);
        }
        else
        {
          blblStatus1.Caption = "Rozłączony";
          Logi.InfoAw("Rozłączono z serwerem");
        }
      }
      catch (Exception ex)
      {
        MsgU.ErrorStandart(ex.Message);
      }
    }

    /// <summary>
    /// Repeats the check done in t_Tick and schedules the same te_Tick message on a mismatch, so it
    /// can be attached to a different timer.
    /// </summary>
    private void t_Tick4(object sender, EventArgs e)
    {
      System.Windows.Forms.Timer t = (System.Windows.Forms.Timer)sender;
      t.Stop();

      string com = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE UsId = 1";
      DataRow row = MsSqlU.ExeComToDataRow(com);
      string klucz = row["UsLicKlucz"].ToString();
      if (klucz.Length == 32)
      {
        string dekodE = SzyfrHaslaU.OdKoduj("mxdmkjgxvfsbkfalcbmsxalkksmlzkxgkljvmdhkzhvzmmdg");
        byte chk = 0;
        string tresc = row["UsLicNrDomu"].ToString().Trim() + row["UsLicEmail"].ToString().Trim()
          + row["UsLicKodPt"].ToString().Trim() + row["UsLicMiejsc"].ToString().Trim() + row["UsLicNazwa"].ToString().Trim()
          + row["UsLicNip"].ToString().Trim() + row["UsLicPoczta"].ToString().Trim() + row["UsLicTel"].ToString().Trim()
          + row["UsLicUlica"].ToString().Trim() + row["UsLicNrLokalu"].ToString().Trim() + ":]";
        if (klucz.Length == 32)
        {
          chk = (byte)(dekodE.IndexOf(klucz.Substring(30, 1)) * 16 + dekodE.IndexOf(klucz.Substring(31, 1)));
          byte skladnik1 = (byte)(dekodE.IndexOf(klucz.Substring(20, 1)) * 16 + dekodE.IndexOf(klucz.Substring(21, 1)));
          byte skladnik2 = (byte)(dekodE.IndexOf(klucz.Substring(10, 1)) * 16 + dekodE.IndexOf(klucz.Substring(11, 1)));
          
          if (map.podpisz(tresc + skladnik1.ToString() + skladnik2.ToString())[2] != chk)
          {
            System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer();
            t1.Interval = 5000;
            t1.Tick += new EventHandler(te_Tick);
            t1.Tag = (SzyfrHaslaU.OdKoduj("chjlhzakgxzsbladagjmzhhsbndnxzxlvzmkvdnngvlhzbdaxhlbnajkfnckganmcafadjhnsjjlsjhcasshjggcbvbsslsjfhjzbkdkcfznxabm")
      + Environment.NewLine + SzyfrHaslaU.OdKoduj("gvzjavfbbhshhxgmskdbscnfzmzgshffnbxgvnnshmslmvnmhkamfhnnzflkkszaknfbbfvvxajxbgam"));
            t1.Start();
          }
        }
      }
    }

    /// <summary>
    /// Returns true when the main window may continue; koniec records that the connection dialog
    /// was cancelled.
    /// </summary>
    private bool connectToServer(bool restart)
    {
      bool koniec = false;
      // A forced restart or an empty server name always opens the connection dialog; otherwise a
      // direct connection is tried first and the dialog is shown only if MsSqlU.Start fails.
      if (restart || SaverConfigU.config.msServer.Length == 0)
      {
          FrmStart frs = new FrmStart(GloU.NazwaWersjaProg(), SaverConfigU.config);
          if (frs.ShowDialog() != DialogResult.OK)
            koniec = true;
      }
      else
      {
        if (!MsSqlU.Start(SaverConfigU.config))
          {
            FrmStart frs = new FrmStart(GloU.NazwaWersjaProg(), SaverConfigU.config);
            if (frs.ShowDialog() != DialogResult.OK)
              koniec = true;
          }
      }

      // The result depends on the real connection state, not on the dialog: cancelling while a
      // connection is already open still returns true, but skips table creation and the version
      // check.
      if (MsSqlU.ConnectState == System.Data.ConnectionState.Open)
      {
        // The configuration is written to file only once a connection is open and the save flag is
        // set.
        if (SaverConfigU.saveFileConfig)
          SaverConfigU.SaveToFile(SaverConfigU.config);

        if (!koniec)
        {
          tab.UtworzTabele();

          // A failed version check ends the process; the return after Environment.Exit is not
          // reached in practice.
          if (tab.SprawdzWersje())
            return true;
          else
          {
            Environment.Exit(0);
            return false;
          }
        }
        else
          return true;
      }
      else
        return false;
    }

    private void bbUstParPolacz_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      ustParPolacz_ItemClick();
    }

    /// <summary>
    /// Opens the connection dialog with the third argument false; the configuration is saved and
    /// the application restarted only when the dialog returns OK and asks for a restart.
    /// </summary>
    private void ustParPolacz_ItemClick()
    {
      try
      {
        FrmStart frs = new FrmStart(GloU.NazwaWersjaProg(), SaverConfigU.config, false);
        if (frs.ShowDialog() == DialogResult.OK)
        {
          if (frs.Restart)
          {
            SaverConfigU.SaveToFile(SaverConfigU.config);
            Application.Restart();
          }
        }
      }
      catch (Exception ex)
      {
        MsgU.ErrorStandart(ex.Message);
      }
    }
    private void bbUstOpcje_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      ustOpcje_ItemClick();
    }
    /// <summary>
    /// Switches the main view to the permissions table through the FlTabl property rather than the
    /// _flTabl field.
    /// </summary>
    private void bbUstPersonel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      FlTabl = eTabl.Zzzqa_Inv_Uprawnienia;
    }
  }
}
