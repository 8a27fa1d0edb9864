/*
 * Runs a dialog that starts a workflow for a report. On load it builds a step tab of three steps
 * in order: fill the report, choose a flow template, choose the target nodes. When the tab raises
 * its save event with one result per step, the handler unpacks each result and starts either a
 * divided flow or a single-node flow. It then inserts the report data under the business KeyString
 * and the new instance id, and sends a CC when one was chosen. The flow is started before the
 * report is saved because the insert needs the instance id. If the insert fails, the just-started
 * task is deleted. WFInstance exposes the instance only after every step has succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Workflow.Global;
using Briteza.Workflow.WebServiceMgr;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 启动winform报表的流程
    /// </summary>
    public class FormLaunchFlowOfWinformReport : BritezaForm
    {
        private object m_reportInit;
        private string m_strKeyString;
        private string[] m_strParams;
        private string m_strReportTemplate;

        /// <summary>
        ///  流程实体
        /// </summary>
        public BritezaObject WFInstance { get { return m_jobjWfInstance; } }

        private BritezaObject m_jobjWfInstance = null;

        private IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_reportInit">报表初始化数据</param>
        /// <param name="_strKeyString">业务表KeyString</param>
        /// <param name="_strReportTemplate">报表模板，配置文件中的key</param>
        /// <param name="_strParams">报表其它参数</param>
        public FormLaunchFlowOfWinformReport(object _reportInit, string _strKeyString, string _strReportTemplate, params string[] _strParams)
        {
            InitializeComponent();
            m_reportInit = _reportInit;
            m_strKeyString = _strKeyString; //keyString
            m_strReportTemplate = _strReportTemplate;
            m_strParams = _strParams; //报表其它参数截
        }


        /// <summary>
        /// Runs once on Load, which InitializeComponent wires up, so the step forms are created
        /// only when the dialog is shown.
        /// </summary>
        private void FormLaunchFlowOfWinformReport_Load(object sender, EventArgs e)
        {
            //初始化
            this.Cursor = Cursors.WaitCursor;
            try
            {
                BritezaStepTab jStepTab = new BritezaStepTab(emStepTabType.TypeStep);
                // The order these steps are added sets the order of the save result: index 0 is
                // the report, 1 the template and 2 the node choice, as JStepTab_Event_Save
                // expects.
                jStepTab.AddStepForm(new FormFillWinformReport(m_reportInit, m_strReportTemplate, m_strParams)); //添加填写报表
                jStepTab.AddStepForm(new FormChooseReportFlow()); //添加选择流程模板
                jStepTab.AddStepForm(new FormChooseFlowNode()); //添加选择节点
                //完成事件
                jStepTab.Event_Save += JStepTab_Event_Save;
                // Clearing first makes the step tab the dialog's only content.
                Controls.Clear();
                Controls.Add(jStepTab);
            }
            catch (Exception ex)
            {
                // Errors while building the steps are shown to the user and are not rethrown, and
                // the finally block restores the cursor either way.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// jStepTab完成事件，需要锁屏，DB要处理
        /// </summary>
        /// <param name="_Result">各步骤返回的结果</param>
        private void JStepTab_Event_Save(IList<object> _Result)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Each of the three steps must contribute exactly one result.
                if (_Result.Count != 3)
                {
                  throw new ITMException(emErrorCodeLevel.Error, "数据保存异常！");
                }
                JObject report=_GetReport(_Result[0]);
                BritezaObject jWfTemplate=_GetWorkFlowTemplate(_Result[1]);
                bool isDivideFlow; //是否是分流的流程
                string strTitle,strCC2Person, strMulNodes, strToSingleNodeUser, strSingleNode; //当分流时：分流的节点，当不分流时，strSingleNode是流程模板操作的节点
                int nToNodeID;
                Dictionary<string, string> dctToMulNodesUser;
                // Which out values are meaningful depends on isDivideFlow: the multi-node name
                // list and the receiver dictionary apply to a divided flow, while the single node,
                // its receiver and nToNodeID apply to a single-node flow.
                _GetNodeInfo(_Result[2],out isDivideFlow,out strTitle, out strCC2Person, out dctToMulNodesUser,
                             out strMulNodes,out strToSingleNodeUser,out strSingleNode,out nToNodeID); //获得节点信息
                //启动流程
                BritezaObject jobjWfInstance = null;
                if (isDivideFlow)
                {
                    jobjWfInstance = _StartDivideWorkFlow(jWfTemplate, strTitle, strMulNodes, dctToMulNodesUser);
                }
                else
                {
                    jobjWfInstance = _StartWorkFlow(jWfTemplate, strTitle, nToNodeID, strSingleNode, strToSingleNodeUser);
                }
          
                //保存报表
                if (!_SaveFormData(m_strKeyString, jobjWfInstance, strTitle, report))
                {
                    WebWorkflowMgr workflowMgr = new WebWorkflowMgr(null);
                    // int.Parse throws if wfinstanceid is not an integer string, and that
                    // exception then replaces the intended message.
                    workflowMgr.DeleteTask(jWfTemplate.GetPropVal("no"), int.Parse(jobjWfInstance.GetPropVal("wfinstanceid")), "启动报表流程时保存报表失败，删除流程！", 1);
                    throw new Briteza.Base.Global.ITMException(emErrorCodeLevel.Normal, "启动报表流程时保存报表失败，删除流程！");
                }
                if (!string.IsNullOrEmpty(strCC2Person))
                    new WebWorkflowMgr(null).CCTask(int.Parse(jobjWfInstance.GetPropVal("wfinstanceid")), int.Parse(jWfTemplate.GetPropVal("no") + "01"), strTitle, strTitle, strCC2Person, "");
                // Assigned only after the flow, the report data and any CC have all succeeded.
                m_jobjWfInstance = jobjWfInstance;
                BritezaFormMessage.Show(this, "流程启动成功！",emMessageType.Info);
                // The dialog closes only on success. On any failure the catch shows the error and
                // the dialog stays open.
                Close();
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

        //获得报表
        private JObject _GetReport(object _obj)
        {
            // Expects the { report JSON, template key } array written by the fill step. Only index
            // 0 is used here.
            object[] arrObj = _obj as object[];
            if (arrObj == null || arrObj.Length != 2)
            {
                throw new ITMException(emErrorCodeLevel.Error, "报表数据保存异常！");
            }
            JObject report = arrObj[0] as JObject;
            if (report == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "报表数据保存异常！");
            }
            return report;
        }

        //获得流程模板
        private BritezaObject _GetWorkFlowTemplate(object _obj)
        {
            // The flow-choice step's result must be the template object itself, not wrapped in an
            // array.
            object obj = _obj;
            if (obj == null || !(obj is BritezaObject))
            {
                throw new ITMException(emErrorCodeLevel.Error, "流程模板选择异常！");
            }
            return obj as BritezaObject;
        }
        //获得报表配置流程数据
        private void _GetNodeInfo(object _obj,out bool _isDivideFlow,out string _strTitle,out string _strCC2Person,out Dictionary<string, string> _dctToMulNodesUser, 
                                  out string _strMulNodes,out string _strToSingleNodeUser,out string _strSingleNode, out int _nToNodeID)
        {
            // The expected layouts are [true, title, dictionary of node id to receiver, node list,
            // CC] for a divided flow (length 5) and [false, title, receiver, node code, int node
            // id, CC] for a single-node flow (length 6).
            if (_obj == null || !(_obj is object[]))
            {
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
            }
            object[] objArray = _obj as object[];
            if (objArray.Length == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
            }
            // Defaults are assigned here because the out parameters must be set before any normal
            // return. The throws above exit without assigning them, which is allowed.
            _isDivideFlow = false;
            _strTitle = "";
            _strCC2Person = "";
            _dctToMulNodesUser = new Dictionary<string, string>();
            _strMulNodes = "";
            _strToSingleNodeUser = "";
            _strSingleNode = "";
            _nToNodeID = 0;
            if (!(objArray[0] is bool))
            {
                throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
            }
            _isDivideFlow = (bool)objArray[0];
            if (_isDivideFlow) //分流时
            {
                if (objArray.Length != 5)
                {
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
                }
                _strTitle = objArray[1] as string;
                _dctToMulNodesUser = objArray[2] as Dictionary<string, string>; //<节点ID,接收人>，分流时预设的接收人
                _strMulNodes = objArray[3] as string;
                _strCC2Person = objArray[4] as string;
                // Only the dictionary and the node list are required. The title and CC may come
                // through as null from the as-casts.
                if (_dctToMulNodesUser == null || string.IsNullOrEmpty(_strMulNodes))
                {
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
                }
            }
            else //不分流时
            {
                if (objArray.Length != 6)
                {
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
                }
                _strTitle = objArray[1] as string;
                _strToSingleNodeUser = objArray[2] as string;
                _strSingleNode = objArray[3] as string;
                // Unboxing succeeds only for a boxed int. A null or any other boxed type throws
                // here, before the validation below runs.
                _nToNodeID = (int)objArray[4];
                _strCC2Person = objArray[5] as string;
                // A node id of 0 counts as "not chosen" and is rejected together with an empty
                // node code or receiver.
                if (string.IsNullOrEmpty(_strSingleNode) || string.IsNullOrEmpty(_strToSingleNodeUser) || _nToNodeID == 0)
                {
                    throw new ITMException(emErrorCodeLevel.Error, "节点选择数据保存异常，请联系开发人员！");
                }
            }
        }

        /// <summary>
        /// 启动分流的流程
        /// </summary>
        /// <param name="_jobjWfTemplate">流程模板</param>
        /// <param name="_strTitle">流程标题</param>
        /// <param name="_strMulNodes">节点Id列表</param>
        /// <param name="_dctToMulNodesUser">预设置的处理人，key 目标节点ID，value 处理人，多个用;分隔</param>
        /// <param name="_dctPresetNodesAccepters">预设置的处理人，key 节点ID，value 处理人，多个用;分隔</param>
        /// <returns>启动好的流程实例</returns>
        private BritezaObject _StartDivideWorkFlow(BritezaObject _jobjWfTemplate, string _strTitle, string _strMulNodes, Dictionary<string, string> _dctToMulNodesUser, Dictionary<string, string> _dctPresetNodesAccepters = null)
        {
            BritezaObject jWfInstance;
            // A new manager is created for each call and reused only for the single retry below.
            WebWorkflowMgr wfWebServiceMgr = new WebWorkflowMgr(null);
            try
            {
                jWfInstance = wfWebServiceMgr.StartTaskV2(_jobjWfTemplate.GetPropVal("no"), _jobjWfTemplate.GetPropVal("name"), _strTitle,
                                                               _strMulNodes, null, 0, _dctToMulNodesUser, _dctPresetNodesAccepters, 0);
            }
            catch (Exception ex)//此异常是用户操作视角下，偶发的流程服务报错，第二次尝试可用##
            {
                // When the message contains this specific service text, the same call is repeated
                // exactly once and any failure of the retry propagates. Other exceptions are
                // rethrown with their original stack.
                if (ex.Message.Contains("系统已经尝试做了数据修复，请您再发送一次，如果问题仍然存在请联系管理员"))
                    jWfInstance = wfWebServiceMgr.StartTaskV2(_jobjWfTemplate.GetPropVal("no"), _jobjWfTemplate.GetPropVal("name"), _strTitle,
                                                               _strMulNodes, null, 0, _dctToMulNodesUser, _dctPresetNodesAccepters, 0);
                else throw;
            }
            return jWfInstance;
        }
        /// <summary>
        /// 启动普通的流程，不分流
        /// </summary>
        /// <param name="_jobjWfTemplate">流程模板</param>
        /// <param name="_strTitle">流程标题</param>
        /// <param name="_nToNodeID">目标节点ID</param>
        /// <param name="_strSingleNode">操作节点Code</param>
        /// <param name="_strSingleNodeUser">操作节点接收人</param>
        /// <param name="_dctPresetNodesAccepters">预设接收人设置</param>
        /// <returns></returns>
        private BritezaObject _StartWorkFlow(BritezaObject _jobjWfTemplate, string _strTitle,int _nToNodeID,string _strSingleNode,string _strSingleNodeUser, Dictionary<string, string> _dctPresetNodesAccepters = null)
        {
            BritezaObject jWfInstance;
            WebWorkflowMgr workflowMgr = new WebWorkflowMgr(null);
            try
            {
                // StartTask takes the target node id, node code and receiver directly, and the
                // title comes near the end of its parameter list, unlike StartTaskV2.
                jWfInstance = workflowMgr.StartTask(_jobjWfTemplate.GetPropVal("no"), _jobjWfTemplate.GetPropVal("name"), _nToNodeID, _strSingleNode, _strSingleNodeUser,
                                                               null, 0, _dctPresetNodesAccepters, _strTitle, 0);
            }
            catch(Exception ex) //此异常是用户操作视角下，偶发的流程服务报错，第二次尝试可用##
            {
                // Same single-retry rule as the divided start: only this specific message triggers
                // one more attempt.
                if (ex.Message.Contains("系统已经尝试做了数据修复，请您再发送一次，如果问题仍然存在请联系管理员"))
                    jWfInstance = workflowMgr.StartTask(_jobjWfTemplate.GetPropVal("no"), _jobjWfTemplate.GetPropVal("name"), _nToNodeID, _strSingleNode, _strSingleNodeUser,
                                                               null, 0, _dctPresetNodesAccepters, _strTitle, 0);
                else throw;
            }
            return jWfInstance;
        }

        /// <summary>
        /// 保存报表数据
        /// </summary>
        /// <param name="_strKeyString">场景Key</param>
        /// <param name="_jobjWfInstance">流程实体</param>
        /// <param name="_strTitle">标题</param>
        /// <param name="_report">报表</param>
        /// <returns>保存成功返回true，失败返回false</returns>
        private bool _SaveFormData(string _strKeyString, BritezaObject _jobjWfInstance, string _strTitle,JObject _report)
        {
            try
            {
                // The instance id is passed as the string stored on the instance object, without
                // parsing.
                WebWFFormDataMgr.WorkFlowInsertFormData(_strKeyString, _jobjWfInstance.GetPropVal("wfinstanceid"), _strTitle, _report);
            }
            catch (Exception ex)
            {
                // The error is shown here and reported to the caller as false, so the caller
                // decides on cleanup instead of receiving the exception.
                BritezaFormMessage.Show(this, ex);
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // FormLaunchFlowOfWinformReport
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 631);
            this.Name = "FormLaunchFlowOfReport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "报表启动流程";
            this.Load += new System.EventHandler(this.FormLaunchFlowOfWinformReport_Load);
            this.ResumeLayout(false);

        }
    }
}
