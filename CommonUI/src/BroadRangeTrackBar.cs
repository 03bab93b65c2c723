/*
 * Range track bar control with zoom-in and zoom-out buttons that step one thumb by SmallChange. A
 * mouse-down on a thumb makes it the current thumb. A mouse-down on a button moves that thumb once
 * and starts a timer that keeps moving it while the left button stays held on the same part.
 * Releasing over the part that was pressed raises ButtonClick and stops the timer.
 */
using System;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors.Controls;
using DevExpress.Data.Utils;
using System.Drawing.Design;

namespace CommonUI
{
    public class BroadRangeTrackBar : RangeTrackBarControl
    {
        /// <summary>
        /// Auto-repeat timer; it is null when no repeat is running.
        /// </summary>
        Timer scrollTimer = null;
        /// <summary>
        /// Zoom part whose press started the timer; it is None once the timer is destroyed.
        /// </summary>
        BroadRangeHitTest scrollHitTest;

        static BroadRangeTrackBar()
        {
            // Registers the repository item type before the first control is created, so the
            // editor name resolves.
            RepositoryItemBroadRangeTrackBar.Register();
        }

        public override string EditorTypeName
        {
            get { return "BroadRangeTrackBar"; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemBroadRangeTrackBar Properties
        {
            get { return base.Properties as RepositoryItemBroadRangeTrackBar; }
        }
        internal new BroadRangeViewInfo ViewInfo { get { return base.ViewInfo as BroadRangeViewInfo; } }

        /// <summary>
        /// The thumb that the zoom buttons move, as set by the last thumb press.
        /// </summary>
        public BroadRangeHitTest CurrentThumb { get { return ViewInfo.currentThumb; } }

        [Category("Events")]
        [Description("Occurs immediately after the ZoomTrackBar control's button has been pressed.")]
        public event ButtonPressedEventHandler ButtonPressed
        {
            // Handlers are stored on Properties, so they live on the repository item.
            add { Properties.ButtonPressed += value; }
            remove { Properties.ButtonPressed -= value; }
        }

        protected override bool ShouldProcessHitTest(EditHitInfo hi)
        {
            var sinfo = hi as BroadRangeHitInfo;
            if (sinfo == null) return base.ShouldProcessHitTest(hi);
            // For zoom hit infos, only hits on a zoom part are processed.
            return sinfo.ZoomHitTest != BroadRangeHitTest.None;
        }

        protected override void ProcessHitTestOnMouseDown(EditHitInfo hi)
        {
            base.ProcessHitTestOnMouseDown(hi);

            // Each mouse-down is offered both as a thumb selection and as a button press, and each
            // handler ignores hits of the other kind.
            OnThumbChanged(hi as BroadRangeHitInfo);
            OnPressButton(hi as BroadRangeHitInfo, hi.HitObject as EditorButtonObjectInfoArgs);
        }

        protected virtual void OnThumbChanged(BroadRangeHitInfo hitInfo)
        {
            // Only thumb hits change the current thumb, and ThumbChanged is raised only when the
            // thumb actually differs.
            if(ViewInfo.currentThumb != hitInfo.ZoomHitTest &&
                (hitInfo.ZoomHitTest == BroadRangeHitTest.ZoomMinThumb || hitInfo.ZoomHitTest == BroadRangeHitTest.ZoomMaxThumb))
            {
                ViewInfo.currentThumb = hitInfo.ZoomHitTest;
                Properties.RaiseThumbChanged(ViewInfo.currentThumb);
            }
        }

        protected virtual void OnPressButton(BroadRangeHitInfo hitInfo, EditorButtonObjectInfoArgs buttonInfo)
        {
            if (buttonInfo == null) return;
            OnPressButtonCore(hitInfo, buttonInfo);
            Properties.RaiseButtonPressed(new ButtonPressedEventArgs(buttonInfo.Button));
        }

        private void OnPressButtonCore(BroadRangeHitInfo hitInfo, EditorButtonObjectInfoArgs buttonInfo)
        {
            // Plus steps right and Minus steps left. Other button kinds do nothing here, though
            // ButtonPressed is still raised.
            if (buttonInfo.Button.Kind == ButtonPredefines.Plus)
            {
                InitScrollTimer(hitInfo.ZoomHitTest);
                MoveRight();
            }
            else if (buttonInfo.Button.Kind == ButtonPredefines.Minus)
            {
                InitScrollTimer(hitInfo.ZoomHitTest);
                MoveLeft();
            }
        }

        void MoveLeft()
        {
            // The max thumb moves Maximum, and any other current thumb, including None, moves
            // Minimum. The changed range is written back through Value; for example, Minimum 10
            // with SmallChange 5 becomes 5.
            var val = Value;
            if (ViewInfo.currentThumb == BroadRangeHitTest.ZoomMaxThumb)
                val.Maximum -= Properties.SmallChange;
            else
                val.Minimum -= Properties.SmallChange;
            Value = val;
        }

        void MoveRight()
        {
            var val = Value;
            if (ViewInfo.currentThumb == BroadRangeHitTest.ZoomMaxThumb)
                val.Maximum += Properties.SmallChange;
            else
                val.Minimum += Properties.SmallChange;
            Value = val;
        }

        protected override void ProcessHitTestOnMouseUp(EditHitInfo hi)
        {
            // The pressed info is read before the base handler runs. A click counts only when the
            // release lands on the same zoom part as the press.
            var pressed = ViewInfo.PressedInfo as BroadRangeHitInfo;
            var hitInfo = hi as BroadRangeHitInfo;
            base.ProcessHitTestOnMouseUp(hi);
            if (pressed == null || hitInfo == null || pressed.ZoomHitTest != hitInfo.ZoomHitTest) return;
            OnClickButton(hi as BroadRangeHitInfo, hitInfo.HitObject as EditorButtonObjectInfoArgs);
        }

        protected internal virtual void OnClickButton(BroadRangeHitInfo hitInfo, EditorButtonObjectInfoArgs buttonInfo)
        {
            if (buttonInfo == null) return;
            OnClickButtonCore(hitInfo, buttonInfo);
            Properties.RaiseButtonClick(new ButtonPressedEventArgs(buttonInfo.Button));
        }

        protected internal virtual void OnClickButtonCore(BroadRangeHitInfo hitInfo, EditorButtonObjectInfoArgs buttonInfo)
        {
            // A click ends auto-repeat.
            DestroyScrollTimer();
        }

        protected void InitScrollTimer(BroadRangeHitTest hitTest)
        {
            // A first press, or a stored pressed part that differs from hitTest, creates a new
            // timer with a 400 ms first delay. Otherwise the running timer is reused at 50 ms.
            var interval = 50;
            if(scrollTimer == null || (ViewInfo.PressedInfo as BroadRangeHitInfo).ZoomHitTest != hitTest)
            {
                interval = 400;
                DestroyScrollTimer();
                scrollTimer = new Timer();
                scrollTimer.Tick += new EventHandler(OnScrollTimerTick);
            }
            scrollHitTest = hitTest;
            scrollTimer.Interval = interval;
            scrollTimer.Enabled = true;
        }

        private void OnScrollTimerTick(object sender, EventArgs e)
        {
            BroadRangeHitInfo pressed = ViewInfo.PressedInfo as BroadRangeHitInfo;
            // Repeat stops once the left button is up, nothing is pressed, or the pressed part is
            // no longer the one that started the timer.
            if (Control.MouseButtons != MouseButtons.Left || pressed == null || scrollHitTest != pressed.ZoomHitTest)
            {
                DestroyScrollTimer();
                return;
            }
            // Zoom-in repeats MoveRight and zoom-out repeats MoveLeft; any other part destroys the
            // timer.
            if(scrollHitTest == BroadRangeHitTest.ZoomInButton)
            {
                MoveRight();
            }
            else if(scrollHitTest == BroadRangeHitTest.ZoomOutButton)
            {
                MoveLeft();
            }
            else
            {
                DestroyScrollTimer();
            }
            scrollTimer.Interval = 50;
        }

        protected void DestroyScrollTimer()
        {
            // Disposes the timer and clears both fields, so the next press starts again with the
            // 400 ms delay.
            if (scrollTimer != null) scrollTimer.Dispose();
            scrollTimer = null;
            scrollHitTest = BroadRangeHitTest.None;
        }
    }
}
