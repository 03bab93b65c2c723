/*
 * A range track bar painter that adds nothing to its base.
 */
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils.Drawing;

namespace CommonUI
{
    class BroadRangePainter : RangeTrackBarPainter
    {
        public BroadRangePainter() : base()
        {
        }
    }
}
