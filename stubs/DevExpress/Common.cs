// Stand-in for DevExpress (shared parts: appearance, formats, menus, data enums, skins), built on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress
{
    /// <summary>A list that tells its owner when it changes.</summary>
    public class NotifyList<T> : Collection<T>
    {
        internal Action Changed;
        internal Action<T> Added;
        public void AddRange(IEnumerable<T> items)
        {
            Action c = Changed; Changed = null;
            foreach (T i in items) Add(i);
            Changed = c; c?.Invoke();
        }
        protected override void InsertItem(int i, T x) { base.InsertItem(i, x); Added?.Invoke(x); Changed?.Invoke(); }
        protected override void SetItem(int i, T x) { base.SetItem(i, x); Added?.Invoke(x); Changed?.Invoke(); }
        protected override void RemoveItem(int i) { base.RemoveItem(i); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    /// <summary>One entry of a list editor: value, text and its index in the data source.</summary>
    internal class Ent { public object V; public string T; public int I; }

    internal static class DxU
    {
        public static IList List(object ds) => ds == null ? null : ListBindingHelper.GetList(ds) as IList;

        public static object Val(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member)) return item;
            PropertyDescriptor p = TypeDescriptor.GetProperties(item).Find(member, true);
            return p == null ? null : p.GetValue(item);
        }

        static bool Num(object a) { TypeCode c = Convert.GetTypeCode(a); return c >= TypeCode.SByte && c <= TypeCode.Decimal; }

        public static bool Eq(object a, object b)
        {
            bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
            if (na || nb) return na == nb;
            if (a.Equals(b)) return true;
            try { if (Num(a) && Num(b)) return Convert.ToDecimal(a) == Convert.ToDecimal(b); } catch { }
            return a.ToString() == b.ToString();
        }

        public static string Str(object v) => v == null || v is DBNull ? "" : Convert.ToString(v);

        /// <summary>The value of an editor control (its EditValue, else its Text).</summary>
        public static object EditValue(Control c)
        {
            var p = c.GetType().GetProperty("EditValue");
            return p != null ? p.GetValue(c, null) : c.Text;
        }

        public static ContentAlignment Align(HorzAlignment h, ContentAlignment def) =>
            h == HorzAlignment.Near ? ContentAlignment.MiddleLeft : h == HorzAlignment.Center ? ContentAlignment.MiddleCenter
            : h == HorzAlignment.Far ? ContentAlignment.MiddleRight : def;
    }
}

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        /// <summary>
        /// FormatType is never read here, so a non-empty FormatString is applied to any value.
        /// DevExpress's FormatInfo applies FormatString only when FormatType is set to something
        /// other than None.
        /// </summary>
        internal string Format(object v)
        {
            if (v == null || v is DBNull) return "";
            if (string.IsNullOrEmpty(FormatString)) return v is DateTime ? ((DateTime)v).ToString("d") : v.ToString();
            try { return FormatString.Contains("{") ? string.Format(FormatString, v) : v is IFormattable ? ((IFormattable)v).ToString(FormatString, null) : v.ToString(); }
            catch { return v.ToString(); }
        }
    }

    public class TextOptions
    {
        internal AppearanceObject Owner;
        HorzAlignment h;
        public HorzAlignment HAlignment { get { return h; } set { h = value; Owner?.Ch(); } }
    }

    /// <summary>The look of a part (here its text alignment); the owner applies it.</summary>
    public class AppearanceObject
    {
        internal Action Changed;
        internal void Ch() { Changed?.Invoke(); }
        public AppearanceObject() { TextOptions = new TextOptions { Owner = this }; }
        public TextOptions TextOptions { get; }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item; shown as a ToolStripMenuItem whose click calls Click with this item as sender.</summary>
    public class DXMenuItem
    {
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public bool BeginGroup { get; set; }
        public event EventHandler Click;

        internal virtual ToolStripMenuItem Build()
        {
            var m = new ToolStripMenuItem(Caption);
            m.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty);
            return m;
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem> { }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal static void Fill(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (DXMenuItem i in items)
            {
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.Build());
            }
        }

        internal override ToolStripMenuItem Build()
        {
            var m = new ToolStripMenuItem(Caption);
            Fill(m.DropDownItems, Items);
            return m;
        }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() : base("") { }
        /// <summary>Shows the items as a context menu at the point of the control.</summary>
        internal void ShowPopup(Control control, Point p)
        {
            var m = new ContextMenuStrip();
            Fill(m.Items, Items);
            if (m.Items.Count > 0) m.Show(control, p);
        }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}
