using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Pelmeto.Utils;

namespace Pelmeto
{
    /// <summary>Słowniki wzorców wydruku Subiekta (tabela wy_Wzorzec) dla siatki FrmKonfigDok.</summary>
    public static class PatternLookups
    {
        /// <summary>Wypełnia słownik wzorcami danego typu; pierwszy wiersz o Id 0 oznacza brak wyboru.</summary>
        public static void WzorceToLookUpRepository(int typWzorca, RepositoryItemLookUpEdit look)
        {
            DataTable dt = MsSqlU.ExeComToDataTable("SELECT wzw_Id AS 'Id', wzw_Nazwa AS 'Nazwa' FROM wy_Wzorzec WHERE wzw_Typ = @typ ORDER BY wzw_Nazwa",
                new SqlParameter("@typ", typWzorca));
            if (dt == null) return;
            DataRow dr = dt.NewRow();
            dr["Id"] = 0;
            dr["Nazwa"] = ConstU.NieWybrCombo;
            dt.Rows.InsertAt(dr, 0);

            look.DataSource = dt;
            look.DisplayMember = "Nazwa";
            look.ValueMember = "Id";
            look.Columns.Clear();
            look.Columns.Add(new LookUpColumnInfo("Nazwa", 0));
        }
    }
}
