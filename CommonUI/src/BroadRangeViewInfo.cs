/*
 * Extends the DevExpress range trackbar view info with a zoom-in and a zoom-out button that sit
 * beside the thumbs and have their own bounds, state and hit testing. During layout,
 * CalcTrackInfoCore first places the buttons through the track calculator, then lets the base lay
 * out the track, then sets each button to Normal, Disabled, Pressed or Hot from PressedInfo and
 * HotInfo. CalcHitInfo tests the buttons before the thumbs and records the result in ZoomHitTest.
 * IsHotEdit and UpdateObjectState read that value, so moving the pointer between zoom parts counts
 * as a change. The button info objects are built lazily from the repository item's buttons, and
 * Offset moves them along with the base layout.
 */
namespace CommonUI
{
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Drawing;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraEditors.ViewInfo;
    using System;
    using System.Drawing;

    internal class BroadRangeViewInfo : RangeTrackBarViewInfo
    {
        /// <summary>
        /// Created on first access by ZoomInButtonInfo and ZoomOutButtonInfo. They hold the bounds
        /// and state of the item's zoom buttons.
        /// </summary>
        private EditorButtonObjectInfoArgs zoomInButtonInfo;
        private EditorButtonObjectInfoArgs zoomOutButtonInfo;
        /// <summary>
        /// Null until the first UpdatePainters call, and rebuilt on every call after that.
        /// </summary>
        private EditorButtonPainter buttonPainter;

        /// <summary>
        /// Just for programmer orientation...
        /// </summary>
        public BroadRangeHitTest currentThumb { get; set; }

        /// <summary>
        /// Basic ctor...
        /// </summary>
        /// <param name="item"></param>
        public BroadRangeViewInfo(RepositoryItem item) : base(item) 
        { 
            // The initial thumb selection is the min thumb.
            currentThumb = BroadRangeHitTest.ZoomMinThumb;
        }

        /// <summary>
        /// Item accessor...
        /// </summary>
        public new RepositoryItemBroadRangeTrackBar Item
        {
            // Yields null when the item is another type, and the zoom-button getters below
            // dereference it.
            get { return base.Item as RepositoryItemBroadRangeTrackBar; }
        }

        public override TrackBarObjectPainter GetTrackPainter()
        {
            // A new painter is built on every call from the currently active look and feel.
            return new BroadRangeObjectPainter(LookAndFeel.ActiveLookAndFeel);
        }

        public EditorButtonPainter ButtonPainter
        {
            get { return buttonPainter; }
        }

        protected internal EditorButtonObjectInfoArgs ZoomInButtonInfo
        {
            get
            {
                // Built once from the item's zoom-in button and PaintAppearance, then reused by
                // every later call.
                if(zoomInButtonInfo == null)
                    zoomInButtonInfo = new EditorButtonObjectInfoArgs(Item.ZoomInButton, PaintAppearance);
                return zoomInButtonInfo;
                }
        }

        protected internal EditorButtonObjectInfoArgs ZoomOutButtonInfo
        {
            get
            {
                // Built lazily, the same way as the zoom-in button info.
                if(zoomOutButtonInfo == null)
                    zoomOutButtonInfo = new EditorButtonObjectInfoArgs(Item.ZoomOutButton, PaintAppearance);
                return zoomOutButtonInfo;
                }
        }

        protected override void UpdatePainters()
        {
            base.UpdatePainters();
            // Runs after the base so that the button painter follows the look and feel's current
            // button painter each time painters are refreshed.
            buttonPainter = new ZoomTrackBarSkinButtonPainter(LookAndFeel.Painter.Button, LookAndFeel);
        }

        protected override void CalcTrackInfoCore()
        {
            // The buttons are placed first, then the base lays out the track, then the button
            // states are set from the current pressed and hot info.
            CalcTrackButtons();
            base.CalcTrackInfoCore();
            CalcButtonsState();
        }
        
        /// <summary>
        /// Calculate state for my added buttons...
        /// </summary>
        protected virtual void CalcButtonsState()
        {
            // Both buttons start from Normal, or from Disabled when the editor is disabled; in
            // that case nothing below changes them.
            ZoomInButtonInfo.State = Enabled ? ObjectState.Normal : ObjectState.Disabled;
            ZoomOutButtonInfo.State =  Enabled ? ObjectState.Normal : ObjectState.Disabled;
            if(!Enabled) return;

            // Prssed state...
            BroadRangeHitInfo hitInfo = this.PressedInfo as BroadRangeHitInfo;
            // If PressedInfo is not a BroadRangeHitInfo, both buttons keep their base state.
            if(hitInfo != null)
            {
                if(hitInfo.ZoomHitTest == BroadRangeHitTest.ZoomInButton)
                    ZoomInButtonInfo.State = ObjectState.Pressed;
                if(hitInfo.ZoomHitTest == BroadRangeHitTest.ZoomOutButton)
                    ZoomOutButtonInfo.State = ObjectState.Pressed;
                }

            // hot state
            if(HotInfo == null) return;
            // Hot only replaces Normal, so a pressed button stays Pressed while it is hovered.
            if(HotInfo.ZoomHitTest == BroadRangeHitTest.ZoomInButton && ZoomInButtonInfo.State == ObjectState.Normal) 
                ZoomInButtonInfo.State = ObjectState.Hot;
            if(HotInfo.ZoomHitTest == BroadRangeHitTest.ZoomOutButton && ZoomOutButtonInfo.State == ObjectState.Normal)
                ZoomOutButtonInfo.State = ObjectState.Hot;
            }

