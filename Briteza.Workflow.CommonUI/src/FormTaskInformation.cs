/*
 * Shows one workflow task in a tabbed window whose tabs are filled the first time they are used.
 * On Load the caption gets the task title, and the node's configured form is created by reflection
 * and placed as the first tab; when no form is configured, a warning is shown and the truck tab is
 * filled instead. The tab-change handler is attached only on Shown. After that, each tab is filled
 * once, with m_dicTabHasOpend recording which tabs are done. Each filler hosts a borderless child
 * form built around the same task object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Workflow.FormEx;
using Briteza.Base.Object;
using Briteza.Base.DataHandler;
using Briteza.Workflow.Global;
using Briteza.Workflow.Configuration;
using Briteza.Base.Global;
using System.IO;
using System.Reflection;
using Briteza.Base.FormsEx;
using Briteza.Base.FormsEx.UltraControl;
using Infragistics.Win.UltraWinTabControl;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormTaskInformation : BritezaForm
    {
        /// <summary>
        /// Task record read through GetPropVal; the same instance is handed to every embedded form.
        /// </summary>
        BritezaObject m_currentTask;

        /// <summary>
        /// Node form created in _DynamicLoadTab; it stays null when the flow node has no configured
        /// form.
        /// </summary>
        public BritezaFormWFTask m_formTab;

        /// <summary>
        /// Passed unchanged to the node form and to any Tag-carried form when its tab is activated.
        /// </summary>
        public bool m_bReadOnly;

        /// <summary>
        /// Only stores the arguments; nothing is loaded until the Load event fires.
        /// </summary>
        public FormTaskInformation(BritezaObject _object, bool _bReadOnly = false)
        {
            InitializeComponent();
            m_currentTask = _object;
            m_bReadOnly = _bReadOnly;
        }

        public override bool IsRibbonItemShow()
        {
            return false;
        }

        /// <summary>
        /// Any failure while building the node tab is shown to the user rather than propagated, and
        /// the finally block resets the wait cursor either way.
        /// </summary>
        private void FormTaskInformation_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Appends the title to the caption set in the designer, so the fixed prefix stays
                // in front.
                Text = this.Text + m_currentTask.GetPropVal("title");

                _DynamicLoadTab();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Filled by the out parameters of GetFlowNodeUI and kept so that tabs activated later
        /// receive the same three values as the node form.
        /// </summary>
        string m_strParam1 = "";
        string m_strParam2 = "";
        string m_strParam3 = "";
        private void _DynamicLoadTab()
        {
            string strComUI;
            string strUIAssemblyFile;
            string strUIClassName;
            // Looks up the UI entry by the task's fk_flow and fk_node values.
            SingleTaskUICfg.GetInstance().GetFlowNodeUI(m_currentTask.GetPropVal("fk_flow"),
                m_currentTask.GetPropVal("fk_node"),
                out strComUI,
                out strUIAssemblyFile,
                out strUIClassName,
                out m_strParam1,
                out m_strParam2,
                out m_strParam3);
            // Both the assembly file and the class name are required. If either is missing, the
            // user is warned with the node name and only the truck tab is filled.
            if (string.IsNullOrEmpty(strUIAssemblyFile) ||
                string.IsNullOrEmpty(strUIClassName))
            {
                BritezaFormMessage.Show(this, string.Format("{0}  未配置关联窗口！", m_currentTask.GetPropVal("nodename")), emMessageType.warning);

                _GetTaskTruck();
            }
            else
            {

                //动态创建窗口            
                String strAssemblyFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    strUIAssemblyFile);
                // The assembly path is resolved next to the executing assembly, not the working
                // directory. The "as" cast yields null when the class is not a BritezaFormWFTask.
                m_formTab = ReflectHelper.CreateCoClass(strAssemblyFile, strUIClassName) as BritezaFormWFTask;
                // The exception raised here is caught in FormTaskInformation_Load and shown there,
                // so the window still opens with the fixed tabs.
                if (m_formTab == null)
                {
                    throw new ITMException(emErrorCodeLevel.severe, "窗口配置错误：节点窗口必须继承于[BritezaFormWFTask]。\r\n dll: " +
                        strUIAssemblyFile + "\r\nclass: " + strUIClassName);
                }
                // The node form receives the task, the three parameters and the read-only flag
                // before it is placed in a tab.
                m_formTab.ShowInTaskbar = false;
                m_formTab.m_objTask = m_currentTask;
                m_formTab.m_strParam1 = m_strParam1;
                m_formTab.m_strParam2 = m_strParam2;
                m_formTab.m_strParam3 = m_strParam3;

                m_formTab.m_bReadOnly = m_bReadOnly;

                UltraTab ultab = ultraTabTaskInformation.UltraTabControlAddNormalForm(null, strComUI, m_formTab);
                // Moves the node tab in front of the four fixed tabs and selects it.
                ultab.VisibleIndex = 0;
                ultab.Selected = true;
                //加入到Tab打开标识集合中
                m_dicTabHasOpend.Add(ultab, true);
            }
        }

        /// <summary>
        /// Marks tabs that have been filled; only the key matters, since the value is always true.
        /// A tab is added only after its loader returns, so a loader that throws leaves the tab
        /// unmarked and it is retried on the next activation.
        /// </summary>
        public Dictionary<UltraTab, bool> m_dicTabHasOpend = new Dictionary<UltraTab, bool>();
        private void ultraTabTaskDetail_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            try
            {
                // This early return keeps the Add below from throwing on a duplicate key and stops
                // a tab that is already filled from being rebuilt.
                if (m_dicTabHasOpend.ContainsKey(e.Tab)) return;

                Cursor = Cursors.WaitCursor;
                // Dispatches on the tab caption, so these cases must match the Text values set in
                // the designer.
                switch (e.Tab.Text)
                {
                    case "轨迹图":
                        _GetTaskTruck();
                        break;

                    case "日志":
                        _GetTaskTrack();
                        break;

                    case "评论":
                        _GetTaskComments();
                        break;

                    case "流程处理信息":
                        _LoadTaskComment();
                        break;

                    // Tabs without a fixed caption are expected to carry a BritezaFormWFTask in
                    // Tag. It gets the same task, parameters and read-only flag, then refreshes.
                    default:
                        if (e.Tab.Tag != null)
                        {
                            (e.Tab.Tag as BritezaFormWFTask).m_objTask = m_currentTask;
                            (e.Tab.Tag as BritezaFormWFTask).m_strParam1 = m_strParam1;
                            (e.Tab.Tag as BritezaFormWFTask).m_strParam2 = m_strParam2;
                            (e.Tab.Tag as BritezaFormWFTask).m_strParam3 = m_strParam3;

                            (e.Tab.Tag as BritezaFormWFTask).m_bReadOnly = m_bReadOnly;
                            (e.Tab.Tag as BritezaFormWFTask).RefreshUI();
                        }
                        break;
                }

                //加入到Tab打开标识集合中
                m_dicTabHasOpend.Add(e.Tab, true);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each filler clears the page first and then hosts a new form. TopLevel must be false,
        /// because WinForms refuses to add a top-level form to another control.
        /// </summary>
        private void _LoadTaskComment()
        {
            if (ultraTabPageLoadTaskComment.Controls.Count > 0)
                ultraTabPageLoadTaskComment.Controls.Clear();
            FormLoadTaskComment _form = new FormLoadTaskComment(m_currentTask)
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                Dock = System.Windows.Forms.DockStyle.Fill,
                TopLevel = false,
                Visible = true
            };
            ultraTabPageLoadTaskComment.Controls.Add(_form);
        }

        /// <summary>
        /// Same pattern as _LoadTaskComment, for the comments page.
        /// </summary>
        private void _GetTaskComments()
        {
            if (ultraTabPageComments.Controls.Count > 0)
                ultraTabPageComments.Controls.Clear();
            FormTaskComment _form = new FormTaskComment(m_currentTask)
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                Dock = System.Windows.Forms.DockStyle.Fill,
                TopLevel = false,
                Visible = true
            };
            ultraTabPageComments.Controls.Add(_form);
        }

        /// <summary>
        /// Same pattern, for the track page.
        /// </summary>
        private void _GetTaskTrack()
        {
            if (ultraTabPageTrack.Controls.Count > 0)
                ultraTabPageTrack.Controls.Clear();
            FormTaskTrack _form = new FormTaskTrack(m_currentTask)
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                Dock = System.Windows.Forms.DockStyle.Fill,
                TopLevel = false,
                Visible = true
            };
            ultraTabPageTrack.Controls.Add(_form);
        }


        private void _GetTaskTruck()
        {
            if (ultraTabPageTruck.Controls.Count > 0)
                ultraTabPageTruck.Controls.Clear();
            FormTaskTruck _form = new FormTaskTruck(m_currentTask)
            {
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None,
                Dock = System.Windows.Forms.DockStyle.Fill,
                TopLevel = false,
                Visible = true
            };
            ultraTabPageTruck.Controls.Add(_form);
        }


        /// <summary>
        /// Attaching the handler here rather than in the designer means the selection made by
        /// _DynamicLoadTab during Load is not treated as an activation.
        /// </summary>
        private void FormTaskInformation_Shown(object sender, EventArgs e)
        {
            this.ultraTabTaskInformation.ActiveTabChanged += new ActiveTabChangedEventHandler(ultraTabTaskDetail_ActiveTabChanged);
        }
    }
}
