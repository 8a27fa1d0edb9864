/*
 * Shows people, roles and departments as three root nodes in one tree, each filled by querying the
 * web service for every object of that type and labelled with a count such as "人员(12)". A mouse
 * press stores the node under the pointer in m_curSelTreeNode, and the add, delete and refresh
 * menu handlers act on that stored node. Adding opens a property form and appends the new object
 * under its root. Deleting sends a cascading delete and then removes the node. Both rewrite the
 * root label by keeping its first three characters and appending the new count, so the label
 * format built in the _Init*Tree methods must stay as it is.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.Configuration;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Briteza.Base.FunctionAssistant;
using Infragistics.Win.UltraWinTree;
using System.Collections;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormUserRoleOrgMgr : BritezaFormInUltralTab
    {
        /// <summary>
        /// The root fields stay null until the roots are first built, and _InitTree resets them to
        /// null; the handlers compare m_curSelTreeNode against them by reference to tell a root
        /// from a child.
        /// </summary>
        UltraTreeNode m_treeNodeRootPerson = null;
        UltraTreeNode m_treeNodeRootRole = null;
        UltraTreeNode m_treeNodeRootOrg = null;
        /// <summary>
        /// This is the last node found under the pointer on any mouse press; a press on empty space
        /// leaves the previous value in place.
        /// </summary>
        UltraTreeNode m_curSelTreeNode = null;
        
        public FormUserRoleOrgMgr()
        {
            InitializeComponent();
            
        }
        
        public void Refresh()
        {
            _Refresh();
        }
        /// <summary>
        /// If no node has ever been clicked, all three roots are rebuilt. If a root is stored, only
        /// that root's children are reloaded. If a child node is stored, nothing is reloaded.
        /// </summary>
        private void _Refresh()
        {
            //创建根节点
            if (null == m_curSelTreeNode)
            {
                _InitTree();
            }
            else if (m_curSelTreeNode == m_treeNodeRootPerson)
            {
                _InitPersonTree();
            }
            else if (m_curSelTreeNode == m_treeNodeRootRole)
            {
                _InitRoleTree();
            }
            else if(m_curSelTreeNode==m_treeNodeRootOrg)
            {
                _InitOrgTree();
            }
        }

        /// <summary>
        /// The ribbon item shows when the logged-in user's Name is "system" (compared ignoring
        /// case), or when the role-management right check passes.
        /// </summary>
        public override bool IsRibbonItemShow()
        {
            if (string.Equals(BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("Name"),"system",StringComparison.CurrentCultureIgnoreCase) || Briteza.Pdm.Assistant.PdmMgrRightHelper.CheckRoleMgr())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sorting uses the comparer assigned to the tree's Override in InitializeComponent; these
        /// two methods only switch the sort direction.
        /// </summary>
        public void TreeAscend()
        {
            ultraTreeAll.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
        }

        public void TreeDescend()
        {
            ultraTreeAll.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Descending;
        }

        /// <summary>
        /// Errors while loading are shown in a message box instead of being propagated; both catch
        /// blocks handle the error the same way.
        /// </summary>
        private void FormUserRoleOrgMgr_Load(object sender, EventArgs e)
        {
            try
            {
                _InitTree();
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch(Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Nulling the root fields after clearing makes each _Init*Tree method create a fresh root,
        /// instead of clearing the children of a node that is no longer in the tree. The call order
        /// sets the order in which the roots are added.
        /// </summary>
        private void _InitTree()
        {
            ultraTreeAll.Nodes.Clear();
            m_treeNodeRootPerson = null;
            m_treeNodeRootRole = null;
            m_treeNodeRootOrg = null;
            _InitPersonTree();
            _InitRoleTree();
            _InitOrgTree();
        }
        /// <summary>
        /// The root node carries a placeholder entity whose type has a leading "*"; _Add reads that
        /// type from the node's Tag to decide which kind of object to create. On a reload, only the
        /// existing root's children are cleared.
        /// </summary>
        private void _InitPersonTree()
        {
            //创建根节点
            if (null == m_treeNodeRootPerson)
            {
                BritezaGraphNode britezaGraphNode = new BritezaGraphNode();
                britezaGraphNode.entity=new BritezaObject();
                britezaGraphNode.entity.type = "*SysPerson";
                m_treeNodeRootPerson=BritezaUltraTreeHelper.AddRootNode<BritezaGraphNode>(britezaGraphNode, ultraTreeAll,true);
            }
            else
            {
                m_treeNodeRootPerson.Nodes.Clear();
            }
            // The query uses null filter arguments, and the count in the label comes from the
            // returned list, so 12 results give "人员(12)".
            IList<BritezaObject> _lstPersons = new WebQueryMgr(null).QueryObject<BritezaObject>("SysPerson", null,null);
            foreach (BritezaObject _objPerson in _lstPersons)
            {
                BritezaGraphNode _jgNode = new BritezaGraphNode();
                _jgNode.entity = _objPerson;
                BritezaUltraTreeHelper.AddChildNode<BritezaGraphNode>(_jgNode, m_treeNodeRootPerson, false,false);
            }
            m_treeNodeRootPerson.Text = string.Format("人员({0})", _lstPersons.Count.ToString());
        }
        /// <summary>
        /// Works the same way as _InitPersonTree, but for SysRole objects under a root typed
        /// "*SysRole".
        /// </summary>
        private void _InitRoleTree()
        {
            //创建根节点
            if (null == m_treeNodeRootRole)
            {
                BritezaGraphNode britezaGraphNode = new BritezaGraphNode();
                britezaGraphNode.entity = new BritezaObject();
                britezaGraphNode.entity.type = "*SysRole";
                m_treeNodeRootRole = BritezaUltraTreeHelper.AddRootNode<BritezaGraphNode>(britezaGraphNode,ultraTreeAll,true);
            }
            else
            {
                m_treeNodeRootRole.Nodes.Clear();
            }
            IList<BritezaObject> _lstRoles = new WebQueryMgr(null).QueryObject<BritezaObject>("SysRole", null, null);
            foreach (BritezaObject _objRole in _lstRoles)
            {
                BritezaGraphNode _jgNode = new BritezaGraphNode();
                _jgNode.entity = _objRole;
                BritezaUltraTreeHelper.AddChildNode<BritezaGraphNode>(_jgNode, m_treeNodeRootRole, false,false);
            }
            m_treeNodeRootRole.Text = string.Format("角色({0})",_lstRoles.Count.ToString());
        }
        /// <summary>
        /// Works the same way as _InitPersonTree, but for SysOrganization objects under a root
        /// typed "*SysOrganization".
        /// </summary>
        private void _InitOrgTree()
        {
            //创建根节点
            if (null == m_treeNodeRootOrg)
            {
                BritezaGraphNode britezaGraphNode = new BritezaGraphNode();
                britezaGraphNode.entity = new BritezaObject();
                britezaGraphNode.entity.type = "*SysOrganization";
                m_treeNodeRootOrg = BritezaUltraTreeHelper.AddRootNode<BritezaGraphNode>(britezaGraphNode, ultraTreeAll,true);
            }
            else
            {
                m_treeNodeRootOrg.Nodes.Clear();
            }
            IList<BritezaObject> _lstOrgs = new WebQueryMgr(null).QueryObject<BritezaObject>("SysOrganization", null, null);
            foreach (BritezaObject _objOrg in _lstOrgs)
            {
                BritezaGraphNode _jgNode = new BritezaGraphNode();
                _jgNode.entity = _objOrg;
                BritezaUltraTreeHelper.AddChildNode<BritezaGraphNode>(_jgNode, m_treeNodeRootOrg,false,false);
            }
            m_treeNodeRootOrg.Text = string.Format("部门({0})", _lstOrgs.Count.ToString());
        }
        /// <summary>
        /// Maps the root's "*"-prefixed type to the real object type and its property configuration
        /// file. Any other type throws, and the menu handler's catch displays the error.
        /// </summary>
        private void _Add(UltraTreeNode _treeNodeParent)
        {
            string _propConfigFileName;
            BritezaObject _obj = new BritezaObject();
            string _type=((_treeNodeParent.Tag) as BritezaGraphNode).entity.type;
            if (_type.Equals("*SysPerson", StringComparison.CurrentCultureIgnoreCase))
            {
                _obj.type = "SysPerson";
                _propConfigFileName = "PDM_人员属性配置.xml";
            }
            else if (_type.Equals("*SysRole", StringComparison.CurrentCultureIgnoreCase))
            {
                _obj.type = "SysRole";
                _propConfigFileName = "PDM_角色属性配置.xml";
            }
            else if (_type.Equals("*SysOrganization", StringComparison.CurrentCultureIgnoreCase))
            {
                _obj.type = "SysOrganization";
                _propConfigFileName = "PDM_部门属性配置.xml";
            }
            else
            {
                throw new Exception("非法的选择!");
            }

            // The same form class is used for all three types; only the configuration file changes
            // which properties it edits. If the dialog is not confirmed with OK, nothing is added.
            FormPersonInfoMgr _form = new FormPersonInfoMgr(_obj,_propConfigFileName);
            if (DialogResult.OK == _form.ShowDialog())
            {
                BritezaGraphNode _jgNode = new BritezaGraphNode();
                _jgNode.entity = _obj;
                UltraTreeNode _node = BritezaUltraTreeHelper.AddChildNode<BritezaGraphNode>(_jgNode, _treeNodeParent, false, false);
                // The count is rebuilt from the child nodes after the append. For example, "角色(4)"
                // with five children becomes "角色(" + "5" + ")" = "角色(5)".
                _treeNodeParent.Text = _treeNodeParent.Text.Substring(0, 3) + _treeNodeParent.Nodes.Count.ToString() + ")";
                _treeNodeParent.Expanded = true;
                _node.Selected = true;
            }

        }
        /// <summary>
        /// After the user confirms, this wraps the node's entity as the single root of a graph with
        /// the cascading-delete strategy and sends it in one BatchDo call. If that call throws, the
        /// node and the label are left unchanged.
        /// </summary>
        private void _Del(UltraTreeNode _treeNode)
        {
            if (DialogResult.Yes ==
                    MessageBox.Show(string.Format("是否确认删除【{0}】?", _treeNode.Text),
                                       "提示",
                                       MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question))
            {
                BritezaGraph _jg = new BritezaGraph();
                BritezaGraphNode _jgNode = new BritezaGraphNode();
                _jg.roots.Add(_jgNode);
                _jgNode.entity = (_treeNode.Tag as BritezaGraphNode).entity;
                _jgNode.strategy = (int)WebPersistenceMgr.DoActionType.DELETE_CASADING;
                WebPersistenceMgr _webMgr = new WebPersistenceMgr(null);
                _webMgr.BatchDo(null, _jg, true);
                MessageBox.Show("删除成功!", "提示");
                // The node is still attached at this point, so one is subtracted from the child
                // count. For example, "部门(7)" becomes "部门(6)" before the node is removed.
                _treeNode.Parent.Text = _treeNode.Parent.Text.Substring(0, 3) + (_treeNode.Parent.Nodes.Count - 1).ToString() + ")";
                //删除节点
                _treeNode.Remove();
            }
        }
        private void 刷新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _Refresh();
        }

        /// <summary>
        /// Adding is only allowed when a root node is stored; a child node or no stored node raises
        /// "无效的操作!", which the catch shows to the user.
        /// </summary>
        private void 新增人员角色部门ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_curSelTreeNode == m_treeNodeRootPerson || m_curSelTreeNode == m_treeNodeRootRole || m_curSelTreeNode == m_treeNodeRootOrg)
                    _Add(m_curSelTreeNode);
                else
                    throw new Exception("无效的操作!");
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Deleting is only allowed for a stored node that is not one of the three roots.
        /// </summary>
        private void 删除DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (null != m_curSelTreeNode && m_curSelTreeNode != m_treeNodeRootPerson && m_curSelTreeNode != m_treeNodeRootRole && m_curSelTreeNode != m_treeNodeRootOrg)
                    _Del(m_curSelTreeNode);
                else
                    throw new Exception("无效的操作!");
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// Every mouse button updates the stored node. A right click first hides the add and delete
        /// items, then shows the add item with text for the clicked root, or the delete item for a
        /// child; on empty space only refresh remains visible.
        /// </summary>
        private void ultraTreeAll_MouseDown(object sender, MouseEventArgs e)
        {
            UltraTreeNode _node = ultraTreeAll.GetNodeFromPoint(e.X, e.Y);
            if (null != _node)
            {
                m_curSelTreeNode = _node;
            }
            if (e.Button == MouseButtons.Right)
            {
                新增人员角色部门ToolStripMenuItem.Visible = false;
                删除DToolStripMenuItem.Visible = false;
                if (null != _node)
                {
                    // Selecting the node highlights the right-clicked row, so the menu visibly
                    // applies to it.
                    m_curSelTreeNode.Selected = true;

                    if (m_curSelTreeNode == m_treeNodeRootPerson)
                    {
                        新增人员角色部门ToolStripMenuItem.Text = "新增人员(&N)";
                        新增人员角色部门ToolStripMenuItem.Visible = true;
                    }
                    else if (m_curSelTreeNode == m_treeNodeRootRole)
                    {
                        新增人员角色部门ToolStripMenuItem.Text = "新增角色(&N)";
                        新增人员角色部门ToolStripMenuItem.Visible = true;
                    }
                    else if (m_curSelTreeNode == m_treeNodeRootOrg)
                    {
                        新增人员角色部门ToolStripMenuItem.Text = "新增部门(&N)";
                        新增人员角色部门ToolStripMenuItem.Visible = true;
                    }
                    else
                    {
                        删除DToolStripMenuItem.Visible = true;
                    }
                }
                ultraTreeAll.ContextMenuStrip = contextMenuStripRoot;

            }
        }
    }
}
