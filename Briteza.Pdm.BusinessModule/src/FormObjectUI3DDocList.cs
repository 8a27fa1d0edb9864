/*
 * Lists the 3D document revisions linked to a part (PlmPart) or folder (PdmFolder) in a grid, and
 * keeps that grid in step with the object graph shown elsewhere. Parameters in m_strParam are
 * parsed once into a category that picks the layout files, context-menu names and the count
 * property used for the tab caption. Refresh is split into a data step that queries the server and
 * rewrites each node's locker and reference properties, and a UI step that fills the grid and
 * applies any pending location. Row refreshes either reload from the server or redraw from the
 * node already in memory. Selection, double-click and removal are raised as base events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.FormsEx;
using System.Threading;
using System.Xml.Linq;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.DataHandler;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.BusinessModule
{
	/// <summary>
	/// 对象界面[通用对象-3D文档列表].
	/// </summary>
    public class FormObjectUI3DDocList : FormObjectUIBase
    {
		// 绑定到窗口作为数据源的对象
        private IList<BritezaGraphNode> m_lstNodeDoc = null;
        
        // 定位对象
        private BritezaObject m_objLocation = null;

        // 窗口打开并马上定位时，是否第一次刷新
        bool m_bFirstOpenByLocation = false;

        //窗体初始化传入参数
        BritezaObject m_objParam = null;

        //界面分类channel
        string m_strCategory = "";

        #region 类变量/构造/析构 ---------------------------------------------------

        /// <summary>
        /// 选项卡原始名称
        /// </summary>
        private string m_strTabOldName = "";

        /// <summary>
        /// 构造方法.
        /// </summary>
        public FormObjectUI3DDocList()
        {
            InitializeComponent();
        }

        #endregion 类变量/构造/析构------------------------------------------------------

        #region 父类对象属性设置/虚方法实现 ---------------------------------------------

        /// <summary>
        /// Data half of a refresh: only queries and rewrites m_lstNodeDoc and leaves the grid
        /// alone, so it has to run before Virtual_RefreshOnlyUI fills the grid.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            _InitData(); //等待界面，查询数据
        }

        /// <summary>
        /// UI half of a refresh: binds whatever _InitData left in m_lstNodeDoc.
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
		
		/// <summary>
		/// Redraws the selected rows only, passing false so no refresh-memory event is raised from
		/// here.
		/// </summary>
		protected override void Virtual_RefreshShow_Memory()
        {
            _RefreshAll_Memory(false);
        }

        /// <summary>
        /// Looks only at selected rows; a matching node in an unselected row is not reloaded.
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            System.Collections.Generic.IList<Infragistics.Win.UltraWinGrid.UltraGridRow> list = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in list)
            {
                // Rows are matched by key string, ignoring case, so several selected rows bound to
                // the same key are all reloaded.
                if ((row.Cells["绑定对象"].Value as BritezaGraphNode).GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    _RefreshRow_Reload(row, false);
                }
            }
        }

        /// <summary>
        /// Unlike the reload variant, this searches every visible row. The incoming properties are
        /// merged into the bound node instead of replacing it, so the grid row keeps its own node
        /// object.
        /// </summary>
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            System.Collections.Generic.IList<Infragistics.Win.UltraWinGrid.UltraGridRow> list = BritezaUltraGridHelper.GetAllVisibleRow(ultraGridDoc);

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in list)
            {
                //需要合并，防止从服务器查出来内存中已有的关系和对象属性
                BritezaGraphNode nodeTmp = (row.Cells["绑定对象"].Value as BritezaGraphNode);
                if (nodeTmp.GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    nodeTmp.entity.AppendProp(_nodeData.entity.properties, true);
                    nodeTmp.relation.AppendProp(_nodeData.relation.properties, true);

                    // False keeps this redraw from raising another refresh-memory event for the
                    // same node.
                    _RefreshRow_Memory(row, false);
                }
            }
        }

        /// <summary>
        /// A wait dialog is shown during the data step and it cannot be cancelled.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        /// <summary>
        /// Runs before the grid is loaded, so the count comes from a property on the owning object,
        /// not from the rows. For example, an old name "3D" with a stored count of 5 gives "3D[5]".
        /// </summary>
        protected override string Virtual_InitTabNameBeforeShow(string _strOldTabName)
        {
            m_strTabOldName = _strOldTabName;
            // Needed here because m_strCategory decides which count property _GetDocCount reads,
            // and the Load handler has not run yet.
            _InitParam();

            int iRowCount = _GetDocCount();
            return string.Format(_strOldTabName + "[" + iRowCount + "]");
        }

        /// <summary>
        /// Resolves a menu item name to an action on the context menu that matches the current
        /// selection state, and records the call in the audit log.
        /// </summary>
        protected override void Virtual_InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
        {
			string strMenuName = "";
			
			//区分右键时选择几行
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);
            if (lstRow.Count > 0)
            {
                // The menu name uses the same "selected/unselected plus optional category" scheme
                // as _SetContextMenu, so a programmatic call lands on the same menu definition the
                // user sees.
                strMenuName = @"对象界面_通用对象_3D文档列表_选中";
            }
            else
            {
                strMenuName = @"对象界面_通用对象_3D文档列表_未选中";     
            }
			
            if (m_strCategory.Length > 0)
            {
                strMenuName = strMenuName + "_" + m_strCategory;
            }
			//菜单事件执行需要传入的参数
            IList<object> lstEventParam = new List<object>();
            // Handlers receive this form first and the selected rows second; the order is the
            // contract with the menu actions.
            lstEventParam.Add(this);
            lstEventParam.Add(lstRow);

            // Without a qualified list, the plain item name is used against the computed menu.
            if (_lstMenuNameAndItemName == null || _lstMenuNameAndItemName.Count == 0)
            {
                if (string.IsNullOrEmpty(_strMenuItemName))
                {   //多个，多选，并且菜单项目名称为空，那么不进行任何操作
                    return;
                }

                //定义超级菜单项目调用管理对象
                BritezaContextMenuItemInvokeMgr superMenuItemInvoke = new BritezaContextMenuItemInvokeMgr(strMenuName, _strMenuItemName);
                //使用超级菜单项目管理对象调用项目事件
                superMenuItemInvoke.DoInvoke(lstEventParam);
                //菜单操作记日志
                AuditHelper.Audit(m_nodeData.entity, _strMenuItemName, "");
            }
            else
            {
                // Entries are expected as "menuName:itemName". Only entries for the current menu
                // are considered, and the first one with a non-empty item name is run before
                // returning. For example, with menu "M" and entries "X:a" and "M:b", only "b" is
                // invoked.
                string strPreFix = strMenuName + ":";
                foreach (string strMenuItemName in _lstMenuNameAndItemName)
                {
                    if (!strMenuItemName.StartsWith(strPreFix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }
                    string strMenuItem = strMenuItemName.Replace(strPreFix, "");
                    if (string.IsNullOrEmpty(strMenuItem))
                    {
                        continue;
                    }
                    //定义超级菜单项目调用管理对象
                    BritezaContextMenuItemInvokeMgr superMenuItemInvoke = new BritezaContextMenuItemInvokeMgr(strMenuName, strMenuItem);
                    //使用超级菜单项目管理对象调用项目事件
                    superMenuItemInvoke.DoInvoke(lstEventParam);
                    //菜单操作记日志
                    AuditHelper.Audit(m_nodeData.entity, strMenuItem, "");
                    return;
                }
            }
        }

        #endregion 父类对象属性设置/虚方法实现 ------------------------------------------

        #region FormObjectUIBase 父类定义的方法

        /// <summary>
        /// 定位方法
        /// </summary>
        /// <param name="_lstAssociationPathRoot2Leaf"></param>
        /// <returns></returns>
        public override bool Virtual_DoLocation(IList<BritezaGraphNode> _lstAssociationPathRoot2Leaf)
        {
            #region 验证

            // Only a one-node path pointing straight at a 3D document revision can be located in
            // this list.
            if (_lstAssociationPathRoot2Leaf.Count != 1)
                return false;

            BritezaObject objLocate = _lstAssociationPathRoot2Leaf[0].entity;
            if (!objLocate.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                return false;

            //如果数据没加载，获取数据
            if (m_lstNodeDoc == null)
                _InitData();

            // Reset first so that a failed location leaves no stale target or skip flag behind.
            m_objLocation = null;
            m_bFirstOpenByLocation = false;
            foreach (BritezaGraphNode node in m_lstNodeDoc)
            {
                // Matching is by key string, ignoring case. The stored target is the caller's
                // object, and it is later matched to a row by id.
                if (node.entity.GetKeyString().Equals(objLocate.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    m_objLocation = objLocate;
                    m_bFirstOpenByLocation = true;
                    //如果窗体已显示且在内存中，则定位
                    if (m_objLocation != null && this.Visible)
                    {
                        _LocationSelRow();
                    }

                    return true;
                }
            }

            return false;

            #endregion 验证
        }

        #endregion FormObjectUIBase 父类定义的方法

        #region 事件定义

        /// <summary>
        /// 窗体启动，初始化数据接口信息及列表名称
        /// </summary>
        private void FormObjectUI3DDocList_Load(object sender, EventArgs e)
        {
            try
            {
                // Parameters must be parsed before _InitControl, because the category chooses the
                // layout files.
                _InitParam();
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                // Any failure while parsing or setting up the grid closes the form after showing
                // the error.
                Close();
            }
        }

        /// <summary>
        /// 获取相应参数
        /// </summary>
        private void _InitParam()
        {
            if (m_objParam != null)
                return;

            m_objParam = new BritezaObject();

            // Format is "key=value" pairs separated by ';'. For example, "Category=Draw;X=1"
            // stores Category="Draw". Pairs that do not split into exactly two parts, such as "a"
            // or "a=b=c", are dropped.
            List<string> lstParam = m_strParam.Split(';').ToList();
            foreach (string strParam in lstParam)
            {
                List<string> lst = strParam.Split('=').ToList();
                if (lst.Count == 2)
                {
                    m_objParam.SetPropVal(lst[0], lst[1]);
                }
            }
            //界面分类
            m_strCategory = m_objParam.GetPropVal("Category");
        }

        /// <summary>
        /// 窗体列表初始化
        /// </summary>
        private void _InitControl()
        {
            // With category "Draw", the layout comes from the .xml and .xlsx files whose names end
            // in "_Draw".
            string strXmlFileName = "PDM_对象界面_通用对象_3D文档列表";
            string strExcelFileName = "PDM_对象界面_通用对象_3D文档列表";
            if (m_strCategory.Length > 0)
            {
                strXmlFileName += "_" + m_strCategory;
                strExcelFileName += "_" + m_strCategory;
            }
            strXmlFileName += ".xml";
            strExcelFileName += ".xlsx";

            ultraGridDoc.InitialGrid(strXmlFileName, strExcelFileName, "", true, true);
            
            // Load runs after InitializeComponent, so this Extended setting replaces the
            // designer's Single and allows multi-row selection.
            ultraGridDoc.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        private void _InitData()
        {
            //如果窗口打开后进行定位，那么部加载数据
            if (m_bFirstOpenByLocation)
            {
                // Consumes the one-shot flag: the list already loaded by Virtual_DoLocation is
                // kept, and the following call queries again.
                m_bFirstOpenByLocation = false;
                return;
            }
            m_lstNodeDoc = new List<BritezaGraphNode>();

            // Only parts and folders are queried; any other owner type leaves an empty list.
            if (m_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstNodeDoc = PdmWebDRPartMgr.PartGet3DDocument(m_nodeData.entity.id, 0L, m_strCategory);
            }
            else if (m_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstNodeDoc = PdmWebDRFolderMgr.FolderGetDocument3D(m_nodeData.entity.id, m_strCategory);
            }
            // The checkout rewrite returns a new list in the server's root order, holding the same
            // node objects.
            m_lstNodeDoc = _ReWriteCheckoutInfo(m_lstNodeDoc);
            // A null list is passed on without reference processing.
            if (m_lstNodeDoc != null)
            {
                m_lstNodeDoc = _ReWriteReferenceInfo(m_lstNodeDoc);
            }
        }

        /// <summary>
        /// 重写 签出信息
        /// </summary>
        /// <param name="_lstNode"></param>
        /// <returns></returns>
        private IList<BritezaGraphNode> _ReWriteCheckoutInfo(IList<BritezaGraphNode> _lstNode)
        {
            // Null and empty lists come back unchanged without a server call.
            if (_lstNode == null || _lstNode.Count == 0)
                return _lstNode;

            //查询签出人，考虑效率问题用该方式
            WebQueryMgr objWebServiceMgr = new WebQueryMgr(null);
            IList<string> strFieldList = new List<string> { "Pdm3DDocumentRevLocker" };
            IList<BritezaObject> lstObj = new List<BritezaObject>();
            // Nodes are keyed by entity id. If two nodes share an id, the later one wins.
            Dictionary<long, BritezaGraphNode> dicNode = new Dictionary<long, BritezaGraphNode>();
            foreach (BritezaGraphNode nodeTmp in _lstNode)
            {
                lstObj.Add(nodeTmp.entity);
                dicNode[nodeTmp.entity.id] = nodeTmp;
            }
            //查询对象关系图
            BritezaGraph objGraph = objWebServiceMgr.QueryObjectsGraph(null, lstObj, strFieldList, null, false);
            //检查结果
            if (objGraph.roots == null || objGraph.roots.Count != lstObj.Count)
            {
                throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
            }
            IList<BritezaGraphNode> lstNodeRet = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode objNode in objGraph.roots)
            {
                //检查数据对象，按顺序没必要再用字典，仅做为保险
                if (!dicNode.ContainsKey(objNode.entity.id))
                {
                    throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
                }
                // The caller's node is updated, not the returned graph node, so grid rows bound to
                // it see the new values.
                BritezaGraphNode nodeTmp = dicNode[objNode.entity.id];
                // Only the first SysPerson child is treated as the locker.
                BritezaGraphNode nodeTmpLocker = objNode.GetChildByType_FirstOne("SysPerson");
                if (nodeTmpLocker != null)
                {
                    foreach (KeyValuePair<string, string> keyvalue in nodeTmpLocker.relation.properties)
                    {
                        // Relation properties get the prefix "*LockerLink_" and person properties
                        // get "*LockerObj_". For example, a person property "name" becomes
                        // "*LockerObj_name".
                        nodeTmp.entity.SetPropVal("*LockerLink_" + keyvalue.Key, keyvalue.Value);
                    }

                    foreach (KeyValuePair<string, string> keyvalue in nodeTmpLocker.entity.properties)
                    {
                        nodeTmp.entity.SetPropVal("*LockerObj_" + keyvalue.Key, keyvalue.Value);
                    }
                }
                else
                {
                    //无签出人，删除相关属性信息
                    var fieldNameList = nodeTmp.entity.properties.Keys.ToList();
                    for (int j = fieldNameList.Count - 1; j >= 0; j--)
                    {
                        string strFieldName = fieldNameList[j];
                        if (strFieldName.StartsWith("*Locker", StringComparison.CurrentCultureIgnoreCase))
                        {
                            nodeTmp.entity.DelProp(strFieldName);
                        }
                    }
                }
                lstNodeRet.Add(nodeTmp);
            }
            return lstNodeRet;
        }

        /// <summary>
        /// 将引用文件的附加信息放到当前节点的属性
        /// </summary>
        /// <param name="_lstNode"></param>
        /// <returns></returns>
        private IList<BritezaGraphNode> _ReWriteReferenceInfo(IList<BritezaGraphNode> _lstNode)
        {
            //1、标识引用文件
            //由于是加载引用文件链接上的对象信息，所以当前节点resubsid是真实文件，下面节点的resul是显示引用文件
            bool bLoadDetailReferenceInfo = CommonFunction.ConvertToBool(SysSystemParameterHelper.GetAppStringParameter("PDM", "IsLoadDocReferenceDetailInfo"));
            foreach(BritezaGraphNode nodeTmp in _lstNode)
            {
                // Only nodes whose relation is flagged "reference" are marked; the others pass
                // through untouched.
                if (CommonFunction.ConvertToBool(nodeTmp.relation.GetPropVal("reference")))
                {                    
                    string strReferenceID = nodeTmp.relation.GetPropVal("reference_objid");
                    // The "*reference" and "*reference_OBJID" properties are set even when detail
                    // loading is off.
                    nodeTmp.entity.SetPropVal("*reference", "1");
                    nodeTmp.entity.SetPropVal("*reference_OBJID", strReferenceID);

                    if (bLoadDetailReferenceInfo)
                    {
                        //1、加载引用文件详细信息
                        try
                        {
                            long lDetailReferenceObjID = 0;
                            // An id that does not parse stays 0 and is skipped by the check below.
                            long.TryParse(strReferenceID, out lDetailReferenceObjID);
                            if (bLoadDetailReferenceInfo && lDetailReferenceObjID > 0)
                            {
                                BritezaObject objReferencetmp = null;
                                // A reference to the node itself reuses its entity instead of
                                // loading it again.
                                if (lDetailReferenceObjID == nodeTmp.entity.id)
                                {
                                   objReferencetmp = nodeTmp.entity;
                                }
                                else
                                {
                                    // The referenced object is loaded as the same type as the
                                    // current entity.
                                    objReferencetmp = new BritezaObject(lDetailReferenceObjID, nodeTmp.entity.type);
                                    WebPersistenceMgr webMgr = new WebPersistenceMgr(null);
                                    objReferencetmp = webMgr.Load<BritezaObject>(objReferencetmp);
                                }

                                foreach (KeyValuePair<string, string> keyvalue in objReferencetmp.properties)
                                {
                                    // Each referenced property is copied with the "*refInfo_"
                                    // prefix. For example, a property "code" becomes
                                    // "*refInfo_code".
                                    nodeTmp.entity.SetPropVal("*refInfo_" + keyvalue.Key, keyvalue.Value);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            // The same list instance is returned, with its nodes updated in place.
            return _lstNode;
        }

        //#### 列表操作函数
        private void _FillData()
        {
            //首先清空界面显示（否则此前的选择记录会一直保留）
            ultraGridDoc.Selected.Rows.Clear();
            // Selection is cleared before rebinding, so no rows stay selected from the previous
            // data.
            ultraGridDoc.Selected.Cells.Clear();

            ultraGridDoc.FillDataTable(m_lstNodeDoc, true);

            //判断是否定位
            _LocationSelRow();
        }

        //刷新界面 重新查数据库
        private void _RefreshAll_Reload()
        {
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in BritezaUltraGridHelper.GetAllVisibleRow(ultraGridDoc))
            {
                // Each current row is first announced as deleted, then the list is queried and
                // bound again.
                base.OnTrigger_EventObjectDeleted(row.Cells["绑定对象"].Value as BritezaGraphNode);
            }

            _InitData();
            _FillData();
        }

        private void _RefreshRow_Reload(IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            //多行
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in _lstRow)
            {
                // Each row raises its own refresh event unless the caller passes false.
                _RefreshRow_Reload(row, _bTrrigerEvent);
            }
        }

        private void _RefreshRow_Reload(Infragistics.Win.UltraWinGrid.UltraGridRow _row, bool _bTrrigerEvent)
        {
            WebPersistenceMgr objWebServiceMgr = new WebPersistenceMgr(null);
            //重新加载信息
            BritezaGraphNode node = _row.Cells["绑定对象"].Value as BritezaGraphNode;
            // Properties loaded from the server are merged into the existing entity, so the grid
            // keeps the same bound object.
            BritezaObject objTmp = objWebServiceMgr.Load<BritezaObject>(node.entity);
            node.entity.AppendProp(objTmp.properties, true);
            IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            lstNode.Add(node);
            //签出人需要重新查，因为要检查角色权限
            lstNode = _ReWriteCheckoutInfo(lstNode);
            //引用文件的附加信息放到当前节点的属性
            lstNode = _ReWriteReferenceInfo(lstNode);
            // lstNode[0] is the same node object, because the checkout rewrite returns the
            // caller's nodes.
            ultraGridDoc.UpdateRowFromObj(_row, lstNode[0]);

            if (_bTrrigerEvent)
            {
                base.OnTrigger_EventObjectRefreshMemory(node);
            }
        }

        //刷新界面 重新赋值（内存）
        private void _RefreshAll_Memory(bool _bTrrigerEvent = true)
        {
            // "All" here covers only the selected rows; with nothing selected, nothing is redrawn.
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);

            //多行
            _RefreshRow_Memory(lstRow, _bTrrigerEvent);
        }

        private void _RefreshRow_Memory(IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            //多行
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in _lstRow)
            {
                _RefreshRow_Memory(row, _bTrrigerEvent);
            }
        }

        private void _RefreshRow_Memory(Infragistics.Win.UltraWinGrid.UltraGridRow _row, bool _bTrrigerEvent)
        {
            // Redraws from the node already bound to the row, with no server call.
            ultraGridDoc.UpdateRowFromObj(_row, _row.Cells["绑定对象"].Value as BritezaGraphNode);

            if (_bTrrigerEvent)
            {
                base.OnTrigger_EventObjectRefreshMemory(_row.Cells["绑定对象"].Value as BritezaGraphNode);
            }
        }

        private void _SelectRow(Infragistics.Win.UltraWinGrid.UltraGridRow _row)
        {
            // Clears first, so passing null leaves no row selected.
            ultraGridDoc.Selected.Rows.Clear();
            if (_row != null)
            {
                _row.Selected = true;
            }
        }
        //### 定位选中的对象
        private void _LocationSelRow()
        {
            if (m_objLocation == null)
                return;
            ///过滤掉分组的行
            var GridRowList = BritezaUltraGridHelper.GetAllRow(ultraGridDoc);
            // If the row count differs from the node list, for example because grouping adds rows,
            // no selection is made and the target stays pending.
            if (GridRowList.Count != m_lstNodeDoc.Count)
                return;
            foreach (UltraGridRow row in GridRowList)
            {
                BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                // Matching is by id only, not by type.
                if (node.entity.id == m_objLocation.id)
                {
                    _SelectRow(row);
                    break;
                }
            }
            // Cleared after a selection attempt, so the location is applied once.
            m_objLocation = null;
        }

        /// <summary>
        /// 从属性中获取文档数量
        /// </summary>
        /// <returns></returns>
        private int _GetDocCount()
        {
            //命名规则：私有属性
            string strTabName = "*3DDoc_" + m_strCategory;
            // For example, category "Draw" reads "*3DDoc_Draw"; with no category the total
            // "*3DDocNumall" is used.
            if (string.IsNullOrEmpty(m_strCategory))
            {
                strTabName = "*3DDocNumall";
            }
            // The stored long is cast to int for the caption.
            return (int)m_nodeData.entity.GetLongPropVal(strTabName);
        }

        /// <summary>
        /// 更新选项卡名称
        /// </summary>
        private void _UpdateTabName()
        {
            // Unlike the initial caption, this uses the number of rows actually in the grid.
            int iRowCount = ultraGridDoc.Rows.Count;
            string strTabName = string.Format(m_strTabOldName + "[" + iRowCount + "]");
            // The caption is changed only when the form sits two levels inside a tab page;
            // otherwise nothing changes.
            UltraTabPageControl pageCtrl = this.Parent.Parent as UltraTabPageControl;
            if (pageCtrl != null)
            {
                pageCtrl.Tab.Text = strTabName;
            }
        }

        #region 列表单元格/行设置

        private void ultraGridDoc_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            try
            {
                IList<BritezaGraphNode> lstNodeSel = new List<BritezaGraphNode>();
                IList<Infragistics.Win.UltraWinGrid.UltraGridRow> lst = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);

                IList<object> lstEventParam = new List<object>();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in lst)
                {
                    lstNodeSel.Add(row.Cells["绑定对象"].Value as BritezaGraphNode);
                    lstEventParam.Add(row);
                }

                //判断事件发送条件，是针对单选时，判断选择了同一个节点
                if (lstNodeSel.Count == 1 && m_lstNodeDataCurSel.Count == 1)
                {
                    if (lstNodeSel[0] != m_lstNodeDataCurSel[0])
                    {
                        base.OnTrigger_EventSelectChanged(lstNodeSel, lstEventParam);
                    }
                }
                else if (lstNodeSel.Count != m_lstNodeDataCurSel.Count || !lstNodeSel.SequenceEqual(m_lstNodeDataCurSel))
                {
                    // Otherwise a change in count or in any selected node raises the event.
                    base.OnTrigger_EventSelectChanged(lstNodeSel, lstEventParam);
                }
                // The stored selection is what the next change is compared with.
                m_lstNodeDataCurSel = lstNodeSel;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion 列表单元格/行设置

        #endregion 事件定义

        #region GUI执行方法

        #region 列表基础操作函数

        /// <summary>
        /// 设置行显示格式
        /// </summary>
        private void _SetRowDisplayFormat(Infragistics.Win.UltraWinGrid.UltraGridRow _row)
        {
            // Rows bound to anything other than a graph node get no icon.
            if (_row.Cells["绑定对象"].Value is BritezaGraphNode)
            {
                BritezaGraphNode nodeRow = _row.Cells["绑定对象"].Value as BritezaGraphNode;

				//图片设置只在第一列进行,第一个不隐藏列设置图片
                int i=0;
                // The icon goes on the first visible cell, so it follows columns hidden by the
                // layout.
                do
                {
                    if (!_row.Cells[i].Hidden)
                    {
                        _row.Cells[i].Appearance.Image = new BritezaObjectRef(nodeRow.entity).GetImage(emImageSize.Small);
						break;
                    }
					i++;
                }
                while (i < _row.Cells.Count);
            }
        }

        private void ultraGridDoc_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                _SetRowDisplayFormat(e.Row);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //鼠标按下时 设置菜单
        private void ultraGridDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Forms without context menu support skip hit-testing entirely.
                if (!Virtual_SupportContextMenu())
                {
                    return;
                }
                ////判断鼠标是否按在该空间的范围内
                Rectangle curRect = (sender as BritezaUltraGrid).DisplayRectangle;
                // Strict comparisons exclude the edge pixels of the display rectangle.
                if (e.X > curRect.X && e.X < curRect.X + curRect.Width)
                {
                    if (e.Y > curRect.Y && e.Y < curRect.Y + curRect.Height)
                    {
                        // Only a single right click builds the menu; double clicks are handled
                        // separately.
                        if (e.Button == MouseButtons.Right && e.Clicks == 1)
                        {
                            _SetContextMenu(e.Location);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _SetContextMenu(Point _eLocation)
        {
            // The grid's own menu is cleared; the menu is then set on the form itself.
            ultraGridDoc.ContextMenuStrip = null;

            Infragistics.Win.UIElement elem = (ultraGridDoc.DisplayLayout.UIElement).ElementFromPoint(_eLocation);
            Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
            // A cell hit is turned into its row, and a row-selector hit gives the row directly;
            // any other element gives null.
            Infragistics.Win.UltraWinGrid.UltraGridCell cell = elem.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell;
            if (cell != null)
            {
                row = cell.Row;
            }
            else
            {
                row = elem.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridRow;
            }

            // Right-clicking outside the current selection selects just the row under the cursor,
            // or clears the selection when no row is there. Right-clicking inside a multi-row
            // selection keeps the whole selection.
            if (!BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc).Contains(row))
            {
                _SelectRow(row);
            }

            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);
            
			string strRightMenu = "";
			//区分右键时选择几行
            if (lstRow.Count > 0)
            {
                string strMenuName = @"对象界面_通用对象_3D文档列表_选中";
                if (m_strCategory.Length > 0)
                {
                    strMenuName = strMenuName + "_" + m_strCategory;
                }
                strRightMenu = strMenuName;
            }
            else
            {
                string strMenuName = @"对象界面_通用对象_3D文档列表_未选中";
                if (m_strCategory.Length > 0)
                {
                    strMenuName = strMenuName + "_" + m_strCategory;
                }
                strRightMenu = strMenuName;
            }
			
			//菜单事件执行需要传入的参数
			IList<object> lstEventParam = new List<object>();
			lstEventParam.Add(this);
			lstEventParam.Add(lstRow);
			// Handlers receive this form and the selected rows, in the same order as
			// Virtual_InvokeContextMenuItem uses.
			this.ContextMenuStrip = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", strRightMenu, lstEventParam, false);
        }

        private void ultraGridDoc_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                ////鼠标事件都绑定到该列表控件，所以先判断是否鼠标单击到列表控件内部
                Rectangle curRect = (sender as BritezaUltraGrid).DisplayRectangle;
                if (e.X > curRect.X && e.X < curRect.X + curRect.Width)
                {
                    if (e.Y > curRect.Y && e.Y < curRect.Y + curRect.Height)
                    {
                        Infragistics.Win.UIElement uel = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                        //获取目标UltraGridRow对象 ，取cell没影响
                        Infragistics.Win.UltraWinGrid.UltraGridRow row = null;
                        Infragistics.Win.UltraWinGrid.UltraGridCell cell = uel.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridCell;
                        if (cell != null)
                        {
                            row = cell.Row;
                        }
                        else
                        {
                            row = uel.SelectableItem as Infragistics.Win.UltraWinGrid.UltraGridRow;
                        }
                        // Clicks on headers or empty space find no row and are ignored.
                        if (row != null && row.Cells["绑定对象"].Value != null)
                        {
                            BritezaGraphNode nodeTag = row.Cells["绑定对象"].Value as BritezaGraphNode;
                            //事件触发
                            base.OnTrigger_EventNodeDoubleClick(nodeTag);

                            //如需要右键菜单，双击执行右键菜单中的默认选项
                            if (!Virtual_SupportContextMenu())
                            {
                                return;
                            }
                            //设置右键菜单
                            _SetContextMenu(e.Location);

                            BritezaContextMenuStrip menu = this.ContextMenuStrip as BritezaContextMenuStrip;
                            if (menu != null && menu.DoubleItem != null)
                            {
                                // Runs the menu's designated double-click item, if the loaded menu
                                // defines one.
                                menu.DoubleItem.DoClickAction();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion 列表基础操作函数

        #region 调用服务端方法

        /// <summary>
        /// 刷新列表指定的行(查询数据库)
        /// </summary>
        /// <param name="_lstRow"></param>
        public void RefreshRow_Reload(IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow)
        {
            //行不存在，刷新界面
            if (_lstRow == null || _lstRow.Count == 0)
            {
                _RefreshAll_Reload();

                _UpdateTabName();
                return;
            }

            //指定行
            _RefreshRow_Reload(_lstRow);
        }

        #endregion 调用服务端方法

        #region 加载从服务器取回的数据(内存)

        /// <summary>
        /// 刷新列表指定的行(内存)
        /// </summary>
        /// <param name="_lstRow"></param>
        public void RefreshRow_Memory(IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow)
        {
            //行不存在，刷新界面
            if (_lstRow == null || _lstRow.Count == 0)
            {
                // With no rows given, only the selected rows are redrawn, with events raised.
                _RefreshAll_Memory();
                return;
            }

            //指定行
            _RefreshRow_Memory(_lstRow);
        }

        #endregion 加载从服务器取回的数据(内存)

        #region 刷新界面(内存)

        /// <summary>
        /// 从列表移除指定的行
        /// </summary>
        /// <param name="_lstRow"></param>
        public void RefreshRemove(IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow)
        {
            // A null or empty list does nothing, not even a caption update.
            if (_lstRow == null || _lstRow.Count == 0)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in _lstRow)
            {
                // False suppresses the grid's delete prompt.
                row.Delete(false);
            }

            ultraGridDoc.Selected.Rows.Clear();
            _UpdateTabName();
            //触发关系图上选择改变，方便在关系图上显示选择效果
            base.OnTrigger_EventSelectChanged(null, null);
        }

        #endregion 刷新界面(内存)

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the grid is a child control and the
            // base class handles it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始内部组件
        /// </summary>
        private void InitializeComponent()
        {
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			this.ultraGridDoc = new Briteza.Base.SecDevControl.BritezaUltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.ultraGridDoc)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGridDoc
			// 
			this.ultraGridDoc.AllowDrop = true;
			appearance1.BackColor = System.Drawing.Color.White;
			appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			this.ultraGridDoc.DisplayLayout.Appearance = appearance1;
			this.ultraGridDoc.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
			this.ultraGridDoc.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
			this.ultraGridDoc.DisplayLayout.GroupByBox.Hidden = true;
			this.ultraGridDoc.DisplayLayout.InterBandSpacing = 10;
			this.ultraGridDoc.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.ultraGridDoc.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGridDoc.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
			this.ultraGridDoc.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
			this.ultraGridDoc.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.ultraGridDoc.DisplayLayout.Override.CardAreaAppearance = appearance2;
			this.ultraGridDoc.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
			appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
			appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance3.ForeColor = System.Drawing.Color.White;
			appearance3.TextHAlignAsString = "Left";
			appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
			this.ultraGridDoc.DisplayLayout.Override.HeaderAppearance = appearance3;
			this.ultraGridDoc.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
			this.ultraGridDoc.DisplayLayout.Override.RowAppearance = appearance4;
			appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
			appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.ultraGridDoc.DisplayLayout.Override.RowSelectorAppearance = appearance6;
			this.ultraGridDoc.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
			this.ultraGridDoc.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.ultraGridDoc.DisplayLayout.Override.RowSelectorStyle = Infragistics.Win.HeaderStyle.Standard;
			this.ultraGridDoc.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
			this.ultraGridDoc.DisplayLayout.Override.RowSpacingBefore = 2;
			appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
			appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
			appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance7.ForeColor = System.Drawing.Color.Black;
			this.ultraGridDoc.DisplayLayout.Override.SelectedRowAppearance = appearance7;
			this.ultraGridDoc.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.ultraGridDoc.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
			this.ultraGridDoc.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
			this.ultraGridDoc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGridDoc.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.ultraGridDoc.Location = new System.Drawing.Point(0, 0);
			this.ultraGridDoc.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
			this.ultraGridDoc.Name = "ultraGridDoc";
			this.ultraGridDoc.Size = new System.Drawing.Size(600, 360);
			this.ultraGridDoc.TabIndex = 24;
			this.ultraGridDoc.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGridDoc_InitializeRow);
			this.ultraGridDoc.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGridDoc_AfterSelectChange);
			this.ultraGridDoc.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraGridDoc_MouseDoubleClick);
			this.ultraGridDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridDoc_MouseDown);
			// 
			// FormObjectUI3DDocList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(600, 360);
			this.Controls.Add(this.ultraGridDoc);
			this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
			this.Name = "FormObjectUI3DDocList";
			this.Text = "FormObjectUI3DDocList";
			this.Load += new System.EventHandler(this.FormObjectUI3DDocList_Load);
			((System.ComponentModel.ISupportInitialize)(this.ultraGridDoc)).EndInit();
			this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer container; it stays null unless components are added to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The single grid that fills the form; every row holds its graph node in the "绑定对象"
        /// column.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraGrid ultraGridDoc;

        #endregion Dispose
        #endregion GUI执行方法
    }
}
