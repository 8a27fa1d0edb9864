/*
 * Shows the process-document revisions linked to the current part or folder node in a grid, and
 * keeps those rows in step with server data and with changes made in other views. Loading runs in
 * a fixed order: _InitParam parses the semicolon-separated key=value parameter string once,
 * _InitData queries the documents and adds checkout-locker and reference properties to each node,
 * and _FillData binds the list to the grid and applies any pending location target. The Category
 * parameter adds a suffix to the layout file, export file, context-menu names and the count
 * property read for the tab caption. Reload refreshes fetch rows again from the server, while
 * memory refreshes only redraw rows from their nodes; both can raise events so other views follow.
 * Virtual_DoLocation may load the list before the form is shown and sets a flag so that the next
 * _InitData skips one reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.ObjectRef;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using System.Threading;
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUICappDocList : FormObjectUIBase
    {
        /// <summary>
        /// Document nodes for the current object, rebuilt by _InitData; null until the first load,
        /// and _LocationSelRow compares its count with the grid's row count.
        /// </summary>
        private IList<BritezaGraphNode> m_lstNodeDoc;
        /// <summary>
        /// Set by Virtual_DoLocation and read and cleared by _LocationSelRow, so a target is
        /// applied at most once.
        /// </summary>
        private BritezaObject m_objLocation; // 需要定位到的工艺文档对象

        /// <summary>
        /// While true, the next _InitData returns without querying, keeping the list that
        /// Virtual_DoLocation already loaded.
        /// </summary>
        private bool m_bFirstOpenByLocation; // 判断是否是链接到新界面。

        /// <summary>
        /// Parsed parameter object; null means the parameter string has not been parsed yet, which
        /// lets _InitParam run only once.
        /// </summary>
        private BritezaObject m_objParam = null;
        /// <summary>
        /// Category from the parameters; empty means no suffix is added to layout, export, menu and
        /// count names.
        /// </summary>
        private string m_strCategory = "";

        /// <summary>
        /// Only builds the designer controls; parameters are parsed later, in Load or in the
        /// tab-name hook.
        /// </summary>
        public FormObjectUICappDocList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Parses parameters before setting up the grid, because _InitControl uses m_strCategory to
        /// choose the layout file; any failure is shown to the user and the form is closed.
        /// </summary>
        private void FormObjectUICappDocList_Load(object sender, EventArgs e)
        {
            try
            {
                _InitParam();

                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                this.Close();
                return;
            }
        }
        /// <summary>
        /// Tab caption without a count, saved before show so _UpdateTabName can add a fresh "[n]"
        /// instead of appending to an old one.
        /// </summary>
        private string m_strTabOldName = "";
        /// <summary>
        /// Data phase of a refresh: only rebuilds m_lstNodeDoc; binding to the grid happens
        /// separately in Virtual_RefreshOnlyUI.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            _InitData();
        }

        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        /// <summary>
        /// Redraws the selected rows from their nodes, passing false so no refresh event is raised
        /// back to other views.
        /// </summary>
        protected override void Virtual_RefreshShow_Memory()
        {
            _RefreshAll_Memory(false);
        }

        /// <summary>
        /// For each selected row whose bound node has the same key as _nodeData (case-insensitive),
        /// reloads that row from the server; false keeps the change from being announced again.
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            // .比较对象的keyValue ：存在PdmPartRev文档被修改指定文档的状态 （例如 文档A 对象的GUID 与 原工艺文档对象 GUID相同，刷新文档状态）
            UltraGrid _ugEdit = ultraGridDoc;
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstSelRow = BritezaUltraGridHelper.GetSelectedRows(_ugEdit);
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _rowEditSel in _lstSelRow)
            {
                if ((_rowEditSel.Cells["绑定对象"].Value as BritezaGraphNode).GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    _RefreshRow_Reload(_rowEditSel, false);
                }
            }
        }

        /// <summary>
        /// Walks all visible rows, merges the entity and relation properties of _nodeData into each
        /// matching row's node, then redraws the row without raising an event, so the update does
        /// not echo back to its sender.
        /// </summary>
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            // .比较对象的keyValue ：存在PdmPartRev文档被修改指定文档的状态 （例如 文档A 对象的GUID 与 原工艺文档对象 GUID相同，刷新文档状态）
            UltraGrid _ugEdit = ultraGridDoc;
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstSelRow = BritezaUltraGridHelper.GetAllVisibleRow(_ugEdit);
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _rowEditSel in _lstSelRow)
            {
                if ((_rowEditSel.Cells["绑定对象"].Value as BritezaGraphNode).GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaGraphNode _nodeRowEdit = _rowEditSel.Cells["绑定对象"].Value as BritezaGraphNode;
                    _nodeRowEdit.entity.AppendProp(_nodeData.entity.properties, true);
                    _nodeRowEdit.relation.AppendProp(_nodeData.relation.properties, true);

                    _RefreshRow_Memory(_rowEditSel, false);

                }
            }
        }

        /// <summary>
        /// A waiter is shown during refresh and cannot be cancelled.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        /// <summary>
        /// Runs before the form shows, so it parses parameters itself to know the category. The
        /// count comes from a property of the current node, not from a query: old name "Docs" with
        /// a count of 3 gives "Docs[3]".
        /// </summary>
        protected override string Virtual_InitTabNameBeforeShow(string _strOldTabName)
        {
            m_strTabOldName = _strOldTabName;

            _InitParam();

            int _iDocCnt = _GetDocCount();

            return string.Format("{0}[{1}]", _strOldTabName, _iDocCnt);
        }

        /// <summary>
        /// Builds the menu name from the selection state plus the category suffix, then runs either
        /// _strMenuItemName directly or, when a list is given, the first entry of the form
        /// "menuName:itemName" that matches this menu. Each call is audited against the current
        /// node's entity.
        /// </summary>
        protected override void Virtual_InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
        {
            IList<UltraGridRow> _lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);

            string _strMenuName = "";
            if (_lstRow.Count > 0)
            {
                _strMenuName = "对象界面_通用对象_工艺列表_选中";
            }
            else
            {
                _strMenuName = "对象界面_通用对象_工艺列表_未选中";
            }

            if (m_strCategory.Length > 0)
            {
                _strMenuName = _strMenuName + "_" + m_strCategory;
            }

            // Handlers receive this form and the selected rows, in this order.
            IList<Object> _lstArgs = new List<Object>();
            _lstArgs.Add(this);
            _lstArgs.Add(_lstRow);
            if (_lstMenuNameAndItemName == null || _lstMenuNameAndItemName.Count == 0)
            {
                // With no item name and no list there is nothing to run.
                if (string.IsNullOrEmpty(_strMenuItemName))
                {
                    return;
                }
                BritezaContextMenuItemInvokeMgr _menuInvoker = new BritezaContextMenuItemInvokeMgr(_strMenuName, _strMenuItemName);
                _menuInvoker.DoInvoke(_lstArgs);
                AuditHelper.Audit(this.m_nodeData.entity, _strMenuItemName);
            }
            else
            {
                //如果在指定菜单中下找存在指定菜单时就执行，通过Virtual_InvokeContextMenuItem方法调用菜单功能方法
                string _strPreMatch = _strMenuName + ":";
                // Example: menu "对象界面_通用对象_工艺列表_选中" with entry "对象界面_通用对象_工艺列表_选中:Open" runs item
                // "Open"; entries for other menus are ignored.
                foreach (string _strTemp in _lstMenuNameAndItemName)
                {
                    if (_strTemp.StartsWith(_strPreMatch, StringComparison.CurrentCultureIgnoreCase))
                    {
                        string _strDoMenuName = _strTemp.Replace(_strPreMatch, "");
                        if (!string.IsNullOrEmpty(_strDoMenuName))
                        {
                            BritezaContextMenuItemInvokeMgr _menuInvoker = new BritezaContextMenuItemInvokeMgr(_strMenuName, _strDoMenuName);
                            _menuInvoker.DoInvoke(_lstArgs);
                            AuditHelper.Audit(this.m_nodeData.entity, _strDoMenuName);
                            // Only the first matching entry with a non-empty item name is run.
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Accepts only a one-node path whose leaf is a PdmCappDocumentRev. Returns true only when
        /// that document is in this list, matched by key string, case-insensitive.
        /// </summary>
        public override bool Virtual_DoLocation(IList<BritezaGraphNode> _lstAssociationPathRoot2Leaf)
        {
            if (_lstAssociationPathRoot2Leaf.Count != 1)
            {
                return false;
            }

            // .如果当前节点类型合法时，进行定位或者定位，并返回true
            BritezaObject _objLeafEntity = _lstAssociationPathRoot2Leaf[0].entity;
            if (!_objLeafEntity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            // Loading here fills the list before the form is shown; the flag set below then makes
            // the next _InitData skip its query.
            if (m_lstNodeDoc == null)
            {
                _InitData();
            }

            // Reset first so a failed lookup leaves no stale target or skip flag behind.
            this.m_objLocation = null;
            m_bFirstOpenByLocation = false;

            foreach (BritezaGraphNode _nodeDoc in m_lstNodeDoc)
            {
                if (_nodeDoc.entity.GetKeyString().Equals(_objLeafEntity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    this.m_objLocation = _objLeafEntity;
                    m_bFirstOpenByLocation = true;

                    // When the form is not yet visible, selection waits until _FillData calls
                    // _LocationSelRow after binding.
                    if (this.m_objLocation != null && this.Visible)
                    {
                        _LocationSelRow();
                    }

                    return true;
                }
            }

            return false;
        }
        // .私用方法
        //->
        private void _InitParam()
        {
            if (m_objParam != null)
            {
                return;
            }

            m_objParam = new BritezaObject();

            List<string> _lstParams = m_strParam.Split(';').ToList();
            foreach (string _strItemParam in _lstParams)
            {
                List<string> _lstKeyVal = _strItemParam.Split('=').ToList();
                if (_lstKeyVal.Count == 2)
                {
                    m_objParam.SetPropVal(_lstKeyVal[0], _lstKeyVal[1]);
                }
            }

            m_strCategory = m_objParam.GetPropVal("Category");
        }
        // .私用方法
        //->
        private void _InitControl()
        {
            // .1 布局设置
            string _strXmlPath = "PDM_对象界面_通用对象_工艺列表";
            string _strExportName = "PDM_对象界面_通用对象_工艺列表";

            if (m_strCategory.Length > 0)
            {
                _strXmlPath = _strXmlPath + "_" + m_strCategory;
                _strExportName = _strExportName + "_" + m_strCategory;
            }

            _strXmlPath += ".xml";
            _strExportName += ".xlsx";
            ultraGridDoc.InitialGrid(_strXmlPath, _strExportName);

            // Replaces the designer's single-row selection with extended selection; set after
            // InitialGrid has been called.
            this.ultraGridDoc.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
        }
        // .初始化数据IList<BritezaObject>
        private void _InitData()
        {
            // A location open loads data once; this skip consumes that flag.
            if (m_bFirstOpenByLocation)
            {
                m_bFirstOpenByLocation = false; // 定位到新界面，只装载一次
                return;

            }
            // 1 新建列表
            m_lstNodeDoc = new List<BritezaGraphNode>();
            WebQueryMgr _fun = new WebQueryMgr(null);

            // 如果是物料节点
            if (this.m_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstNodeDoc = PdmWebDRPartMgr.PartGetCappDocument(this.m_nodeData.entity.id, 0, m_strCategory);
            }
            // 如果是文件夹节点
            else if (this.m_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstNodeDoc = PdmWebDRFolderMgr.FolderGetDocumentCapp(this.m_nodeData.entity.id, m_strCategory);
            }
            // _ReWriteCheckoutInfo returns its input unchanged when it is null or empty, hence the
            // null check before the reference step.
            m_lstNodeDoc = _ReWriteCheckoutInfo(m_lstNodeDoc);
            if (m_lstNodeDoc != null)
            {
                m_lstNodeDoc = _ReWriteReferenceInfo(m_lstNodeDoc);
            }
        }

        /// <summary>
        /// Makes one graph query for all documents, following only the PdmCappDocumentRevLocker
        /// relation, and matches each root back to its node by entity id. The first SysPerson
        /// child's relation and entity properties are copied under "*LockerLink_" and
        /// "*LockerObj_". With no person, all "*Locker" keys are removed so an earlier lock does
        /// not linger. The result follows the order of the roots and holds the same node objects.
        /// </summary>
        private IList<BritezaGraphNode> _ReWriteCheckoutInfo(IList<BritezaGraphNode> _lstNode)
        {
            if (_lstNode == null || _lstNode.Count == 0)
            {
                return _lstNode;
            }

            WebQueryMgr _fun = new WebQueryMgr(null);
            IList<string> _lstFilterRel = new List<string> { "PdmCappDocumentRevLocker" };

            IList<BritezaObject> _lstQueryObj = new List<BritezaObject>();
            // Nodes indexed by entity id; a later node with the same id replaces an earlier one.
            Dictionary<long, BritezaGraphNode> _dcNode = new Dictionary<long, BritezaGraphNode>();
            foreach (BritezaGraphNode _itemNode in _lstNode)
            {
                _lstQueryObj.Add(_itemNode.entity);
                _dcNode[_itemNode.entity.id] = _itemNode;
            }

            // .获取到的对象信息包含 被取出标志 ，通过被取出对象的关系获取取出人对象信息
            BritezaGraph _gRET = _fun.QueryObjectsGraph(null, _lstQueryObj, _lstFilterRel, null, false); // 获取多级

            // A missing roots list or a root count different from the number of queried objects
            // stops the load with a user-defined error.
            if (_gRET.roots == null || _gRET.roots.Count != _lstQueryObj.Count)
            {
                throw new ITMException(emErrorCodeLevel.UserDefine, "获取数据异常，请联系开发人员！");
            }

            IList<BritezaGraphNode> _lstNodeFull = new List<BritezaGraphNode>();
            // .修改_lstNode，在原来的基础上增加*Locker开头的属性
            foreach (BritezaGraphNode _itemRootNode in _gRET.roots)
            {
                if (_dcNode.ContainsKey(_itemRootNode.entity.id))
                {
                    BritezaGraphNode _nodeInfo = _dcNode[_itemRootNode.entity.id];

                    // .判断是否存在人员信息
                    BritezaGraphNode _nodePerson = _itemRootNode.GetChildByType_FirstOne("SysPerson");
                    if (_nodePerson != null)
                    {
                        foreach (KeyValuePair<string, string> _itemRelProp in _nodePerson.relation.properties)
                        {
                            _nodeInfo.entity.SetPropVal("*LockerLink_" + _itemRelProp.Key, _itemRelProp.Value);
                        }
                        foreach (KeyValuePair<string, string> _itemEntProp in _nodePerson.entity.properties)
                        {
                            _nodeInfo.entity.SetPropVal("*LockerObj_" + _itemEntProp.Key, _itemEntProp.Value);
                        }
                    }
                    else
                    {
                        // .如果不存在取出人信息就清理以*LockerObj，*LockerLink开头的属性
                        List<string> _lstKey = _nodeInfo.entity.properties.Keys.ToList();
                        for (int j = _lstKey.Count - 1; j >= 0; j--)
                        {
                            string _strKey = _lstKey[j];
                            if (_strKey.StartsWith("*Locker", StringComparison.CurrentCultureIgnoreCase))
                            {
                                _nodeInfo.entity.DelProp(_strKey);
                            }
                        }
                    }

                    _lstNodeFull.Add(_nodeInfo);
                }
                else
                {
                    // A root whose id was not queried is treated the same as a count mismatch.
                    throw new ITMException(emErrorCodeLevel.UserDefine, "获取数据异常，请联系开发人员！");
                }
            }

            return _lstNodeFull;
        }

        /// <summary>
        /// Reads the system parameter PDM/IsLoadDocReferenceDetailInfo once per call. Each node
        /// whose relation has "reference" set true is marked with "*reference" and
        /// "*reference_OBJID"; when the parameter is on, the referenced object's properties are
        /// also copied under "*refInfo_".
        /// </summary>
        private IList<BritezaGraphNode> _ReWriteReferenceInfo(IList<BritezaGraphNode> _lstNode)
        {

            bool _bLoadDocInfoByReference = CommonFunction.ConvertToBool(SysSystemParameterHelper.GetAppStringParameter("PDM", "IsLoadDocReferenceDetailInfo"));

            foreach (BritezaGraphNode _nodeBase in _lstNode)
            {
                if (CommonFunction.ConvertToBool(_nodeBase.relation.GetPropVal("reference")))
                {
                    // .如果当前节点如果是引用节点
                    string _strRefObjid = _nodeBase.relation.GetPropVal("reference_objid");
                    _nodeBase.entity.SetPropVal("*reference", "1"); // .标记为引用
                    _nodeBase.entity.SetPropVal("*reference_OBJID", _strRefObjid);  // .标记引用引用的对象的OBJID，即标识实际对象数据的存储位置
                    if (_bLoadDocInfoByReference)
                    {
                        // .补充引用原始对象的信息（提供取出状态判断）
                        try
                        {
                            long _iRefId = 0;
                            // A failed parse leaves 0, so an empty or non-numeric reference id
                            // skips loading.
                            long.TryParse(_strRefObjid, out _iRefId);
                            if (_bLoadDocInfoByReference && _iRefId > 0)
                            {
                                BritezaObject _objRefOriginalObj = null;
                                // A reference to itself reuses the node's own entity instead of
                                // loading it from the server.
                                if (_iRefId == _nodeBase.entity.id)
                                {
                                    _objRefOriginalObj = _nodeBase.entity;
                                }
                                else
                                {
                                    _objRefOriginalObj = new BritezaObject(_iRefId, _nodeBase.entity.type);
                                    WebPersistenceMgr _fun = new WebPersistenceMgr(null);
                                    _objRefOriginalObj = _fun.Load<BritezaObject>(_objRefOriginalObj);
                                }

                                foreach (KeyValuePair<string, string> _itemProp in _objRefOriginalObj.properties)
                                {
                                    _nodeBase.entity.SetPropVal("*refInfo_" + _itemProp.Key, _itemProp.Value);
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            return _lstNode;
        }
        // .显示数据IList<BritezaObject>_lstObject
        private void _FillData()
        {
            ultraGridDoc.Selected.Rows.Clear();
            ultraGridDoc.Selected.Cells.Clear();

            ultraGridDoc.FillDataTable(m_lstNodeDoc, true);

            _LocationSelRow();
        }

        /// <summary>
        /// Raises a deleted event for each visible row's node so other views drop them, then
        /// reloads and rebinds the whole list.
        /// </summary>
        private void _RefreshAll_Reload()
        {
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstVisibal = BritezaUltraGridHelper.GetAllVisibleRow(this.ultraGridDoc);
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _rowItem in _lstVisibal)
            {
                this.OnTrigger_EventObjectDeleted(_rowItem.Cells["绑定对象"].Value as BritezaGraphNode);
            }

            _InitData();
            _FillData();
        }


        private void _RefreshRow_Reload(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            foreach (UltraGridRow _itemRow in _lstRow)
            {
                _RefreshRow_Reload(_itemRow, _bTrrigerEvent);
            }
        }

        /// <summary>
        /// Loads the row's entity from the server and merges its properties into the existing node,
        /// so anything holding that node sees the update. Checkout and reference steps then run on
        /// a one-node list and the row is redrawn from the result.
        /// </summary>
        private void _RefreshRow_Reload(UltraGridRow _row, bool _bTrrigerEvent)
        {
            // 到服务器获取数据
            WebPersistenceMgr _fun = new WebPersistenceMgr(null);

            BritezaGraphNode _node = _row.Cells["绑定对象"].Value as BritezaGraphNode;
            BritezaObject _obj = _fun.Load<BritezaObject>(_node.entity); // 步骤1：刷新通用对象
            _node.entity.AppendProp(_obj.properties, true);

            IList<BritezaGraphNode> _lstRow = new List<BritezaGraphNode> { _node };
            // The returned list holds the same node object, so _lstRow[0] is still _node.
            _lstRow = _ReWriteCheckoutInfo(_lstRow);
            _lstRow = _ReWriteReferenceInfo(_lstRow);

            ultraGridDoc.UpdateRowFromObj(_row, _lstRow[0]);

            if (_bTrrigerEvent)
            {
                OnTrigger_EventObjectRefreshMemory(_node);// 刷新内存节点
            }
        }

        /// <summary>
        /// Acts on the selected rows only; Virtual_RefreshShow_Memory passes false to suppress
        /// events.
        /// </summary>
        private void _RefreshAll_Memory(bool _bTrrigerEvent = true)
        {
            IList<UltraGridRow> _lstRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);
            _RefreshRow_Memory(_lstRow, _bTrrigerEvent);
        }

        private void _RefreshRow_Memory(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            foreach (UltraGridRow _itemRow in _lstRow)
            {
                _RefreshRow_Memory(_itemRow, _bTrrigerEvent);
            }
        }

        /// <summary>
        /// Redraws from the node already held by the row, with no server call.
        /// </summary>
        private void _RefreshRow_Memory(UltraGridRow _row, bool _bTrrigerEvent)
        {
            ultraGridDoc.UpdateRowFromObj(_row, _row.Cells["绑定对象"].Value as BritezaGraphNode);
            if (_bTrrigerEvent)
            {
                OnTrigger_EventObjectRefreshMemory(_row.Cells["绑定对象"].Value as BritezaGraphNode);// 刷新内存节点
            }
        }

        /// <summary>
        /// A null row leaves the selection empty.
        /// </summary>
        private void _SelectRow(UltraGridRow _row)
        {
            ultraGridDoc.Selected.Rows.Clear();
            if (_row != null)
            {
                _row.Selected = true;
            }
        }

        /// <summary>
        /// Selects the row whose entity id equals the pending target's id. If the grid row count
        /// differs from m_lstNodeDoc, the grid is not yet bound to the current list, so the target
        /// is kept for a later call; after a full scan it is cleared whether or not a row matched.
        /// </summary>
        private void _LocationSelRow()
        {
            if (m_objLocation == null) return;

            // 1 获取所有的行
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lstRow = BritezaUltraGridHelper.GetAllRow(this.ultraGridDoc);
            if (_lstRow.Count != m_lstNodeDoc.Count)
            {
                return;
            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _rowEdit in _lstRow)
            {
                if ((_rowEdit.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == m_objLocation.id)
                {
                    _SelectRow(_rowEdit);
                    break;
                }
            }

            this.m_objLocation = null;
        }

        /// <summary>
        /// Count property name: category "A" reads "*CappDoc_A", and an empty category reads
        /// "*CappDocNumall".
        /// </summary>
        private int _GetDocCount()
        {
            string _strDocNameTmp = "*CappDoc_" + m_strCategory;
            if (string.IsNullOrEmpty(m_strCategory))
            {
                _strDocNameTmp = "*CappDocNumall";
            }
            return (int)m_nodeData.entity.GetLongPropVal(_strDocNameTmp);
        }

        /// <summary>
        /// Uses the grid's actual row count, so the caption follows removals and reloads; nothing
        /// changes if the grandparent control is not a tab page.
        /// </summary>
        private void _UpdateTabName()
        {
            int _iDocCount = ultraGridDoc.Rows.Count;
            string _strNewName = string.Format("{0}[{1}]", m_strTabOldName, _iDocCount);

            UltraTabPageControl _parTabPage = this.Parent.Parent as UltraTabPageControl;
            if (_parTabPage != null)
            {
                _parTabPage.Tab.Text = _strNewName;
            }
        }
        #region 用户界面事件

        private void ultraGridDoc_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                // .通知通选件装载被选中对象
                IList<BritezaGraphNode> _lstSelNode = new List<BritezaGraphNode>();
                // Rows and nodes are collected in the same order, so _lstParam[i] is the row of
                // _lstSelNode[i].
                IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _lsSelRow = BritezaUltraGridHelper.GetSelectedRows(this.ultraGridDoc);
                IList<Object> _lstParam = new List<Object>();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _itemSelRow in _lsSelRow)
                {
                    _lstSelNode.Add(_itemSelRow.Cells["绑定对象"].Value as BritezaGraphNode);
                    _lstParam.Add(_itemSelRow);
                }

                // Nodes are compared by reference. Two single selections of the same node raise
                // nothing. Otherwise the event fires when the count or any selected node changes.
                if (_lstSelNode.Count == 1 && this.m_lstNodeDataCurSel.Count == 1)
                {
                    // .当修改的前后都是单选时，1.对象没变时，不触发; 2.对象改变时，触发
                    if (_lstSelNode[0] != this.m_lstNodeDataCurSel[0])
                    {
                        OnTrigger_EventSelectChanged(_lstSelNode, _lstParam);
                    }
                }
                else if (_lstSelNode.Count != this.m_lstNodeDataCurSel.Count || !_lstSelNode.SequenceEqual(this.m_lstNodeDataCurSel)) // .当修改的前后至少是1个多项选中，且前后数量或对象不一样时
                {
                    OnTrigger_EventSelectChanged(_lstSelNode, _lstParam);
                }
                // The new selection becomes the baseline for the next comparison, even when no
                // event was raised.
                this.m_lstNodeDataCurSel = _lstSelNode;
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
                return;
            }
        }
        /// <summary>
        /// Puts a 16x16 icon for the row's entity into the first cell that is not hidden; rows with
        /// no bound node are left as they are.
        /// </summary>
        private void ultraGridDoc_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            try
            {
                // .显示图片
                UltraGridRow _ugRow = e.Row;
                BritezaGraphNode _nodeRow = _ugRow.Cells["绑定对象"].Value as BritezaGraphNode;
                if (_nodeRow == null)
                {
                    return;
                }

                for (int _iCell = 0; _iCell < _ugRow.Cells.Count; _iCell++)
                {
                    if (!_ugRow.Cells[_iCell].Hidden)
                    {
                        // .图片
                        _ugRow.Cells[_iCell].Appearance.Image = new BritezaObjectRef(_nodeRow.entity).GetImage(emImageSize.ImageSize16x16);
                        break;
                    }
                }
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
                return;
            }
        }

        /// <summary>
        /// Presses on or outside the edges of the display rectangle are ignored, because the
        /// comparisons use &lt;= and &gt;=; only a single right click builds the menu.
        /// </summary>
        private void ultraGridDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // c.判断控制范围，表格未选中行，则合法性判断super
                Rectangle dispRectangle = (sender as BritezaUltraGrid).DisplayRectangle;
                if (e.X <= dispRectangle.X || e.X >= dispRectangle.X + dispRectangle.Width ||
                   e.Y <= dispRectangle.Y || e.Y >= dispRectangle.Y + dispRectangle.Height)
                {
                    return;
                }

                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    _SetContextMenu(e.Location);
                }
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
                return;
            }
        }

        /// <summary>
        /// Hit-tests the point to find a row, either through a cell or directly. If that row is not
        /// already selected, it becomes the only selection, so right-clicking outside the selection
        /// retargets the menu. The menu is attached to the form's ContextMenuStrip, while the
        /// grid's own menu is cleared.
        /// </summary>
        private void _SetContextMenu(Point _eLocation)
        {
            ultraGridDoc.ContextMenuStrip = null;
            UIElement elementClicked = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(_eLocation);
            UltraGridRow row = null;
            UltraGridCell cell = elementClicked.SelectableItem as UltraGridCell;
            if (cell != null)
            {
                row = cell.Row;
            }
            else
            {
                row = elementClicked.SelectableItem as UltraGridRow;
            }

            // .2.根据功能模块名称获取右键菜单
            if (!BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc).Contains(row))
            {
                // A null row clears the selection, which leads to the "未选中" menu below.
                _SelectRow(row);
            }
            // .处理当前对象的选中行

            IList<UltraGridRow> _lstSelRow = BritezaUltraGridHelper.GetSelectedRows(ultraGridDoc);
            // 菜单命名规则：对象界面+数据界面类型+功能界面类型+选中对象形态
            string _strMenuName = "";
            if (_lstSelRow.Count > 0)
            {
                string _strMenuUi = "对象界面_通用对象_工艺列表_选中";
                if (m_strCategory.Length > 0)
                {
                    _strMenuUi = _strMenuUi + "_" + m_strCategory;
                }
                _strMenuName = _strMenuUi;
            }
            else
            {
                string _strMenuUi = "对象界面_通用对象_工艺列表_未选中";
                if (m_strCategory.Length > 0)
                {
                    _strMenuUi = _strMenuUi + "_" + m_strCategory;
                }
                _strMenuName = _strMenuUi;
            }

            IList<Object> _lstArgs = new List<Object>();
            _lstArgs.Add(this);
            _lstArgs.Add(_lstSelRow);

            this.ContextMenuStrip = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", _strMenuName, _lstArgs);
        }

        /// <summary>
        /// Uses the same bounds check as MouseDown, then raises the double-click event for the
        /// row's node. When context menus are supported, it builds the menu for this point and runs
        /// the menu's double-click item, if it has one.
        /// </summary>
        private void ultraGridDoc_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // c.判断控制范围，表格未选中行，则合法性判断super
                Rectangle dispRectangle = (sender as BritezaUltraGrid).DisplayRectangle;
                if (e.X <= dispRectangle.X || e.X >= dispRectangle.X + dispRectangle.Width ||
                   e.Y <= dispRectangle.Y || e.Y >= dispRectangle.Y + dispRectangle.Height)
                {
                    return;
                }

                // 如果没有单元格或行被点击，那么这个方法返回UIElement
                // 你可以检查这个UIElement看它是一个单元格还是行
                // 如果没有一个被选中就返回
                UIElement elementClicked = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                UltraGridRow row = null;
                // 转换指向UltraGridCell的UIElement引用
                UltraGridCell cell = elementClicked.SelectableItem as UltraGridCell;

                // 如果元素是一个单元格的话
                if (cell != null)
                {
                    // 你可以像这样得到行
                    row = cell.Row;
                }
                else
                {
                    row = elementClicked.SelectableItem as UltraGridRow;
                }

                // Clicks on headers or empty space have no row or bound node and end here.
                if (row == null || row.Cells["绑定对象"].Value == null)
                {
                    return;
                }

                BritezaGraphNode _nodeRow = row.Cells["绑定对象"].Value as BritezaGraphNode;
                OnTrigger_EventNodeDoubleClick(_nodeRow); // .事件链传递

                if (!Virtual_SupportContextMenu())
                {
                    return;
                }

                // Building the menu first applies the same selection rule as a right click before
                // the double-click item runs.
                _SetContextMenu(e.Location);
                BritezaContextMenuStrip _menu = this.ContextMenuStrip as BritezaContextMenuStrip;
                if (_menu != null)
                {
                    if (_menu.DoubleItem != null)
                    {
                        _menu.DoubleItem.DoClickAction();
                    }
                }
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
                return;
            }
        }

        #endregion
        #region 对象刷新

        /// <summary>
        /// A null or empty list reloads everything and updates the tab caption, since the count may
        /// change; otherwise only the given rows are reloaded, with refresh events raised.
        /// </summary>
        public void RefreshRow_Reload(IList<UltraGridRow> _lstRow)
        {
            if (_lstRow == null || _lstRow.Count == 0)
            {
                _RefreshAll_Reload();
                _UpdateTabName();
            }
            else
            {
                _RefreshRow_Reload(_lstRow);
            }
        }

        /// <summary>
        /// A null or empty list goes through _RefreshAll_Memory, which redraws the currently
        /// selected rows; either way refresh events are raised.
        /// </summary>
        public void RefreshRow_Memory(IList<UltraGridRow> _lstRow)
        {
            if (_lstRow == null || _lstRow.Count == 0)
            {
                _RefreshAll_Memory(); // .刷新所有行
            }
            else
            {
                _RefreshRow_Memory(_lstRow); // .刷新指定行
            }
        }

        /// <summary>
        /// Deletes the given rows without a prompt, clears the selection, updates the caption count
        /// and raises a selection change with null arguments. m_lstNodeDoc still holds the removed
        /// nodes until the next _InitData, so _LocationSelRow's count check will not match before
        /// then.
        /// </summary>
        public void RefreshRemove(IList<UltraGridRow> _lstRow)
        {
            if (_lstRow == null || _lstRow.Count == 0)
            {
                return;
            }

            foreach (UltraGridRow _itemRow in _lstRow)
            {
                _itemRow.Delete(false);
            }
            ultraGridDoc.Selected.Rows.Clear();
            _UpdateTabName();
            this.OnTrigger_EventSelectChanged(null, null);
        }
        #endregion
    }
}
