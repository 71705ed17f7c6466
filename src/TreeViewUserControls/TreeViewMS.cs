using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ProcessPac.TreeViewUserControls
{
    /// <summary>
    /// A tree view with multiple selection: a click selects one node, Ctrl+click adds or removes a
    /// node, Shift+click selects the nodes from the last clicked one to this one among the same
    /// parent's children. SelectedNodes holds the selection; the selected nodes are drawn in the
    /// highlight colours.
    /// </summary>
    public class TreeViewMS : TreeView
    {
        private ArrayList _SelectedNodes = new ArrayList();
        private TreeNode _LastNode;
        private Hashtable _OwnColors = new Hashtable();

        public TreeViewMS()
        {
        }

        /// <summary>
        /// Nodes no longer in this tree are dropped when the list is read. Setting the list
        /// replaces the selection; null clears it.
        /// </summary>
        public ArrayList SelectedNodes
        {
            get
            {
                for (int i = _SelectedNodes.Count - 1; i >= 0; i--)
                {
                    if (((TreeNode)_SelectedNodes[i]).TreeView != this)
                        _SelectedNodes.RemoveAt(i);
                }
                return _SelectedNodes;
            }
            set
            {
                pvRemovePaint();
                _SelectedNodes.Clear();
                if (value != null)
                {
                    foreach (object o in value)
                    {
                        TreeNode node = o as TreeNode;
                        if (node != null && !_SelectedNodes.Contains(node))
                            _SelectedNodes.Add(node);
                    }
                }
                pvPaintSelected();
            }
        }

        /// <summary>
        /// Ctrl+click on a selected node takes it out of the selection, so it does not become the
        /// tree's selected node either.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            if ((Control.ModifierKeys & Keys.Control) != 0 && e.Node != null && _SelectedNodes.Contains(e.Node))
            {
                e.Cancel = true;
                pvRemovePaint();
                _SelectedNodes.Remove(e.Node);
                pvPaintSelected();
                _LastNode = e.Node;
                return;
            }
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            pvRemovePaint();
            if (node != null)
            {
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    if (!_SelectedNodes.Contains(node))
                        _SelectedNodes.Add(node);
                }
                else if ((Control.ModifierKeys & Keys.Shift) != 0 && _LastNode != null && _LastNode.Parent == node.Parent && _LastNode.TreeView == this)
                {
                    int first = Math.Min(_LastNode.Index, node.Index);
                    int last = Math.Max(_LastNode.Index, node.Index);
                    TreeNodeCollection siblings = node.Parent == null ? this.Nodes : node.Parent.Nodes;
                    for (int i = first; i <= last; i++)
                    {
                        if (!_SelectedNodes.Contains(siblings[i]))
                            _SelectedNodes.Add(siblings[i]);
                    }
                }
                else
                {
                    _SelectedNodes.Clear();
                    _SelectedNodes.Add(node);
                }
                _LastNode = node;
            }
            pvPaintSelected();
            base.OnAfterSelect(e);
        }

        /// <summary>
        /// A node's own colours (for example a red mark) are kept while it is drawn selected and
        /// given back when it is no longer selected.
        /// </summary>
        private void pvPaintSelected()
        {
            foreach (TreeNode node in _SelectedNodes)
            {
                if (!_OwnColors.ContainsKey(node))
                    _OwnColors[node] = new Color[] { node.BackColor, node.ForeColor };
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }

        private void pvRemovePaint()
        {
            foreach (TreeNode node in _SelectedNodes)
            {
                Color[] Own = (Color[])_OwnColors[node];
                _OwnColors.Remove(node);
                node.BackColor = Own == null ? this.BackColor : Own[0];
                node.ForeColor = Own == null ? this.ForeColor : Own[1];
            }
        }
    }
}
