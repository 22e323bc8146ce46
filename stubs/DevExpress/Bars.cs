// Stand-in for DevExpress XtraBars and XtraNavBar: a BarManager lays out its bars as MenuStrip (main menu),
// StatusStrip (status bar) and ToolStrips in its dock controls; a NavBarControl is a panel of group headers and links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>A place where an item is shown; each shown copy is a ToolStripItem.</summary>
    public class BarItemLink
    {
        bool vis = true;
        internal readonly List<ToolStripItem> T = new List<ToolStripItem>();
        internal BarItemLink(BarItem item) { Item = item; item.links.Add(this); }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public bool Visible { get { return vis; } set { vis = value; Item.Upd(); } }
    }

    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal Action Changed;
        public BarItemLink Add(BarItem item) => Add(item, false);
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = new BarItemLink(item) { BeginGroup = beginGroup }; Add(l); return l; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int i, BarItemLink x) { base.InsertItem(i, x); Changed?.Invoke(); }
        protected override void RemoveItem(int i) { base.RemoveItem(i); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    /// <summary>The designer's list of links: each one added becomes a link in ItemLinks.</summary>
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        readonly BarItemLinkCollection links;
        internal LinksInfo(BarItemLinkCollection l) { links = l; }
        public void AddRange(LinkPersistInfo[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int i, LinkPersistInfo x) { base.InsertItem(i, x); links.Add(x.Item, x.BeginGroup); }
    }

    public class BarItem : Component
    {
        internal readonly List<BarItemLink> links = new List<BarItemLink>();
        string cap = ""; bool en = true; string hint;
        BarItemVisibility vis;
        public string Caption { get { return cap; } set { cap = value ?? ""; Upd(); } }
        public bool Enabled { get { return en; } set { en = value; Upd(); } }
        public BarItemVisibility Visibility { get { return vis; } set { vis = value; Upd(); } }
        public string Hint { get { return hint; } set { hint = value; Upd(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;

        internal void Click(BarItemLink l)
        {
            OnClick(l);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
        internal virtual void OnClick(BarItemLink l) { }

        internal void Upd() { foreach (var l in links) foreach (var t in l.T) Apply(t, l); }

        internal virtual void Apply(ToolStripItem t, BarItemLink l)
        {
            if (!(t is ToolStripControlHost)) t.Text = Caption;
            t.Enabled = Enabled;
            t.Visible = l.Visible && Visibility != BarItemVisibility.Never && Visibility != BarItemVisibility.OnlyInCustomizing;
            t.ToolTipText = Hint;
        }

        /// <summary>A new shown copy for a link: in a menu (0), a toolbar (1) or the status bar (2).</summary>
        internal ToolStripItem Create(BarItemLink l, int place)
        {
            ToolStripItem t = Make(l, place);
            l.T.Add(t);
            Apply(t, l);
            return t;
        }

        internal virtual ToolStripItem Make(BarItemLink l, int place)
        {
            ToolStripItem t = place == 0 ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            t.Click += (s, e) => Click(l);
            return t;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Caption = caption; manager?.Items.Add(this); }
    }

    public class BarStaticItem : BarItem
    {
        internal override ToolStripItem Make(BarItemLink l, int place) => place == 2 ? new ToolStripStatusLabel() : (ToolStripItem)new ToolStripLabel();
    }

    public class BarCheckItem : BarItem
    {
        bool chk;
        public event ItemClickEventHandler CheckedChanged;
        public bool Checked
        {
            get { return chk; }
            set
            {
                if (chk == value) return;
                chk = value; Upd();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }
        internal override void OnClick(BarItemLink l) { Checked = !Checked; }
        internal override void Apply(ToolStripItem t, BarItemLink l)
        {
            base.Apply(t, l);
            if (t is ToolStripMenuItem) ((ToolStripMenuItem)t).Checked = chk;
            if (t is ToolStripButton) ((ToolStripButton)t).Checked = chk;
        }
    }

    /// <summary>A menu of its own links.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { ItemLinks.Changed = Rebuild; LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; }
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        internal override ToolStripItem Make(BarItemLink l, int place)
        {
            var t = place == 0 ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            Fill(t);
            return t;
        }

        void Fill(ToolStripDropDownItem t)
        {
            foreach (var l in ItemLinks)
            {
                if (l.BeginGroup && t.DropDownItems.Count > 0) t.DropDownItems.Add(new ToolStripSeparator());
                t.DropDownItems.Add(l.Item.Create(l, 0));
            }
        }

        void Rebuild()
        {
            foreach (var l in ItemLinks) l.T.Clear();
            foreach (var t in links.SelectMany(x => x.T).OfType<ToolStripDropDownItem>()) { t.DropDownItems.Clear(); Fill(t); }
        }
    }

    /// <summary>An editor in a bar: a combo box for combo settings, else a text box.</summary>
    public class BarEditItem : BarItem
    {
        object ev; bool busy;
        public RepositoryItem Edit { get; set; }
        public int Width { get; set; } = 100;
        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get { return ev; }
            set { if (DxU.Eq(ev, value)) return; ev = value; Upd(); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        internal override ToolStripItem Make(BarItemLink l, int place)
        {
            var rc = Edit as RepositoryItemComboBox;
            if (rc != null)
            {
                var c = new ToolStripComboBox { DropDownStyle = rc.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList, AutoSize = false, Width = Width };
                // Items are copied once, when the combo is created; later changes to the
                // repository item's Items do not reach it in this stub, whereas a DevExpress combo
                // editor reads its current item list.
                c.Items.AddRange(rc.Items.ToArray());
                c.SelectedIndexChanged += (s, e) => { if (!busy) EditValue = c.SelectedItem; };
                return c;
            }
            // Any repository item other than a combo box, such as a date or spin edit, becomes a
            // plain text box in this stub, so a value typed there always makes EditValue a string,
            // unlike DevExpress, where the editor keeps its own value type.
            var tb = new ToolStripTextBox { AutoSize = false, Width = Width };
            tb.TextChanged += (s, e) => { if (!busy) EditValue = tb.Text; };
            return tb;
        }

        internal override void Apply(ToolStripItem t, BarItemLink l)
        {
            base.Apply(t, l);
            busy = true;
            var c = t as ToolStripComboBox;
            if (c != null)
            {
                int i = 0;
                while (i < c.Items.Count && !DxU.Eq(c.Items[i], ev)) i++;
                if (i < c.Items.Count) c.SelectedIndex = i; else c.Text = DxU.Str(ev);
            }
            else if (t is ToolStripTextBox && t.Text != DxU.Str(ev)) t.Text = DxU.Str(ev);
            busy = false;
        }
    }

    public class BarOptions
    {
        internal Bar Owner;
        bool hidden;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        /// <summary>
        /// In this stub, DrawDragBorder and the other option flags above it are only stored:
        /// toolbars here always hide their grip and cannot be customized, whereas in DevExpress a
        /// bar with DrawDragBorder set shows a drag handle.
        /// </summary>
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
        public bool Hidden { get { return hidden; } set { hidden = value; Owner?.Show(); } }
    }

    public class Bar : Component
    {
        bool vis = true;
        internal ToolStrip Strip;
        public Bar() { OptionsBar = new BarOptions { Owner = this }; ItemLinks.Changed = () => { if (Strip != null) Fill(); }; LinksPersistInfo = new LinksInfo(ItemLinks); }
        public Bar(BarManager manager) : this() { manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        internal BarManager Manager;
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; }
        public bool Visible { get { return vis; } set { vis = value; Show(); } }
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        internal int Place => Manager != null && Manager.MainMenu == this ? 0 : Manager != null && Manager.StatusBar == this ? 2 : 1;

        internal void Show()
        {
            if (Strip == null) return;
            Strip.Visible = vis && !OptionsBar.Hidden;
            Strip.Tag = vis && !OptionsBar.Hidden;
            (Strip.Parent as BarDockControl)?.Fit();
        }

        internal ToolStrip Make()
        {
            Strip = Place == 0 ? new MenuStrip() : Place == 2 ? new StatusStrip { SizingGrip = false } : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            Strip.Text = Text;
            Fill();
            return Strip;
        }

        void Fill()
        {
            foreach (var l in ItemLinks) l.T.Clear();
            Strip.Items.Clear();
            foreach (var l in ItemLinks)
            {
                if (l.BeginGroup && Strip.Items.Count > 0) Strip.Items.Add(new ToolStripSeparator());
                Strip.Items.Add(l.Item.Create(l, Place));
            }
        }
    }

    /// <summary>A strip of the form's edge that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        internal void Fit()
        {
            var strips = Controls.OfType<ToolStrip>().Where(s => !(s.Tag is bool) || (bool)s.Tag).ToList();
            if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = strips.Sum(s => s.Width);
            else Height = strips.Sum(s => s.Height);
        }
    }

    public class StandaloneBarDockControl : BarDockControl { }

    public class BarManager : Component, ISupportInitialize
    {
        Control form; bool init, built;
        public BarManager() { Bars = new BarCollection(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public BarCollection Bars { get; }
        public BarItems Items { get; } = new BarItems();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        /// <summary>
        /// These customization switches and LayoutVersion are only stored in this stub; nothing
        /// here offers customization or saves a layout, as the DevExpress BarManager can.
        /// </summary>
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public string LayoutVersion { get; set; }

        public Control Form
        {
            get { return form; }
            set { form = value; if (form != null) form.HandleCreated += (s, e) => { if (!built) Build(); }; }
        }
        public void BeginInit() { init = true; }
        public void EndInit() { init = false; Build(); }

        /// <summary>Makes a strip for each bar and docks it in its dock control (the form's edge when none).</summary>
        internal void Build()
        {
            if (init || form == null) return;
            built = true;
            var done = new HashSet<Control>();
            var onForm = new List<ToolStrip>();
            foreach (Bar b in Bars.OrderBy(b => b.Place == 0 ? 0 : 1).ThenBy(b => b.DockRow).ThenBy(b => b.DockCol))
            {
                if (b.Strip != null) b.Strip.Parent?.Controls.Remove(b.Strip);
                ToolStrip s = b.Make();
                // A bar with DockStyle None, which DevExpress shows floating at FloatLocation, is
                // docked at the top in this stub, and FloatLocation is ignored; the status bar
                // always goes to the bottom, whatever its DockStyle.
                DockStyle d = b.DockStyle == BarDockStyle.Bottom || b.Place == 2 ? DockStyle.Bottom
                    : b.DockStyle == BarDockStyle.Left ? DockStyle.Left : b.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
                Control target = b.DockStyle == BarDockStyle.Standalone && b.StandaloneBarDockControl != null ? b.StandaloneBarDockControl
                    : (Control)DockControls.FirstOrDefault(c => !(c is StandaloneBarDockControl) && c.Dock == d) ?? form;
                if (d == DockStyle.Left || d == DockStyle.Right) { s.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow; }
                s.Dock = target is StandaloneBarDockControl ? DockStyle.Top : d;
                target.Controls.Add(s);
                if (target != form) s.BringToFront(); else onForm.Add(s);
                if (b.Place == 0 && form is Form && ((Form)form).MainMenuStrip == null) ((Form)form).MainMenuStrip = (MenuStrip)s;
                b.Show();
                s.SizeChanged += (o, e) => (s.Parent as BarDockControl)?.Fit();
                done.Add(target);
            }
            foreach (var c in done.OfType<BarDockControl>()) c.Fit();
            for (int i = onForm.Count - 1; i >= 0; i--) onForm[i].SendToBack();
        }

        public class BarCollection : Collection<Bar>
        {
            readonly BarManager m;
            internal BarCollection(BarManager o) { m = o; }
            public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
            public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
            protected override void InsertItem(int i, Bar x) { base.InsertItem(i, x); x.Manager = m; if (m.built) m.Build(); }
        }

        public class BarItems : Collection<BarItem> { public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); } }
    }
}

namespace DevExpress.XtraNavBar
{
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; }
    }

    public class NavBarItem : Component
    {
        string cap = ""; bool vis = true;
        internal NavBarControl Nav;
        public NavBarItem() { }
        public string Caption { get { return cap; } set { cap = value; Nav?.Rebuild(); } }
        public bool Visible { get { return vis; } set { vis = value; Nav?.Rebuild(); } }
        public string Name { get; set; }
        public event NavBarLinkEventHandler LinkClicked;
        internal void Raise(NavBarItemLink l) { LinkClicked?.Invoke(this, new NavBarLinkEventArgs(l)); }
    }

    public class NavBarItemLinkCollection : Collection<NavBarItemLink>
    {
        internal NavBarGroup Group;
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public void AddRange(NavBarItemLink[] links) { foreach (var l in links) Add(l); }
        protected override void InsertItem(int i, NavBarItemLink x) { base.InsertItem(i, x); Group.Nav?.Rebuild(); }
        protected override void RemoveItem(int i) { base.RemoveItem(i); Group.Nav?.Rebuild(); }
    }

    public class NavBarGroup : Component
    {
        string cap = ""; bool exp = true, vis = true;
        internal NavBarControl Nav;
        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection { Group = this }; }
        public NavBarItemLinkCollection ItemLinks { get; }
        public string Caption { get { return cap; } set { cap = value; Nav?.Rebuild(); } }
        public bool Expanded { get { return exp; } set { exp = value; Nav?.Rebuild(); } }
        public bool Visible { get { return vis; } set { vis = value; Nav?.Rebuild(); } }
        public string Name { get; set; }
    }

    /// <summary>Group headers (click to fold) with the links of their visible items below each.</summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        bool init;
        public NavBarControl()
        {
            AutoScroll = true; BackColor = SystemColors.Window;
            Groups = new NavCollection<NavBarGroup>(g => g.Nav = this, Rebuild);
            Items = new NavCollection<NavBarItem>(i => i.Nav = this, Rebuild);
        }
        public NavCollection<NavBarGroup> Groups { get; }
        public NavCollection<NavBarItem> Items { get; }
        public NavBarGroup ActiveGroup { get; set; }
        public void BeginInit() { init = true; }
        public void EndInit() { init = false; Rebuild(); }

        internal void Rebuild()
        {
            if (init) return;
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToList()) c.Dispose();
            int y = 0, w = ClientSize.Width;
            foreach (var g in Groups.Where(g => g.Visible))
            {
                var h = new Label { Text = g.Caption, Font = new Font(Font, FontStyle.Bold), BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight,
                    TextAlign = ContentAlignment.MiddleLeft, Bounds = new Rectangle(0, y, w, 22), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top, Cursor = Cursors.Hand };
                h.Click += (s, e) => g.Expanded = !g.Expanded;
                Controls.Add(h);
                y += 24;
                if (!g.Expanded) continue;
                foreach (var l in g.ItemLinks.Where(l => l.Item.Visible))
                {
                    var ll = new LinkLabel { Text = l.Item.Caption, AutoSize = true, Location = new Point(12, y + 2) };
                    var link = l;
                    ll.LinkClicked += (s, e) => link.Item.Raise(link);
                    Controls.Add(ll);
                    y += 22;
                }
                y += 4;
            }
            ResumeLayout();
        }
    }

    public class NavCollection<T> : Collection<T>
    {
        readonly Action<T> own; readonly Action ch;
        internal NavCollection(Action<T> o, Action c) { own = o; ch = c; }
        public void AddRange(T[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int i, T x) { base.InsertItem(i, x); own(x); ch(); }
        protected override void RemoveItem(int i) { base.RemoveItem(i); ch(); }
    }
}
