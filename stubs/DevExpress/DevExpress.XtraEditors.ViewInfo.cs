// Stand-in for DevExpress.XtraEditors.ViewInfo (DevExpress WinForms): the layout and hit-test state of an
// editor. A track bar's layout comes from its painter's calculator; hot and pressed parts come from CalcHitInfo.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public enum EditHitTest { None, Thumb, MinThumb, MaxThumb, TrackLine, Button }

    public partial class EditHitInfo
    {
        public EditHitInfo() { }
        public EditHitInfo(Point pt) { HitPoint = pt; }
        public Point HitPoint { get; private set; }
        public EditHitTest HitTest { get; private set; }
        public object HitObject { get; private set; }
        public bool IsEmpty { get { return HitTest == EditHitTest.None && HitObject == null; } }
        public virtual void Assign(EditHitInfo hitInfo) { HitPoint = hitInfo.HitPoint; HitTest = hitInfo.HitTest; HitObject = hitInfo.HitObject; }
        protected void SetHitObject(object newValue) { HitObject = newValue; }
        protected void SetHitTest(EditHitTest newValue) { HitTest = newValue; }
        protected void SetHitPoint(Point newValue) { HitPoint = newValue; }
        internal void Set(EditHitTest hitTest) { HitTest = hitTest; }
    }

    public partial class BaseControlViewInfo
    {
        public static int MinTextControlHeight { get { return 20; } }
    }

    public partial class BaseEditViewInfo : BaseControlViewInfo
    {
        EditHitInfo hotInfo = new EditHitInfo(), pressedInfo = new EditHitInfo();
        protected Rectangle fContentRect;
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
        public BaseEdit OwnerEdit { get; internal set; }
        public UserLookAndFeel LookAndFeel { get { return OwnerEdit?.LookAndFeel ?? UserLookAndFeel.Default; } }
        public AppearanceObject PaintAppearance { get { return Item.Appearance; } }
        public ObjectPainter BorderPainter { get; } = new BorderPainter();
        public Rectangle Bounds { get; protected set; }
        public Rectangle ContentRect { get { return fContentRect; } }
        public bool Enabled { get { return OwnerEdit == null || OwnerEdit.Enabled; } }
        public virtual EditHitInfo HotInfo { get { return hotInfo; } set { hotInfo = value ?? new EditHitInfo(); } }
        public virtual EditHitInfo PressedInfo { get { return pressedInfo; } set { pressedInfo = value ?? new EditHitInfo(); } }
        /// <summary>Mouse position in client coordinates, as last seen by the editor.</summary>
        public Point MousePosition { get; set; } = new Point(-10000, -10000);
        /// <summary>False while a part is dragged: the hot part then stays the dragged one.</summary>
        public bool ShouldUpdateState { get { return OwnerEdit == null || !OwnerEdit.IsDragging; } }

        public ObjectState State
        {
            get
            {
                if (!Enabled) return ObjectState.Disabled;
                if (!PressedInfo.IsEmpty) return ObjectState.Pressed;
                return IsHotEdit(HotInfo) ? ObjectState.Hot : ObjectState.Normal;
            }
        }

        public virtual EditHitInfo CalcHitInfo(Point p) { return new EditHitInfo(p); }

        public virtual void Offset(int x, int y)
        {
            Bounds = new Rectangle(Bounds.X + x, Bounds.Y + y, Bounds.Width, Bounds.Height);
            fContentRect.Offset(x, y);
        }

        protected internal virtual void UpdatePainters() { }
        protected internal virtual bool IsHotEdit(EditHitInfo hitInfo) { return !hitInfo.IsEmpty; }

        /// <summary>Recomputes the hot part at the mouse position; true when it changed.</summary>
        protected internal virtual bool UpdateObjectState()
        {
            EditHitInfo old = HotInfo;
            EditHitInfo hi = CalcHitInfo(MousePosition);
            HotInfo = hi;
            return old.HitTest != hi.HitTest || old.HitObject != hi.HitObject;
        }

        /// <summary>
        /// The bounds shrink by one pixel on each side whatever the border style, unlike
        /// DevExpress, where the inset comes from the border painter for the editor's border style.
        /// </summary>
        protected internal virtual void CalcContentRect(Rectangle bounds) { fContentRect = Rectangle.Inflate(bounds, -1, -1); }
        protected internal virtual void CalcViewInfoCore() { }
        protected internal virtual int CalcMinHeightCore(Graphics g) { return MinTextControlHeight; }
        public int CalcMinHeight(Graphics g) { return CalcMinHeightCore(g); }

        public void CalcViewInfo(Graphics g, Rectangle bounds)
        {
            Bounds = bounds;
            UpdatePainters();
            CalcContentRect(bounds);
            CalcViewInfoCore();
        }
    }

    /// <summary>Turns a horizontal layout into the editor's orientation.</summary>
    public partial class TrackBarHelper
    {
        readonly TrackBarViewInfo viewInfo;
        public TrackBarHelper(TrackBarViewInfo viewInfo) { this.viewInfo = viewInfo; }
        public bool IsVertical { get { return viewInfo.Orientation == Orientation.Vertical; } }
        /// <summary>The content rectangle relative to the bounds, laid horizontally.</summary>
        public Rectangle ContentRectangle
        {
            get
            {
                Rectangle c = viewInfo.ContentRect;
                c.Offset(-viewInfo.Bounds.X, -viewInfo.Bounds.Y);
                return IsVertical ? new Rectangle(c.Y, c.X, c.Height, c.Width) : c;
            }
        }
        public int ClientHeight { get { return ContentRectangle.Height; } }
        public Rectangle Rotate(Rectangle r) { return IsVertical ? new Rectangle(r.Y, r.X, r.Height, r.Width) : r; }
        public Point Rotate(Point p) { return IsVertical ? new Point(p.Y, p.X) : p; }
    }

    public partial class TrackBarViewInfo : BaseEditViewInfo
    {
        public TrackBarViewInfo(RepositoryItem item) : base(item) { TrackBarHelper = new TrackBarHelper(this); }
        public new RepositoryItemTrackBar Item { get { return (RepositoryItemTrackBar)base.Item; } }
        public Orientation Orientation { get { return Item.Orientation; } }
        public TrackBarHelper TrackBarHelper { get; }
        public TrackBarObjectPainter TrackPainter { get; private set; }
        public TrackBarInfoCalculator TrackCalculator { get; private set; }
        public Rectangle ThumbBounds { get; protected set; }
        public int ThumbCriticalHeight { get { return TrackCalculator == null ? 19 : TrackCalculator.ThumbHeight + 2; } }
        public int Value { get { return (OwnerEdit as TrackBarControl)?.Value ?? Item.Minimum; } }

        public virtual TrackBarObjectPainter GetTrackPainter() { return new SkinTrackBarObjectPainter(LookAndFeel.ActiveLookAndFeel); }

        protected internal override void UpdatePainters()
        {
            TrackPainter = GetTrackPainter();
            TrackCalculator = TrackPainter.GetCalculator(this);
        }

        protected internal override void CalcViewInfoCore() { CalcTrackInfoCore(); }

        protected internal virtual void CalcTrackInfoCore()
        {
            TrackCalculator.CalcTrackInfo();
            CalcThumbs();
        }

        protected internal virtual void CalcThumbs() { ThumbBounds = TrackCalculator.GetThumbBoundsAt(Value); }
        /// <summary>
        /// The body is empty, so no plus or minus buttons are laid out and a hit test never gives
        /// Button. The DevExpress zoom track bar draws those buttons at the track ends and steps
        /// the value when one is clicked.
        /// </summary>
        protected internal virtual void CalcTrackButtons() { }
        protected internal override int CalcMinHeightCore(Graphics g) { return TrackCalculator.CalcBestHeight(); }

        public override EditHitInfo CalcHitInfo(Point p)
        {
            var hi = new EditHitInfo(p);
            if (ThumbBounds.Contains(p)) hi.Set(EditHitTest.Thumb);
            else if (TrackCalculator != null && TrackBarHelper.Rotate(TrackCalculator.TrackLineRect).Contains(p)) hi.Set(EditHitTest.TrackLine);
            return hi;
        }

        public override void Offset(int x, int y)
        {
            base.Offset(x, y);
            Rectangle r = ThumbBounds; r.Offset(x, y); ThumbBounds = r;
        }
    }

    public partial class RangeTrackBarViewInfo : TrackBarViewInfo
    {
        public RangeTrackBarViewInfo(RepositoryItem item) : base(item) { }
        public Rectangle MinThumbBounds { get; protected set; }
        public Rectangle MaxThumbBounds { get; protected set; }
        public new TrackBarRange Value { get { return (OwnerEdit as RangeTrackBarControl)?.Value ?? new TrackBarRange(Item.Minimum, Item.Minimum); } }

        public override TrackBarObjectPainter GetTrackPainter() { return new SkinRangeTrackBarObjectPainter(LookAndFeel.ActiveLookAndFeel); }

        /// <summary>The min thumb lies left of its value, the max thumb right of it, so equal ends can still be told apart.</summary>
        protected internal override void CalcThumbs()
        {
            Rectangle min = TrackCalculator.GetThumbBoundsAt(Value.Minimum);
            Rectangle max = TrackCalculator.GetThumbBoundsAt(Value.Maximum);
            int half = TrackBarHelper.IsVertical ? min.Height / 2 + 1 : min.Width / 2 + 1;
            min.Offset(TrackBarHelper.Rotate(new Point(-half, 0)));
            max.Offset(TrackBarHelper.Rotate(new Point(half, 0)));
            MinThumbBounds = min; MaxThumbBounds = max;
            ThumbBounds = Rectangle.Union(min, max);
        }

        public override EditHitInfo CalcHitInfo(Point p)
        {
            var hi = new EditHitInfo(p);
            if (MinThumbBounds.Contains(p)) hi.Set(EditHitTest.MinThumb);
            else if (MaxThumbBounds.Contains(p)) hi.Set(EditHitTest.MaxThumb);
            return hi;
        }

        public override void Offset(int x, int y)
        {
            base.Offset(x, y);
            Rectangle r = MinThumbBounds; r.Offset(x, y); MinThumbBounds = r;
            r = MaxThumbBounds; r.Offset(x, y); MaxThumbBounds = r;
        }
    }
}
