/*
 * Client proxy for the workflow engine. Every method forwards its arguments, in order, to the
 * server operation of the same name and returns the reply as the requested type; list replies are
 * requested as List<BritezaObject> and handed out as IList. The node-list calls feed the calls
 * that move an instance: a nodeid of "0" from GetStartNodeToNodes or GetCanSubmitNodes leads to
 * the V2 variants, which take a map from node to accepters, and an empty GetCanSubmitNodes result
 * leads to FinishTask or to SubmitTask with target 0.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.WebServiceMgr
{
    /// <summary>
    /// 工作流引擎服务：流程模板与节点、启动、提交、结束、移交、抄送、优先级、处理轨迹、评论、关联对象、流程页面地址。
    /// 每个方法是一次同名的服务器调用。节点号 = 流程号 + 两位步骤号（开始节点为 流程号 + "01"）；
    /// 本引擎中 workid 与 wfinstanceid 相同，均为流程实例号。
    /// </summary>
    public class WebWorkflowMgr
    {
        /// <summary>
        /// Service name passed as the first argument of every call.
        /// </summary>
        const string SERVICE = "WebWorkflowMgr";

        BritezaObject m_objRole;

        public WebWorkflowMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebWorkflowMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        #region 模板与节点

        /// <summary>可发起的流程模板（type 为 GetCanStartTask：no、name、note = 适用的对象类型，空为全部）</summary>
        public IList<BritezaObject> GetCanStartFlow()
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetCanStartFlow");
        }

        /// <summary>流程图页面地址</summary>
        public string GetFlowTemplateURL(string _strFlowNo)
        {
            // Returns only an address; showing the page is left to the caller, for instance
            // through ChromeControlHelper.NewChrome.
            return WebServiceHelper.Call<string>(SERVICE, "GetFlowTemplateURL", _strFlowNo);
        }

        /// <summary>开始节点可发送到的节点；nodeid 为 "0" 的项表示分流（可多选节点）</summary>
        public IList<BritezaObject> GetStartNodeToNodes(string _strFlowNo)
        {
            // When an entry has nodeid "0", the user may pick several nodes and start through
            // StartTaskV2 with a map; otherwise StartTask is used with one node.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetStartNodeToNodes", _strFlowNo);
        }

        /// <summary>模板的全部节点：nodeid、name、NodePosType（0 开始）、DeliveryWay、SelectorModel、ToDoListModel、RunModel、ccrole</summary>
        public IList<BritezaObject> GetAllNodesFromTemplate(string _strFlowNo)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetAllNodesFromTemplate", _strFlowNo);
        }

        /// <summary>
        /// Node ids are plain ints built from the flow number and a two-digit step, so step 3 of
        /// flow 12 is 1203.
        /// </summary>
        public BritezaObject GetNodeInformation(int _nNodeID)
        {
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "GetNodeInformation", _nNodeID);
        }

        /// <summary>节点的抄送方式（WorkflowEnum.CCRole 的值，"0" 为不抄送）</summary>
        public string GetCCType(int _nNodeID)
        {
            // The reply is a string, not a number, so it is compared with "0" to tell whether the
            // node copies anyone at all.
            return WebServiceHelper.Call<string>(SERVICE, "GetCCType", _nNodeID);
        }

        /// <summary>节点绑定的人员</summary>
        public IList<BritezaObject> GetNodeAccepters(int _nNodeID)
        {
            // The node's DeliveryWay (see emAccepterSetType) and SelectorModel (see
            // emAccepterSelectorModel), read from GetAllNodesFromTemplate, tell between this list
            // and the two graph calls below.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetNodeAccepters", _nNodeID);
        }

        /// <summary>可选接收人：部门（含下级部门与人员）的图</summary>
        public BritezaGraph GetNodeAcceptersBindDept(int _nNodeID)
        {
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "GetNodeAcceptersBindDept", _nNodeID);
        }

        /// <summary>可选接收人：每人一个根的图</summary>
        public BritezaGraph GetNodeAcceptersBindEmp(int _nNodeID)
        {
            return WebServiceHelper.Call<BritezaGraph>(SERVICE, "GetNodeAcceptersBindEmp", _nNodeID);
        }

        /// <summary>“与指定节点的人员相同”的节点：本实例中处理过指定节点的人</summary>
        public IList<BritezaObject> GetSpecNodeAccepters(int _nWorkID, int _nNodeID)
        {
            // The arguments are the work id, then the node id; both are ints, so swapping them
            // still compiles.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetSpecNodeAccepters", _nWorkID, _nNodeID);
        }

        /// <summary>合流节点上已选定的接收人（先到的分支所选）</summary>
        public IList<BritezaObject> GetTaskMergeNodeAccepters(int _nWorkID, int _nFromNodeID, int _nToNodeID)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetTaskMergeNodeAccepters", _nWorkID, _nFromNodeID, _nToNodeID);
        }

        /// <summary>启动时为该节点预设的接收人</summary>
        public IList<BritezaObject> GetWorkNodeAccepters(int _nWFInstanceID, int _nNodeID)
        {
            // Reads back what StartTask or StartTaskV2 stored for this node from
            // _dictPresetAccepters.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetWorkNodeAccepters", _nWFInstanceID, _nNodeID);
        }

        /// <summary>当前节点可提交到的节点；空表示最后一个节点（只能结束），nodeid 为 "0" 的项表示分流</summary>
        public IList<BritezaObject> GetCanSubmitNodes(string _strFlowNo, int _nWorkID, int _nNodeID, int _nFID)
        {
            // An empty list means the current node is the last, so the instance goes on with
            // FinishTask or with SubmitTask and _nToNodeID 0; an entry with nodeid "0" leads to
            // SubmitTaskV2.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetCanSubmitNodes", _strFlowNo, _nWorkID, _nNodeID, _nFID);
        }

        #endregion

        #region 启动、提交、结束、移交、删除

        /// <summary>启动流程并发送到一个节点</summary>
        /// <param name="_listRelated">关联的对象，可为 null</param>
        /// <param name="_nFID">父流程实例号，没有为 0</param>
        /// <param name="_dictPresetAccepters">后续节点预设的接收人：节点号 -> 工号串，可为 null</param>
        /// <param name="_nPriority">优先级：0 普通，1 紧急</param>
        /// <returns>流程实例（workid、wfinstanceid、fk_flow、fk_node、title ...）</returns>
        public BritezaObject StartTask(string _strFlowNo, string _strFlowName, int _nToNodeID, string _strToNodeName, string _strAcceptersStaffno,
            IList<BritezaObject> _listRelated, int _nFID, IDictionary<string, string> _dictPresetAccepters, string _strTitle, int _nPriority = 0)
        {
            // The returned object carries workid and wfinstanceid, one and the same number, which
            // SubmitTask, TransferTask and the later calls take.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "StartTask", _strFlowNo, _strFlowName, _nToNodeID, _strToNodeName, _strAcceptersStaffno,
                _listRelated, _nFID, _dictPresetAccepters, _strTitle, _nPriority);
        }

        /// <summary>启动流程并同时发送到多个节点（分流）</summary>
        /// <param name="_strToNodes">目标节点名（显示用）</param>
        /// <param name="_dictToNodesAccepters">目标节点号 -> 工号串</param>
        public BritezaObject StartTaskV2(string _strFlowNo, string _strFlowName, string _strTitle, string _strToNodes, IList<BritezaObject> _listRelated,
            int _nFID, IDictionary<string, string> _dictToNodesAccepters, IDictionary<string, string> _dictPresetAccepters, int _nPriority = 0)
        {
            // _strToNodes is only display text; the real targets come from the keys of
            // _dictToNodesAccepters, one entry per target node id such as "1202" and "1203".
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "StartTaskV2", _strFlowNo, _strFlowName, _strTitle, _strToNodes, _listRelated,
                _nFID, _dictToNodesAccepters, _dictPresetAccepters, _nPriority);
        }

        /// <summary>设置实例优先级：0 普通，1 紧急</summary>
        public void SetTaskPriority(int _nWorkID, int _nPriority)
        {
            // The same scale as the _nPriority argument of StartTask, which defaults to 0.
            WebServiceHelper.Call(SERVICE, "SetTaskPriority", _nWorkID, _nPriority);
        }

        /// <summary>抄送</summary>
        /// <param name="_strCCToPersons">抄送人工号串</param>
        /// <param name="_strCCToRoles">抄送的角色名串（其成员都抄送），可为空</param>
        /// <returns>抄送结果说明</returns>
        public string CCTask(int _nWorkID, int _nNodeID, string _strTitle, string _strMsg, string _strCCToPersons, string _strCCToRoles)
        {
            // Persons and roles are both passed as plain strings; with an empty role string, only
            // the listed persons are copied.
            return WebServiceHelper.Call<string>(SERVICE, "CCTask", _nWorkID, _nNodeID, _strTitle, _strMsg, _strCCToPersons, _strCCToRoles);
        }

        /// <summary>提交当前用户在 _nNodeID 上的待办到一个节点；_nToNodeID 为 0 表示在最后一个节点提交</summary>
        public BritezaObject SubmitTask(string _strFlowNo, int _nWorkID, int _nWFInstanceID, int _nNodeID, int _nToNodeID, string _strToNodeName,
            string _strAcceptersStaffno, string _strComment)
        {
            // The work id and the instance id are passed separately, though the engine uses the
            // same number for both, the values BritezaFormWFTask.m_objTask carries as workid and
            // wfinstanceid.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "SubmitTask", _strFlowNo, _nWorkID, _nWFInstanceID, _nNodeID, _nToNodeID, _strToNodeName,
                _strAcceptersStaffno, _strComment);
        }

        /// <summary>提交到多个节点（分流）：节点号 -> 工号串</summary>
        public BritezaObject SubmitTaskV2(string _strFlowNo, int _nWorkID, int _nWFInstanceID, int _nNodeID, string _strToNodes,
            IDictionary<string, string> _dictToNodesAccepters, string _strComment)
        {
            // The V2 form has no single target name or accepter string; the map's keys are the
            // target node ids as strings.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "SubmitTaskV2", _strFlowNo, _nWorkID, _nWFInstanceID, _nNodeID, _strToNodes,
                _dictToNodesAccepters, _strComment);
        }

        /// <summary>结束流程：完成当前用户在最后节点上的待办，没有其他待办时流程结束</summary>
        public BritezaObject FinishTask(string _strFlowNo, int _nWorkID, string _strMsg, object _objReserve)
        {
            // _objReserve is forwarded unchanged to the server along with the message.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "FinishTask", _strFlowNo, _nWorkID, _strMsg, _objReserve);
        }

        /// <summary>把当前用户在节点上的待办移交给另一人</summary>
        /// <returns>接收人姓名</returns>
        public string TransferTask(string _strFlowNo, int _nFID, int _nWorkID, int _nWFInstanceID, int _nNodeID, string _strToStaffno, string _strComment)
        {
            // Sends the parent id (_nFID) as well as the work and instance ids; the reply is the
            // receiver's name, not an object.
            return WebServiceHelper.Call<string>(SERVICE, "TransferTask", _strFlowNo, _nFID, _nWorkID, _nWFInstanceID, _nNodeID, _strToStaffno, _strComment);
        }

        /// <summary>删除流程实例：_nDeleteFlag 为 1 时连同全部记录删除，否则标记为删除</summary>
        public void DeleteTask(string _strFlowNo, int _nWFInstanceID, string _strReason, int _nDeleteFlag)
        {
            // Any flag other than 1, including 0, only marks the instance as deleted; 1 removes it
            // with all its records.
            WebServiceHelper.Call(SERVICE, "DeleteTask", _strFlowNo, _nWFInstanceID, _strReason, _nDeleteFlag);
        }

        #endregion

        #region 轨迹、评论、关联对象、页面

        /// <summary>流程日志页面地址</summary>
        public string GetFlowTrackURL(string _strFlowNo, int _nWorkID, int _nNodeID, int _nFID)
        {
            return WebServiceHelper.Call<string>(SERVICE, "GetFlowTrackURL", _strFlowNo, _nWorkID, _nNodeID, _nFID);
        }

        /// <summary>流程轨迹图页面地址</summary>
        public string GetFlowTruckURL(string _strFlowNo, int _nWorkID, int _nNodeID, int _nFID)
        {
            // GetFlowTrackURL (log) and GetFlowTruckURL (track diagram) differ by one letter but
            // call different server operations with the same four arguments.
            return WebServiceHelper.Call<string>(SERVICE, "GetFlowTruckURL", _strFlowNo, _nWorkID, _nNodeID, _nFID);
        }

        /// <summary>处理轨迹：MyPK、ActionTypeText、NDFromT、NDToT、EmpFrom、EmpFromT、EmpToT、Msg、RDT</summary>
        public IList<BritezaObject> GetTaskComment(int _nWFInstanceID)
        {
            // Each entry carries MyPK, the key DeleteComment takes to remove that entry.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetTaskComment", _nWFInstanceID);
        }

        /// <summary>清除自己写的一条处理意见；成功时返回含“删除成功”的文字</summary>
        public string DeleteComment(string _strFlowNo, string _strMyPK)
        {
            // Success is visible only in the returned text, which then contains “删除成功”.
            return WebServiceHelper.Call<string>(SERVICE, "DeleteComment", _strFlowNo, _strMyPK);
        }

        /// <summary>任务（SysTask）的评论（SysTaskComment：text、creator、creationdate）</summary>
        public IList<BritezaObject> GetComments(BritezaObject _objSysTask)
        {
            // These comments hang on the task object itself rather than on an instance number,
            // unlike GetTaskComment.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetComments", _objSysTask);
        }

        /// <summary>给任务加一条评论，返回评论对象</summary>
        public BritezaObject AddComment(BritezaObject _objSysTask, string _strText)
        {
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "AddComment", _objSysTask, _strText);
        }

        /// <summary>流程实例关联的对象</summary>
        public IList<BritezaObject> GetTaskAssociatedObject(int _nWFInstanceID, IList<BritezaFilterItem> _lstFilter)
        {
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetTaskAssociatedObject", _nWFInstanceID, _lstFilter);
        }

        public void AddTaskAssociatedObject(int _nWFInstanceID, int _nNodeID, string _strNodeName, IList<BritezaObject> _listObject)
        {
            // Adds related objects and, in the method below, removes them, recording by id and
            // name which node made the change.
            WebServiceHelper.Call(SERVICE, "AddTaskAssociatedObject", _nWFInstanceID, _nNodeID, _strNodeName, _listObject);
        }

        public void DeleteTaskAssociatedObject(int _nWFInstanceID, int _nNodeID, string _strNodeName, IList<BritezaObject> _listObject)
        {
            WebServiceHelper.Call(SERVICE, "DeleteTaskAssociatedObject", _nWFInstanceID, _nNodeID, _strNodeName, _listObject);
        }

        /// <summary>关联了该对象的流程实例（type SysTask）</summary>
        public IList<BritezaObject> GetDocReleatedTask(BritezaObject _objDoc)
        {
            // The reverse lookup of GetTaskAssociatedObject: it goes from an object to the
            // instances that relate it.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "GetDocReleatedTask", _objDoc);
        }

        #endregion
    }
}
