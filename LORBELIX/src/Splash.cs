/*
 * Shows the skin's splash image as a borderless window that Windows blends with the desktop,
 * instead of painting it the usual way. The static show, close and isShowing methods manage the
 * single shared form: show creates it if needed, then shows and refreshes it, and close closes it
 * and drops the reference. Both Load and every OnPaint push BackgroundImage to the window through
 * UpdateLayeredWindow, using the user32 and gdi32 imports in API.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LORBELIX
{
    /// <summary>
    /// Splash screen drawn as a layered window so the image's per-pixel alpha shows through. One
    /// shared instance lives in the field instance.
    /// </summary>
    public class Splash : System.Windows.Forms.Form
    {
        /// <summary>
        /// Non-null from show() until close(); isShowing reports only this and does not check
        /// whether the form is visible.
        /// </summary>
        private static Splash instance = null;

        private System.ComponentModel.IContainer components = null;

        public static void show()
        {
            if (instance == null)
            {
                instance = new Splash();
            }

            instance.Show();
            // Refresh forces a paint, which pushes the image to the layered window straight away.
            instance.Refresh();
        }

        public static void close()
        {
            if (instance == null)
            {
                return;
            }

            instance.Close();
            // Does nothing when no splash is up. Clearing instance makes a later show() build a new form,
            // because a closed form cannot be shown again.
            instance = null;
        }

        public static bool isShowing()
        {
            return instance != null;
        }

        public Splash()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base method is not called; the layered window's contents come only from
            // UpdateLayeredWindow.
            this.UpdateFormDisplay(BackgroundImage);
        }

        private void Splash_Load(object sender, EventArgs e)
        {
            this.UpdateFormDisplay(BackgroundImage);
        } 

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x80000 is the Win32 WS_EX_LAYERED extended style, which a window must have
                // before UpdateLayeredWindow can draw it.
                cp.ExStyle |= 0x80000; //1x Layered
                return cp;
            }
        }

        public void UpdateFormDisplay(Image backgroundImage)
        {
            // GetDC with a zero handle returns the whole screen's DC, which serves as the
            // destination DC.
            IntPtr screenDc = API.GetDC(IntPtr.Zero);
            IntPtr memDc = API.CreateCompatibleDC(screenDc);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;

            try
            {
                System.Drawing.Bitmap bitMap = new System.Drawing.Bitmap(backgroundImage);
                // The background color passed here has zero alpha, so transparent pixels stay
                // transparent in the GDI bitmap.
                hBitmap = bitMap.GetHbitmap(Color.FromArgb(0));
                // The previously selected bitmap is kept so it can be selected back before hBitmap
                // is deleted.
                oldBitmap = API.SelectObject(memDc, hBitmap);

                Size size = bitMap.Size;
                Point pointSource = new Point(0, 0);
                // The window keeps its current screen position and takes the image's size.
                Point topPos = new Point(Left, Top);
                API.BLENDFUNCTION blend = new API.BLENDFUNCTION();
                blend.BlendOp = API.AC_SRC_OVER;
                blend.BlendFlags = 0;
                // Constant alpha 255 together with AC_SRC_ALPHA means only each pixel's own alpha
                // decides how transparent it is.
                blend.SourceConstantAlpha = 255;
                blend.AlphaFormat = API.AC_SRC_ALPHA;

                // With ULW_ALPHA the blend function is used and the color key argument of 0 is
                // ignored.
                API.UpdateLayeredWindow(Handle, screenDc, ref topPos, ref size, memDc, ref pointSource, 0, ref blend, API.ULW_ALPHA);

                bitMap.Dispose();
                API.ReleaseDC(IntPtr.Zero, screenDc);
                if (hBitmap != IntPtr.Zero)
                {
                    API.SelectObject(memDc, oldBitmap);
                    API.DeleteObject(hBitmap);
                }

                // Any exception above is swallowed, so a drawing failure never escapes from
                // OnPaint or Load.
                API.DeleteDC(memDc);

            }
            catch (Exception)
            { }
        } 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.BackgroundImage = (System.Drawing.Image)CommonUI.FS3DSkin.AppSplashScreen;
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.Splash_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// P/Invoke declarations and constants for the Win32 layered-window and GDI calls used by
        /// UpdateFormDisplay.
        /// </summary>
        internal class API
        {
	        public const byte AC_SRC_OVER = 0x00;
            public const byte AC_SRC_ALPHA = 0x01;
            public const int ULW_ALPHA = 2;

            /// <summary>
            /// Four single-byte fields with Pack 1 match the native BLENDFUNCTION layout that
            /// UpdateLayeredWindow reads.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct BLENDFUNCTION
            {
                public byte BlendOp;
                public byte BlendFlags;
                public byte SourceConstantAlpha;
                public byte AlphaFormat;
            }

	        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
            public extern static bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

	        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
            public extern static IntPtr GetDC(IntPtr hWnd);

	        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
            public extern static IntPtr CreateCompatibleDC(IntPtr hDC);

            [DllImport("user32.dll", ExactSpelling = true)]
            public extern static int ReleaseDC(IntPtr hWnd, IntPtr hDC);
            
            [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
            public extern static bool DeleteDC(IntPtr hdc);
            
            [DllImport("gdi32.dll", ExactSpelling = true)]
            public extern static IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

    	    [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
            public extern static bool DeleteObject(IntPtr hObject);
        }
    }
}
