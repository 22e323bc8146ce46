using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Pelmeto.Utils
{
    /// <summary>
    /// The program's one connection to SQL Server and the commands run on it. Errors are shown
    /// (MsgU.ErrorStandart) and the methods return false, null or 0.
    /// </summary>
    public static class MsSqlU
    {
        public delegate void ConnectStateChangeDelegate(object sender, StateChangeEventArgs e);

        /// <summary>Raised when the connection opens or closes.</summary>
        public static event ConnectStateChangeDelegate ConnectStateChange;

        public static SqlConnection Connection { get; private set; }

        public static ConnectionState ConnectState
        {
            get { return Connection == null ? ConnectionState.Closed : Connection.State; }
        }

        static SqlConnection Polaczenie(Config cfg)
        {
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
            b.DataSource = cfg.msServer;
            b.InitialCatalog = cfg.msDatabase;
            if (cfg.msAutenty) b.IntegratedSecurity = true;
            else
            {
                b.UserID = cfg.msUser;
                b.Password = SzyfrHaslaU.OdKoduj(cfg.msPassword);
            }
            return new SqlConnection(b.ConnectionString);
        }

        /// <summary>True when a connection with cfg opens; the program's connection stays as it is.</summary>
        public static bool Sprawdz(Config cfg)
        {
            try
            {
                using (SqlConnection con = Polaczenie(cfg))
                    con.Open();
                return true;
            }
            catch (Exception ex)
            {
                Logi.ErrorAw("Połączenie z serwerem '" + cfg.msServer + "': " + ex.Message);
                return false;
            }
        }

        /// <summary>Closes the current connection and opens one with cfg; false (nothing shown) when it fails.</summary>
        public static bool Start(Config cfg)
        {
            try
            {
                if (Connection != null) Connection.Close();
                SqlConnection con = Polaczenie(cfg);
                con.StateChange += (s, e) => { if (ConnectStateChange != null) ConnectStateChange(s, e); };
                Connection = con;
                con.Open();
                return true;
            }
            catch (Exception ex)
            {
                Logi.ErrorAw("Połączenie z serwerem '" + cfg.msServer + "': " + ex.Message);
                return false;
            }
        }

        public static string GetServerName()
        {
            return Connection == null ? "" : Connection.DataSource;
        }

        static SqlCommand Polecenie(string zapytanie, SqlParameter[] parametry)
        {
            if (Connection.State != ConnectionState.Open) Connection.Open();
            SqlCommand com = new SqlCommand(zapytanie, Connection);
            com.CommandTimeout = 300;
            if (parametry != null) com.Parameters.AddRange(parametry);
            return com;
        }

        /// <summary>Runs a command; true when it succeeded.</summary>
        public static bool ExeCom(string zapytanie, params SqlParameter[] parametry)
        {
            try
            {
                using (SqlCommand com = Polecenie(zapytanie, parametry))
                    com.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>The result of a query; null on error.</summary>
        public static DataTable ExeComToDataTable(string zapytanie, params SqlParameter[] parametry)
        {
            return ExeComToDataTable(zapytanie, new DataTable(), parametry);
        }

        /// <summary>The result of a query added to the table dt (its own columns, e.g. a row number, kept); null on error.</summary>
        public static DataTable ExeComToDataTable(string zapytanie, DataTable dt, params SqlParameter[] parametry)
        {
            try
            {
                using (SqlCommand com = Polecenie(zapytanie, parametry))
                using (SqlDataAdapter da = new SqlDataAdapter(com))
                    da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return null;
            }
        }

        /// <summary>The first row of a query; null when there is none.</summary>
        public static DataRow ExeComToDataRow(string zapytanie, params SqlParameter[] parametry)
        {
            DataTable dt = ExeComToDataTable(zapytanie, parametry);
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>The first value of a query (DBNull for NULL); null when there is no row or on error.</summary>
        public static object ExeComToObject(string zapytanie, params SqlParameter[] parametry)
        {
            try
            {
                using (SqlCommand com = Polecenie(zapytanie, parametry))
                    return com.ExecuteScalar();
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return null;
            }
        }

        /// <summary>The first value of a query as a number; 0 when it is not one.</summary>
        public static int ExeComToInt(string zapytanie, params SqlParameter[] parametry)
        {
            return kU.ObjectToInt(ExeComToObject(zapytanie, parametry));
        }

        /// <summary>The first value of a query as text; empty for no row or NULL.</summary>
        public static string ExeComToString(string zapytanie, params SqlParameter[] parametry)
        {
            object o = ExeComToObject(zapytanie, parametry);
            return o == null ? "" : o.ToString();
        }

        /// <summary>
        /// Shows a query in the grid. With colCheck a first boolean column "colCheck" (unticked) lets
        /// the user tick rows; it is the only column that can be edited.
        /// </summary>
        public static bool ExeComToGrid(string zapytanie, GridControl grid, bool colCheck)
        {
            DataTable dt = ExeComToDataTable(zapytanie);
            return dt != null && DoGrida(dt, grid, colCheck);
        }

        /// <summary>Fills the grid through the adapter's SelectCommand; the adapter can then save the grid's changes.</summary>
        public static bool ExeComToGrid(GridControl grid, SqlDataAdapter adapter, bool colCheck)
        {
            try
            {
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                return DoGrida(dt, grid, colCheck);
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        static bool DoGrida(DataTable dt, GridControl grid, bool colCheck)
        {
            try
            {
                if (colCheck)
                {
                    DataColumn c = dt.Columns.Add("colCheck", typeof(bool));
                    c.DefaultValue = false;
                    c.SetOrdinal(0);
                    foreach (DataRow r in dt.Rows) r[c] = false;
                    dt.AcceptChanges();
                }
                GridView gw = grid.MainView as GridView;
                grid.DataSource = null;
                if (gw != null) gw.Columns.Clear();
                grid.DataSource = dt;
                if (gw != null)
                {
                    if (gw.Columns.Count == 0) gw.PopulateColumns();
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in gw.Columns)
                        col.OptionsColumn.AllowEdit = col.FieldName == "colCheck";
                    if (colCheck) gw.Columns["colCheck"].Caption = " ";
                }
                return true;
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart(ex.Message);
                return false;
            }
        }

        /// <summary>Loads the rows of an XML file into a table, its rows replaced (see the reader form).</summary>
        public static bool WczytajTabeleXml(string plik, string tabela)
        {
            try
            {
                using (StreamReader sr = new StreamReader(plik, true))
                    return WczytajTabeleXml(sr, tabela, true);
            }
            catch (Exception ex)
            {
                MsgU.ErrorStandart("Nie wczytano pliku " + plik + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads rows into a table from DataSet XML: &lt;NewDataSet&gt;&lt;Wiersz&gt;&lt;Kolumna&gt;value&lt;/Kolumna&gt;...&lt;/Wiersz&gt;&lt;/NewDataSet&gt;
        /// (the element names of a row and of the root are free; each child of a row is a column of the
        /// table; a missing child is left to the column's default). With usunWiersze the table's rows are
        /// deleted first. All rows or none are saved.
        /// </summary>
        public static bool WczytajTabeleXml(TextReader xml, string tabela, bool usunWiersze)
        {
            SqlTransaction tr = null;
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(xml);
                if (Connection.State != ConnectionState.Open) Connection.Open();
                tr = Connection.BeginTransaction();
                if (usunWiersze)
                    new SqlCommand("DELETE FROM [" + tabela + "]", Connection, tr).ExecuteNonQuery();
                foreach (DataTable dt in ds.Tables)
                    foreach (DataRow r in dt.Rows)
                    {
                        SqlCommand com = new SqlCommand("", Connection, tr);
                        string kolumny = "", wartosci = "";
                        foreach (DataColumn c in dt.Columns)
                        {
                            if (r.IsNull(c) || c.ColumnMapping == MappingType.Hidden) continue;
                            kolumny += (kolumny.Length > 0 ? ", " : "") + "[" + c.ColumnName + "]";
                            wartosci += (wartosci.Length > 0 ? ", " : "") + "@p" + com.Parameters.Count;
                            com.Parameters.AddWithValue("@p" + com.Parameters.Count, r[c]);
                        }
                        com.CommandText = "INSERT INTO [" + tabela + "] (" + kolumny + ") VALUES (" + wartosci + ")";
                        com.ExecuteNonQuery();
                    }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                try { if (tr != null) tr.Rollback(); } catch { }
                MsgU.ErrorStandart("Nie wczytano danych do tabeli " + tabela + Environment.NewLine + ex.Message);
                return false;
            }
        }

        /// <summary>The answer to WM_COPYDATA sent by another program asking about the connection: 1 when it is open.</summary>
        public static IntPtr TestWndProcMsg(IntPtr lParam)
        {
            return new IntPtr(ConnectState == ConnectionState.Open ? 1 : 0);
        }
    }
}
