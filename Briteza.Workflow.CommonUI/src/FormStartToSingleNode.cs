/*
 * Lets the user pick one target node from a supplied list and the people who will receive the task
 * there, and exposes the choice through ToNodeID, ToNodeName and AcceptersStaffno. On load it adds
 * one radio button per node and checks the first, which fires the CheckedChanged handler. That
 * handler resets the selection state and, depending on the node's DeliveryWay, fetches fixed
 * accepters, uses the logged-in user, or loads a graph for a later choice. The editor button then
 * opens a graph-based selector when that graph has roots, or a general person picker otherwise.
 * Both results go through _SetLabelAccepters, which keeps the list and shows the names.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Workflow.Global;
using Briteza.Workflow.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormStartToSingleNode : BritezaForm
    {
        #region 属性

        /// <summary>
        /// Set only by radioBtn_CheckedChanged from the checked node's nodeid, so it stays 0 until
        /// a button is checked.
        /// </summary>
        private int m_nToNodeID;
        private string m_strToNodeName;
        //基本参数（in）
        private IList<BritezaObject> m_listjobjNode;
        //内部参数（out）
        private BritezaObject m_jobjSelectNode;
        /// <summary>
        /// Set only for Relation nodes. When it has roots, the editor button opens
        /// FormSelectAccepters over it; otherwise FormPersonSelect is used.
        /// </summary>
        private BritezaGraph m_graphNodeBindAccepters;
        /// <summary>
        /// Replaced by _SetLabelAccepters with whatever list it receives, so it can be the very
        /// list a selector dialog returned.
        /// </summary>
        private IList<BritezaObject> m_listjobjAccepter;

        //专用【返回参数】接口属性
        public int ToNodeID
        {
            get
            {
                return this.m_nToNodeID;
            }
        }

        //专用【返回参数】接口属性
        public string ToNodeName
        {
            get
            {
                // Maps null to an empty string, so callers get "" before any node is selected.
                if (string.IsNullOrEmpty(m_strToNodeName))
                {
                    return "";
                }
                else
                {
                    return m_strToNodeName;
                }
            }
        }

        //专用【返回参数】接口属性
        public string AcceptersStaffno
        {
            get
            {
                if (m_listjobjAccepter != null && m_listjobjAccepter.Count > 0)
                {
                    string acceptersStaffno = "";
                    foreach (BritezaObject obj in m_listjobjAccepter)
                    {
                        acceptersStaffno += obj.GetPropVal("staffno") + ",";
                    }
                    // Joins staff numbers with commas, so staffno A1 and B2 give "A1,B2". TrimEnd
                    // strips every trailing comma, not only the last one appended.
                    return acceptersStaffno.TrimEnd(",".ToCharArray());
                }
                else
                {
                    // A null or empty accepter list yields an empty string.
                    return "";
                }
            }
        }
        #endregion

        /// <summary>
        /// 接收人是否按单一员工值返回
        /// 为true时，返回单一接收人；
        /// 为false时，则返回接收人列表
        /// </summary>
        private bool m_bModelEmp = false;

        #region 构造函数

        /// <summary>
        /// Only stores the node list; the radio buttons are built later, in the Load handler.
        /// </summary>
        public FormStartToSingleNode(IList<BritezaObject> _listobjNode)
        {
            InitializeComponent();
            m_listjobjNode = _listobjNode;
        }

        #endregion

        #region FORM加载

        private void FormSingleNodeSend_Load(object sender, EventArgs e)
        {
            try
            {
                // Records whether a button has been checked yet, so only the first node is
                // preselected.
                bool bIsFirst = false;
                foreach (BritezaObject jobjNode in m_listjobjNode)
                {
                    RadioButton radioBtn = new RadioButton() 
                    {
                        Tag = jobjNode, AutoSize = true, AutoEllipsis = true, 
                        Text = jobjNode.GetPropVal("name") };

                    //增加radioBtn的事件处理
                    radioBtn.CheckedChanged += new EventHandler(radioBtn_CheckedChanged);

                    // The button joins the panel before it is checked, so it shares the panel's
                    // radio group. Because the handler is already attached, checking it fires
                    // radioBtn_CheckedChanged, which loads that node's accepters.
                    this.flowPanelNodeList.Controls.Add(radioBtn);
                    if (!bIsFirst)
                    {
                        radioBtn.Checked = true;
                        bIsFirst = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the handler when the first button is
                // checked, is shown to the user instead of aborting the load.
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

        #region 单选按钮事件处理

        private void radioBtn_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Selecting another button also raises this event for the button being unchecked,
                // so only the newly checked button is processed.
                if ((sender as RadioButton).Checked == true)
                {
                    this.m_jobjSelectNode = (sender as RadioButton).Tag as BritezaObject;                    
                    this.m_nToNodeID = int.Parse(m_jobjSelectNode.GetPropVal("nodeid"));
                    this.m_strToNodeName = m_jobjSelectNode.GetPropVal("name");
                    // All selection state is reset so nothing carries over from the previous node;
                    // the branches below fill in only what they need.
                    m_listjobjAccepter = new List<BritezaObject>();
                    ultraTextAccepters.Text = "";
                    this.m_graphNodeBindAccepters = null;
                    m_bModelEmp = false;

                    WebWorkflowMgr britezaWorkflowMgrOjb = new WebWorkflowMgr();

                    //初始化接收设置【设置单节点接收人】
                    switch (int.Parse(this.m_jobjSelectNode.GetPropVal("DeliveryWay")))
                    {
                        // Person: the node's accepters are fixed and fetched by node ID, and the
                        // picker button is hidden so they cannot be changed. An empty result
                        // leaves the text box empty.
                        case (int)emAccepterSetType.Person:		    // 指定人员
                            m_listjobjAccepter = britezaWorkflowMgrOjb.GetNodeAccepters(int.Parse(m_jobjSelectNode.GetPropVal("nodeid")));
                            if (m_listjobjAccepter.Count > 0)
                            {
                                _SetLabelAccepters(m_listjobjAccepter);
                            }

                            _SetultraTextAcceptersBtnVisible(false);
                            break;

                        case (int)emAccepterSetType.Relation:	      // 指定人员(与当前接收人相关)
                            
                            // A missing SelectorModel shows a warning and leaves the button's
                            // visibility unchanged.
                            string acceptSelectorModle = m_jobjSelectNode.GetPropVal("SelectorModel");
                            if (string.IsNullOrEmpty(acceptSelectorModle))
                            {
                                BritezaFormMessage.Show(this, "SelectorModel字段没有设置！", emMessageType.Warning);
                            }
                            else
                            {
                                switch (int.Parse(m_jobjSelectNode.GetPropVal("SelectorModel")))
                                {
                                    case (int)emAccepterSelectorModel.DeptId:	    // 从当前处理人部门ID， 中缓选一个上级部门，作为下一步处理人  一次选一个
                                        // Both graph lookups use m_nToNodeID, which was set from
                                        // this same node above.
                                        this.m_graphNodeBindAccepters = britezaWorkflowMgrOjb.GetNodeAcceptersBindDept(m_nToNodeID);
                                        break;

                                    case (int)emAccepterSelectorModel.EmpOASHR:		// 从当前处理人的上级链  选一个人/角色   一次只能选择一个
                                        this.m_graphNodeBindAccepters = britezaWorkflowMgrOjb.GetNodeAcceptersBindEmp(m_nToNodeID);
                                        // Passed to FormSelectAccepters when the editor button is
                                        // clicked.
                                        m_bModelEmp = true;
                                        break;

                                    case (int)emAccepterSelectorModel.ApplyEmpOasHr: //参与者追踪类型流程依据下一节点绑定的角色进行抓人
                                        // With no graph, the editor button falls back to
                                        // FormPersonSelect.
                                        this.m_graphNodeBindAccepters = null;
                                        break;
                                    default:
                                        this.m_graphNodeBindAccepters = null;
                                        break;
                                }
                                // Every parsed SelectorModel, including unknown ones, lets the
                                // user pick accepters through the button.
                                _SetultraTextAcceptersBtnVisible(true);
                            }
                            break;

                        case (int)emAccepterSetType.Any:	           // 当前登录人
                            this._SetultraTextAcceptersBtnVisible(false);
                            // Adds the logged-in user to the freshly reset list, so
                            // _SetLabelAccepters receives that same list and shows that single
                            // name.
                            m_listjobjAccepter.Add(BritezaBaseLoginInfo.m_objLoginUser);
                            _SetLabelAccepters(m_listjobjAccepter);
                            break;

                        default:
                            // Unknown DeliveryWay values let the user pick freely; with no graph
                            // set, the button opens FormPersonSelect.
                            _SetultraTextAcceptersBtnVisible(true);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures on nodeid, DeliveryWay or SelectorModel land here, and any fields
                // reset before the failure stay reset.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
        
        //接收人按钮是否可见
        private void _SetultraTextAcceptersBtnVisible(bool _bVisible)
        {
            // Affects every button on the right of the accepter box; the designer adds one.
            foreach (EditorButtonBase button in ultraTextAccepters.ButtonsRight)
            {
                button.Visible = _bVisible;
            }
        }

        //显示接收人名称
        private void _SetLabelAccepters(IList<BritezaObject> _listobjAccepter)
        {
            // Keeps the passed list object itself, so later AcceptersStaffno reads come from it.
            m_listjobjAccepter = _listobjAccepter;
            ultraTextAccepters.Text = "";
            foreach (BritezaObject obj in _listobjAccepter)
            {
                ultraTextAccepters.Text += obj.GetPropVal("name") + ",";	
            }

            // Names are joined with commas, so names A and B show as "A,B".
            ultraTextAccepters.Text = ultraTextAccepters.Text.TrimEnd(",".ToCharArray());
        }

        #region 接收人选择

        private void ultraTextAccepters_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            try
            {
                // Uses the node-bound graph only when it has at least one root; a null or rootless
                // graph falls back to the general person picker.
                if (m_graphNodeBindAccepters != null && m_graphNodeBindAccepters.roots.Count > 0)
                {
                    // Receives the current accepters and the single-employee flag that was set
                    // when the node was chosen.
                    FormSelectAccepters formSelectAccepters = new FormSelectAccepters(m_graphNodeBindAccepters, m_listjobjAccepter, m_bModelEmp);
                    if (formSelectAccepters.ShowDialog() == DialogResult.OK)
                    {
                        _SetLabelAccepters(formSelectAccepters.ListAccepter);
                    }
                }
                else
                { 
                    FormPersonSelect formPersonSelect = new FormPersonSelect(false, 1);
                    if(formPersonSelect.ShowDialog() == DialogResult.OK)
                    {
                        // Cancelling either dialog leaves the current accepters unchanged.
                        _SetLabelAccepters(formPersonSelect.ListSelectPerson);
                    }
                }
            }
            catch(Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
    }
}
