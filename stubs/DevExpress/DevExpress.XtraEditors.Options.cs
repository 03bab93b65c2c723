// Stand-in for editor settings of DevExpress.XtraEditors (DevExpress WinForms) that the main program's screens set:
// spin steps and lengths (applied to the WinForms control), check edits drawn as radio buttons that are exclusive
// within a RadioGroupIndex, split container borders and fixed panels, list box items, and display-only settings kept
// as plain values.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Mask
{
    public partial class MaskProperties
    {
        public bool UseMaskAsDisplayFormat { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, Radio, UserDefined }

    public partial class ListBoxItem
    {
        public ListBoxItem() { }
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Convert.ToString(Value); }
    }

    public partial class EditorButton
    {
        internal EditorButtonCollection Owner;
        /// <summary>The position of the button among its editor's buttons.</summary>
        public int Index { get { return Owner?.IndexOf(this) ?? -1; } }
    }

    public partial class EditorButtonCollection
    {
        protected override void InsertItem(int index, EditorButton item) { item.Owner = this; base.InsertItem(index, item); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum ExportMode { Default, Value, DisplayText }

    public partial class RepositoryItem
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public partial class RepositoryItemTextEdit
    {
        int maxLength;
        /// <summary>The most characters the text box takes; 0 for no limit.</summary>
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; var box = OwnerEdit?.Controls.Count > 0 ? OwnerEdit.Controls[0] as TextBox : null; if (box != null) box.MaxLength = value > 0 ? value : 32767; }
        }
    }

    public partial class RepositoryItemComboBox
    {
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public DefaultBoolean AllowNullInput { get; set; }
        /// <summary>
        /// Without an owning editor this reads 7 and drops a value that is set; with one it is the
        /// WinForms ComboBox's MaxDropDownItems, which starts at 8. In DevExpress, DropDownRows
        /// starts at 7 and is kept on the repository item whether or not an editor owns it.
        /// </summary>
        public int DropDownRows { get { return (OwnerEdit?.Controls[0] as ComboBox)?.MaxDropDownItems ?? 7; } set { var c = OwnerEdit?.Controls[0] as ComboBox; if (c != null) c.MaxDropDownItems = Math.Max(1, value); } }
    }

    public partial class RepositoryItemSpinEdit
    {
        decimal increment = 1;
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public int MaxLength { get; set; }
        public int EditValueChangedDelay { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public ExportMode ExportMode { get; set; }
        /// <summary>The step of the spin buttons and arrow keys.</summary>
        public decimal Increment
        {
            get { return increment; }
            set { increment = value; var inner = OwnerEdit?.Controls.Count > 0 ? OwnerEdit.Controls[0] as NumericUpDown : null; if (inner != null && value > 0) inner.Increment = value; }
        }
    }

    public partial class RepositoryItemCheckEdit
    {
        CheckStyles checkStyle;
        int radioGroupIndex = -1;
        bool hooked;
        public HorzAlignment GlyphAlignment { get; set; }
        public CheckStyles CheckStyle { get { return checkStyle; } set { checkStyle = value; Hook(); } }
        /// <summary>Checking an editor of a RadioGroupIndex of 0 or more unchecks its siblings of that index.</summary>
        public int RadioGroupIndex { get { return radioGroupIndex; } set { radioGroupIndex = value; Hook(); } }

        void Hook()
        {
            var edit = OwnerEdit as CheckEdit;
            if (edit == null || hooked) return;
            hooked = true;
            edit.CheckedChanged += (s, e) =>
            {
                if (!edit.Checked || radioGroupIndex < 0 || edit.Parent == null) return;
                foreach (CheckEdit other in edit.Parent.Controls.OfType<CheckEdit>())
                    if (other != edit && other.Properties.RadioGroupIndex == radioGroupIndex) other.Checked = false;
            };
        }
    }
}

namespace DevExpress.XtraEditors
{
    public enum SplitFixedPanel { None, Panel1, Panel2 }

    public partial class BaseEdit
    {
        public void ResetSuperTip() { SuperTip = null; }
        /// <summary>Makes the hosted control follow Properties.ReadOnly.</summary>
        internal virtual void OnReadOnlyChanged() { }
    }

    public partial class TextEdit { internal override void OnReadOnlyChanged() { Inner.ReadOnly = Properties.ReadOnly; } }
    public partial class MemoEdit { internal override void OnReadOnlyChanged() { Inner.ReadOnly = Properties.ReadOnly; } }
    public partial class SpinEdit { internal override void OnReadOnlyChanged() { Inner.ReadOnly = Properties.ReadOnly; Inner.Increment = Properties.ReadOnly ? 0 : Properties.Increment; } }
    public partial class CheckEdit { internal override void OnReadOnlyChanged() { Inner.AutoCheck = !Properties.ReadOnly; } }

    public partial class TextEdit
    {
        /// <summary>The text box that edits the text.</summary>
        public TextBox MaskBox { get { return Inner; } }
    }

    public partial class MemoEdit
    {
        public int SelectionStart { get { return Inner.SelectionStart; } set { Inner.SelectionStart = value; } }
        public void ScrollToCaret() { Inner.ScrollToCaret(); }
    }

    public partial class RadioGroup
    {
        public bool AutoSizeInLayoutControl { get; set; }
    }

    public partial class SplitGroupPanel
    {
        public static implicit operator Control(SplitGroupPanel p) { return p.Panel; }
    }

    public partial class SplitContainerControl
    {
        BorderStyles borderStyle;
        public new BorderStyles BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = BorderMap.ToWinForms(value); } }
        public new SplitFixedPanel FixedPanel
        {
            get { return (SplitFixedPanel)base.FixedPanel; }
            set { base.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None; }
        }
        public Rectangle SplitterBounds { get { return SplitterRectangle; } }
        public void SetPanelBorderStyle(BorderStyles style)
        {
            ((SplitContainer)this).Panel1.BorderStyle = ((SplitContainer)this).Panel2.BorderStyle = style == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : BorderMap.ToWinForms(style);
        }
    }
}

namespace DevExpress.XtraBars
{
    public partial class BarItem { public bool CausesValidation { get; set; } }
    public partial class BarCheckItem { public bool Down { get { return Checked; } set { Checked = value; } } }
    public partial class BarCheckItemLink { public new BarCheckItem Item { get { return (BarCheckItem)base.Item; } } }
    public partial class BarButtonItemLink { public new BarButtonItem Item { get { return (BarButtonItem)base.Item; } } }
}

namespace DevExpress.XtraNavBar
{
    public partial class NavBarItem : System.ComponentModel.Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }
        public string Caption { get; set; }
        public string Hint { get; set; }
        public Image SmallImage { get; set; }
        public object Tag { get; set; }
        public override string ToString() { return Caption ?? ""; }
    }
}
