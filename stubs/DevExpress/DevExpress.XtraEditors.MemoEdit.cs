// Stand-in for the DevExpress.XtraEditors memo editor, list box and split container panels (DevExpress
// WinForms): the memo hosts a multi-line TextBox, the list box is a WinForms ListBox, and the split container's
// panels show or hide through the WinForms SplitContainer's collapse flags and keep its minimum sizes.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override string EditorTypeName { get { return "MemoEdit"; } }
        public bool AllowFocused { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors
{
    public partial class MemoEdit : HostEdit<TextBox>
    {
        static MemoEdit() { Register("MemoEdit", typeof(MemoEdit), typeof(RepositoryItemMemoEdit)); }
        public MemoEdit()
        {
            Inner.Multiline = true;
            Inner.ScrollBars = ScrollBars.Vertical;
            Inner.TextChanged += (s, e) => ValueChanged();
            Inner.Resize += (s, e) => PerformLayout(); // Mono's text box falls back to one line on a new font or handle
        }
        public override string EditorTypeName { get { return "MemoEdit"; } }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        public override string Text { get { return Inner.Text; } set { Inner.Text = value; } }
        public override object EditValue { get { return Inner.Text; } set { Inner.Text = value?.ToString() ?? ""; } }
        public string[] Lines { get { return Inner.Lines; } set { Inner.Lines = value; } }

        protected override void OnCreateControl()
        {
            Inner.ReadOnly = Properties.ReadOnly;
            Inner.TabStop = Properties.AllowFocused;
            if (Properties.Appearance.Font != null) Inner.Font = Properties.Appearance.Font;
            base.OnCreateControl();
        }
    }

    public partial class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    /// <summary>One side of a SplitContainerControl.</summary>
    public partial class SplitGroupPanel
    {
        readonly SplitContainerControl owner;
        readonly bool first;
        internal SplitGroupPanel(SplitContainerControl owner, bool first) { this.owner = owner; this.first = first; }
        SplitterPanel Panel { get { return first ? ((SplitContainer)owner).Panel1 : ((SplitContainer)owner).Panel2; } }
        public Control.ControlCollection Controls { get { return Panel.Controls; } }
        public int MinSize
        {
            get { return first ? owner.Panel1MinSize : owner.Panel2MinSize; }
            set { if (first) owner.Panel1MinSize = value; else owner.Panel2MinSize = value; }
        }
    }

    public partial class SplitContainerControl
    {
        SplitGroupPanel panel1, panel2;
        public new SplitGroupPanel Panel1 { get { return panel1 ?? (panel1 = new SplitGroupPanel(this, true)); } }
        public new SplitGroupPanel Panel2 { get { return panel2 ?? (panel2 = new SplitGroupPanel(this, false)); } }

        public SplitPanelVisibility PanelVisibility
        {
            get { return Panel1Collapsed ? SplitPanelVisibility.Panel2 : Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
            set
            {
                bool collapsed = Panel1Collapsed || Panel2Collapsed;
                Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                Panel2Collapsed = value == SplitPanelVisibility.Panel1;
                // as DevExpress keeps it (Mono's SplitContainer drops a position set while a panel is collapsed)
                if (collapsed && value == SplitPanelVisibility.Both && position.HasValue) SplitterPosition = position.Value;
            }
        }
    }
}
