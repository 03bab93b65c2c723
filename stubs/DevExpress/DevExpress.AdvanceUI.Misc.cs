// Stand-in for DevExpress WinForms members that the Advance plug-in UI (006) uses: the edit box of a popup menu
// and the drop-down arrow of DropDownButton (the main program's Automation tab uses it too). All classes here are
// partial halves of those in the other files.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils.Menu
{
    public partial class DXMenuItem
    {
        public DXMenuItem(string caption) { Caption = caption; }
        public object Tag { get; set; }
    }

    /// <summary>A menu item holding an editor: in the popup a text box whose Enter key (or the menu closing) commits its text.</summary>
    public partial class DXEditMenuItem : DXMenuItem
    {
        object editValue;
        public DXEditMenuItem(string caption, RepositoryItem edit) : base(caption) { Edit = edit; }
        public RepositoryItem Edit { get; }
        public int Width { get; set; } = 100;
        public object EditValue
        {
            get { return editValue; }
            set { if (Equals(editValue, value)) return; editValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler EditValueChanged;

        internal ToolStripItem CreateStripItem(ContextMenuStrip strip)
        {
            var box = new ToolStripTextBox { Text = Convert.ToString(EditValue), AutoSize = false, Width = Width };
            box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { EditValue = box.Text; strip.Close(); } };
            strip.Closed += (s, e) => EditValue = box.Text;
            return box;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode { Default, Buffered }
}

namespace DevExpress.XtraEditors.Repository
{
    // Display-only settings, kept as plain values
    public partial class RepositoryItem
    {
        public bool AllowFocused { get; set; } = true;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit
    {
        public object MenuManager { get; set; }
        public ToolTipController ToolTipController { get; set; }
    }

    public partial class ImageListBoxControl
    {
        /// <summary>Selects every item (in a multi-selection list).</summary>
        public void SelectAll() { BeginUpdate(); for (int i = 0; i < Items.Count; i++) SetSelected(i, true); EndUpdate(); }
    }

    public class ShowDropDownControlEventArgs : EventArgs
    {
        public ShowDropDownControlEventArgs(object control) { DropDownControl = control; }
        public object DropDownControl { get; set; }
    }
    public delegate void ShowDropDownControlEventHandler(object sender, ShowDropDownControlEventArgs e);

    /// <summary>The arrow part at the right shows the DropDownControl (a DXPopupMenu or a bars PopupMenu) below the button; the rest clicks.</summary>
    public partial class DropDownButton
    {
        const int ArrowWidth = 16;
        /// <summary>False hides the arrow part; with ActAsDropDown the whole button shows the drop-down.</summary>
        public bool ShowArrowButton { get; set; } = true;
        public bool ActAsDropDown { get; set; }
        public event ShowDropDownControlEventHandler ShowDropDownControl;

        /// <summary>Raises ShowDropDownControl, then shows the drop-down menu below the button.</summary>
        public void ShowDropDown()
        {
            var e = new ShowDropDownControlEventArgs(DropDownControl);
            ShowDropDownControl?.Invoke(this, e);
            (e.DropDownControl as DXPopupMenu)?.ShowPopup(this, new Point(0, Height));
            (e.DropDownControl as XtraBars.PopupMenu)?.ShowPopup(PointToScreen(new Point(0, Height)));
        }

        protected override void OnClick(EventArgs e)
        {
            Point p = PointToClient(Cursor.Position);
            if (DropDownControl != null && (ActAsDropDown || ShowArrowButton && p.X >= Width - ArrowWidth && p.X < Width)) ShowDropDown();
            else base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (DropDownControl == null || !ShowArrowButton) return;
            int x = Width - ArrowWidth, y = Height / 2 - 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 3, x, Height - 4);
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, new[] { new Point(x + 4, y), new Point(x + 12, y), new Point(x + 8, y + 4) });
        }
    }
}
