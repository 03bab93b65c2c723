// Stand-in for DevExpress.Utils image collections and the form-wide tool tip controller (DevExpress WinForms): an
// ImageCollection keeps named images in order; the default controller hands on to ToolTipController.DefaultController,
// which shows a super tip at a screen point through its WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public partial class ImageCollectionImages : List<Image>
    {
        public List<string> Keys { get; } = new List<string>();
        public new void RemoveAt(int index) { base.RemoveAt(index); Keys.RemoveAt(index); }
        public new void Clear() { base.Clear(); Keys.Clear(); }
    }

    public partial class ImageCollection : Component
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);
        public void AddImage(Image image) { AddImage(image, ""); }
        public void AddImage(Image image, string key) { Images.Add(image); Images.Keys.Add(key ?? ""); }
    }

    public partial class ToolTipControllerShowEventArgs : EventArgs
    {
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
    }

    public partial class ToolTipController
    {
        /// <summary>Shows the tip at a screen point, on the active form.</summary>
        public void ShowHint(ToolTipControllerShowEventArgs e, Point screenPoint)
        {
            Form form = Form.ActiveForm;
            if (form == null) return;
            HideHint();
            hintControl = form;
            Point p = form.PointToClient(screenPoint);
            toolTip.Show(e.SuperTip?.ToString() ?? e.ToolTip ?? "", form, p.X, p.Y);
        }
        public void SetAllowHtmlText(Control control, DefaultBoolean allow) { }
    }

    public partial class AppearanceObject
    {
        /// <summary>A string format that follows the text options.</summary>
        public StringFormat GetStringFormat()
        {
            var f = new StringFormat();
            f.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            f.LineAlignment = TextOptions.VAlignment == VertAlignment.Top ? StringAlignment.Near : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (TextOptions.WordWrap != WordWrap.Wrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            return f;
        }
    }

    /// <summary>The tool tip settings of a whole form.</summary>
    public partial class DefaultToolTipController : Component
    {
        public DefaultToolTipController() { }
        public DefaultToolTipController(IContainer container) { container?.Add(this); }
        public ToolTipController DefaultController { get { return ToolTipController.DefaultController; } }
        public void SetAllowHtmlText(Control control, DefaultBoolean allow) { }
        public void SetSuperTip(Control control, SuperToolTip tip) { DefaultController.SetSuperTip(control, tip); }
        public void SetToolTip(Control control, string text) { DefaultController.SetToolTip(control, text); }
    }
}
