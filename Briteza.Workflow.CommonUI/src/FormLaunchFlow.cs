/*
 * Runs the dialog that starts a workflow for a list of related objects. On load it fetches the
 * templates the user can start, keeps those whose note matches the first related object's type,
 * shows them as radio buttons and previews the checked one in an embedded browser. Moving to
 * another tab loads the checked template into m_jobjCurFlow: its start form, its next-step form,
 * the list of later nodes with preset recipients, and the CC box. Launch checks the next step,
 * lets EventBeforeStartFlow veto, calls StartTask or StartTaskV2 according to m_bIsDivideFlow,
 * then sets priority and CC, stores the result and closes with OK.
 */
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.FormsEx.UltraControl;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.ThirdParty.ChromeControl;
using Briteza.Workflow.Configuration;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.Global;
using Briteza.Workflow.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using System.IO;


namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 启动流程的界面
    /// </summary>
    public class FormLaunchFlow : BritezaForm
    {
        /// <summary>
        /// Handler called just before a process is started; returning false cancels the start.
        /// </summary>
        public delegate bool delegateStartFlow(IList<BritezaObject> _listObject, BritezaObject _britezaObject);

        /// <summary>
        /// Raised by buttonLaunch_Click after the next-step checks pass and before any server call,
        /// with the related objects and the loaded template. With several subscribers, the delegate
        /// call returns only the last handler's result, so that one decides.
        /// </summary>
        public event delegateStartFlow EventBeforeStartFlow;

        /// <summary>
        /// Handed to the start form, the veto event and the start calls. Its first element's type
        /// drives template filtering in FormLaunchFlow_Load, so the list must not be empty.
        /// </summary>
        private IList<BritezaObject> m_listRelatedObject; //相关对象
        /// <summary>
        /// Copied into textBoxTitle each time _ReLoadSecondTab runs. It defaults to an empty
        /// string.
        /// </summary>
        string m_strFlowTitleName; //传进模板标题
        /// <summary>
        /// The template whose radio button is checked. It is set by rbflow_CheckedChanged and stays
        /// null until a template is checked, which keeps the other tabs closed.
        /// </summary>
        private BritezaObject m_jobjSelectedFlow;
        /// <summary>
        /// The template whose data is loaded on the other tabs. It changes only when a non-template
        /// tab is shown. Launch reads this field, not m_jobjSelectedFlow, so a template checked
        /// without revisiting another tab is not the one started.
        /// </summary>
        private BritezaObject m_jobjCurFlow;
        /// <summary>
        /// True when any entry from GetStartNodeToNodes has node id "0". _SetStartToNodes sets it
        /// together with m_formNode, and buttonLaunch_Click uses it to pick the form cast and the
        /// start call.
        /// </summary>
        private bool m_bIsDivideFlow;
        /// <summary>
        /// Exists only when m_strCCType is not "0". Launch reads StrCCtoPersons from it under the
        /// same test.
        /// </summary>
        private FormCCList m_formCC;
        /// <summary>
        /// The start node's "ccrole" value from _SetCCList. The default "0" means no CC box and no
        /// CCTask call.
        /// </summary>
        private string m_strCCType = "0";
        /// <summary>
        /// Recomputed on each double-click, just before FormSelectAccepters opens, from
        /// m_listEmpModelNodeIDs.
        /// </summary>
        private bool m_bModelEmp = false;//是否是Emp模式 
        /// <summary>
        /// Node ids loaded with the AcceptFromNodeBinding selector model. It is recreated on each
        /// reload, so ids from a previous template do not carry over.
        /// </summary>
        private IList<int> m_listEmpModelNodeIDs = new List<int>();
        /// <summary>
        /// The embedded next-step form, either FormStartToMultiNodes or FormStartToSingleNode,
        /// replaced on each reload.
        /// </summary>
        private Form m_formNode;
        /// <summary>
        /// The preview browser, created on the first template selection and reused afterwards.
        /// </summary>
        private Control chromeControl;
        /// <summary>
        /// Set only just before the dialog closes with OK.
        /// </summary>
        private BritezaObject m_jobjWfInstance;
        /// <summary>
        /// The started task returned by the server; it is set only after a successful launch.
        /// </summary>
        public BritezaObject WFInstance
        {
            get
            {
                return this.m_jobjWfInstance;
            }
        }

        /// <summary>
        /// Maps a node id to the graph of people that node can be assigned to. Double-clicking a
        /// node uses it to offer FormSelectAccepters. It is null until the first reload creates it.
        /// </summary>
        private IDictionary<int, BritezaGraph> m_dictNodeBindAccepters;

        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Hosts the three tabs "选择流程", "选择节点" and "预设接收人". The tab handlers below tell them apart
        /// by caption.
        /// </summary>
        private UltraTabControl ultraTabControlMain;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabFlow;
        private GroupBox groupBoxFlow;
        private FlowLayoutPanel flowPanelFlowList;
        private UltraTabPageControl ultraTabNode;
        private GroupBox groupBoxRelatedObject;
        /// <summary>
        /// Holds the configured start form, added by _DynamicLoadRelatedObject.
        /// </summary>
        private UltraTabControl ultraTabAssociatedObject;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private GroupBox groupBox2;
        /// <summary>
        /// Holds m_formNode.
        /// </summary>
        private Panel panelNodes;
        /// <summary>
        /// Holds m_formCC, and is hidden when the start node has no CC role.
        /// </summary>
        private GroupBox groupBoxCC;
        private GroupBox groupBox5;
        private TextBox textBoxTitle;
        private Panel panelBottom;
        private Button buttonCancel;
        private Button buttonLaunch;
        private UltraTabPageControl ultraTabPageControl1;
        /// <summary>
        /// Lists the later nodes. Each item's Key is a node id and its Tag may hold the preset
        /// recipient list.
        /// </summary>
        private UltraListView ultraListViewNode;
        /// <summary>
        /// Holds chromeControl.
        /// </summary>
        private Panel panelBrowser;
        /// <summary>
        /// When checked, the new task gets priority 1 through a separate SetTaskPriority call after
        /// the start.
        /// </summary>
        private CheckBox cbUrgentTask;

        /// <summary>
        /// Only stores its arguments. Loading waits for the Load event, so the related list can be
        /// checked or changed by the caller before the dialog is shown.
        /// </summary>
        public FormLaunchFlow(IList<BritezaObject> _listjobj, string _strFlowTitleName = "")
        {
            // Must run first because it creates the controls and wires Load, the tab events and
            // the button clicks.
            InitializeComponent();
            this.m_listRelatedObject = _listjobj;
            this.m_strFlowTitleName = _strFlowTitleName;
        }

        private void FormLaunchFlow_Load(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // The dialog cannot be used until a template has been picked here; the other tabs
                // refuse to open until then.
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
                //获取可发起的模板
                IList<BritezaObject> listFlow = webWorkflowMgr.GetCanStartFlow();

                // Only the first related object's type is used for filtering. An empty list throws
                // here, and the catch below closes the dialog.
                listFlow = _FilterFlow(listFlow, this.m_listRelatedObject[0].type);

                bool bFirst = true;

                foreach (BritezaObject jobj in listFlow)
                {
                    string strname = jobj.GetPropVal("name");
                    // Tag carries the template object that rbflow_CheckedChanged reads back. Name
                    // is taken from the template's "No" property.
                    RadioButton rb = new RadioButton()
                    {
                        AutoSize = true,
                        Tag = jobj,
                        Name = jobj.GetPropVal("No"),
                        Text = strname
                    };
                    // The handler is attached before Checked is set, so the automatic first
                    // selection is seen by it.
                    rb.CheckedChanged += new EventHandler(this.rbflow_CheckedChanged);
                    // Checking the first button raises rbflow_CheckedChanged at once, which
                    // selects that template and loads its preview before the user does anything.
                    if (bFirst)
                        rb.Checked = true;

                    // All buttons share one panel, so WinForms radio grouping unchecks the
                    // previous one when another is checked.
                    this.flowPanelFlowList.Controls.Add(rb);
                    bFirst = false;
                }
            }
            catch (Exception ex)
            {
                // Any load failure, including an empty related list or a server error, is shown
                // and then the dialog closes.
                BritezaFormMessage.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds a new list in the original order and leaves the input untouched. strType must not
        /// be null, because it is lowered before the test.
        /// </summary>
        private IList<BritezaObject> _FilterFlow(IList<BritezaObject> _listFlow, string strType)
        {
            IList<BritezaObject> listFilterFlow = new List<BritezaObject>();
            foreach (var itemFlow in _listFlow)
            {
                // Matching is a case-insensitive substring test of the template note against the
                // related object's type, e.g. note "Contract,Order" matches type "order". A
                // template with a blank note is offered for every type.
                if (itemFlow.GetPropVal("note").ToLower().Contains(strType.ToLower()))
                {
                    listFilterFlow.Add(itemFlow);
                }
                // This test is independent of the substring test above, so a template with a blank
                // note is kept whatever the type.
                if (string.IsNullOrWhiteSpace(itemFlow.GetPropVal("note")))
                {
                    listFilterFlow.Add(itemFlow);
                }
            }

            return listFilterFlow;
        }


        /// <summary>
        /// Remembers the newly checked template and shows its preview. The other tabs are not
        /// reloaded here; that waits for the next tab switch.
        /// </summary>
        private void rbflow_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // CheckedChanged fires for the button being unchecked as well, so only the newly
                // checked one is acted on.
                if ((sender as RadioButton).Checked)
                {
                    // Only the selection changes. m_jobjCurFlow keeps the previously loaded
                    // template until another tab is shown.
                    m_jobjSelectedFlow = (sender as RadioButton).Tag as BritezaObject;
                    WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);

                    // The preview address is fetched from the server by the template's "no" value.
                    String strurl = webWorkflowMgr.GetFlowTemplateURL(m_jobjSelectedFlow.GetPropVal("no"));

                    // The browser control is created once and then reused by loading a new address
                    // into it.
                    if (chromeControl == null)
                    {
                        chromeControl = ChromeControlHelper.NewChrome(strurl);
                        panelBrowser.Controls.Add(chromeControl);
                    }
                    else
                    {
                        ChromeControlHelper.Load(chromeControl, strurl);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown and the dialog stays open. m_jobjSelectedFlow may already
                // hold the new template even if the preview failed.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Cancels a switch to any tab without "流程" in its caption while no template has been
        /// checked, so the other tabs never show stale or empty content.
        /// </summary>
        private void ultraTabControlMain_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            try
            {
                // Tabs are told apart by their caption. Only "选择流程" contains this text, so
                // renaming a tab changes which tabs need a template chosen first.
                if (e.Tab.Text.Contains("流程") == false)
                {
                    if (this.m_jobjSelectedFlow == null)
                    {
                        BritezaFormMessage.Show(this, "请先选择流程！", emMessageType.Warning);
                        e.Cancel = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Loads the checked template's data the first time a non-template tab is shown, and again
        /// whenever a different template has been checked since. Switching back to the template tab
        /// loads nothing.
        /// </summary>
        private void ultraTabControlMain_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (e.Tab.Text.Contains("流程") == false)
                {
                    // Repeats the guard from SelectedTabChanging so the load never runs without a
                    // selection.
                    if (this.m_jobjSelectedFlow == null)
                    {
                        BritezaFormMessage.Show(this, "请先选择流程！", Briteza.Base.Global.emMessageType.Warning);
                        return;
                    }

                    // First visit: no template loaded yet, so the selection is adopted and loaded.
                    if (this.m_jobjCurFlow == null)
                    {
                        this.m_jobjCurFlow = this.m_jobjSelectedFlow;
                        this._ReLoadSecondTab();
                    }

                    // The first visit loads the template and then returns here, since both fields
                    // now hold the same object. Later visits reload only when a different template
                    // was picked, so recipients and the form filled on the other tabs survive
                    // moving between tabs.
                    if (this.m_jobjCurFlow.GetPropVal("no").Equals(this.m_jobjSelectedFlow.GetPropVal("no")))
                        return;

                    // A different template was checked since the last load, so everything on the
                    // other tabs is rebuilt.
                    this.m_jobjCurFlow = this.m_jobjSelectedFlow;
                    this._ReLoadSecondTab();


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
        /// Rebuilds every template-dependent part in a fixed order: start form, next-step form,
        /// later-node list, CC box, then title. Any exception propagates to the tab handler, which
        /// shows it.
        /// </summary>
        private void _ReLoadSecondTab()
        {
            this._DynamicLoadRelatedObject();

            // The dictionary must be recreated before _SetRemainderNodes fills it, because
            // _SetNode uses Add, which throws on a node id already present from the previous
            // template.
            m_dictNodeBindAccepters = new Dictionary<int, BritezaGraph>();
            m_listEmpModelNodeIDs = new List<int>();
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            // The nodes reachable from the start node. The same list decides the next-step form
            // type and is excluded from the later-node list.
            IList<BritezaObject> listobj = webWorkflowMgr.GetStartNodeToNodes(m_jobjCurFlow.GetPropVal("no"));
            this._SetStartToNodes(listobj);
            this._SetRemainderNodes(listobj);

            // Must follow the node loading only in the sense that it also reads m_jobjCurFlow. It
            // does not depend on the node data.
            this._SetCCList();

            // The title passed to the constructor overwrites whatever the user typed whenever the
            // template changes.
            this.textBoxTitle.Text = m_strFlowTitleName;
        }

        /// <summary>
        /// _SetCCList
        /// </summary>
        private void _SetCCList()
        {
            // The node id is the template number with "01" appended, e.g. "12" gives 1201.
            // buttonLaunch_Click builds the same id for CCTask, so both must change together.
            // int.Parse throws if the number is not numeric or the result overflows Int32.
            int nNodeID = int.Parse(this.m_jobjCurFlow.GetPropVal("no") + "01");
            // The start node's details come from the server by the id built above.
            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            BritezaObject objNode = webWorkflowMgr.GetNodeInformation(nNodeID);
            this.m_strCCType = objNode.GetPropVal("ccrole");


            // Cleared every time so a CC list from a previously chosen template is not left in the
            // box.
            this.groupBoxCC.Controls.Clear();
            // A ccrole of "0" means no CC for this template. m_formCC keeps whatever it held
            // before, but launch does not read it in that case.
            if (this.m_strCCType == "0")
            {
                groupBoxCC.Visible = false;
            }
            else
            {
                groupBoxCC.Visible = true;
                // A Form can only be added to another control's Controls collection when TopLevel
                // is false; WinForms throws otherwise.
                m_formCC = new FormCCList(nNodeID, this.m_strCCType);
                m_formCC.TopLevel = false;
                m_formCC.Visible = true;
                m_formCC.Dock = DockStyle.Fill;
                this.groupBoxCC.Controls.Add(m_formCC);
            }
        }

        /// <summary>
        /// Shows the template's configured start form as the first, selected tab of
        /// ultraTabAssociatedObject. The form is created by reflection from an assembly and type
        /// name read from SingleTaskUICfg for the template number.
        /// </summary>
        private void _DynamicLoadRelatedObject()
        {
            // Old tabs are removed first, so a template without a start form leaves the tab
            // control empty.
            this.ultraTabAssociatedObject.Tabs.Clear();

            String strTabTitle;
            String m_strStartApper;
            string strAssembly;
            string strFormName;
            string strAllowEdit;
            string strRelatedData;
            string strExtraParam;

            // All six values come back through out parameters. Only the assembly and form name
            // decide whether a form is shown.
            SingleTaskUICfg.GetInstance().GetJrjflowStartWindow(m_jobjCurFlow.GetPropVal("no"), out m_strStartApper, out strAssembly, out strFormName, out strAllowEdit, out strRelatedData, out strExtraParam);

            // A template without a configured start form shows no form tab and raises no error.
            if (string.IsNullOrEmpty(strAssembly) || string.IsNullOrEmpty(strFormName))
                return;

            // The assembly is looked up in the folder of the running assembly, not the current
            // directory.
            string strFullPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), strAssembly);

            // The "as" cast yields null when the created object is not a BritezaFormStartTask,
            // which the check below turns into an error.
            BritezaFormStartTask customForm = ReflectHelper.CreateCoClass(strFullPath, strFormName) as BritezaFormStartTask;
            // The loaded type must derive from BritezaFormStartTask; any other type is reported
            // as an error.
            if (customForm == null)
            {
                throw new Exception(string.Format("加载界面:" + strAssembly + " + " + strFormName + " 异常，不属于JrjFormStartTask类。请联系技术支持确认!"));
            }
            strTabTitle = m_strStartApper;//导航栏抬头
            // The start form receives the related objects and the three configured strings in the
            // order allow-edit, related-data, extra-param.
            customForm.m_listjobj = this.m_listRelatedObject;
            customForm.m_strParam1 = strAllowEdit;
            customForm.m_strParam2 = strRelatedData;
            customForm.m_strParam3 = strExtraParam;

            // VisibleIndex 0 and Selected put the new tab first and make it the active one.
            UltraTab ultraTab = ultraTabAssociatedObject.UltraTabControlAddNormalForm(null, strTabTitle, customForm);
            ultraTab.Appearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab.Appearance.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab.VisibleIndex = 0;
            ultraTab.Selected = true;
        }

        /// <summary>
        /// Replaces the embedded next-step form. A template with any start target whose node id is
        /// "0" gets the multi-node form; otherwise it gets the single-node form. Both are built
        /// from the full target list.
        /// </summary>
        private void _SetStartToNodes(IList<BritezaObject> _listObjNode)
        {
            // Removes the previous template's form before the new one is added.
            this.panelNodes.Controls.Clear();

            // Reset so a flag set by the previous template does not carry over.
            this.m_bIsDivideFlow = false;

            foreach (BritezaObject obj in _listObjNode)
            {
                // A single entry with node id "0" switches the whole step to the multi-node form.
                if (obj.GetPropVal("nodeid").Equals("0"))
                {
                    this.m_bIsDivideFlow = true;
                    break;
                }
            }

            // m_bIsDivideFlow decides which form type buttonLaunch_Click casts m_formNode to and
            // whether StartTaskV2 or StartTask is called, so it must always match the form created
            // here.
            if (this.m_bIsDivideFlow)
            {
                m_formNode = new FormStartToMultiNodes(_listObjNode)
                {
                    TopLevel = false,
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
            }
            else
            {
                m_formNode = new FormStartToSingleNode(_listObjNode)
                {
                    TopLevel = false,
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
            }

            // Shown before being added to the panel. Both forms are non-top-level and fill the
            // panel.
            m_formNode.Show();
            this.panelNodes.Controls.Add(m_formNode);
        }

        /// <summary>
        /// Fills the "预设接收人" list with every node of the template except those filtered out below,
        /// using _SetNode for each.
        /// </summary>
        private void _SetRemainderNodes(IList<BritezaObject> _listObjStartToNode)
        {
            // Items from the previous template are removed. m_dictNodeBindAccepters and
            // m_listEmpModelNodeIDs were already recreated by the caller.
            this.ultraListViewNode.Items.Clear();

            WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
            // The full node list of the template, fetched by template number.
            IList<BritezaObject> listAllNodes = webWorkflowMgr.GetAllNodesFromTemplate(m_jobjCurFlow.GetPropVal("no"));


            //所有节点里面的节点才显示,除了起草节点
            foreach (BritezaObject itemObj in listAllNodes)
            {
                bool bFind = false;

                // Nodes with NodePosType "0" are left out, as are nodes already offered as the
                // next step, so this list holds only later steps.
                if (itemObj.GetPropVal("NodePosType") != "0")
                {
                    foreach (BritezaObject item in _listObjStartToNode)
                    {
                        // Node ids are compared as strings, so "7" and "07" would not match.
                        if (item.GetPropVal("nodeid") == itemObj.GetPropVal("nodeid"))
                        {
                            bFind = true;
                            break;
                        }
                    }

                    if (bFind == false)
                    {
                        _SetNode(itemObj);
                    }
                }

                //默认第一个选中
                foreach (UltraListViewItem item in this.ultraListViewNode.Items)
                {
                    // This loop sits inside the outer loop, so on each pass it makes the first
                    // list item active and selected. After the last pass the first listed node is
                    // the active one. An empty list leaves nothing selected.
                    this.ultraListViewNode.ActiveItem = item;
                    this.ultraListViewNode.SelectedItems.Add(item);
                    break;
                }
            }

            // Redraws the list once, after all items and sub-items are set.
            this.ultraListViewNode.Refresh();
        }

        /// <summary>
        /// Adds one list item for a node and fills its recipient-rule and to-do-mode columns from
        /// the node's enum values. Depending on DeliveryWay, it also fills either the fixed
        /// recipients into Tag or the candidate graph into m_dictNodeBindAccepters. Any throw stops
        /// the reload.
        /// </summary>
        private void _SetNode(BritezaObject _node)
        {
            //系统流程节点
            _node.type = "SysBritezaFlowNode";

            // The type set last, "WfNode", is the one in place when the image reference is built
            // below.
            UltraListViewItem item = new UltraListViewItem();
            //节点
            _node.type = "WfNode";

            // Key holds the node id as text. The double-click handler parses it to int, and
            // _SetNodesAccepters uses it as the dictionary key.
            item.Key = _node.GetPropVal("NodeID");
            item.Value = _node.GetPropVal("Name");

            item.Appearance.Image = new BritezaObjectRef(_node).GetImage(emImageSize.Small);


            // The item is added before its sub-items are written. The sub-item keys are the column
            // keys defined in InitializeComponent.
            this.ultraListViewNode.Items.Add(item);

            // Enum.Parse throws if the server returns a value that is not defined in the enum,
            // which aborts loading the remaining nodes.
            item.SubItems["ColumnAccepterType"].Value = ((WorkflowEnum.NodeAccepterType)Enum.Parse(typeof(WorkflowEnum.NodeAccepterType), _node.GetPropVal("DeliveryWay"))).ToString();
            item.SubItems["ColumnTodoModel"].Value = ((WorkflowEnum.TodolistModel)Enum.Parse(typeof(WorkflowEnum.TodolistModel), _node.GetPropVal("ToDoListModel"))).ToString();

            WebWorkflowMgr webWrokflowMgr = new WebWorkflowMgr(null);
            // DeliveryWay values other than 3, 4 and 8 do nothing here. Such an item keeps a null
            // Tag, so _SetNodesAccepters leaves it out.
            switch (int.Parse(_node.GetPropVal("DeliveryWay")))
            {
                // Fixed recipients: the node must have at least one bound recipient, otherwise the
                // whole reload fails with an error naming the node.
                case 3://接受指定人员
                    // Fixed recipients are fetched by node id. The names are shown, and the list
                    // is stored as the item's Tag.
                    IList<BritezaObject> listAccepters = webWrokflowMgr.GetNodeAccepters(int.Parse(_node.GetPropVal("NodeID")));
                    if (listAccepters == null || listAccepters.Count == 0)
                        throw new ITMException(emErrorCodeLevel.Workflow, string.Format("【{0}】节点提交模式为绑定人员，但未绑定任何人员！", _node.GetPropVal("name")));

                    // The list is kept in Tag so _SetNodesAccepters can send it at launch.
                    item.Tag = listAccepters;
                    // Each name is appended with a comma. Value starts unset, so the first append
                    // works on whatever the sub-item holds initially.
                    foreach (BritezaObject jobj in listAccepters)
                    {
                        item.SubItems["ColumnAccepters"].Value += jobj.GetPropVal("name") + ",";
                    }
                    // Names are joined with a trailing comma that is trimmed afterwards, e.g.
                    // "A,B," becomes "A,B".
                    if (item.SubItems["ColumnAccepters"].Value.ToString().Length > 0)
                        item.SubItems["ColumnAccepters"].Value = item.SubItems["ColumnAccepters"].Value.ToString().TrimEnd(",".ToCharArray());

                    break;
                case 4://接受节点人员
                    // Assigned in every branch of the inner switch, so it is definitely set before
                    // the test below.
                    BritezaGraph graphResultAccepter;
                    // SelectorModel is parsed as an int and cast to the enum. Undefined values
                    // reach the default branch instead of throwing.
                    switch ((WorkflowEnum.NodeSelectorModel)int.Parse(_node.GetPropVal("SelectorModel")))
                    {
                        case WorkflowEnum.NodeSelectorModel.SameDeptWithFromNodeBinding:
                            graphResultAccepter = webWrokflowMgr.GetNodeAcceptersBindDept(
                                int.Parse(_node.GetPropVal("nodeid")));
                            break;
                        case WorkflowEnum.NodeSelectorModel.AcceptFromNodeBinding:
                            graphResultAccepter = webWrokflowMgr.GetNodeAcceptersBindEmp(
                                int.Parse(_node.GetPropVal("nodeid")));
                            // Only this selector model records the node id, which later makes
                            // FormSelectAccepters open in the mode that m_bModelEmp enables.
                            m_listEmpModelNodeIDs.Add(int.Parse(_node.GetPropVal("nodeid")));
                            break;
                        default:
                            graphResultAccepter = null;
                            break;
                    }
                    // Only a non-empty graph is stored; double-clicking a node without one falls
                    // back to the general person picker.
                    if (graphResultAccepter != null && graphResultAccepter.roots.Count != 0)
                    {
                        // Add throws if the same node id appears twice in one template's node
                        // list.
                        this.m_dictNodeBindAccepters.Add(int.Parse(_node.GetPropVal("nodeid")), graphResultAccepter);
                    }
                    break;
                // This delivery way stores nothing, so the node gets no preset recipients.
                case 8://同时手和子流程后手工
                    break;
            }
        }



        /// <summary>
        /// Asks for confirmation and closes only on Yes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (BritezaFormMessage.Show(this, "是否取消启动流程？", emMessageType.Question) == DialogResult.Yes)
                {
                    this.Close();
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 启动流程
        /// </summary>
        private void buttonLaunch_Click(object sender, EventArgs e)
        {            
            // Every failure below is shown in the catch, and the dialog stays open for another
            // try.
            try
            {
                // Launch works on the loaded template, so it requires a visit to another tab
                // first.
                if (this.m_jobjCurFlow == null)
                {
                    BritezaFormMessage.Show(this, "没有选择流程！", emMessageType.Warning);
                    return;
                }

                // Built from the list-view Tags: node id to comma-joined staff numbers, sent with
                // either start call.
                IDictionary<string, string> dictNodeAccepter = this._SetNodesAccepters();
                // The multi-node path fills dictToNodes and strArrResult. The single-node path
                // fills the three values after them, and the others keep these defaults.
                IDictionary<string, string> dictToNodes = new Dictionary<string, string>();
                string strArrResult = "";
                int nToNodeID=0;
                string strToNodeName="";
                string strToStaffNo="";

                // The chosen next step and its recipients are checked before the veto event and
                // before any server call.
                if (this.m_bIsDivideFlow)
                {
                    // GetToNodesAccepters returns false when no target or no recipient was chosen.
                    // Its out values feed StartTaskV2.
                    if (((FormStartToMultiNodes)m_formNode).GetToNodesAccepters(out dictToNodes, out strArrResult)==false)
                    {
                        BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Warning);
                        return;
                    }
                }
                else
                {
                    // The single-node form exposes the chosen node id, its name and the
                    // recipients' staff numbers. Node id 0 or no staff means nothing was chosen.
                    nToNodeID = ((FormStartToSingleNode)m_formNode).ToNodeID;
                    strToNodeName = ((FormStartToSingleNode)m_formNode).ToNodeName;
                    strToStaffNo = ((FormStartToSingleNode)m_formNode).AcceptersStaffno;

                    if (nToNodeID == 0 || string.IsNullOrEmpty(strToStaffNo))
                    {
                        BritezaFormMessage.Show(this, "没有选择提交节点或者提交的节点没有选择接收人！", emMessageType.Warning);
                        return;
                    }
                }

                // Subscribers may veto the start by returning false. The dialog then stays open
                // with no message, and nothing has been sent to the server yet.
                if (this.EventBeforeStartFlow != null)
                {
                    // The handlers get the same related list that is sent to the server, so they
                    // can inspect it before the start.
                    if (!this.EventBeforeStartFlow(this.m_listRelatedObject, this.m_jobjCurFlow))
                        return;
                }

                // Replaced by the server's result in whichever branch runs.
                BritezaObject startTask = new BritezaObject();

                WebWorkflowMgr webMgr = new WebWorkflowMgr(null);
                if (this.m_bIsDivideFlow)
                {
                    try
                    {
                        // Arguments: template number and name, the title, the target string and
                        // node map from the multi-node form, the related objects, 0, and the
                        // preset recipients.
                        startTask = webMgr.StartTaskV2(this.m_jobjCurFlow.GetPropVal("no"),
                                                          this.m_jobjCurFlow.GetPropVal("name"),
                                                          this.textBoxTitle.Text,
                                                          strArrResult,
                                                          this.m_listRelatedObject,
                                                          0,
                                                          dictToNodes,
                                                          dictNodeAccepter);
                        // Priority is set in a separate call after the task exists, using the
                        // returned work id.
                        if(cbUrgentTask.Checked)
                        {
                            // The work id from the returned task is parsed to int. 1 is the
                            // priority value passed when the urgent box is checked.
                            webMgr.SetTaskPriority(Int32.Parse(startTask.GetPropVal("workid")), 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A start is retried only when the server's message contains this exact
                        // repair-and-resend text; the second attempt is not wrapped again, so it
                        // runs at most twice, and any other error is rethrown to the outer
                        // handler.
                        if (ex.Message.Contains("系统已经做了可能性的修复，请您在发送一次，如果问题仍然存在请联系管理员"))
                        {
                            // The retry sends exactly the same arguments as the first attempt.
                            startTask = webMgr.StartTaskV2(this.m_jobjCurFlow.GetPropVal("no"),
                                                          this.m_jobjCurFlow.GetPropVal("name"),
                                                          this.textBoxTitle.Text,
                                                          strArrResult,
                                                          this.m_listRelatedObject,
                                                          0,
                                                          dictToNodes,
                                                          dictNodeAccepter);
                            if (cbUrgentTask.Checked)
                            {
                                webMgr.SetTaskPriority(Int32.Parse(startTask.GetPropVal("workid")), 1);
                            }
                        }
                        else
                            throw;
                    }
                }
                else
                {
                    try
                    {
                        // The single-node call takes the title last, after the preset recipients,
                        // unlike StartTaskV2.
                        startTask = webMgr.StartTask(this.m_jobjCurFlow.GetPropVal("no"),
                                                  this.m_jobjCurFlow.GetPropVal("name"),
                                                  nToNodeID,
                                                  strToNodeName,
                                                  strToStaffNo,
                                                  this.m_listRelatedObject,
                                                  0,
                                                  dictNodeAccepter,
                                                  this.textBoxTitle.Text);
                        // Same priority rule as the multi-node branch.
                        if (cbUrgentTask.Checked)
                        {
                            webMgr.SetTaskPriority(Int32.Parse(startTask.GetPropVal("workid")), 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Same retry rule as the multi-node branch: one repeat, only on this
                        // message.
                        if (ex.Message.Contains("系统已经做了可能性的修复，请您在发送一次，如果问题仍然存在请联系管理员"))
                        {
                            startTask = webMgr.StartTask(this.m_jobjCurFlow.GetPropVal("no"),
                                                  this.m_jobjCurFlow.GetPropVal("name"),
                                                  nToNodeID,
                                                  strToNodeName,
                                                  strToStaffNo,
                                                  this.m_listRelatedObject,
                                                  0,
                                                  dictNodeAccepter,
                                                  this.textBoxTitle.Text);
                            if (cbUrgentTask.Checked)
                            {
                                webMgr.SetTaskPriority(Int32.Parse(startTask.GetPropVal("workid")), 1);
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }


                // Read as text and parsed only when CC is sent.
                String strWFInstanceID = startTask.GetPropVal("wfinstanceid");

                // CC is sent only when the start node allows it; m_formCC is created by _SetCCList
                // under the same condition, so these tests must stay aligned. It runs after the
                // start because it needs the new instance id.
                if (this.m_strCCType != "0")
                {
                    // The start node id is rebuilt as the template number plus "01", matching
                    // _SetCCList. The title text is passed in two argument positions, followed by
                    // m_formCC's selected persons and an empty string.
                    string tCCMsg = webMgr.CCTask(Int32.Parse(strWFInstanceID), Int32.Parse(this.m_jobjCurFlow.GetPropVal("no") + "01"), this.textBoxTitle.Text, this.textBoxTitle.Text, m_formCC.StrCCtoPersons, "");
                }

                // Reached only after the start, the priority call and the CC call have all
                // succeeded.
                BritezaFormMessage.Show(this, "流程启动成功！", Briteza.Base.Global.emMessageType.Warning);

                //把实例返回出去
                this.m_jobjWfInstance = startTask;
                // The caller reads this result to tell a launch from a cancel.
                this.DialogResult = DialogResult.OK;
                // DialogResult is set to OK before closing so the caller can read WFInstance.
                this.Close();

                
            }
            catch (Exception ex)
            {
                // Errors from any step land here, including steps that run after the server start
                // succeeded. WFInstance and DialogResult OK are set only when every step
                // completes.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }          
        }

        /// <summary>
        /// Builds the preset recipients for later steps: key is the node id from the item Key,
        /// value is the staff numbers joined by commas, e.g. "1001,1002". Nodes whose Tag holds no
        /// list are left out, and an empty list gives an empty string.
        /// </summary>
        private IDictionary<string, string> _SetNodesAccepters()
        {
            // Built fresh on each launch from the list's current items.
            IDictionary<string, string> dictNodeAccepter = new Dictionary<string, string>();
            foreach (UltraListViewItem item in this.ultraListViewNode.Items)
            {
                // Items whose Tag is null or not a list are skipped. For example, a node with
                // DeliveryWay 4 and no recipients chosen is left out.
                if (item.Tag is IList<BritezaObject>)
                {
                    string strStaffnos = "";
                    foreach (BritezaObject objAccepter in item.Tag as IList<BritezaObject>)
                    {
                        strStaffnos += objAccepter.GetPropVal("staffno") + ",";
                    }
                    strStaffnos = strStaffnos.TrimEnd(",".ToCharArray());
                    // Each node contributes one entry. For a Tag with staff numbers 1001 and 1002
                    // the value is "1001,1002".
                    dictNodeAccepter.Add(item.Key, strStaffnos);
                }
            }
            return dictNodeAccepter;
        }

        /// <summary>
        /// Lets the user change a later node's preset recipients. Nodes whose rule text shows bound
        /// recipients are refused. A node with a candidate graph opens FormSelectAccepters over
        /// that graph; any other node opens the general person picker. The choice is written back
        /// to the item.
        /// </summary>
        private void ultraListViewNode_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Works on the active item rather than the item under the mouse. The first item is
                // active after loading.
                UltraListViewItem item = this.ultraListViewNode.ActiveItem;
                if (item != null)//获取项目
                {
                    // These texts are compared with what _SetNode wrote from the NodeAccepterType
                    // enum, so they depend on that enum's ToString output.
                    if (item.SubItems["ColumnAccepterType"].Text == "按本节点绑定的人员")
                    {
                        BritezaFormMessage.Show(this, "本节点已绑定接收人，不可更改！", emMessageType.Warning);
                    }
                    else if (item.SubItems["ColumnAccepterType"].Text == "与指定节点的人员相同")
                    {
                        BritezaFormMessage.Show(this, "本节点接收人已绑定指定节点，不可更改！", emMessageType.Warning);
                    }
                    else
                    {
                        // Null when the node has no preset recipients yet. That null is then
                        // passed to FormSelectAccepters as the current selection.
                        IList<BritezaObject> objCurAccepters = item.Tag as List<BritezaObject>;
                        bool needRefreshUI = false;
                        String strNodeID = item.Key;

                        //根据节点ID从多节点集合字典中查找该节点是否含有绑定关系
                        if (this.m_dictNodeBindAccepters.ContainsKey(Int32.Parse(strNodeID))
                            && this.m_dictNodeBindAccepters[Int32.Parse(strNodeID)].roots.Count > 0)//有绑定关系，选择绑定关系中的人员
                        {
                            // The graph was stored by _SetNode for DeliveryWay 4 nodes with a
                            // non-empty graph.
                            BritezaGraph graphBindAccepters = this.m_dictNodeBindAccepters[Int32.Parse(strNodeID)];
                            // Decided per node, so the same dialog opens in a different mode for
                            // AcceptFromNodeBinding nodes.
                            m_bModelEmp = m_listEmpModelNodeIDs.Contains(Int32.Parse(strNodeID));
                            FormSelectAccepters formBindAccepters = new FormSelectAccepters(graphBindAccepters, objCurAccepters, m_bModelEmp);//通过绑定关系选择人员
                            // Only OK applies a change. Cancel leaves the Tag and the shown names
                            // as they were.
                            if (formBindAccepters.ShowDialog() == DialogResult.OK)
                            {
                                objCurAccepters = formBindAccepters.ListAccepter;
                                needRefreshUI = true;
                            }
                        }
                        else//选择人员
                        {
                            // The general picker is used when the node has no non-empty candidate
                            // graph.
                            FormPersonSelect formP = new FormPersonSelect(false, 1);
                            if (formP.ShowDialog() == DialogResult.OK)
                            {
                                objCurAccepters = formP.ListSelectPerson;
                                needRefreshUI = true;
                            }
                        }

                        // Tag must be replaced together with the shown names, because
                        // _SetNodesAccepters reads recipients from Tag, not from the column text.
                        if (needRefreshUI)
                        {
                            // The shown names are rebuilt from scratch. Otherwise the names would
                            // be appended to the old ones.
                            item.SubItems["ColumnAccepters"].Value = "";
                            item.Tag = objCurAccepters;
                            foreach (BritezaObject jobj in objCurAccepters)
                            {
                                item.SubItems["ColumnAccepters"].Value += jobj.GetPropVal("name") + ",";
                            }
                            if (item.SubItems["ColumnAccepters"].Value.ToString().Length > 0)
                                item.SubItems["ColumnAccepters"].Value = item.SubItems["ColumnAccepters"].Value.ToString().TrimEnd(",".ToCharArray());
                            // Redraws so the new names show at once.
                            this.ultraListViewNode.Refresh();
                        }
                    }

                }


            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Standard WinForms dispose: releases the designer container on explicit disposal, then
        /// lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The tab captions set here are what the "流程" caption tests rely on. The
        /// sub-item column keys must match those used in _SetNode, the double-click handler and
        /// _SetNodesAccepters. Load, the tab events, the double-click and both buttons are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ColumnAccepters");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ColumnAccepterType");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn3 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ColumnTodoModel");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.ultraTabFlow = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelBrowser = new System.Windows.Forms.Panel();
            this.groupBoxFlow = new System.Windows.Forms.GroupBox();
            this.flowPanelFlowList = new System.Windows.Forms.FlowLayoutPanel();
            this.ultraTabNode = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBoxRelatedObject = new System.Windows.Forms.GroupBox();
            this.ultraTabAssociatedObject = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelNodes = new System.Windows.Forms.Panel();
            this.groupBoxCC = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.cbUrgentTask = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonLaunch = new System.Windows.Forms.Button();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraListViewNode = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraTabControlMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabFlow.SuspendLayout();
            this.groupBoxFlow.SuspendLayout();
            this.ultraTabNode.SuspendLayout();
            this.groupBoxRelatedObject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabAssociatedObject)).BeginInit();
            this.ultraTabAssociatedObject.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewNode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControlMain)).BeginInit();
            this.ultraTabControlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabFlow
            // 
            this.ultraTabFlow.Controls.Add(this.panelBrowser);
            this.ultraTabFlow.Controls.Add(this.groupBoxFlow);
            this.ultraTabFlow.Location = new System.Drawing.Point(1, 22);
            this.ultraTabFlow.Name = "ultraTabFlow";
            this.ultraTabFlow.Size = new System.Drawing.Size(573, 558);
            // 
            // panelBrowser
            // 
            this.panelBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBrowser.Location = new System.Drawing.Point(0, 120);
            this.panelBrowser.Name = "panelBrowser";
            this.panelBrowser.Size = new System.Drawing.Size(573, 438);
            this.panelBrowser.TabIndex = 1;
            // 
            // groupBoxFlow
            // 
            this.groupBoxFlow.Controls.Add(this.flowPanelFlowList);
            this.groupBoxFlow.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFlow.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFlow.Name = "groupBoxFlow";
            this.groupBoxFlow.Size = new System.Drawing.Size(573, 120);
            this.groupBoxFlow.TabIndex = 0;
            this.groupBoxFlow.TabStop = false;
            this.groupBoxFlow.Text = "流程列表";
            // 
            // flowPanelFlowList
            // 
            this.flowPanelFlowList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanelFlowList.Location = new System.Drawing.Point(3, 17);
            this.flowPanelFlowList.Name = "flowPanelFlowList";
            this.flowPanelFlowList.Size = new System.Drawing.Size(567, 100);
            this.flowPanelFlowList.TabIndex = 0;
            // 
            // ultraTabNode
            // 
            this.ultraTabNode.AutoScroll = true;
            this.ultraTabNode.Controls.Add(this.groupBoxRelatedObject);
            this.ultraTabNode.Controls.Add(this.groupBox2);
            this.ultraTabNode.Controls.Add(this.groupBoxCC);
            this.ultraTabNode.Controls.Add(this.groupBox5);
            this.ultraTabNode.Controls.Add(this.panelBottom);
            this.ultraTabNode.Location = new System.Drawing.Point(-7500, -8000);
            this.ultraTabNode.Name = "ultraTabNode";
            this.ultraTabNode.Size = new System.Drawing.Size(573, 558);
            // 
            // groupBoxRelatedObject
            // 
            this.groupBoxRelatedObject.Controls.Add(this.ultraTabAssociatedObject);
            this.groupBoxRelatedObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxRelatedObject.Location = new System.Drawing.Point(0, 0);
            this.groupBoxRelatedObject.Name = "groupBoxRelatedObject";
            this.groupBoxRelatedObject.Size = new System.Drawing.Size(573, 157);
            this.groupBoxRelatedObject.TabIndex = 0;
            this.groupBoxRelatedObject.TabStop = false;
            // 
            // ultraTabAssociatedObject
            // 
            this.ultraTabAssociatedObject.Controls.Add(this.ultraTabSharedControlsPage2);
            this.ultraTabAssociatedObject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabAssociatedObject.Location = new System.Drawing.Point(3, 17);
            this.ultraTabAssociatedObject.Name = "ultraTabAssociatedObject";
            this.ultraTabAssociatedObject.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabAssociatedObject.Size = new System.Drawing.Size(567, 137);
            this.ultraTabAssociatedObject.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2007Ribbon;
            this.ultraTabAssociatedObject.TabIndex = 4;
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(565, 116);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panelNodes);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.Location = new System.Drawing.Point(0, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(573, 148);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "提交节点";
            // 
            // panelNodes
            // 
            this.panelNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNodes.Location = new System.Drawing.Point(3, 17);
            this.panelNodes.Name = "panelNodes";
            this.panelNodes.Size = new System.Drawing.Size(567, 128);
            this.panelNodes.TabIndex = 0;
            // 
            // groupBoxCC
            // 
            this.groupBoxCC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBoxCC.Location = new System.Drawing.Point(0, 305);
            this.groupBoxCC.Name = "groupBoxCC";
            this.groupBoxCC.Size = new System.Drawing.Size(573, 140);
            this.groupBoxCC.TabIndex = 7;
            this.groupBoxCC.TabStop = false;
            this.groupBoxCC.Text = "抄送";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxTitle);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox5.Location = new System.Drawing.Point(0, 445);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(573, 74);
            this.groupBox5.TabIndex = 10;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "标题";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.textBoxTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxTitle.Location = new System.Drawing.Point(3, 17);
            this.textBoxTitle.Multiline = true;
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(567, 54);
            this.textBoxTitle.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.cbUrgentTask);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonLaunch);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 519);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(573, 39);
            this.panelBottom.TabIndex = 9;
            // 
            // cbUrgentTask
            // 
            this.cbUrgentTask.AutoSize = true;
            this.cbUrgentTask.Location = new System.Drawing.Point(268, 14);
            this.cbUrgentTask.Name = "cbUrgentTask";
            this.cbUrgentTask.Size = new System.Drawing.Size(108, 16);
            this.cbUrgentTask.TabIndex = 7;
            this.cbUrgentTask.Text = "设置为紧急流程";
            this.cbUrgentTask.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCancel.Location = new System.Drawing.Point(477, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 30);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonLaunch
            // 
            this.buttonLaunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLaunch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLaunch.Location = new System.Drawing.Point(381, 6);
            this.buttonLaunch.Name = "buttonLaunch";
            this.buttonLaunch.Size = new System.Drawing.Size(90, 30);
            this.buttonLaunch.TabIndex = 5;
            this.buttonLaunch.Text = "启动(&S)";
            this.buttonLaunch.UseVisualStyleBackColor = true;
            this.buttonLaunch.Click += new System.EventHandler(this.buttonLaunch_Click);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ultraListViewNode);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-7500, -8000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(573, 558);
            // 
            // ultraListViewNode
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraListViewNode.Appearance = appearance1;
            this.ultraListViewNode.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraListViewNode.ItemSettings.HideSelection = false;
            this.ultraListViewNode.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ultraListViewNode.Location = new System.Drawing.Point(0, 0);
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraListViewNode.MainColumn.HeaderAppearance = appearance2;
            this.ultraListViewNode.MainColumn.Key = "ColumnNode";
            this.ultraListViewNode.MainColumn.Text = "节点名称";
            this.ultraListViewNode.MainColumn.VisiblePositionInDetailsView = 0;
            this.ultraListViewNode.MainColumn.Width = 40;
            this.ultraListViewNode.Name = "ultraListViewNode";
            this.ultraListViewNode.Size = new System.Drawing.Size(573, 281);
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraListViewSubItemColumn1.HeaderAppearance = appearance3;
            ultraListViewSubItemColumn1.Key = "ColumnAccepters";
            ultraListViewSubItemColumn1.Text = "预选接收人";
            ultraListViewSubItemColumn1.VisiblePositionInDetailsView = 3;
            appearance4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraListViewSubItemColumn2.HeaderAppearance = appearance4;
            ultraListViewSubItemColumn2.Key = "ColumnAccepterType";
            ultraListViewSubItemColumn2.Text = "接收人规则";
            ultraListViewSubItemColumn2.VisiblePositionInDetailsView = 1;
            ultraListViewSubItemColumn2.Width = 50;
            appearance5.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraListViewSubItemColumn3.HeaderAppearance = appearance5;
            ultraListViewSubItemColumn3.Key = "ColumnTodoModel";
            ultraListViewSubItemColumn3.Text = "办理模式";
            ultraListViewSubItemColumn3.VisiblePositionInDetailsView = 2;
            ultraListViewSubItemColumn3.Width = 40;
            this.ultraListViewNode.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1,
            ultraListViewSubItemColumn2,
            ultraListViewSubItemColumn3});
            this.ultraListViewNode.TabIndex = 3;
            this.ultraListViewNode.Text = "ultraListView1";
            this.ultraListViewNode.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ultraListViewNode.ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
            this.ultraListViewNode.ViewSettingsDetails.FullRowSelect = true;
            this.ultraListViewNode.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraListViewNode_MouseDoubleClick);
            // 
            // ultraTabControlMain
            // 
            this.ultraTabControlMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControlMain.Controls.Add(this.ultraTabFlow);
            this.ultraTabControlMain.Controls.Add(this.ultraTabNode);
            this.ultraTabControlMain.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControlMain.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControlMain.Name = "ultraTabControlMain";
            this.ultraTabControlMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControlMain.Size = new System.Drawing.Size(575, 581);
            this.ultraTabControlMain.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2007Ribbon;
            this.ultraTabControlMain.TabIndex = 2;
            appearance6.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance6.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab1.Appearance = appearance6;
            ultraTab1.TabPage = this.ultraTabFlow;
            ultraTab1.Text = "选择流程";
            appearance7.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance7.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab2.Appearance = appearance7;
            ultraTab2.TabPage = this.ultraTabNode;
            ultraTab2.Text = "选择节点";
            appearance8.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance8.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            ultraTab3.Appearance = appearance8;
            ultraTab3.TabPage = this.ultraTabPageControl1;
            ultraTab3.Text = "预设接收人";
            this.ultraTabControlMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.ultraTabControlMain.SelectedTabChanging += new Infragistics.Win.UltraWinTabControl.SelectedTabChangingEventHandler(this.ultraTabControlMain_SelectedTabChanging);
            this.ultraTabControlMain.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabControlMain_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-7500, -8000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(573, 558);
            // 
            // FormLaunchFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 581);
            this.Controls.Add(this.ultraTabControlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormLaunchFlow";
            this.ShowInTaskbar = false;
            this.Text = "启动流程";
            this.Load += new System.EventHandler(this.FormLaunchFlow_Load);
            this.ultraTabFlow.ResumeLayout(false);
            this.groupBoxFlow.ResumeLayout(false);
            this.ultraTabNode.ResumeLayout(false);
            this.groupBoxRelatedObject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabAssociatedObject)).EndInit();
            this.ultraTabAssociatedObject.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewNode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControlMain)).EndInit();
            this.ultraTabControlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
