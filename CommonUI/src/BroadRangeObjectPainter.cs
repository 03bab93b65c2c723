/*
 * Paints the range track bar from skin elements and supplies the calculator that lays it out.
 * DrawObject paints in a fixed order, so later parts cover earlier ones: background, track line,
 * ticks when allowed, selected-range highlight, both thumbs, then the zoom buttons. Thumb states
 * combine the hovered zoom part with the view info's current thumb, so the thumb that the buttons
 * move is shown as pressed.
 */
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace CommonUI
{
    class BroadRangeObjectPainter : SkinRangeTrackBarObjectPainter
    {
        /// <summary>
        /// Extra pixels added to the filled rectangle's height when drawing the range highlight.
        /// </summary>
        const int highLightThickness = 4;
        /// <summary>
        /// Draws skin elements turned to the track angle; the highlight and both thumbs use it.
        /// </summary>
        RotateObjectPaintHelper rotateObjectHelper = new RotateObjectPaintHelper();

        public BroadRangeObjectPainter(ISkinProvider provider) : base(provider)
        {
        }

        protected override TrackBarInfoCalculator GetCalculator(TrackBarViewInfo viewInfo)
        {
            // Each view info gets a new calculator bound to this painter.
            return new BroadRangeInfoCalculator(viewInfo as BroadRangeViewInfo, this);
        }

        //此方法执行绑制的主体逻辑, 从头开始执行
        public override void DrawObject(ObjectInfoArgs e)
        {
            var args = e as TrackBarObjectInfoArgs;
            // Arguments that are not track bar arguments are not drawn.
            if (args == null) return;

            DrawBackground(args);
            DrawTrackLine(args);
            if (AllowTick(args.ViewInfo))
                DrawPoints(args);
            DrawRangeHighlight(args);
            DrawMinThumb(args, false);
            DrawMaxThumb(args, false);
            DrawButtons(args);
        }

        void DrawRangeHighlight(TrackBarObjectInfoArgs e)
        {
            if (!e.ViewInfo.Item.HighlightSelectedRange)
                return;
            // The filled range rectangle is moved up 1 pixel and made 4 pixels taller. It is drawn
            // with the track skin element, using the next image index when enabled, and clipped to
            // that rectangle; the clip is restored afterward.
            Rectangle rect = GetFilledRect(e);
            rect.Y -= 1;
            rect.Height += highLightThickness;
            SkinElementInfo info = new SkinElementInfo(GetTrack(e.ViewInfo), rect);
            if (e.ViewInfo.Enabled)
                info.ImageIndex += 1;
            GraphicsClipState state = e.Cache.ClipInfo.SaveAndSetClip(rect);
            rotateObjectHelper.DrawRotated(e.Cache, info, SkinElementPainter.Default, GetTrackLineRotateAngle(e.ViewInfo));
            e.Cache.ClipInfo.RestoreClipRelease(state);
        }

        public override void DrawMinThumb(TrackBarObjectInfoArgs e, bool bMirror)
        {
            BroadRangeViewInfo vi = e.ViewInfo as BroadRangeViewInfo;
            SkinElementInfo info = GetMinThumbInfo(vi, e.State);
            if (info == null) return;
            // The min thumb uses its own rectangle helper while the max thumb uses the general
            // one; both are drawn rotated.
            info.Bounds = GetMinVerticalThumbRectangle(vi, vi.MinThumbBounds);
            rotateObjectHelper.DrawRotated(e.Cache, info, SkinElementPainter.Default, GetRotateAngle(e.ViewInfo), true);
        }

        public override void DrawMaxThumb(TrackBarObjectInfoArgs e, bool bMirror)
        {
            BroadRangeViewInfo vi = e.ViewInfo as BroadRangeViewInfo;
            SkinElementInfo info = GetMaxThumbInfo(vi, e.State);
            if (info == null) return;
            info.Bounds = GetVerticalThumbRectangle(e.ViewInfo, vi.MaxThumbBounds);
            rotateObjectHelper.DrawRotated(e.Cache, info, SkinElementPainter.Default, GetRotateAngle(e.ViewInfo), true);
        }

        protected virtual void DrawButtons(TrackBarObjectInfoArgs e)
        {
            BroadRangeViewInfo vi = e.ViewInfo as BroadRangeViewInfo;

            // The button infos draw through their Cache, so the current paint cache is attached
            // before drawing.
            vi.ZoomInButtonInfo.Cache = e.Cache;
            vi.ZoomOutButtonInfo.Cache = e.Cache;
            vi.ButtonPainter.DrawObject(vi.ZoomInButtonInfo);
            vi.ButtonPainter.DrawObject(vi.ZoomOutButtonInfo);
        }

        public override SkinElementInfo GetMinThumbInfo(RangeTrackBarViewInfo viewInfo, ObjectState state)
        {
            var info = new SkinElementInfo(EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinRangeTrackBarLeftThumb]);
            info.State = GetThumbState(viewInfo, state, BroadRangeHitTest.ZoomMinThumb);
            info.ImageIndex = -1;
            return info;
        }

        public override SkinElementInfo GetMaxThumbInfo(RangeTrackBarViewInfo viewInfo, ObjectState state)
        {
            var info = new SkinElementInfo(EditorsSkins.GetSkin(Provider)[EditorsSkins.SkinRangeTrackBarRightThumb]);
            info.State = GetThumbState(viewInfo, state, BroadRangeHitTest.ZoomMaxThumb);
            info.ImageIndex = -1;
            return info;
        }

        protected ObjectState GetThumbState(RangeTrackBarViewInfo viewInfo, ObjectState state, BroadRangeHitTest hitTest)
        {
            // Disabled overrides everything. The thumb under the mouse takes the incoming state,
            // and otherwise the thumb stored as currentThumb shows Pressed. Any other thumb, or a
            // missing hit info or view info, shows Normal.
            if (state == ObjectState.Disabled) return ObjectState.Disabled;
            BroadRangeViewInfo vi = viewInfo as BroadRangeViewInfo;
            BroadRangeHitInfo hi = viewInfo.HotInfo as BroadRangeHitInfo;
            if (hi == null || vi == null) return ObjectState.Normal;
            if (hi.ZoomHitTest == hitTest)
                return state;
            else if (vi.currentThumb == hitTest)
                return ObjectState.Pressed;
            return ObjectState.Normal;
        }
    }
}
