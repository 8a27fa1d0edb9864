/*
 * Shows, in a configurable tree, the revisions of one document revision whose Lifestate is 2, with
 * context menus and a viewer for the listed rows. SetValue must supply the document node first.
 * RefreshOnlyData then fetches earlier and later revisions from the PDM web manager chosen by the
 * object's type, and RefreshOnlyUI clears the bound DataTable and refills the tree from that list.
 * A mouse-down selects the row under the pointer, and a single right click then builds a context
 * menu whose parameter graph runs from the parent to the clicked revision to its current
 * iteration. A double-click opens a separate window showing that revision's current iteration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.DataHandler;
using Briteza.Base.SecDevControl;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormObjectDocRevHistory : FormObjectUIBaseEx
    {
        /// <summary>
        /// Node under the pointer at the last mouse-down inside the tree's display area, or null.
        /// _GetContextMenuParam reads its bound object.
        /// </summary>
        UltraTreeNode m_treeNode;//右键菜单触发的树节点

        /// <summary>
        /// Document revision node given by SetValue. RefreshOnlyData reads and tags its entity, so
        /// SetValue has to run before any refresh.
        /// </summary>
        BritezaGraphNode m_jnodeDoc;
        IList<XmlConfigColumnItem> m_gridXmlCfg;//表格配置XML
        /// <summary>
        /// Filled by RefreshOnlyData and rendered by RefreshOnlyUI, ordered as earlier revisions,
        /// then the current one, then later ones.
        /// </summary>
        IList<BritezaGraphNode> m_lstRev;//版次历史

        //选中的对象，需要展示的右键菜单只支持单选
        protected IList<BritezaGraphNode> m_lstSelectedItem;
        public FormObjectDocRevHistory()
        {
            InitializeComponent();
            m_bUseWaiter = true;
        }
        private void FormObjectDocHistory_Load(object sender, EventArgs e)
        {
            try
            {
                // The column layout is loaded from the named configuration. Any exception during
                // this setup is shown in a message instead of stopping the load.
                this.ultraTree.Initialize("PDM_历史记录.xml", "", true);
                this.ultraTree.InitializeDataNode += new InitializeDataNodeEventHandler(ultraTree_InitializeDataNode);
                this.ultraTree.MouseDown += new MouseEventHandler(ultraTree_MouseDown);
                this.Controls.Add(ultraTree);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        protected override void RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            //获取表格的SchemaXml
            m_gridXmlCfg = ultraTree.GetConfigReport().GetListConfigReport();
            //重新加载数据
            m_jnodeDoc.entity.SetPropVal("*CURRENTREV", "1");
            // The *CURRENTREV property is set on the document entity just before the fetch. The
            // fetch throws for any type other than the four revision type names handled in
            // _GetPrevRev and _GetPostRev.
            m_lstRev = _GetDocRev(m_jnodeDoc.entity);
        }
        protected override void RefreshOnlyUI()
        {
            //在后台线程取数据的时候UI主线程可能在重绘UI，这就导致线程访问的数据被可能重绘UI主线程的改变,如果出现异常则刷新显示即可
            if (m_bRefreshDataError)
            {
                // After a failed data refresh, only the rows are cleared, so the tree shows
                // nothing rather than stale or partly read data.
                _InitUI();
                return;
            }
            try
            {
                DataTable dtSource=(ultraTree.DataSource as DataTable);
                if(dtSource==null)
                {
                    // FillData below is used only when the tree is bound to a DataTable; any other
                    // binding, or none, is reported as an error.
                    throw new ITMException( emErrorCodeLevel.emCommnon ,"树结构绑定数据异常，请联系开发人员！");
                }

                // Rows are cleared first so that each refresh starts from an empty table.
                dtSource.Rows.Clear();
                ultraTree.FillData(m_lstRev,false,true);
            }
            finally
            {
                // Runs in finally so the tree is expanded even when filling throws.
                ultraTree.ExpandAll();
            }
        }
        public override void SetValue(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            // Anything other than exactly one node is ignored, which leaves m_jnodeDoc and the
            // parent node unchanged.
            if (_lstJnode == null || _lstJnode.Count != 1)
            {
                return;
            }
            m_jnodeDoc = _lstJnode.First();
            this.m_jnodeParent = _jnodeParent;

            m_bBtnCancelVisible = false;
        }
        private void _InitUI()
        {
            DataTable dtSource = (ultraTree.DataSource as DataTable);
            // Only the rows are removed; the binding and columns stay in place for the next fill.
            dtSource.Rows.Clear();
        }

        
        /// <summary>
        /// Builds the list in order: earlier revisions, then the current one, then later revisions,
        /// keeping only entries whose Lifestate is 2. Example: earlier A (2) and B (1), current C
        /// (2), later D (2) gives [A, C, D]; if C had Lifestate 1 the result would be [A, D].
        /// </summary>
        private IList<BritezaGraphNode> _GetDocRev(BritezaObject _objCurRev)
        {
            List<BritezaGraphNode> lstRev = new List<BritezaGraphNode>();
            //添加之前发行的版次
            IList<BritezaGraphNode> lstPrevRev = _GetPrevRev(_objCurRev);
            // Both lists are fetched before either is filtered, so an unknown type throws in
            // _GetPrevRev before anything is added. A null or empty list simply adds nothing.
            IList<BritezaGraphNode> lstPostRev = _GetPostRev(_objCurRev);
            if (lstPrevRev != null && lstPrevRev.Count > 0)
            {
                // Each kept entry is wrapped in a new BritezaGraphNode built from the fetched
                // node. The current revision, by contrast, is wrapped directly around the passed
                // object.
                List<BritezaGraphNode> lstRes = lstPrevRev.Where(o => o.entity.GetLongPropVal("Lifestate") == 2).Select(o => new BritezaGraphNode(o)).ToList();
                lstRev.AddRange(lstRes);
            }
            //添加当前的版次
            if (_objCurRev.GetLongPropVal("Lifestate") == 2)
            {
                BritezaGraphNode jnodeObj = new BritezaGraphNode();
                jnodeObj.entity = _objCurRev;
                lstRev.Add(jnodeObj);
            }
            //添加之后发行的版次
            if (lstPostRev != null && lstPostRev.Count > 0)
            {
                List<BritezaGraphNode> lstRes = lstPostRev.Where(o => o.entity.GetLongPropVal("Lifestate") == 2).Select(o => new BritezaGraphNode(o)).ToList();
                lstRev.AddRange(lstRes);
            }

           return lstRev;
        }
        private void ultraTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //获取鼠标是否点击在有数据的区域内
                Rectangle rect = (sender as BritezaUltraGridTree).DisplayRectangle;
                // Points on or outside the edges of DisplayRectangle are ignored, because every
                // comparison is strict.
                if (e.X <= rect.X || e.Y <= rect.Y || e.X >= rect.X + rect.Width || e.Y >= rect.Y + rect.Height)
                {
                    return;
                }
                m_treeNode = (ultraTree).GetNodeFromPoint(e.Location);
                // The earlier selection is dropped, so only the node under the pointer ends up
                // selected, or nothing when the click hits empty space.
                ultraTree.SelectedNodes.Clear();
                string strKeyContext = "";
                if (m_treeNode != null)
                {
                    if (!ultraTree.SelectedNodes.Contains(m_treeNode))
                    {
                        ultraTree.SelectedNodes.Clear();
                        m_treeNode.Selected = true;
                    }
                }
                else
                {
                    ultraTree.SelectedNodes.Clear();
                }
                // Only a single right click builds a menu. The tree's own menu is removed so that
                // the form's menu set below is the one that appears.
                if ((e.Button == MouseButtons.Right) && (e.Clicks == 1))
                {
                    //处理菜单挂载机制
                    ultraTree.ContextMenuStrip = null;
                    BritezaGraph gtFuncCtxParam = _GetContextMenuParam();
                    // The menu key depends on m_lstSelectedItem, which ultraTree_AfterSelect
                    // rebuilds from the tree's selection.
                    if (m_lstSelectedItem != null && m_lstSelectedItem.Count > 0)
                    {
                        strKeyContext = "历史发行版本(选中)";
                    }
                    else
                    {
                        strKeyContext = "历史发行版本(未选中)";
                    }
                    // The menu is looked up in the PDM group under the selected or unselected key,
                    // with the parameter graph from _GetContextMenuParam.
                    this.ContextMenuStrip = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", strKeyContext, gtFuncCtxParam, this, false);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void ultraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //处理双击
            try
            {
                UltraTreeNode utreeNode = (ultraTree).GetNodeFromPoint(e.Location);
                // Only rows whose bound cell holds a BritezaGraphNode open a viewer; clicks on
                // empty space or on other rows do nothing.
                if (utreeNode != null && (utreeNode.Cells["绑定对象"].Value is BritezaGraphNode))
                {
                    BritezaObject objSel = (utreeNode.Cells["绑定对象"].Value as BritezaGraphNode).entity;

                    // The viewer shows the current iteration of the clicked revision, not the
                    // revision object itself.
                    BritezaGraphNode curItrNode = _GetCurrentItr(objSel);
                    Form formHistory = new Form { Text = string.Format("文档名：{0}；版次号：{1}", curItrNode.entity.GetPropVal("name"), curItrNode.entity.GetPropVal("itrno")), Size = new Size(600, 400), StartPosition = FormStartPosition.CenterScreen, ShowIcon = false };
                    Panel upanel = new Panel { Visible = true, Dock = DockStyle.Fill, BackColor = SystemColors.GradientActiveCaption };
                    formHistory.Controls.Add(upanel);
                    Form formView = new AutoViewHelper().GetFormAutoView(curItrNode.entity, "FormObjectDocRevHistory");
                    // The embedded view is kept in Tag so that formView_FormClosing can close it
                    // together with the host window.
                    formHistory.Tag = formView;
                    upanel.Controls.Clear();
                    upanel.Controls.Add(formView);
                    formHistory.FormClosing += new FormClosingEventHandler(formView_FormClosing);
                    // The window is shown modeless, so each double-click opens another one.
                    formHistory.Show();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void formView_FormClosing(object sender, FormClosingEventArgs e)
        {
            //关闭这个窗体及其包含的窗体
            try
            {
                if (sender is Form)
                {
                    // Closes the embedded view that the double-click handler stored in Tag. A host
                    // form without such a Tag is left alone.
                    Form winForm = (sender as Form).Tag as Form;
                    if (winForm != null)
                    {
                        winForm.Close(); ;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        //只做图标资料布局
        private void ultraTree_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;
                // A row bound to a BritezaObject gets that object's 16-pixel icon. A
                // BritezaGraphNode row whose parent row is bound to a BritezaObject gets the
                // parent's icon instead.
                if (node.Cells["绑定对象"].Value is BritezaObject)
                {
                    BritezaObject jobj = node.Cells["绑定对象"].Value as BritezaObject;
                    //设置图标取第一列(非系统列)
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        // The icon goes into the first visible column of the first column set. The
                        // cell index i is also used as the column index, and the loop stops after
                        // the first match.
                        if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            node.Cells[i].Appearance.Image = (new BritezaObjectRef(jobj)).GetImage(emImageSize.ObjectRef16);
                            break;
                        }
                    }
                }
                else if (node.Cells["绑定对象"].Value is BritezaGraphNode && node.Parent != null && (node.Parent.Cells["绑定对象"].Value is BritezaObject))
                {
                    BritezaObject jobjParent = node.Parent.Cells["绑定对象"].Value as BritezaObject;
                    //设置图标取第一列(非系统列)
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            node.Cells[i].Appearance.Image = (new BritezaObjectRef(jobjParent)).GetImage(emImageSize.ObjectRef16);
                            break;
                        }
                    }
                }
                // Nodes without child nodes are marked expanded.
                if (node.Nodes.Count == 0)
                {
                    node.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                //选中设置
                m_lstSelectedItem = new List<BritezaGraphNode>();
                // The list is rebuilt from scratch on every selection change. A row whose bound
                // value is not a BritezaGraphNode adds a null entry, because of the as cast.
                foreach (UltraTreeNode tnTemp in ultraTree.SelectedNodes)
                {
                    m_lstSelectedItem.Add(tnTemp.Cells["绑定对象"].Value as BritezaGraphNode);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// The parent node is always added as the root, so the returned graph is never null, even
        /// with nothing selected.
        /// </summary>
        private BritezaGraph _GetContextMenuParam()
        {
            BritezaGraph gtFunction = new BritezaGraph();
            BritezaGraphNode jParent = new BritezaGraphNode(m_jnodeParent);
            gtFunction.roots.Add(jParent);
            //根据配置的执行策略生成,生成一个和参数树相同的树，根据粒度大小处理就是每一个结点的孩子节点的组织结构。
            if (m_lstSelectedItem == null || m_lstSelectedItem.Count == 0)
            {
                return gtFunction;//此处返回的FunctionCtxParam不能为NULL
            }
            //回填选择数据作为参数
            BritezaGraphNode jnodeUltraTreeNode = m_treeNode.Cells["绑定对象"].Value as BritezaGraphNode;
            if (jnodeUltraTreeNode == null)
            {
                // Raised when the clicked row's bound value is not a BritezaGraphNode.
                throw new ITMException(emErrorCodeLevel.emCommnon,"数据绑定异常，请联系开发人员！");
            }
            // When something is selected, the node from the last mouse-down is used rather than
            // the entries of m_lstSelectedItem. The resulting shape is parent, then clicked
            // revision, then its current iteration.
            BritezaGraphNode node = _GetCurrentItr(jnodeUltraTreeNode.entity);
            BritezaGraphNode jnodeParam = new BritezaGraphNode(jnodeUltraTreeNode);
            jnodeParam.AddChildNode(node);
            jParent.AddChildNode(jnodeParam);
            return gtFunction;
        }

        /// <summary>
        /// Picks the web manager by revision type name, compared case-insensitively under the
        /// current culture. _GetPrevRev and _GetPostRev use the same four names, and any other type
        /// raises ITMException.
        /// </summary>
        private BritezaGraphNode _GetCurrentItr(BritezaObject _rev)
        {
            if (_rev.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DMgr.Document3DGetCurrentItr(_rev.id);
            }
            else if (_rev.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappMgr.DocumentCappGetCurrentItr(_rev.id);
            }
            else if (_rev.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentMgr.DocumentGetCurrentItr(_rev.id);
            }
            else if (_rev.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingMgr.DrawingGetCurrentItr(_rev.id);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.emCommnon, "文档类型[" + _rev.type + "]异常");
            }
        }
        private IList<BritezaGraphNode> _GetPrevRev(BritezaObject _rev)
        {
            if (_rev.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DMgr.Document3DGetPrevRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappMgr.DocumentCappGetPrevRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentMgr.DocumentGetPrevRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingMgr.DrawingGetPrevRev(_rev.id);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.emCommnon, "文档类型[" + _rev.type + "]异常");
            }
        }
        private IList<BritezaGraphNode> _GetPostRev(BritezaObject _rev)
        {
            if (_rev.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DMgr.Document3DGetPostRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappMgr.DocumentCappGetPostRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentMgr.DocumentGetPostRev(_rev.id);
            }
            else if (_rev.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingMgr.DrawingGetPostRev(_rev.id);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.emCommnon, "文档类型[" + _rev.type + "]异常");
            }
        }

        /// <summary>
        /// Orders graph nodes by the named property of their entities, using SortHelper.Compare on
        /// the two property values.
        /// </summary>
        private class BritezaUltraTreeSort : IComparer<BritezaGraphNode>
        {
            /// <summary>
            /// 按照哪列排序
            /// </summary>
            private string m_strKey;

            public BritezaUltraTreeSort(string _strKey)
            {
                m_strKey = _strKey;
            }
            public int Compare(BritezaGraphNode jnode1, BritezaGraphNode jnode2)
            {
                return SortHelper.Compare(jnode1.entity.GetPropVal(m_strKey),jnode2.entity.GetPropVal(m_strKey));
            }
        }
    }
}
