using System;
using System.Data;
using System.Windows.Forms;
using Pelmeto.Utils;
using static Pelmeto.Utils.gtU;
using SettingsColumns = Pelmeto.t.us;
using StatusDokColumns = Pelmeto.t.sd;
using SettingsDokColumns = Pelmeto.t.ud;
using AddressColumns = Pelmeto.t.adr;
using Globals = Pelmeto.glo;

namespace Pelmeto
{
    public partial class FrmMain : FrmStandart
    {
        void SprawdzanieDokumentow()
        {
            try
            {
                Logi.InfoAw("Początek sprawdzania");

                // Set before anything else. The tick only starts a check while SprNastepne is
                // later than SprOstatnie, so no new check can start until a new SprNastepne is
                // computed near the end of the try block, or in its catch.
                Globals.SprOstatnie = DateTime.Now;
                checkAktywny.Enabled = false;
                txtNastepneSprawdzanie.Visible = false;

                // Cleared so that only this run's value decides the delay below. If it were left
                // set, a past RPC failure would keep forcing the 2.5 minute wait.
                Globals.bladSerwerRpcNiedostepny = false;

                txtStatus.Text = "Sprawdzanie zmian dokumentów";

                string cmd = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia + " WHERE " + SettingsColumns.UsId + " = 1";
                DataRow drUs = MsSqlU.ExeComToDataRow(cmd);
                // The cast throws if the setting is NULL. The catch below then ends the whole
                // check and computes the next time.
                int sprKhCechy = (int)drUs[SettingsColumns.UsSprKhCecha.ToString()];

                // Two branches joined by UNION ALL. Type 1 reads dok__Dokument and type 2 reads
                // nz__Finanse. Both take only statuses 2 or 6, and both must keep the same column
                // count and order. The original amount is the remaining amount divided by the
                // exchange rate, so 410 / 4.10 gives 100. An empty acronym or note becomes a
                // single space. 'Id cechy' is 0 when the customer lacks feature sprKhCechy.
                cmd = "SELECT " +
                StatusDokColumns.SdIdDok + " AS Id, " + StatusDokColumns.SdIdDok + ", " + StatusDokColumns.SdTypDok + ", " + StatusDokColumns.SdId + " AS 'Status id', " + StatusDokColumns.SdStatus + " AS 'Ostatni status', " + StatusDokColumns.SdDataStatusu + ", " +
                DocumentField._dokData + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + DocumentField._dokTerminPlatnosci + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + DocumentField._dokNrPelny + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " +
                AddressColumns.adr_NazwaPelna + " AS 'Kontrahent', " + DocumentField._dokKwotaPozostaloNaDokumencie + " / " + DocumentField._dokKursWaluty + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " +
                DocumentField._dokKwotaPozostalaDoZaplaty + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " +
                DocumentField._dokSymbolWaluty + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', " +
				"CASE WHEN LEN(" + DocumentField._dokAkronim + ") < 1 THEN ' ' ELSE " + DocumentField._dokAkronim + " END " + " AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', " +
				"CASE WHEN LEN(" + DocumentField._dokUwagi + ") < 1 THEN ' ' ELSE " + DocumentField._dokUwagi + " END " + " AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', " +
                CustomerField._khNazwaPelna + ", " + DocumentField._dokOdbiorcaId + ", " + DocumentField._dokRodzaj + ", " + DocumentField._dokPodtyp + ", " + SettingsDokColumns.UdWysylaj + ", " + SettingsDokColumns.UdIdSzabl + ", " + SettingsDokColumns.UdWzorzecId + ", " + SettingsDokColumns.UdWzorzecTyp + ", " + SettingsDokColumns.UdDokNazwa + ", " + SettingsDokColumns.UdRodzajTransakcjiVAT + ", " + SettingsDokColumns.UdRodzajOperacjiVAT + ", " +
                "ISNULL((SELECT TOP 1 " + FeatureField._cchIdCechy + " FROM " + TableName.kh_CechaKh + " WHERE " + FeatureField._cchIdObiektu + " = " + DocumentField._dokOdbiorcaId + " AND " + FeatureField._cchIdCechy + " = " + sprKhCechy.ToString() + "), 0)" + " AS 'Id cechy' " +
				"FROM " + eTabl.Zzzqa_Inv_StatusDok + " INNER JOIN " + TableName.dok__Dokument + " ON " + DocumentField._dokId + " = " + StatusDokColumns.SdIdDok + " RIGHT OUTER JOIN " + TableName.adr__Ewid + " ON " + AddressColumns.adr_IdObiektu + " = " + DocumentField._dokOdbiorcaId + " AND " + AddressColumns.adr_IdObiektu + " = " + DocumentField._dokOdbiorcaId + " AND " + AddressColumns.adr_TypAdresu + " = 1 INNER JOIN " + TableName.kh__Kontrahent + " ON " + CustomerField._khId + " = " + DocumentField._dokOdbiorcaId + " INNER JOIN " + eTabl.Zzzqa_Inv_UstawieniaDok + " ON " + SettingsDokColumns.UdDokTyp + " = " + DocumentField._dokRodzaj + " AND " + SettingsDokColumns.UdDokPodTyp + " = " + DocumentField._dokPodtyp + " AND " + SettingsDokColumns.UdRodzajTransakcjiVAT + " = " + DocumentField._dokRodzajTransakcjiVAT +
                " WHERE " + StatusDokColumns.SdTypDok + " = " + 1 + " AND (" + StatusDokColumns.SdStatus + " = " + 2 + " OR " + StatusDokColumns.SdStatus + " = " + 6 + ")" + Environment.NewLine +
                " UNION ALL " +
                "SELECT " + StatusDokColumns.SdIdDok + " AS Id, " + StatusDokColumns.SdIdDok + ", " + StatusDokColumns.SdTypDok + ", " + StatusDokColumns.SdId + " AS 'Status id', " + StatusDokColumns.SdStatus + " AS 'Ostatni status', " + StatusDokColumns.SdDataStatusu + ", " +
                NonFiscalDocumentField._nzfDataWplywu + " AS '" + Znaczniki.GetZnacz(eFaktury.Data) + "', " + NonFiscalDocumentField._nzfDataWplywu + " AS '" + Znaczniki.GetZnacz(eFaktury.Termin) + "', " + NonFiscalDocumentField._nzfNumerPelny + " AS '" + Znaczniki.GetZnacz(eFaktury.Nr) + "', " +
                AddressColumns.adr_NazwaPelna + " AS 'Kontrahent', " + NonFiscalDocumentField._nzfWartosc + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaPierwotna) + "', " + NonFiscalDocumentField._nzfWartosc + " AS '" + Znaczniki.GetZnacz(eFaktury.KwotaDoZaplaty) + "', " +
                NonFiscalDocumentField._nzfSymbolWaluty + " AS '" + Znaczniki.GetZnacz(eFaktury.Waluta) + "', "+
				"'' AS '" + Znaczniki.GetZnacz(eFaktury.Podtytul) + "', " + 
				"'' AS '" + Znaczniki.GetZnacz(eFaktury.Uwagi) + "', " +
                CustomerField._khNazwaPelna + ", " + NonFiscalDocumentField._nzfKontrahentId + " AS " + DocumentField._dokOdbiorcaId + ", " + NonFiscalDocumentField._nzfZrodloTyp + " AS " + DocumentField._dokRodzaj + ", 0 AS " + DocumentField._dokPodtyp + ", " + SettingsDokColumns.UdWysylaj + ", " + SettingsDokColumns.UdIdSzabl + ", " + SettingsDokColumns.UdWzorzecId + ", " + SettingsDokColumns.UdWzorzecTyp + ", " + SettingsDokColumns.UdDokNazwa + ", " + SettingsDokColumns.UdRodzajTransakcjiVAT + ", " + SettingsDokColumns.UdRodzajOperacjiVAT + ", " +
                "ISNULL((SELECT TOP 1 " + FeatureField._cchIdCechy + " FROM " + TableName.kh_CechaKh + " WHERE " + FeatureField._cchIdObiektu + " = " + NonFiscalDocumentField._nzfKontrahentId + " AND " + FeatureField._cchIdCechy + " = " + sprKhCechy.ToString() + "), 0)" + " AS 'Id cechy' " +
				"FROM " + eTabl.Zzzqa_Inv_StatusDok + " INNER JOIN " + TableName.nz__Finanse + " ON " + NonFiscalDocumentField._nzfID + " = " + StatusDokColumns.SdIdDok + " INNER JOIN " + TableName.adr__Ewid + " ON " + AddressColumns.adr_IdObiektu + " = " + NonFiscalDocumentField._nzfKontrahentId + " AND " + AddressColumns.adr_TypAdresu + " = 1 INNER JOIN " + TableName.kh__Kontrahent + " ON " + CustomerField._khId + " = " + NonFiscalDocumentField._nzfKontrahentId + " INNER JOIN " + eTabl.Zzzqa_Inv_UstawieniaDok + " ON " + SettingsDokColumns.UdDokTyp + " = " + NonFiscalDocumentField._nzfZrodloTyp + " AND " + SettingsDokColumns.UdDokPodTyp + " = 0 AND " + SettingsDokColumns.UdRodzajTransakcjiVAT + " = 0" +
                " WHERE " + StatusDokColumns.SdTypDok + " = " + 2 + " AND (" + StatusDokColumns.SdStatus + " = " + 2 + " OR " + StatusDokColumns.SdStatus + " = " + 6 + ")";

                DataTable dt = MsSqlU.ExeComToDataTable(cmd);

                // When no rows are found, nothing is sent, but the next check is still scheduled.
                if (dt.Rows.Count>0)
                {
                    Logi.InfoAw("Początek przetwarzania zmodyfikowanych dokumentów, ilość: " + dt.Rows.Count);

                    // Without a Sfera connection the rows are only logged as skipped. The next
                    // check is still scheduled.
                    if (Sfera.Subiekt!=null)
                    {
                        Logi.InfoAw("Połączono z Sferą");

                        FrmPasekPostepu frm = new FrmPasekPostepu("Automatyczne wysyłanie dokumentów");

                        //wyślij dokumenty
                        frm.Worker.ListaObiektow.Add(dt.Select());
                        frm.Worker.ListaObiektow.Add(true);

                        frm.Worker.DoWork += Sfera.WyslijDokumenty;
                        frm.Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

                        // Stays stopped while the modal dialog pumps messages. The tick restarts
                        // it only after this method returns.
                        timerSprwadzanie.Stop();
                        txtNastepneSprawdzanie.Visible = false;
                        txtStatus.Text = "Wysyłanie dokumentów";

                        frm.ShowDialog();
                        frm.Dispose();

                        Logi.InfoAw("Koniec przetwarzania zmodyfikowanych dokumentów");
                    }
                    else Logi.InfoAw("Brak połączenia z Sferą");
                }
                else Logi.InfoAw("Brak zmodyfikowanych dokumentów");

                // Wylicz następne sprawdzanie
                if (Globals.bladSerwerRpcNiedostepny)
                {
                    // Jak nie ma połączenia to nie sprawdzaj przez 2,5 minuty, aby zdążył się uruchomić serwer RPC
                    DateTime dm = DateTime.Now;
                    // The seconds are dropped after adding 2:30, so the real wait is between 2:00
                    // and 2:30. For example, 10:15:40 plus 2:30 gives 10:18:10, which truncates to
                    // 10:18:00, a wait of 2:20.
                    dm = dm.AddMinutes(2);
                    dm = dm.AddSeconds(30);
                    Globals.SprNastepne = new DateTime(dm.Year, dm.Month, dm.Day, dm.Hour, dm.Minute, 0);
                }
                else WyliczNastepneSprawdzanie();

                txtStatus.Text = "Oczekiwanie";

                Logi.InfoAw("Koniec sprawdzania");
            }
            catch (Exception ex)
            {
                MsgU.ErrorSfera(ex);
                Logi.ErrorAw("Przy sprawdzaniu dokumentów: " + ex.Message);
                WyliczNastepneSprawdzanie();
            }

