// Stand-in for DevExpress.Utils (DevExpress WinForms): appearances, alignments and super tool tips,
// shown through a WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, NoWrap, Wrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum DefaultBoolean { True, False, Default }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    /// <summary>Colours, font and image of a control or of a part of it; a setter marks the value used and tells the owner.</summary>
    public partial class AppearanceObject
    {
        Color backColor, backColor2, borderColor, foreColor;
        Font font;
        Image image;
        public static Font DefaultFont { get; set; } = Control.DefaultFont;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public event EventHandler Changed;
        void Set<T>(ref T field, T value) { field = value; Changed?.Invoke(this, EventArgs.Empty); }
        public Color BackColor { get { return backColor; } set { Options.UseBackColor = true; Set(ref backColor, value); } }
        public Color BackColor2 { get { return backColor2; } set { Set(ref backColor2, value); } }
        public Color BorderColor { get { return borderColor; } set { Options.UseBorderColor = true; Set(ref borderColor, value); } }
        public Color ForeColor { get { return foreColor; } set { Options.UseForeColor = true; Set(ref foreColor, value); } }
        public Font Font { get { return font ?? DefaultFont; } set { Options.UseFont = value != null; Set(ref font, value); } }
        public Image Image { get { return image; } set { Options.UseImage = value != null; Set(ref image, value); } }

        /// <summary>Copies the used values onto a WinForms control.</summary>
        public void ApplyTo(Control c)
        {
            if (Options.UseBackColor && !backColor.IsEmpty) c.BackColor = backColor;
            if (Options.UseForeColor && !foreColor.IsEmpty) c.ForeColor = foreColor;
            if (Options.UseFont && font != null) c.Font = font;
        }
    }

    public abstract partial class BaseToolTipItem { }
    public partial class ToolTipItem : BaseToolTipItem { public string Text { get; set; } public Image Image { get; set; } }
    public partial class ToolTipTitleItem : ToolTipItem { }
    public partial class ToolTipSeparatorItem : BaseToolTipItem { }

    public partial class ToolTipItemCollection : List<BaseToolTipItem>
    {
        public ToolTipItem Add(string text) { var i = new ToolTipItem { Text = text }; Add(i); return i; }
        public ToolTipTitleItem AddTitle(string text) { var i = new ToolTipTitleItem { Text = text }; Add(i); return i; }
        public ToolTipSeparatorItem AddSeparator() { var i = new ToolTipSeparatorItem(); Add(i); return i; }
    }

    /// <summary>A tool tip made of a title, text and footer items.</summary>
    public partial class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public bool IsEmpty { get { return Items.Count == 0; } }
        public string Title { get { return Items.OfType<ToolTipTitleItem>().Select(i => i.Text).FirstOrDefault(); } }
        public override string ToString()
        {
            return string.Join(Environment.NewLine, Items.Select(i => (i as ToolTipItem)?.Text ?? "").Where(t => t != null));
        }
    }

    /// <summary>Shows hints and super tips of controls through one WinForms ToolTip.</summary>
    public partial class ToolTipController : Component
    {
        readonly ToolTip toolTip = new ToolTip();
        readonly Dictionary<Control, SuperToolTip> tips = new Dictionary<Control, SuperToolTip>();
        public static ToolTipController DefaultController { get; } = new ToolTipController();
        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }
        public int AutoPopDelay { get { return toolTip.AutoPopDelay; } set { toolTip.AutoPopDelay = value; } }
        public int InitialDelay { get { return toolTip.InitialDelay; } set { toolTip.InitialDelay = value; } }
        public int ReshowDelay { get { return toolTip.ReshowDelay; } set { toolTip.ReshowDelay = value; } }
        public bool Active { get { return toolTip.Active; } set { toolTip.Active = value; } }

        public void SetSuperTip(Control control, SuperToolTip tip)
        {
            if (tip == null) tips.Remove(control); else tips[control] = tip;
            // The super tip is shown as plain text lines through the WinForms ToolTip, with the
            // title as an ordinary first line and a separator as an empty line. The DevExpress
            // controller draws a formatted tip with a bold title, images and separator lines.
            toolTip.SetToolTip(control, tip?.ToString());
            if (tip != null) toolTip.ToolTipTitle = "";
        }

        public SuperToolTip GetSuperTip(Control control)
        {
            SuperToolTip tip;
            return tips.TryGetValue(control, out tip) ? tip : null;
        }

        public string GetToolTip(Control control) { return toolTip.GetToolTip(control); }
        public void SetToolTip(Control control, string text) { toolTip.SetToolTip(control, text); }

        Control hintControl;
        public void ShowHint(string text, Control control, ToolTipLocation location)
        {
            if (!(control?.TopLevelControl is Form)) return; // as on Windows, no hint for a control outside a shown window
            hintControl = control;
            // The location argument is not used: the hint always appears at the control's
            // bottom-left corner. DevExpress places it by the ToolTipLocation given.
            toolTip.Show(text, control, 0, control.Height);
        }

        public void HideHint() { if (hintControl != null) toolTip.Hide(hintControl); hintControl = null; }

        protected override void Dispose(bool disposing) { if (disposing) toolTip.Dispose(); base.Dispose(disposing); }
    }
}
