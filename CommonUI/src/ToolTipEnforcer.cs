using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace CommonUI
{
    /// <summary>
    /// Shows the super tips of a control's children through the given controller also while a child is disabled
    /// (a disabled control gets no mouse events, so its parent watches the mouse for it).
    /// </summary>
    public class ToolTipEnforcer
    {
        readonly ToolTipController controller;
        Control shown;

        public ToolTipEnforcer(Control control, ToolTipController controller)
        {
            this.controller = controller;
            Watch(control);
        }

        void Watch(Control control)
        {
            control.MouseMove += (s, e) => Track(control, e.Location);
            control.MouseLeave += (s, e) => Hide();
            control.ControlAdded += (s, e) => Watch(e.Control);
            foreach (Control child in control.Controls) Watch(child);
        }

        void Track(Control parent, Point location)
        {
            Control child = parent.GetChildAtPoint(location, GetChildAtPointSkip.Invisible);
            if (child == shown) return;
            Hide();
            SuperToolTip tip = child == null || child.Enabled ? null : ToolTipController.DefaultController.GetSuperTip(child);
            if (tip == null) return;
            shown = child;
            controller.ShowHint(tip.ToString(), child, ToolTipLocation.BottomCenter);
        }

        void Hide()
        {
            if (shown == null) return;
            controller.HideHint();
            shown = null;
        }
    }
}
