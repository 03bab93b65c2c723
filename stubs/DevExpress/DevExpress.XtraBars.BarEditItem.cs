// Stand-in for DevExpress.XtraBars.BarEditItem (DevExpress WinForms): an editor in a bar. It keeps its EditValue;
// in a bar it shows as a drop-down list for a combo box item (its items are those of the item's Properties) and
// as a text box otherwise, and what the user picks or types becomes the EditValue.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public partial class BarAndDockingController : System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class BarEditItem : BarItem
    {
        object editValue;
        public RepositoryItem Edit { get; set; }
        public int Width { get; set; }
        public bool AutoFillWidth { get; set; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                OnChanged();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The strip item that shows this editor in a bar.</summary>
        internal ToolStripItem CreateStripItem()
        {
            var combo = Edit as RepositoryItemComboBox;
            if (combo == null)
            {
                var box = new ToolStripTextBox { ReadOnly = Edit != null && Edit.ReadOnly };
                box.TextChanged += (s, e) => EditValue = box.Text;
                if (Width > 0) box.Width = Width;
                return box;
            }
            var list = new ToolStripComboBox { DropDownStyle = combo.TextEditStyle == XtraEditors.Controls.TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
            list.DropDown += (s, e) => { list.Items.Clear(); foreach (object i in combo.Items) list.Items.Add(i); };
            list.SelectedIndexChanged += (s, e) => EditValue = list.SelectedItem;
            list.TextUpdate += (s, e) => EditValue = list.Text;
            if (Width > 0) list.Width = Width;
            return list;
        }

        /// <summary>Shows the value in the strip item.</summary>
        internal void ShowValue(ToolStripItem item)
        {
            var list = item as ToolStripComboBox;
            if (list != null && editValue != null && !list.Items.Contains(editValue))
            {
                list.Items.Clear();
                foreach (object i in ((RepositoryItemComboBox)Edit).Items) list.Items.Add(i);
            }
            if (list != null) list.SelectedItem = editValue;
            else item.Text = Convert.ToString(editValue);
        }
    }
}

namespace DevExpress.XtraBars
{
    public partial class BarEditItem
    {
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu) { return CreateStripItem(); }
        internal override void UpdateStripItem(ToolStripItem t, BarItemLink link)
        {
            base.UpdateStripItem(t, link);
            ShowValue(t);
        }
    }
}
