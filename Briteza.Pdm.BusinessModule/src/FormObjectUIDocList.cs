/*
 * Shows in a grid, one row per node, the document nodes linked to the current part or folder node,
 * and keeps the rows, the selection and the tab caption in step with that list. _InitParam parses
 * m_strParam into m_objParam and m_strCategory. _InitData queries the documents, adds
 * checkout-person properties and reference properties to each node, and stores the result in
 * m_lstNodeDoc. _FillData then binds that list to the grid. Each row keeps its BritezaGraphNode in
 * the "绑定对象" cell, and the refresh, selection, location and menu paths all read it back from
 * there. Virtual_DoLocation leaves a pending target in m_objLocation and sets
 * m_bFirstOpenByLocation, so the next data refresh keeps the current list and the next fill
 * selects the matching row.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Workflow.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Pdm.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Pdm.FormsEx;
using Briteza.Base.WebServiceMgr;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.Configuration;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUIDocList : FormObjectUIBase
    {
        /// <summary>
        /// Stays null until _InitData first runs. _LocationSelRow compares its count with the
        /// number of grid rows before it searches for a match.
        /// </summary>
        private IList<BritezaGraphNode> m_lstNodeDoc;
        /// <summary>
        /// 用于定位查询的对象
        /// </summary>
        private BritezaObject m_objLocation = null;
        /// <summary>
        /// 是否为定位时第一次打开,用于加载过程中初始化数据
        /// </summary>
        private bool m_bFirstOpenByLocation = false;

        /// <summary>
        /// Holds the key/value pairs parsed from m_strParam. Once it is non-null, _InitParam
        /// returns at once, so the parameter string is parsed only once even though both
        /// Virtual_InitTabNameBeforeShow and the Load handler call _InitParam.
        /// </summary>
        private BritezaObject m_objParam;
        /// <summary>
        /// When non-empty, it is appended after an underscore to the grid resource names and to the
        /// context-menu config names. _GetDocCount also uses it to choose which count property to
        /// read.
        /// </summary>
        private string m_strCategory;//分文档类别显示

        public FormObjectUIDocList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 在子类中实现的刷新只有数据方法
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            // Only rebuilds m_lstNodeDoc. The grid does not change until Virtual_RefreshOnlyUI
            // calls _FillData.
            _InitData();
        }

        /// <summary>
        /// 在子类中实现的刷新只有UI方法
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            // Rebinds the grid from m_lstNodeDoc and then applies any pending location selection.
            _FillData();
        }

        /// <summary>
        /// 在子类中实现的刷新内核数据方法
        /// </summary>
        protected override void Virtual_RefreshShow_Memory()
        {
            // Passing false redraws the selected rows without raising EventObjectRefreshMemory.
            _RefreshAll_Memory(false);
        }

        /// <summary>
        /// 在子类中实现的刷新指定节点数据方法(重新从后台查询指定节点信息)
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            //仅对选中的行进行刷新
            foreach (UltraGridRow row in ultraGridDoc.GetSelectedRows())
            {
                // Nodes are matched by key string, ignoring case. Only selected rows are searched,
                // so an unselected row holding the same node is left unchanged.
                if ((row.Cells["绑定对象"].Value as BritezaGraphNode).GetKeyString().Equals(_nodeData.GetKeyString(),
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    // false means no refresh event is raised from this path.
                    _RefreshRow_Reload(row, false);
                }
            }
        }

        /// <summary>
        /// 在子类中实现的刷新指定节点数据方法(仅对内核数据进行刷新)
        /// </summary>
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            //仅对指定项进行刷新
            foreach (UltraGridRow row in ultraGridDoc.GetAllVisibleRow())
            {
                // Unlike the reload variant, this scans every visible row, selected or not.
                if ((row.Cells["绑定对象"].Value as BritezaGraphNode).GetKeyString().Equals(_nodeData.GetKeyString(), 
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    //修改对应数据
                    BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                    // Merges the incoming entity and relation properties into the node the row
                    // already holds, with the flag set to true. The row stays bound to the same
                    // node object.
                    node.entity.AppendProp(_nodeData.entity.properties, true);
                    node.relation.AppendProp(_nodeData.relation.properties, true);

                    // Redraws the row from the merged node without raising an event.
                    _RefreshRow_Memory(row, false);
                }
            }
        }

        /// <summary>
        /// 是否使用等待者，默认不使用
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            // A waiter is shown while the data loads, but the user cannot cancel it.
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        //设置标签名称
        private string m_strTabOldName = "";
        /// <summary>
        /// Builds the tab caption before the form is shown. _InitParam is called here because the
        /// count property depends on m_strCategory; later calls to it return early. The count is
        /// read from a property on the parent node, not from the queried rows. The base name is
        /// kept so that _UpdateTabName can rebuild the caption from the grid row count later.
        /// </summary>
        protected override string Virtual_InitTabNameBeforeShow(string _strOldTabName)
        {
            //添加后缀，用于形成如 （文档[2]）的形式
            m_strTabOldName = _strOldTabName;

            _InitParam();
            int nNum = _GetDocCount();

            // For example, an old name "文档" and a count of 2 give "文档[2]".
            return String.Format("{0}[{1}]", _strOldTabName, nNum);
        }

        /// <summary>
        /// 执行右键菜单命令，供工作流程调用
        /// </summary>
        /// <param name="_strMenuItemName">子菜单名称</param>
        /// <param name="_lstParam">传递的参数</param>
        /// <param name="_lstMenuNameAndItemName">菜单定义名称</param>
        protected override void Virtual_InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
        {
            // The selection state picks the menu config, by the same rule that _SetContextMenu
            // uses.
            IList<UltraGridRow> lstRow = ultraGridDoc.GetSelectedRows();
            // A: 根据选中与否预处理右键菜单栏
            string strMenuConfigName = "";
            // The category suffix is added as in _SetContextMenu.
            if (lstRow.Count > 0)
            {
                strMenuConfigName = "对象界面_通用对象_文档列表_选中";
            }
            else
            {
                strMenuConfigName = "对象界面_通用对象_文档列表_未选中";
            }
            // With category "C", the selected case becomes "对象界面_通用对象_文档列表_选中_C".
            if (m_strCategory.Length > 0)
            {
                strMenuConfigName = strMenuConfigName + "_" + m_strCategory;
            }

            // Menu actions receive the form first and the list of selected rows second.
            IList<object> objParameter = new List<object>();
            objParameter.Add(this);
            objParameter.Add(lstRow);

            // There are two modes. With no descriptor list, _strMenuItemName is invoked directly.
            // With a list, each entry has the form "config:item", and only the first entry that
            // matches the current config is invoked.
            if (_lstMenuNameAndItemName == null || _lstMenuNameAndItemName.Count == 0)
            {
                if (String.IsNullOrEmpty(_strMenuItemName))
                {
                    // There is no item name, so nothing is invoked or audited.
                    return;
                }

                new BritezaContextMenuItemInvokeMgr(strMenuConfigName, _strMenuItemName).DoInvoke(objParameter);

                //12 020 密级要求的审计
                AuditHelper.Audit(m_nodeData.entity, _strMenuItemName, "");
            }
            else
            {
                // For example, config "A" gives the prefix "A:", and the entry "A:Open" yields the
                // item "Open". Entries for other configs are skipped. Replace removes every
                // occurrence of the prefix, not just the leading one.
                string strPrix = strMenuConfigName + ":";
                foreach (string strDes in _lstMenuNameAndItemName)
                {
                    if (!strDes.StartsWith(strPrix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }

                    //找到匹配的
                    string strRealMenuItemName = strDes.Replace(strPrix, "");
                    if (String.IsNullOrEmpty(strRealMenuItemName))
                    {
                        continue;
                    }

                    new BritezaContextMenuItemInvokeMgr(strMenuConfigName, strRealMenuItemName).DoInvoke(objParameter);

                    //12 020 密级要求的审计
                    AuditHelper.Audit(m_nodeData.entity, strRealMenuItemName, "");
                    // Only the first matching entry runs.
                    break;
                }
            }
        }

        /// <summary>
        /// 执行定位查询,返回是否查询到结果
        /// </summary>
        public override bool Virtual_DoLocation(IList<BritezaGraphNode> _lstAssociationPathRoot2Leaf)
        {
            // Only a one-step path is handled, and its single node must be a PdmDocumentRev. Any
            // other path returns false without changing state.
            if (_lstAssociationPathRoot2Leaf.Count != 1)
            {
                return false;
            }

            BritezaObject objTarget = _lstAssociationPathRoot2Leaf[0].entity;
            if (!objTarget.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            // Loads the list on demand when a location request arrives before any data refresh.
            if(m_lstNodeDoc==null)
            {
                _InitData();
            }

            // Resets the pending state so that a failed search leaves nothing pending.
            m_objLocation = null;
            m_bFirstOpenByLocation = false;
            foreach (BritezaGraphNode nodeDoc in m_lstNodeDoc)
            {
                if (nodeDoc.entity.GetKeyString().Equals(objTarget.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    m_objLocation = objTarget;
                    // The flag makes the next _InitData keep the current list instead of querying
                    // again, so the target row is still in the list when the following fill runs.
                    m_bFirstOpenByLocation = true;
                    if(m_objLocation!=null)
                    {
                        // Selects the row now if the grid is already filled. If the grid row count
                        // differs from the list count, _LocationSelRow returns without clearing
                        // m_objLocation, and _FillData applies the selection later.
                        _LocationSelRow();
                    }
                    // true means only that the target is in the list; it does not mean a row was
                    // selected.
                    return true;
                }
            }

            return false;
        }

        #region 非公共方法

        #region 加载节点
        private void FormObjectUIDocList_Load(object sender, EventArgs e)
        {
            try
            {
                // Parameters must be parsed before the grid is set up, because the resource names
                // depend on m_strCategory. Any failure shows a message and closes the form.
                _InitParam();
                _InitControl();
            }
            catch (Exception _e)
            {
                BritezaFormMessage.Show(this, _e);
                Close();
            }
        }
        private void FormObjectUIDocList_Shown(object sender, EventArgs e)
        {
        }

        private void _InitParam()
        {
            if (m_objParam != null)
            {
                return;
            }
            // m_strParam is split on ';' and each entry on '='. Only entries with exactly one '='
            // are kept. For example, "Category=专属文档;X=1" sets Category and X, while "A=b=c" is
            // dropped.
            m_objParam = new BritezaObject();
            //Category=专属文档
            List<string> lstProp = m_strParam.Split(new[] { ';' }).ToList();
            foreach (var strProp in lstProp)
            {
                List<string> lstKeyVal = strProp.Split(new[] { '=' }).ToList();
                if (lstKeyVal.Count == 2)
                {
                    m_objParam.SetPropVal(lstKeyVal[0], lstKeyVal[1]);
                }
            }
            m_strCategory = m_objParam.GetPropVal("Category");
        }

        /// <summary>
        /// 初始化控件及相应设置
        /// </summary>
        private void _InitControl()
        {
            // With category "C", the grid loads "PDM_对象界面_通用对象_文档列表_C.xml" and the matching .xlsx
            // file.
            string strResXml = "PDM_对象界面_通用对象_文档列表";
            string strResExcel = "PDM_对象界面_通用对象_文档列表";
            if (m_strCategory.Length > 0)
            {
                strResXml = strResXml + "_" + m_strCategory;
                strResExcel = strResExcel + "_" + m_strCategory;
            }
            strResXml = strResXml + ".xml";
            strResExcel = strResExcel + ".xlsx";

            ultraGridDoc.InitialGrid(strResXml, strResExcel, "", true, true);
            // Overrides the designer's single-row selection so that several rows can be selected
            // at once.
            ultraGridDoc.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
        }
        #endregion

        #region 数据

        private void _InitData()
        {
            // After a successful location, exactly one reload is skipped. The flag is cleared
            // here, so later reloads query again.
            if (m_bFirstOpenByLocation)
            {
                m_bFirstOpenByLocation = false;
                return;
            }

            // For node types other than PlmPart and PdmFolder, the list stays empty.
            m_lstNodeDoc = new List<BritezaGraphNode>();

            WebQueryMgr mgrQuery = new WebQueryMgr();


            if (m_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                m_lstNodeDoc = PdmWebDRPartMgr.PartGetDocument(m_nodeData.entity.id, 0, m_strCategory);
            }
            else if(m_nodeData.entity.type.Equals("PdmFolder",StringComparison.CurrentCultureIgnoreCase))
            {
                 m_lstNodeDoc = PdmWebDRFolderMgr.FolderGetDocument(m_nodeData.entity.id,m_strCategory);
            }
            // The checkout step receives whatever the query returned and gives back null or empty
            // lists unchanged. That is why the reference step is guarded by the null check.
            m_lstNodeDoc = _ReWriteCheckoutInfo(m_lstNodeDoc);
            if (m_lstNodeDoc != null)
            {
                m_lstNodeDoc = _ReWriteReferenceInfo(m_lstNodeDoc);
            }
        }

        /// <summary>
        /// 为相应的图节点设置【检出人信息】 。检出人信息可能不存在，不存在的话，则相应的属性需要清空
        /// </summary>
        private IList<BritezaGraphNode> _ReWriteCheckoutInfo(IList<BritezaGraphNode> _lstNode)
        {
            // Null or empty input is returned as is, with no server call.
            if (_lstNode == null || _lstNode.Count == 0)
            {
                return _lstNode;
            }

            WebQueryMgr mgrQuery = new WebQueryMgr();
            IList<string> lstRelationName = new List<string> { "PdmDocumentRevLocker" };
            IList<BritezaObject> lstObj = new List<BritezaObject>();
            // The dictionary is keyed by entity id. If two nodes share an id, the later one
            // replaces the earlier.
            Dictionary<long, BritezaGraphNode> dicObjID2Node = new Dictionary<long, BritezaGraphNode>();
            foreach (BritezaGraphNode node in _lstNode)
            {
                lstObj.Add(node.entity);
                dicObjID2Node[node.entity.id] = node;
            }
            // Makes one graph query for all entities, following only the PdmDocumentRevLocker
            // relation.
            BritezaGraph graph = mgrQuery.QueryObjectsGraph(null, lstObj, lstRelationName, null);
            // The graph must return exactly one root per input object; otherwise an ITMException
            // is thrown and the whole load fails.
            if (graph.roots == null || graph.roots.Count != lstObj.Count)
            {
                throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
            }

            IList<BritezaGraphNode> lstNodeNew = new List<BritezaGraphNode>();
            // The output follows the order of the graph roots, not the input order. It reuses the
            // original node objects, so existing grid bindings stay valid.
            foreach (BritezaGraphNode nodeNew in graph.roots)
            {
                if (dicObjID2Node.ContainsKey(nodeNew.entity.id))
                {
                    BritezaGraphNode nodeOld = dicObjID2Node[nodeNew.entity.id];

                    // The first SysPerson child is taken as the person who checked the document
                    // out.
                    BritezaGraphNode nodePerson = nodeNew.GetChildByType_FirstOne("SysPerson");
                    if (nodePerson != null)
                    {
                        foreach (var prop in nodePerson.relation.properties)
                        {
                            // Person properties are copied onto the document entity with prefixes.
                            // For example, the person's "name" becomes "*LockerObj_name", and a
                            // relation property "time" becomes "*LockerLink_time".
                            nodeOld.entity.SetPropVal("*LockerLink_" + prop.Key, prop.Value);
                        }

                        foreach (var prop in nodePerson.entity.properties)
                        {
                            nodeOld.entity.SetPropVal("*LockerObj_" + prop.Key, prop.Value);
                        }
                    }
                    else
                    {
                        // With no locker, every property starting with "*Locker" is removed,
                        // ignoring case, so values from an earlier refresh do not remain. The keys
                        // are copied to a list first so that DelProp does not change the sequence
                        // being looped over.
                        List<string> lstProp = nodeOld.entity.properties.Keys.ToList();

                        for (int i = lstProp.Count - 1; i >= 0; i--)
                        {
                            string strProp = lstProp[i];
                            if (strProp.StartsWith("*Locker", StringComparison.CurrentCultureIgnoreCase))
                            {
                                nodeOld.entity.DelProp(strProp);
                            }
                        }
                    }

                    lstNodeNew.Add(nodeOld);
                }
                else
                {
                    // A root whose id was not in the input also aborts the load.
                    throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
                }
            }

            return lstNodeNew;
        }

        /// <summary>
        /// 为相应的图节点设置【替代关系的详细信息】 
        /// </summary>
        private IList<BritezaGraphNode> _ReWriteReferenceInfo(IList<BritezaGraphNode> _lstNode)
        {
            // A system parameter decides whether the referenced object's full properties are
            // loaded, or only the two marker properties are set.
            bool blLoadRefDetail = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(
                Briteza.Base.FunctionAssistant.SysSystemParameterHelper.GetAppStringParameter("PDM", "IsLoadDocReferenceDetailInfo"));

            foreach (BritezaGraphNode node in _lstNode)
            {
                // Nodes whose relation has a "reference" value that converts to true get
                // "*reference" = "1" and the referenced id copied onto the entity.
                if (Briteza.Base.DataHandler.CommonFunction.ConvertToBool(node.relation.GetPropVal("reference")))
                {
                    string strRefID = node.relation.GetPropVal("reference_objid");
                    node.entity.SetPropVal("*reference", "1");
                    node.entity.SetPropVal("*reference_OBJID", strRefID);

                    if (blLoadRefDetail)
                    {
                        // Any failure while loading the detail is swallowed. That node then keeps
                        // only the two marker properties, and the loop goes on to the next node.
                        try
                        {
                            long nRefID = 0;
                            // An id that is not numeric parses to 0 and skips the detail load.
                            long.TryParse(strRefID, out nRefID);

                            if (blLoadRefDetail && nRefID > 0)
                            {
                                BritezaObject objRef = null;
                                // A reference to the node's own entity reuses it without a server
                                // call.
                                if (nRefID == node.entity.id)
                                {
                                    objRef = node.entity;
                                }
                                else
                                {
                                    objRef = new BritezaObject(nRefID, node.entity.type);
                                    WebPersistenceMgr mgrPersistence = new WebPersistenceMgr();
                                    objRef = mgrPersistence.Load<BritezaObject>(objRef);
                                }

                                // Each property of the referenced object is copied with the
                                // "*refInfo_" prefix; for example, "code" becomes "*refInfo_code".
                                foreach (var prop in objRef.properties)
                                {
                                    node.entity.SetPropVal("*refInfo_" + prop.Key, prop.Value);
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

        /// <summary>
        /// 将节点列表填充入列表
        /// </summary>
        private void _FillData()
        {
            // Clears the selection before rebinding, so no rows stay selected from the previous
            // data.
            ultraGridDoc.Selected.Rows.Clear();
            ultraGridDoc.Selected.Cells.Clear();
            ultraGridDoc.FillDataTable(m_lstNodeDoc, true);
            // Applies any pending location selection once the rows exist.
            _LocationSelRow();
        }

        private void _RefreshAll_Reload()
        {
            #region 触发对象移除事件（计数可能变化）
            // Reports every current node as deleted before the list is replaced, because the
            // number of documents may change.
            foreach (UltraGridRow row in ultraGridDoc.GetAllVisibleRow())
            {
                BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                OnTrigger_EventObjectDeleted(node);
            }
            #endregion

            _InitData();
            _FillData();
        }

        private void _RefreshRow_Reload(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            foreach (UltraGridRow row in _lstRow)
            {
                _RefreshRow_Reload(row, _bTrrigerEvent);
            }
        }

        private void _RefreshRow_Reload(UltraGridRow _row, bool _bTrrigerEvent)
        {
            // Reloads the entity from the server and merges the result into the same node. It then
            // runs the checkout and reference rewrites on a one-element list and redraws the row.
            // Both rewrites return the original node object, so lstNode[0] is node.
            WebPersistenceMgr mgrPersistence = new WebPersistenceMgr();
            BritezaGraphNode node = _row.Cells["绑定对象"].Value as BritezaGraphNode;
            //重新加载对象
            BritezaObject objReLoad = mgrPersistence.Load<BritezaObject>(node.entity);
            node.entity.AppendProp(objReLoad.properties, true);

            IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>() { node };
            // Throws if the graph query does not return exactly one root for this node.
            lstNode = _ReWriteCheckoutInfo(lstNode);
            lstNode = _ReWriteReferenceInfo(lstNode);

            ultraGridDoc.UpdateRowFromObj(_row, lstNode[0]);

            if (_bTrrigerEvent)
            {
                //触发事件
                OnTrigger_EventObjectRefreshMemory(node);
            }
        }

        private void _RefreshAll_Memory(bool _bTrrigerEvent = true)
        {
            // Despite the name, only the selected rows are refreshed.
            IList<UltraGridRow> lstRow = ultraGridDoc.GetSelectedRows();
            _RefreshRow_Memory(lstRow, _bTrrigerEvent);
        }
        private void _RefreshRow_Memory(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
        {
            foreach (UltraGridRow row in _lstRow)
            {
                _RefreshRow_Memory(row, _bTrrigerEvent);
            }
        }

        private void _RefreshRow_Memory(UltraGridRow _row, bool _bTrrigerEvent)
        {
            //更新对应的行
            ultraGridDoc.UpdateRowFromObj(_row, _row.Cells["绑定对象"].Value as BritezaGraphNode);

            if (_bTrrigerEvent)
            {
                //触发事件
                OnTrigger_EventObjectRefreshMemory(_row.Cells["绑定对象"].Value as BritezaGraphNode);
            }
        }

        private void _SelectRow(UltraGridRow _row)
        {
            // Clearing first leaves only this row selected. A null row just clears the selection.
            ultraGridDoc.Selected.Rows.Clear();
            if (_row != null)
            {
                _row.Selected = true;
                _row.Activated = false;//先非激活再激活
                _row.Activated = true;
            }
        }

        private void _LocationSelRow()
        {
            if (m_objLocation == null)
            {
                return;
            }

            // Searches only when the grid row count equals the list count. On a mismatch it
            // returns and keeps m_objLocation, so the next _FillData tries again.
            IList<UltraGridRow> lstRow = ultraGridDoc.GetAllRow();
            if (lstRow.Count != m_lstNodeDoc.Count)
            {
                //数据不匹配
                return;
            }

            foreach (UltraGridRow row in lstRow)
            {
                // Rows are matched by entity id.
                if ((row.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == m_objLocation.id)
                {
                    _SelectRow(row);
                    break;
                }
            }

            // Cleared once the counts match, whether or not a row was found.
            m_objLocation = null;
        }

        private int _GetDocCount()
        {
            // With category "C" the property read is "*Doc_C"; with no category it is
            // "*docnumall". The long value is cast to int.
            string strProp = "*Doc_" + m_strCategory;
            if (string.IsNullOrEmpty(m_strCategory))
            {
                strProp = "*docnumall";
            }
            return (int)m_nodeData.entity.GetLongPropVal(strProp);
        }

        private void _UpdateTabName()
        {
            // Uses the live grid row count. For example, after one of three rows is removed,
            // "文档[3]" becomes "文档[2]".
            int nRowCount = ultraGridDoc.Rows.Count;
            string strFullTabName = string.Format("{0}[{1}]", m_strTabOldName, nRowCount);

            // The caption changes only when the form sits two levels below a tab page control;
            // otherwise nothing happens.
            Infragistics.Win.UltraWinTabControl.UltraTabPageControl ctlTabPage = Parent.Parent as Infragistics.Win.UltraWinTabControl.UltraTabPageControl;
            if (ctlTabPage != null)
            {
                ctlTabPage.Tab.Text = strFullTabName;
            }
        }
        #endregion



        #region 事件处理

        private void ultraGridDoc_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                // Collects the nodes and rows of the current selection. The rows are passed on as
                // sub-items with the event.
                IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
                IList<object> lstSubItem = new List<object>();
                foreach (UltraGridRow row in ultraGridDoc.GetSelectedRows())
                {
                    lstNode.Add(row.Cells["绑定对象"].Value as BritezaGraphNode);
                    lstSubItem.Add(row);
                }

                // Nodes are compared by reference. With one row selected before and after, the
                // event fires only if the node differs. Otherwise it fires when the count or any
                // selected node changes.
                if (lstNode.Count == 1 && m_lstNodeDataCurSel.Count == 1)
                {
                    if (lstNode[0] != m_lstNodeDataCurSel[0])
                    {
                        OnTrigger_EventSelectChanged(lstNode, lstSubItem);
                    }
                }
                else
                {
                    if (lstNode.Count != m_lstNodeDataCurSel.Count || !lstNode.SequenceEqual(m_lstNodeDataCurSel))
                    {
                        OnTrigger_EventSelectChanged(lstNode, lstSubItem);
                    }
                }

                // Stores the selection for comparison on the next change.
                m_lstNodeDataCurSel = lstNode;
            }
            catch (Exception _e)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, _e);
            }
        }

        //在第一个可见单元格上显示对象图标
        private void ultraGridDoc_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            { 
                UltraGridRow row = e.Row;
                // Puts the entity's 16-pixel icon on the first cell that is not hidden. Rows
                // without a bound node get no icon.
                if (row.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                    for(int i=0; i < row.Cells.Count;i++)
                    {
                        if(!row.Cells[i].Hidden)
                        {
                            row.Cells[i].Appearance.Image = 
                                new Briteza.Base.ObjectRef.BritezaObjectRef(node.entity).GetImage(emImageSize.size16);
                            break;
                        }
                    }
                }
            }
            catch (Exception _e)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, _e);
            }
        }

        private void ultraGridDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Acts only on single right clicks strictly inside the display rectangle; clicks
                // on its edges are ignored.
                Rectangle drect = (sender as BritezaUltraGrid).DisplayRectangle;//网格对象显示区域  
                //判断鼠标是否在网格对象显示区域内  
                if ((e.X > drect.X && e.X < (drect.X + drect.Width)) && ((e.Y > drect.Y) && e.Y < (drect.Y + drect.Height)))
                {
                    if (e.Button == MouseButtons.Right && e.Clicks == 1)
                    {
                        _SetContextMenu(e.Location);
                    }
                }
            }
            catch (Exception _e)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, _e);
            }
        }

        private void _SetContextMenu(Point _eLocation)
        {
            // B: 设置右键菜单栏
            Infragistics.Win.UIElement element = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(_eLocation);
            UltraGridRow row = null;
            UltraGridCell cell = element.SelectableItem as UltraGridCell;
            if (cell != null)
            {
                row = cell.Row;
            }
            else
            {
                row = element.SelectableItem as UltraGridRow;
            }

            // Right-clicking an unselected row makes it the only selection. Clicking off any row
            // gives a null row, which clears the selection and leads to the unselected menu.
            if (!ultraGridDoc.GetSelectedRows().Contains(row))
            {
                _SelectRow(row);
            }

            IList<UltraGridRow> lstRow = ultraGridDoc.GetSelectedRows();

            // A: 根据选中与否预处理右键菜单栏
            string strMenuConfigName = "";
            if (lstRow.Count > 0)
            {
                string name = "对象界面_通用对象_文档列表_选中";
                if (m_strCategory.Length > 0)
                {
                    name = name + "_" + m_strCategory;
                }
                strMenuConfigName = name;
            }
            else
            {  
                string name_ = "对象界面_通用对象_文档列表_未选中";
                if (m_strCategory.Length > 0)
                {
                    name_ = name_ + "_" + m_strCategory;
                }
                strMenuConfigName = name_;
            }

            IList<object> objParameter = new List<object>();
            objParameter.Add(this);
            objParameter.Add(lstRow);

            // Loads the menu from the "PDM" config and assigns it to the form's ContextMenuStrip.
            // The parameter list has the same layout as in Virtual_InvokeContextMenuItem.
            ContextMenuStrip = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu(
                "PDM", strMenuConfigName, objParameter, false);
        }

        /// <summary>
        /// 触发双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ultraGridDoc_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                Rectangle drect = (sender as BritezaUltraGrid).DisplayRectangle;//网格对象显示区域  
                //判断鼠标是否在网格对象显示区域内  
                if ((e.X > drect.X && e.X < (drect.X + drect.Width)) && ((e.Y > drect.Y) && e.Y < (drect.Y + drect.Height)))
                {
                    // Finds the row under the pointer the same way as _SetContextMenu. The
                    // double-click event is raised only when that row has a bound node.
                    Infragistics.Win.UIElement curEle = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                    UltraGridRow curRow = null;
                    UltraGridCell curCell = curEle.SelectableItem as UltraGridCell;
                    if (curCell != null)
                    {
                        curRow = curCell.Row;
                    }
                    else
                    {
                        curRow = curEle.SelectableItem as UltraGridRow;
                    }

                    if (curRow == null || curRow.Cells["绑定对象"].Value == null)
                    {
                        return;
                    }

                    BritezaGraphNode node = curRow.Cells["绑定对象"].Value as BritezaGraphNode;

                    //触发双击事件
                    OnTrigger_EventNodeDoubleClick(node);

                    // 触发双击事件后响应右键菜单
                    if (!Virtual_SupportContextMenu())
                    {
                        return;
                    }
                    // Rebuilds the menu for this point, which also selects the clicked row, so
                    // that the double-click item acts on that row.
                    _SetContextMenu(e.Location);

                    BritezaContextMenuStrip ctxMenu = ContextMenuStrip as BritezaContextMenuStrip;
                    if (ctxMenu != null && ctxMenu.DoubleItem != null)
                    {
                        // Runs the menu item marked for double-click, if the loaded menu defines
                        // one.
                        ctxMenu.DoubleItem.DoClickAction();
                    }
                }
            }
            catch (Exception _e)
            {
                Briteza.Base.FormsEx.BritezaFormMessage.Show(this, _e);
            }
        }
        #endregion
        #endregion

        #region 提供给右键菜单调用

        /// <summary>
        /// 根据传入的行刷新对应行的数据
        /// </summary>
        public void RefreshRow_Reload(IList<UltraGridRow> _lstRow)
        {
            // A null or empty list triggers a full reload of every row and updates the caption.
            // Given rows are reloaded one by one with events raised, and the caption is left as it
            // is.
            if (_lstRow == null || _lstRow.Count == 0)
            {
                _RefreshAll_Reload();
                _UpdateTabName();
                return;
            }

            _RefreshRow_Reload(_lstRow);
        }

        /// <summary>
        /// 根据传入的行刷新对应行的数据(仅进行内存刷新)
        /// </summary>
        public void RefreshRow_Memory(IList<UltraGridRow> _lstRow)
        {
            // A null or empty list refreshes the selected rows, with events raised.
            if (_lstRow == null || _lstRow.Count == 0)
            {
                _RefreshAll_Memory();
                return;
            }

            _RefreshRow_Memory(_lstRow);
        }

        /// <summary>
        /// 删除传入的行对应的数据
        /// </summary>
        public void RefreshRemove(IList<UltraGridRow> _lstRow)
        {
            if (_lstRow == null || _lstRow.Count == 0)
            {
                return;
            }

            foreach (UltraGridRow row in _lstRow)
            {
                //不带确认移除
                row.Delete(false);
            }
            // After the rows are removed, the caption is recounted, and a select-changed event
            // with null lists tells listeners that nothing is selected.
            ultraGridDoc.Selected.Rows.Clear();

            _UpdateTabName();

            OnTrigger_EventSelectChanged(null, null);
        }
        #endregion

    }
}
