// Stand-in for the DevExpress.XtraEditors spin editor (DevExpress WinForms) and its repository item: a WinForms
// NumericUpDown does the work, within MinValue..MaxValue.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemSpinEdit : RepositoryItem
    {
        decimal min, max;
        public override string EditorTypeName { get { return "SpinEdit"; } }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public decimal MinValue { get { return min; } set { min = value; Apply(); } }
        public decimal MaxValue { get { return max; } set { max = value; Apply(); } }
        // Zero for both leaves the range open, as the editor does.
        void Apply()
        {
            var inner = OwnerEdit?.Controls.Count > 0 ? OwnerEdit.Controls[0] as NumericUpDown : null;
            if (inner == null) return;
            inner.Minimum = min == 0 && max == 0 ? decimal.MinValue : min;
            inner.Maximum = min == 0 && max == 0 ? decimal.MaxValue : Math.Max(min, max);
        }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class SpinEdit : HostEdit<SpinBox>
    {
        static SpinEdit() { Register("SpinEdit", typeof(SpinEdit), typeof(RepositoryItemSpinEdit)); }
        public SpinEdit()
        {
            Inner.Minimum = decimal.MinValue;
            Inner.Maximum = decimal.MaxValue;
            Inner.DecimalPlaces = 2;
            Inner.ValueChanged += (s, e) => { ValueChanged?.Invoke(this, EventArgs.Empty); base.ValueChanged(); };
        }
        public override string EditorTypeName { get { return "SpinEdit"; } }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        public new event EventHandler ValueChanged;
        public decimal Value { get { return Inner.Value; } set { Inner.Value = Math.Max(Inner.Minimum, Math.Min(Inner.Maximum, value)); } }
        /// <summary>
        /// A null EditValue becomes 0 here, since Convert.ToDecimal(null) returns 0, whereas a
        /// DevExpress SpinEdit can hold null.
        /// </summary>
        public override object EditValue { get { return Value; } set { Value = Convert.ToDecimal(value); } }
    }
}
