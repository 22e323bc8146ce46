/*
 * Edits print and send settings for each document type in a grid and writes the changed rows back
 * to SQL Server. The constructor configures the grid view and builds an adapter that has only an
 * update command. Load fills the grid through that adapter. Closing with OK checks every row and
 * saves only if all rows pass; otherwise the close is cancelled and the failing cells are marked.
 * The editor for the pattern column is chosen per row from a list of lookup editors, keyed by
 * pattern type, that is built before the grid loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using Pelmeto.Utils;
using Pelmeto.Properties;

namespace Pelmeto
{
    public partial class FrmKonfigDok: FrmStandart
    {
        GridView gw;
        System.Data.SqlClient.SqlDataAdapter adapter;

        List<RepositoryEntry> listaRep;

        public FrmKonfigDok()
        {
            InitializeComponent();
            Icon = Resources.operacje_zbiorcze;
            InicjalizacjaRepository();

            gw = grid.MainView as GridView;
            gw.OptionsView.ShowFooter = false;
            gw.OptionsView.ShowGroupPanel = false;
            gw.OptionsBehavior.Editable = true;
            // Hooked so that the pattern id column can get a different lookup editor on each row,
            // chosen in gw_CustomRowCellEdit.
            gw.CustomRowCellEdit += new CustomRowCellEditEventHandler(gw_CustomRowCellEdit);

            try
            {
#pragma warning disable CA2100
                // The select text is set by tab.KonfigDokToGrid, which fills the grid through this adapter. There are no insert
                // or delete commands, which is why the grid is opened without add and delete.
                adapter = new System.Data.SqlClient.SqlDataAdapter("", MsSqlU.Connection);
                // Sets the template id, pattern id and send flag of one settings row, matched by
                // its id; each parameter name repeats its column identifier.
                string zapytanieUpdate =
                    "UPDATE [" + eTabl.Zzzqa_Inv_UstawieniaDok + "] SET " +
                    "[" + t.ud.UdIdSzabl + "] = @" + t.ud.UdIdSzabl +
                    ", [" + t.ud.UdWzorzecId + "] = @" + t.ud.UdWzorzecId +
                    ", [" + t.ud.UdWysylaj + "] = @" + t.ud.UdWysylaj +
                    " WHERE [" + t.ud.UdId + "] = @" + t.ud.UdId;

                System.Data.SqlClient.SqlCommand upd = new System.Data.SqlClient.SqlCommand
                    (zapytanieUpdate, MsSqlU.Connection);

                // Size 0 with a source column name makes the adapter read each parameter from that
                // column of the row being saved.
                upd.Parameters.Add("@" + t.ud.UdIdSzabl, SqlDbType.Int, 0, t.Get(t.ud.UdIdSzabl));
                upd.Parameters.Add("@" + t.ud.UdWzorzecId, SqlDbType.Int, 0, t.Get(t.ud.UdWzorzecId));
                upd.Parameters.Add("@" + t.ud.UdWysylaj, SqlDbType.Bit, 0, t.Get(t.ud.UdWysylaj));
                var parId =  upd.Parameters.Add("@" + t.ud.UdId, SqlDbType.Int, 0, "Id");
                // Reading Id from the Original version makes the WHERE clause match the row as it
                // was loaded.
                parId.SourceVersion = DataRowVersion.Original;

                adapter.UpdateCommand = upd;
#pragma warning restore CA2100
            }
            catch (Exception ex)
            {
                // A failure here is reported and the form still opens.
                MsgU.ErrorStandart(ex.Message);
            }
        }

        private void InicjalizacjaRepository()
        {
            try
            {
                // Each pattern type gets its own editor instance, so a row's lookup only lists
                // patterns of its own type; order does not matter because entries are found by
                // type.
                listaRep = new List<RepositoryEntry>(13); 
                listaRep.Add(new RepositoryEntry(101, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(117, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(118, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(107, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(121, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(122, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(106, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(24, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(104, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(123, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(115, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(131, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(132, new RepositoryItemLookUpEdit()));
                listaRep.Add(new RepositoryEntry(102, new RepositoryItemLookUpEdit()));

                foreach (var l in listaRep)
                {
                    // Each editor is passed, together with its type, to
                    // PatternLookups.WzorceToLookUpRepository.
                    PatternLookups.WzorceToLookUpRepository(l.typWzorca, l.look);
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        void gw_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            try
            {
                // Only the pattern id column is customised; all other columns keep their default
                // editors.
                if (e.Column.FieldName == t.Get(t.ud.UdWzorzecId))
                {
                    // For example, a row whose pattern type is 104 gets the editor created for
                    // 104. A type missing from listaRep makes Find return null, so .look throws
                    // and the message is shown.
                    var typWzorca = (int)gw.GetRowCellValue(e.RowHandle, t.Get(t.ud.UdWzorzecTyp));
                    e.RepositoryItem = listaRep.Find(x => x.typWzorca == typWzorca).look;
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        private void FrmKonfigDok_Load(object sender, EventArgs e)
        {
            try
            {
                // Layout is neither saved nor restored. Passing the adapter ties the grid's table
                // to the update command built in the constructor.
                tab.KonfigDokToGrid(grid, saveLayout: false, restoreLayout: false, adapter: adapter);
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
            }
        }

        private void FrmKonfigDok_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel closes the form without checking or saving anything.
                if (DialogResult == DialogResult.OK)
                {
                    // A failed check keeps the form open so the user can correct the marked cells.
                    if (SprawdzGrid())
                        UpdateGrid();
                    else
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                // An error while saving also keeps the form open, so the edits are not lost.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// adapter.Update issues the UPDATE only for rows in the Modified state; unchanged rows
        /// send nothing.
        /// </summary>
        void UpdateGrid()
        {
            DataTable table = grid.DataSource as DataTable;
            if (table != null)
            {
                adapter.Update(table);
            }
        }

        /// <summary>
        /// Checks every row rather than stopping at the first failure, so all bad rows are marked
        /// at once; for example, if rows 1 and 3 fail, both get errors and the result is false.
        /// </summary>
        bool SprawdzGrid()
        {
            DataTable table = grid.DataSource as DataTable;
            bool wynik = true;
            foreach (DataRow wiersz in table.Rows)
                if (!SprawdzWiersz(wiersz))
                    wynik = false;

            return wynik;
        }

        /// <summary>
        /// Clears old errors first, so a row that has been corrected loses its marks. Only rows
        /// with the send flag set need a template and a pattern, and 0 means none was chosen. For
        /// example, send = true, template 5 and pattern 0 marks only the pattern column and returns
        /// false.
        /// </summary>
        bool SprawdzWiersz(DataRow row)        
        {
            bool wynik = true;
            row.ClearErrors();
            if ((bool)row[t.Get(t.ud.UdWysylaj)])
            {
                if ((int)row[t.Get(t.ud.UdIdSzabl)] == 0)
                {
                    wynik = false;
                    row.SetColumnError(t.Get(t.ud.UdIdSzabl), "Nie wybrano szablonu wiadomości");
                }
                if ((int)row[t.Get(t.ud.UdWzorzecId)] == 0)
                {
                    wynik = false;
                    row.SetColumnError(t.Get(t.ud.UdWzorzecId), "Nie wybrano wzorca wydruku");
                }
            }
            return wynik;
        }

        /// <summary>
        /// Pairs a pattern type with the lookup editor used for rows of that type.
        /// </summary>
        private class RepositoryEntry
        {
            public RepositoryItemLookUpEdit look;
            public int typWzorca;

            public RepositoryEntry(int TypWzorca, RepositoryItemLookUpEdit Look)
            {
                typWzorca = TypWzorca;
                look = Look;
            }
        }
    }
}
