// Stand-in for the Aga.Controls TreeViewAdv library: the model side (TreeModel, Node, TreePath) with the
// members FrameEditingTool uses. A model change tells the views that show it.
using System;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    public enum TreeSelectionMode { Single, Multi, MultiSameParent }

    public enum ImageScaleMode { Clip, Fit, ScaleDown, ScaleUp, AlwaysScale }

    /// <summary>A column of a tree with columns; this tree shows none.</summary>
    public class TreeColumn { }

    /// <summary>The nodes from the model's root (not included) down to one node.</summary>
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath();

        public object[] FullPath { get; private set; }

        public object LastNode { get { return FullPath.Length > 0 ? FullPath[FullPath.Length - 1] : null; } }

        public TreePath() { FullPath = new object[0]; }

        public TreePath(object[] path) { FullPath = path; }

        public bool IsEmpty() { return FullPath.Length == 0; }
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePath Path { get; private set; }

        public TreePathEventArgs(TreePath path) { Path = path; }
    }

    public class Node
    {
        string text;
        bool isChecked;
        internal TreeModel model;

        public Node() { Nodes = new NodeCollection(this); }

        public Node(string text) : this() { this.text = text; }

        public Node Parent { get; internal set; }

        public Collection<Node> Nodes { get; private set; }

        public object Tag { get; set; }

        public string Text { get { return text; } set { text = value; Changed(); } }

        public bool IsChecked { get { return isChecked; } set { isChecked = value; Changed(); } }

        internal TreeModel Model
        {
            get { Node n = this; while (n.Parent != null) n = n.Parent; return n.model; }
        }

        void Changed()
        {
            TreeModel m = Model;
            if (m != null)
                m.OnNodesChanged();
        }

        class NodeCollection : Collection<Node>
        {
            readonly Node owner;

            public NodeCollection(Node owner) { this.owner = owner; }

            protected override void InsertItem(int index, Node item)
            {
                item.Parent = owner;
                base.InsertItem(index, item);
                Changed();
            }

            protected override void SetItem(int index, Node item)
            {
                this[index].Parent = null;
                item.Parent = owner;
                base.SetItem(index, item);
                Changed();
            }

            protected override void RemoveItem(int index)
            {
                this[index].Parent = null;
                base.RemoveItem(index);
                Changed();
            }

            protected override void ClearItems()
            {
                foreach (Node n in this)
                    n.Parent = null;
                base.ClearItems();
                Changed();
            }

            void Changed()
            {
                TreeModel m = owner.Model;
                if (m != null)
                    m.OnStructureChanged();
            }
        }
    }

    public class TreeModel
    {
        public TreeModel() { Root = new Node { model = this }; }

        public Node Root { get; private set; }

        public Collection<Node> Nodes { get { return Root.Nodes; } }

        /// <summary>Follows the path from the root; null when a node on it is not (or no more) in this model.</summary>
        public Node FindNode(TreePath path)
        {
            Node node = Root;
            foreach (object step in path.FullPath)
            {
                Node next = step as Node;
                if (next == null || next.Parent != node)
                    return null;
                node = next;
            }
            return node;
        }

        /// <summary>Nodes were added or removed.</summary>
        public event EventHandler StructureChanged;

        /// <summary>A node's text or check state changed.</summary>
        public event EventHandler NodesChanged;

        internal void OnStructureChanged() { StructureChanged?.Invoke(this, EventArgs.Empty); }

        internal void OnNodesChanged() { NodesChanged?.Invoke(this, EventArgs.Empty); }
    }
}
