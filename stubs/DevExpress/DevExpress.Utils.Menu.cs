// Stand-in for DevExpress.Utils.Menu (DevExpress WinForms): the menus that editors pop up, shown as a WinForms
// context menu; the program names the namespace only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public partial class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption, EventHandler click) { Caption = caption; Click += click; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }
        public event EventHandler Click;
        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public partial class DXPopupMenu : DXMenuItem
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
        public void ShowPopup(Control control, Point p)
        {
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                DXMenuItem i = item;
                if (i.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(i is DXEditMenuItem ? ((DXEditMenuItem)i).CreateStripItem(strip) : new ToolStripMenuItem(i.Caption, null, (s, e) => i.OnClick()) { Enabled = i.Enabled });
            }
            strip.Show(control, p);
        }
    }

    /// <summary>
    /// Has no members in this stub; the DevExpress interface declares the members that show popup
    /// menus.
    /// </summary>
    public interface IDXMenuManager { }
}
