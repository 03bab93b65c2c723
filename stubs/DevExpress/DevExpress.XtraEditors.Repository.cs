// Stand-in for DevExpress.XtraEditors.Repository (DevExpress WinForms): the settings object of an editor
// (its Properties); a change lays the owning editor out again.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        static readonly object editValueChanged = new object();
        public virtual string EditorTypeName { get { return "BaseEdit"; } }
        public BaseEdit OwnerEdit { get; internal set; }
        public string Name { get; set; }
        public bool AutoSize { get; set; } = true;
        bool readOnly;
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OwnerEdit?.OnReadOnlyChanged(); } }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public event EventHandler EditValueChanged
        {
            add { Events.AddHandler(editValueChanged, value); }
            remove { Events.RemoveHandler(editValueChanged, value); }
        }

        protected internal virtual void RaiseEditValueChanged(EventArgs e)
        {
            ((EventHandler)Events[editValueChanged])?.Invoke(GetEventSender(), e);
        }

        /// <summary>The editor that owns this item, or the item itself when it stands alone.</summary>
        public virtual object GetEventSender() { return (object)OwnerEdit ?? this; }

        protected void OnPropertiesChanged() { OwnerEdit?.LayoutChanged(); }
        protected void Set<T>(ref T field, T value) { field = value; OnPropertiesChanged(); }

        /// <summary>
        /// BeginInit does nothing in this stub, so each setter between it and EndInit still lays
        /// the owning editor out; DevExpress holds such changes back until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { OnPropertiesChanged(); }
    }

    public partial class RepositoryItemTrackBar : RepositoryItem
    {
        int minimum, maximum = 10, smallChange = 1, largeChange = 5, tickFrequency = 1;
        Orientation orientation;
        TickStyle tickStyle = TickStyle.BottomRight;
        VertAlignment alignment;
        bool highlightSelectedRange = true;
        public override string EditorTypeName { get { return "TrackBarControl"; } }
        public int Minimum { get { return minimum; } set { Set(ref minimum, value); OwnerEdit?.RefreshValue(); } }
        public int Maximum { get { return maximum; } set { Set(ref maximum, value); OwnerEdit?.RefreshValue(); } }
        public int SmallChange { get { return smallChange; } set { Set(ref smallChange, value); } }
        public int LargeChange { get { return largeChange; } set { Set(ref largeChange, value); } }
        public int TickFrequency { get { return tickFrequency; } set { Set(ref tickFrequency, Math.Max(1, value)); } }
        public Orientation Orientation { get { return orientation; } set { Set(ref orientation, value); } }
        public TickStyle TickStyle { get { return tickStyle; } set { Set(ref tickStyle, value); } }
        public VertAlignment Alignment { get { return alignment; } set { Set(ref alignment, value); } }
        public bool HighlightSelectedRange { get { return highlightSelectedRange; } set { Set(ref highlightSelectedRange, value); } }
        public bool ShowValueToolTip { get; set; }
    }

    public partial class RepositoryItemRangeTrackBar : RepositoryItemTrackBar
    {
        public override string EditorTypeName { get { return "RangeTrackBarControl"; } }
    }

    /// <summary>The two ends of a range track bar's value.</summary>
    public struct TrackBarRange
    {
        public TrackBarRange(int minimum, int maximum) { Minimum = minimum; Maximum = maximum; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public override string ToString() { return Minimum + " - " + Maximum; }
    }
}
