// Stand-in for the bar items and links of DevExpress.XtraBars (DevExpress WinForms). Each link of an item shows as a
// WinForms ToolStrip item that follows the item's caption, glyph, state and visibility: a button (pressed while a check
// button is Down), a split or drop-down button for a drop-down, a label for a static item, a menu item in a menu;
// a press raises ItemPress, a click ItemClick. Check buttons of one GroupIndex in a manager are exclusive.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Each link keeps at most one strip item. Show builds it through the item's CreateStripItem
    /// and hooks Item.Changed, so UpdateStripItem reapplies caption, glyph, state and visibility on
    /// every change. Hide unhooks it, which is why the collections hide their old links before
    /// clearing or refilling a strip.
    /// </summary>
    public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemEventFireMode { Default, Immediate, Postponed, FireOnce }
    public enum MenuDrawMode { Default, SmallImagesText, LargeImagesText, LargeImagesTextDescription }

    public partial class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public override string ToString() { return new KeysConverter().ConvertToString(Key); }
    }

    [Serializable]
    public partial class BarManagerCategory
    {
        public string Name { get; set; }
    }

    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
    }

    /// <summary>The designer's list of links of a bar, menu or sub-menu: each entry becomes a link.</summary>
    public partial class LinksInfo : Collection<LinkPersistInfo>
    {
        readonly Func<BarItem, BarItemLink> add;
        internal LinksInfo(Func<BarItem, BarItemLink> add) { this.add = add; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, LinkPersistInfo info)
        {
            base.InsertItem(index, info);
            BarItemLink link = add(info.Item);
            link.BeginGroup = info.BeginGroup;
            // A bar shows its links at once: the group's separator goes in before the item.
            ToolStripItemCollection items = info.BeginGroup ? link.Shown?.Owner?.Items : null;
            int i = items?.IndexOf(link.Shown) ?? 0;
            if (i > 0) items.Insert(i, new ToolStripSeparator());
        }
    }

    /// <summary>The links of a menu, ribbon group or status bar; a change is shown at once.</summary>
    public partial class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal event EventHandler Changed;
        internal Action<BarItemLink> Inserted;
        public BarItemLink Add(BarItem item) { return Add(item, false); }
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = item.CreateLink(); l.BeginGroup = beginGroup; Add(l); return l; }
        /// <summary>
        /// In this stub, keyTip, dropDownKeyTip and visible are ignored, so the link is always
        /// added visible and without key tips. DevExpress applies them to the new link.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool visible) { return Add(item, beginGroup); }
        protected override void InsertItem(int index, BarItemLink link) { base.InsertItem(index, link); Inserted?.Invoke(link); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { this[index].Hide(); base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { foreach (var l in this) l.Hide(); base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>Shows the links as the items of a tool strip or menu, groups parted by separators.</summary>
        internal void ShowIn(ToolStripItemCollection items, bool inMenu, bool large = false)
        {
            foreach (var l in this) l.Hide();
            items.Clear();
            foreach (var l in this)
            {
                if (l.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                l.Large = large;
                items.Add(l.Show(inMenu));
            }
        }
    }

    /// <summary>The links that show an item, the last made first.</summary>
    public partial class BarItemLinkReadOnlyCollection : ReadOnlyCollection<BarItemLink>
    {
        internal BarItemLinkReadOnlyCollection(List<BarItemLink> list) : base(list) { }
        public BarItemLink GetRecentLink(int index) { return this[Count - 1 - index]; }
    }

    public partial class BarItemLink
    {
        internal ToolStripItem Shown;
        internal bool Large, InMenu;
        EventHandler update;
        public Rectangle Bounds { get { return Shown?.Bounds ?? Rectangle.Empty; } }
        public Rectangle ScreenBounds { get { return Shown?.Owner == null ? Rectangle.Empty : Shown.Owner.RectangleToScreen(Shown.Bounds); } }
        public bool IsLinkInMenu { get { return Shown?.Owner is ToolStripDropDown; } }
        public Point LinkPointToScreen(Point p) { return Shown?.Owner?.PointToScreen(p) ?? p; }

        /// <summary>A new strip item for this link, kept in step with the item until the link is hidden.</summary>
        internal ToolStripItem Show(bool inMenu)
        {
            Hide();
            InMenu = inMenu;
            ToolStripItem shown = Item.CreateStripItem(this, inMenu);
            Shown = shown;
            shown.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) Item.OnPress(this); };
            shown.MouseEnter += (s, e) => Item.Manager?.OnHighlightedLinkChanged(this);
            shown.DoubleClick += (s, e) => Item.OnDoubleClick(this);
            if (!inMenu && Item.Alignment == BarItemLinkAlignment.Right) shown.Alignment = ToolStripItemAlignment.Right;
            update = (s, e) => Item.UpdateStripItem(shown, this);
            Item.Changed += update;
            update(null, null);
            return shown;
        }

        internal void Hide()
        {
            if (update != null) Item.Changed -= update;
            update = null;
            Shown = null;
        }
    }

    public partial class BarButtonItemLink : BarItemLink { internal BarButtonItemLink(BarItem item) : base(item) { } }
    public partial class BarCheckItemLink : BarItemLink { internal BarCheckItemLink(BarItem item) : base(item) { } }

    public partial class BarItem
    {
        static readonly object itemPress = new object(), itemDoubleClick = new object();
        Image largeGlyph;
        internal readonly List<BarItemLink> links = new List<BarItemLink>();
        BarItemLinkReadOnlyCollection linksView;
        public Image LargeGlyph { get { return largeGlyph; } set { largeGlyph = value; OnChanged(); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public RibbonItemStyles RibbonStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarShortcut ItemShortcut { get; set; }
        public string ShortcutKeyDisplayString { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemEventFireMode ItemClickFireMode { get; set; }
        public BarItemLinkReadOnlyCollection Links { get { return linksView ?? (linksView = new BarItemLinkReadOnlyCollection(links)); } }
        public event ItemClickEventHandler ItemPress { add { Events.AddHandler(itemPress, value); } remove { Events.RemoveHandler(itemPress, value); } }
        public event ItemClickEventHandler ItemDoubleClick { add { Events.AddHandler(itemDoubleClick, value); } remove { Events.RemoveHandler(itemDoubleClick, value); } }

        protected internal virtual void OnPress(BarItemLink link) { if (Enabled) ((ItemClickEventHandler)Events[itemPress])?.Invoke(this, new ItemClickEventArgs(this, link)); }
        protected internal virtual void OnDoubleClick(BarItemLink link) { if (Enabled) ((ItemClickEventHandler)Events[itemDoubleClick])?.Invoke(this, new ItemClickEventArgs(this, link)); }
        internal virtual BarItemLink CreateLink() { return new BarItemLink(this); }

        /// <summary>The strip item that shows a link of this item in a bar or, inMenu, in a menu.</summary>
        internal virtual ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem t = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            t.Click += (s, e) => OnClick(link);
            return t;
        }

        internal virtual void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            bool large = link.Large && (RibbonStyle & RibbonItemStyles.Large) != 0 && LargeGlyph != null;
            t.Text = !link.InMenu && PaintStyle == BarItemPaintStyle.CaptionInMenu && Glyph != null ? "" : Caption;
            t.Image = large ? LargeGlyph : Glyph ?? (link.InMenu ? null : LargeGlyph);
            if (large) { t.TextImageRelation = TextImageRelation.ImageAboveText; t.ImageScaling = ToolStripItemImageScaling.None; }
            t.ToolTipText = string.IsNullOrEmpty(Hint) ? SuperTip?.ToString() : Hint;
            t.Enabled = Enabled;
            t.Available = Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime;
            var mi = t as ToolStripMenuItem;
            if (mi != null) mi.ShortcutKeyDisplayString = ShortcutKeyDisplayString ?? ItemShortcut?.ToString();
        }
    }

    public partial class BarButtonItem
    {
        static readonly object downChanged = new object();
        bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarButtonStyle ButtonStyle { get; set; }
        public int GroupIndex { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        /// <summary>A PopupMenu or PopupControlContainer shown from the button's arrow (or the whole button with ActAsDropDown).</summary>
        public object DropDownControl { get; set; }
        public event ItemClickEventHandler DownChanged { add { Events.AddHandler(downChanged, value); } remove { Events.RemoveHandler(downChanged, value); } }

        public bool Down
        {
            get { return down; }
            set
            {
                if (down == value) return;
                down = value;
                if (value && GroupIndex > 0 && Manager != null)
                    foreach (BarButtonItem other in Manager.Items.OfType<BarButtonItem>().ToList())
                        if (other != this && other.GroupIndex == GroupIndex) other.Down = false;
                OnChanged();
                ((ItemClickEventHandler)Events[downChanged])?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        bool IsCheck { get { return ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown; } }

        protected internal override void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            if (IsCheck) Down = GroupIndex > 0 || !Down;
            base.OnClick(link);
        }

        internal override BarItemLink CreateLink() { return new BarButtonItemLink(this); }

        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            bool dropDown = DropDownControl != null && DropDownEnabled && (ButtonStyle == BarButtonStyle.DropDown || ButtonStyle == BarButtonStyle.CheckDropDown || ActAsDropDown);
            if (!dropDown) return base.CreateStripItem(link, inMenu);
            if (inMenu)
            {
                var mi = new ToolStripMenuItem();
                if (DropDownControl is PopupMenu) PopupMenu.FillOnOpening(mi, (PopupMenu)DropDownControl);
                mi.Click += (s, e) => OnClick(link);
                return mi;
            }
            if (ActAsDropDown)
            {
                var b = new ToolStripButton();
                b.Click += (s, e) => { OnClick(link); ShowDropDown(link); };
                return b;
            }
            var split = new ToolStripSplitButton();
            split.ButtonClick += (s, e) => OnClick(link);
            if (DropDownControl is PopupMenu) PopupMenu.FillOnOpening(split, (PopupMenu)DropDownControl);
            else { split.DropDownItems.Add(""); split.DropDownOpening += (s, e) => { split.DropDown.Close(); ShowDropDown(link); }; }
            return split;
        }

        void ShowDropDown(BarItemLink link)
        {
            var at = new Point(link.ScreenBounds.Left, link.ScreenBounds.Bottom);
            (DropDownControl as PopupMenu)?.ShowPopup(at);
            (DropDownControl as PopupControlContainer)?.ShowPopup(at);
        }

        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            if (t is ToolStripButton) ((ToolStripButton)t).Checked = down;
            if (t is ToolStripMenuItem) ((ToolStripMenuItem)t).Checked = down;
        }
    }

    public partial class BarLargeButtonItem : BarButtonItem
    {
        public BarLargeButtonItem() { }
        public BarLargeButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        public bool ShowCaptionOnBar { get; set; } = true;

        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            if (link.InMenu) return;
            t.Image = LargeGlyph ?? Glyph;
            t.ImageScaling = ToolStripItemImageScaling.None;
            t.TextImageRelation = TextImageRelation.ImageAboveText;
            if (!ShowCaptionOnBar) t.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }
    }

    public partial class BarCheckItem
    {
        public bool CloseSubMenuOnClick { get; set; } = true;
        internal override BarItemLink CreateLink() { return new BarCheckItemLink(this); }
        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            if (t is ToolStripButton) ((ToolStripButton)t).Checked = Checked;
            if (t is ToolStripMenuItem) ((ToolStripMenuItem)t).Checked = Checked;
        }
    }

    /// <summary>A caption (and glyph) that shows text and takes no clicks.</summary>
    public partial class BarStaticItem : BarItem
    {
        public bool ShowImageInToolbar { get; set; } = true;
        public StringAlignment TextAlignment { get; set; }
        public bool AutoSize { get; set; } = true;
        public int Width { get; set; }
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu) { return inMenu ? base.CreateStripItem(link, true) : new ToolStripLabel(); }
        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            if (!link.InMenu && !ShowImageInToolbar) t.Image = null;
            t.ForeColor = Appearance.Options.UseForeColor ? Appearance.ForeColor : SystemColors.ControlText;
        }
    }

    /// <summary>A sub-menu: its links show in a drop-down when it opens.</summary>
    public partial class BarSubItem : BarItem
    {
        LinksInfo persist;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get { return persist ?? (persist = new LinksInfo(AddItem)); } }
        /// <summary>
        /// In this stub the menu draw mode is only stored: sub-menus always show as plain WinForms
        /// menu items. In DevExpress it sets how the menu's images and text are drawn.
        /// </summary>
        public MenuDrawMode MenuDrawMode { get; set; }
        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public void ClearLinks() { ItemLinks.Clear(); }
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem t = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            t.DropDownItems.Add("");
            t.DropDownOpening += (s, e) => { OnClick(link); ItemLinks.ShowIn(t.DropDownItems, true); };
            return t;
        }
    }

    /// <summary>A list of strings dropped down under its caption.</summary>
    public partial class BarListItem : BarItem
    {
        public List<string> Strings { get; } = new List<string>();
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem t = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            t.DropDownItems.Add("");
            // In this stub, picking a string from the list does nothing. In DevExpress it sets the
            // item's ItemIndex and raises ListItemClick.
            t.DropDownOpening += (s, e) =>
            {
                t.DropDownItems.Clear();
                foreach (string s2 in Strings) t.DropDownItems.Add(s2);
            };
            return t;
        }
        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            if (Appearance.Options.UseForeColor) t.ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) t.BackColor = Appearance.BackColor;
        }
    }

    /// <summary>Links shown side by side as one group.</summary>
    public partial class BarButtonGroup : BarItem
    {
        LinksInfo persist;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get { return persist ?? (persist = new LinksInfo(i => ItemLinks.Add(i))); } }
        public void AddItem(BarItem item) { ItemLinks.Add(item); }
    }

    /// <summary>A panel of controls shown as a drop-down under the item that owns it.</summary>
    public partial class PopupControlContainer : Panel, ISupportInitialize
    {
        ToolStripDropDown drop;
        BorderStyles borderStyle;
        public PopupControlContainer() { Visible = false; }
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; set; }
        public new BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }

        public void ShowPopup(Point screenPoint)
        {
            HidePopup();
            Parent?.Controls.Remove(this);
            Visible = true;
            drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(new ToolStripControlHost(this) { Margin = Padding.Empty, AutoSize = false, Size = Size });
            drop.Closed += (s, e) => Visible = false;
            drop.Show(screenPoint);
        }

        public void HidePopup() { drop?.Close(); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class PopupMenu
    {
        LinksInfo persist;
        public RibbonControl Ribbon { get; set; }
        public MenuDrawMode MenuDrawMode { get; set; }
        public LinksInfo LinksPersistInfo { get { return persist ?? (persist = new LinksInfo(AddItem)); } }

        /// <summary>Fills a drop-down item with the menu's links each time it opens.</summary>
        internal static void FillOnOpening(ToolStripDropDownItem t, PopupMenu menu)
        {
            t.DropDownItems.Add("");
            t.DropDownOpening += (s, e) =>
            {
                var c = new CancelEventArgs();
                menu.OnBeforePopup(c);
                menu.ItemLinks.ShowIn(t.DropDownItems, true);
                if (c.Cancel) t.DropDownItems.Clear();
            };
        }
    }

    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);
    public partial class HighlightedLinkChangedEventArgs : EventArgs
    {
        public HighlightedLinkChangedEventArgs(BarItemLink link) { Link = link; }
        public BarItemLink Link { get; }
    }

    public partial class BarManager
    {
        BarItemLink highlighted;
        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;
        public bool UseAltKeyForMenu { get; set; } = true;
        /// <summary>
        /// In this stub these customization flags are only stored and no customization is offered.
        /// In DevExpress they allow or forbid the end user to customize bars and move them at run
        /// time.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public ToolTipController ToolTipController { get; set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public ToolTipController GetToolTipController() { return ToolTipController ?? ToolTipController.DefaultController; }
        /// <summary>
        /// In this stub BeginUpdate and EndUpdate do nothing, so every change is shown at once. In
        /// DevExpress, changes made between them are applied together when EndUpdate is called.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        internal void OnHighlightedLinkChanged(BarItemLink link)
        {
            if (highlighted == link) return;
            highlighted = link;
            HighlightedLinkChanged?.Invoke(this, new HighlightedLinkChangedEventArgs(link));
        }
    }

    public partial class BarAndDockingController
    {
        public BarManagerProperties PropertiesBar { get; } = new BarManagerProperties();
        public BarManagerAppearances AppearancesBar { get; } = new BarManagerAppearances();
    }
    public partial class BarManagerProperties { public bool AllowLinkLighting { get; set; } public bool ScaleIcons { get; set; } }
    public partial class BarManagerAppearances { public Font ItemsFont { get; set; } }

    public partial class BarOptions
    {
        /// <summary>
        /// In this stub these options are only stored and change nothing on screen. In DevExpress
        /// they control the bar's close button, customization, drag border, wrapping and row use.
        /// </summary>
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public partial class Bar
    {
        LinksInfo persist;
        public BarOptions OptionsBar { get; } = new BarOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LinksInfo LinksPersistInfo { get { return persist ?? (persist = new LinksInfo(AddItem)); } }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }
}
