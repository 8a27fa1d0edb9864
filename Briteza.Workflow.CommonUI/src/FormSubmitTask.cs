/*
 * Drives the dialog shown after a workflow task is run: the user picks the next node(s) and their
 * accepters, writes an opinion, sets urgency and picks CC recipients, and the task is then
 * submitted or finished through WebWorkflowMgr. The constructor asks the service which nodes the
 * task can move to, and an empty list means the task is finishing. FormSubmit_Load then embeds a
 * multi-node or single-node picker, plus a FormCCList unless the node's CC type is "0", and
 * resizes the dialog for each. buttonSure_Click calls the services at once, while
 * buttonSure_Click2 writes most of the same choices into the public m_submitInfo. Both methods
 * call BeforeSubmit and AfterSubmit on the task form around the submission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.DataHandler;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Workflow.Configuration;
using System.Collections;
using Briteza.Workflow.Global;
using Briteza.Workflow.FormEx;

namespace Briteza.Workflow.CommonUI
{
    /***************************执行工作流后，提示的提交任务的对话框******************************/
    public partial class FormSubmitTask : BritezaForm
    {
        ////////////////////////////////////////
        //成员变量
        private BritezaObject           m_jobjTask;				        //BritezaObject:任务对象
        /// <summary>
        /// Set in FormSubmit_Load when any submittable node has nodeid "0", and set in the same
        /// branch that builds m_formSubmitNodes. The click handlers rely on this to cast
        /// m_formSubmitNodes to FormSubmitToMultiNodes (true) or FormSubmitToSingleNode (false), so
        /// the flag and the embedded form must change together.
        /// </summary>
        public bool                 m_bIsDivideFlow;			        //bool:是否是会签
        /// <summary>
        /// Stays null on the finishing path, because Load builds it only when there are nodes to
        /// submit to; the click handlers read it only in their non-finishing branches.
        /// </summary>
        private Form                m_formSubmitNodes;                  //Form:任务的提交节点窗口，分单一节点和两个或多选节点两种
        /// <summary>
        /// Set in the constructor from the count of submittable nodes. It decides whether Load
        /// hides the node panel and which branch each click handler takes.
        /// </summary>
        private bool                m_bFinishTask = false;              //用来标记是否是结束任务
        /// <summary>
        /// Filled by FormSubmit_Load from the service. "0" means no CC, and in that case
        /// m_formCClist is never created.
        /// </summary>
        public  string              m_strCCType;                        //string:任务的抄送类型
        private FormCCList          m_formCClist;                       //FormCCList:抄送人列表窗口
        /// <summary>
        /// When the caller passes no task form, a new BritezaFormWFTask is created, so BeforeSubmit
        /// and AfterSubmit are still called on an object.
        /// </summary>
        private BritezaFormWFTask       m_formTaskInfo;
        ////////////////////////////////////////
        //批量提交和单个流程提交接口改造
        public TaskSubmitInfo m_submitInfo = new TaskSubmitInfo();
        /// <summary>
        /// This empty list is replaced in the constructor by the service result, which is the list
        /// FormSubmit_Load hands to the node pickers.
        /// </summary>
        IList<BritezaObject> m_lstCanSubmitNode = new List<BritezaObject>();


        ////////////////////////////////////////
        //构造函数
        public FormSubmitTask(BritezaObject _jobjTask, bool _bFinishTask, BritezaFormWFTask _formWfTask = null)  
        {
            // Controls must exist before the constructor sets cbUrgentTask from the task's
            // priority.
            InitializeComponent();

            m_jobjTask = _jobjTask;
            m_formTaskInfo = _formWfTask == null ? new BritezaFormWFTask() : _formWfTask;

            // Only the exact string "1" checks the box; a null or any other priority leaves it
            // unchecked.
            cbUrgentTask.Checked = string.Equals(m_jobjTask.GetPropVal("priority"), "1") ? true : false;
            //设置任务为紧急任务

            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            // The IDs are read as strings and parsed with int.Parse, so a missing or non-numeric
            // value throws here. The constructor has no try block, so that exception reaches the
            // code that creates the form.
            m_lstCanSubmitNode = webWorkflowMgr.GetCanSubmitNodes(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), int.Parse(m_jobjTask.GetPropVal("fid")));
            // No node to move to means this submission ends the flow. The urgency box is then
            // hidden, because finishing has no next task to prioritise.
            m_bFinishTask = m_lstCanSubmitNode.Count == 0;
            if (m_bFinishTask)
                cbUrgentTask.Visible = false;
        }


        ////////////////////////////////////////
        //窗体处理事件
        private void FormSubmit_Load(object sender, EventArgs e) 
        {
            // Load errors are shown in a message box and not rethrown, so the dialog can still
            // open with only part of its layout built.
            try 
            {
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);

                //任务名称
                this.labelTitle.Text += m_jobjTask.GetPropVal("title");

                //节点抄送类型
                m_strCCType = webWorkflowMgr.GetCCType( int.Parse(m_jobjTask.GetPropVal("fk_node")) );
                // When CC is off, the form shrinks by the CC panel's height, e.g. 90 pixels at
                // design size.
                if (m_strCCType.Equals("0"))        //抄送类型为无时，隐藏抄送窗口
                {
                    this.Height -= this.panelCC.Height;
                    this.panelCC.Visible = false;
                }
                else
                {
                    // FormCCList gets the starter's ID and name as one comma-joined string, while
                    // the single-node picker below takes them as two separate arguments.
                    string strCredentials = m_jobjTask.GetPropVal("starter") + "," + m_jobjTask.GetPropVal("startername");
                    m_formCClist = new FormCCList(int.Parse(m_jobjTask.GetPropVal("fk_node")), strCredentials, m_strCCType);
                    m_formCClist.Dock = DockStyle.Fill;
                    // A Form must have TopLevel set to false before Windows Forms lets it be added
                    // to another control's Controls collection; here it is embedded in panelCC.
                    m_formCClist.TopLevel = false;
                    m_formCClist.Visible = true;
                    this.panelCC.Controls.Add(m_formCClist);
                }

                //表示当前流程结束
                if (m_bFinishTask)              
                {
                    // On finishing there is no node picker, so its panel's height is removed and
                    // the submit button's text is changed. buttonSure_Click later checks that text
                    // to pick its success message.
                    this.Height -= this.panelNodes.Height;
                    this.panelNodes.Visible = false;
                    this.buttonSure.Text = "结束(&S)";
                }
                else
                {
                    //判断当前是否需要会签，会签时节点的ID为0
                    m_bIsDivideFlow = (m_lstCanSubmitNode.FirstOrDefault(o => o.GetPropVal("nodeid").Equals("0")) != null);
                    //会签时，可选择多个节点，类似于并行会签
                    if (m_bIsDivideFlow)
                    {

                        // Node "0" means a countersign, where the user may choose several target
                        // nodes at once.
                        m_formSubmitNodes = new FormSubmitToMultiNodes(m_jobjTask, m_lstCanSubmitNode);
                    }    //加载到用户以及全部节点
                    else 
                    {
                        string strCredentials = m_jobjTask.GetPropVal("starter");
                        string strCredentialsName = m_jobjTask.GetPropVal("startername");

                        // With no countersign, one target node is chosen, and the flow starter's
                        // ID and name are passed on to that picker.
                        m_formSubmitNodes = new FormSubmitToSingleNode(m_jobjTask, m_lstCanSubmitNode, strCredentials, strCredentialsName);
                    }
                 
                    m_formSubmitNodes.TopLevel = false;
                    m_formSubmitNodes.Dock = DockStyle.Fill;
                    m_formSubmitNodes.Visible = true;

                    // The dialog is resized so the embedded picker fits. For example, if the
                    // picker is 200 pixels tall and panelNodes is 156, the form grows by 44.
                    this.Height = this.Height - this.panelNodes.Height + m_formSubmitNodes.Height;

                    panelNodes.Controls.Add(m_formSubmitNodes);
                }
            } 
            catch( Exception ex ) 
            {				
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Performs the full submission at once, in this order: gather targets, run BeforeSubmit,
        /// call the service, run AfterSubmit, set priority, send CC, then report and close. Any
        /// early return leaves the dialog open so the user can correct the choice.
        /// </summary>
        public void buttonSure_Click(object sender, EventArgs e)
        {
            try
            {
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
                //结束流程
                if (m_bFinishTask)              
                {
                    m_submitInfo.bFinishTask = true;
                    // A false result from BeforeSubmit cancels the finish before any service call
                    // is made.
                    if (m_formTaskInfo != null && m_formTaskInfo.BeforeSubmit(m_jobjTask, null, textBoxComment.Text) == false)
                    {
                        return;
                    }

                    // Finishing first submits with target node 0, no name and no accepters, then
                    // calls FinishTask, so each hook runs once on this path.
                    BritezaObject jobjNextinfo = webWorkflowMgr.SubmitTask(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(m_jobjTask.GetPropVal("wfinstanceid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), 0, "", null, textBoxComment.Text);

                    webWorkflowMgr.FinishTask(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), "", null);

                    if (m_formTaskInfo != null)
                    {
                        m_formTaskInfo.AfterSubmit(null, textBoxComment.Text);
                    }
                }   //流程结束
                else 
                {
                    // These defaults stay as they are in whichever branch, multi or single, is not
                    // taken.
                    IDictionary<string, string> dictToNodeAccepters = new Dictionary<string, string>();
                    string strToNodeIDs = "";
                    int nToNodeId = 0;
                    string strToNodeName = "";
                    string strAccepters = "";

                    if (m_bIsDivideFlow)        //会签
                    {
                        ////////////////////////////////////////
                        //获取待提交节点和接收人资料
                        if (!( (FormSubmitToMultiNodes)m_formSubmitNodes ).GetToNodesAndAccepters( out strToNodeIDs, out dictToNodeAccepters ))
                        {
                            // The multi-node picker returned false, so nothing is submitted and
                            // the dialog stays open.
                            BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Infomation);
                            return;
                        }
                    }
                    else
                    {
                        // The single-node picker fills the target ID, its name and its accepters
                        // together, or returns false.
                        if (!((FormSubmitToSingleNode)m_formSubmitNodes).GetToNodeAndAccepters(out nToNodeId, out strToNodeName, out strAccepters)) 
                        {
                            BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Infomation);
                            return;
                        }
                        
                        // The single choice is turned into the same dictionary shape the multi
                        // path uses, keyed by the node ID as a string, e.g. node 102 with
                        // accepters "u1,u2" gives {"102": "u1,u2"}. BeforeSubmit and AfterSubmit
                        // then get one format in both modes.
                        dictToNodeAccepters.Add(nToNodeId.ToString(), strAccepters);
                    }

                    if (m_formTaskInfo != null && m_formTaskInfo.BeforeSubmit(m_jobjTask, dictToNodeAccepters, textBoxComment.Text) == false)
                    {
                        return;
                    }

                    //调用web service webWorkflowMgr.SubmitTask进行任务的提交
                    BritezaObject jobjNextinfo;

                    // The countersign path sends a string of node IDs together with the per-node
                    // accepter dictionary through SubmitTaskV2. The single path sends one node ID,
                    // its name and its accepter string through SubmitTask.
                    if (m_bIsDivideFlow)
                    {
                        jobjNextinfo = webWorkflowMgr.SubmitTaskV2(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")),
                                                                   int.Parse(m_jobjTask.GetPropVal("wfinstanceid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), 
                                                                   strToNodeIDs, dictToNodeAccepters, textBoxComment.Text);
                    }
                    else
                    {
                        jobjNextinfo = webWorkflowMgr.SubmitTask(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), 
                                                                 int.Parse(m_jobjTask.GetPropVal("wfinstanceid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), 
                                                                 nToNodeId, strToNodeName, strAccepters, textBoxComment.Text);
                    }

                    if (m_formTaskInfo != null)
                    {
                        m_formTaskInfo.AfterSubmit(dictToNodeAccepters, textBoxComment.Text);
                    }
                                       
                }

                //设置任务是否是紧急任务
                if (this.cbUrgentTask.Checked)
                    webWorkflowMgr.SetTaskPriority(int.Parse(m_jobjTask.GetPropVal("workid")), 1);
                else
                    webWorkflowMgr.SetTaskPriority(int.Parse(m_jobjTask.GetPropVal("workid")), 0);

                ////////////////////////////////////////
                //执行抄送人操作
                try
                {
                    // CC is sent only when CC is enabled and someone was chosen. The type check
                    // comes first, which skips reading m_formCClist in the case where Load never
                    // created it.
                    if ((!this.m_strCCType.Equals("0")) && (!string.IsNullOrEmpty(m_formCClist.StrCCtoPersons)))
                    {
                        string strErrInfo;
                        strErrInfo = webWorkflowMgr.CCTask(int.Parse(m_jobjTask.GetPropVal("workid")), 
                                                           int.Parse(m_jobjTask.GetPropVal("fk_node")), 
                                                           m_jobjTask.GetPropVal("title"), 
                                                           textBoxComment.Text, 
				                                           this.m_formCClist.StrCCtoPersons,
                                                           "");
                    }
                }
                catch (Exception ex)
                {
                    // Any CC failure comes after the task was already submitted, so it is rethrown
                    // with a message that begins with the success text. The outer catch looks for
                    // that text and still closes the dialog with OK.
                    throw new Exception("任务提交成功，抄送失败，失败提示：" + ex.Message);
                }

                // The choice depends on the button text set in Load: after "结束(&S)" the flow-ended
                // message is shown, and otherwise the submitted message.
                string strMessage = (buttonSure.Text.Contains("结束") ? "流程结束！" : "任务提交成功！");
                BritezaFormMessage.Show(this, strMessage, emMessageType.Infomation);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);

                // Only the rethrown CC error contains this text, so other failures keep the dialog
                // open for a retry.
                if (ex.Message.Contains("任务提交成功"))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// On the non-finishing path this handler calls no submit service and writes the chosen
        /// targets, urgency, CC data and tip text into m_submitInfo. On the finishing path it
        /// submits to node 0 and then runs _DoEndTask. It does not call SetTaskPriority or CCTask.
        /// </summary>
        public void buttonSure_Click2(object sender, EventArgs e)
        {
            try
            {
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);

                // The comment is stored first, so the field is filled even when a later step
                // returns early.
                m_submitInfo.strComment = textBoxComment.Text;
                //结束流程
                if (m_bFinishTask)
                {
                    m_submitInfo.bFinishTask = true;
                    if (m_formTaskInfo != null && m_formTaskInfo.BeforeSubmit(m_jobjTask, null, textBoxComment.Text) == false)
                    {
                        return;
                    }

                    BritezaObject jobjNextinfo = webWorkflowMgr.SubmitTask(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(m_jobjTask.GetPropVal("wfinstanceid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), 0, "", null, textBoxComment.Text);

                    if (m_formTaskInfo != null)
                    {
                        m_formTaskInfo.AfterSubmit(null, textBoxComment.Text);
                    }

                    // _DoEndTask calls BeforeSubmit again before FinishTask. If that returns
                    // false, FinishTask is skipped, but execution returns here and DialogResult is
                    // still set to OK below.
                    _DoEndTask();
                }   //流程结束
                else
                {
                    IDictionary<string, string> dictToNodeAccepters = new Dictionary<string, string>();
                    string strToNodeIDs = "";
                    int nToNodeId = 0;
                    string strToNodeName = "";
                    string strAccepters = "";

                    if (m_bIsDivideFlow)        //会签
                    {
                        // The flag is recorded before the picker is checked, so it stays set even
                        // when no node was chosen and the method returns.
                        m_submitInfo.bDivideFlow = true;
                        ////////////////////////////////////////
                        //获取待提交节点和接收人资料
                        if (!((FormSubmitToMultiNodes)m_formSubmitNodes).GetToNodesAndAccepters(out strToNodeIDs, out dictToNodeAccepters))
                        {
                            BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Infomation);
                            return;
                        }
                        // strToNodesName receives the node ID string produced by the multi-node
                        // picker.
                        m_submitInfo.multiInfo.strToNodesName = strToNodeIDs;
                        m_submitInfo.dictToNodesAccepters = dictToNodeAccepters;
                    }
                    else
                    {
                        if (!((FormSubmitToSingleNode)m_formSubmitNodes).GetToNodeAndAccepters(out nToNodeId, out strToNodeName, out strAccepters))
                        {
                            BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Infomation);
                            return;
                        }

                        dictToNodeAccepters.Add(nToNodeId.ToString(), strAccepters);
                        // The single target is stored both as separate fields and as the one-entry
                        // dictionary, matching the multi path's dictToNodesAccepters.
                        m_submitInfo.singleInfo.nToNodeID = nToNodeId;
                        m_submitInfo.singleInfo.strToNodeName = strToNodeName;
                        m_submitInfo.singleInfo.strAccepters = strAccepters;
                        m_submitInfo.dictToNodesAccepters = dictToNodeAccepters;
                    }
                }

                //设置任务是否是紧急任务
                if (this.cbUrgentTask.Checked) m_submitInfo.bUrgentTask = true;

                ////////////////////////////////////////
                //执行抄送人操作
                try
                {
                    m_submitInfo.ccInfo.strCCType = m_strCCType;
                    // Unlike buttonSure_Click, this checks m_formCClist against null and copies
                    // StrCCtoPersons even when it is empty.
                    if ((!this.m_strCCType.Equals("0")) && m_formCClist != null)
                    {
                        m_submitInfo.ccInfo.strCCtoPersons = m_formCClist.StrCCtoPersons;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("任务提交成功，抄送失败，失败提示：" + ex.Message);
                }

                string strMessage = (buttonSure.Text.Contains("结束") ? "流程批量结束成功！" : "任务批量提交成功！");
                m_submitInfo.strTip = strMessage;
                // Setting DialogResult on a form shown with ShowDialog closes it. No message is
                // shown here; the tip is stored in strTip.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);

                if (ex.Message.Contains("任务提交成功"))
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Close without setting DialogResult, so a ShowDialog caller receives DialogResult.Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        ////////////////////////////////////////
        //自定义方法
        //结束任务
        private void _DoEndTask()
        {
            // Ends the flow through FinishTask, placed between the task form's BeforeSubmit and
            // AfterSubmit. A false BeforeSubmit skips both later calls.
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            
            if (m_formTaskInfo != null && m_formTaskInfo.BeforeSubmit(m_jobjTask, null, textBoxComment.Text) == false)
            {
                return;
            }

            webWorkflowMgr.FinishTask(m_jobjTask.GetPropVal("fk_flow"), int.Parse(m_jobjTask.GetPropVal("workid")), "", null);

            if (m_formTaskInfo != null)
            {
                m_formTaskInfo.AfterSubmit(null, textBoxComment.Text);
            }
        }
    }

    /****************************************任务批量提交接口改造***********************/
    //批量提交任务类。
    public class TaskSubmitInfo
    {
        /// <summary>
        /// One of singleInfo and multiInfo is filled, depending on bDivideFlow; the other keeps its
        /// default-constructed empty values.
        /// </summary>
        public SubmitToSingleInfo singleInfo = new SubmitToSingleInfo();
        public SubmitToMultiInfo multiInfo = new SubmitToMultiInfo();
        public CCInfo ccInfo = new CCInfo();
        public string strComment;
        public string strTip;
        /// <summary>
        /// Maps each target node ID (as a string) to its accepter string, in both single and multi
        /// modes.
        /// </summary>
        public IDictionary<string, string> dictToNodesAccepters = new Dictionary<string, string>();
        /// <summary>
        /// Finishing means no targets are stored; only this flag and strComment describe the
        /// action.
        /// </summary>
        public bool bFinishTask = false;
        public bool bDivideFlow = false;
        /// <summary>
        /// Set only to true by buttonSure_Click2; it stays false when the box is unchecked.
        /// </summary>
        public bool bUrgentTask = false;
    }

    public class SubmitToSingleInfo
    {
        public string strAccepters;
        public int nToNodeID;
        public string strToNodeName;
    }

    public class SubmitToMultiInfo
    {
        /// <summary>
        /// Despite the name, this holds the node ID string returned by
        /// FormSubmitToMultiNodes.GetToNodesAndAccepters.
        /// </summary>
        public string strToNodesName;
    }

    public class CCInfo
    {
        /// <summary>
        /// Copied from the dialog's CC type, where "0" means no CC; strCCtoPersons is left null in
        /// that case.
        /// </summary>
        public string strCCType;
        public string strCCtoPersons;
    }
}
