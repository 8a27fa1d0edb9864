/*
 * Shows the graph's root paths as a tree and lets the user pick one location. The constructor
 * builds one tree branch per root by recursing through child nodes, keeping each graph node in its
 * tree node's Tag. Choosing a node with OK or a double-click runs _Accept, which rebuilds the
 * chain from that Tag data. If a node is selected, it stores the chain in ListgnodeHyperLink and
 * closes with OK. Cancel closes through the button's DialogResult and leaves the list empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 多个位置（路径）时选一个：树中显示图的各条路径，选中一个节点后确定（DialogResult.OK），
    /// ListgnodeHyperLink 为从该路径的根到所选节点、再沿唯一子节点走到底的节点序列（根在前）。
    /// </summary>
    public class FormHyperLinkView : BritezaForm
    {
        /// <summary>
        /// HideSelection is off so the chosen node stays highlighted while the focus is on the
        /// buttons.
        /// </summary>
        readonly TreeView m_tv = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        /// <summary>
        /// This starts as an empty list and is replaced only by a successful _Accept, so after
        /// Cancel callers get an empty list rather than null.
        /// </summary>
        public IList<BritezaGraphNode> ListgnodeHyperLink { get; private set; }

        public FormHyperLinkView(BritezaGraph _graph)
        {
            Text = "选择位置";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(480, 420);
            ListgnodeHyperLink = new List<BritezaGraphNode>();
            // A null graph gives an empty tree, and pressing OK then only shows the "select a
            // location" warning.
            foreach (BritezaGraphNode jnode in _graph == null ? new List<BritezaGraphNode>() : _graph.roots)
            {
                m_tv.Nodes.Add(_CreateNode(jnode));
            }
            m_tv.ExpandAll();
            // A double-click accepts directly, the same as pressing OK.
            m_tv.NodeMouseDoubleClick += (s, e) => _Accept();
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", Width = 80, DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own, so the dialog stays open when _Accept returns
            // early with nothing selected.
            Button btnOK = new Button { Text = "确定", Width = 80 };
            btnOK.Click += (s, e) => _Accept();
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOK);
            Controls.Add(m_tv);
            Controls.Add(panel);
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Recursively mirrors a graph node and all its descendants. A null children list is
        /// treated as having no children, and a node with no entity gets an empty label.
        /// </summary>
        static TreeNode _CreateNode(BritezaGraphNode _jnode)
        {
            TreeNode tnode = new TreeNode(_jnode.entity == null ? "" : new BritezaObjectRef(_jnode.entity).GetLabel()) { Tag = _jnode };
            foreach (BritezaGraphNode jchild in _jnode.children ?? new List<BritezaGraphNode>())
            {
                tnode.Nodes.Add(_CreateNode(jchild));
            }
            return tnode;
        }

        private void _Accept()
        {
            if (m_tv.SelectedNode == null)
            {
                BritezaFormMessage.Show(this, "请选择一个位置！", emMessageType.Warning);
                return;
            }
            List<BritezaGraphNode> lst = new List<BritezaGraphNode>();
            // This walks up through Parent, inserting at the front each time, so the list runs
            // from the root down to the selection.
            for (TreeNode tnode = m_tv.SelectedNode; tnode != null; tnode = tnode.Parent)
            {
                lst.Insert(0, (BritezaGraphNode)tnode.Tag);
            }
            // This extends the chain downward only while a node has exactly one child. For root A
            // → B → C → D, where D has two children, selecting B gives [A, B, C, D].
            for (TreeNode tnode = m_tv.SelectedNode; tnode.Nodes.Count == 1; )
            {
                tnode = tnode.Nodes[0];
                lst.Add((BritezaGraphNode)tnode.Tag);
            }
            ListgnodeHyperLink = lst;
            DialogResult = DialogResult.OK;
        }
    }
}
