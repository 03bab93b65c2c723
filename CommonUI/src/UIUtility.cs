using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace CommonUI
{
    /// <summary>
    /// Shared UI helpers: the main window, alert and warning styles, super tips and DPI handling.
    /// </summary>
    public static class UIUtility
    {
        /// <summary>The main window; progress dialogs and message boxes open over it.</summary>
        public static Form AppForm { get; set; }

        public static readonly Color AlertColor = Color.Red;
        public static readonly Font AlertFont = new Font(Control.DefaultFont, FontStyle.Bold);
        public static readonly Color WarningColor = Color.DarkOrange;
        public static readonly Font WarningFont = new Font(Control.DefaultFont, FontStyle.Bold);

        /// <summary>
        /// Forms keep AutoScaleMode None, so their layout does not grow with the screen DPI while a font in
        /// points does; the font is shrunk by 96/DPI so that its text keeps the pixel size the layout was made for.
        /// </summary>
        public static Font ScaleFontToDPI(Font font)
        {
            float dpi;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                dpi = g.DpiX;
            if (dpi <= 0 || Math.Abs(dpi - 96f) < 0.5f)
                return font;
            return new Font(font.FontFamily, font.Size * 96f / dpi, font.Style, font.Unit);
        }

        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        /// <summary>Tells Windows that the program draws for the real DPI itself, so it is not bitmap-stretched.</summary>
        public static void HandleDPI()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetProcessDPIAware();
        }

        /// <summary>A controller for a control's bar manager, owned by the control's components.</summary>
        public static BarAndDockingController GetBarAndDockingController(IContainer container)
        {
            return new BarAndDockingController(container);
        }

        public static SuperToolTip CreateSuperTip(string caption, string hint)
        {
            return CreateSuperTip(caption, hint, null);
        }

        /// <summary>A tip of a title, a text and, when given, a footer below a separator.</summary>
        public static SuperToolTip CreateSuperTip(string caption, string hint, string footer)
        {
            SuperToolTip tip = new SuperToolTip();
            if (!String.IsNullOrEmpty(caption))
                tip.Items.AddTitle(caption);
            if (!String.IsNullOrEmpty(hint))
                tip.Items.Add(hint);
            if (!String.IsNullOrEmpty(footer))
            {
                tip.Items.AddSeparator();
                tip.Items.Add(footer);
            }
            return tip;
        }

        public static void SetSuperTip(this Control control, string caption, string text, string footer = null)
        {
            ToolTipController.DefaultController.SetSuperTip(control, CreateSuperTip(caption, text, footer));
        }

        public static void SetSuperTip(this BarItem item, string caption, string text, string footer = null)
        {
            item.SuperTip = CreateSuperTip(caption, text, footer);
        }
    }
}
