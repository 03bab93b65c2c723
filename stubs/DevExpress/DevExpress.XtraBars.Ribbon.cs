// Stand-in for DevExpress.XtraBars.Ribbon (DevExpress WinForms): the ribbon is a WinForms control with a strip of page
// headers over a panel that shows the groups of the selected page, each group a captioned box holding a tool strip
// of its links (large buttons show their large glyph above the caption), the panel scrolling sideways when the groups
// are wider than the ribbon; the status bar is a WinForms StatusStrip of links. A click on a page header selects the
// page, a click on a button clicks its item. Ribbon.ViewInfo gives the bounds of the shown panel and groups.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>
    /// Pages, groups and link collections call Rebuild through their Changed hooks. Rebuild
    /// reassigns each page's and group's owner and recreates the header buttons and group boxes
    /// from scratch. Between BeginInit and EndInit it does nothing, and the last EndInit runs it
    /// once.
    /// </summary>
    [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, List = 8, All = 15 }

    public partial class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }

        /// <summary>A key that is an enabled ribbon item's shortcut clicks the item.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            BarItem item = Ribbon?.Manager.Items.FirstOrDefault(i => i.ItemShortcut != null && i.ItemShortcut.Key == keyData && i.Enabled && i.Visibility != BarItemVisibility.Never);
            if (item == null) return base.ProcessCmdKey(ref msg, keyData);
            item.PerformClick();
            return true;
        }
    }

    public partial class RibbonQuickAccessToolbar { public bool ShowCustomizeItem { get; set; } = true; }

    public partial class RibbonPageCollection : Collection<RibbonPage>
    {
        internal Action Changed;
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        protected override void InsertItem(int index, RibbonPage item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public partial class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        internal Action Changed;
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        protected override void InsertItem(int index, RibbonPageGroup item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    /// <summary>The items of a ribbon: each one joins the ribbon's bar manager.</summary>
    public partial class RibbonBarItems : Collection<BarItem>
    {
        readonly RibbonControl ribbon;
        internal RibbonBarItems(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            item.Manager = ribbon.Manager;
            if (!ribbon.Manager.Items.Contains(item)) ribbon.Manager.Items.Add(item);
        }
    }

    public partial class RibbonPage : Component
    {
        string text = "";
        bool visible = true;
        internal RibbonControl Ribbon;
        public RibbonPage() { Groups.Changed = () => Ribbon?.Rebuild(); }
        public RibbonPageGroupCollection Groups { get; } = new RibbonPageGroupCollection();
        public string Name { get; set; }
        public object Tag { get; set; }
        [Localizable(true)] public string Text { get { return text; } set { text = value ?? ""; Ribbon?.Rebuild(); } }
        public bool Visible { get { return visible; } set { if (visible == value) return; visible = value; Ribbon?.Rebuild(); } }
    }

    public partial class RibbonPageGroup : Component
    {
        string text = "";
        bool visible = true;
        internal RibbonPage Page;
        public RibbonPageGroup() { ItemLinks.Changed += (s, e) => Page?.Ribbon?.Rebuild(); }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool AllowMinimize { get; set; } = true;
        /// <summary>
        /// In this stub no caption button is ever drawn on a group box, whatever this property
        /// holds. In DevExpress it shows the group's caption button.
        /// </summary>
        public bool ShowCaptionButton { get; set; } = true;
        [Localizable(true)] public string Text { get { return text; } set { text = value ?? ""; Page?.Ribbon?.ShowGroup(this); } }
        public bool Visible { get { return visible; } set { if (visible == value) return; visible = value; Page?.Ribbon?.ShowGroup(this); } }
    }

    public partial class RibbonControl : Control, ISupportInitialize
    {
        readonly ToolStrip header = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System };
        readonly FlowLayoutPanel body = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, Padding = new Padding(2) };
        readonly List<GroupBox> boxes = new List<GroupBox>();
        RibbonPage selected;
        RibbonBarItems items;
        int initializing;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 130;
            Controls.Add(body);
            Controls.Add(header);
            Pages.Changed = Rebuild;
            PageHeaderItemLinks.Changed += (s, e) => Rebuild();
            // This button is not added to the manager or shown anywhere in this stub, so it never
            // minimizes the ribbon as it does in DevExpress.
            ExpandCollapseItem = new BarButtonItem();
            // The ribbon's own Paint handlers draw over the groups' panel, in the ribbon's coordinates.
            body.Paint += (s, e) =>
            {
                e.Graphics.TranslateTransform(-body.Left, -body.Top);
                OnPaint(new PaintEventArgs(e.Graphics, new Rectangle(Point.Empty, Size)));
                e.Graphics.ResetTransform();
            };
        }

        public BarManager Manager { get; } = new BarManager();
        public RibbonPageCollection Pages { get; } = new RibbonPageCollection();
        public RibbonBarItems Items { get { return items ?? (items = new RibbonBarItems(this)); } }
        public List<BarManagerCategory> Categories { get { return Manager.Categories; } }
        public RepositoryItemCollection RepositoryItems { get { return Manager.RepositoryItems; } }
        public BarItemLinkCollection PageHeaderItemLinks { get; } = new BarItemLinkCollection();
        public BarButtonItem ExpandCollapseItem { get; }
        /// <summary>
        /// This stub shows no quick access toolbar, and neither ShowCustomizeItem nor
        /// ShowToolbarCustomizeItem changes anything. DevExpress draws the toolbar and its
        /// customize button.
        /// </summary>
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public RibbonStatusBar StatusBar { get; set; }
        public BarAndDockingController Controller { get { return Manager.Controller; } set { Manager.Controller = value; } }
        public int MaxItemId { get { return Manager.MaxItemId; } set { Manager.MaxItemId = value; } }
        public event EventHandler SelectedPageChanged;

        public RibbonPage SelectedPage
        {
            get { return selected; }
            set
            {
                if (selected == value) return;
                selected = value;
                Rebuild();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The bounds of the groups' panel and of each shown group, in the ribbon's coordinates.</summary>
        public RibbonViewInfo ViewInfo
        {
            get
            {
                var groups = new RibbonPageGroupViewInfoCollection();
                foreach (GroupBox b in boxes.Where(b => b.Visible))
                    groups.Add(new RibbonPageGroupViewInfo((RibbonPageGroup)b.Tag, new Rectangle(b.Left + body.Left, b.Top + body.Top, b.Width, b.Height)));
                return new RibbonViewInfo(new RibbonPanelViewInfo(body.Bounds, groups));
            }
        }

        /// <summary>Shows the page headers and the groups of the selected page.</summary>
        internal void Rebuild()
        {
            if (initializing > 0) return;
            foreach (RibbonPage p in Pages) { p.Ribbon = this; foreach (RibbonPageGroup g in p.Groups) g.Page = p; }
            if (selected != null && !Pages.Contains(selected)) selected = null;
            if (selected == null && Pages.Count > 0) selected = Pages.FirstOrDefault(p => p.Visible) ?? Pages[0];   // the first page is shown, not a change

            header.SuspendLayout();
            foreach (var l in PageHeaderItemLinks) l.Hide();
            header.Items.Clear();
            foreach (RibbonPage p in Pages)
            {
                RibbonPage page = p;
                header.Items.Add(new ToolStripButton(p.Text, null, (s, e) => SelectedPage = page) { Checked = p == selected, Available = p.Visible });
            }
            foreach (var l in PageHeaderItemLinks) { ToolStripItem t = l.Show(false); t.Alignment = ToolStripItemAlignment.Right; header.Items.Add(t); }
            header.ResumeLayout();

            body.SuspendLayout();
            foreach (GroupBox b in boxes)
                foreach (ToolStrip strip in b.Controls.OfType<ToolStrip>()) foreach (var l in ((RibbonPageGroup)b.Tag).ItemLinks) if (l.Shown?.Owner == strip) l.Hide();
            body.Controls.Clear();
            foreach (GroupBox b in boxes) b.Dispose();
            boxes.Clear();
            if (selected != null)
                foreach (RibbonPageGroup g in selected.Groups)
                {
                    var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true, Location = new Point(3, 16), RenderMode = ToolStripRenderMode.System, CanOverflow = false };
                    g.ItemLinks.ShowIn(strip.Items, false, true);
                    var box = new GroupBox { Text = g.Text, Tag = g, Visible = g.Visible, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Margin = new Padding(2) };
                    box.Controls.Add(strip);
                    boxes.Add(box);
                    body.Controls.Add(box);
                }
            body.ResumeLayout();
            body.PerformLayout();   // again: a strip that took its size while its box was laid out left the box narrower
            body.Invalidate();
        }

        /// <summary>Shows a group's caption and visibility where it is shown.</summary>
        internal void ShowGroup(RibbonPageGroup group)
        {
            foreach (GroupBox b in boxes.Where(b => b.Tag == group)) { b.Text = group.Text; b.Visible = group.Visible; }
            body.Invalidate();
        }

        public void BeginInit() { initializing++; }
        public void EndInit() { if (--initializing == 0) Rebuild(); }
    }

    /// <summary>The status bar of a ribbon form: its links shown in a StatusStrip.</summary>
    public partial class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            ItemLinks.Changed += (s, e) => ItemLinks.ShowIn(Items, false);
        }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public RibbonControl Ribbon { get; set; }
        public RibbonHitInfo CalcHitInfo(Point pt)
        {
            ToolStripItem t = GetItemAt(pt);
            return new RibbonHitInfo { Item = t == null ? null : ItemLinks.FirstOrDefault(l => l.Shown == t) };
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public partial class RibbonHitInfo
    {
        public BarItemLink Item { get; internal set; }
    }

    public partial class RibbonViewInfo
    {
        internal RibbonViewInfo(RibbonPanelViewInfo panel) { Panel = panel; }
        public RibbonPanelViewInfo Panel { get; }
    }

    public partial class RibbonPanelViewInfo
    {
        internal RibbonPanelViewInfo(Rectangle bounds, RibbonPageGroupViewInfoCollection groups) { Bounds = bounds; Groups = groups; }
        public Rectangle Bounds { get; }
        public RibbonPageGroupViewInfoCollection Groups { get; }
    }

    public partial class RibbonPageGroupViewInfo
    {
        internal RibbonPageGroupViewInfo(RibbonPageGroup group, Rectangle bounds) { PageGroup = group; Bounds = bounds; }
        public RibbonPageGroup PageGroup { get; }
        public Rectangle Bounds { get; }
    }

    public partial class RibbonPageGroupViewInfoCollection : List<RibbonPageGroupViewInfo> { }
}