            // Runs even if the check failed. It re-enables the controls, ends all Sfera sessions
            // and updates SMS statuses.
            try
            {
                checkAktywny.Enabled = txtNastepneSprawdzanie.Visible = true;
                Pelmeto.Utils.SferaU.ZakonczWszystkie();
                Wiadomosci.AktualizujStatusSms();

                // The view is refreshed only when the status table is the one shown.
                if (FlTabl == eTabl.Zzzqa_Inv_StatusDok) OdswierzWidok(true,true);
            }
            catch (Exception ex)
            {
                MsgU.ErrorSfera(ex);
                Logi.ErrorAw("Po sprawdzaniu dokumentów: " + ex.Message);
            }

            GC.Collect();
        }

        private void timerSprwadzanie_Tick(object sender, EventArgs e)
        {
            // Stopped on entry so a long check cannot overlap a later tick. Exceptions are caught,
            // so the restart below always runs.
            timerSprwadzanie.Stop();
            try
            {
                if (checkAktywny.Checked)
                {
                    // The next check must be after the last one started. This keeps a check from
                    // repeating before a new schedule exists.
                    if (Globals.SprNastepne > Globals.SprOstatnie)
                    {
                        if (Globals.SprNastepne <= DateTime.Now)
                        {
                            SprawdzanieDokumentow();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
            timerSprwadzanie.Start();
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Shown");
            // When the tray icon is showing, the form starts hidden and the app lives in the tray.
            if (notifyIcon1.Visible)
            {
                Logi.InfoAw("FrmMain_Shown - hide form start");
                this.Hide();
                Logi.InfoAw("FrmMain_Shown - hide form end");
            }
        }

        private void imgGridMain_Click(object sender, EventArgs e)
        {
        }

        private void FrmMain_VisibleChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_VisibleChanged " + this.Visible.ToString());
        }

        private void FrmMain_Activated(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Activated");
        }

        private void FrmMain_Deactivate(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_Deactivate");
        }

        private void FrmMain_Layout(object sender, LayoutEventArgs e)
        {
            Logi.InfoAw("FrmMain_Layout");
        }

        private void FrmMain_MaximizedBoundsChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_MaximizedBoundsChanged");
        }

        private void FrmMain_ResizeBegin(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_ResizeBegin");
        }

        private void FrmMain_ResizeEnd(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_ResizeEnd");
        }

        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            Logi.InfoAw("FrmMain_SizeChanged");
        }

        private void gridMain_Click(object sender, EventArgs e)
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
