// Stand-in for DevExpress.XtraBars (DevExpress WinForms): bar items that click and check, and popup menus
// shown as WinForms context menus.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public partial class BarAndDockingController : Component
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>The docking area of a form edge that bars stand in, as large as its bars.</summary>
    public partial class BarDockControl : Panel { public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; } }

    public partial class BarManager : Component, ISupportInitialize
    {
        public BarManager() { }
        public BarManager(IContainer container) { container?.Add(this); }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public BarAndDockingController Controller { get; set; }
        public int MaxItemId { get; set; }
        /// <summary>
        /// BeginInit does nothing in this stub, while the DevExpress BarManager holds back layout
        /// and updates from BeginInit until EndInit is called.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { foreach (Bar bar in Bars) bar.Attach(); }
    }

    public partial class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; item.links.Add(this); }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
    }

    public partial class BarItem : Component
    {
        static readonly object itemClick = new object();
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        public string Hint { get; set; }
        public Image Glyph { get { return glyph; } set { glyph = value; OnChanged(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public SuperToolTip SuperTip { get; set; }
        public BarManager Manager { get; set; }
        public event ItemClickEventHandler ItemClick { add { Events.AddHandler(itemClick, value); } remove { Events.RemoveHandler(itemClick, value); } }
        public virtual void PerformClick() { OnClick(null); }
        protected internal virtual void OnClick(BarItemLink link)
        {
            if (Enabled) ((ItemClickEventHandler)Events[itemClick])?.Invoke(this, new ItemClickEventArgs(this, link));
        }
    }

    public partial class BarButtonItem : BarItem { }

    /// <summary>A check item; items of one GroupIndex above 0 in the same menu are exclusive.</summary>
    public partial class BarCheckItem : BarItem
    {
        static readonly object checkedChanged = new object();
        bool isChecked;
        internal PopupMenu Owner;
        public int GroupIndex { get; set; }
        public event ItemClickEventHandler CheckedChanged { add { Events.AddHandler(checkedChanged, value); } remove { Events.RemoveHandler(checkedChanged, value); } }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && GroupIndex > 0 && Owner != null)
                    foreach (BarCheckItem other in Owner.ItemLinks.Select(l => l.Item).OfType<BarCheckItem>())
                        if (other != this && other.GroupIndex == GroupIndex) other.Checked = false;
                OnChanged();
                ((ItemClickEventHandler)Events[checkedChanged])?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        protected internal override void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            if (GroupIndex > 0) Checked = true; else Checked = !Checked;
            base.OnClick(link);
        }
    }

    /// <summary>A popup menu of bar items, shown as a ContextMenuStrip built from its links when it pops up.</summary>
    public partial class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip strip;
        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }
        public PopupMenu(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        BarItemLinkCollection links;
        public BarItemLinkCollection ItemLinks { get { return links ?? (links = new BarItemLinkCollection { Inserted = l => { if (l.Item is BarCheckItem) ((BarCheckItem)l.Item).Owner = this; } }); } }
        public bool Visible { get { return strip != null && strip.Visible; } }
        public event CancelEventHandler BeforePopup;

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        public void ClearLinks() { ItemLinks.Clear(); }

        public void ShowPopup(Point screenPoint)
        {
            var e = new CancelEventArgs();
            OnBeforePopup(e);
            if (e.Cancel) return;
            HidePopup();
            strip = new ContextMenuStrip();
            ItemLinks.ShowIn(strip.Items, true);
            strip.Show(screenPoint);
        }

        internal void OnBeforePopup(CancelEventArgs e) { BeforePopup?.Invoke(this, e); }

        public void HidePopup()
        {
            if (strip == null) return;
            strip.Close();
            strip.Dispose();
            strip = null;
        }

        public void BeginInit() { }
        public void EndInit() { }
        protected override void Dispose(bool disposing) { if (disposing) HidePopup(); base.Dispose(disposing); }
    }
}
