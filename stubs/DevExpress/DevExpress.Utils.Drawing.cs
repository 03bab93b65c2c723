// Stand-in for DevExpress.Utils.Drawing (DevExpress WinForms): paint arguments, object states and the
// plain painters that draw on System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Skins;

namespace DevExpress.Utils.Drawing
{
    [Flags]
    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    public partial class GraphicsClipState { internal Region Region; }

    public partial class GraphicsClipInfo
    {
        readonly GraphicsCache cache;
        internal GraphicsClipInfo(GraphicsCache cache) { this.cache = cache; }

        public GraphicsClipState SaveAndSetClip(Rectangle rect)
        {
            var state = new GraphicsClipState { Region = cache.Graphics.Clip };
            cache.Graphics.SetClip(rect, CombineMode.Intersect);
            return state;
        }

        public void RestoreClipRelease(GraphicsClipState state)
        {
            cache.Graphics.Clip = state.Region;
        }
    }

    /// <summary>Wraps the Graphics of one paint and caches brushes and pens.</summary>
    public partial class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; ClipInfo = new GraphicsClipInfo(this); }
        public Graphics Graphics { get; }
        public GraphicsClipInfo ClipInfo { get; }
        public void FillRectangle(Color color, Rectangle r) { using (var b = new SolidBrush(color)) Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Color color, Rectangle r) { using (var p = new Pen(color)) Graphics.DrawRectangle(p, r); }
        public void DrawLine(Color color, Point a, Point b) { using (var p = new Pen(color)) Graphics.DrawLine(p, a, b); }
        public void Dispose() { }
    }

    public partial class ObjectInfoArgs
    {
        public ObjectInfoArgs() { }
        public ObjectInfoArgs(GraphicsCache cache) { Cache = cache; }
        public ObjectInfoArgs(GraphicsCache cache, Rectangle bounds, ObjectState state) { Cache = cache; Bounds = bounds; State = state; }
        public GraphicsCache Cache { get; set; }
        public Graphics Graphics { get { return Cache?.Graphics; } }
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }

    public partial class BorderObjectInfoArgs : ObjectInfoArgs
    {
        public BorderObjectInfoArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) : base(cache, bounds, ObjectState.Normal) { Appearance = appearance; }
        public AppearanceObject Appearance { get; }
    }

    public partial class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e) { }
        public virtual Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e) { return e.Bounds; }
    }

    /// <summary>A one-pixel border.</summary>
    public partial class BorderPainter : ObjectPainter
    {
        /// <summary>
        /// DrawObject is not overridden, so this painter draws nothing in this stub and only widens
        /// the bounds by one pixel on each side. DevExpress border painters draw the border.
        /// </summary>
        public override Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs e) { return Rectangle.Inflate(e.Bounds, 1, 1); }
    }

    /// <summary>Draws a skin element turned by the given angle about the centre of its bounds.</summary>
    public partial class RotateObjectPaintHelper
    {
        public void DrawRotated(GraphicsCache cache, SkinElementInfo info, ObjectPainter painter, RotateFlipType angle)
        {
            DrawRotated(cache, info, painter, angle, false);
        }

        public void DrawRotated(GraphicsCache cache, SkinElementInfo info, ObjectPainter painter, RotateFlipType angle, bool center)
        {
            info.Cache = cache;
            if (angle == RotateFlipType.RotateNoneFlipNone)
            {
                painter.DrawObject(info);
                return;
            }
            GraphicsState saved = cache.Graphics.Save();
            Rectangle r = info.Bounds;
            float cx = r.X + r.Width / 2f, cy = r.Y + r.Height / 2f;
            cache.Graphics.TranslateTransform(cx, cy);
            cache.Graphics.RotateTransform(angle == RotateFlipType.Rotate90FlipNone ? 90 : angle == RotateFlipType.Rotate180FlipNone ? 180 : 270);
            cache.Graphics.TranslateTransform(-cx, -cy);
            painter.DrawObject(info);
            cache.Graphics.Restore(saved);
        }
    }
}
