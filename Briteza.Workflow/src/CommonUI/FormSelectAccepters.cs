/*
 * Builds a checkbox TreeView from the root nodes of a range graph and returns the checked people
 * in ListAccepter when OK is pressed. A node counts as a person if its type is SysPerson or it has
 * a non-empty staffno. People already in the current list are pre-checked by staff number. The
 * m_bChecking flag stops AfterCheck from reacting to Checked changes made by the code itself. In
 * single mode any check clears every other node. Otherwise checking a node sets all its
 * descendants to the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 在节点绑定的范围内选接收人：范围是服务器给的图（部门含下级部门与人员，或人员列表），勾选其中的人员。
    /// 单人模式（_bModelEmp）只能选一人。
    /// </summary>
    public class FormSelectAccepters : BritezaForm
    {
        readonly BritezaGraph m_graphRange;
        readonly IList<BritezaObject> m_listCurrent;
        readonly bool m_bModelEmp;
        readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
        /// <summary>
        /// m_bChecking is set around the tree build and around cascades so that programmatic
        /// Checked changes do not re-enter m_tree_AfterCheck.
        /// </summary>
        bool m_bChecking;

        /// <summary>选定的接收人（OK 后）</summary>
        public IList<BritezaObject> ListAccepter { get; private set; }

        public FormSelectAccepters(BritezaGraph _graphRange, IList<BritezaObject> _listCurrent, bool _bModelEmp)
        {
            m_graphRange = _graphRange ?? new BritezaGraph();
            m_listCurrent = _listCurrent ?? new List<BritezaObject>();
            m_bModelEmp = _bModelEmp;
            ListAccepter = new List<BritezaObject>();
            Text = _bModelEmp ? "选择接收人（单人）" : "选择接收人";
            Width = 360;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            Button btnOk = new Button { Text = "确定(&O)", Width = 90 };
            Button btnCancel = new Button { Text = "取消(&C)", Width = 90, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft };
            panel.Controls.AddRange(new Control[] { btnCancel, btnOk });
            Controls.Add(m_tree);
            Controls.Add(panel);
            CancelButton = btnCancel;
            btnOk.Click += btnOk_Click;
            m_tree.AfterCheck += m_tree_AfterCheck;
        }

        static bool _IsPerson(BritezaObject _obj)
        {
            // The comparison with "SysPerson" ignores case.
            return _obj != null && (string.Equals(_obj.type, "SysPerson", StringComparison.OrdinalIgnoreCase) || _obj.GetPropVal("staffno") != "");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_bChecking = true;
            try
            {
                foreach (BritezaGraphNode gnode in m_graphRange.roots)
                {
                    m_tree.Nodes.Add(_NewNode(gnode));
                }
                m_tree.ExpandAll();
            }
            finally
            {
                m_bChecking = false;
            }
        }

        TreeNode _NewNode(BritezaGraphNode _gnode)
        {
            BritezaObject obj = _gnode.entity;
            bool bPerson = _IsPerson(obj);
            TreeNode node = new TreeNode(bPerson ? obj.GetPropVal("name") + "(" + obj.GetPropVal("staffno") + ")" : obj.GetPropVal("name")) { Tag = obj };
            // Only person nodes are pre-checked, matched against the current list by staffno.
            node.Checked = bPerson && m_listCurrent.Any(p => p.GetPropVal("staffno") == obj.GetPropVal("staffno"));
            foreach (BritezaGraphNode child in _gnode.children)
            {
                node.Nodes.Add(_NewNode(child));
            }
            return node;
        }

        /// <summary>
        /// Walks the whole subtree depth-first, each node before its children.
        /// </summary>
        static IEnumerable<TreeNode> _All(TreeNodeCollection _nodes)
        {
            foreach (TreeNode node in _nodes)
            {
                yield return node;
                foreach (TreeNode sub in _All(node.Nodes))
                {
                    yield return sub;
                }
            }
        }

        void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_bChecking)
            {
                return;
            }
            m_bChecking = true;
            try
            {
                if (m_bModelEmp)
                {
                    // 单人：只留下刚勾的这个人，部门不能勾
                    bool bPerson = _IsPerson(e.Node.Tag as BritezaObject);
                    foreach (TreeNode node in _All(m_tree.Nodes))
                    {
                        // This also runs on unchecking, so unchecking the checked person leaves
                        // nothing checked. A department that gets checked is itself unchecked
                        // again.
                        if (node != e.Node || !bPerson)
                        {
                            node.Checked = false;
                        }
                    }
                }
                else
                {
                    // 勾部门即勾其下全部人员
                    foreach (TreeNode node in _All(e.Node.Nodes))
                    {
                        // Unchecking a person does not change its parent department's box.
                        node.Checked = e.Node.Checked;
                    }
                }
            }
            finally
            {
                m_bChecking = false;
            }
        }

        void btnOk_Click(object sender, EventArgs e)
        {
            List<BritezaObject> list = new List<BritezaObject>();
            foreach (TreeNode node in _All(m_tree.Nodes))
            {
                BritezaObject obj = node.Tag as BritezaObject;
                // A person appearing under two departments is added once, matched by staffno.
                if (node.Checked && _IsPerson(obj) && !list.Any(p => p.GetPropVal("staffno") == obj.GetPropVal("staffno")))
                {
                    list.Add(obj);
                }
            }
            // The dialog stays open with nothing chosen. Cancel leaves ListAccepter as the empty
            // list set in the constructor.
            if (list.Count == 0)
            {
                BritezaFormMessage.Show(this, "没有选择接收人！", emMessageType.Warning);
                return;
            }
            ListAccepter = list;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
