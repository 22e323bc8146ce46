/*
 * Main-window event handlers: menu, navbar and link handlers set FlTabl or open dialogs, and
 * OdswierzWidok reloads gridMain for the current FlTabl while keeping the focused row. Actions on
 * checked document rows (send, print, cancel sending) check a permission from glo before touching
 * data. Sending runs in FrmPasekPostepu's worker with timerSprawdzanie stopped, and
 * Worker_RunWorkerCompleted restarts it. WyliczNastepneSprawdzanie works out the next automatic
 * check time into glo.SprNastepne from settings row 1. A repeating timer checks a key or a dated
 * record in the database; when the check fails, a short timer opens FrmInfo and the process exits
 * unless that dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using Pelmeto.Properties;
using Pelmeto.Utils;

namespace Pelmeto {
    /// <summary>
    /// Główne okno programu
    /// </summary>
    public partial class FrmMain : FrmStandart {

        #region Zdarzenia
        // Sprawdzenie, czy jest w bazie drugi klucz aktywacyjny czyli późniejsze odblokowanie programu
        void tim_t_Tick(object sender,EventArgs e) {
            ((Timer)sender).Interval = 851955;
            string sql = "SELECT * FROM Zzzqa_Inv_Ustawienia";
            // Reads the first settings row. A non-empty UsLicKlucz is checked on its own short
            // timer; an empty one moves on to the dated record in zst__Ewid.
            DataRow db = MsSqlU.ExeComToDataRow(sql);
            if(db["UsLicKlucz"].ToString().Length > 0) {
                // The key goes in the timer's Tag, and t_Tick3 checks it 5 seconds later on a
                // one-shot timer.
                Timer t = new Timer();
                t.Interval = 5000;
                t.Tick += t_Tick3;
                t.Tag = db["UsLicKlucz"];
                t.Start();
            } else {
                try {
                    sql = "SELECT * FROM zst__Ewid WHERE zst_Typ = 99 AND zst_Opis = 'dczdcckadzhgxbsdsklzfnxlbxgzjmsj'";
                    // Reads the zst__Ewid rows matched by type 99 and a fixed description. An
                    // empty result throws straight into the catch below.
                    DataTable dt = MsSqlU.ExeComToDataTable(sql);
                    sql = "SELECT OBJECT_ID('Zzzqa_Inv_Ustawienia')";
                    // The object id of the settings table is part of the regex below, so the
                    // stored text must hold that id followed by eight digits.
                    object id = MsSqlU.ExeComToObject(sql);
                    if(dt.Rows.Count > 0) {
                        // If nothing matches, m[0] throws and control goes to the catch, just as a
                        // failed date check does.
                        MatchCollection m = System.Text.RegularExpressions.Regex.Matches(SzyfrHaslaU.OdKoduj(dt.Rows[0]["zst_Tresc"].ToString()),"(?<id>" + id + ")(?<data>[0-9]{8})");
                        int liczba = CzasU.Zaraz(blblDzis);
                        DateTime data = CzasU.StrToData(m[0].Groups["data"].Value);
                        // Both sides are compared as yyyyMMdd-style integers. A stored date of
                        // 20240131 fails once the current value is 20240201 or later.
                        if(liczba > int.Parse(data.ToString("yyyyMMdd"))) {
                            // Once the date has passed, the record's text is overwritten with the
                            // encoded table id plus "ups" before the failure is raised.
                            sql = "UPDATE zst__Ewid SET zst_Tresc = '" + SzyfrHaslaU.ZaKoduj(id + "ups") + "' WHERE zst_Id = " + dt.Rows[0]["zst_Id"];
                            MsSqlU.ExeCom(sql);
                            throw new Exception();
                        }
                    } else
                        throw new Exception();
                } catch {
                    // Every failure path above ends here: a one-shot timer, 5 s later, has te_Tick
                    // show FrmInfo with the two decoded messages held in Tag.
                    Timer te = new Timer();
                    te.Interval = 5000;
                    te.Tick += te_Tick;
                    te.Tag = SzyfrHaslaU.OdKoduj("agjlsdkzkfzhnalalfmxdcczbbfmzhdkldbjnjajfclfghdxghdvnznhxslfmazxccljvbfclxsglzxlmlgcxbsxsmnznfnf") + Environment.NewLine + SzyfrHaslaU.OdKoduj("sfvgnfdbkxnnxasbmlxacxalsdssvzhsbbgndnxjccskxasanakgsbjgjnnksvddsvkkhzhsjscgdsckhcgbkzjghanalvvmfjsdjcnjdhmsvgvmblavzxshxvzfsgzmhbjfzhhhlkdcxxxf");
                    te.Start();
                }
            }
        }

        #region Ustawienia
        /// <summary> Kliknięcie 'Opcje' w menu 'Ustawienia'. </summary>
        void ustOpcje_ItemClick() {
            try {
                // Only an OK result reloads the grid and works out the next check again, so
                // changed options take effect at once.
                if(new FrmOpcje().ShowDialog() == DialogResult.OK) {
                    OdswierzWidok(true,true);
                    WyliczNastepneSprawdzanie();
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        #endregion Ustawienia

        void bbUstKonfigDok_ItemClick(object sender,ItemClickEventArgs e) {
            try {
                // The grid reloads, keeping its saved layout, only when the configuration dialog
                // returns OK.
                if(new FrmKonfigDok().ShowDialog() == DialogResult.OK)
                    OdswierzWidok(true,true);
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void bbUstZalogSub_ItemClick(object sender,ItemClickEventArgs e) {
            SferaU.ZalogujGratyfikant();
        }
        void bbUstWylogSub_ItemClick(object sender,ItemClickEventArgs e) {
            SferaU.ZakonczWszystkie();
        }
        void bbUstZmienUzytkownika_ItemClick(object sender,ItemClickEventArgs e) {
            // Restarts the whole application, so a different user can sign in from the start.
            Application.Restart();
        }
        void bbUstWyjscie_ItemClick(object sender,ItemClickEventArgs e) {
            Application.Exit();
        }
        void bbPomOprogramie_ItemClick(object sender,ItemClickEventArgs e) {
            try {
                new FrmOprogramie().ShowDialog();
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void bbPomWczytajPlikAkt_ItemClick(object sender,ItemClickEventArgs e) {
            // The timer starts only when FrmInfo.WczytajPlik returns true; t_Tick then fires after
            // a random delay.
            if(FrmInfo.WczytajPlik()) {
                Timer t = new Timer();
                // Random.Next excludes its upper bound, so the delay falls between 32767 and 65533
                // ms.
                t.Interval = ran.Next(32767,65534);
                t.Tick += t_Tick;
                t.Start();
            }
        }
        void bbPomInstrukcjaObslugi_ItemClick(object sender,ItemClickEventArgs e) {
            try {
                // The help file is opened by relative path, and any failure, such as a missing
                // file, is shown as an error.
                System.Diagnostics.Process.Start("QInvoice2Mail.chm");
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void bbPomZdalna_ItemClick(object sender,ItemClickEventArgs e) {
            try {
                System.Diagnostics.Process.Start("ZdalnaPomocPelmeTopl.exe");
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void bbWidKontrahenci_ItemClick(object sender,ItemClickEventArgs e) {
            // Each view handler only sets FlTabl; the navbar handlers below set the same values.
            FlTabl = eTabl.kh__Kontrahent;
        }
        void bbWidSzablonyWiad_ItemClick(object sender,ItemClickEventArgs e) {
            FlTabl = eTabl.Zzzqa_Inv_Szablony;
        }
        void bbWidDokHandlMag_ItemClick(object sender,ItemClickEventArgs e) {
            FlTabl = eTabl.Zzzqa_Inv_StatusDok;
        }
        void bbWidDokFinansowe_ItemClick(object sender,ItemClickEventArgs e) {
            FlTabl = eTabl.Zest_Inv_DokFinansowe;
        }
        /// <summary> Odświeżenie tabeli w gridzie. </summary>
        void OdswierzWidok(bool saveGridLayout,bool restoreGridLayout) {
            try {
                // Defaults for when the grid is empty or the Id cell can't be read: id -1 matches
                // no row and position 0 is the top.
                int id = -1;
                int poz = 0;
                try {
                    if(mainView.RowCount > 0) {
                        // Only the first selected row's position and the focused row's Id are
                        // remembered; read errors are swallowed, so the defaults stay.
                        poz = mainView.GetSelectedRows()[0];
                        id = (int)mainView.GetFocusedRowCellValue("Id"); 
                    }
                } catch {
                }

                // Each view passes the grid and both layout flags to its loader. The two document
                // views share StatusyDokToGrid and differ only by FlTabl, and a value with no case
                // leaves the grid unchanged.
                switch(FlTabl) {
                    case eTabl.kh__Kontrahent:
                    tab.KontrahenciToGrid(gridMain,saveGridLayout,restoreGridLayout);
                    break;
                    case eTabl.Zzzqa_Inv_Szablony:
                    // The template view is filtered by message type from lookGrid1 and template
                    // type from lookGrid2.
                    tab.SzablonyToGrid(gridMain,saveGridLayout,restoreGridLayout,
                        (en.TypWiad)lookGrid1.EditValue,(en.TypSzabl)lookGrid2.EditValue);
                    break;
                    case eTabl.Zzzqa_Inv_StatusDok:
                    case eTabl.Zest_Inv_DokFinansowe:
                    // Filter values come from the check combos, lookGrid2/lookGrid3 and the date
                    // range date1 to date2.
                    tab.StatusyDokToGrid(gridMain,saveGridLayout,restoreGridLayout,FlTabl,
                        checkCombo3.EditValue.ToString(),checkCombo4.EditValue.ToString(),
                        (eStatusDok)lookGrid2.EditValue,checkCombo1.EditValue.ToString(),
                        checkCombo2.EditValue.ToString(),
                        (enu.TakNieWszystkie)lookGrid3.EditValue,date1.DateTime,date2.DateTime);
                    break;
                    case eTabl.Zzzqa_Inv_Uprawnienia:
                    tab.PersonelToGrid(gridMain,saveGridLayout,restoreGridLayout,FlTabl);
                    break;
                }
                try {
                    // Focus is restored only with two or more rows; with one row there is nothing
                    // to choose.
                    if(mainView.RowCount > 1) {
                        int indx = -1;
                        DataTable dts = gridMain.DataSource as DataTable;
                        // The scan runs through every row without stopping, so if an Id appears
                        // twice the last match wins.
                        for(int i = 0 ;i < dts.Rows.Count;i++) {
                            if((int)dts.Rows[i]["Id"] == id) indx = i;
                        }
                        // If the same Id is still present, focus goes to its row. Otherwise focus
                        // falls back to the old position, or to the last row if the list has
                        // shrunk.
                        if(indx >= 0)
                            mainView.FocusedRowHandle = mainView.GetRowHandle(indx);
                        else {
                            if(poz < mainView.RowCount)
                                mainView.FocusedRowHandle = poz;
                            else
                                mainView.FocusedRowHandle = mainView.RowCount - 1;
                        }
                    }
                } catch {
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void llblOdswierz_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            // Refreshes keeping the current layout; the default-view link below saves the layout
            // but does not restore it.
            OdswierzWidok(true,true);
        }
        void llblWidokDomyslny_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            OdswierzWidok(true,false);
        }
        void t_Tick3(object sender,EventArgs e) {
            ((Timer)sender).Stop();
            try {
                // The key needs at least 32 characters: two hex digits for b[0], then 30 single
                // hex digits for b[1] to b[30].
                string klucz = ((Timer)sender).Tag.ToString();
                byte[] b = new byte[31];

                // A key such as "A3" followed by 30 hex digits gives b[0] = 163, then one byte
                // from 0 to 15 for each later character.
                b[0] = byte.Parse(klucz.Substring(0,2),System.Globalization.NumberStyles.HexNumber);
                for(int i = 0;i < 30;i++) {
                    b[i + 1] = byte.Parse(klucz.Substring(i + 2,1),System.Globalization.NumberStyles.HexNumber);
                }
                // A short key, a non-hex character or a failed TestSum all end in the catch, which
                // schedules the FrmInfo message the same way as the database check.
                if(!MatmaU.TestSum(b)) throw new Exception();
            } catch {
                Timer te = new Timer();
                te.Interval = 5000;
                te.Tick += te_Tick;
                te.Tag = SzyfrHaslaU.OdKoduj(
                    "cffknzkvxacbhgbnnnlhxsxcbzbaclbakczlxkgmlkfkjgsmvmjxmfjhadcsgzlfzmhvmbshxfljlssa") +
                    Environment.NewLine +
                    SzyfrHaslaU.OdKoduj(
                    "gvzjavfbbhshhxgmskdbscnfzmzgshffnbxgvnnshmslmvnmhkamfhnnzflkkszaknfbbfvvxajxbgam");
                te.Start();
            }
        }
        void llblDodaj_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                switch(FlTabl) {
                    case eTabl.Zzzqa_Inv_Szablony:
                    // New templates are added only in the template view; "0" is passed as the id
                    // for a new record.
                    if(new FrmAddSzablon(eAction.Dodaj,"0").ShowDialog() == DialogResult.OK)
                        OdswierzWidok(true,true);
                    break;
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void llblEdytuj_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            EdytujPowiel(eAction.Edytuj);
        }
        void llblPowiel_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            EdytujPowiel(eAction.Powiel);
        }
        void EdytujPowiel(eAction akcja) {
            try {
                if(mainView.SelectedRowsCount > 0) {
                    // The focused row's Id is passed as display text; FrmAddSzablon gets the same
                    // id for both edit and duplicate, with the action telling them apart.
                    string id = mainView.GetFocusedRowCellDisplayText("Id");
                    switch(FlTabl) {
                        case eTabl.Zzzqa_Inv_Szablony:
                        if(new FrmAddSzablon(akcja,id).ShowDialog() == DialogResult.OK)
                            OdswierzWidok(true,true);
                        break;
                    }
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void llblUsun_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                if(mainView.SelectedRowsCount > 0) {
                    string id = mainView.GetFocusedRowCellDisplayText("Id");
                    // Id "0" is skipped, so such a row can never be deleted from here.
                    if(id != "0") {
                        switch(FlTabl) {
                            case eTabl.Zzzqa_Inv_Szablony:

                            // The permission check comes first, and a missing permission is
                            // reported through the catch as an error message.
                            if(!glo.GetUprawnienie(en.Uprawnienia.SzablonyUsun)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.SzablonyUsun));
                            string sql = "SELECT " + t.sz.SzId + " FROM " + eTabl.Zzzqa_Inv_Szablony +
                                " WHERE " + t.sz.SzIdSzablSms + " = " + id;
                            // Looks for a template whose SMS-template column points at this id; a
                            // positive result means an e-mail template depends on it, so the
                            // delete is refused.
                            int idSzablEmail = MsSqlU.ExeComToInt(sql);
                            if(idSzablEmail > 0) {
                                MsgU.UwagaStandart("Nie można usunąć szablonu SMS, powiązanego z szablonem E-mail");
                            } else if(MsgU.PytanieStandart("Czy napewno chcesz usunąć szablon '" +
                                mainView.GetFocusedRowCellDisplayText(t.Get(t.sz.SzNazwa)) + "'?") == DialogResult.Yes) {
                                sql = "DELETE FROM " + eTabl.Zzzqa_Inv_Szablony +
                                    " WHERE " + t.sz.SzId + " = " + id;
                                // The grid reloads only if the DELETE reports success.
                                if(MsSqlU.ExeCom(sql)) OdswierzWidok(true,true);
                            }
                            break;
                        }
                    }
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void llblUsunZaznacz_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                switch(_flTabl) {
                    case eTabl.Zzzqa_Inv_StatusDok:
                    #region Usuń zaznaczone wiersze
                    // Rows ticked in the grid's colCheck column are chosen by a DataTable filter
                    // on the text 'true'.
                    DataRow[] drzs = ((DataTable)gridMain.DataSource).Select("colCheck = 'true'");
                    if(drzs.Length > 0) {
                    }
                    #endregion Usuń zaznaczone wiersze
                    break;
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }
        void llblWyslijZaznacz_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                switch(FlTabl) {
                    case eTabl.Zzzqa_Inv_StatusDok:
                    case eTabl.Zest_Inv_DokFinansowe:
                    // Sending needs the ZarzadDokWyslijZaznacz permission; without it the catch
                    // shows the missing-permission message.
                    if(!glo.GetUprawnienie(en.Uprawnienia.ZarzadDokWyslijZaznacz)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.ZarzadDokWyslijZaznacz));
                    DataRow[] drzs = ((DataTable)gridMain.DataSource).Select("colCheck = 'true'");
                    if(drzs.Length > 0) {
                        if(MsgU.PytanieStandart("Czy na pewno chcesz wyslać zaznaczone dokumenty?")
                            == DialogResult.Yes) {
                            // Nothing is sent while Sfera.Subiekt is null, and the user gets no
                            // message about it.
                            if(Sfera.Subiekt != null) {
                                FrmPasekPostepu frm = new FrmPasekPostepu("Wysyłanie dokumentów");
                                // The worker gets the checked rows first and then false, in that
                                // order, in ListaObiektow.
                                frm.Worker.ListaObiektow.Add(drzs);
                                frm.Worker.ListaObiektow.Add(false);
                                frm.Worker.DoWork += Sfera.WyslijDokumenty;
                                frm.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                                // Automatic checking is paused during sending;
                                // Worker_RunWorkerCompleted restarts it and shows the next-check
                                // label again.
                                timerSprawdzanie.Stop();
                                txtNastepneSprawdzanie.Visible = false;
                                txtStatus.Text = "Wysyłanie dokumentów";
                                frm.ShowDialog();
                                // Twardy restart Subiekta
                                Sfera.WyczyscKatalogPdf();
                                SferaU.ZakonczWszystkie();
                            }
                        }
                    } else
                        MsgU.UwagaStandart("Brak zaznaczonych wierszy");
                    break;
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
            // Runs after the try/catch, so memory is collected even when sending failed.
            GC.Collect();
        }

        void llblDrukujZaznaczone_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                switch(FlTabl) {
                    case eTabl.Zzzqa_Inv_StatusDok:
                    case eTabl.Zest_Inv_DokFinansowe:
                    if(!glo.GetUprawnienie(en.Uprawnienia.ZarzadDokDrukujZaznacz)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.ZarzadDokDrukujZaznacz));
                    DataRow[] drzs = ((DataTable)gridMain.DataSource).Select("colCheck = 'true'");
                    if(drzs.Length > 0) {
                        if(MsgU.PytanieStandart("Czy na pewno chcesz wydrukować zaznaczone dokumenty?")
                            == DialogResult.Yes) {
                            if(Sfera.Subiekt != null) {
                                FrmPasekPostepu frm = new FrmPasekPostepu("Drukowanie dokumentów");
                                // Unlike sending, printing passes only the rows, sets no
                                // completion handler and leaves the check timer running; the grid
                                // reloads once the dialog closes.
                                frm.Worker.ListaObiektow.Add(drzs);
                                frm.Worker.DoWork += Sfera.DrukujDokumenty;
                                frm.ShowDialog();
                                OdswierzWidok(true,true);
                            }
                        }
                    } else
                        MsgU.UwagaStandart("Brak zaznaczonych wierszy");
                    break;
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void llblAktualizujSms_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                if(!glo.GetUprawnienie(en.Uprawnienia.ZarzadDokAktualizujStatSms)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.ZarzadDokAktualizujStatSms));
                // Updates SMS statuses first and then reloads the grid, so the view shows the new
                // statuses.
                Wiadomosci.AktualizujStatusSms();
                OdswierzWidok(true,true);
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void llblAnulujWysylke_OpenLink(object sender,DevExpress.XtraEditors.Controls.OpenLinkEventArgs e) {
            try {
                switch(FlTabl) {
                    case eTabl.Zzzqa_Inv_StatusDok:
                    case eTabl.Zest_Inv_DokFinansowe:
                    if(!glo.GetUprawnienie(en.Uprawnienia.ZarzadDokAnulujWysylke)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.ZarzadDokAnulujWysylke));
                    DataRow[] drzs = ((DataTable)gridMain.DataSource).Select("colCheck = 'true'");
                    if(drzs.Length > 0) {
                        foreach(DataRow dr in drzs) {
                            // Only rows whose last status is Niewysl or ZmodyfNiewysl change, to
                            // status 3 and 7 respectively; other checked rows are left as they
                            // are.
                            if((int)dr["Ostatni status"] == (int)eStatusDok.Niewysl) {
                                string sql = "UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET "
                                    + t.sd.SdStatus + " = 3 " +
                                    "WHERE " + t.sd.SdId + " = " + dr["Status id"];
                                MsSqlU.ExeCom(sql);
                            } else if((int)dr["Ostatni status"] == (int)eStatusDok.ZmodyfNiewysl) {
                                string sql = "UPDATE " + eTabl.Zzzqa_Inv_StatusDok + " SET "
                                + t.sd.SdStatus + " = 7 " +
                                "WHERE " + t.sd.SdId + " = " + dr["Status id"];
                                MsSqlU.ExeCom(sql);
                            }
                        }
                        // One reload after the whole loop, rather than one per row.
                        OdswierzWidok(true,true);
                    } else
                        MsgU.UwagaStandart("Brak zaznaczonych wierszy");
                    break;
                }
            } catch(Exception ex) {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void Worker_RunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e) {
            // Runs when the send worker finishes: SMS statuses are updated, the next check is
            // worked out again and the paused timer and labels are restored.
            Wiadomosci.AktualizujStatusSms();
            WyliczNastepneSprawdzanie();
            timerSprawdzanie.Start();
            txtNastepneSprawdzanie.Visible = true;
            txtStatus.Text = "Oczekiwanie";
            OdswierzWidok(true,true);
        }
        void te_Tick(object sender,EventArgs e) {
            ((Timer)sender).Stop();
            // The timer is stopped before the dialog, so it fires once. Any result other than OK
            // ends the process with exit code 0.
            if(new FrmInfo(((Timer)sender).Tag.ToString()).ShowDialog() != DialogResult.OK)
                Environment.Exit(0);
        }
        void filtr_EditValueChanged(object sender,EventArgs e) {
            // While flToGrid is false, filter changes don't reload the grid; focus still goes back
            // to the edited control.
            if(flToGrid)
                OdswierzWidok(true,true);
            (sender as Control).Select();
        }

        #region Navbar
        void nbWidKontrahenci_LinkClicked(object sender,NavBarLinkEventArgs e) {
            FlTabl = eTabl.kh__Kontrahent;
        }
        void nbWidSzablonyWiad_LinkClicked(object sender,NavBarLinkEventArgs e) {
            FlTabl = eTabl.Zzzqa_Inv_Szablony;
        }
        void nbWidDokHandlMag_LinkClicked(object sender,NavBarLinkEventArgs e) {
            FlTabl = eTabl.Zzzqa_Inv_StatusDok;
        }
        void nbWidDokFinansowe_LinkClicked(object sender,NavBarLinkEventArgs e) {
            FlTabl = eTabl.Zest_Inv_DokFinansowe;
        }
        void nbUstPersonel_LinkClicked(object sender,NavBarLinkEventArgs e) {
            FlTabl = eTabl.Zzzqa_Inv_Uprawnienia;
        }
        void nbUstParPolacz_LinkClicked(object sender,NavBarLinkEventArgs e) {
            ustParPolacz_ItemClick();
        }
        void nbUstOpcje_LinkClicked(object sender,NavBarLinkEventArgs e) {
            ustOpcje_ItemClick();
        }
        #endregion Navbar

        void mnuTrayWyjscie_Click(object sender,EventArgs e) {
            Application.Exit();
        }

        void notifyIcon1_MouseClick(object sender,MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                Logi.InfoAw("Notify icon mouse left start click");
                Show();
                // Setting TopMost on and straight off brings the restored window to the front
                // without leaving it always on top.
                this.TopMost = true;
                this.TopMost = false;
                Activate();
                Logi.InfoAw("Notify icon mouse left end click");
            }
        }

        #region Automatyczna wysyłka
        void checkAktywny_CheckedChanged(object sender,ItemClickEventArgs e) {
            try {
                // Turning automatic sending on needs the Autowysylka permission; turning it off
                // needs none.
                if(checkAktywny.Checked) {
                    if(!glo.GetUprawnienie(en.Uprawnienia.Autowysylka)) throw new Exception(glo.MsgBrakUprawnien(en.Uprawnienia.Autowysylka));
                    Logi.InfoAw("Uruchomiono autowysyłke");
                    notifyIcon1.Icon = Resources.wiad_wyslane;
                    WyliczNastepneSprawdzanie();
                    txtStatus.Text = "Oczekiwanie";
                } else {
                    notifyIcon1.Icon = Resources.wiad_wyslane_szary;
                    txtStatus.Text = string.Empty;
                }
                // The new state is saved in settings row 1. On any error the checkbox is unticked
                // again and the error shown.
                txtNastepneSprawdzanie.Visible = checkAktywny.Checked;
                string sql = "UPDATE " + eTabl.Zzzqa_Inv_Ustawienia + " SET "
                    + t.us.UsSprAktywny + " = " + kU.b(checkAktywny.Checked) + 
                    " WHERE " + t.us.UsId + " = 1";
                MsSqlU.ExeCom(sql);
            } catch(Exception ex) {
                checkAktywny.Checked = false;
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void WyliczNastepneSprawdzanie() {
            try {
                Logi.InfoAw("Początek wyliczania następnego sprawdzania");
                string sql = "SELECT * FROM " + eTabl.Zzzqa_Inv_Ustawienia
                     + " WHERE " + t.us.UsId + " = 1";
                DataRow dr = MsSqlU.ExeComToDataRow(sql);
                // Only the hour and minute of UsSprStart are used, and UsSprInterwal is read as
                // minutes.
                DateTime start = (DateTime)dr[t.us.UsSprStart.ToString()];
                int interval = (int)dr[t.us.UsSprInterwal.ToString()];
                DateTime czasOdniesienia = DateTime.Now;
                // The reference time is the later of now and glo.SprOstatnie, so a last check in
                // the future pushes the next one past it.
                if(glo.SprOstatnie > czasOdniesienia) czasOdniesienia = glo.SprOstatnie;
                DateTime poczatkoweSprawdzenie = new DateTime(czasOdniesienia.Year,czasOdniesienia.Month,czasOdniesienia.Day,start.Hour,start.Minute,0);
                DateTime czasNastepnego;
                // Interval mode runs only when UsSprCo is true and the interval is positive;
                // otherwise one check a day at the start time.
                if((bool)dr[t.us.UsSprCo.ToString()] && interval > 0) {
                    // If today's start time is still ahead, step back one day so the grid stays
                    // anchored to the start time. Example: start 22:00, interval 60, now 10:10.
                    // The anchor becomes yesterday 22:00 and the loop lands on today 11:00, since
                    // each step is 60 minutes from 22:00.
                    if(poczatkoweSprawdzenie > czasOdniesienia)
                        poczatkoweSprawdzenie = poczatkoweSprawdzenie.AddDays(-1d);
                    czasNastepnego = poczatkoweSprawdzenie;
                    Logi.InfoAw("Przed while czasNast = " + czasNastepnego + ", czasOdniesienia = " + czasOdniesienia);
                    // The test is <=, so the result is strictly after the reference time: at
                    // exactly 11:00 with a 60-minute grid the next check is 12:00.
                    while(czasNastepnego <= czasOdniesienia) {
                        czasNastepnego = czasNastepnego.AddMinutes(interval);
                    }
                } else {
                    // Daily mode, start 22:00: at 10:10 the next check is today 22:00; at 23:00 it
                    // is tomorrow 22:00.
                    if(poczatkoweSprawdzenie > czasOdniesienia)
                        czasNastepnego = poczatkoweSprawdzenie;
                    else
                        czasNastepnego = poczatkoweSprawdzenie.AddDays(1d);
                }
                glo.SprNastepne = czasNastepnego;
                Logi.InfoAw("Koniec wyliczania następnego sprawdzania");
            } catch(Exception ex) {
                // On failure glo.SprNastepne keeps its previous value, and the error is both shown
                // and logged.
                MsgU.ErrorStandart(ex.Message);
                Logi.ErrorAw("Przy wyliczaniu następnego sprawdzania: " + ex.Message);
            }
        }
        #endregion Automatyczna wysyłka
        #endregion Zdarzenia
    }
}
