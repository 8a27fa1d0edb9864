/*
 * A dialog that launches a workflow for a report. On load it hosts a three-step tab: fill the
 * report, choose the flow, choose the node. When the tab raises its save event with the three step
 * results, the handler unpacks and checks each one and starts a workflow instance on the server.
 * It then stores the report in MongoDB under the new instance id and, if CC receivers were chosen,
 * sends a CC task. If storing the report fails, the handler deletes the instance it just started
 * and shows an error. When the launch succeeds, the instance is kept for WFInstance and the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.ThirdParty.ChromeControl;
using Briteza.Workflow.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.Global;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.FormsEx;
namespace Briteza.Workflow.CommonUI
{
    public partial class FormLaunchFlowOfReport : BritezaForm
    {
        #region 属性及变量
        /// <summary>
        /// Stays null until a launch succeeds, so callers reading it after the dialog closes can
        /// tell success from cancel or failure.
        /// </summary>
        public BritezaObject WFInstance
        {
            get
            {
                return m_jobjWfInstance;
            }
        }

        BritezaObject m_jobjWfInstance      =   null;

        #endregion

        #region 构造函数
        /// <summary>
        /// Kept only so Load can pass them to the report-filling step.
        /// </summary>
        object m_reportInit;
        string m_strReportTemplate;

        public FormLaunchFlowOfReport(string _strReportTemplate, object _reportInit)
        {
            InitializeComponent();
            m_reportInit = _reportInit;
            m_strReportTemplate = _strReportTemplate;
        }
        #endregion
        private void FormLaunchFlowOfReport_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                #region 实现步骤tab

                // The save handler reads _Result[0], [1] and [2] as the report, the flow template
                // and the node choice, which matches the order the steps are added here.
                BritezaStepTab JStepTab = new BritezaStepTab(emStepTabType.TabControl);
                JStepTab.AddStepForm(new FormFillReport(m_strReportTemplate, m_reportInit));            //填报表
                JStepTab.AddStepForm(new FormChooseReportFlow());                                       //选流程
                JStepTab.AddStepForm(new FormChooseFlowNode());                                         //选节点
                JStepTab.Event_Save += new BritezaStepTab.delegateSave(JStepTab_Event_Save);

                // Replacing everything on the form leaves the step tab as the only content.
                this.Controls.Clear();
                this.Controls.Add(JStepTab);
                #endregion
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

        void JStepTab_Event_Save(IList<object> _Result)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Exactly one result per step is expected; any other count stops the launch before
                // anything reaches the server.
                if (_Result.Count != 3)
                    throw new ITMException(emErrorCodeLevel.Error, "数据保存异常！");

                dynamic report = this._GetReport(_Result[0]);

                BritezaObject jobjWfTemplate    =   this._GetWorkFlowTemplate(_Result[1]);


                bool isDivideFlow;
                string strTitle = "";
                string strCC2Person = "";
                Dictionary<string, string> dctToMulNodesUser;//发送流程节点的节点用户字典
                string strMulNodes = "", strToSingleNodeUser = "", strSingleNode = "";
                int nToNodeID = 0;//如果nToNodeID为0，则表示是分流

                this._GetNodeInfo(_Result[2], out isDivideFlow, out strTitle, out strCC2Person,
                    out dctToMulNodesUser, out strMulNodes, out strToSingleNodeUser, out strSingleNode, out nToNodeID);


                //开始启动
                BritezaObject jobjWfInstance    =   null;

                if (isDivideFlow)
                {
                    jobjWfInstance = this._StartDivideWorkFlow(jobjWfTemplate, strTitle, strMulNodes, dctToMulNodesUser);
                }
                else
                {
                    jobjWfInstance = this._StartWorkFlow(jobjWfTemplate, strTitle, nToNodeID, strSingleNode, strToSingleNodeUser);
                }

                

                // The report can only be stored after the instance exists, because its instance id
                // is the storage key.
                if (this._SaveReportInfo(jobjWfInstance, report))
                {
                    // The CC node id is built the same way as in FormChooseFlowNode._SetCCList,
                    // with "01" appended to the flow number (e.g. "12" gives 1201), and the title
                    // is sent in two parameters.
                    if (!string.IsNullOrEmpty(strCC2Person))
                        new WebWorkflowMgr(null).CCTask(int.Parse(jobjWfInstance.GetPropVal("wfinstanceid")), int.Parse(jobjWfTemplate.GetPropVal("no") + "01"), strTitle, strTitle, strCC2Person, "");
                    m_jobjWfInstance = jobjWfInstance;
                    BritezaFormMessage.Show(this, "流程启动成功！", emMessageType.Information);
                    this.Close();
                }
                else
                {
                    //添加的时候，发送不成功，原来的流程要删除
                    WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
                    // The last argument 1 and the reason text go to the server with the delete;
                    // the exception thrown next still reaches the catch below and is shown.
                    webWorkflowMgr.DeleteTask(jobjWfTemplate.GetPropVal("no"),
                     int.Parse(jobjWfInstance.GetPropVal("wfinstanceid")), "启动报表流程时保存报表进MongoDB失败，删除流程！", 1);
                    throw new
                    ITMException(emErrorCodeLevel.Exception, "启动报表流程时保存报表进MongoDB失败，请检查MongoDB设置！");
                }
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
        /// The report step's result must be a two-element array; only the first element is used,
        /// and it must not be null.
        /// </summary>
        private object _GetReport(object _obj)
        {
            object[] reports = _obj as object[];
            if (reports == null || reports.Length != 2)
            {
                throw new ITMException(emErrorCodeLevel.Error, "报表数据保存异常！");
            }

            object report = reports[0];

            if (report == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "报表数据保存异常！");
            }

            return report;
        }

        private BritezaObject _GetWorkFlowTemplate(object _obj)
        {
            object obj  =   _obj;
            if (obj == null || !(obj is BritezaObject))
                throw new ITMException(emErrorCodeLevel.Error, "流程模板选择异常！");

            return obj as BritezaObject;
        }

        /// <summary>
        /// Checks and unpacks the array built by FormChooseFlowNode.Save. The first element must be
        /// a bool; a divided flow needs 5 elements and a single-node flow 6. Every out value is
        /// given a default first, so the branch that doesn't set an output leaves it empty, e.g. a
        /// single-node flow returns an empty dictionary and an empty node list.
        /// </summary>
        private void _GetNodeInfo(object _obj, out bool _isDivideFlow, out string _strTitle, out string _strCC2Person, 
            out Dictionary<string, string> _dctToMulNodesUser, out string _strMulNodes, 
            out string _strToSingleNodeUser, out string _strSingleNode, out int _nToNodeID)
        {
            if (_obj == null || !(_obj is object[]))
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");

            object[] objs = _obj as object[];
            if (objs.Length == 0)
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");

            _isDivideFlow = false;
            _strTitle = "";
            _strCC2Person = "";
            _dctToMulNodesUser = new Dictionary<string, string>();
            _strMulNodes = "";
            _strToSingleNodeUser = "";
            _strSingleNode = "";
            _nToNodeID = 0;

            if (!(objs[0] is bool))
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");

            _isDivideFlow = (bool)objs[0];
            if (_isDivideFlow)
            {
                if (objs.Length != 5)
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");

                _strTitle = objs[1] as string;
                _dctToMulNodesUser = objs[2] as Dictionary<string, string>;
                _strMulNodes = objs[3] as string;
                _strCC2Person = objs[4] as string;

                if (_dctToMulNodesUser == null || string.IsNullOrEmpty(_strMulNodes))
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
            }
            else
            {
                if (objs.Length != 6)
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");

                _strTitle = objs[1] as string;
                _strToSingleNodeUser = objs[2] as string;
                _strSingleNode = objs[3] as string;
                // Unboxes directly, so a non-int element throws InvalidCastException, which the
                // save handler's catch shows like the other errors.
                _nToNodeID = (int)objs[4];
                _strCC2Person = objs[5] as string;

                if (string.IsNullOrEmpty(_strSingleNode) || string.IsNullOrEmpty(_strToSingleNodeUser)
                    || _nToNodeID == 0)
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
            }
        }

        /// <summary>
        /// 启动工作流
        /// </summary>
        /// <returns></returns>
        private BritezaObject _StartDivideWorkFlow(BritezaObject _jobjWfTemplate, string _strTitle, 
            string _strMulNodes, Dictionary<string, string> _dctToMulNodesUser, Dictionary<string, string> _dctPresetNodesAccepters = null)
        {
            BritezaObject jobjWfInstance = null;
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            try
            {
                // Starts an instance sent to several nodes at once. The null, the zeros and the
                // optional preset-receiver dictionary are passed through unchanged.
                jobjWfInstance = webWorkflowMgr.StartTaskV2(_jobjWfTemplate.GetPropVal("no"),
                    _jobjWfTemplate.GetPropVal("name"), _strTitle, _strMulNodes, null, 0, _dctToMulNodesUser, _dctPresetNodesAccepters, 0);
            }
            catch (Exception upEx)
            {
                //为了解决随机出现的错误。因为出现的时间不定，代码上也不能确认出错算法。所以这里批量添加
                if (upEx.Message.Contains("系统已经尝试做了数据修复，请您再发送一次，如果问题仍然存在请联系管理员"))
                {
                    // Retries only once, and only when the server's message contains its
                    // data-repair text; a second failure, or any other error, goes up to the save
                    // handler.
                    jobjWfInstance = webWorkflowMgr.StartTaskV2(_jobjWfTemplate.GetPropVal("no"),
                    _jobjWfTemplate.GetPropVal("name"), _strTitle, _strMulNodes, null, 0, _dctToMulNodesUser, _dctPresetNodesAccepters, 0);
                }
                else throw;
            }
            return jobjWfInstance;
        }

        private BritezaObject _StartWorkFlow(BritezaObject _jobjWfTemplate, string _strTitle, 
            int _nToNodeID, string _strSingleNode, string _strSingleNodeUser, 
            Dictionary<string, string> _dctPresetNodesAccepters = null)
        {
            BritezaObject jobjWfInstance    =   null;
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            
            try
            {
                jobjWfInstance = webWorkflowMgr.StartTask(_jobjWfTemplate.GetPropVal("no"),
                 _jobjWfTemplate.GetPropVal("name"), _nToNodeID, _strSingleNode, _strSingleNodeUser,
                 null, 0, _dctPresetNodesAccepters, _strTitle, 0);
            }
            catch (Exception upEx)
            {
                //为了解决随机出现的错误。因为出现的时间不定，代码上也不能确认出错算法。所以这里批量添加
                if (upEx.Message.Contains("系统已经尝试做了数据修复，请您再发送一次，如果问题仍然存在请联系管理员"))
                {
                    // Same single retry as in _StartDivideWorkFlow, but for a start sent to one
                    // node.
                    jobjWfInstance = webWorkflowMgr.StartTask(_jobjWfTemplate.GetPropVal("no"),
                    _jobjWfTemplate.GetPropVal("name"), _nToNodeID, _strSingleNode, _strSingleNodeUser,
                    null, 0, _dctPresetNodesAccepters, _strTitle, 0);
                }
                else throw;
            }
            
            return jobjWfInstance;
        }

        /// <summary>
        /// Shows the exception here and returns false instead of throwing, so the caller can delete
        /// the new instance before raising its own error.
        /// </summary>
        private bool _SaveReportInfo(BritezaObject _jobjWfInstance, dynamic _report)
        {
            WebMongodbMgr   webMongodbMgr   =   new WebMongodbMgr();
            try
            {
                // The instance id is read again from the returned instance, so a null instance
                // would fail here and end in the catch below.
                webMongodbMgr.MongoDBInsert(_jobjWfInstance.GetPropVal("wfinstanceid"), _report, "form");
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return false;
            }
            return true;
        }
    }
}
