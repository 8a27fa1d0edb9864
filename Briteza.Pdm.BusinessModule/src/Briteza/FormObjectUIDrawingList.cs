/*
 * Shows the drawings attached to a part or folder entity as rows in a grid, one bound graph node
 * per row. _InitParam parses the parameter string into properties and a category, which picks the
 * layout files, the tab count key and the context-menu keys. _InitData loads the drawings from the
 * server and adds locker and reference properties to each entity; _FillData then binds the list to
 * the grid and selects any pending located drawing. Each row keeps its node in the "绑定对象" cell,
 * which the refresh, selection, menu and double-click handlers all read back. Refreshes either
 * reload rows from the server or redraw them from the in-memory nodes, and some of them raise
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.ReportPrint;
using Briteza.Base.WebServiceMgr;

using Briteza.Pdm.FormsEx;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.EngineIntegration;


namespace Briteza
{
    namespace Pdm
    {
        namespace BusinessModule
        {
            //对象界面，图纸列表
            public partial class FormObjectUIDrawingList : FormObjectUIBase
            {
                //图纸数据
                private IList<BritezaGraphNode> m_lstNodeDoc;
                //需要定位的对象
                private BritezaObject m_objLocation;
                /// <summary>
                /// Set by Virtual_DoLocation after it has loaded the list itself. It makes the next
                /// _InitData keep that list instead of reloading it.
                /// </summary>
                private bool m_bFirstOpenByLocation;
                //参数
                private BritezaObject m_objParam;
                /// <summary>
                /// Value of the "Category" parameter. It is appended with "_" to the layout file
                /// names and menu keys, and it selects the count key that _GetDocCount reads.
                /// </summary>
                private string m_strCategory;
                /// <summary>
                /// Tab caption as passed in before any count was appended. _UpdateTabName adds a
                /// fresh count to it, so counts never pile up, e.g. "Drawings" with 3 rows gives
                /// "Drawings[3]".
                /// </summary>
                private string m_strTabOldName = "";

                public FormObjectUIDrawingList()
                {
                    InitializeComponent();
                }

                //------------------------------------------------------------
                //帮助函数
                protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
                {
                    // Only loads m_lstNodeDoc and does not touch the grid; Virtual_RefreshOnlyUI
                    // binds the list. The wait helper and cancellation token are not used here.
                    _InitData();
                }

                protected override void Virtual_RefreshOnlyUI()
                {
                    // Binds whatever _InitData last stored in m_lstNodeDoc.
                    _FillData();
                }

                protected override void Virtual_RefreshShow_Memory()
                {
                    // Redraws only the selected rows from their in-memory nodes and passes false,
                    // so no refresh event is raised.
                    _RefreshAll_Memory(false);
                }

                //在外部修改后，内部刷新，全部从数据库
                protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
                {
                    // Only selected rows are checked. A matching node that is not selected is not
                    // reloaded.
                    IList<UltraGridRow> lstRow = ultraGridDoc.GetSelectedRows();
                    foreach (UltraGridRow row in lstRow)
                    {
                        BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                        if (node.GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            _RefreshRow_Reload(row, false);
                        }
                    }
                }

                //在外部修改后，内部刷新，全部采用内存中存储的数据
                protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
                {
                    IList<UltraGridRow> lstRow = ultraGridDoc.GetAllVisibleRow();
                    foreach (UltraGridRow row in lstRow)
                    {
                        BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                        if (node.GetKeyString().Equals(_nodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            BritezaGraphNode removeNode = row.Cells["绑定对象"].Value as BritezaGraphNode;
                            // removeNode is the same object as node. The incoming entity and
                            // relation properties are merged into it, and the row is then redrawn
                            // from it without raising a further event.
                            removeNode.entity.AppendProp(_nodeData.entity.properties);
                            removeNode.relation.AppendProp(_nodeData.relation.properties);
                            _RefreshRow_Memory(row, false);
                        }
                    }
                }

                //等待条是否有效、取消按钮是否有效
                protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
                {
                    // A wait bar is shown while loading, but it has no cancel button.
                    _bUseWaiter = true;
                    _bCanCancelWaiter = false;
                }

                //在显示前，初始化TabName名称
                protected override string Virtual_InitTabNameBeforeShow(string _strOldTabName)
                {
                    // Stored so that _UpdateTabName can rebuild the caption later with a new
                    // count.
                    m_strTabOldName = _strOldTabName;

                    // This runs before the form is shown and can come before Load, so the category
                    // must be parsed here for _GetDocCount to choose the right key. _InitParam
                    // returns at once if it has already run.
                    _InitParam();

                    // The count comes from a property on the owning entity, not from loaded rows,
                    // so the tab can be labelled before any drawing data is fetched.
                    int docCount = _GetDocCount();

                    //Tab名称为空时，显示堆栈，找到原因
                    #region Tab名称为空时，显示堆栈，找到原因
                    if (string.IsNullOrWhiteSpace(_strOldTabName))
                    {
                        string strTmpTest = "";
                        // When the incoming name is blank, the file, declaring type and method of
                        // every stack frame are collected and shown in a message box. The method
                        // still goes on to return a caption.
                        System.Diagnostics.StackTrace ss = new System.Diagnostics.StackTrace(true);
                        System.Diagnostics.StackFrame[] sf = ss.GetFrames();
                        for (int i = 0; i < sf.Length; i++)
                        {
                            strTmpTest += "\r\n FileName=" + sf[i].GetFileName() + " fullname=" + sf[i].GetMethod().DeclaringType.FullName + " function=" + sf[i].GetMethod().Name + " FileLineNumber=" + sf[i].GetFileLineNumber();
                        }
                        MessageBox.Show(strTmpTest);
                    }
                    #endregion Tab名称为空时，显示堆栈，找到原因

                    // E.g. old name "Drawings" and count 7 give "Drawings[7]". The outer Format
                    // receives the finished string as a format with no arguments.
                    return string.Format(string.Format("{0}[{1}]", _strOldTabName, docCount));
                }

                //菜单功能
                protected override void Virtual_InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
                {
                    IList<UltraGridRow> lstRowSel = ultraGridDoc.GetSelectedRows();

                    // Here the menu key depends on whether rows are selected, with the category
                    // suffix added as in the shown menu.
                    string strContextMenuMethod = "对象界面_通用对象_图纸列表_未选中";
                    // E.g. with rows selected and category "A", the key is "对象界面_通用对象_图纸列表_选中_A".
                    // With no rows selected and an empty category, it is the plain "未选中" key.
                    if (lstRowSel.Count > 0)
                    {
                        strContextMenuMethod = "对象界面_通用对象_图纸列表_选中";
                    }
                    if (!string.IsNullOrEmpty(m_strCategory))
                    {
                        strContextMenuMethod = strContextMenuMethod + "_" + m_strCategory;
                    }

                    // Menu handlers receive this form and the selected rows, in that order.
                    // _SetContextMenu passes the same pair.
                    IList<object> lstControlParam = new List<object>();
                    lstControlParam.Add(this);
                    lstControlParam.Add(lstRowSel);

                    //由系统内部点击，非系统内部点击，则一定有值
                    if (_lstMenuNameAndItemName == null || _lstMenuNameAndItemName.Count == 0)
                    {
                        // With no forwarded list and no item name there is nothing to invoke, so
                        // no audit is written either.
                        if (string.IsNullOrEmpty(_strMenuItemName))
                        {
                            return;
                        }
                        BritezaContextMenuItemInvokeMgr menuItemInvokeMgr = new BritezaContextMenuItemInvokeMgr(strContextMenuMethod, _strMenuItemName);
                        menuItemInvokeMgr.DoInvoke(lstControlParam);

                        AuditHelper.Audit(this.m_nodeData.entity, _strMenuItemName);
                    }
                    else
                    {
                        // Forwarded entries have the form "menuKey:itemName". Only entries for
                        // this form's current key, matched case-insensitively, are acted on.
                        string strForwardMenuItemPattern = strContextMenuMethod + ":";
                        foreach (string strMenuNameAndItemName in _lstMenuNameAndItemName)
                        {
                            if (strMenuNameAndItemName.StartsWith(strForwardMenuItemPattern, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // E.g. "对象界面_通用对象_图纸列表_选中:Open" with that key as prefix gives
                                // "Open". An entry that is only the prefix gives an empty name and
                                // is skipped.
                                string strMenuItemNameTmp = strMenuNameAndItemName.Replace(strForwardMenuItemPattern, "");
                                if (!string.IsNullOrEmpty(strMenuItemNameTmp))
                                {
                                    BritezaContextMenuItemInvokeMgr menuItemInvokeMgr = new BritezaContextMenuItemInvokeMgr(strContextMenuMethod, strMenuItemNameTmp);
                                    menuItemInvokeMgr.DoInvoke(lstControlParam);

                                    AuditHelper.Audit(this.m_nodeData.entity, strMenuItemNameTmp);
                                    // Only the first matching entry with a non-empty item name is
                                    // invoked and audited.
                                    break;
                                }
                            }
                        }
                    }
                }

                //定位功能
                public override bool Virtual_DoLocation(IList<BritezaGraphNode> _lstAssociationPathRoot2Leaf)
                {
                    // Only a path of exactly one node is handled here. Longer or empty paths
                    // return false.
                    if (_lstAssociationPathRoot2Leaf.Count != 1)
                    {
                        return false;
                    }

                    BritezaObject objLocation = _lstAssociationPathRoot2Leaf[0].entity;
                    //判断定位的对象的合理性
                    #region 判断定位的对象的合理性
                    {
                        // Only entities of type "PdmDrawingRev" can be located in this list.
                        if (!objLocation.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            return false;
                        }
                    }
                    #endregion 判断定位的对象的合理性

                    //必须现有数据
                    if (m_lstNodeDoc == null)
                    {
                        // Loads the list directly when the form has not loaded any data yet, so
                        // the located object can be matched.
                        _InitData();
                    }

                    m_objLocation = null;
                    m_bFirstOpenByLocation = false;

                    // Drawings are matched by key string, case-insensitively. If none matches,
                    // m_objLocation stays null, the flag stays false, and false is returned.
                    foreach (BritezaGraphNode node in m_lstNodeDoc)
                    {
                        if (node.entity.GetKeyString().Equals(objLocation.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            m_objLocation = objLocation;
                            m_bFirstOpenByLocation = true;
                            //已经打开的情况
                            if (m_objLocation != null && this.Visible)
                            {
                                // If the form is already visible, the row is selected now.
                                // Otherwise _FillData selects it after the grid is filled.
                                _LocationSelRow();
                            }
                            // The flag set above makes the next _InitData skip its reload once, so
                            // the grid is filled with the same list this match was made against.
                            return true;
                        }
                    }

                    return false;
                }

                private void FormObjectUIDrawingList_Load(object sender, EventArgs e)
                {
                    try
                    {
                        // The parameters must be parsed before _InitControl, because the layout
                        // file names depend on m_strCategory.
                        _InitParam();
                        _InitControl();
                    }
                    catch (Exception eMessage)
                    {
                        BritezaFormMessage.Show(this, eMessage);
                        // Any failure while setting up the parameters or the grid layout shows the
                        // error and closes the form.
                        this.Close();
                    }
                }

                private void _InitParam()
                {
                    // Parsing happens only once. Later calls keep the first result.
                    if (m_objParam != null)
                    {
                        return;
                    }
                    m_objParam = new BritezaObject();
                    // E.g. "Category=A;X=1" sets Category to "A" and X to "1".
                    foreach (string strPropPair in m_strParam.Split(';').ToList())
                    {
                        List<string> lstPropItem = strPropPair.Split('=').ToList();
                        // A piece without "=" or with more than one "=" (e.g. "a=b=c") splits into
                        // a count other than 2 and is ignored.
                        if (lstPropItem.Count == 2)
                        {
                            m_objParam.SetPropVal(lstPropItem[0], lstPropItem[1]);
                        }
                    }
                    // If "Category" is absent, m_strCategory holds whatever GetPropVal returns for
                    // a missing key.
                    m_strCategory = m_objParam.GetPropVal("Category");
                }

                private void _InitControl()
                {
                    #region 私有变量

                    string strLayoutXmlFilePath = "PDM_对象界面_通用对象_图纸列表";
                    string strLayoutExcelFilePath = "PDM_对象界面_通用对象_图纸列表";
                    // E.g. category "A" gives the layout files "PDM_对象界面_通用对象_图纸列表_A.xml" and
                    // "..._A.xlsx".
                    if (m_strCategory.Length > 0)
                    {
                        strLayoutXmlFilePath = strLayoutXmlFilePath + "_" + m_strCategory;
                        strLayoutExcelFilePath = strLayoutExcelFilePath + "_" + m_strCategory;
                    }
                    strLayoutXmlFilePath += ".xml";
                    strLayoutExcelFilePath += ".xlsx";

                    #endregion 私有变量


                    #region 控件初始化

                    this.ultraGridDoc.InitialGrid(strLayoutXmlFilePath, strLayoutExcelFilePath, "");
                    // Replaces the single-row selection set in the designer, so several drawings
                    // can be selected for menu actions.
                    this.ultraGridDoc.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;

                    #endregion 控件初始化
                }

                private void _InitData()
                {
                    // Set by Virtual_DoLocation, which has already loaded m_lstNodeDoc itself.
                    // Reusing that list once keeps the located drawing's row present when the grid
                    // is filled.
                    if (m_bFirstOpenByLocation)
                    {
                        //消除引起的Bug
                        m_bFirstOpenByLocation = false;
                        return;
                    }
                    m_lstNodeDoc = new List<BritezaGraphNode>();

                    WebQueryMgr webQueryMgr = new WebQueryMgr(null);

                    // The source depends on the owning entity's type. Any type other than
                    // "PlmPart" or "PdmFolder" leaves an empty list.
                    if (m_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        //读取零组件相关的图纸数据
                        m_lstNodeDoc = PdmWebDRPartMgr.PartGetDrawing(m_nodeData.entity.id, 0, m_strCategory);
                    }
                    else if (m_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    {
                        //读取文件夹相关的图纸数据
                        m_lstNodeDoc = PdmWebDRFolderMgr.FolderGetDrawing(m_nodeData.entity.id, m_strCategory);
                    }
                    // _ReWriteCheckoutInfo returns null or empty input unchanged, so the null
                    // check below still covers a null result from the service.
                    m_lstNodeDoc = _ReWriteCheckoutInfo(m_lstNodeDoc);
                    if (m_lstNodeDoc != null)
                    {
                        m_lstNodeDoc = _ReWriteReferenceInfo(m_lstNodeDoc);
                    }
                }

                private IList<BritezaGraphNode> _ReWriteCheckoutInfo(IList<BritezaGraphNode> _lstNode)
                {
                    // Skips the server query when there is nothing to enrich.
                    if (_lstNode == null || _lstNode.Count == 0)
                    {
                        return _lstNode;
                    }

                    WebQueryMgr webQueryMgr = new WebQueryMgr(null);

                    IList<string> lstRelationName = new List<string>() { "PdmDrawingRevLocker" };

                    IList<BritezaObject> lstObj = new List<BritezaObject>();
                    // Maps entity id to the input node, so results from the graph query are
                    // written back into the same node objects the caller holds.
                    Dictionary<long, BritezaGraphNode> dicNode = new Dictionary<long, BritezaGraphNode>();
                    foreach (BritezaGraphNode node in _lstNode)
                    {
                        lstObj.Add(node.entity);
                        dicNode[node.entity.id] = node;
                    }

                    // One graph query fetches the "PdmDrawingRevLocker" relations for all drawings
                    // at once, with each input entity as a root.
                    BritezaGraph graphResult = webQueryMgr.QueryObjectsGraph(null, lstObj, lstRelationName, null, false);

                    // The query must return exactly one root per requested entity. Any other count
                    // throws, and none of the nodes are changed.
                    if (graphResult.roots == null || graphResult.roots.Count != lstObj.Count)
                    {
                        throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
                    }

                    IList<BritezaGraphNode> lstNodeNew = new List<BritezaGraphNode>();
                    foreach (BritezaGraphNode nodeRootTmp in graphResult.roots)
                    {
                        if (dicNode.ContainsKey(nodeRootTmp.entity.id))
                        {
                            BritezaGraphNode nodeModify = dicNode[nodeRootTmp.entity.id];

                            // A "SysPerson" child is treated as the locker of the drawing. Only
                            // the first one is used.
                            BritezaGraphNode nodePerson = nodeRootTmp.GetChildByType_FirstOne("SysPerson");
                            if (nodePerson != null)
                            {
                                foreach (KeyValuePair<string, string> kv in nodePerson.relation.properties)
                                {
                                    // Locker data is stored flat on the drawing entity. Relation
                                    // properties get the "*LockerLink_" prefix and the person's
                                    // own properties get "*LockerObj_".
                                    nodeModify.entity.SetPropVal("*LockerLink_" + kv.Key, kv.Value);
                                }
                                foreach (KeyValuePair<string, string> kv in nodePerson.entity.properties)
                                {
                                    nodeModify.entity.SetPropVal("*LockerObj_" + kv.Key, kv.Value);
                                }
                            }
                            else
                            {
                                //删除数据
                                List<string> lstKeyTmp = nodeModify.entity.properties.Keys.ToList();
                                // With no locker, every "*Locker..." property left from an earlier
                                // refresh is removed. The key list is a copy, so DelProp does not
                                // change the collection being walked.
                                for (int i = lstKeyTmp.Count - 1; i >= 0; i--)
                                {
                                    string strKeyTmp = lstKeyTmp[i];
                                    if (strKeyTmp.StartsWith("*Locker", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        nodeModify.entity.DelProp(strKeyTmp);
                                    }
                                }
                            }
                            // The result follows the order of the graph roots, not the input
                            // order, and it holds the original node objects.
                            lstNodeNew.Add(nodeModify);
                        }
                        else
                        {
                            // A root whose id was not requested throws. Nodes already handled keep
                            // their changes.
                            throw new ITMException(emErrorCodeLevel.Error, "获取数据异常，请联系开发人员！");
                        }
                    }

                    return lstNodeNew;
                }

                private IList<BritezaGraphNode> _ReWriteReferenceInfo(IList<BritezaGraphNode> _lstNode)
                {
                    // The system parameter is read once per call. It decides whether the
                    // referenced object's full properties are loaded.
                    bool bLoadDocReferenceDetailInfo = CommonFunction.ConvertToBool(SysSystemParameterHelper.GetAppStringParameter("PDM", "IsLoadDocReferenceDetailInfo"));

                    foreach (BritezaGraphNode node in _lstNode)
                    {
                        // The reference markers come from the relation properties and are copied
                        // onto the entity as "*reference" and "*reference_OBJID".
                        if (CommonFunction.ConvertToBool(node.relation.GetPropVal("reference")))
                        {
                            string strData = node.relation.GetPropVal("reference_objid");
                            node.entity.SetPropVal("*reference", "1");
                            node.entity.SetPropVal("*reference_OBJID", strData);
                            if (bLoadDocReferenceDetailInfo)
                            {
                                try
                                {
                                    // An id that fails to parse stays 0 and is skipped, as is any
                                    // id of 0 or less.
                                    long lRefObjId = 0;
                                    long.TryParse(strData, out lRefObjId);
                                    if (bLoadDocReferenceDetailInfo && lRefObjId > 0)
                                    {
                                        BritezaObject objRef = null;
                                        // A drawing that references itself reuses its own entity,
                                        // so no load is made.
                                        if (lRefObjId == node.entity.id)
                                        {
                                            objRef = node.entity;
                                        }
                                        else
                                        {

                                            // The referenced object is assumed to have the same
                                            // type as the drawing, and it is loaded from the
                                            // server by id.
                                            objRef = new BritezaObject(lRefObjId, node.entity.type);
                                            WebPersistenceMgr comm = new WebPersistenceMgr(null);
                                            objRef = comm.Load<BritezaObject>(objRef);
                                        }

                                        foreach (KeyValuePair<string, string> kv in objRef.properties)
                                        {
                                            // Properties of the referenced object are copied with
                                            // the "*refInfo_" prefix. Any exception during the
                                            // load or copy is swallowed, so that drawing simply
                                            // lacks these properties and the loop goes on.
                                            node.entity.SetPropVal("*refInfo_" + kv.Key, kv.Value);
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    return _lstNode;
                }

                private void _FillData()
                {
                    ultraGridDoc.Selected.Rows.Clear();
                    ultraGridDoc.Selected.Cells.Clear();

                    // The selection is cleared first, so no row stays selected across the rebind.
                    ultraGridDoc.FillDataTable(m_lstNodeDoc, true);

                    // Must come after the fill, because _LocationSelRow only acts when the grid
                    // row count equals m_lstNodeDoc.Count.
                    _LocationSelRow();
                }

                private void _GetDocRev(BritezaGraphNode nodeDoc)
                {
                    BritezaGraphNode nodeCurItr = PdmWebDRDrawingMgr.DrawingGetCurrentItr(nodeDoc.entity.id);
                    // Stores the creation date of the drawing's current iteration as
                    // "*CurItrCreateTime". This is fetched only on a single-row reload.
                    nodeDoc.entity.SetPropVal("*CurItrCreateTime", nodeCurItr.entity.GetPropVal("creationdate"));
                }

                //刷新全部：从数据库进行刷新
                private void _RefreshAll_Reload()
                {
                    IList<UltraGridRow> lstRowAll = ultraGridDoc.GetAllVisibleRow();
                    foreach (UltraGridRow row in lstRowAll)
                    {
                        BritezaGraphNode nodeModifyTmp = row.Cells["绑定对象"].Value as BritezaGraphNode;
                        // Each visible row's node is announced as deleted before the reload. Nodes
                        // that come back are added again by the fill that follows.
                        OnTrigger_EventObjectDeleted(nodeModifyTmp);
                    }
                    // Replaces m_lstNodeDoc and rebinds the grid. The flag set by a location
                    // request can make _InitData keep the current list instead.
                    _InitData();
                    _FillData();
                }

                //刷新行：从数据库进行刷新
                private void _RefreshRow_Reload(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
                {
                    foreach (UltraGridRow row in _lstRow)
                    {
                        _RefreshRow_Reload(row, _bTrrigerEvent);
                    }
                }

                private void _RefreshRow_Reload(UltraGridRow _row, bool _bTrrigerEvent)
                {
                    BritezaGraphNode nodeTmp = _row.Cells["绑定对象"].Value as BritezaGraphNode;
                    WebPersistenceMgr comm = new WebPersistenceMgr(null);
                    // Server values are appended onto the existing entity, so the row's node
                    // object is updated in place rather than replaced.
                    BritezaObject objTmp = comm.Load<BritezaObject>(nodeTmp.entity);
                    nodeTmp.entity.AppendProp(objTmp.properties);
                    IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>() { nodeTmp };
                    // Both helpers return the same node object, so lstNode[0] is still nodeTmp.
                    lstNode = _ReWriteCheckoutInfo(lstNode);
                    lstNode = _ReWriteReferenceInfo(lstNode);
                    // Runs after the rewrites and adds the current-iteration date before the row
                    // is redrawn from the node.
                    _GetDocRev(lstNode[0]);
                    ultraGridDoc.UpdateRowFromObj(_row, lstNode[0]);
                    if (_bTrrigerEvent)
                    {
                        // The event carries the updated node, so other views can redraw from
                        // memory without loading it again.
                        OnTrigger_EventObjectRefreshMemory(nodeTmp);
                    }
                }

                //刷新全部：仅刷新界面
                private void _RefreshAll_Memory(bool _bTrrigerEvent = true)
                {
                    IList<UltraGridRow> lstRowSel = ultraGridDoc.GetSelectedRows();
                    // Only the selected rows are redrawn, not every row.
                    _RefreshRow_Memory(lstRowSel, _bTrrigerEvent);
                }

                //刷新行：仅刷新界面
                private void _RefreshRow_Memory(IList<UltraGridRow> _lstRow, bool _bTrrigerEvent = true)
                {
                    foreach (UltraGridRow row in _lstRow)
                    {
                        _RefreshRow_Memory(row, _bTrrigerEvent);
                    }
                }

                private void _RefreshRow_Memory(UltraGridRow _row, bool _bTrrigerEvent)
                {
                    // Redraws the row from the node already stored in its "绑定对象" cell. Nothing is
                    // fetched.
                    ultraGridDoc.UpdateRowFromObj(_row, _row.Cells["绑定对象"].Value as BritezaGraphNode);
                    if (_bTrrigerEvent)
                    {
                        OnTrigger_EventObjectRefreshMemory(_row.Cells["绑定对象"].Value as BritezaGraphNode);
                    }
                }

                private void _SelectRow(UltraGridRow _row)
                {
                    this.ultraGridDoc.Selected.Rows.Clear();
                    // A null row leaves the grid with no selection. _SetContextMenu relies on this
                    // when the click hits no row.
                    if (_row != null)
                    {
                        _row.Selected = true;
                    }
                }

                private void _LocationSelRow()
                {
                    if (m_objLocation == null)
                    {
                        return;
                    }

                    IList<UltraGridRow> lstRow = ultraGridDoc.GetAllRow();
                    // A count mismatch means the grid does not show the current list yet. The
                    // method returns without clearing m_objLocation, so a later _FillData can
                    // still select the row.
                    if (lstRow.Count != m_lstNodeDoc.Count)
                    {
                        return;
                    }

                    foreach (UltraGridRow row in lstRow)
                    {
                        // Rows are matched by entity id, whereas Virtual_DoLocation matched by key
                        // string.
                        if ((row.Cells["绑定对象"].Value as BritezaGraphNode).entity.id == m_objLocation.id)
                        {
                            _SelectRow(row);
                            break;
                        }
                    }
                    // Cleared after one attempt, whether or not a row was found, so later fills do
                    // not select the row again.
                    m_objLocation = null;
                }

                private int _GetDocCount()
                {
                    string strKeyName = "*Drawing_" + m_strCategory;
                    if (string.IsNullOrEmpty(m_strCategory))
                    {
                        strKeyName = "*DrawingNumall";
                    }
                    // E.g. category "A" reads "*Drawing_A", and an empty category reads
                    // "*DrawingNumall" from the owning entity.
                    return (int)m_nodeData.entity.GetLongPropVal(strKeyName);
                }

                /// <summary>
                /// 说明：用于在界面发生修改后，需要重新计算某项目数量的场景。
                /// </summary>
                private void _UpdateTabName()
                {
                    // Unlike _GetDocCount, this counts the rows now in the grid, so it reflects
                    // rows added or removed on screen.
                    int docCount = ultraGridDoc.Rows.Count;

                    string strTabName = string.Format(string.Format("{0}[{1}]", m_strTabOldName, docCount));
                    // The caption is changed only when the grandparent control is a tab page.
                    // Otherwise nothing happens.
                    UltraTabPageControl ctrlParent = this.Parent.Parent as UltraTabPageControl;
                    if (ctrlParent != null)
                    {
                        ctrlParent.Tab.Text = strTabName;
                    }
                }
                //------------------------------------------------------------




                private void ultraGridDoc_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
                {
                    try
                    {
                        IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
                        IList<UltraGridRow> lstRowTmp = ultraGridDoc.GetSelectedRows();

                        IList<object> lstCurRowSel = new List<object>();

                        foreach (UltraGridRow row in lstRowTmp)
                        {
                            lstNode.Add(row.Cells["绑定对象"].Value as BritezaGraphNode);
                            lstCurRowSel.Add(row);
                        }

                        // An event is raised when a single selected node differs from the previous
                        // single one, or when the number or any of the selected rows changes.
                        if (lstNode.Count == 1 && m_lstNodeDataCurSel.Count == 1)
                        {
                            // E.g. previous [A] and now [A] raise nothing, while previous [A] and
                            // now [B] raise the event.
                            if (lstNode[0] != m_lstNodeDataCurSel[0])
                            {
                                OnTrigger_EventSelectChanged(lstNode, lstCurRowSel);
                            }
                        }
                        else if (lstNode.Count != m_lstNodeDataCurSel.Count || !lstNode.SequenceEqual(m_lstNodeDataCurSel))
                        {
                            OnTrigger_EventSelectChanged(lstNode, lstCurRowSel);
                        }
                        // Stored in the base-class field, so the next change is compared with this
                        // selection.
                        m_lstNodeDataCurSel = lstNode;
                    }
                    catch (Exception eMessage)
                    {
                        BritezaFormMessage.Show(this, eMessage);
                    }
                }

                private void ultraGridDoc_InitializeRow(object sender, InitializeRowEventArgs e)
                {
                    try
                    {
                        UltraGridRow row = e.Row;
                        if (row.Cells["绑定对象"].Value is BritezaGraphNode)
                        {
                            BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                            for (int i = 0; i < row.Cells.Count; i++)
                            {
                                // Only the first visible cell gets the entity's icon, and only in
                                // rows whose "绑定对象" cell holds a graph node.
                                if (row.Cells[i].Hidden == false)
                                {
                                    row.Cells[i].Appearance.Image = new BritezaObjectRef(node.entity).GetImage(emImageSize.defaultsize);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception eMessage)
                    {
                        BritezaFormMessage.Show(this, eMessage);
                    }
                }

                private void ultraGridDoc_MouseDown(object sender, MouseEventArgs e)
                {
                    try
                    {
                        Rectangle rectangleClientSize = (sender as BritezaUltraGrid).DisplayRectangle;
                        // Points on or outside the edges of the grid's display rectangle are
                        // ignored. The comparisons are strict, so the edge itself is excluded.
                        if (e.X <= rectangleClientSize.X || e.X >= (rectangleClientSize.X + rectangleClientSize.Width)
                            || e.Y <= rectangleClientSize.Y || e.Y >= (rectangleClientSize.Y + rectangleClientSize.Height))
                        {
                            return;
                        }

                        // Only a single right click builds the menu.
                        if (e.Button == MouseButtons.Right && e.Clicks == 1)
                        {
                            _SetContextMenu(e.Location);
                        }
                    }
                    catch (Exception eMessage)
                    {
                        BritezaFormMessage.Show(this, eMessage);
                    }
                }

                private void _SetContextMenu(Point _eLocation)
                {
                    // The grid's own menu is cleared, and the menu built below is set on the form.
                    ultraGridDoc.ContextMenuStrip = null;

                    //获取鼠标点击处的数据
                    Infragistics.Win.UIElement uie = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(_eLocation);

                    UltraGridRow row = null;
                    UltraGridCell cell = uie.SelectableItem as UltraGridCell;
                    if (cell != null)
                    {
                        row = cell.Row;
                    }
                    else
                    {
                        row = uie.SelectableItem as UltraGridRow;
                    }

                    //处理没有选中行的情况
                    IList<UltraGridRow> lstRowSel = ultraGridDoc.GetSelectedRows();
                    // Right-clicking a row outside the selection selects only that row.
                    // Right-clicking a selected row keeps a multi-row selection.
                    if (!lstRowSel.Contains(row))
                    {
                        _SelectRow(row);
                    }

                    // Read again because _SelectRow may just have changed the selection, and the
                    // menu key depends on it.
                    lstRowSel = ultraGridDoc.GetSelectedRows();

                    string strContextMenuMethod = "";

                    if (lstRowSel.Count > 0)
                    {
                        string strKeyNameSel = "对象界面_通用对象_图纸列表_选中";
                        if (m_strCategory.Length > 0)
                        {
                            strKeyNameSel = strKeyNameSel + "_" + m_strCategory;
                        }
                        strContextMenuMethod = strKeyNameSel;
                    }
                    else
                    {

                        string strKeyNameUnSel = "对象界面_通用对象_图纸列表_未选中";
                        if (m_strCategory.Length > 0)
                        {
                            strKeyNameUnSel = strKeyNameUnSel + "_" + m_strCategory;
                        }
                        strContextMenuMethod = strKeyNameUnSel;
                    }

                    //右键菜单
                    IList<object> lstParam = new List<object>();
                    lstParam.Add(this);
                    lstParam.Add(lstRowSel);

                    // The "PDM" menu for the chosen key receives this form and the selected rows
                    // as parameters.
                    BritezaContextMenuStrip contextMenu = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu("PDM", strContextMenuMethod, lstParam) as BritezaContextMenuStrip;

                    // A double click reads this property right after calling this method to find
                    // the default item.
                    this.ContextMenuStrip = contextMenu;
                }

                private void ultraGridDoc_MouseDoubleClick(object sender, MouseEventArgs e)
                {
                    try
                    {
                        Rectangle rectangleClientSize = (sender as BritezaUltraGrid).DisplayRectangle;
                        if (e.X <= rectangleClientSize.X || e.X >= (rectangleClientSize.X + rectangleClientSize.Width)
                            || e.Y <= rectangleClientSize.Y || e.Y >= (rectangleClientSize.Y + rectangleClientSize.Height))
                        {
                            return;
                        }

                        Infragistics.Win.UIElement uie = ultraGridDoc.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));

                        UltraGridRow row = null;
                        UltraGridCell cell = uie.SelectableItem as UltraGridCell;
                        if (cell != null)
                        {
                            row = cell.Row;
                        }
                        else
                        {
                            row = uie.SelectableItem as UltraGridRow;
                        }

                        if (row == null || row.Cells["绑定对象"].Value == null)
                        {
                            return;
                        }
                        BritezaGraphNode node = row.Cells["绑定对象"].Value as BritezaGraphNode;
                        // The double-click event is raised even when context menus are not
                        // supported.
                        OnTrigger_EventNodeDoubleClick(node);

                        // Without context-menu support, no menu is built and no default action
                        // runs.
                        if (!Virtual_SupportContextMenu())
                        {
                            return;
                        }

                        _SetContextMenu(e.Location);

                        BritezaContextMenuStrip contextMenu = this.ContextMenuStrip as BritezaContextMenuStrip;
                        // Building the menu also selects the clicked row, so the default item acts
                        // on the double-clicked drawing.
                        if (contextMenu != null && contextMenu.DoubleItem != null)
                        {
                            contextMenu.DoubleItem.DoClickAction();
                        }
                    }
                    catch (Exception eMessage)
                    {
                        BritezaFormMessage.Show(this, eMessage);
                    }
                }

                public void RefreshRow_Reload(IList<UltraGridRow> _lstRow)
                {
                    // Null or empty input reloads every row from the server and then recounts the
                    // tab caption from the grid.
                    if (_lstRow == null || _lstRow.Count == 0)
                    {
                        _RefreshAll_Reload();
                        _UpdateTabName();
                    }
                    else
                    {
                        _RefreshRow_Reload(_lstRow, true);
                    }
                }

                public void RefreshRow_Memory(IList<UltraGridRow> _lstRow)
                {
                    if (_lstRow == null || _lstRow.Count == 0)
                    {
                        // Null or empty input redraws the selected rows, not the whole grid.
                        _RefreshAll_Memory();
                    }
                    else
                    {
                        _RefreshRow_Memory(_lstRow, true);
                    }
                }

                //仅刷新界面
                public void RefreshRemove(IList<UltraGridRow> _lstRow)
                {
                    if (_lstRow == null || _lstRow.Count == 0)
                    {
                        return;
                    }
                    foreach (UltraGridRow row in _lstRow)
                    {
                        // The argument false deletes each row from the grid without a confirmation
                        // prompt. Only the display changes; m_lstNodeDoc is left as it is.
                        row.Delete(false);
                    }
                    ultraGridDoc.Selected.Rows.Clear();
                    _UpdateTabName();
                    // Raised with null lists so listeners treat the selection as empty after the
                    // removal.
                    OnTrigger_EventSelectChanged(null, null);
                }
                //------------------------------------------------------------
            }
        }
    }
}
