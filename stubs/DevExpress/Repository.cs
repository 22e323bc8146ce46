// Stand-in for DevExpress XtraEditors repository items (the settings behind each editor and grid cell),
// editor helper types (Controls, Mask) and DXValidationProvider, built on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, DropDown, Plus, Minus, Redo, Undo, Delete, OK, Search, Clear }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BestFitMode { None, BestFit, BestFitResizePopup }
    public enum SearchMode { None, OnlyInPopup, AutoComplete, AutoFilter, AutoSearch }

    /// <summary>A button of an editor; the WinForms control draws its own drop-down button.</summary>
    public class EditorButton { public EditorButton(ButtonPredefines kind) { } }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        /// <summary>
        /// The image index is ignored in this stub, unlike DevExpress, which keeps it as the item's
        /// ImageIndex.
        /// </summary>
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { }
        public string Description { get; set; }
        public object Value { get; set; }
        public override string ToString() => Description;
    }

    public class LookUpColumnInfo
    {
        ColumnSortOrder so;
        internal Action Changed;
        /// <summary>
        /// The width is ignored in this stub, unlike DevExpress, where it becomes the column's
        /// Width.
        /// </summary>
        public LookUpColumnInfo(string fieldName, int width) { FieldName = fieldName; }
        public string FieldName { get; set; }
        public ColumnSortOrder SortOrder { get { return so; } set { so = value; Changed?.Invoke(); } }
    }

    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);
    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor; the editor (or grid cell) using it is told of changes.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        internal Action Changed;
        internal void Ch() { Changed?.Invoke(); }
        bool ro;
        public string Name { get; set; }
        public bool ReadOnly { get { return ro; } set { ro = value; Ch(); } }
        public bool AutoHeight { get; set; } = true;
        public void BeginInit() { }
        public void EndInit() { Ch(); }
        /// <summary>The text shown for a value.</summary>
        internal virtual string DisplayText(object value) => new FormatInfo().Format(value);
        /// <summary>The values to pick from (list editors only).</summary>
        internal virtual List<Ent> Entries() => null;
    }

    public class RepositoryItemCollection : NotifyList<RepositoryItem> { }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int ml; char pc;
        public int MaxLength { get { return ml; } set { ml = value; Ch(); } }
        public char PasswordChar { get { return pc; } set { pc = value; Ch(); } }
        public string NullText { get; set; } = "";
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles st;
        public NotifyList<EditorButton> Buttons { get; } = new NotifyList<EditorButton>();
        public TextEditStyles TextEditStyle { get { return st; } set { st = value; Ch(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items.Changed = Ch; }
        public NotifyList<object> Items { get; } = new NotifyList<object>();
        public int DropDownRows { get; set; } = 7;
        internal override List<Ent> Entries() => Items.Select((o, i) => new Ent { V = o, T = DxU.Str(o), I = i }).ToList();
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemImageComboBox() { Items.Changed = Ch; }
        public NotifyList<ImageComboBoxItem> Items { get; } = new NotifyList<ImageComboBoxItem>();
        public int DropDownRows { get; set; } = 7;
        internal override List<Ent> Entries() => Items.Select((o, i) => new Ent { V = o.Value, T = o.Description, I = i }).ToList();
        internal override string DisplayText(object value) => Items.Where(x => DxU.Eq(x.Value, value)).Select(x => x.Description).FirstOrDefault() ?? "";
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
    {
        object ds; string dm = "", vm = "";
        public object DataSource { get { return ds; } set { ds = value; Ch(); } }
        public string DisplayMember { get { return dm; } set { dm = value ?? ""; Ch(); } }
        public string ValueMember { get { return vm; } set { vm = value ?? ""; Ch(); } }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public RepositoryItemLookUpEdit() { Columns.Changed = Ch; Columns.Added = c => c.Changed = Ch; }
        public NotifyList<LookUpColumnInfo> Columns { get; } = new NotifyList<LookUpColumnInfo>();
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public BestFitMode BestFitMode { get; set; }
        public SearchMode SearchMode { get; set; }

        /// <summary>The value of a field in a row of the data source (row index in source order).</summary>
        public object GetDataSourceValue(string fieldName, int rowIndex)
        {
            IList l = DxU.List(DataSource);
            return l == null || rowIndex < 0 || rowIndex >= l.Count ? null : DxU.Val(l[rowIndex], fieldName);
        }

        internal override string DisplayText(object value) => Entries().Where(e => DxU.Eq(e.V, value)).Select(e => e.T).FirstOrDefault() ?? "";

        /// <summary>A row per data source row, sorted by the first column with a sort order.</summary>
        internal override List<Ent> Entries()
        {
            var r = new List<Ent>();
            IList l = DxU.List(DataSource);
            if (l == null) return r;
            for (int i = 0; i < l.Count; i++)
                r.Add(new Ent { V = DxU.Val(l[i], ValueMember), T = DxU.Str(DxU.Val(l[i], DisplayMember)), I = i });
            var s = Columns.FirstOrDefault(c => c.SortOrder != ColumnSortOrder.None);
            if (s == null) return r;
            Func<Ent, object> k = e => DxU.Val(l[e.I], s.FieldName) is DBNull ? null : DxU.Val(l[e.I], s.FieldName);
            return (s.SortOrder == ColumnSortOrder.Ascending ? r.OrderBy(k, Comparer<object>.Default) : r.OrderByDescending(k, Comparer<object>.Default)).ToList();
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        internal override string DisplayText(object value) =>
            value is DateTime && Mask.UseMaskAsDisplayFormat && Mask.EditMask.Length > 0 ? ((DateTime)value).ToString(Mask.EditMask) : base.DisplayText(value);
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string cap = "";
        public string Caption { get { return cap; } set { cap = value; Ch(); } }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        string cap = "";
        public string Caption { get { return cap; } set { cap = value; Ch(); } }
        internal override string DisplayText(object value) => Caption.Length == 0 ? base.DisplayText(value) : Caption;
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemLookUpEditBase { }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical }

    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; } = ErrorType.Critical;
        public abstract bool Validate(Control control, object value);
    }

    public class ValidationRule : ValidationRuleBase
    {
        /// <summary>
        /// Every value passes in this stub, unlike DevExpress, whose ValidationRule tests the value
        /// against its ConditionOperator and compare values.
        /// </summary>
        public override bool Validate(Control control, object value) => true;
    }

    /// <summary>Checks editors against their rules and shows the rule's ErrorText next to each failing one.</summary>
    public class DXValidationProvider : Component, ISupportInitialize
    {
        readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        readonly ErrorProvider ep = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        public DXValidationProvider(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            if (rule == null) rules.Remove(control); else rules[control] = rule;
        }
        /// <summary>Checks every editor with a rule; true when all pass.</summary>
        public bool Validate() { bool ok = true; foreach (Control c in rules.Keys.ToList()) ok &= Validate(c); return ok; }
        public bool Validate(Control control)
        {
            ValidationRuleBase r;
            bool ok = !rules.TryGetValue(control, out r) || r.Validate(control, DxU.EditValue(control));
            ep.SetError(control, ok ? "" : r.ErrorText);
            return ok;
        }
    }
}
