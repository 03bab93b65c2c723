/*
 * Computes the layout of the range track bar: a height taken from the thumb, no tick area, a track
 * line placed between two zoom buttons, and button rectangles at the content edges. Button bounds
 * must already be stored in ZoomOutButtonInfo and ZoomInButtonInfo before CalcTrackLineRect runs,
 * because the line is measured from them. Button rectangles are worked out in horizontal terms and
 * turned by TrackBarHelper.Rotate. Vertical alignment is applied through ApplyAlignment and
 * GetButtonY.
 */
using DevExpress.Data.Utils;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUI
{
    public class BroadRangeInfoCalculator : SkinRangeTrackBarInfoCalculator
    {
        internal new BroadRangeViewInfo ViewInfo { get { return base.ViewInfo as BroadRangeViewInfo; } }
        internal new BroadRangeObjectPainter TrackPainter { get { return base.TrackPainter as BroadRangeObjectPainter; } }
        /// <summary>
        /// Width cut from the right of the points rectangle; it is zero here, so only a subclass
        /// override changes it.
        /// </summary>
        protected virtual int PointsRectRightIndent { get { return 0; } }

        internal BroadRangeInfoCalculator(BroadRangeViewInfo viewInfo, BroadRangeObjectPainter painter) : base(viewInfo, painter)
        {
        }

        protected override int CalcBestContentHeight()
        {
            return ThumbHeight;
        }

        protected override Rectangle CalcPointsRect()
        {
            Rectangle res = base.CalcPointsRect();
            // Height is zeroed so the tick area takes no room.
            res.Height = 0;
            res.Width -= PointsRectRightIndent;
            return res;
        }

        protected override int CalcBestHeight()
        {
            return ViewInfo.ThumbCriticalHeight;
        }

        protected override void CalcBestHeights()
        {
            // Fixed one-pixel gaps above and below the thumb and no tick area, so the content
            // height is the thumb height plus 2.
            RealDistanceFromTopToThumb = 1;
            RealThumbHeight = ThumbHeight;
            RealDistanceFromThumbToTicks = 0;
            RealTickHeight = 0;
            RealDistanceFromTicksToBottom = 1;
        }
        /// <summary>
        /// Lets this assembly run the base height calculation instead of the fixed values set by
        /// the override above.
        /// </summary>
        internal void CalcBestHeightsI()
        {
            base.CalcBestHeights();
        }

        protected override SkinElementInfo GetLineInfo()
        {
            return new SkinElementInfo(EditorsSkins.GetSkin(ViewInfo.LookAndFeel)[EditorsSkins.SkinTrackBarTrack]);
        }

        protected override int ApplyAlignment(int trackLineY, TrackBarHelper tb)
        {
            // Center adds half the spare client height and Bottom adds all of it. For example,
            // ClientHeight 30, ActualClientHeight 20 and trackLineY 8 give 13 for Center and 18
            // for Bottom, while Top leaves 8.
            if (ViewInfo.Item.Alignment == VertAlignment.Center)
                trackLineY += (tb.ClientHeight - ActualClientHeight) / 2;
            else if (ViewInfo.Item.Alignment == VertAlignment.Bottom)
                trackLineY = tb.ClientHeight - ActualClientHeight + trackLineY;
            return trackLineY;
        }

        protected override Rectangle CalcTrackLineRect()
        {
            int buttonIndent = GetButtonIndent();
            Rectangle r = Rectangle.Empty;
            if (ViewInfo.Orientation == Orientation.Horizontal)
            {
                Rectangle realZoomOutButtonRect = ViewInfo.ZoomOutButtonInfo.Bounds;
                // The line runs from the zoom-out button's right edge to the zoom-in button's left
                // edge, inset by the indent on each side. For example, out Right 20, in X 200 and
                // indent 3 give left 23 and width 174, so the line ends at 197.
                int left = realZoomOutButtonRect.Right + buttonIndent;
                Rectangle ContentRect = ViewInfo.ContentRect;
                int top = ContentRect.Y + (ActualClientHeight - RealTrackLineHeight) / 2;
                Rectangle realZoomInButtonRect = ViewInfo.ZoomInButtonInfo.Bounds;
                int width = realZoomInButtonRect.X;
                Rectangle realZoomOutButtonRect1 = ViewInfo.ZoomOutButtonInfo.Bounds;
                int right = realZoomOutButtonRect1.Right;
                r = new Rectangle(left, top, width - right - (buttonIndent * 2), RealTrackLineHeight);
            }
            else
            {
                Rectangle realZoomInButtonRect = ViewInfo.ZoomInButtonInfo.Bounds;
                // Vertically the zoom-in button comes first. The line starts one pixel past its
                // bottom plus the indent, and its length is the gap to the zoom-out button minus
                // two indents. The along-track value is passed as X and the cross value as Y.
                int top = realZoomInButtonRect.Bottom + buttonIndent + 1;
                Rectangle ContentRect = ViewInfo.ContentRect;
                int left = ContentRect.X + (ActualClientHeight - RealTrackLineHeight) / 2;
                Rectangle realZoomOutButtonRect = ViewInfo.ZoomOutButtonInfo.Bounds;
                int height = realZoomOutButtonRect.Y;
                Rectangle realZoomInButtonRect1 = ViewInfo.ZoomInButtonInfo.Bounds;
                int bottom = realZoomInButtonRect1.Bottom;
                r = new Rectangle(top, left, height - bottom - (buttonIndent * 2), RealTrackLineHeight);
            }
            r.Y = ApplyAlignment(r.Y, ViewInfo.TrackBarHelper);
            return r;
        }

        protected override Size GetLineSize()
        {
            SkinElementInfo info = GetLineInfo();
            // Without a skin track element the size falls back to 5 by 4; otherwise it is the size
            // of the first frame of the element image.
            if (info == null || info.Element == null)
                return new Size(5, 4);
            Rectangle imageBounds = info.Element.Image.GetImageBounds(0);
            return imageBounds.Size;
        }

        internal virtual Size GetZoomInButtonSize()
        {
            // Both zoom buttons are 16 by 16 unless a subclass overrides these sizes.
            return new Size(16, 16);
        }

        internal virtual Size GetZoomOutButtonSize()
        {
            return new Size(16, 16);
        }

        internal virtual int GetButtonIndent()
        {
            Skin skin = SkinManager.Default.GetSkin(SkinProductId.Editors, ViewInfo.LookAndFeel);

            // The indent comes from the Editors skin integer ZoomButtonIndent, and is 0 when no
            // skin is found.
            if (skin == null) return 0;
            return skin.Properties.GetInteger("ZoomButtonIndent");
        }

        private int GetButtonY(Rectangle buttonRect)
        {
            // Works in unrotated terms: in vertical orientation the button width and the content X
            // and Width stand in for height, Y and Height. Top alignment centers the button in
            // ActualClientHeight, so 20 and 16 give y + 2. Center uses the whole content height,
            // and Bottom measures back from the content's far edge.
            int buttonH = ViewInfo.Item.Orientation == Orientation.Horizontal ? buttonRect.Height : buttonRect.Width;
            int y = ViewInfo.Item.Orientation != Orientation.Horizontal ? ViewInfo.ContentRect.X : ViewInfo.ContentRect.Y;
            int height = ViewInfo.Item.Orientation != Orientation.Horizontal ? ViewInfo.ContentRect.Width : ViewInfo.ContentRect.Height;
            if (ViewInfo.Item.Alignment == VertAlignment.Center)
                return y + (height - buttonH) / 2;
            if (ViewInfo.Item.Alignment == VertAlignment.Bottom)
                return y + height - (ActualClientHeight + buttonH) / 2;
            return y + (ActualClientHeight - buttonH) / 2;
        }

        protected internal virtual Rectangle CalcZoomOutButtonRect()
        {
            Rectangle Size = new Rectangle(Point.Empty, GetZoomInButtonSize());
            // Before rotation, the zoom-out button sits at the content's left edge.
            Size.X = ViewInfo.ContentRect.X;
            Size.Y = GetButtonY(Size);
            return ViewInfo.TrackBarHelper.Rotate(Size);
        }

        protected internal virtual Rectangle CalcZoomInButtonRect()
        {
            Rectangle Size = new Rectangle(Point.Empty, GetZoomOutButtonSize());
            // The zoom-in button is placed 2 pixels in from the right of the helper's content
            // rectangle, shifted by the control's X.
            Size.X = ViewInfo.Bounds.X + ViewInfo.TrackBarHelper.ContentRectangle.Right - Size.Width - 2;
            Size.Y = GetButtonY(Size);
            return ViewInfo.TrackBarHelper.Rotate(Size);
        }
        public override Rectangle GetThumbBounds()
        {
            // Thumb bounds come from the skin-based calculation.
            return GetSkinThumbBounds();
        }
    }
}