        /// <summary>
        /// HotInfo related...
        /// </summary>
        public new BroadRangeHitInfo HotInfo
        {
            get { return base.HotInfo as BroadRangeHitInfo; }
            set { base.HotInfo = value; }
        }

        public override void Offset(int x, int y)
        {
            base.Offset(x, y);
            // Moves the button bounds by the same delta as the base layout; without this the
            // buttons would be drawn and hit-tested at their old place.
            Rectangle r = ZoomInButtonInfo.Bounds; r.Offset(x, y); ZoomInButtonInfo.Bounds = r;
            r = ZoomOutButtonInfo.Bounds; r.Offset(x, y); ZoomOutButtonInfo.Bounds = r;
        }

        public override EditHitInfo CalcHitInfo(Point p)
        {
            BroadRangeHitInfo hitInfo = new BroadRangeHitInfo(p);
            // When state updates are off, the point is not tested at all. The result copies the
            // previous hot info, or stays empty if there is none.
            if(!ShouldUpdateState)
            {
                if(HotInfo != null)
                {
                    hitInfo.ZoomHitTest = HotInfo.ZoomHitTest;
                    hitInfo.SetHitTest(HotInfo.HitTest);
                    hitInfo.SetHitObject(HotInfo.HitObject);
                    }
                return hitInfo;
                }

            // my Hit...
            Rectangle rect = Bounds;
            // A point outside the editor bounds returns the hit info with nothing set.
            if (rect.Contains(p))
            {
                // We are inside the trackbar...
                rect = ZoomInButtonInfo.Bounds;
                // The order of tests is zoom-in, zoom-out, min thumb, max thumb, and the first
                // rectangle containing the point wins.
                if(rect.Contains(p))
                {
                    // On zoomIn Button...
                    hitInfo.ZoomHitTest = BroadRangeHitTest.ZoomInButton;
                    hitInfo.SetHitObject(ZoomInButtonInfo);
                    return hitInfo;
                    }
                rect = ZoomOutButtonInfo.Bounds;
                if(rect.Contains(p))
                {
                    // On zoomOutButton
                    hitInfo.ZoomHitTest = BroadRangeHitTest.ZoomOutButton;
                    hitInfo.SetHitObject(ZoomOutButtonInfo);
                    return hitInfo;
                    }
                rect = MinThumbBounds;
                if(rect.Contains(p))
                {
                    // Min thumb hit!
                    hitInfo.ZoomHitTest = BroadRangeHitTest.ZoomMinThumb;
                    // Thumbs also set the base EditHitTest, so base behaviour keyed on it still
                    // sees the thumb; buttons set only the hit object.
                    hitInfo.SetHitTest(EditHitTest.MinThumb);
                    return hitInfo;
                    }
                rect = MaxThumbBounds;
                if(rect.Contains(p))
                {
                    // Max thumb hit!
                    hitInfo.ZoomHitTest = BroadRangeHitTest.ZoomMaxThumb;
                    hitInfo.SetHitTest(EditHitTest.MaxThumb);
                    return hitInfo;
                    }
                }

            // This is reached both outside the bounds and inside them when no button or thumb
            // contains the point.
            return hitInfo;
            }

        protected override bool IsHotEdit(EditHitInfo hitInfo)
        {
            BroadRangeHitInfo info = hitInfo as BroadRangeHitInfo;
            if (info == null)
                return base.IsHotEdit(hitInfo);
            // The editor is hot only over a zoom button or thumb, that is, when ZoomHitTest is not
            // None.
            return info.ZoomHitTest != BroadRangeHitTest.None; 
            }

        protected override bool UpdateObjectState()
        {
            // Records the zoom hit before and after the base update, so a move between parts the
            // base does not tell apart still reports a change. A missing HotInfo counts as value
            // 0.
            BroadRangeHitTest old = (BroadRangeHitTest)(HotInfo != null ? (int)HotInfo.ZoomHitTest : 0);
            bool res = base.UpdateObjectState();
            BroadRangeHitTest newState = (BroadRangeHitTest)(HotInfo != null ? (int)HotInfo.ZoomHitTest : 0);
            return res || (old != newState);
        }

        internal new BroadRangeInfoCalculator TrackCalculator
        {
            // Null when the base calculator is another type.
            get { return base.TrackCalculator as BroadRangeInfoCalculator; }
            }

        protected override void CalcTrackButtons()
        {
            ZoomInButtonInfo.Bounds = TrackCalculator.CalcZoomInButtonRect();
            ZoomOutButtonInfo.Bounds = TrackCalculator.CalcZoomOutButtonRect();
            }

        protected override void CalcContentRect(Rectangle bounds)
        {
            // The content rectangle is the whole of the given bounds, with no adjustment.
            this.fContentRect = bounds;
            }

        protected override int CalcMinHeightCore(Graphics g)
        {
            // Buttons, painters and calculator heights are refreshed first, so that the height
            // reflects the current layout.
            CalcTrackButtons();
            UpdatePainters();
            TrackCalculator.CalcBestHeightsI();
            // Takes the larger of the minimum text-control height and thumb height plus top and
            // bottom distances; for example, 14+4+3 gives 21, which is used if the minimum is
            // smaller. The border is then added around it.
            BorderObjectInfoArgs info = new BorderObjectInfoArgs(null, new Rectangle(0, 0, 0, Math.Max(DevExpress.XtraEditors.ViewInfo.BaseControlViewInfo.MinTextControlHeight, this.TrackCalculator.ThumbHeight + this.TrackCalculator.RealDistanceFromTopToThumb + this.TrackCalculator.RealDistanceFromTicksToBottom)), null);
            return BorderPainter.CalcBoundsByClientRectangle(info).Height;
            }
        }
}
