/*
 * Holds hit-test results for the range track bar: besides the base editor hit data it records
 * which zoom part (a thumb or a button) lies under a point. Internal wrappers let this assembly
 * set the protected base hit fields.
 */
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;
using DevExpress.Data.Utils;

namespace CommonUI
{
    public class BroadRangeHitInfo : EditHitInfo
    {
        public BroadRangeHitTest ZoomHitTest { get; set; }

        public BroadRangeHitInfo()
        {
            ZoomHitTest = BroadRangeHitTest.None;
        }

        public BroadRangeHitInfo(Point pt) : base(pt)
        {
        }

        public override void Assign(EditHitInfo hitInfo)
        {
            base.Assign(hitInfo);

            // ZoomHitTest is copied only when the source is also a BroadRangeHitInfo; otherwise
            // the current value stays.
            var sInfo = hitInfo as BroadRangeHitInfo;
            if (sInfo == null) return;
            ZoomHitTest = sInfo.ZoomHitTest;
        }

        internal new void SetHitObject(object newValue)
        {
            base.SetHitObject(newValue);
        }

        internal new void SetHitTest(EditHitTest newValue)
        {
            base.SetHitTest(newValue);
        }

        internal new void SetHitPoint(Point newValue)
        {
            base.SetHitPoint(newValue);
        }
    }
}
