using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Pelmeto.Utils
{
    /// <summary>Fills DevExpress editors from a table with the columns Id and Nazwa.</summary>
    public static class DevU
    {
        static DataTable ZZerowym(DataTable dt, string zerowyWiersz)
        {
            dt = dt ?? new DataTable();
            if (!dt.Columns.Contains("Id")) dt.Columns.Add("Id", typeof(int));
            if (!dt.Columns.Contains("Nazwa")) dt.Columns.Add("Nazwa", typeof(string));
            if (zerowyWiersz != null)
            {
                DataRow r = dt.NewRow();
                r["Id"] = 0;
                r["Nazwa"] = zerowyWiersz;
                dt.Rows.InsertAt(r, 0);
            }
            return dt;
        }

        /// <summary>A lookup of the rows, with a first row (Id 0) captioned zerowyWiersz when given, showing editValue.</summary>
        public static void TableToLookUp(DataTable dt, LookUpEdit look, string zerowyWiersz, object editValue)
        {
            look.Properties.DataSource = null;
            look.Properties.Columns.Clear();
            look.Properties.DataSource = ZZerowym(dt, zerowyWiersz);
            look.Properties.DisplayMember = "Nazwa";
            look.Properties.ValueMember = "Id";
            look.Properties.ShowHeader = false;
            look.Properties.Columns.Add(new LookUpColumnInfo("Nazwa", 0));
            look.EditValue = editValue;
        }

        /// <summary>A lookup for a grid column, with the row Id 0 captioned zerowyWiersz when given.</summary>
        public static RepositoryItemLookUpEdit TableToRepLookUp(DataTable dt, string zerowyWiersz)
        {
            RepositoryItemLookUpEdit rep = new RepositoryItemLookUpEdit();
            rep.DataSource = ZZerowym(dt, zerowyWiersz);
            rep.DisplayMember = "Nazwa";
            rep.ValueMember = "Id";
            rep.ShowHeader = false;
            rep.Columns.Add(new LookUpColumnInfo("Nazwa", 0));
            return rep;
        }

        /// <summary>A list to tick; its value is the ticked ids as text ("1, 3"), editValue ticks them again.</summary>
        public static void TableToCheckedCombo(DataTable dt, CheckedComboBoxEdit combo, object editValue)
        {
            combo.Properties.DataSource = null;
            combo.Properties.DataSource = ZZerowym(dt, null);
            combo.Properties.DisplayMember = "Nazwa";
            combo.Properties.ValueMember = "Id";
            combo.EditValue = editValue == null ? "" : editValue.ToString();
            combo.Visible = true;
        }
    }
}
