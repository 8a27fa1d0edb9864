/*
 * Shows a product's BOM as a tree for one chosen snapshot version and, in compare mode, lines it
 * up against a second snapshot in a mirrored tree. _InitData loads and sorts the product's
 * snapshots and puts a placeholder with id 0 first. _FillData loads that list into both combos,
 * and selecting a combo entry rebuilds the trees through RefreshTree. GetTreeData queries the BOM
 * graph, and in compare mode GetCompateGraph and _RecCompareLstNode pad both sides so every node
 * has a partner at the same position. The dictionaries built from those positions let expand,
 * collapse, scroll and selection on one tree be replayed on the other, and the export buttons turn
 * either tree, or both together, into a report file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Global;
using Briteza.Base.ObjectRef;
using System.Diagnostics;
using Newtonsoft.Json;
using Briteza.Pdm.Report;
using Briteza.Base.SecDevControl;
using Briteza.Base.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using System.Net;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUIBOM_Product : FormObjectUIBase
    {
        /// <summary>
        /// Left tree. It is created on Load and always shows the snapshot held in m_objSNSelect.
        /// </summary>
        private FormObjectTree m_frmObjectTree = null;
        /// <summary>
        /// Snapshots sorted by _SortSnapShotRev, with the id-0 placeholder at index 0. It stays
        /// null until _InitData has run.
        /// </summary>
        private IList<BritezaObject> m_lstAllSN = null;
        /// <summary>
        /// Snapshot chosen in cbBomVersion, or null when that combo has no selection. Queries,
        /// delete and export all read it.
        /// </summary>
        private BritezaObject m_objSNSelect = null;
        /// <summary>
        /// Right tree. It is null until compare mode is entered for the first time, and is then
        /// kept for the life of the form.
        /// </summary>
        private FormObjectTree m_frmObjectTreeRight = null;
        /// <summary>
        /// Every mirroring handler checks this mode, so the node dictionaries can safely outlive
        /// compare mode.
        /// </summary>
        private Mode m_frmMode = Mode.CommonMode;
        /// <summary>
        /// Maps each left node to the right node at the same pre-order position, so left-tree
        /// events can be replayed on the right tree. It is rebuilt after every refresh that changes
        /// the trees.
        /// </summary>
        Dictionary<UltraTreeNode, UltraTreeNode> m_dictLeftRightNode = null;
        /// <summary>
        /// Reverse of m_dictLeftRightNode, used by the right tree's handlers.
        /// </summary>
        Dictionary<UltraTreeNode, UltraTreeNode> m_dictRightLeftNode = null;
     
        /// <summary>
        /// CommonMode shows only the left tree. CompareMode also shows the right tree and turns on
        /// event mirroring.
        /// </summary>
        private enum Mode
        {
            CommonMode,
            CompareMode,
        }

        //重写刷新触发函数
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            //获取
            _InitData();
        }

        /// <summary>
        /// Fills the combos from the list that Virtual_RefreshOnlyData loaded through _InitData.
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }

        /// <summary>
        /// These refresh paths do nothing. This form reloads only through the two overrides above
        /// and its own handlers.
        /// </summary>
        protected override void Virtual_RefreshShow_Memory()
        {
        }

        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }

        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
        }

        /// <summary>
        /// Asks the base class to show a waiter during refresh, and not to let the user cancel it.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }


        public FormObjectUIBOM_Product()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any error while building the left tree is shown in a message box instead of escaping the
        /// Load event.
        /// </summary>
        private void FormObjectUISnapshot_Product_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _InitControl()
        {
            // The InitData event is wired to ObjectTree_EvenInitData, so the left tree gets its
            // graph from GetTreeData. The other events only take effect in compare mode.
            this.m_frmObjectTree = new FormObjectTree(new FormProductMainTree.BritezaUltraTreeSort_BomTree(), null, false);
            this.m_frmObjectTree.Briteza_EventInitData += new FormObjectTree.delegateInitData(ObjectTree_EvenInitData);
            this.m_frmObjectTree.Briteza_EventScroll += new FormObjectTree.delegateTree(ObjectTree_Scroll);
            this.m_frmObjectTree.Briteza_EventAfterExpand += new FormObjectTree.delegateTree(ObjectTree_AfterExpand);
            this.m_frmObjectTree.Briteza_EventAfterCollapse += new FormObjectTree.delegateTree(ObjectTree_AfterCollapse);
            this.m_frmObjectTree.Briteza_EventSelectChange += new FormObjectTree.delegateUltraTreeNode(objectTree_SelectChange);
            // panelLeft is docked Fill, so the tree takes whatever width panelRight leaves free.
            panelLeft.Controls.Add(m_frmObjectTree);
            m_frmObjectTree.Visible = true;
        }

        /// <summary>
        /// In compare mode, selecting a left node also selects its positional partner in the right
        /// tree. Nodes with no partner are ignored.
        /// </summary>
        void objectTree_SelectChange(UltraTreeNode _nodeTreeOld, UltraTreeNode _nodeTreeNew)
        {

            if (m_frmMode == Mode.CompareMode && m_dictLeftRightNode != null && _nodeTreeNew != null && m_dictLeftRightNode.ContainsKey(_nodeTreeNew))
            {
                m_frmObjectTreeRight.SelectTreeNode(m_dictLeftRightNode[_nodeTreeNew], false);
            }
        }
        /// <summary>
        /// In compare mode, collapsing a left node also collapses its partner in the right tree.
        /// </summary>
        private void ObjectTree_AfterCollapse(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictLeftRightNode != null && m_dictLeftRightNode.ContainsKey(treeNode))
            {
                m_dictLeftRightNode[treeNode].Expanded = false;
            }
        }

        /// <summary>
        /// In compare mode, expanding a left node also expands its partner in the right tree.
        /// </summary>
        private void ObjectTree_AfterExpand(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictLeftRightNode != null && m_dictLeftRightNode.ContainsKey(treeNode))
            {
                m_dictLeftRightNode[treeNode].Expanded = true;
            }
        }

        /// <summary>
        /// In compare mode, scrolling to a left node also scrolls the right tree to that node's
        /// partner.
        /// </summary>
        private void ObjectTree_Scroll(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictLeftRightNode != null && m_dictLeftRightNode.ContainsKey(treeNode))
            {
                m_frmObjectTreeRight.ScrollTo(m_dictLeftRightNode[treeNode]);
            }
        }

        /// <summary>
        /// Only works for a PlmProduct node (the type name is matched without regard to case). Any
        /// other node type throws. Builds m_lstAllSN but leaves m_objSNSelect unchanged.
        /// </summary>
        private void _InitData()
        {
            if (!m_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("改界面必须在产品下触发加载!");
            }

            // The list from the server is passed to _SortSnapShotRev, which writes a "*index"
            // property onto each of these snapshot objects.
            IList<BritezaObject> m_lstAllSN = PdmWebDRProductMgr.ProductGetAllSnapshot(m_nodeData.entity.id);
            this.m_lstAllSN = _SortSnapShotRev(m_lstAllSN);

            // The placeholder snapshot has id 0. btnDel_Click refuses to delete it,
            // btnSetCur_Click requires it, and _GetFileName shows its name in brackets.
            BritezaObject m_objEmptySN = new BritezaObject(0, "SysSnapshot");
            // If no server snapshot is flagged CURRENTSN, the placeholder takes the flag, so
            // _FillData highlights and selects it instead.
            if (this.m_lstAllSN.Where(o=>o.GetBoolPropVal("CURRENTSN")).ToList().Count == 0)
            {
                m_objEmptySN.SetLongPropVal("CURRENTSN", 1);

            }
            m_objEmptySN.SetPropVal("name", "空版本");
            // The placeholder is inserted after sorting, so it always comes first, whatever the
            // version names are.
            this.m_lstAllSN.Insert(0, m_objEmptySN);
        }

        /// <summary>
        /// Does nothing before _InitData has run. Both combos get the same entries, in the same
        /// order.
        /// </summary>
        private void _FillData()
        {
            if (this.m_lstAllSN == null)
            {
                return;
            }
            cbBomVersion.Items.Clear();
            this.cbAllBom.Items.Clear();
            foreach (var objTemp in m_lstAllSN)
            {
                // The item's DataValue is the snapshot object itself. cbBomVersion_ValueChanged
                // and the right-side code read it back with "as BritezaObject".
                var itemNew = cbBomVersion.Items.Add(objTemp, new BritezaObjectRef(objTemp).GetLabel());
                if (objTemp.GetBoolPropVal("CURRENTSN"))
                {
                    itemNew.Appearance.BackColor = Color.GreenYellow;
                    // The item just added is the last one. Setting SelectedItem raises
                    // cbBomVersion_ValueChanged, which sets m_objSNSelect and rebuilds the trees.
                    // If several snapshots are flagged, the last one in the list ends up selected.
                    cbBomVersion.SelectedItem = cbBomVersion.Items[cbBomVersion.Items.Count - 1];
                }

                var itemNew2 = cbAllBom.Items.Add(objTemp, new BritezaObjectRef(objTemp).GetLabel());
                if (objTemp.GetBoolPropVal("CURRENTSN"))
                {
                    itemNew2.Appearance.BackColor = Color.GreenYellow;
                    // Raises cbAllBom_ValueChanged. That handler returns at once while the right
                    // tree does not exist yet.
                    cbAllBom.SelectedItem = cbAllBom.Items[cbAllBom.Items.Count - 1];
                }
            }
        }

        /// <summary>
        /// Returns the snapshots in ascending "*index" order. OrderBy is stable, so snapshots with
        /// equal indexes keep the order the server gave.
        /// </summary>
        private IList<BritezaObject> _SortSnapShotRev(IList<BritezaObject> listSnap)
        {
            IList<BritezaObject> lstReturn = new List<BritezaObject>();
            foreach (var item in listSnap)
            {
                BritezaObject objTemp = new BritezaObject();
                // After this assignment objTemp refers to item itself, so "*index" is written onto
                // the caller's snapshot objects.
                objTemp = item;
                int iIndex = -1;
                try
                {
                    // The version name is converted by CommonFunction.ExcelColToNum and stored on
                    // the snapshot object itself as "*index". The list is then sorted by that
                    // number. When conversion throws, "*index" is set to -2.
                    iIndex = CommonFunction.ExcelColToNum(objTemp.GetPropVal("name"));
                    objTemp.SetPropVal("*index", iIndex.ToString());

                }
                catch (Exception)
                {
                    // -2 sorts ahead of any index of -1 or more, so names that could not be
                    // converted come first.
                    iIndex = -2;
                    objTemp.SetPropVal("*index", iIndex.ToString());
                }
                lstReturn.Add(objTemp);
            }
            // "*index" is stored as a string, so it is parsed back to int here to get a numeric
            // order rather than a text order.
            lstReturn = lstReturn.OrderBy(o => int.Parse(o.GetPropVal("*index"))).ToList();

            return lstReturn;
        }
        /// <summary>
        /// Returns a graph holding only the product root when no snapshot is selected. Otherwise it
        /// queries the snapshot's graph through the product-part and part-part relations.
        /// </summary>
        private BritezaGraph _QueryBom()
        {
            BritezaGraph graphReturn = new BritezaGraph();
            BritezaGraphNode nodeRoot = new BritezaGraphNode();
            graphReturn.roots.Add(nodeRoot);
            nodeRoot.entity = this.m_nodeData.entity;
            if (m_objSNSelect == null)
            {
                return graphReturn;
            }
            WebQueryMgr webQueryMgr = new WebQueryMgr(null);
            IList<string> lstRelation = new List<string>();
            lstRelation.Add("PdmProductPartLink");
            lstRelation.Add("PdmPartPartLink");
            return webQueryMgr.QueryObjectGraph(m_objSNSelect, this.m_nodeData.entity, lstRelation, null, false);
        }

        /// <summary>
        /// Supplies the left tree's graph. GetTreeData builds both graphs, so in compare mode a
        /// left refresh also queries the right snapshot.
        /// </summary>
        private BritezaGraph ObjectTree_EvenInitData()
        {
            BritezaGraph graph;
            BritezaGraph graphCom;
            GetTreeData(out graph, out graphCom);
            return graph;
        }


        /// <summary>
        /// Works out how many rows the flow layout has wrapped panel2's controls into, and makes
        /// the top panel 50 pixels high per row. A Y value within 1, 4 or 5 pixels of one already
        /// recorded counts as the same row; offsets of 2 or 3 do not. For example, controls at Y
        /// 10, 11, 15 and 60 give rows {10, 60}, so the height is 100.
        /// </summary>
        private void panel2_SizeChanged(object sender, EventArgs e)
        {
            IList<int> lstLocationY = new List<int>();
            foreach (System.Windows.Forms.Control item in panel2.Controls)
            {
                if (lstLocationY.Contains(item.Location.Y) || lstLocationY.Contains(item.Location.Y + 1)
                    || lstLocationY.Contains(item.Location.Y - 1) || lstLocationY.Contains(item.Location.Y + 5)
                    || lstLocationY.Contains(item.Location.Y - 5) || lstLocationY.Contains(item.Location.Y + 4)
                    || lstLocationY.Contains(item.Location.Y - 4))
                {
                }
                else
                {
                    lstLocationY.Add(item.Location.Y);
                }
            }
            // Height is set only when it changes, which keeps the resize from being repeated when
            // nothing changed.
            if (panelTop.Height != (lstLocationY.Count ) * 50)
            {
                panelTop.Height = (lstLocationY.Count ) * 50;
                panel2.Height = panelTop.Height ;
            }
        }
  /// <summary>
  /// Toggles compare mode. Exceptions are not caught here; the finally block only makes sure the
  /// waiter closes.
  /// </summary>
  private void btnCom_Click(object sender, EventArgs e)
        {
            WaitHelper mWaitHelper = new WaitHelper();
            mWaitHelper.ResetMsg("正在加载...");
            mWaitHelper.SetFormAssign(this);
            mWaitHelper.AutoScroll(100, 100);
            try
            {
                if (m_frmMode == Mode.CompareMode)
                {
                    // The mode is switched before the refresh, so GetTreeData returns the plain
                    // left graph without placeholder nodes. The right tree is hidden by giving it
                    // zero width, not removed.
                    this.m_frmMode = Mode.CommonMode;
                    RefreshTree(m_frmObjectTree);
                    this.panelRight.Width = 0;
                    this.btnCom.Text = "对比";
                }
                else if (m_frmMode == Mode.CommonMode)
                {
                    // The mode is switched before InitRightTree, so the refreshes it causes build
                    // the aligned comparison graphs.
                    this.m_frmMode = Mode.CompareMode;
                    this.InitRightTree();
                    RefreshTree(m_frmObjectTree);
                    // FormObjectUIBOM_Product_SizeChanged keeps this at half the form width. The
                    // resulting resize of panelLeft triggers panelLeft_SizeChanged, which shows
                    // the compare export buttons.
                    this.panelRight.Width = this.Width / 2;
                    IList<UltraTreeNode> lstNodeLeft = new List<UltraTreeNode>() { this.m_frmObjectTree.GetRootNode() };
                    IList<UltraTreeNode> lstNodeRight = new List<UltraTreeNode>() { this.m_frmObjectTreeRight.GetRootNode() };
                    // Each list holds its tree's root followed by all descendants in pre-order.
                    // _RecCompareLstNode gives both sides children in the same order and number,
                    // so index i is the same BOM position in both trees. Pairs are made only up to
                    // the shorter list.
                    RecGetNodes(lstNodeLeft.First(), lstNodeLeft);
                    RecGetNodes(lstNodeRight.First(), lstNodeRight);
                    m_dictLeftRightNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                    m_dictRightLeftNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                    for (int i = 0; i < lstNodeLeft.Count; i++)
                    {
                        if (i < lstNodeRight.Count)
                        {
                            m_dictLeftRightNode.Add(lstNodeLeft[i], lstNodeRight[i]);
                            m_dictRightLeftNode.Add(lstNodeRight[i], lstNodeLeft[i]);
                        }
                    }
                    this.btnCom.Text = "取消对比";
                }
                // Sets the right export button's text from the cbAllBom selection.
                _SetBtnName(cbAllBom, btnExportRight);
                mWaitHelper.Finish();
            }
            finally
            {
                if (!mWaitHelper.IsFinish)
                {
                    mWaitHelper.Finish();
                }
            }
        }

  /// <summary>
  /// Sets the left snapshot, reloads the left tree, and reloads the right tree whenever it exists,
  /// even outside compare mode. Errors are shown in a message box.
  /// </summary>
  private void cbBomVersion_ValueChanged(object sender, EventArgs e)
      {
          WaitHelper mWaitHelper = new WaitHelper();
          mWaitHelper.ResetMsg("正在加载...");
          mWaitHelper.SetFormAssign(this);
          mWaitHelper.AutoScroll(100, 100);
          try
          {
              if (this.cbBomVersion.SelectedItem == null)
              {
                  this.m_objSNSelect = null;
              }
              else
              {
                  // DataValue is the snapshot object stored by _FillData.
                  this.m_objSNSelect = cbBomVersion.SelectedItem.DataValue as BritezaObject;
              }
              RefreshTree(m_frmObjectTree);
              if (this.m_frmObjectTreeRight != null)
              {
                  // The right graph is built against the left one, so it has to be rebuilt
                  // whenever the left snapshot changes. The position pairing is then redone for
                  // the new nodes.
                  RefreshTree(m_frmObjectTreeRight);
                  IList<UltraTreeNode> lstNodeLeft = new List<UltraTreeNode>() { this.m_frmObjectTree.GetRootNode() };
                  IList<UltraTreeNode> lstNodeRight = new List<UltraTreeNode>() { this.m_frmObjectTreeRight.GetRootNode() };
                  RecGetNodes(lstNodeLeft.First(), lstNodeLeft);
                  RecGetNodes(lstNodeRight.First(), lstNodeRight);
                  m_dictLeftRightNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                  m_dictRightLeftNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                  for (int i = 0; i < lstNodeLeft.Count; i++)
                  {
                      if (i < lstNodeRight.Count)
                      {
                          m_dictLeftRightNode.Add(lstNodeLeft[i], lstNodeRight[i]);
                          m_dictRightLeftNode.Add(lstNodeRight[i], lstNodeLeft[i]);
                      }
                  }
              }
              _SetBtnName(cbBomVersion, btnExportLeft);
              mWaitHelper.Finish();
          }
          catch (Exception ex)
          {
              BritezaFormMessage.Show(this, ex);
          }
          finally
          {
              if (!mWaitHelper.IsFinish)
              {
                  mWaitHelper.Finish();
              }
          }
        }


        /// <summary>
        /// On later calls the right tree already exists and is only refreshed here; btnCom_Click
        /// refreshes the left tree afterwards. On the first call the tree is built and wired to the
        /// right-side handlers, added to panelRight, and then both trees are refreshed.
        /// </summary>
        private void InitRightTree()
        {
            if (this.m_frmObjectTreeRight != null)
            {
                RefreshTree(m_frmObjectTreeRight);
                return;
            }
            this.m_frmObjectTreeRight = new FormObjectTree(new FormProductMainTree.BritezaUltraTreeSort_BomTree(), null, false);
            this.m_frmObjectTreeRight.Briteza_EventInitData += new FormObjectTree.delegateInitData(ObjectTreeRight_EvenInitData);
            this.m_frmObjectTreeRight.Briteza_EventScroll += new FormObjectTree.delegateTree(ObjectTreeRight_Scroll);
            this.m_frmObjectTreeRight.Briteza_EventAfterExpand += new FormObjectTree.delegateTree(ObjectTreeRight_AfterExpand);
            this.m_frmObjectTreeRight.Briteza_EventAfterCollapse += new FormObjectTree.delegateTree(ObjectTreeRight_AfterCollapse);
            this.m_frmObjectTreeRight.Briteza_EventSelectChange += new FormObjectTree.delegateUltraTreeNode(objectTreeRight_SelectChange);
            panelRight.Controls.Add(m_frmObjectTreeRight);
            m_frmObjectTreeRight.Visible = true;
            RefreshTree(m_frmObjectTreeRight);
            RefreshTree(m_frmObjectTree);
        }

        /// <summary>
        /// Mirror of objectTree_SelectChange: selecting a right node also selects its left partner.
        /// </summary>
        void objectTreeRight_SelectChange(UltraTreeNode _nodeTreeOld, UltraTreeNode _nodeTreeNew)
        {
            if (m_frmMode == Mode.CompareMode && m_dictRightLeftNode != null && _nodeTreeNew != null && m_dictRightLeftNode.ContainsKey(_nodeTreeNew))
            {
                m_frmObjectTree.SelectTreeNode(m_dictRightLeftNode[_nodeTreeNew], false);
            }
        }

        /// <summary>
        /// In compare mode, expanding a right node also expands its left partner.
        /// </summary>
        private void ObjectTreeRight_AfterExpand(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictRightLeftNode != null && m_dictRightLeftNode.ContainsKey(treeNode))
            {
                m_dictRightLeftNode[treeNode].Expanded = true;
            }
        }



        /// <summary>
        /// In compare mode, collapsing a right node also collapses its left partner.
        /// </summary>
        private void ObjectTreeRight_AfterCollapse(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictRightLeftNode != null && m_dictRightLeftNode.ContainsKey(treeNode))
            {
                m_dictRightLeftNode[treeNode].Expanded = false;
            }
        }

        /// <summary>
        /// In compare mode, scrolling to a right node also scrolls the left tree to that node's
        /// partner.
        /// </summary>
        private void ObjectTreeRight_Scroll(UltraTreeNode treeNode)
        {
            if (m_frmMode == Mode.CompareMode && m_dictRightLeftNode != null && m_dictRightLeftNode.ContainsKey(treeNode))
            {
                m_frmObjectTree.ScrollTo(m_dictRightLeftNode[treeNode]);
            }
        }
        /// <summary>
        /// Supplies the right tree's graph. This is root-only outside compare mode or when cbAllBom
        /// has no selection.
        /// </summary>
        private BritezaGraph ObjectTreeRight_EvenInitData()
        {
            BritezaGraph graph;
            BritezaGraph graphCom;
            GetTreeData(out graph, out graphCom);
            return graphCom;
        }

        /// <summary>
        /// Does nothing until the right tree has been created; returning from inside the try still
        /// runs finally, which closes the waiter. Otherwise it rebuilds both trees against the new
        /// right snapshot and redoes the position pairing.
        /// </summary>
        private void cbAllBom_ValueChanged(object sender, EventArgs e)
        {
            WaitHelper mWaitHelper = new WaitHelper();
            mWaitHelper.ResetMsg("正在加载...");
            mWaitHelper.SetFormAssign(this);
            mWaitHelper.AutoScroll(100, 100);
            try
            {
                if (m_frmObjectTreeRight == null)
                {
                    return;
                }
                // Both sides are rebuilt, because the placeholders in the left tree depend on what
                // the right snapshot contains.
                RefreshTree(m_frmObjectTreeRight);
                RefreshTree(m_frmObjectTree);
                IList<UltraTreeNode> lstNodeLeft = new List<UltraTreeNode>() { this.m_frmObjectTree.GetRootNode() };
                IList<UltraTreeNode> lstNodeRight = new List<UltraTreeNode>() { this.m_frmObjectTreeRight.GetRootNode() };
                RecGetNodes(lstNodeLeft.First(), lstNodeLeft);
                RecGetNodes(lstNodeRight.First(), lstNodeRight);
                m_dictLeftRightNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                m_dictRightLeftNode = new Dictionary<UltraTreeNode, UltraTreeNode>();
                for (int i = 0; i < lstNodeLeft.Count; i++)
                {
                    if (i < lstNodeRight.Count)
                    {
                        m_dictLeftRightNode.Add(lstNodeLeft[i], lstNodeRight[i]);
                        m_dictRightLeftNode.Add(lstNodeRight[i], lstNodeLeft[i]);
                    }
                }
                _SetBtnName(cbAllBom, btnExportRight);
                mWaitHelper.Finish();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                if (!mWaitHelper.IsFinish)
                {
                    mWaitHelper.Finish();
                }
            }
        }

        /// <summary>
        /// Reloads the snapshot list and the combos. Selecting the current snapshot inside
        /// _FillData then rebuilds the trees.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                _InitData();
                _FillData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Deletes the snapshot selected in cbBomVersion after the user confirms. The id-0
        /// placeholder is refused. If nothing is selected, nothing happens and no message is shown.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (BritezaFormMessage.Show(this, "是否确定删除？", emMessageType.Question) != DialogResult.Yes)
                {
                    return;
                }
                if (m_nodeData != null && m_nodeData.entity != null && m_objSNSelect != null)
                {
                    if (m_objSNSelect.id == 0)
                    {
                        BritezaFormMessage.Show(this, "【空版本】不支持删除", emMessageType.Information);
                        return;
                    }
                    WebSnapshotMgr mWebSnapshotMgr = new WebSnapshotMgr(null);
                    // If the removal throws, the catch below shows the error, and no success
                    // message or audit record is produced.
                    mWebSnapshotMgr.RemoveSnapshot(m_nodeData.entity, m_objSNSelect);
                 
                    BritezaFormMessage.Show(this, "删除成功！", emMessageType.Information);


                    //记录用户操作日志
                    string strComputer = Dns.GetHostName();
                    string strObjType = m_nodeData.entity.type;
                    string strObjKey = m_nodeData.entity.GetKeyString();
                    string strObjName = m_nodeData.entity.GetPropVal("name");
                    // Operator is written as name(staffno): a user with name N and staffno S is
                    // recorded as "N(S)".
                    string strOperator = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "(" + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";
                    string strOperation = "BOM删除";
                    string strAppname = BritezaBaseAppInfo.m_strAppInnerName;
                    BritezaObject objSysLog = new BritezaObject(0, "SysAudit");
                    objSysLog.SetPropVal("Computer", strComputer);
                    objSysLog.SetPropVal("Objtype", strObjType);
                    objSysLog.SetPropVal("Objkey", strObjKey);
                    objSysLog.SetPropVal("Objname", strObjName);
                    objSysLog.SetPropVal("Operator", strOperator);
                    objSysLog.SetPropVal("Operation", strOperation);
                    objSysLog.SetPropVal("Appname", strAppname);
                    // The description holds the deleted snapshot's key and label, separated by
                    // ";".
                    objSysLog.SetPropVal("Description", m_objSNSelect.GetKeyString() + ";" + new BritezaObjectRef(m_objSNSelect).GetLabel());
                    WebPersistenceMgr mWebPersistenceMgr = new WebPersistenceMgr(null);
                    mWebPersistenceMgr.Store(objSysLog);

                    // Reloads, so the deleted snapshot leaves both combos.
                    this._InitData();
                    this._FillData();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// Asks the server to create a new baseline BOM for the product, then reloads the snapshot
        /// list. Cancel returns without reloading.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string strMsg = string.Format("是否新增基线BOM(从空视图复制)?");
                DialogResult dlgInfo = MessageBox.Show(this, strMsg, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (DialogResult.OK == dlgInfo)
                {
                    PdmWebDRProductMgr.ProductUpgradeBOM(m_nodeData.entity.id, 0, true);
                    BritezaFormMessage.Show(this, "创建新BOM基线成功！", emMessageType.Information);

                }
                else
                {
                    return;
                }
                _InitData();
                _FillData();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Only allowed while the id-0 placeholder is selected. It sets "currentSN" to 0 on every
        /// entry of m_lstAllSN (the placeholder included) and saves them in one batch. Any other
        /// selection throws, and the catch shows that error.
        /// </summary>
        private void btnSetCur_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_nodeData != null && m_nodeData.entity != null && m_objSNSelect != null)
                {
                    if (m_objSNSelect.id == 0)
                    {
                        // ToList copies the list but not the objects, so the property is set on
                        // the cached snapshots themselves.
                        m_lstAllSN.ToList().ForEach(o => { o.SetLongPropVal("currentSN", 0); });
                        List<BritezaGraphNode> lstNode = m_lstAllSN.ToList().Select(o => new BritezaGraphNode() { entity = o, strategy = emBatchDoStrategy.eRefreshUpdateDirect }).ToList();
                        WebPersistenceMgr webPersistenceMgr = new WebPersistenceMgr(null);
                        webPersistenceMgr.BatchDo(null, new BritezaGraph() { roots = lstNode }, true);
                        BritezaFormMessage.Show(this, "设置成功！", emMessageType.Information);

                        _InitData();
                        _FillData();
                    }
                    else
                    {
                        throw new Exception("只能操作空版本置为当前!用于历史数据修复");
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Null-safe, so it can be called for the right tree before that tree exists. After the
        /// reload, every node's background is reset from its "*color" mark.
        /// </summary>
        private void RefreshTree(FormObjectTree _frmTree)
        {
            if (_frmTree == null)
            {
                return;
            }
            _frmTree.RefreshTree();
            _RecSetNodeStyle(_frmTree.GetRootNode());
        }
        /// <summary>
        /// Recurses depth-first over the whole subtree, starting node included.
        /// </summary>
        private void _RecSetNodeStyle(UltraTreeNode _utNode)
        {
            // "*color" holds an ARGB value, and 0 means white. Every node's Tag must be a
            // BritezaGraphNode with an entity.
            int iColor = (_utNode.Tag as BritezaGraphNode).entity.GetIntPropVal("*color");

            if (iColor == 0)
            {
                _utNode.Override.NodeAppearance.BackColor = Color.White;
            }
            else
            {
                _utNode.Override.NodeAppearance.BackColor = Color.FromArgb(iColor);
            }
            foreach (UltraTreeNode item in _utNode.Nodes)
            {
                _RecSetNodeStyle(item);
            }
        }

        /// <summary>
        /// Both outputs start as a graph holding only the product root, and that is what the trees
        /// get while no snapshot is selected. Every exception is swallowed: the outputs keep
        /// whatever was last assigned, so a failing right query leaves the plain left result and a
        /// root-only right graph.
        /// </summary>
        private void GetTreeData(out BritezaGraph graphLeft, out BritezaGraph graphRight)
        {
            graphLeft = new BritezaGraph();
            graphRight = new BritezaGraph();
            try
            {
                BritezaGraphNode nodeRootLeft = new BritezaGraphNode();
                graphLeft.roots.Add(nodeRootLeft);
                nodeRootLeft.entity = this.m_nodeData.entity;

                BritezaGraphNode nodeRootRight = new BritezaGraphNode();
                graphRight.roots.Add(nodeRootRight);
                // The right root is a new BritezaObject built from the product entity rather than
                // the same instance used on the left.
                nodeRootRight.entity = new BritezaObject(this.m_nodeData.entity);
                if (m_objSNSelect == null)
                {
                    return;
                }
                WebQueryMgr webQueryMgr = new WebQueryMgr(null);
                IList<string> lstRelation = new List<string>();
                lstRelation.Add("PdmProductPartLink");
                lstRelation.Add("PdmPartPartLink");
                graphLeft = webQueryMgr.QueryObjectGraph(m_objSNSelect, this.m_nodeData.entity, lstRelation, null, false);
                if (m_frmMode == Mode.CompareMode)
                {
                    // With no right snapshot chosen, the method returns the raw left result, and
                    // the root relation fix-up below is skipped.
                    if (cbAllBom.SelectedItem == null || cbAllBom.SelectedItem.DataValue==null)
                    {
                        return;
                    }
                    graphRight = webQueryMgr.QueryObjectGraph(cbAllBom.SelectedItem.DataValue as BritezaObject, this.m_nodeData.entity, lstRelation, null, false);
                    BritezaGraph graphLeftNew;
                    BritezaGraph graphRightNew;
                    // Both query results are replaced by padded graphs of matching shape, which
                    // the index pairing in btnCom_Click and the value-changed handlers depends on.
                    GetCompateGraph(graphLeft, graphRight, out graphLeftNew, out graphRightNew);
                    graphLeft = graphLeftNew;
                    graphRight = graphRightNew;
                }
                // Gives the root a relation object when the query returned none, so both roots
                // always carry a BritezaLink when this point is reached.
                if (graphLeft.roots[0].relation == null)
                {
                    graphLeft.roots[0].relation = new BritezaLink();
                }
                if (graphRight.roots[0].relation == null)
                {
                    graphRight.roots[0].relation = new BritezaLink();
                }

            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// New root nodes are built from each query root, and _RecCompareLstNode fills them with
        /// aligned children; the input graphs are read but not extended.
        /// </summary>
        private void GetCompateGraph(BritezaGraph _graphLeft, BritezaGraph _graphRight, out BritezaGraph _leftReturn, out BritezaGraph _rightReturn)
        {
            BritezaGraphNode nodeRootLeft = new BritezaGraphNode(_graphLeft.roots[0]);
            BritezaGraphNode nodeRootRight = new BritezaGraphNode(_graphRight.roots[0]);

            _RecCompareLstNode(_graphLeft.roots[0].children, _graphRight.roots[0].children, nodeRootLeft, nodeRootRight);
            _leftReturn = new BritezaGraph();
            _leftReturn.roots = new List<BritezaGraphNode>() { nodeRootLeft };
            _rightReturn = new BritezaGraph();
            _rightReturn.roots = new List<BritezaGraphNode>() { nodeRootRight };
        }

        /// <summary>
        /// Aligns two sibling lists, using BritezaGraphNodeListComparer for equality. Each parent
        /// gets the matched pairs first (in left order), then the left-only items facing
        /// placeholders, then placeholders facing the right-only items. Both parents therefore gain
        /// the same number of children. For example, left [A,B,C] and right [B,C,D] give left
        /// B,C,A,无 and right B,C,无,D, with A pink and D light green.
        /// </summary>
        private void _RecCompareLstNode(IList<BritezaGraphNode> _lstNodeLeft, IList<BritezaGraphNode> _lstNodeRight,
            BritezaGraphNode nodeParentLeft, BritezaGraphNode nodeParentRight)
        {
            // Except also drops duplicates, so siblings that are equal under the comparer produce
            // a single entry in these lists.
            IList<BritezaGraphNode> lstLeftNoRight = _lstNodeLeft.Except(_lstNodeRight, new BritezaGraphNodeListComparer()).ToList();
            IList<BritezaGraphNode> lstRightNoLeft = _lstNodeRight.Except(_lstNodeLeft, new BritezaGraphNodeListComparer()).ToList();

            IList<BritezaGraphNode> lstSame = _lstNodeLeft.Except(lstLeftNoRight, new BritezaGraphNodeListComparer()).ToList();
            IList<BritezaGraphNode> lstSameRight = _lstNodeRight.Except(lstRightNoLeft, new BritezaGraphNodeListComparer()).ToList();
            for (int i = 0; i < lstSame.Count; i++)
            {
                // The partner is the first right sibling equal to this left item.
                BritezaGraphNode nodeIntersect = lstSameRight.Intersect(new List<BritezaGraphNode>() { lstSame[i] }, new BritezaGraphNodeListComparer()).ToList().First();
                BritezaGraphNode nodeSame = new BritezaGraphNode(lstSame[i]);
                BritezaGraphNode nodeIntersectNew = new BritezaGraphNode(nodeIntersect);
                // Recurses when either side has children. When one side has none, every child on
                // the other side comes out as unmatched.
                if (lstSame[i].children.Count > 0 || nodeIntersect.children.Count > 0)
                {
                    IList<BritezaGraphNode> lstSameChildLeft = lstSame[i].children;
                    IList<BritezaGraphNode> lstSameChildRight = nodeIntersect.children;
                    _RecCompareLstNode(lstSameChildLeft, lstSameChildRight, nodeSame, nodeIntersectNew);
                }
                nodeParentLeft.children.Add(nodeSame);
                nodeParentRight.children.Add(nodeIntersectNew);
            }


            for (int i = 0; i < lstLeftNoRight.Count; i++)
            {
                BritezaGraphNode nodeLeftNoRight = new BritezaGraphNode(lstLeftNoRight[i]);
                // Pink marks a node present only in the left snapshot; _RecSetNodeStyle turns the
                // mark into a background color.
                nodeLeftNoRight.entity.SetLongPropVal("*color", Color.Pink.ToArgb());

                BritezaObject objTemp = new BritezaObject();
                objTemp.type = lstLeftNoRight[i].entity.type;
                BritezaGraphNode nodeEmpty = new BritezaGraphNode();
                nodeEmpty.entity = objTemp;
                // The placeholder keeps the missing item's type, shows name "无", and stores the
                // missing item's text in "*label".
                nodeEmpty.entity.SetPropVal("name", "无");
                nodeEmpty.entity.SetPropVal("*label", lstLeftNoRight[i].entity.ToString());
                nodeEmpty.relation = new BritezaLink();
                if (lstLeftNoRight[i].children.Count > 0)
                {
                    IList<BritezaGraphNode> lstSameChildLeft = lstLeftNoRight[i].children;
                    IList<BritezaGraphNode> lstSameChildRight = new List<BritezaGraphNode>();
                    // Comparing against an empty list turns every descendant into a pink node with
                    // its own placeholder partner, so the subtree shapes stay equal.
                    _RecCompareLstNode(lstSameChildLeft, lstSameChildRight, nodeLeftNoRight, nodeEmpty);
                }
                nodeParentLeft.children.Add(nodeLeftNoRight);
                nodeParentRight.children.Add(nodeEmpty);

            }
            for (int i = 0; i < lstRightNoLeft.Count; i++)
            {
                BritezaObject objTemp = new BritezaObject();
                objTemp.type = lstRightNoLeft[i].entity.type;
                BritezaGraphNode nodeEmpty = new BritezaGraphNode();
                nodeEmpty.entity = objTemp;
                nodeEmpty.entity.SetPropVal("name", "无");
                nodeEmpty.entity.SetPropVal("*label", lstRightNoLeft[i].entity.ToString());
                nodeEmpty.relation = new BritezaLink();
                BritezaGraphNode nodeRightNoLeft = new BritezaGraphNode(lstRightNoLeft[i]);
                // Light green marks a node present only in the right snapshot.
                nodeRightNoLeft.entity.SetLongPropVal("*color", Color.LightGreen.ToArgb());

                if (lstRightNoLeft[i].children.Count > 0)
                {
                    IList<BritezaGraphNode> lstSameChildLeft = new List<BritezaGraphNode>();
                    IList<BritezaGraphNode> lstSameChildRight = lstRightNoLeft[i].children;
                    // Mirror of the left-only case: each descendant gets a placeholder on the
                    // left.
                    _RecCompareLstNode(lstSameChildLeft, lstSameChildRight, nodeEmpty, nodeRightNoLeft);
                }
                nodeParentLeft.children.Add(nodeEmpty);
                nodeParentRight.children.Add(nodeRightNoLeft);

            }
        }

        /// <summary>
        /// Two nodes are equal when every property named by the server's match rule has the same
        /// value, compared case-insensitively. A node with a null entity counts as equal to any
        /// node.
        /// </summary>
        private class BritezaGraphNodeListComparer : IEqualityComparer<BritezaGraphNode>
        {
            public bool Equals(BritezaGraphNode x, BritezaGraphNode y)
            {

                if (x.entity == null || y.entity == null)
                {
                    return true;
                }
                foreach (var item in GetComProp(x))
                {
                    if (!x.entity.GetPropVal(item).Equals(y.entity.GetPropVal(item), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                }
                return true;



            }

            /// <summary>
            /// A constant hash puts every node in one bucket, so Except and Intersect decide purely
            /// by calling Equals on each pair.
            /// </summary>
            public int GetHashCode(BritezaGraphNode obj)
            {
                return 1;
            }
            /// <summary>
            /// The rule is fetched only once, using the first node compared, and is then reused for
            /// every later comparison.
            /// </summary>
            private IList<string> GetComProp(BritezaGraphNode _nodePart)
            {
                if (m_lstComProp == null)
                {
                    m_lstComProp = new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).GetObjMatchRule(_nodePart.entity);
                }
                return m_lstComProp;

            }
        }
        /// <summary>
        /// Static, so the cached match rule is shared by every instance of this form for the life
        /// of the process.
        /// </summary>
        static IList<string> m_lstComProp;
        /// <summary>
        /// Appends every descendant in pre-order, but not the starting node itself; callers seed
        /// the list with the root first. Root R with children A (which has A1) and B yields [R, A,
        /// A1, B].
        /// </summary>
        private void RecGetNodes(UltraTreeNode _treeNode, IList<UltraTreeNode> lstNode)
        {
            foreach (UltraTreeNode item in _treeNode.Nodes)
            {
                lstNode.Add(item);
                RecGetNodes(item, lstNode);
            }
        }



        /// <summary>
        /// Shows the help tooltip while the pointer is over the question-mark panel.
        /// </summary>
        private void ultraPanel1_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            toolTip.ShowToolTip(ultraPanel1);
        }

        private void ultraPanel1_MouseLeaveElement(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            toolTip.HideToolTip();
        }

        /// <summary>
        /// Exports the left tree with the snapshot held in m_objSNSelect.
        /// </summary>
        private void btnExportLeft_Click(object sender, EventArgs e)
        {
            _ExportTree2Excel(m_frmObjectTree,m_objSNSelect);
        }

        private void btnExportCom_Click(object sender, EventArgs e)
        {
            _ExportTree2Excel_Com();
        }

        /// <summary>
        /// Exports the right tree. It does nothing while cbAllBom has no snapshot selected.
        /// </summary>
        private void btnExportRight_Click(object sender, EventArgs e)
        {
            if (cbAllBom.SelectedItem == null || cbAllBom.SelectedItem.DataValue == null)
            {
                return;
            }

            _ExportTree2Excel(m_frmObjectTreeRight, cbAllBom.SelectedItem.DataValue as BritezaObject);
        }

        /// <summary>
        /// Exports one tree's data through the "PlmpartBomReport" template. A non-empty result is
        /// treated as the file path and offered for opening.
        /// </summary>
        private void _ExportTree2Excel(FormObjectTree _tree,BritezaObject _objSN)
        {
            if (_tree == null)
            {
                return;
            }
            BritezaGraphNode node =_tree. GetRootNode().Tag as BritezaGraphNode;
            BritezaGraph graph = new BritezaGraph();
            // Round-tripping through JSON gives a deep copy, so removing nodes and "*color" marks
            // for the report leaves the displayed tree's data untouched.
            graph.roots = new List<BritezaGraphNode> { JsonConvert.DeserializeObject<BritezaGraphNode>(JsonConvert.SerializeObject(node)) };
            this.RemoveEmptyNode(graph);

            var testResult = new ReportHandler().ReportPrint(graph, _objSN, "PlmpartBomReport", "", _GetFileName(node.entity, _objSN));
            if (!string.IsNullOrEmpty(testResult) && BritezaFormMessage.Show("导出成功，是否打开报表", emMessageType.Question) == DialogResult.Yes)
            {
                Process.Start(testResult);
            }
        }


        /// <summary>
        /// Needs both trees and a right snapshot. The live root data is passed without copying, so
        /// the report keeps the placeholder rows and colors that line the two sides up; the last
        /// entry in each list, 1 and 2, tells the two sides apart.
        /// </summary>
        private void _ExportTree2Excel_Com()
        {
            if (this.m_frmObjectTree==null ||m_frmObjectTreeRight==null)
            {
                return;
            }
            if (cbAllBom.SelectedItem == null || cbAllBom.SelectedItem.DataValue == null)
            {
                return;
            }
            BritezaGraphNode node = this.m_frmObjectTree.GetRootNode().Tag as BritezaGraphNode;


            BritezaGraph graph = new BritezaGraph();
            graph.roots = new List<BritezaGraphNode> { node };

            BritezaObject objLeftSN = this.m_objSNSelect;
            BritezaGraphNode nodeRight = this.m_frmObjectTreeRight.GetRootNode().Tag as BritezaGraphNode;

            BritezaGraph graphRight = new BritezaGraph();
            graphRight.roots = new List<BritezaGraphNode> { nodeRight };
            BritezaObject objRightSN = cbAllBom.SelectedItem.DataValue as BritezaObject;

            IList<IList<object>> lstLstTwoPar = new List<IList<object>>();

            lstLstTwoPar.Add(new List<object> { graph, objLeftSN, "PlmpartBomReport_Com", 1 });
            lstLstTwoPar.Add(new List<object> { graphRight, objRightSN, "PlmpartBomReport_Com", 2 });
            var testResult = new ReportHandler().ReportPrint(lstLstTwoPar, _GetFileName(graph.roots[0].entity, m_objSNSelect, cbAllBom.SelectedItem.DataValue as BritezaObject));
            if (!string.IsNullOrEmpty(testResult) && BritezaFormMessage.Show("导出成功，是否打开报表", emMessageType.Question) == DialogResult.Yes)
            {
                Process.Start(testResult);
            }
        }

        /// <summary>
        /// Builds "name_IdentityNo_snapshot", with "--" and the second snapshot added for
        /// comparisons. An id-0 snapshot is written as its name in 【】. For a product P with
        /// IdentityNo 100 and the placeholder selected, the result is "P_100_【空版本】" before invalid
        /// characters are replaced.
        /// </summary>
        private string _GetFileName(BritezaObject _objRoot, BritezaObject _objSN, BritezaObject _objSN_Com = null)
        {
            string strReturn = string.Empty;
            strReturn += _objRoot.GetPropVal("name") + "_";
            strReturn += _objRoot.GetPropVal("IdentityNo") + "_";
            string strSN = _objSN.id == 0 ? "【" + _objSN.GetPropVal("name") + "】" : _objSN.ToString();
            if (_objSN_Com!=null )
            {
                string strSN_Com= _objSN_Com.id == 0 ? "【" + _objSN_Com.GetPropVal("name") + "】" : _objSN_Com.ToString();
                strReturn += strSN + "--" + strSN_Com;
            }
            else
            {
                strReturn += strSN;
            }
            strReturn = FileHelper.ReplaceInvaildCharOfFileName(strReturn);

            return strReturn;
        }

        /// <summary>
        /// Works on the first root only.
        /// </summary>
        private void RemoveEmptyNode(BritezaGraph _graph)
        {
            _RecRemoveEmpty(_graph.roots[0]);
        }

        /// <summary>
        /// For every node below the starting node, this removes the "*color" mark and keeps only
        /// children whose entity id is not 0. Dropped children are still visited, but are no longer
        /// attached to the result. The starting node's own mark is left as it is.
        /// </summary>
        private void _RecRemoveEmpty(BritezaGraphNode _node)
        {
            IList<BritezaGraphNode> lstReturn = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode item in _node.children)
            {
                item.entity.DelProp("*color");
                if (item.entity.id != 0)
                {
                    lstReturn.Add(item);
                }
                _RecRemoveEmpty(item);
            }
            _node.children = lstReturn.ToList();
        }


        /// <summary>
        /// Runs whenever panelLeft resizes, including when panelRight's width changes. In compare
        /// mode the compare button takes 1/5 of the bar, the right export 2/5, and the Fill-docked
        /// left export the rest; a 900-pixel bar gives 180, 360 and 360. Otherwise the left export
        /// fills the whole bar.
        /// </summary>
        private void panelLeft_SizeChanged(object sender, EventArgs e)
        {
            if (panelRight.Width == 0)
            {
                btnExportCom.Width = 0;
                btnExportRight.Width = 0;
            }
            else
            {
                btnExportCom.Width = panel3.Width/5;
                btnExportRight.Width = panel3.Width * 2 / 5;
            }
        }

        /// <summary>
        /// Keeps the right tree at half the form's width while compare mode is on.
        /// </summary>
        private void FormObjectUIBOM_Product_SizeChanged(object sender, EventArgs e)
        {

            if (m_frmMode == Mode.CompareMode)
            {
                panelRight.Width = this.Width / 2;
            }
        }

        /// <summary>
        /// The export button shows the combo's text followed by " BOM清单导出", or plain "导出" when the
        /// combo text is empty.
        /// </summary>
        private void _SetBtnName(UltraComboEditor _cb, BritezaButton _btn)
        {
            if (_cb == null || _btn == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(_cb.Text))
            {
                _btn.Text = "导出";
            }
            else
            {
                _btn.Text = _cb.Text + " BOM清单导出";
            }
        }
    }
}
