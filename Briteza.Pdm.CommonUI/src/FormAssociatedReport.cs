/*
 * Lets a workflow task edit its report through MQTT messages and store it in MongoDB, keyed by the
 * task's wfinstanceid. A message on /form/pdmAssociatedReport/created loads the stored form and
 * publishes its first record on the matching init topic. A message on the save topic stores the
 * received JSON and replies on the msg topic. On load, _InitControl and then RefreshUI run;
 * RefreshUI throws if the MQTT client or wfinstanceid is missing. A successful save sets
 * CanSubmitTask, which BeforeSubmit checks before allowing submission.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormAssociatedReport : BritezaFormWFTask
    {
        private string m_strReport;
        /// <summary>
        /// Forms the middle segment of every topic used here, e.g.
        /// "/form/pdmAssociatedReport/save".
        /// </summary>
        private string m_clientID = "pdmAssociatedReport";
       
        BritezaMqttClient m_jMqttClient = new BritezaMqttClient(null, 1883, "admin", "YOUR_MQTT_PASSWORD");

        public FormAssociatedReport()
        {
            InitializeComponent();
        }

        #region 事件

        /// <summary>
        /// Errors from initialisation or RefreshUI are shown in a message box and not rethrown, so
        /// the form still opens.
        /// </summary>
        private void FormAssociatedReport_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
                RefreshUI();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
        }

        #endregion

        #region 初始化控件
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void _InitControl()
        {
        }

        /// <summary>
        /// 获取MQTT消息事件
        /// </summary>
        /// <param name="_strTopic"></param>
        /// <param name="_strMsg"></param>
        private void JmqttClient_EventPublishReceived(string _strTopic, string _strMsg)
        {
            try
            {
                // Topics are compared case-insensitively under the current culture, so "/Form/..."
                // also matches.
                if (_strTopic.Equals(string.Format("/form/{0}/created", m_clientID), StringComparison.CurrentCultureIgnoreCase))
                {
                    WebMongodbMgr
                     webMongodbMgr = new WebMongodbMgr();

                    // The lookup result is parsed as a JSON array of objects, and m_strReport is
                    // overwritten with it on every created message.
                    m_strReport = webMongodbMgr.MongoDBFind(this.m_objTask.GetPropVal("wfinstanceid"), "form");

                    IList<JObject> htmltextObjs = JsonConvert.DeserializeObject<IList<JObject>>(m_strReport);

                    // A null or empty result publishes nothing, so the client gets no init
                    // message.
                    if (htmltextObjs == null || htmltextObjs.Count == 0)
                    {
                        return;
                    }
                 

                    // Only the first record of the array is sent; any further records are ignored.
                    m_jMqttClient.Publish(string.Format("/form/{0}/init", m_clientID), JsonConvert.SerializeObject(htmltextObjs[0]));
                }
                else if (_strTopic.Equals(string.Format("/form/{0}/save", m_clientID), StringComparison.CurrentCultureIgnoreCase))
                {
                    // The payload replaces m_strReport before _SaveReport parses it as one JSON
                    // object. If parsing or the update throws, the catch below shows the error and
                    // no reply is published.
                    m_strReport = _strMsg;
                    _SaveReport();
                    m_jMqttClient.Publish(string.Format("/form/{0}/msg", m_clientID), "保存成功！");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        public override void RefreshUI()
        {
            // The exceptions thrown here reach the Load handler, which shows them to the user.
            if (m_jMqttClient.Client == null)
            {
                throw new ITMException(emErrorCodeLevel.None, "MQTT客户端未能正确创建！");
            }
            if (m_objTask != null)
            {
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);

                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }
            }
        }

        /// <summary>
        /// 保存报表
        /// </summary>
        /// <returns></returns>
        private void _SaveReport()
        {
            // Without a task nothing is stored and submission stays blocked.
            if (m_objTask != null)
            {
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);

                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }

                JObject htmltextObj = JsonConvert.DeserializeObject<JObject>(m_strReport);

                new WebMongodbMgr().MongoDBUpdate(this.m_objTask.GetPropVal("wfinstanceid"), htmltextObj, "form");

                // Reached only when the update returned without throwing.
                this.CanSubmitTask = true;
            }
            else
            {
                this.CanSubmitTask = false;
            }
        }

        /// <summary>
        /// 提交之前
        /// </summary>
        /// <param name="_jobjTask"></param>
        /// <param name="_dictNodeAccepters"></param>
        /// <param name="_strComment"></param>
        /// <returns></returns>
        public override bool BeforeSubmit(BritezaObject _jobjTask, IDictionary<string, string> _dictNodeAccepters, string _strComment)
        {
            try
            {
                // Read-only forms may submit without a save; editable ones need a save in this
                // session first.
                if (this.CanSubmitTask == false && m_bReadOnly == false)
                {
                    BritezaFormMessage.Show(this, "报表尚未保存，无法提交任务！", Briteza.Base.Global.emMessageType.Warning);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return false;
            }
        }
        #endregion
    }
}
