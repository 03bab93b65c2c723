// Stand-in for the DevExpress.XtraEditors label auto-size mode and the text, check, combo box, progress bar and zoom track bar editors and the
// split container (DevExpress WinForms), with their repository items and masks. Each editor hosts the WinForms
// control that does the work (a TextBox edits, a CheckBox checks, a ComboBox picks, a ProgressBar shows progress)
// and keeps EditValue in step with it; masks are kept, not enforced.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime }

    public partial class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public partial class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
    }

    /// <summary>The items of a combo box; a change is shown in its list at once.</summary>
    public partial class ComboBoxItemCollection : Collection<object>
    {
        internal Action Changed;
        public void AddRange(object[] items) { foreach (var i in items) Items.Add(i); Changed?.Invoke(); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle { Bar, ArrowDownRight }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        public override string EditorTypeName { get { return "TextEdit"; } }
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public partial class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        public override string EditorTypeName { get { return "ComboBoxEdit"; } }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        TextEditStyles textEditStyle;
        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; var combo = OwnerEdit?.Controls[0] as ComboBox; if (combo != null) combo.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
        public bool AutoComplete { get; set; } = true;
        public bool CycleOnDblClick { get; set; } = true;
        public int EditValueChangedDelay { get; set; }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "Check";
        public override string EditorTypeName { get { return "CheckEdit"; } }
        public string Caption { get { return caption; } set { caption = value; if (OwnerEdit != null) OwnerEdit.Controls[0].Text = value; } }
    }

    public partial class RepositoryItemProgressBar : RepositoryItem
    {
        public override string EditorTypeName { get { return "ProgressBarControl"; } }
    }

    public partial class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
    {
        public override string EditorTypeName { get { return "ZoomTrackBarControl"; } }
        public ScrollThumbStyle ScrollThumbStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public partial class LabelControl
    {
        /// <summary>None keeps the label at the size it is given.</summary>
        public LabelAutoSizeMode AutoSizeMode { get { return AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; } set { AutoSize = value != LabelAutoSizeMode.None; } }
    }

    /// <summary>An editor made of one WinForms control that fills it; the control's key presses are the editor's.</summary>
    public abstract class HostEdit<T> : BaseEdit where T : Control, new()
    {
        protected readonly T Inner = new T { Dock = DockStyle.Fill };
        protected HostEdit() { Controls.Add(Inner); Inner.KeyDown += (s, e) => OnKeyDown(e); Inner.KeyPress += (s, e) => OnKeyPress(e); }
        internal static void Register(string name, Type editor, Type item)
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(name, editor, item, typeof(BaseEditViewInfo), new BaseEditPainter(), true, null));
        }
        protected void ValueChanged() { OnEditValueChanged(); }
    }

    public partial class TextEdit : HostEdit<TextBox>
    {
        static TextEdit() { Register("TextEdit", typeof(TextEdit), typeof(RepositoryItemTextEdit)); }
        public TextEdit() { Inner.TextChanged += (s, e) => ValueChanged(); }
        public override string EditorTypeName { get { return "TextEdit"; } }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        public override string Text { get { return Inner.Text; } set { Inner.Text = value; } }
        public override object EditValue { get { return Inner.Text; } set { Inner.Text = value?.ToString() ?? ""; } }
    }

    public partial class CheckEdit : HostEdit<CheckBox>
    {
        static CheckEdit() { Register("CheckEdit", typeof(CheckEdit), typeof(RepositoryItemCheckEdit)); }
        public CheckEdit()
        {
            Inner.Text = Properties.Caption;
            Inner.CheckedChanged += (s, e) => { CheckedChanged?.Invoke(this, EventArgs.Empty); ValueChanged(); };
        }
        public override string EditorTypeName { get { return "CheckEdit"; } }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        public event EventHandler CheckedChanged;
        public bool Checked { get { return Inner.Checked; } set { Inner.Checked = value; } }
        public override object EditValue { get { return Checked; } set { Checked = Convert.ToBoolean(value); } }
    }

    public partial class ComboBoxEdit : HostEdit<ComboBox>
    {
        static ComboBoxEdit() { Register("ComboBoxEdit", typeof(ComboBoxEdit), typeof(RepositoryItemComboBox)); }
        public ComboBoxEdit()
        {
            Properties.Items.Changed = () =>
            {
                var items = Properties.Items;
                int n = Inner.Items.Count;
                if (n + 1 == items.Count && (n == 0 || Equals(Inner.Items[n - 1], items[n - 1]))) { Inner.Items.Add(items[n]); return; } // one added at the end
                string text = Inner.Text; Inner.Items.Clear(); foreach (var i in items) Inner.Items.Add(i); SetText(text);
            };
            // Mono's drop-down list changes its text without TextChanged when an item is picked: the value is passed on once either way
            Inner.SelectedIndexChanged += (s, e) => { if (!settingText) SelectedIndexChanged?.Invoke(this, EventArgs.Empty); TextMayHaveChanged(); };
            Inner.TextChanged += (s, e) => TextMayHaveChanged();
        }
        string passedText = "";
        void TextMayHaveChanged() { if (Inner.Text == passedText) return; passedText = Inner.Text; ValueChanged(); }
        public override string EditorTypeName { get { return "ComboBoxEdit"; } }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        public event EventHandler SelectedIndexChanged;
        // an index out of the list's range selects nothing, as in the real editor (a binding may set it before the list is filled)
        public int SelectedIndex { get { return Inner.SelectedIndex; } set { Inner.SelectedIndex = value >= 0 && value < Inner.Items.Count ? value : -1; } }
        public object SelectedItem { get { return Inner.SelectedItem; } set { Inner.SelectedItem = value; } }
        public override string Text { get { return Inner.Text; } set { SetText(value); } }
        public override object EditValue { get { return Inner.Text; } set { SetText(value?.ToString() ?? ""); } }
        // A value set as text selects an item only if it equals that item, as the edit value does (not by its display text);
        // an empty one selects none (Mono's drop-down list keeps its item when given "").
        bool settingText;
        void SetText(string value)
        {
            int before = Inner.SelectedIndex;
            settingText = true;
            try { if (value == "") Inner.SelectedIndex = -1; Inner.Text = value; } finally { settingText = false; }
            if (Inner.SelectedIndex != before && (Inner.SelectedIndex < 0 || Equals(Inner.SelectedItem, value)))
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ProgressBarControl : HostEdit<ProgressBar>
    {
        static ProgressBarControl() { Register("ProgressBarControl", typeof(ProgressBarControl), typeof(RepositoryItemProgressBar)); }
        public override string EditorTypeName { get { return "ProgressBarControl"; } }
        public int Position { get { return Inner.Value; } set { Inner.Value = Math.Max(Inner.Minimum, Math.Min(Inner.Maximum, value)); ValueChanged(); } }
        public override object EditValue { get { return Position; } set { Position = Convert.ToInt32(value); } }
    }

    public partial class ZoomTrackBarControl : TrackBarControl
    {
        static ZoomTrackBarControl()
        {
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("ZoomTrackBarControl", typeof(ZoomTrackBarControl), typeof(RepositoryItemZoomTrackBar), typeof(TrackBarViewInfo), new TrackBarPainter(), true, null));
        }
        public override string EditorTypeName { get { return "ZoomTrackBarControl"; } }
        public new RepositoryItemZoomTrackBar Properties { get { return (RepositoryItemZoomTrackBar)base.Properties; } }
        public bool ShowToolTips { get; set; } = true;
    }

    /// <summary>Two panels side by side (Horizontal) or one above the other, with a movable splitter.</summary>
    public partial class SplitContainerControl : SplitContainer
    {
        public bool Horizontal { get { return Orientation == Orientation.Vertical; } set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; } }
        int? position; // the position last asked for: a collapsed panel that shows again finds it there
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { position = value; int size = Horizontal ? Width : Height; if (size > Panel1MinSize + Panel2MinSize + SplitterWidth) SplitterDistance = Math.Max(Panel1MinSize, Math.Min(size - Panel2MinSize - SplitterWidth, value)); }
        }
        public bool AlwaysScrollActiveControlIntoView { get; set; } = true;
    }
}
