// Stand-in for the Aga.Controls TreeViewAdv library: the node controls that draw one part of a row
// (check box, icon, text), bound to a property of the model's Node or, in VirtualMode, to ValueNeeded.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public class NodeControlValueEventArgs : EventArgs
    {
        public NodeControlValueEventArgs(TreeNodeAdv node) { Node = node; }

        public TreeNodeAdv Node { get; private set; }

        public object Value { get; set; }
    }

    public abstract class NodeControl : Component
    {
        public TreeViewAdv Parent { get; internal set; }

        public TreeColumn ParentColumn { get; set; }

        public int LeftMargin { get; set; }

        internal abstract int GetWidth(TreeNodeAdv node, Graphics g, Font font);

        internal abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Font font, Color foreColor);

        /// <summary>A click inside this control's part of the row; true when the control took it.</summary>
        internal virtual bool Click(TreeNodeAdv node) { return false; }
    }

    public abstract class BindableControl : NodeControl
    {
        public string DataPropertyName { get; set; }

        public bool VirtualMode { get; set; }

        public event EventHandler<NodeControlValueEventArgs> ValueNeeded;

        public virtual object GetValue(TreeNodeAdv node)
        {
            if (VirtualMode)
            {
                var args = new NodeControlValueEventArgs(node);
                ValueNeeded?.Invoke(this, args);
                return args.Value;
            }
            var prop = Property(node);
            return prop == null ? null : prop.GetValue(node.Tag);
        }

        public virtual void SetValue(TreeNodeAdv node, object value)
        {
            var prop = Property(node);
            if (prop != null)
                prop.SetValue(node.Tag, value);
        }

        PropertyDescriptor Property(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return TypeDescriptor.GetProperties(node.Tag)[DataPropertyName];
        }
    }

    public class NodeCheckBox : BindableControl
    {
        const int Size = 13;

        public bool EditEnabled { get; set; }

        public event EventHandler<TreePathEventArgs> CheckStateChanged;

        bool IsChecked(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value is CheckState ? (CheckState)value == CheckState.Checked : value is bool && (bool)value;
        }

        internal override int GetWidth(TreeNodeAdv node, Graphics g, Font font) { return Size + 2; }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Font font, Color foreColor)
        {
            var box = new Rectangle(bounds.X, bounds.Y + (bounds.Height - Size) / 2, Size, Size);
            ControlPaint.DrawCheckBox(g, box, IsChecked(node) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
        }

        internal override bool Click(TreeNodeAdv node)
        {
            if (!EditEnabled)
                return false;
            SetValue(node, !IsChecked(node));
            CheckStateChanged?.Invoke(this, new TreePathEventArgs(node.Tree.GetPath(node)));
            return true;
        }
    }

    public class NodeIcon : BindableControl
    {
        public ImageScaleMode ScaleMode { get; set; }

        internal override int GetWidth(TreeNodeAdv node, Graphics g, Font font)
        {
            var image = GetValue(node) as Image;
            return image == null ? 16 : Math.Min(image.Width, 16);
        }

        /// <summary>
        /// ScaleMode is stored but never read: this stub always draws the image at its own size,
        /// clipped to the cell, while the library's NodeIcon scales the image according to
        /// ScaleMode.
        /// </summary>
        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Font font, Color foreColor)
        {
            var image = GetValue(node) as Image;
            if (image == null)
                return;
            var clip = g.Clip;
            g.SetClip(bounds);
            g.DrawImageUnscaled(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2);
            g.Clip = clip;
        }
    }

    public class NodeTextBox : BindableControl
    {
        public bool IncrementalSearchEnabled { get; set; }

        internal override int GetWidth(TreeNodeAdv node, Graphics g, Font font)
        {
            return TextRenderer.MeasureText(g, Convert.ToString(GetValue(node)), font).Width;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Font font, Color foreColor)
        {
            TextRenderer.DrawText(g, Convert.ToString(GetValue(node)), font, bounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        }
    }
}
