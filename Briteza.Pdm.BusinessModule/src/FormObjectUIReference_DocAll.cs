/*
 * Shows where a document-like object is used. Each path that leads from a root object down to that
 * object becomes one row in the upper grid. The path list comes from a web service chosen by the
 * object's type. Each path is turned into a readable path string, a key string, a reference flag
 * with its date, and the root's type and id. Selecting a single row whose root is a part fills the
 * lower grid with that part's own reference paths; these are fetched once per part id and then
 * cached. The data refresh step only builds fields and the UI step only binds them. Right-clicking
 * either grid loads a configured context menu that receives this form and the selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Briteza.Base.Object;
using Briteza.Base.CommonUI;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;

using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Integration.Office;

namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUIReference_DocAll : FormObjectUIBase
    {
        #region 私有成员变量

        /// <summary>
        /// One inner list per reference path. The code treats element 0 as the root and reads the
        /// Reference flag from the relation of the second-to-last node. Each path therefore needs
        /// at least two nodes. The data step replaces this list.
        /// </summary>
        private IList<IList<BritezaGraphNode>> m_lstAllReferencePathParent2Doc;
        /// <summary>
        /// One synthetic row per path in the list above, in the same order. The upper grid is bound
        /// to it.
        /// </summary>
        private IList<BritezaGraphNode> m_lstDataShow;

        /// <summary>
        /// Part id to the part-location rows built for it. This avoids a second service call when
        /// the same part root is selected again. It is emptied on every data refresh.
        /// </summary>
        private Dictionary<long, IList<BritezaGraphNode>> m_dicPartReferenceInfo;
        /// <summary>
        /// Upper-grid row whose part locations are shown now. Selection events for that same row
        /// are ignored.
        /// </summary>
        private UltraGridRow m_rowDocRefCurSel;

        #endregion

        #region 重写基类方法
        /// <summary>
        /// Data step: queries the service and builds the display rows, without touching any grid.
        /// The wait helper and cancel token are not used here.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            _InitData();
        }

        /// <summary>
        /// UI step: binds the rows built by the data step. It also empties the lower grid, because
        /// the cached selection was reset.
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }

        /// <summary>
        /// The memory and reload refresh hooks do nothing in this form; only the two steps above
        /// change what it shows.
        /// </summary>
        protected override void Virtual_RefreshShow_Memory()
        {
            ;
        }

        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            ;
        }

        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            ;
        }

        /// <summary>
        /// A waiter is shown during refresh, and the user cannot cancel it.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        #endregion

        #region Construction

        public FormObjectUIReference_DocAll()
        {
            InitializeComponent();
        }

        #endregion

        #region 界面事件代码

        /// <summary>
        /// In the designer the grid layouts from configuration are not loaded. Load errors are
        /// shown in a message box instead of being raised.
        /// </summary>
        private void FormObjectUIReference_DocAll_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            try
            {
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 界面上功能代码

        private void _InitControl()
        {
            // Integer division puts the splitter at two thirds of the current height; for example,
            // 358 * 2 / 3 = 238 pixels for the upper grid.
            splitContainer.SplitterDistance = splitContainer.Height * 2 / 3;
            ultraGrid.InitialGrid("PDM_对象界面_全文档_借用件查看.xml", "", "", true, true);
            ultraGridPartLocation.InitialGrid("PDM_对象界面_全文档_借用件查看_零件定位.xml", "", "", true, true);
        }

        private void _InitData()
        {
            // The type is matched case-insensitively under the current culture. If it matches none
            // of the four types, the path list keeps its previous value.
            if (m_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstAllReferencePathParent2Doc = PdmWebDRDocumentMgr.DocumentGetReferenceInfo(m_nodeData.entity.id);
            }
            else if (m_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstAllReferencePathParent2Doc = PdmWebDRDrawingMgr.DrawingGetReferenceInfo(m_nodeData.entity.id);
            }
            else if (m_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstAllReferencePathParent2Doc = PdmWebDRDocumentCappMgr.DocumentCappGetReferenceInfo(m_nodeData.entity.id);
            }
            else if (m_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstAllReferencePathParent2Doc = PdmWebDRDocument3DMgr.Document3DGetReferenceInfo(m_nodeData.entity.id);
            }

            // The rows are rebuilt before the cache and selection are reset. Part rows or a
            // remembered row from an earlier load are then never reused with the new rows.
            _GeneralShowData();
            m_dicPartReferenceInfo = new Dictionary<long, IList<BritezaGraphNode>>();
            m_rowDocRefCurSel = null;
        }

        private void _FillData()
        {
            ultraGrid.FillDataTable(m_lstDataShow, true);
            // The lower grid starts empty until a single upper row is selected.
            ultraGridPartLocation.FillDataTable(new List<BritezaGraphNode>(), true);
        }

        /// <summary>
        /// Each new row is an entity with id 0 and a pseudo type, and it only carries string
        /// properties for the grid. For a path product P, part Q, document D, "path" becomes
        /// "【产品】P-&gt;【零件】Q-&gt;【文档】D" (with each node's label) and "PathKeyString" becomes the
        /// three key strings joined by "^".
        /// </summary>
        private void _GeneralShowData()
        {
            m_lstDataShow = new List<BritezaGraphNode>();

            foreach (IList<BritezaGraphNode> lst in m_lstAllReferencePathParent2Doc)
            {
                BritezaGraphNode nodeData = new BritezaGraphNode();
                m_lstDataShow.Add(nodeData);

                nodeData.entity = new BritezaObject(0, "*PdmDocAllReference");

                string strPathShow = "";
                string strPathKeyString = "";
                int n = 0;
                foreach (BritezaGraphNode nn in lst)
                {
                    n++;

                    // Any node type other than product, part or folder gets the document tag.
                    if (nn.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strPathShow += "【" + "产品" + "】";
                    }
                    else if (nn.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strPathShow += "【" + "零件" + "】";
                    }
                    else if (nn.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strPathShow += "【" + "文件夹" + "】";
                    }
                    else
                    {
                        strPathShow += "【" + "文档" + "】";
                    }

                    BritezaObjectRef refObj = new BritezaObjectRef(nn.entity);
                    strPathShow += refObj.GetLabel();

                    strPathKeyString += nn.entity.GetKeyString();
                    // n counts from 1, so it equals lst.Count only at the last node. Both
                    // separators are left off after the last node.
                    if (n != lst.Count)
                    {
                        strPathShow += "->";
                        strPathKeyString += "^";
                    }
                }

                nodeData.entity.SetPropVal("path", strPathShow);
                nodeData.entity.SetPropVal("PathKeyString", strPathKeyString);

                // lst.Count - 2 is the node before the last one. A path with a single node would
                // fail here. The flag is turned into "YES" or "NO", and the date is copied as
                // stored.
                nodeData.entity.SetPropVal("Reference", lst[lst.Count - 2].relation.GetBoolPropVal("Reference") ? "YES" : "NO");
                nodeData.entity.SetPropVal("ReferenceDate", lst[lst.Count - 2].relation.GetPropVal("LCREATIONDATE"));

                // The root's type and id are saved as strings so the selection handler can rebuild
                // the root object from the row alone.
                nodeData.entity.SetPropVal("Root_ClassType", lst[0].entity.type);
                nodeData.entity.SetPropVal("Root_ObjID", lst[0].entity.id.ToString());
            }
        }

        #endregion

        #region 零件定位


        /// <summary>
        /// Builds the lower-grid rows for one part. The first node of each path is left out of the
        /// visible path, so the path starts at lst[1]. For [X, product A, part B] the path is
        /// "【产品】A-&gt;【零件】B" and the key string is A's key, "^", then B's key. The separator test
        /// still compares n with the full count, so no separator trails the last node.
        /// </summary>
        private IList<BritezaGraphNode> _GeneralPartRefInfo(long _lPartID)
        {
            IList<IList<BritezaGraphNode>> lstAllReferencePathParent2Part = PdmWebDRPartMgr.PartGetReferenceInfo(_lPartID);

            List<BritezaGraphNode> lstDataShow = new List<BritezaGraphNode>();

            foreach (IList<BritezaGraphNode> lst in lstAllReferencePathParent2Part)
            {
                BritezaGraphNode nodeData = new BritezaGraphNode();
                lstDataShow.Add(nodeData);

                nodeData.entity = new BritezaObject(0, "*PdmPartReference");

                string strPathShow = "";
                string strPathKeyString = "";
                int n = 0;
                foreach (BritezaGraphNode nn in lst)
                {
                    n++;
                    if (n == 1)
                    {
                        continue;
                    }

                    // Only products get their own tag; every other node in a part path is tagged
                    // as a part.
                    if (nn.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                    {
                        strPathShow += "【" + "产品" + "】";
                    }
                    else
                    {
                        strPathShow += "【" + "零件" + "】";
                    }

                    BritezaObjectRef refObj = new BritezaObjectRef(nn.entity);
                    strPathShow += refObj.GetLabel();

                    strPathKeyString += nn.entity.GetKeyString();
                    if (n != lst.Count)
                    {
                        strPathShow += "->";
                        strPathKeyString += "^";
                    }
                }

                nodeData.entity.SetPropVal("path", strPathShow);
                nodeData.entity.SetPropVal("PathKeyString", strPathKeyString);

                // The id of the skipped first node is kept in "*currentSN". Its properties are
                // copied under the "SysSnapshot__" prefix.
                nodeData.entity.SetPropVal("*currentSN", lst[0].entity.id.ToString());

                foreach (KeyValuePair<string, string> kvp in lst[0].entity.properties)
                {
                    nodeData.entity.SetPropVal("SysSnapshot__" + kvp.Key, kvp.Value);
                }

                // The relation of the second-to-last node and the entity at index 1 are copied
                // with prefixes, so their properties do not clash in one row. This also means each
                // path needs at least two nodes.
                foreach (KeyValuePair<string, string> kvp in lst[lst.Count - 2].relation.properties)
                {
                    nodeData.entity.SetPropVal("Link__" + kvp.Key, kvp.Value);
                }

                foreach (KeyValuePair<string, string> kvp in lst[1].entity.properties)
                {
                    nodeData.entity.SetPropVal("PlmProduct__" + kvp.Key, kvp.Value);
                }

                // Every row carries the id and type of the object this form shows, next to the
                // part path.
                nodeData.entity.SetLongPropVal("DocAll_OBJID", m_nodeData.entity.id);
                nodeData.entity.SetPropVal("DocAll_ClassType", m_nodeData.entity.type);
            }

            return lstDataShow;

        }

        #endregion

        #region 右键菜单

        /// <summary>
        /// The context menu is cleared first, so a left click or a click outside the grid area
        /// leaves no menu from before. The bounds tests use strict comparisons, so clicks on the
        /// edge pixels are ignored too.
        /// </summary>
        private void ultraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ContextMenuStrip = null;
                Rectangle rect0 = (sender as BritezaUltraGrid).DisplayRectangle;
                if (e.X <= rect0.X || e.X >= (rect0.X + rect0.Width))
                {
                    return;
                }
                if (e.Y <= rect0.Y || e.Y >= (rect0.Y + rect0.Height))
                {
                    return;
                }

                // 获取选中的节点

                if (e.Clicks == 1 && e.Button == MouseButtons.Right)
                {
                    // A hit test finds the row under the pointer. A cell resolves to its row.
                    Infragistics.Win.UIElement ue = ultraGrid.DisplayLayout.UIElement.ElementFromPoint(e.Location);

                    UltraGridCell cCell = ue.SelectableItem as UltraGridCell;
                    UltraGridRow cRow = ue.SelectableItem as UltraGridRow;

                    if (cCell != null)
                    {
                        cRow = cCell.Row;
                    }

                    IList<UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGrid);
                    // Clicking an empty area clears the selection. Clicking an unselected row
                    // replaces the selection with that row. Clicking a row that is already
                    // selected keeps a multi-row selection as it is.
                    if (cRow == null)
                    {
                        ultraGrid.Selected.Rows.Clear();

                    }
                    else if (!lstRow.Contains(cRow))
                    {
                        ultraGrid.Selected.Rows.Clear();

                        ultraGrid.Selected.Rows.Add(cRow);

                    }
                    // The selection is read again after the changes above, so the menu ID and the
                    // menu variables match what is now highlighted.
                    lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGrid);
                    string strMenuID = "";
                    if (lstRow.Count > 0)
                    {
                        strMenuID = "对象界面_全文档_借用件查看_选中";
                    }
                    else
                    {
                        strMenuID = "对象界面_全文档_借用件查看_未选中";
                    }

                    IList<object> lstMenuVariable = new List<object>();
                    // Menu variables are passed in order: this form first, then the selected rows.
                    lstMenuVariable.Add(this);
                    lstMenuVariable.Add(lstRow);
                    BritezaContextMenuStrip ctxMenu = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", strMenuID, lstMenuVariable, false);
                    this.ContextMenuStrip = ctxMenu;

                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 上下卡片切换

        /// <summary>
        /// Acts only when exactly one row is selected. A repeated event for the row already shown
        /// returns early without re-querying.
        /// </summary>
        private void ultraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                IList<UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGrid);
                if (lstRow.Count != 1)
                {
                    return;
                }

                if (m_rowDocRefCurSel == lstRow[0])
                {
                    return;
                }

                // The row's bound object is the synthetic node built by the data step. Its root
                // properties rebuild the root entity.
                BritezaGraphNode nodeData = lstRow[0].Cells["绑定对象"].Value as BritezaGraphNode;


                IList<BritezaGraphNode> lst1 = new List<BritezaGraphNode>();
                BritezaObject root = new BritezaObject(nodeData.entity.GetLongPropVal("Root_ObjID"), nodeData.entity.GetPropVal("Root_ClassType"));
                // Only part roots have part locations. For any other root an empty list is bound,
                // which clears the lower grid.
                if (root.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (m_dicPartReferenceInfo.ContainsKey(root.id))
                    {
                        lst1 = m_dicPartReferenceInfo[root.id];
                    }
                    else
                    {
                        lst1 = _GeneralPartRefInfo(root.id);
                        // The first selection of a part calls the service and stores the rows.
                        // Later selections of any row with the same part root reuse them.
                        m_dicPartReferenceInfo.Add(root.id, lst1);
                    }
                }

                ultraGridPartLocation.FillDataTable(lst1, true);

                // The row is remembered only after the grid is filled. If loading fails, the same
                // row is retried the next time it is selected.
                m_rowDocRefCurSel = lstRow[0];
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 右键菜单

        /// <summary>
        /// Works like the upper grid's handler, but on the lower grid and with the part-location
        /// menu IDs.
        /// </summary>
        private void ultraGridPartLocation_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ContextMenuStrip = null;
                Rectangle rect0 = (sender as BritezaUltraGrid).DisplayRectangle;
                if (e.X <= rect0.X || e.X >= (rect0.X + rect0.Width))
                {
                    return;
                }
                if (e.Y <= rect0.Y || e.Y >= (rect0.Y + rect0.Height))
                {
                    return;
                }

                // 获取选中的节点

                if (e.Clicks == 1 && e.Button == MouseButtons.Right)
                {
                    Infragistics.Win.UIElement ue = ultraGridPartLocation.DisplayLayout.UIElement.ElementFromPoint(e.Location);

                    UltraGridCell cCell = ue.SelectableItem as UltraGridCell;
                    UltraGridRow cRow = ue.SelectableItem as UltraGridRow;

                    if (cCell != null)
                    {
                        cRow = cCell.Row;
                    }

                    IList<UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridPartLocation);
                    if (cRow == null)
                    {
                        ultraGridPartLocation.Selected.Rows.Clear();

                    }
                    else if (!lstRow.Contains(cRow))
                    {
                        ultraGridPartLocation.Selected.Rows.Clear();

                        ultraGridPartLocation.Selected.Rows.Add(cRow);

                    }
                    lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridPartLocation);
                    string strMenuID = "";
                    if (lstRow.Count > 0)
                    {
                        strMenuID = "对象界面_全文档_借用件查看_零件定位_选中";
                    }
                    else
                    {
                        strMenuID = "对象界面_全文档_借用件查看_零件定位_未选中";
                    }

                    IList<object> lstMenuVariable = new List<object>();
                    lstMenuVariable.Add(this);
                    lstMenuVariable.Add(lstRow);
                    BritezaContextMenuStrip ctxMenu = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", strMenuID, lstMenuVariable, false);
                    this.ContextMenuStrip = ctxMenu;

                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 其它代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion //其它代码

        private IContainer components;
        /// <summary>
        /// Upper panel: one row per reference path of the shown object.
        /// </summary>
        private BritezaUltraGrid ultraGrid;
        private SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox groupBox;
        /// <summary>
        /// Sits in the group box of the lower panel and shows part-location rows for the selected
        /// path's root part.
        /// </summary>
        private BritezaUltraGrid ultraGridPartLocation;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            this.ultraGrid = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.ultraGridPartLocation = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPartLocation)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid.DisplayLayout.Appearance = appearance1;
            this.ultraGrid.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.AlwaysShowAllColumns;
            this.ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGrid.DisplayLayout.InterBandSpacing = 10;
            this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop25;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance5.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance5;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
            this.ultraGrid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            this.ultraGrid.DisplayLayout.Override.RowSelectorWidth = 40;
            this.ultraGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
            this.ultraGrid.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance13.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid.DisplayLayout.Override.SelectedRowAppearance = appearance13;
            this.ultraGrid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ultraGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextCell;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(501, 202);
            this.ultraGrid.TabIndex = 91;
            this.ultraGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGrid_AfterSelectChange);
            this.ultraGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGrid_MouseDown);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.ultraGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBox);
            this.splitContainer.Size = new System.Drawing.Size(501, 358);
            this.splitContainer.SplitterDistance = 202;
            this.splitContainer.TabIndex = 92;
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.ultraGridPartLocation);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(501, 152);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "图纸所属零件定位";
            // 
            // ultraGridPartLocation
            // 
            appearance14.BackColor = System.Drawing.Color.White;
            appearance14.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGridPartLocation.DisplayLayout.Appearance = appearance14;
            this.ultraGridPartLocation.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.AlwaysShowAllColumns;
            this.ultraGridPartLocation.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGridPartLocation.DisplayLayout.InterBandSpacing = 10;
            this.ultraGridPartLocation.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGridPartLocation.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridPartLocation.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGridPartLocation.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridPartLocation.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance15.BackColor = System.Drawing.Color.Transparent;
            this.ultraGridPartLocation.DisplayLayout.Override.CardAreaAppearance = appearance15;
            this.ultraGridPartLocation.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance16.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop25;
            appearance16.ForeColor = System.Drawing.Color.White;
            appearance16.TextHAlignAsString = "Left";
            appearance16.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            this.ultraGridPartLocation.DisplayLayout.Override.HeaderAppearance = appearance16;
            this.ultraGridPartLocation.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance17.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.ultraGridPartLocation.DisplayLayout.Override.RowAppearance = appearance17;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance18.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSelectorAppearance = appearance18;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSelectorWidth = 40;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Free;
            this.ultraGridPartLocation.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance19.ForeColor = System.Drawing.Color.Black;
            this.ultraGridPartLocation.DisplayLayout.Override.SelectedRowAppearance = appearance19;
            this.ultraGridPartLocation.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ultraGridPartLocation.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextCell;
            this.ultraGridPartLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridPartLocation.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraGridPartLocation.Location = new System.Drawing.Point(3, 17);
            this.ultraGridPartLocation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ultraGridPartLocation.Name = "ultraGridPartLocation";
            this.ultraGridPartLocation.Size = new System.Drawing.Size(495, 132);
            this.ultraGridPartLocation.TabIndex = 92;
            this.ultraGridPartLocation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridPartLocation_MouseDown);
            // 
            // FormObjectUIReference_DocAll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 358);
            this.Controls.Add(this.splitContainer);
            this.Name = "FormObjectUIReference_DocAll";
            this.Text = "FormObjectUIReference_DocAll";
            this.Load += new System.EventHandler(this.FormObjectUIReference_DocAll_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPartLocation)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
