// Stand-in for DevExpress.XtraEditors.Drawing (DevExpress WinForms): editor painters and the track-bar layout
// calculators, drawing plain shapes with System.Drawing.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Drawing
{
    public partial class ControlGraphicsInfoArgs : ObjectInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds) : base(cache, bounds, viewInfo.State) { ViewInfo = viewInfo; }
        public BaseEditViewInfo ViewInfo { get; }
    }

    public partial class BaseEditPainter : ObjectPainter
    {
        /// <summary>
        /// The base painter draws nothing in this stub, whereas DevExpress editor painters render
        /// the whole editor; of the painters shown, only TrackBarPainter overrides it.
        /// </summary>
        public virtual void Draw(ControlGraphicsInfoArgs info) { }
    }

    public partial class TrackBarPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            var vi = (TrackBarViewInfo)info.ViewInfo;
            vi.TrackPainter.DrawObject(new TrackBarObjectInfoArgs(info.Cache, vi, vi.State));
        }
    }

    public partial class RangeTrackBarPainter : TrackBarPainter { }

    public partial class EditorButtonObjectInfoArgs : ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button, AppearanceObject appearance) { Button = button; Appearance = appearance; }
        public EditorButton Button { get; }
        public AppearanceObject Appearance { get; }
    }

    /// <summary>Draws a push button with its glyph (plus, minus) or caption.</summary>
    public partial class EditorButtonPainter : ObjectPainter
    {
        public EditorButtonPainter(ObjectPainter buttonPainter) { ButtonPainter = buttonPainter; }
        public ObjectPainter ButtonPainter { get; }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var a = e as EditorButtonObjectInfoArgs;
            Rectangle r = e.Bounds;
            if (a == null || r.Width <= 0 || r.Height <= 0) return;
            ControlPaint.DrawButton(e.Graphics, r, (e.State & ObjectState.Disabled) != 0 ? ButtonState.Inactive : (e.State & ObjectState.Pressed) != 0 ? ButtonState.Pushed : ButtonState.Normal);
            Color fore = (e.State & ObjectState.Disabled) != 0 ? SystemColors.GrayText : (e.State & ObjectState.Hot) != 0 ? SystemColors.HotTrack : SystemColors.ControlText;
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2, d = Math.Min(r.Width, r.Height) / 4;
            // Only Plus and Minus get a drawn glyph, and every other kind shows just its Caption
            // or a blank button, whereas the DevExpress painter draws the glyph of each predefined
            // kind. The ButtonPainter passed to the constructor is not used here.
            if (a.Button.Kind == ButtonPredefines.Plus || a.Button.Kind == ButtonPredefines.Minus)
            {
                e.Cache.DrawLine(fore, new Point(cx - d, cy), new Point(cx + d, cy));
                if (a.Button.Kind == ButtonPredefines.Plus) e.Cache.DrawLine(fore, new Point(cx, cy - d), new Point(cx, cy + d));
            }
            else if (!string.IsNullOrEmpty(a.Button.Caption))
                TextRenderer.DrawText(e.Graphics, a.Button.Caption, Control.DefaultFont, r, fore);
        }
    }

    public partial class ZoomTrackBarSkinButtonPainter : EditorButtonPainter
    {
        public ZoomTrackBarSkinButtonPainter(ObjectPainter buttonPainter, ISkinProvider provider) : base(buttonPainter) { Provider = provider; }
        public ISkinProvider Provider { get; }
    }

    public partial class TrackBarObjectInfoArgs : ObjectInfoArgs
    {
        public TrackBarObjectInfoArgs(GraphicsCache cache, TrackBarViewInfo viewInfo, ObjectState state) : base(cache, viewInfo.Bounds, state) { ViewInfo = viewInfo; }
        public TrackBarViewInfo ViewInfo { get; }
    }

    /// <summary>
    /// Lays out a track bar in horizontal terms (a vertical bar is laid out transposed and turned by the
    /// view info's TrackBarHelper): the rows above, of and below the thumb, the track line and tick rows, and
    /// the thumb for a value.
    /// </summary>
    public partial class TrackBarInfoCalculator
    {
        public TrackBarInfoCalculator(TrackBarViewInfo viewInfo, TrackBarObjectPainter painter)
        {
            ViewInfo = viewInfo;
            TrackPainter = painter;
            CalcBestHeights();
        }
        public TrackBarViewInfo ViewInfo { get; }
        public TrackBarObjectPainter TrackPainter { get; }
        public int ThumbHeight { get { return TrackPainter.GetThumbSize(ViewInfo).Height; } }
        public int ThumbWidth { get { return TrackPainter.GetThumbSize(ViewInfo).Width; } }
        public int RealDistanceFromTopToThumb { get; set; }
        public int RealThumbHeight { get; set; }
        public int RealDistanceFromThumbToTicks { get; set; }
        public int RealTickHeight { get; set; }
        public int RealDistanceFromTicksToBottom { get; set; }
        public int ActualClientHeight { get { return RealDistanceFromTopToThumb + RealThumbHeight + RealDistanceFromThumbToTicks + RealTickHeight + RealDistanceFromTicksToBottom; } }
        public int RealTrackLineHeight { get { return GetLineSize().Height; } }
        public Rectangle TrackLineRect { get; private set; }
        public Rectangle PointsRect { get; private set; }
        /// <summary>The value whose thumb GetThumbBounds places.</summary>
        protected int ThumbValue { get; set; }
        bool HasTicks { get { return ViewInfo.Item.TickStyle != TickStyle.None; } }
        /// <summary>Room left at each end of the track line for the thumbs.</summary>
        protected virtual int ThumbIndent { get { return ViewInfo is RangeTrackBarViewInfo ? ThumbWidth + 2 : ThumbWidth / 2 + 1; } }

        protected internal virtual int CalcBestContentHeight() { return ThumbHeight + (HasTicks ? 6 : 0); }
        protected internal virtual int CalcBestHeight() { return CalcBestContentHeight() + 4; }

        protected internal virtual void CalcBestHeights()
        {
            RealDistanceFromTopToThumb = 2;
            RealThumbHeight = ThumbHeight;
            RealDistanceFromThumbToTicks = HasTicks ? 2 : 0;
            RealTickHeight = HasTicks ? 4 : 0;
            RealDistanceFromTicksToBottom = 2;
        }

        protected internal virtual SkinElementInfo GetLineInfo() { return null; }
        protected internal virtual Size GetLineSize() { return new Size(4, 4); }

        protected internal virtual int ApplyAlignment(int trackLineY, TrackBarHelper tb)
        {
            if (ViewInfo.Item.Alignment == VertAlignment.Center) return trackLineY + (tb.ClientHeight - ActualClientHeight) / 2;
            if (ViewInfo.Item.Alignment == VertAlignment.Bottom) return trackLineY + tb.ClientHeight - ActualClientHeight;
            return trackLineY;
        }

        protected internal virtual Rectangle CalcTrackLineRect()
        {
            Rectangle c = ViewInfo.TrackBarHelper.Rotate(ViewInfo.ContentRect);
            int indent = ThumbIndent;
            var r = new Rectangle(c.X + indent, c.Y + RealDistanceFromTopToThumb + (RealThumbHeight - RealTrackLineHeight) / 2, c.Width - 2 * indent, RealTrackLineHeight);
            r.Y = ApplyAlignment(r.Y, ViewInfo.TrackBarHelper);
            return r;
        }

        protected internal virtual Rectangle CalcPointsRect()
        {
            // In this stub the tick row always lies below the thumb for any TickStyle other than
            // None; in DevExpress, TopLeft puts the ticks above the track and Both puts them on
            // both sides.
            int thumbTop = TrackLineRect.Y + RealTrackLineHeight / 2 - RealThumbHeight / 2;
            return new Rectangle(TrackLineRect.X, thumbTop + RealThumbHeight + RealDistanceFromThumbToTicks, TrackLineRect.Width, RealTickHeight);
        }

        public virtual void CalcTrackInfo()
        {
            CalcBestHeights();
            TrackLineRect = CalcTrackLineRect();
            PointsRect = CalcPointsRect();
        }

        /// <summary>Position along the track line of a value; values outside Minimum..Maximum are clamped.</summary>
        public int ValueToPos(int value)
        {
            int min = ViewInfo.Item.Minimum, max = ViewInfo.Item.Maximum;
            if (max <= min) return TrackLineRect.X;
            value = Math.Max(min, Math.Min(max, value));
            return TrackLineRect.X + (int)Math.Round((double)(value - min) * TrackLineRect.Width / (max - min));
        }

        public int PosToValue(int pos)
        {
            int min = ViewInfo.Item.Minimum, max = ViewInfo.Item.Maximum;
            if (max <= min || TrackLineRect.Width <= 0) return min;
            pos = Math.Max(TrackLineRect.X, Math.Min(TrackLineRect.Right, pos));
            return min + (int)Math.Round((double)(pos - TrackLineRect.X) * (max - min) / TrackLineRect.Width);
        }

        /// <summary>The thumb of ThumbValue, centred on the track line, in the editor's orientation.</summary>
        public virtual Rectangle GetThumbBounds()
        {
            int pos = ValueToPos(ThumbValue);
            var r = new Rectangle(pos - ThumbWidth / 2, TrackLineRect.Y + RealTrackLineHeight / 2 - RealThumbHeight / 2, ThumbWidth, RealThumbHeight);
            return ViewInfo.TrackBarHelper.Rotate(r);
        }

        public Rectangle GetThumbBoundsAt(int value)
        {
            ThumbValue = value;
            return GetThumbBounds();
        }
    }

    public partial class SkinTrackBarInfoCalculator : TrackBarInfoCalculator
    {
        public SkinTrackBarInfoCalculator(TrackBarViewInfo viewInfo, TrackBarObjectPainter painter) : base(viewInfo, painter) { }
        protected internal override SkinElementInfo GetLineInfo() { return new SkinElementInfo(EditorsSkins.GetSkin(ViewInfo.LookAndFeel)[EditorsSkins.SkinTrackBarTrack]); }
        protected internal override Size GetLineSize() { SkinElementInfo i = GetLineInfo(); return i?.Element == null ? base.GetLineSize() : i.Element.Image.GetImageBounds(0).Size; }
        protected Rectangle GetSkinThumbBounds() { return base.GetThumbBounds(); }
    }

    public partial class SkinRangeTrackBarInfoCalculator : SkinTrackBarInfoCalculator
    {
        public SkinRangeTrackBarInfoCalculator(TrackBarViewInfo viewInfo, TrackBarObjectPainter painter) : base(viewInfo, painter) { }
    }

    /// <summary>Draws background, track line, ticks and thumb of a track bar from its view info.</summary>
    public partial class TrackBarObjectPainter : ObjectPainter
    {
        protected internal virtual TrackBarInfoCalculator GetCalculator(TrackBarViewInfo viewInfo) { return new TrackBarInfoCalculator(viewInfo, this); }
        public virtual Size GetThumbSize(TrackBarViewInfo viewInfo) { return new Size(11, 19); }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var args = e as TrackBarObjectInfoArgs;
            if (args == null) return;
            DrawBackground(args);
            DrawTrackLine(args);
            if (AllowTick(args.ViewInfo)) DrawPoints(args);
            DrawThumb(args);
        }

        public virtual void DrawBackground(TrackBarObjectInfoArgs e)
        {
            AppearanceObject a = e.ViewInfo.PaintAppearance;
            e.Cache.FillRectangle(a.Options.UseBackColor && !a.BackColor.IsEmpty ? a.BackColor : SystemColors.Control, e.ViewInfo.Bounds);
        }

        public virtual void DrawTrackLine(TrackBarObjectInfoArgs e)
        {
            Rectangle r = e.ViewInfo.TrackBarHelper.Rotate(e.ViewInfo.TrackCalculator.TrackLineRect);
            if (r.Width > 0 && r.Height > 0) ControlPaint.DrawBorder3D(e.Graphics, r, Border3DStyle.Sunken);
        }

        public virtual bool AllowTick(TrackBarViewInfo viewInfo) { return viewInfo.Item.TickStyle != TickStyle.None; }

        public virtual void DrawPoints(TrackBarObjectInfoArgs e)
        {
            TrackBarInfoCalculator c = e.ViewInfo.TrackCalculator;
            RepositoryItemTrackBar item = e.ViewInfo.Item;
            Rectangle p = c.PointsRect;
            if (p.Height <= 0) return;
            for (int v = item.Minimum; v <= item.Maximum; v += item.TickFrequency)
            {
                int x = c.ValueToPos(v);
                e.Cache.DrawLine(SystemColors.ControlDark, c.ViewInfo.TrackBarHelper.Rotate(new Point(x, p.Y)), c.ViewInfo.TrackBarHelper.Rotate(new Point(x, p.Bottom)));
                if (item.Maximum - item.Minimum > 1000 * item.TickFrequency) break;
            }
        }

        public virtual void DrawThumb(TrackBarObjectInfoArgs e)
        {
            Rectangle r = GetVerticalThumbRectangle(e.ViewInfo, e.ViewInfo.ThumbBounds);
            if (r.Width > 0 && r.Height > 0) ControlPaint.DrawButton(e.Graphics, r, e.State == ObjectState.Disabled ? ButtonState.Inactive : ButtonState.Normal);
        }

        /// <summary>Rectangles are laid out already turned, so no part needs turning when drawn.</summary>
        protected RotateFlipType GetRotateAngle(TrackBarViewInfo viewInfo) { return RotateFlipType.RotateNoneFlipNone; }
        protected RotateFlipType GetTrackLineRotateAngle(TrackBarViewInfo viewInfo) { return RotateFlipType.RotateNoneFlipNone; }
        protected Rectangle GetVerticalThumbRectangle(TrackBarViewInfo viewInfo, Rectangle bounds) { return bounds; }

        protected ObjectState GetPartState(TrackBarViewInfo viewInfo, ObjectState state, EditHitTest part)
        {
            if (state == ObjectState.Disabled) return ObjectState.Disabled;
            if (viewInfo.PressedInfo.HitTest == part) return ObjectState.Pressed;
            return viewInfo.HotInfo.HitTest == part ? ObjectState.Hot : ObjectState.Normal;
        }
    }

    public partial class SkinTrackBarObjectPainter : TrackBarObjectPainter
    {
        public SkinTrackBarObjectPainter(ISkinProvider provider) { Provider = provider; }
        public ISkinProvider Provider { get; }
        protected internal override TrackBarInfoCalculator GetCalculator(TrackBarViewInfo viewInfo) { return new SkinTrackBarInfoCalculator(viewInfo, this); }
        public override Size GetThumbSize(TrackBarViewInfo viewInfo) { return EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinTrackBarThumb]?.Size ?? base.GetThumbSize(viewInfo); }
        protected virtual SkinElement GetTrack(TrackBarViewInfo viewInfo) { return EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinTrackBarTrack]; }

        public override void DrawTrackLine(TrackBarObjectInfoArgs e)
        {
            var info = new SkinElementInfo(GetTrack(e.ViewInfo), e.ViewInfo.TrackBarHelper.Rotate(e.ViewInfo.TrackCalculator.TrackLineRect)) { Cache = e.Cache };
            SkinElementPainter.Default.DrawObject(info);
        }

        public override void DrawThumb(TrackBarObjectInfoArgs e)
        {
            var info = new SkinElementInfo(EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinTrackBarThumb], GetVerticalThumbRectangle(e.ViewInfo, e.ViewInfo.ThumbBounds))
            { Cache = e.Cache, ImageIndex = -1, State = GetPartState(e.ViewInfo, e.State, EditHitTest.Thumb) };
            SkinElementPainter.Default.DrawObject(info);
        }
    }

    public partial class SkinRangeTrackBarObjectPainter : SkinTrackBarObjectPainter
    {
        public SkinRangeTrackBarObjectPainter(ISkinProvider provider) : base(provider) { }
        protected internal override TrackBarInfoCalculator GetCalculator(TrackBarViewInfo viewInfo) { return new SkinRangeTrackBarInfoCalculator(viewInfo, this); }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var args = e as TrackBarObjectInfoArgs;
            if (args == null) return;
            DrawBackground(args);
            DrawTrackLine(args);
            if (AllowTick(args.ViewInfo)) DrawPoints(args);
            if (args.ViewInfo.Item.HighlightSelectedRange)
                SkinElementPainter.Default.DrawObject(new SkinElementInfo(GetTrack(args.ViewInfo), GetFilledRect(args)) { Cache = args.Cache, ImageIndex = 1 });
            DrawMinThumb(args, false);
            DrawMaxThumb(args, false);
        }

        /// <summary>The part of the track line between the two ends of the value.</summary>
        protected Rectangle GetFilledRect(TrackBarObjectInfoArgs e)
        {
            var vi = (RangeTrackBarViewInfo)e.ViewInfo;
            TrackBarInfoCalculator c = vi.TrackCalculator;
            int a = c.ValueToPos(vi.Value.Minimum), b = c.ValueToPos(vi.Value.Maximum);
            return vi.TrackBarHelper.Rotate(new Rectangle(a, c.TrackLineRect.Y, b - a, c.TrackLineRect.Height));
        }

        public virtual void DrawMinThumb(TrackBarObjectInfoArgs e, bool bMirror)
        {
            var vi = (RangeTrackBarViewInfo)e.ViewInfo;
            SkinElementInfo info = GetMinThumbInfo(vi, e.State);
            if (info == null) return;
            info.Bounds = GetMinVerticalThumbRectangle(vi, vi.MinThumbBounds);
            info.Cache = e.Cache;
            SkinElementPainter.Default.DrawObject(info);
        }

        public virtual void DrawMaxThumb(TrackBarObjectInfoArgs e, bool bMirror)
        {
            var vi = (RangeTrackBarViewInfo)e.ViewInfo;
            SkinElementInfo info = GetMaxThumbInfo(vi, e.State);
            if (info == null) return;
            info.Bounds = GetVerticalThumbRectangle(vi, vi.MaxThumbBounds);
            info.Cache = e.Cache;
            SkinElementPainter.Default.DrawObject(info);
        }

        public virtual SkinElementInfo GetMinThumbInfo(RangeTrackBarViewInfo viewInfo, ObjectState state)
        {
            return new SkinElementInfo(EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinRangeTrackBarLeftThumb]) { ImageIndex = -1, State = GetPartState(viewInfo, state, EditHitTest.MinThumb) };
        }

        public virtual SkinElementInfo GetMaxThumbInfo(RangeTrackBarViewInfo viewInfo, ObjectState state)
        {
            return new SkinElementInfo(EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinRangeTrackBarRightThumb]) { ImageIndex = -1, State = GetPartState(viewInfo, state, EditHitTest.MaxThumb) };
        }

        protected Rectangle GetMinVerticalThumbRectangle(RangeTrackBarViewInfo viewInfo, Rectangle bounds) { return bounds; }
    }
}
