/*
 * Shows every SysRole object as a root node of a tree, with the people linked to each role through
 * SysRoleOfPerson as its children, and opens a tab for whichever node the user selects. Load first
 * builds the tree, then creates a TabPersonFormHandler whose tab control fills the right-hand
 * panel. Selecting a node calls the handler's OpenTab, and m_curSelTreeNode stops the same node
 * from being opened twice in a row. In return, the handler's events select a node again or relabel
 * it and reload its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.ObjectRef;

using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// Both MouseDown and AfterSelect set m_curSelTreeNode.
    /// </summary>
    public class FormRoleUserMgr : BritezaFormInUltralTab
    {
        UltraTreeNode m_curSelTreeNode = null;
        TabPersonFormHandler m_tabFormHandler = null;
        /// <summary>
        /// Holds the roles from the last refresh, in query order; m_lstRootTreeNode holds their
        /// tree nodes in that same order.
        /// </summary>
        IList<BritezaObject> m_lstRole;
        IList<UltraTreeNode> m_lstRootTreeNode;

        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private BritezaUltraTree ultraTreeRole;

        public override bool IsRibbonItemShow()
        {
            // The ribbon item is shown to the login user named "system" (any letter case) or to
            // anyone for whom PdmMgrRightHelper.CheckRoleMgr returns true.
            if (string.Equals(BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("Name"), "system", StringComparison.CurrentCultureIgnoreCase))
            { return true; }
            if (PdmMgrRightHelper.CheckRoleMgr())
            { return true; }
            return false;
        }

        public FormRoleUserMgr()
        {
            InitializeComponent();
            // Gives the tree the form's background. HideSelection off keeps the selected node
            // highlighted after the tree loses focus.
            this.ultraTreeRole.Appearance.BackColor = this.BackColor;
            this.ultraTreeRole.HideSelection = false;
        }

        public void Refresh()
        {
            _Refresh();
        }

        private void _Refresh()
        {
            _RefreshRootTreeNode();
        }

        private void FormRoleUserMgr_Load(object sender, EventArgs e)
        {
            try
            {
                // Builds the tree first. _InitControl then creates the tab handler that
                // AfterSelect calls OpenTab on.
                _InitTree();
                _InitControl();
            }
            catch (Briteza.Base.Global.ITMException ex)
            { BritezaFormMessage.Show(this, ex); }
            catch (Exception ex)
            { BritezaFormMessage.Show(this, ex); }
        }

        private void _InitControl()
        {
            m_tabFormHandler = new TabPersonFormHandler();
            m_tabFormHandler.EventTabChanged += new TabPersonFormHandler.DelegateTabChanged(m_roleUserMgr_EventTabChanged);
            m_tabFormHandler.EventUIUpdate += new TabPersonFormHandler.DelegateUIUpdate(m_tabFormHandler_EventUIUpdate);
            if (m_tabFormHandler.TabFormEx != null)
            { this.splitContainer1.Panel2.Controls.Add(m_tabFormHandler.TabFormEx); }
        }

        private void m_tabFormHandler_EventUIUpdate(UltraTreeNode _treeNode)
        {
            if (_treeNode == null)
            { return; }
            if (_treeNode.Tag is BritezaGraphNode)
            {
                // Relabels the node from its entity's current label, then reloads its children.
                // Only role nodes get children back.
                _treeNode.Text = new BritezaObjectRef((_treeNode.Tag as BritezaGraphNode).entity).GetLabel();
                _RefreshTreeNode(_treeNode);                
                
            }
        }

        void m_roleUserMgr_EventTabChanged(UltraTreeNode _treeNode)
        {
            // Selecting raises AfterSelect, which opens a tab only if this node differs from
            // m_curSelTreeNode.
            _treeNode.Selected = true;
        }

        private void _InitTree()
        {
            try
            {
                this.ultraTreeRole.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
                _RefreshRootTreeNode();
                // Handlers are attached after the first fill, so building the tree raises no
                // AfterSelect here.
                ultraTreeRole.AfterSelect += new AfterNodeSelectEventHandler(ultraTreeRole_AfterSelect);
                ultraTreeRole.MouseDown += new MouseEventHandler(ultraTreeRole_MouseDown);
            }
            catch (System.Exception)
            {
                // Rethrows, so a failure reaches FormRoleUserMgr_Load and is shown in a message
                // box there.
                throw;
            }
        }

        void ultraTreeRole_MouseDown(object sender, MouseEventArgs e)
        {
            UltraTreeNode objectNodeCurrOver = ultraTreeRole.GetNodeFromPoint(e.X, e.Y); // 获取鼠标所处的node节点
            if (e.Button == MouseButtons.Right)
            {
                // A right-click also selects the node, so AfterSelect runs for it (before the node
                // is recorded below, else AfterSelect takes it as already open).
                if (objectNodeCurrOver != null)
                {
                    objectNodeCurrOver.Selected = true;
                }
            }
            // Any mouse button over a node records it, and a click on empty space leaves the
            // previous node recorded.
            if (objectNodeCurrOver != null)
            { m_curSelTreeNode = objectNodeCurrOver; }

        }

        private void ultraTreeRole_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (this.ultraTreeRole.SelectedNodes.Count == 0)
                {
                    return;
                }

                UltraTreeNode objectNodeCurrOver = ultraTreeRole.SelectedNodes[0];
                // Reselecting the recorded node opens nothing. For example, if a tab switch
                // selects node A while A is already recorded, no second tab is opened.
                if (objectNodeCurrOver != m_curSelTreeNode)
                {
                    m_curSelTreeNode = objectNodeCurrOver;
                    m_tabFormHandler.OpenTab(m_curSelTreeNode);
                }               

            }
            catch (Briteza.Base.Global.ITMException ex)
            { BritezaFormMessage.Show(this, ex); }
            catch (Exception ex)
            { BritezaFormMessage.Show(this, ex); }
            finally
            { this.Cursor = Cursors.Default; }
        }

        private void _RefreshRootTreeNode()
        {
            // Rebuilds the tree from scratch: it drops every node and reloads the role list. If
            // the query returns no roles, the tree stays empty.
            ultraTreeRole.Nodes.Clear();
            m_lstRootTreeNode = new List<UltraTreeNode>();
            WebQueryMgr queryMgr = new WebQueryMgr();
            m_lstRole = queryMgr.QueryObject<BritezaObject>("SysRole");
            var lstnode = from o in m_lstRole select new BritezaGraphNode() { entity = o } ;
            foreach (BritezaGraphNode node in lstnode.ToList())
            { m_lstRootTreeNode.Add(BritezaUltraTreeHelper.AddRootNode(node, this.ultraTreeRole, true)); }

            // Each role costs one more query for its members. For example, three roles mean one
            // role query plus three person queries.
            foreach (UltraTreeNode node in m_lstRootTreeNode)
            {
                _RefreshTreeNode(node);
            }
        }

        private void _RefreshTreeNode(UltraTreeNode _node)
        {
            // Nodes with no graph-node tag are left untouched, and their old children are kept.
            if (_node == null || _node.Tag == null)
            { return; }
            _node.Nodes.Clear();
            BritezaGraphNode node = (_node.Tag as BritezaGraphNode);
            // Only role nodes get children. Other nodes, such as person nodes, are just emptied.
            if (node.entity.type.Equals("SysRole", StringComparison.CurrentCultureIgnoreCase))
            {
                WebQueryMgr queryMgr = new WebQueryMgr();
                IList<BritezaOrderItem> lstOrder = new List<BritezaOrderItem>();
                BritezaOrderItem orderItem = new BritezaOrderItem();
                // Asks for the related persons in ascending order of their SysPerson name.
                orderItem.ascend = 1;
                orderItem.className = "SysPerson";
                orderItem.propName = "name";
                lstOrder.Add(orderItem);
                var lstNode = queryMgr.QueryRelatedGraphNode(null, node.entity, "SysRoleOfPerson", null, lstOrder, false);
                foreach (var it in lstNode)
                { BritezaUltraTreeHelper.AddChildNode(it, _node, false, false); }
                // Keeps each role collapsed after its members are reloaded, including a role that
                // was expanded before the refresh.
                _node.Expanded = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns on ascending sorting with BritezaUltraTreeSortCommon, so the order on screen comes
        /// from that comparer rather than from the query order.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new BritezaUltraTreeSortCommon();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ultraTreeRole = new BritezaUltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeRole)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ultraTreeRole);
            this.splitContainer1.Size = new System.Drawing.Size(691, 428);
            this.splitContainer1.SplitterDistance = 229;
            this.splitContainer1.TabIndex = 0;
            // 
            // ultraTreeRole
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeRole.Appearance = appearance1;
            this.ultraTreeRole.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeRole.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeRole.HideSelection = false;
            this.ultraTreeRole.Location = new System.Drawing.Point(0, 0);
            this.ultraTreeRole.Name = "ultraTreeRole";
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTreeRole.Override = override1;
            this.ultraTreeRole.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeRole.Size = new System.Drawing.Size(229, 428);
            this.ultraTreeRole.TabIndex = 0;
            // 
            // FormRoleUserMgr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 428);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormRoleUserMgr";
            this.Text = "FormRoleUserMgr";
            this.Load += new System.EventHandler(this.FormRoleUserMgr_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeRole)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
