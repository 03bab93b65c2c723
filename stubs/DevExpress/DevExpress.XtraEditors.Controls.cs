// Stand-in for DevExpress.XtraEditors.Controls (DevExpress WinForms): editor buttons, border styles and
// list items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, Plus, Minus, Delete, OK, Undo, Redo, Search, Clear }

    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
    }

    public partial class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public partial class ImageListBoxItem : ListBoxItem
    {
        public ImageListBoxItem(object value, int imageIndex) : base(value) { ImageIndex = imageIndex; }
        public int ImageIndex { get; set; }
        public string Description { get; set; }
        public override string ToString() { return Description ?? Value?.ToString() ?? ""; }
    }

    /// <summary>The items of an ImageListBoxControl, kept in the WinForms list box's own item list; the first item added is selected.</summary>
    public partial class ImageListBoxItemCollection : IEnumerable
    {
        readonly ListBox owner;
        readonly ListBox.ObjectCollection items;
        public ImageListBoxItemCollection(ListBox owner) { this.owner = owner; items = owner.Items; }
        public int Count { get { return items.Count; } }
        public ImageListBoxItem this[int index] { get { return (ImageListBoxItem)items[index]; } }
        public int Add(object value) { return Add(value, -1); }
        public int Add(object value, int imageIndex) { return Add(new ImageListBoxItem(value, imageIndex)); }
        public int Add(ImageListBoxItem item) { int i = items.Add(item); if (items.Count == 1) owner.SelectedIndex = 0; return i; }
        public void Clear() { items.Clear(); }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
