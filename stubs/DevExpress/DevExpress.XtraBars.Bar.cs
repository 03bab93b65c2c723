// Stand-in for the bars of DevExpress.XtraBars (DevExpress WinForms): a bar is a WinForms ToolStrip docked in
// its BarManager's dock control of its side (else in the control that the manager serves); each item shows as a
// tool-strip button that follows the item's caption, glyph, state and visibility, and a click on it clicks the item.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public partial class BarItem
    {
        string caption;
        Image glyph;
        bool enabled = true;
        BarItemVisibility visibility;
        internal event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; OnChanged(); } }
    }

    public partial class BarManager
    {
        BarCollection bars;
        public BarCollection Bars { get { return bars ?? (bars = new BarCollection(this)); } }
        public Bar MainMenu { get; set; }
    }

    public class BarCollection : Collection<Bar>
    {
        readonly BarManager manager;
        internal BarCollection(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (Bar b in bars) Add(b); }
        protected override void InsertItem(int index, Bar item) { item.Manager = manager; base.InsertItem(index, item); }
    }

    public partial class Bar : Component
    {
        readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        BarDockStyle dockStyle = BarDockStyle.Top;
        bool visible = true;

        public Bar() { }
        public Bar(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public List<BarItemLink> ItemLinks { get; } = new List<BarItemLink>();
        public BarDockStyle DockStyle { get { return dockStyle; } set { dockStyle = value; Attach(); } }
        public bool Visible { get { return visible; } set { visible = value; strip.Visible = value; } }

        public BarItemLink AddItem(BarItem item)
        {
            var link = item.CreateLink();
            ItemLinks.Add(link);
            strip.Items.Add(link.Show(false));
            Attach();
            return link;
        }

        public void Reset()
        {
            foreach (BarItemLink link in ItemLinks) link.Hide();
            ItemLinks.Clear();
            strip.Items.Clear();
        }

        /// <summary>Docks the strip in the manager's dock control of its side, or in the manager's control where the
        /// manager has none there (yet: the manager's EndInit docks it again once the dock controls are laid out).</summary>
        internal void Attach()
        {
            Control host = Manager?.Form;
            if (host == null) return;
            strip.Dock = dockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom
                : dockStyle == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left
                : dockStyle == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Top;
            host = Manager.DockControls.Find(d => d.Dock == strip.Dock && d.Parent == host) ?? host;
            if (strip.Parent != host) host.Controls.Add(strip);
        }

        protected override void Dispose(bool disposing) { if (disposing) { Reset(); strip.Dispose(); } base.Dispose(disposing); }
    }
}
