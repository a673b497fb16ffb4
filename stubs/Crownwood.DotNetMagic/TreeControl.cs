// Stand-in for Crownwood.DotNetMagic.Controls (Crownwood's TreeControl): a tree of keyed nodes with
// label editing, images and context menus for nodes and for the client area, on a TreeView.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public enum TreeBorderStyle { None, Solid }

    public enum Indicators { SmartPlusMinus = 2 }

    public enum TreeControlStyles { Standard }

    public delegate void LabelEditEventHandler(TreeControl tc, LabelEditEventArgs e);

    public class LabelEditEventArgs : EventArgs
    {
        public LabelEditEventArgs(Node node, string label)
        {
            Node = node;
            Label = label;
        }

        public Node Node { get; private set; }
        public string Label { get; set; }
    }

    public class NodeCollection : System.Collections.IEnumerable
    {
        private readonly TreeNodeCollection nodes;

        internal NodeCollection(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public int Count { get { return nodes.Count; } }

        public Node this[int index] { get { return (Node)nodes[index].Tag; } }

        public Node Add(Node node)
        {
            nodes.Add(node.TreeNode);
            node.ApplyImage();
            return node;
        }

        public void AddRange(Node[] newNodes)
        {
            foreach (Node node in newNodes)
            {
                Add(node);
            }
        }

        public void Insert(int index, Node node)
        {
            nodes.Insert(index, node.TreeNode);
            node.ApplyImage();
        }

        public void Remove(Node node)
        {
            nodes.Remove(node.TreeNode);
        }

        public void Clear()
        {
            nodes.Clear();
        }

        public int IndexOf(Node node)
        {
            return nodes.IndexOf(node.TreeNode);
        }

        public Node GetLastNode()
        {
            return nodes.Count == 0 ? null : this[nodes.Count - 1];
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (TreeNode node in nodes)
            {
                yield return node.Tag;
            }
        }
    }

    public class Node
    {
        private Image image;
        internal readonly TreeNode TreeNode;

        public Node() : this(string.Empty) { }

        public Node(string text)
        {
            TreeNode = new TreeNode(text);
            TreeNode.Tag = this;
            Nodes = new NodeCollection(TreeNode.Nodes);
        }

        public object Key { get; set; }
        public object Tag { get; set; }
        public NodeCollection Nodes { get; private set; }

        public string Text
        {
            get { return TreeNode.Text; }
            set { TreeNode.Text = value; }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; ApplyImage(); }
        }

        public Node Parent { get { return TreeNode.Parent == null ? null : (Node)TreeNode.Parent.Tag; } }

        public TreeControl TreeControl { get { return TreeNode.TreeView as TreeControl; } }

        // The collection that holds this node (the tree's own nodes for a root node).
        public NodeCollection ParentNodes
        {
            get { return Parent != null ? Parent.Nodes : (TreeControl != null ? TreeControl.Nodes : null); }
        }

        public string FullPath
        {
            get { return Parent == null ? Text : Parent.FullPath + "\\" + Text; }
        }

        public bool Expanded
        {
            get { return TreeNode.IsExpanded; }
            set
            {
                if (value)
                {
                    TreeNode.Expand();
                }
                else
                {
                    TreeNode.Collapse();
                }
            }
        }

        public void Expand()
        {
            TreeNode.Expand();
        }

        public void ExpandAll()
        {
            TreeNode.ExpandAll();
        }

        public void Select()
        {
            if (TreeControl != null)
            {
                TreeControl.SelectedNode = this;
            }
        }

        public void Deselect()
        {
            if (TreeControl != null && TreeControl.SelectedNode == this)
            {
                TreeControl.SelectedNode = null;
            }
        }

        public void BeginEdit()
        {
            TreeControl tree = TreeControl;
            if (tree != null && tree.IsHandleCreated)
            {
                tree.BeginInvoke(new MethodInvoker(delegate { tree.LabelEdit = true; TreeNode.BeginEdit(); }));
            }
        }

        internal void ApplyImage()
        {
            TreeControl tree = TreeControl;
            if (tree != null)
            {
                tree.SetNodeImage(this, image);
            }
            foreach (Node child in Nodes)
            {
                child.ApplyImage();
            }
        }
    }

    public class TreeControl : TreeView
    {
        private const string NoImageKey = "none";

        private ContextMenuStrip clientMenu;
        private bool autoEdit;

        public TreeControl()
        {
            Nodes = new NodeCollection(base.Nodes);
            HideSelection = false;
            AutoEdit = true;
            ImageList = new ImageList();
            ImageList.Images.Add(NoImageKey, new Bitmap(16, 16));
        }

        public new event LabelEditEventHandler AfterLabelEdit;

        public new NodeCollection Nodes { get; private set; }
        public ContextMenuStrip ContextMenuNode { get; set; }
        /// <summary>
        /// This stub only stores the value, so setting Indicators changes nothing drawn;
        /// DotNetMagic's TreeControl uses it to choose how the expand indicators are shown.
        /// </summary>
        public Indicators Indicators { get; set; }
        public bool Tooltips { get; set; }

        public bool AutoEdit
        {
            get { return autoEdit; }
            set { autoEdit = LabelEdit = value; }
        }

        public new ContextMenuStrip ContextMenuStrip
        {
            get { return clientMenu; }
            set { clientMenu = value; }
        }

        public new TreeBorderStyle BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? TreeBorderStyle.None : TreeBorderStyle.Solid; }
            set { base.BorderStyle = value == TreeBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public new Node SelectedNode
        {
            get { return base.SelectedNode == null ? null : (Node)base.SelectedNode.Tag; }
            set { base.SelectedNode = value == null ? null : value.TreeNode; }
        }

        public void SetTreeControlStyle(TreeControlStyles style)
        {
            ShowLines = style == TreeControlStyles.Standard;
        }

        public new Node GetNodeAt(int x, int y)
        {
            TreeNode node = base.GetNodeAt(x, y);
            return node == null ? null : (Node)node.Tag;
        }

        public Node GetNodeFromKey(string key)
        {
            return FindKey(Nodes, key);
        }

        private static Node FindKey(NodeCollection nodes, string key)
        {
            foreach (Node node in nodes)
            {
                Node found = key.Equals(node.Key) ? node : FindKey(node.Nodes, key);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void SetNodeImage(Node node, Image image)
        {
            string key = NoImageKey;
            if (image != null)
            {
                key = image.GetHashCode().ToString();
                if (!ImageList.Images.ContainsKey(key))
                {
                    ImageList.Images.Add(key, image);
                }
            }
            node.TreeNode.ImageKey = node.TreeNode.SelectedImageKey = key;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Node node = GetNodeAt(e.X, e.Y);
            if (node != null && e.Button == MouseButtons.Right)
            {
                SelectedNode = node;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menu = GetNodeAt(e.X, e.Y) != null ? ContextMenuNode : clientMenu;
                if (menu != null)
                {
                    menu.Show(this, e.Location);
                }
            }
        }

        // The handlers see the proposed label and may change it; the node takes the label they leave.
        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            Node node = (Node)e.Node.Tag;
            e.CancelEdit = true;
            LabelEditEventArgs args = new LabelEditEventArgs(node, e.Label ?? node.Text);
            if (AfterLabelEdit != null)
            {
                AfterLabelEdit(this, args);
            }
            node.Text = args.Label;
            LabelEdit = AutoEdit;
        }
    }
}
