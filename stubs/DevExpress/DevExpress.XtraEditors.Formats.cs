// Stand-in for editor settings of DevExpress.XtraEditors (DevExpress WinForms) that the ScanBox controls set: display
// formats and masks (kept, not enforced), integer spin editors, and the change events of a combo box's or a track
// bar's Properties, which are those of the editor that owns them.
using System;
using System.Collections;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }

    public partial class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum AutoCompleteType { Default, None, Strong, Optimistic }

    public partial class MaskProperties
    {
        public AutoCompleteType AutoComplete { get; set; }
        public bool ShowPlaceHolders { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public partial class ComboBoxItemCollection
    {
        public void AddRange(ICollection items) { foreach (var i in items) Items.Add(i); Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public bool AutoHeight { get; set; } = true;
    }

    public partial class RepositoryItemCheckEdit
    {
        public bool AutoWidth { get; set; }
    }

    public partial class RepositoryItemComboBox
    {
        /// <summary>
        /// A handler added while no ComboBoxEdit owns this item is dropped in this stub, unlike
        /// DevExpress, where the repository item keeps its own SelectedIndexChanged handlers.
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            add { var owner = OwnerEdit as ComboBoxEdit; if (owner != null) owner.SelectedIndexChanged += value; }
            remove { var owner = OwnerEdit as ComboBoxEdit; if (owner != null) owner.SelectedIndexChanged -= value; }
        }
    }

    public partial class RepositoryItemTrackBar
    {
        public int EditValueChangedDelay { get; set; }
        /// <summary>
        /// A handler added while no TrackBarControl owns this item is dropped in this stub, unlike
        /// DevExpress, where the repository item keeps its own ValueChanged handlers.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { var owner = OwnerEdit as TrackBarControl; if (owner != null) owner.ValueChanged += value; }
            remove { var owner = OwnerEdit as TrackBarControl; if (owner != null) owner.ValueChanged -= value; }
        }
    }

    public partial class RepositoryItemSpinEdit
    {
        bool isFloatValue = true;
        public DefaultBoolean AllowNullInput { get; set; }
        public BorderStyles ButtonsStyle { get; set; }
        public MaskProperties Mask { get; } = new MaskProperties();
        /// <summary>False makes the editor take whole numbers only.</summary>
        public bool IsFloatValue
        {
            get { return isFloatValue; }
            set { isFloatValue = value; var inner = OwnerEdit?.Controls.Count > 0 ? OwnerEdit.Controls[0] as System.Windows.Forms.NumericUpDown : null; if (inner != null) inner.DecimalPlaces = value ? 2 : 0; }
        }
    }

    public partial class RepositoryItemTextEdit
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public bool ValidateOnEnterKey { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class TrackBarControl
    {
        public string ToolTipTitle { get; set; }
    }
}
