// Stand-in for DevExpress.XtraTab (DevExpress WinForms): a WinForms TabControl whose TabPages list holds every page;
// the pages with PageVisible set show as tabs. The tab headers can be hidden (ShowTabHeader), a page's Image shows
// on its tab.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public partial class PageAppearance
    {
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
    }

    public partial class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        Image image;
        internal XtraTabControl Owner;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public PageAppearance Appearance { get; } = new PageAppearance();
        public bool PageVisible { get { return pageVisible; } set { pageVisible = value; Owner?.Sync(); } }
        public Image Image { get { return image; } set { image = value; Owner?.Sync(); } }
    }

    public partial class XtraTabPageCollection : Collection<XtraTabPage>
    {
        readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        protected override void InsertItem(int index, XtraTabPage item) { item.Owner = owner; base.InsertItem(index, item); owner.Sync(); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); owner.Sync(); }
        protected override void ClearItems() { foreach (var p in this) p.Owner = null; base.ClearItems(); owner.Sync(); }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public partial class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public partial class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPageCollection pages;
        XtraTabPage last;
        DefaultBoolean showTabHeader = DefaultBoolean.Default;
        int updating;
        readonly ImageList images = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public XtraTabControl() { ImageList = images; }
        public new XtraTabPageCollection TabPages { get { return pages ?? (pages = new XtraTabPageCollection(this)); } }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage { get { return SelectedTab as XtraTabPage; } set { if (value != null && base.TabPages.Contains(value)) SelectedTab = value; } }
        public int SelectedTabPageIndex
        {
            get { return SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); }
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        /// <summary>False hides the headers: the tabs shrink to nothing.</summary>
        public DefaultBoolean ShowTabHeader
        {
            get { return showTabHeader; }
            set
            {
                showTabHeader = value;
                bool hide = value == DefaultBoolean.False;
                SizeMode = hide ? TabSizeMode.Fixed : TabSizeMode.Normal;
                Appearance = hide ? TabAppearance.FlatButtons : TabAppearance.Normal;
                ItemSize = hide ? new Size(0, 1) : new Size(0, 18);
            }
        }

        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (--updating == 0) Sync(); }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Shows the visible pages as tabs, in the order of TabPages.</summary>
        internal void Sync()
        {
            if (updating > 0) return;
            XtraTabPage sel = SelectedTabPage;
            SuspendLayout();
            var shown = TabPages.Where(p => p.PageVisible).ToArray();
            Image first = shown.Select(p => p.Image).FirstOrDefault(i => i != null);
            if (first != null && first.Width <= 256 && first.Height <= 256) images.ImageSize = first.Size;
            images.Images.Clear();
            foreach (TabPage p in base.TabPages.Cast<TabPage>().Where(p => !shown.Contains(p)).ToList()) base.TabPages.Remove(p);
            for (int i = 0; i < shown.Length; i++)
            {
                XtraTabPage p = shown[i];
                if (p.Image != null) { images.Images.Add(p.Image); p.ImageIndex = images.Images.Count - 1; }
                else p.ImageIndex = -1;
                if (base.TabPages.IndexOf(p) != i) { base.TabPages.Remove(p); base.TabPages.Insert(i, p); }
            }
            ResumeLayout();
            if (sel != null && base.TabPages.Contains(sel)) SelectedTab = sel;
            OnSelectedIndexChanged(EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            if (page == last) return;
            var prev = last;
            last = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
    }
}
