using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CommonUI
{
    /// <summary>
    /// The magnifier that an ImageCtrl shows beside the cursor: the image part under the cursor at
    /// ImageCtrl.zoom (1 = the image's own pixels), with a cross-hair in LINE mode; NONE shows nothing.
    /// One box and its settings serve every ImageCtrl.
    /// </summary>
    public class XtraBox : XtraForm
    {
        public enum CONFIG { ZOOM, LINE, NONE }

        public static CONFIG config = CONFIG.ZOOM;
        public static bool largeSize = false;

        const int _SmallSize = 200;
        const int _LargeSize = 400;
        const int _CursorOffset = 20;

        /// <summary>The control whose image the box shows.</summary>
        public ImageCtrl imageCtrl;

        public XtraBox(ImageCtrl ctrl, CONFIG cfg)
        {
            imageCtrl = ctrl;
            config = cfg;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>Shows the box for the given control beside the cursor, or hides it in NONE mode or without an image.</summary>
        public void Show(ImageCtrl ctrl)
        {
            imageCtrl = ctrl;
            if (config == CONFIG.NONE || ctrl.getImage() == null)
            {
                base.Hide();
                return;
            }
            int size = largeSize ? _LargeSize : _SmallSize;
            Point p = Control.MousePosition;
            Bounds = new Rectangle(p.X + _CursorOffset, p.Y + _CursorOffset, size, size);
            if (!Visible)
                base.Show();
            Invalidate();
        }

        /// <summary>Hides the box if it shows the given control.</summary>
        public void Hide(ImageCtrl ctrl)
        {
            if (imageCtrl == ctrl && !IsDisposed)
                base.Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image image = imageCtrl == null ? null : imageCtrl.getImage();
            if (image == null)
                return;

            // Where the image is drawn in the control (BackgroundImageLayout Zoom keeps its aspect, centred).
            Rectangle client = imageCtrl.ClientRectangle;
            float scale = Math.Min((float)client.Width / image.Width, (float)client.Height / image.Height);
            if (imageCtrl.BackgroundImageLayout != ImageLayout.Zoom || scale <= 0)
                scale = Math.Max(scale, 1e-3f);
            float offX = (client.Width - image.Width * scale) / 2, offY = (client.Height - image.Height * scale) / 2;
            Point m = imageCtrl.PointToClient(Control.MousePosition);
            float ix = (m.X - offX) / scale, iy = (m.Y - offY) / scale;

            float zoom = Math.Max(1f, ImageCtrl.zoom);
            float w = ClientSize.Width / zoom, h = ClientSize.Height / zoom;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            e.Graphics.DrawImage(image, ClientRectangle, new RectangleF(ix - w / 2, iy - h / 2, w, h), GraphicsUnit.Pixel);

            if (config == CONFIG.LINE)
            {
                int cx = ClientSize.Width / 2, cy = ClientSize.Height / 2;
                e.Graphics.DrawLine(Pens.Red, 0, cy, ClientSize.Width, cy);
                e.Graphics.DrawLine(Pens.Red, cx, 0, cx, ClientSize.Height);
            }
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
