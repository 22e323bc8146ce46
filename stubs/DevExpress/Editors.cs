// Stand-in for DevExpress XtraEditors controls: each derives from the System.Windows.Forms control that does its work.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        /// <summary>Mono's Application.Exit closes the forms without FormClosed; it is raised here, as .NET does.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && e.CloseReason == CloseReason.ApplicationExitCall && Type.GetType("Mono.Runtime") != null)
                OnFormClosed(new FormClosedEventArgs(e.CloseReason));
        }
    }
    public class XtraUserControl : UserControl { }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult r = MessageBox.Show(text, caption, buttons, icon);
            // Mono leaves its closed message form owned by the active form and undisposed; its finalizer
            // would detach it from the finalizer thread and crash the program, so it is disposed here.
            foreach (Form f in Application.OpenForms.Cast<Form>().SelectMany(o => o.OwnedForms).ToList())
                if (!f.Visible && f.GetType().DeclaringType == typeof(MessageBox)) f.Dispose();
            return r;
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { UseVisualStyleBackColor = true; }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed = () => TextAlign = DxU.Align(Appearance.TextOptions.HAlignment, TextAlign);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Here Vertical turns AutoSize off, so the label keeps its size and does not grow. In
        /// DevExpress, Vertical wraps the text and grows the label's height to fit.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get { return AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; } set { AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; } }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Props = CreateProps(); Props.Changed = Apply; }
        internal RepositoryItem Props;
        internal virtual RepositoryItem CreateProps() => new RepositoryItemTextEdit();
        public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)Props;
        internal virtual void Apply()
        {
            ReadOnly = Properties.ReadOnly;
            // In DevExpress, a MaxLength of 0 means no limit. Here it falls back to the TextBox
            // default, which caps the text at 32767 characters.
            MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            PasswordChar = Properties.PasswordChar;
        }
        public object EditValue { get { return Text; } set { Text = DxU.Str(value); } }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditValueChanged?.Invoke(this, e); }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; AcceptsReturn = true; ScrollBars = ScrollBars.Vertical; }
        internal override RepositoryItem CreateProps() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)Props;
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties.Changed = () => { Text = Properties.Caption; AutoCheck = !Properties.ReadOnly; }; }
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool ? (bool)value : value != null && !(value is DBNull) && Convert.ToBoolean(value); }
        }
        public event EventHandler EditValueChanged;
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); EditValueChanged?.Invoke(this, e); }
    }

    /// <summary>A drop-down list of entries (value, text); EditValue is the value of the chosen entry.</summary>
    public abstract class ListEditBase : ComboBox
    {
        internal RepositoryItem Props;
        List<Ent> ents = new List<Ent>();
        object val, last;
        bool busy;

        protected ListEditBase() { DropDownStyle = ComboBoxStyle.DropDownList; }
        internal void Init(RepositoryItem p) { Props = p; p.Changed = Refill; }
        internal virtual bool TextEditable => false;

        internal void Refill()
        {
            DropDownStyle = TextEditable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            ents = Props.Entries() ?? new List<Ent>();
            busy = true;
            BeginUpdate(); Items.Clear(); foreach (Ent e in ents) Items.Add(e.T); EndUpdate();
            busy = false;
            Sel();
        }

        void Sel()
        {
            int i = ents.FindIndex(e => DxU.Eq(e.V, val));
            if (SelectedIndex != i) SelectedIndex = i;
            if (i < 0 && TextEditable) Text = DxU.Str(val);
            Notify();
        }

        void Notify()
        {
            object v = EditValue;
            if (DxU.Eq(v, last)) return;
            last = v;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public object EditValue
        {
            get { int i = SelectedIndex; return i >= 0 && i < ents.Count ? ents[i].V : TextEditable && val != null ? Text : val; }
            set { val = value; Sel(); }
        }
        public event EventHandler EditValueChanged;

        /// <summary>Index of the chosen entry in the data source, -1 when none.</summary>
        internal int SourceIndex
        {
            get { int i = SelectedIndex; return i >= 0 && i < ents.Count ? ents[i].I : -1; }
            set { int i = ents.FindIndex(e => e.I == value); val = i >= 0 ? ents[i].V : null; Sel(); }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (busy || Props == null) return;
            int i = SelectedIndex;
            if (i >= 0 && i < ents.Count && Props.ReadOnly && !DxU.Eq(ents[i].V, val))
            {
                busy = true; SelectedIndex = ents.FindIndex(x => DxU.Eq(x.V, val)); busy = false;
                return;
            }
            if (i >= 0 && i < ents.Count) val = ents[i].V;
            base.OnSelectedIndexChanged(e);
            Notify();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!busy && TextEditable && SelectedIndex < 0) { val = Text; Notify(); }
        }
    }

    public class ComboBoxEdit : ListEditBase
    {
        public ComboBoxEdit() { Init(CreateProps()); }
        internal virtual RepositoryItem CreateProps() => new RepositoryItemComboBox();
        public RepositoryItemComboBox Properties => (RepositoryItemComboBox)Props;
        internal override bool TextEditable => Properties.TextEditStyle == TextEditStyles.Standard;
    }

    public class ImageComboBoxEdit : ListEditBase
    {
        public ImageComboBoxEdit() { Init(new RepositoryItemImageComboBox()); }
        public RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)Props;
    }

    public class LookUpEdit : ListEditBase
    {
        public LookUpEdit() { Init(new RepositoryItemLookUpEdit()); }
        public RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)Props;
        /// <summary>Index of the chosen row in the data source, -1 when none.</summary>
        public int ItemIndex { get { return SourceIndex; } set { SourceIndex = value; } }
    }

    /// <summary>A date picker; EditValue is a DateTime, or null shown as an empty box.</summary>
    public class DateEdit : DateTimePicker
    {
        bool nul = true, busy;
        public DateEdit() { Format = DateTimePickerFormat.Custom; Fmt(); }
        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();
        void Fmt() { CustomFormat = nul ? " " : "yyyy-MM-dd"; }
        public object EditValue
        {
            get { return nul ? null : (object)Value; }
            set
            {
                object old = EditValue;
                nul = !(value is DateTime);
                if (!nul)
                {
                    DateTime d = (DateTime)value;
                    busy = true;
                    // A date outside the picker's range is stored as the nearest limit, so
                    // EditValue can read back a different date than the one set (MinDate defaults
                    // to 1753-01-01). DevExpress's DateEdit keeps the date it is given.
                    Value = d < MinDate ? MinDate : d > MaxDate ? MaxDate : d;
                    busy = false;
                }
                Fmt();
                if (!Equals(old, EditValue)) EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public DateTime DateTime { get { return nul ? DateTime.MinValue : Value; } set { EditValue = value; } }
        public event EventHandler EditValueChanged;
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (busy) return;
            nul = false; Fmt();
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>A box with a drop-down list to tick; EditValue is the ticked values joined by ", " ("1, 3").</summary>
    public class CheckedComboBoxEdit : UserControl
    {
        readonly TextBox box = new TextBox { ReadOnly = true, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
        readonly Button btn = new Button { Dock = DockStyle.Right, Width = 18, TabStop = false };
        class Item { public object Value; public string Description; public CheckState CheckState; }
        List<Item> all = new List<Item>();
        string pending = "", last = "";

        public CheckedComboBoxEdit()
        {
            Height = 20;
            Controls.Add(box); Controls.Add(btn);
            btn.Click += (s, e) => ShowPopup();
            btn.Paint += (s, e) => ControlPaint.DrawComboButton(e.Graphics, btn.ClientRectangle, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            box.Click += (s, e) => ShowPopup();
            Properties.Changed = Refill;
        }
        public RepositoryItemCheckedComboBoxEdit Properties { get; } = new RepositoryItemCheckedComboBoxEdit();
        public event EventHandler EditValueChanged;

        void Refill()
        {
            var l = DxU.List(Properties.DataSource);
            all = l == null ? new List<Item>()
                : l.Cast<object>().Select(r => new Item { Value = DxU.Val(r, Properties.ValueMember), Description = DxU.Str(DxU.Val(r, Properties.DisplayMember)) }).ToList();
            if (all.Count > 0) Check(pending);
            ShowText();
        }

        void Check(string s)
        {
            var set = new HashSet<string>((s ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0));
            foreach (var i in all) i.CheckState = set.Contains(DxU.Str(i.Value)) ? CheckState.Checked : CheckState.Unchecked;
        }

        void ShowText()
        {
            box.Text = string.Join(", ", all.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Description));
            string v = DxU.Str(EditValue);
            if (v == last) return;
            last = v;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public object EditValue
        {
            get { return all.Count == 0 ? pending : string.Join(", ", all.Where(i => i.CheckState == CheckState.Checked).Select(i => DxU.Str(i.Value))); }
            set { pending = DxU.Str(value); Check(pending); ShowText(); }
        }
        public override string Text { get { return box.Text; } set { } }

        /// <summary>The list to tick drops down below the box; closing it takes the new value.</summary>
        void ShowPopup()
        {
            if (!Enabled || all.Count == 0) return;
            var lb = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, BorderStyle = BorderStyle.None, Enabled = !Properties.ReadOnly };
            foreach (var i in all) lb.Items.Add(i.Description, i.CheckState == CheckState.Checked);
            lb.ItemCheck += (s, e) => all[e.Index].CheckState = e.NewValue;
            lb.Size = new Size(Math.Max(Width, all.Max(i => TextRenderer.MeasureText(i.Description, lb.Font).Width) + 40), Math.Min(all.Count, 12) * (Math.Max(lb.ItemHeight, lb.Font.Height) + 5) + 4);
            var dd = new ToolStripDropDown { Padding = Padding.Empty };
            dd.Items.Add(new ToolStripControlHost(lb) { AutoSize = false, Size = lb.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            // Focus goes back to the box: on Mono the list would keep it, and the control focused before the popup would get no keys.
            dd.Closed += (s, e) => { box.Focus(); pending = DxU.Str(EditValue); ShowText(); };
            dd.Show(this, new Point(0, Height));
            lb.Focus();
        }
    }

    public class HyperLinkEdit : LinkLabel
    {
        object ev;
        public HyperLinkEdit() { AutoSize = true; Properties.Changed = Apply; }
        public RepositoryItemHyperLinkEdit Properties { get; } = new RepositoryItemHyperLinkEdit();
        void Apply() { Text = string.IsNullOrEmpty(Properties.Caption) ? DxU.Str(ev) : Properties.Caption; }
        public object EditValue { get { return ev; } set { ev = value; Apply(); } }
        public event OpenLinkEventHandler OpenLink;
        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            // Only OpenLink is raised here and nothing is opened. DevExpress's HyperLinkEdit also
            // opens the link itself unless a handler sets Handled.
            OpenLink?.Invoke(this, new OpenLinkEventArgs(EditValue));
        }
    }

    /// <summary>A group of radio buttons; the program makes one and shows none.</summary>
    public class RadioGroup : Panel { }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        SplitPanelVisibility pv;
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        /// <summary>True: panels side by side; false: Panel1 above Panel2.</summary>
        public bool Horizontal { get { return Orientation == Orientation.Vertical; } set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; } }
        public int SplitterPosition { get { return SplitterDistance; } set { try { SplitterDistance = value; } catch (Exception) { } } }
        public SplitPanelVisibility PanelVisibility
        {
            get { return pv; }
            set { pv = value; Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }
    }
}
