/*
 * Shows the documents of a PDM folder in a grid tree and reacts to selection and right-clicks on
 * that tree. On Load, _InitControl sets up the tree from an XML layout file and an xlsx file, and
 * closes the form if that fails. A data refresh calls _InitData, which fetches the folder's
 * documents into m_lstNodeDoc only when the bound entity's type is "PdmFolder". The following UI
 * refresh calls _FillData, which hands that list to the tree. The selection is cached in
 * m_lstNodeDataCurSel by the AfterSelect handler. The right-click handler then reads that cache to
 * pick a context-menu label and to pass the selected documents to the menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;

using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.ReportPrint;
using Briteza.Base.SecDevControl;
using Briteza.Base.CommonUI;

using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI.PDM_FormsEx;
using Briteza.Pdm.CommonUI.PDM_CommonUI;
using Briteza.Pdm.Global;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.FormsEx.CheckOutMgr;
using Briteza.Pdm.DataHandler.CheckoutMgr_DataHandle;
using Briteza.Pdm.CommonUI.PDM_FormsEx.CheckOutMgr;

using Briteza.Integration.Office_NPOI;



namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUIDocTree_Folder : FormObjectUIBase
    {
        #region 变量

        /// <summary>
        /// 文档列表
        /// </summary>
        IList<BritezaGraphNode> m_lstNodeDoc = null;

        #endregion
        #region 窗口方法

        /// <summary>
        /// The data half of a refresh; it must run before Virtual_RefreshOnlyUI so that
        /// m_lstNodeDoc is set when _FillData runs.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            _InitData();

        }
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        protected override void Virtual_RefreshShow_Memory()
        {
          
        }
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {

        }
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }
        #endregion

        #region 初始化
        public FormObjectUIDocTree_Folder()
        {
            InitializeComponent();      
        }

        /// <summary>
        /// A failure while setting up the tree is shown to the user and the form is then closed, so
        /// a half-configured tree is never displayed.
        /// </summary>
        private void FormObjectUIDocTree_PdmFolder_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                Close();
            }
        }

        /// <summary>
        /// Initialize runs between BeginUpdate and EndUpdate. If Initialize throws, the finally
        /// block still ends the update, so the tree is not left suspended. On success IsUpdating is
        /// already false, and the second EndUpdate is skipped.
        /// </summary>
        private void _InitControl()
        {
            try
            {
                ultraGridTreeDoc.BeginUpdate();

                //3.初始化树
                ultraGridTreeDoc.Initialize("PDM_对象界面_文件夹对象_图纸.xml", "PDM_对象界面_文件夹对象_图纸.xlsx", true);
                ultraGridTreeDoc.EndUpdate();
            }
            finally
            {
                if (ultraGridTreeDoc.IsUpdating)
                {
                    ultraGridTreeDoc.EndUpdate();
                }
            }
        }
        #endregion
        #region 数据载入
        /// <summary>
        /// For any other entity type, or when there is no bound node or entity, m_lstNodeDoc keeps
        /// its previous value. That is null on the first refresh, and _FillData receives it as is.
        /// </summary>
        private void _InitData()
        {
            //初始化数据
            if (m_nodeData != null && m_nodeData.entity != null &&
                m_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))      //这的type是obj自己的属性 是pdmFolder
            {
                //得到文件列表
                m_lstNodeDoc = PdmWebDRDocumentMgr.DocumentGet(m_nodeData.entity.id, m_nodeData.entity.type, true);
            }
        }

        /// <summary>
        /// Passes m_lstNodeDoc to the tree together with the flags false and true.
        /// </summary>
        private void _FillData()
        {
            //3填充树
            ultraGridTreeDoc.FillData(m_lstNodeDoc, false, true);
        }
        #endregion

        #region 非窗口方法

        /// <summary>
        /// Collects the bound object of every selected node; a cell whose value is not a
        /// BritezaGraphNode adds a null entry. The new list is compared with the previous
        /// selection in m_lstNodeDataCurSel before it replaces it.
        /// </summary>
        private void ultraGridTreeDoc_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                //1.得到选中的对象
                IList<BritezaGraphNode> listObjs = new List<BritezaGraphNode>();
                foreach (var it in ultraGridTreeDoc.SelectedNodes)
                {
                    listObjs.Add(it.Cells["绑定对象"].Value as BritezaGraphNode);
                }

                //2.触发选择事件
                if (listObjs.Count == 1 && m_lstNodeDataCurSel.Count == 1)
                {
                    if (listObjs[0] != m_lstNodeDataCurSel[0])
                    {
                        OnTrigger_EventSelectChanged(listObjs, null);
                    }
                }
                else if (listObjs.Count != m_lstNodeDataCurSel.Count || !listObjs.SequenceEqual(m_lstNodeDataCurSel))
                {
                    // Otherwise the event fires when the count or any selected object changes.
                    OnTrigger_EventSelectChanged(listObjs, null);
                }

                //3.缓存当前选中的对象
                m_lstNodeDataCurSel = listObjs;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Puts the entity's small icon on the first visible column of each data node. Leaf nodes
        /// are expanded as they are initialized.
        /// </summary>
        private void ultraGridTreeDoc_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;
                if (node.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode nodeGraph = node.Cells["绑定对象"].Value as BritezaGraphNode;
                    // The scan starts at column 0 of column set 0 and stops at the first visible
                    // column or when iCol reaches the cell count. Example: if columns 0 and 1 are
                    // hidden and column 2 is visible, the icon goes into cell 2.
                    int iCol = 0;
                    while (true)
                    {
                        if (ultraGridTreeDoc.ColumnSettings.ColumnSets[0].Columns[iCol].Visible)
                        {
                            node.Cells[iCol].Appearance.Image = new BritezaObjectRef(nodeGraph.entity).GetImage(emImageSize.emSmall);
                            break;
                        }

                        ++iCol;
                        if (iCol >= node.Cells.Count)
                        {
                            break;
                        }
                    }
                }
                // Only nodes that have no child nodes at this point are set expanded; nodes with
                // children keep their default state.
                if (node.Nodes.Count == 0)      //全部展开
                {
                    node.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Brings the selection in line with the clicked point before any menu is built, so the
        /// menu acts on the node under the pointer.
        /// </summary>
        private void ultraGridTreeDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //1.判断鼠标是否在树范围内
                BritezaUltraGridTree tree = sender as BritezaUltraGridTree;
                Rectangle rectTree = tree.DisplayRectangle;

                // The comparisons are strict, so a press exactly on an edge counts as outside.
                // Example: with a display rectangle of (0, 0, 600, 360), a press at X = 0 or Y =
                // 360 returns here.
                if (e.X <= rectTree.X
                    || e.X >= rectTree.X + rectTree.Width
                    || e.Y <= rectTree.Y
                    || e.Y >= rectTree.Y + rectTree.Height
                    )
                {
                    return;
                }


                //获取当前结点
                UltraTreeNode nodeCur = ultraGridTreeDoc.GetNodeFromPoint(e.Location);
                if (nodeCur != null)
                {
                    // Pressing a node that is already part of a multi-selection keeps the whole
                    // selection, so a right-click can act on all of the selected nodes. Pressing
                    // an unselected node makes it the only selection.
                    if (!ultraGridTreeDoc.SelectedNodes.Contains(nodeCur))
                    {
                        ultraGridTreeDoc.SelectedNodes.Clear();
                        nodeCur.Selected = true;
                    }
                }
                else
                {
                    ultraGridTreeDoc.SelectedNodes.Clear();
                }

                //3.如果是右击,弹出菜单
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    //先清空右键菜单
                    ultraGridTreeDoc.ContextMenuStrip = null;

                    //菜单名称
                    string strLabel = "";
                    // The label depends on the cached selection from the AfterSelect handler, not
                    // directly on the tree's SelectedNodes.
                    if (m_lstNodeDataCurSel.Count > 0)
                    {
                        strLabel = "文档树文档(选中)";
                    }
                    else
                    {
                        strLabel = "文档树文档(未选中)";
                    }

                    //固定参数
                    List<object> listParams = new List<object>();
                    listParams.Add(this);
                    listParams.Add(m_lstNodeDataCurSel);
                    //显示菜单
                    this.ContextMenuStrip = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", strLabel, listParams, false);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 设计器

        private System.ComponentModel.IContainer components = null;
        private BritezaUltraGridTree ultraGridTreeDoc;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives the tree the common sort comparer and wires its AfterSelect, InitializeDataNode
        /// and MouseDown handlers. The form's Load handler is wired here as well.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new BritezaUltraTreeSortCommon();
            this.ultraGridTreeDoc = new BritezaUltraGridTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridTreeDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGridTreeDoc
            // 
            this.ultraGridTreeDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridTreeDoc.Location = new System.Drawing.Point(0, 0);
            this.ultraGridTreeDoc.Margin = new System.Windows.Forms.Padding(2);
            this.ultraGridTreeDoc.Name = "ultraGridTreeDoc";
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraGridTreeDoc.Override = override1;
            this.ultraGridTreeDoc.Size = new System.Drawing.Size(600, 360);
            this.ultraGridTreeDoc.TabIndex = 0;
            this.ultraGridTreeDoc.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraGridTreeDoc_AfterSelect);
            this.ultraGridTreeDoc.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraGridTreeDoc_InitializeDataNode);
            this.ultraGridTreeDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridTreeDoc_MouseDown);
            // 
            // FormObjectUIDocTree_Folder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 360);
            this.Controls.Add(this.ultraGridTreeDoc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3);
            this.Name = "FormObjectUIDocTree_Folder";
            this.Text = "FormObjectUIDocTree_PdmFolder";
            this.Load += new System.EventHandler(this.FormObjectUIDocTree_PdmFolder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridTreeDoc)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
