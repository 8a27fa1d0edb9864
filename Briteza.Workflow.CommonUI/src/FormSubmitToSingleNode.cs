/*
 * A dialog body for sending a workflow task to one target node and choosing who receives it there.
 * Load builds one radio button per candidate node and checks either the node cached for the task's
 * current node or the first button. Each check asks WebWorkflowMgr for that node's recipients
 * according to the node's DeliveryWay. The "..." picker and the starter check box edit the same
 * shared recipient list, and every change rebuilds the shown names and the staff number string
 * through _SetLabelAccepters. The caller reads the chosen node and staff numbers through
 * GetToNodeAndAccepters, which also caches the node for the next submit from the same source node.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Briteza.Base.DataHandler;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Workflow.Configuration;
using Briteza.Workflow.Global;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 提交任务到单个节点
    /// </summary>
    public class FormSubmitToSingleNode : BritezaForm
    {
        /// <summary>
        /// The task being submitted. Its fk_node is the cache key, and its workid and wfinstanceid
        /// feed the recipient lookups.
        /// </summary>
        private BritezaObject m_jobjTask;
        /// <summary>
        /// Candidate target nodes. Load replaces this with a sorted copy before building the
        /// buttons.
        /// </summary>
        private IList<BritezaObject> m_listjobjNode;
        /// <summary>
        /// Node behind the checked radio button. It stays null until a button is checked, and
        /// GetToNodeAndAccepters reads it without a check.
        /// </summary>
        private BritezaObject m_jobjSelectNode;
        /// <summary>
        /// The current recipients. It is replaced on each node change or picker OK, and the starter
        /// check box edits it in place.
        /// </summary>
        private IList<BritezaObject> m_listSelectAccepter;
        /// <summary>
        /// Comma-separated staff numbers, in the same order as the names shown in
        /// ultraTextAccepters. This is the value GetToNodeAndAccepters hands back.
        /// </summary>
        private string m_strAccepters;
        /// <summary>
        /// Department or person graph for range-limited nodes. When it is non-null and has roots,
        /// the "..." button opens FormSelectAccepters instead of the generic person picker.
        /// </summary>
        private BritezaGraph m_graphNodeBindAccepters;
        /// <summary>
        /// Set only in the range-selection branch and passed to FormSelectAccepters: true for a
        /// person-bound graph, false for a department-bound one. Other nodes leave the previous
        /// value.
        /// </summary>
        private bool m_bModelEmp = false;//选人模式
        /// <summary>
        /// Compared with each recipient's staffno to find, add or remove the starter.
        /// </summary>
        private string m_strStarterStaffno;
        private string m_strStarterName;

        private GroupBox groupBox1;
        private GroupBox groupBox2;
        /// <summary>
        /// Read-only box for the recipient names. Its single right-hand "..." button opens a
        /// picker.
        /// </summary>
        private UltraTextEditor ultraTextAccepters;
        private FlowLayoutPanel flowPanelNodes;
        private CheckBox checkBoxSubmitToStarter;
        private IContainer components = null;

        /// <summary>
        /// Only stores the inputs and sizes the form. Node buttons and recipient lookups wait for
        /// Load, and _listobjNode must be non-null because its Count is read here.
        /// </summary>
        public FormSubmitToSingleNode(BritezaObject _jobjTask, IList<BritezaObject> _listobjNode, string _strStarterStaffno, string _strStarterName)
        {
            InitializeComponent();
            m_jobjTask = _jobjTask;
            m_listjobjNode = _listobjNode;
            m_strStarterStaffno = _strStarterStaffno;
            m_strStarterName = _strStarterName;
            // Grows the form 20 pixels per target node. For 3 nodes the height is 160.
            this.Height = 100 + 20*_listobjNode.Count;

            // A config value of 0 hides the starter check box. Load may show it again.
            if (WorkFlowCommonCfgHelper.GetCheckBoxSubmitToStarterVisible() == 0)
            {
                checkBoxSubmitToStarter.Visible = false;
            }
        }

        private void FormSingleNodeSubmit_Load(object sender, EventArgs e)
        {
            try
            {
                // Records whether the cached target matched any node, so the fallback below knows
                // whether to check the first button.
                bool bSelected = false;
                m_listSelectAccepter = new List<BritezaObject>();

                // nodeid is compared as text, so "10" sorts before "9".
                m_listjobjNode = m_listjobjNode.OrderBy(o => o.GetPropVal("nodeid")).ToList();

                // The task's current node. It is the key under which GetToNodeAndAccepters cached
                // the last chosen target.
                string strBoxFromNodeID = m_jobjTask.GetPropVal("fk_node");

                foreach (BritezaObject jobjNode in m_listjobjNode)
                {
                    string strNodeID = jobjNode.GetPropVal("nodeid");
                    // The key does not depend on the loop node, so every pass reads the same
                    // cached target id.
                    string strLocalToNodeId = LocalCacheHelper.GetLocalCache(strBoxFromNodeID);

                    // Each button carries its node in Tag, which radioBtn_CheckedChanged reads
                    // back.
                    RadioButton rdBtn = new RadioButton()
                    {
                        Tag = jobjNode,
                        AutoSize = true,
                        AutoEllipsis = true,
                        Text = jobjNode.GetPropVal("name")
                    };
                    // Attached before Checked can be set below, so the initial check already loads
                    // recipients.
                    rdBtn.CheckedChanged += new EventHandler(radioBtn_CheckedChanged);
                    flowPanelNodes.Controls.Add(rdBtn);

                    // Setting Checked here raises radioBtn_CheckedChanged, which loads this node's
                    // recipients. The button is added to the panel first, so checking it unchecks
                    // its siblings.
                    if (strLocalToNodeId.Equals(strNodeID))
                    {
                        rdBtn.Checked = true;
                        bSelected = true;
                    }
                }

                //如果本地无缓存
                if (!bSelected)
                {
                    // Checks the first button when no cached target matched. With an empty node
                    // list nothing is checked and m_jobjSelectNode stays null.
                    foreach (RadioButton rdBtn in flowPanelNodes.Controls)
                    {
                        rdBtn.Checked = true;
                        break;
                    }
                }

                //是否提交给启动者可见性
                bool isSubmitStarterCloseChecked = CommonFunction.ConvertToBool(SysSystemParameterHelper.GetStringParameter("WorkFlowSubmitCloseCheckBoxSubmitStarter"));
                // Load runs after the constructor, so this system parameter overrides the
                // visibility set there either way.
                checkBoxSubmitToStarter.Visible = !isSubmitStarterCloseChecked;
            }
            catch (Exception ex)
            {
                // Any failure goes to a message box and the form stays open with whatever buttons
                // were already built.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Every node change rebuilds the recipient list from the services, so earlier picker or
        /// check box edits are discarded.
        /// </summary>
        private void radioBtn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // CheckedChanged fires for the button losing the check too. Only the newly checked
                // one loads recipients.
                if ((sender as RadioButton).Checked)
                {
                    bool bCanSelectedPerson = false;
                    // A new client is made on each check, so switching back to a node queries the
                    // service again.
                    WebWorkflowMgr webWorkflowMgr = new Briteza.Workflow.WebServiceMgr.WebWorkflowMgr(null);
                    m_jobjSelectNode = (sender as RadioButton).Tag as BritezaObject;
                    // Clearing the list and graph keeps the previous node's recipients and picker
                    // range from carrying over to this one.
                    m_listSelectAccepter = new List<BritezaObject>();
                    m_graphNodeBindAccepters = null;

                    // A DeliveryWay that is empty or not a number throws and is shown by the catch
                    // below. Values not listed fall through to the work-node lookup.
                    switch ((WorkflowEnum.NodeAccepterType)int.Parse(m_jobjSelectNode.GetPropVal("DeliveryWay")))
                    {
                        // Free choice: the node's own recipients are preloaded, and the picker
                        // stays available only if none came back.
                        case WorkflowEnum.NodeAccepterType.CanSelectPerson:
                            bCanSelectedPerson = true;
                            m_listSelectAccepter = webWorkflowMgr.GetNodeAccepters(int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                            break;
                        // Range-limited choice. Split-merge nodes first ask for the merge
                        // recipients, and only when that yields none is a picker graph loaded.
                        case WorkflowEnum.NodeAccepterType.CanSelectPersonInRange:
                            //特送会签情况
                            if (int.Parse(m_jobjSelectNode.GetPropVal("runmodel")) == Convert.ToInt32(WorkflowEnum.RunModel.SplitMerge))
                            {
                                // Arguments are the task's work id, its current node and the
                                // target node, in that order.
                                m_listSelectAccepter = webWorkflowMgr.GetTaskMergeNodeAccepters(int.Parse(m_jobjTask.GetPropVal("workid"))
                                                , int.Parse(m_jobjTask.GetPropVal("fk_node"))
                                                , int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                            }

                            //可选人范围
                            if (m_listSelectAccepter.Count == 0)
                            {
                                // With no SelectorModel the outer case ends and
                                // m_graphNodeBindAccepters stays null.
                                if (string.IsNullOrEmpty(m_jobjSelectNode.GetPropVal("SelectorModel"))) break;
                                // The selector model decides whether the picker range is bound by
                                // department or by person.
                                switch ((WorkflowEnum.NodeSelectorModel)int.Parse(m_jobjSelectNode.GetPropVal("SelectorModel")))
                                {
                                    case WorkflowEnum.NodeSelectorModel.Department:
                                        m_graphNodeBindAccepters = webWorkflowMgr.GetNodeAcceptersBindDept(int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                                        m_bModelEmp = false;
                                        break;
                                    case WorkflowEnum.NodeSelectorModel.Person:
                                        m_graphNodeBindAccepters = webWorkflowMgr.GetNodeAcceptersBindEmp(int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                                        m_bModelEmp = true;
                                        break;
                                    default:
                                        m_graphNodeBindAccepters = null;
                                        break;
                                }
                            }
                            break;
                        // Recipients preassigned to this work id and target node.
                        case WorkflowEnum.NodeAccepterType.SpecifiedPerson:
                            m_listSelectAccepter = webWorkflowMgr.GetSpecNodeAccepters(int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                            break;
                    }

                    //指派节点接收人
                    if (m_listSelectAccepter.Count == 0)
                    {
                        // Runs for any node type that produced nobody. Range nodes that only
                        // loaded a graph land here too. Example: a non-split range node with a
                        // Department model gets a graph and an empty list, this call fills the
                        // list, and the button stays visible because bCanSelectedPerson is false.
                        m_listSelectAccepter = webWorkflowMgr.GetWorkNodeAccepters(int.Parse(m_jobjTask.GetPropVal("wfinstanceid"))
                                            , int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                    }

                    // The select button is hidden only when a CanSelectPerson node returned
                    // recipients.
                    _SetLabelAccepters(m_listSelectAccepter);
                    //接收人Button可见性
                    _SetultraTextAcceptersBtnVisible(m_listSelectAccepter.Count == 0 || !bCanSelectedPerson);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 设置接收人编辑框选择按钮的可见性
        /// </summary>
        /// <param name="_bVisible">是否可见</param>
        private void _SetultraTextAcceptersBtnVisible(bool _bVisible)
        {
            // Toggles every right-hand button. The designer adds only the "..." one.
            foreach (EditorButtonBase editorBtn in ultraTextAccepters.ButtonsRight)
            {
                editorBtn.Visible = _bVisible;
            }
        }

        /// <summary>
        /// Rebuilds the shown names and m_strAccepters from scratch on each call. Recipients are
        /// told apart from the starter only by staffno.
        /// </summary>
        private void _SetLabelAccepters(IList<BritezaObject> _listobjAccepter)
        {
            ultraTextAccepters.Text = "";
            m_strAccepters = "";
            foreach (BritezaObject jobjPerson in _listobjAccepter)
            {
                // Recipients other than the starter are appended in list order.
                if (!string.Equals(jobjPerson.GetPropVal("staffno"), m_strStarterStaffno))
                {
                    ultraTextAccepters.Text += jobjPerson.GetPropVal("name") + ",";
                    m_strAccepters += jobjPerson.GetPropVal("staffno") + ",";
                }
                else
                {
                    // The starter is moved to the front and marked in the text, and the staff
                    // number is moved to the front as well. The two strings keep the same order.
                    // For A(s1), starter(s0), B(s2) the staff string is "s0,s1,s2".
                    ultraTextAccepters.Text = "[流程启动者]" + jobjPerson.GetPropVal("name") + "," + ultraTextAccepters.Text;
                    m_strAccepters = jobjPerson.GetPropVal("staffno") + "," + m_strAccepters;
                }
            }
            // The starter alone gives "[流程启动者]name," here, which the trim turns into
            // "[流程启动者]name".
            if (!String.IsNullOrEmpty(ultraTextAccepters.Text))
            {
                // Only the trailing comma is trimmed. An empty list leaves both strings "".
                ultraTextAccepters.Text = ultraTextAccepters.Text.TrimEnd(",".ToCharArray());
                m_strAccepters = m_strAccepters.TrimEnd(",".ToCharArray());
            }
        }

        /// <summary>
        /// 获取提交节点和接收人工号
        /// </summary>
        /// <param name="_nToNodeID">提交节点ID</param>
        /// <param name="_strToNodeName">提交节点名称</param>
        /// <param name="_strAccepters">接收人工号，逗号分隔</param>
        /// <returns>是否已选定节点和接收人</returns>
        public bool GetToNodeAndAccepters(out int _nToNodeID, out string _strToNodeName, out string _strAccepters)
        {
            // Needs a checked node. It returns false when no recipient staff numbers were
            // collected.
            _nToNodeID = int.Parse(m_jobjSelectNode.GetPropVal("nodeid"));
            _strAccepters = m_strAccepters;
            _strToNodeName = m_jobjSelectNode.GetPropVal("name");
            if (string.IsNullOrEmpty(_nToNodeID.ToString()) || string.IsNullOrEmpty(_strAccepters))
            {
                return false;
            }

            //缓存流动
            LocalCacheHelper.AddLocalCache(m_jobjTask.GetPropVal("fk_node"), _nToNodeID.ToString(), true);

            return true;
        }

        private void ultraTextAccepters_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            try
            {
                bool bIsSubmitStarter = false;

                // A node with a bound department or person graph opens FormSelectAccepters,
                // prefilled with the current list. Otherwise the generic person picker opens in
                // the configured mode, which must parse as an int.
                if (m_graphNodeBindAccepters != null && m_graphNodeBindAccepters.roots.Count > 0)
                {
                    //加载已选人员
                    FormSelectAccepters frmSelAccepters = new FormSelectAccepters(m_graphNodeBindAccepters, m_listSelectAccepter, m_bModelEmp);
                    // Only an OK result changes anything. Cancel leaves the list and check box as
                    // they were.
                    if (frmSelAccepters.ShowDialog() == DialogResult.OK)
                    {
                        // The picker result replaces the whole list, including a starter added
                        // through the check box.
                        m_listSelectAccepter = frmSelAccepters.ListAccepter;
                        foreach (BritezaObject accepter in m_listSelectAccepter)
                        {
                            //如果选择的接收人中存在流程启动人
                            if (string.Equals(accepter.GetPropVal("staffno"), m_strStarterStaffno))
                            {
                                bIsSubmitStarter = true;
                            }
                        }
                        // Set after the loop: Checked raises checkBoxSubmitToStarter_CheckedChanged,
                        // which edits the list. Because the list already holds the starter whenever
                        // this is true, that handler adds no second copy.
                        checkBoxSubmitToStarter.Checked = bIsSubmitStarter;
                        _SetLabelAccepters(m_listSelectAccepter);
                    }
                }
                else
                {
                    //启动提交人员选择界面
                    string strSubmitPersonSelectMode = WorkFlowCommonCfgHelper.GetSubmitPersonSelectMode();

                    // The configured selection mode is parsed here. A non-numeric setting throws
                    // and is shown by the catch below.
                    FormPersonSelect frmSelPerson = new FormPersonSelect(int.Parse(strSubmitPersonSelectMode), null);
                    if (frmSelPerson.ShowDialog() == DialogResult.OK)
                    {
                        // As above, the picked list replaces the current one outright.
                        m_listSelectAccepter = frmSelPerson.ListSelectPerson;
                        foreach (BritezaObject accepter in m_listSelectAccepter)
                        {
                            //如果选择的接收人中存在流程启动人
                            if (string.Equals(accepter.GetPropVal("staffno"), m_strStarterStaffno))
                            {
                                bIsSubmitStarter = true;
                            }
                        }
                        // If the box was checked and the new list has no starter, unchecking it
                        // runs the removal branch, which finds nothing to remove.
                        checkBoxSubmitToStarter.Checked = bIsSubmitStarter;
                        _SetLabelAccepters(m_listSelectAccepter);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Keeps the starter's presence in the list in step with the box. It also runs when code
        /// sets Checked, not only on user clicks.
        /// </summary>
        private void checkBoxSubmitToStarter_CheckedChanged(object sender, EventArgs e)
        {
            if(!checkBoxSubmitToStarter.Checked)
            {
                //取消流程启动者
                List<int> listRemoveIndex = new List<int>();
                // Indexes are collected first and removed afterwards, each shifted by the number
                // already removed. For matches at 1 and 3, RemoveAt(1) runs, then RemoveAt(2).
                // Every entry with the starter's staff number goes, duplicates included.
                for (int i = 0; i < m_listSelectAccepter.Count; i++)
                {
                    if (string.Equals(m_listSelectAccepter[i].GetPropVal("staffno"), m_strStarterStaffno))
                    {
                        listRemoveIndex.Add(i);
                    }
                }
                listRemoveIndex.Sort();
                // Counts removals made so far, so each stored index is shifted down by that many.
                int indexCount = 0;
                foreach (int i in listRemoveIndex)
                {
                    m_listSelectAccepter.RemoveAt(i - indexCount);
                    indexCount++;
                }
                
            }
            else
            {
                //流程启动者
                bool bContainsStarter = false;
                // Scans the whole list, so the flag is set whether the starter appears once or
                // several times.
                foreach (BritezaObject jobjPerson in m_listSelectAccepter)
                {
                    if (string.Equals(jobjPerson.GetPropVal("staffno"), m_strStarterStaffno))
                    {
                        bContainsStarter = true;
                    }
                }
                if (!bContainsStarter)
                {
                    // Only staffno and name are set, the two fields _SetLabelAccepters reads.
                    BritezaObject jobjPerson = new BritezaObject();
                    // The record gets id 0 and type SysPerson, with no service lookup behind it.
                    jobjPerson.id = 0;
                    jobjPerson.type = "SysPerson";
                    jobjPerson.SetPropVal("staffno", m_strStarterStaffno);
                    jobjPerson.SetPropVal("name", m_strStarterName);
                    m_listSelectAccepter.Add(jobjPerson);
                }
            }
            // Rebuilds both the shown names and the staff number string after either branch.
            _SetLabelAccepters(m_listSelectAccepter);
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from a finalizer,
        /// then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The recipient group docks to the bottom at a fixed 70 pixels and the node group fills
        /// the rest, so the extra height added in the constructor goes to the node list. The check
        /// box sits in the recipient group's caption row at x 299. Load is wired here, which is why
        /// it runs after the constructor body.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearanceAccepters = new Infragistics.Win.Appearance();
            EditorButton editorButtonSelect = new EditorButton();
            Infragistics.Win.Appearance appearanceNullText = new Infragistics.Win.Appearance();
            this.groupBox1 = new GroupBox();
            this.ultraTextAccepters = new UltraTextEditor();
            this.groupBox2 = new GroupBox();
            this.flowPanelNodes = new FlowLayoutPanel();
            this.checkBoxSubmitToStarter = new CheckBox();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.ultraTextAccepters)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxSubmitToStarter);
            this.groupBox1.Controls.Add(this.ultraTextAccepters);
            this.groupBox1.Dock = DockStyle.Bottom;
            this.groupBox1.Location = new Point(0, 70);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(464, 70);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "接收人";
            // 
            // ultraTextAccepters
            // 
            appearanceAccepters.BackColor = SystemColors.GradientInactiveCaption;
            this.ultraTextAccepters.Appearance = appearanceAccepters;
            this.ultraTextAccepters.BackColor = SystemColors.GradientInactiveCaption;
            editorButtonSelect.Text = "...";
            this.ultraTextAccepters.ButtonsRight.Add(editorButtonSelect);
            this.ultraTextAccepters.Dock = DockStyle.Fill;
            this.ultraTextAccepters.Location = new Point(3, 17);
            this.ultraTextAccepters.Multiline = true;
            this.ultraTextAccepters.Name = "ultraTextAccepters";
            this.ultraTextAccepters.NullText = "接收人列表";
            appearanceNullText.ForeColor = Color.Gray;
            this.ultraTextAccepters.NullTextAppearance = appearanceNullText;
            this.ultraTextAccepters.ReadOnly = true;
            this.ultraTextAccepters.Scrollbars = ScrollBars.Vertical;
            this.ultraTextAccepters.Size = new Size(458, 50);
            this.ultraTextAccepters.TabIndex = 8;
            this.ultraTextAccepters.EditorButtonClick += new EditorButtonEventHandler(this.ultraTextAccepters_EditorButtonClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.flowPanelNodes);
            this.groupBox2.Dock = DockStyle.Fill;
            this.groupBox2.Location = new Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(464, 70);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "提交节点";
            // 
            // flowPanelNodes
            // 
            this.flowPanelNodes.AutoScroll = true;
            this.flowPanelNodes.Dock = DockStyle.Fill;
            this.flowPanelNodes.Location = new Point(3, 17);
            this.flowPanelNodes.Name = "flowPanelNodes";
            this.flowPanelNodes.Size = new Size(458, 50);
            this.flowPanelNodes.TabIndex = 0;
            // 
            // checkBoxSubmitToStarter
            // 
            this.checkBoxSubmitToStarter.Location = new Point(299, 0);
            this.checkBoxSubmitToStarter.Name = "checkBoxSubmitToStarter";
            this.checkBoxSubmitToStarter.Size = new Size(145, 16);
            this.checkBoxSubmitToStarter.TabIndex = 0;
            this.checkBoxSubmitToStarter.Text = "同时提交给流程启动者";
            this.checkBoxSubmitToStarter.UseVisualStyleBackColor = true;
            this.checkBoxSubmitToStarter.CheckedChanged += new EventHandler(this.checkBoxSubmitToStarter_CheckedChanged);
            // 
            // FormSubmitToSingleNode
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(464, 140);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormSubmitToSingleNode";
            this.Text = "提交任务";
            this.Load += new EventHandler(this.FormSingleNodeSubmit_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.ultraTextAccepters)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
