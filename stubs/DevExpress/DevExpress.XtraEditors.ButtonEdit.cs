// Stand-in for the DevExpress.XtraEditors button edit, radio group, check button and image combo box (DevExpress
// WinForms) with their repository items, and the spin event: a button edit is a text box with a WinForms button per
// EditorButton (a click raises ButtonClick), a radio group lays out WinForms radio buttons in its Columns, a check
// button is a button that stays pressed (exclusive among its siblings of one GroupIndex), an image combo box draws the
// image of each item from its SmallImages.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public partial class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public partial class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal Action Changed;
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Items.Add(i); Changed?.Invoke(); }
        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(object value) { Value = value; }
        public ImageComboBoxItem(string description, int imageIndex) { Description = description; Value = description; ImageIndex = imageIndex; }
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public object Value { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() { return Description ?? Convert.ToString(Value); }
    }

    public delegate void SpinEventHandler(object sender, SpinEventArgs e);
    public partial class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public override string EditorTypeName { get { return "ButtonEdit"; } }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public partial class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit { public object PopupControl { get; set; } }
    public partial class RepositoryItemLookUpEdit : RepositoryItemButtonEdit { public object DataSource { get; set; } public string DisplayMember { get; set; } public string ValueMember { get; set; } }
    public partial class RepositoryItemMemoExEdit : RepositoryItemButtonEdit { public bool ShowIcon { get; set; } }

    public partial class RepositoryItemRadioGroup : RepositoryItem
    {
        int columns;
        public override string EditorTypeName { get { return "RadioGroup"; } }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get { return columns; } set { columns = value; Items.Changed?.Invoke(); } }
    }

    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public override string EditorTypeName { get { return "ImageComboBoxEdit"; } }
        /// <summary>An ImageList or ImageCollection.</summary>
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HighlightStyle HighlightedItemStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum HighlightStyle { Default, Standard, Skinned }

    public partial class ButtonEdit : TextEdit
    {
        static ButtonEdit() { Register("ButtonEdit", typeof(ButtonEdit), typeof(RepositoryItemButtonEdit)); }
        public override string EditorTypeName { get { return "ButtonEdit"; } }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonClick;
        bool buttonsShown;

        /// <summary>
        /// Predefined kinds get a short text mark on a plain WinForms button here, not the skinned
        /// glyph that DevExpress draws. Kinds not listed, such as Glyph, Search or Undo, get no
        /// text.
        /// </summary>
        static string Symbol(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Ellipsis: return "...";
                case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.SpinDown: return "v";
                case ButtonPredefines.Up: case ButtonPredefines.SpinUp: return "^";
                case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "x";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.OK: return "OK";
                default: return "";
            }
        }

        protected override void OnCreateControl()
        {
            Inner.ReadOnly = Properties.ReadOnly;
            // Buttons are built once, when the control is first created, from the Visible buttons
            // in Properties.Buttons at that moment. Later changes to the collection, or to a
            // button's Visible, Enabled or Caption, never reach the screen in this stub, whereas
            // DevExpress updates the editor whenever its buttons change.
            if (buttonsShown) { base.OnCreateControl(); return; }
            buttonsShown = true;
            foreach (EditorButton b in Properties.Buttons.Where(b => b.Visible))
            {
                EditorButton eb = b;
                // Any non-null Caption replaces the kind's mark here, whatever the Kind;
                // DevExpress shows Caption only on buttons whose Kind is Glyph.
                var button = new Button { Dock = DockStyle.Right, Width = 24, Text = b.Caption ?? Symbol(b.Kind), Enabled = b.Enabled, TabStop = false };
                button.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(eb));
                Controls.Add(button);
            }
            base.OnCreateControl();
        }
    }

    /// <summary>Radio buttons laid out in Properties.Columns columns (one row when 0).</summary>
    public partial class RadioGroup : HostEdit<Panel>
    {
        static RadioGroup() { Register("RadioGroup", typeof(RadioGroup), typeof(RepositoryItemRadioGroup)); }
        int selectedIndex = -1;
        public RadioGroup() { Properties.Items.Changed = Rebuild; Inner.Resize += (s, e) => Arrange(); }
        public override string EditorTypeName { get { return "RadioGroup"; } }
        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }
        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= Properties.Items.Count || value == selectedIndex) return;
                selectedIndex = value;
                for (int i = 0; i < Inner.Controls.Count; i++) ((RadioButton)Inner.Controls[i]).Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                ValueChanged();
            }
        }

        public override object EditValue
        {
            get { return selectedIndex < 0 ? null : Properties.Items[selectedIndex].Value; }
            set { SelectedIndex = Properties.Items.ToList().FindIndex(i => Equals(i.Value, value)); }
        }

        void Rebuild()
        {
            Inner.Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var rb = new RadioButton { Text = Properties.Items[i].Description, Checked = i == selectedIndex, Enabled = Properties.Items[i].Enabled, AutoCheck = false };
                rb.Click += (s, e) => SelectedIndex = index;
                Inner.Controls.Add(rb);
            }
            Arrange();
        }

        void Arrange()
        {
            int n = Inner.Controls.Count;
            if (n == 0) return;
            int cols = Properties.Columns > 0 ? Properties.Columns : n, rows = (n + cols - 1) / cols;
            int w = Math.Max(1, Inner.ClientSize.Width / cols), h = Math.Max(1, Inner.ClientSize.Height / rows);
            for (int i = 0; i < n; i++) Inner.Controls[i].Bounds = new Rectangle(i % cols * w, i / cols * h, w, h);
        }

        protected override void OnCreateControl()
        {
            if (Properties.Appearance.Options.UseBackColor) Inner.BackColor = Properties.Appearance.BackColor;
            base.OnCreateControl();
        }
    }

    /// <summary>A button that stays pressed; pressing one of a GroupIndex above 0 releases its siblings of that group.</summary>
    public partial class CheckButton : SimpleButton
    {
        bool isChecked;
        public int GroupIndex { get; set; }
        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && GroupIndex > 0 && Parent != null)
                    foreach (CheckButton other in Parent.Controls.OfType<CheckButton>())
                        if (other != this && other.GroupIndex == GroupIndex) other.Checked = false;
                // The pressed look here is only the WinForms flat style, not the pressed skin
                // state that DevExpress paints for a checked button.
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Checked = GroupIndex > 0 || !Checked;
            base.OnClick(e);
        }
    }

    /// <summary>A combo box whose items draw the image of their ImageIndex from Properties.SmallImages.</summary>
    public partial class ImageComboBoxEdit : ComboBoxEdit
    {
        static ImageComboBoxEdit() { Register("ImageComboBoxEdit", typeof(ImageComboBoxEdit), typeof(RepositoryItemImageComboBox)); }
        public ImageComboBoxEdit()
        {
            Inner.DropDownStyle = ComboBoxStyle.DropDownList;
            Inner.DrawMode = DrawMode.OwnerDrawFixed;
            Inner.DrawItem += DrawItem;
        }
        public override string EditorTypeName { get { return "ImageComboBoxEdit"; } }
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }
        public override object EditValue
        {
            get { return (SelectedItem as ImageComboBoxItem)?.Value; }
            set { SelectedIndex = Properties.Items.ToList().FindIndex(i => Equals((i as ImageComboBoxItem)?.Value, value)); }
        }

        static Image ImageAt(object images, int index)
        {
            var list = images as ImageList;
            if (list != null) return index >= 0 && index < list.Images.Count ? list.Images[index] : null;
            var collection = images as ImageCollection;
            return collection != null && index >= 0 && index < collection.Images.Count ? collection.Images[index] : null;
        }

        void DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Inner.Items.Count) return;
            object item = Inner.Items[e.Index];
            // This method takes images only from SmallImages, for the edit box and the dropdown
            // list alike, and never reads LargeImages; DevExpress shows LargeImages in the
            // dropdown list when they are set.
            Image img = ImageAt(Properties.SmallImages, (item as ImageComboBoxItem)?.ImageIndex ?? -1);
            int x = e.Bounds.X + 2;
            if (img != null) { e.Graphics.DrawImage(img, x, e.Bounds.Y + (e.Bounds.Height - Math.Min(img.Height, e.Bounds.Height)) / 2, Math.Min(img.Width, e.Bounds.Height), Math.Min(img.Height, e.Bounds.Height)); x += e.Bounds.Height + 2; }
            TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>The spin box of a SpinEdit: each step is offered to Spin first, and a handled one is not taken.</summary>
    public partial class SpinBox : NumericUpDown
    {
        internal Func<bool, bool> Spinning;
        public override void UpButton() { if (Spinning == null || !Spinning(true)) base.UpButton(); }
        public override void DownButton() { if (Spinning == null || !Spinning(false)) base.DownButton(); }
    }

    public partial class SpinEdit
    {
        public event SpinEventHandler Spin { add { spin += value; Inner.Spinning = up => { var e = new SpinEventArgs(up); spin?.Invoke(this, e); return e.Handled; }; } remove { spin -= value; } }
        SpinEventHandler spin;
    }
}
