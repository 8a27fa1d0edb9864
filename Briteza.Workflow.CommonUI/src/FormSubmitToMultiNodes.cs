/*
 * Shows the nodes a task is being submitted to in a grid, lets the user tick rows and choose each
 * node's accepters, and returns the ticked nodes with their accepters' staff numbers. On load,
 * each node's accepters are looked up through WebWorkflowMgr by its delivery way, and rows that
 * already have accepters are ticked and locked. The cell-button handler opens either a
 * bound-selection dialog or a person picker and records the result per nodeid.
 * GetToNodesAndAccepters then checks the ticked rows against those records. The accepter
 * dictionary, the bound-data dictionary and the locked-node list are filled at load and read by
 * the later calls, so the Load handler must run first.
 */
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Workflow.Global;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 选择分别提交到多个节点，并设置节点接收人窗口
    /// </summary>
    public class FormSubmitToMultiNodes : BritezaForm
    {
        /// <summary>
        /// The task being submitted. Its workid, fk_node and wfinstanceid properties feed the
        /// server lookups for a node's accepters.
        /// </summary>
        BritezaObject m_jobjTask;
        /// <summary>
        /// The candidate target nodes. Every entry counts toward the form height, but only entries
        /// whose nodeid is not "0" get a grid row.
        /// </summary>
        IList<BritezaObject> m_listobjNode;
        /// <summary>
        /// Holds the nodeids whose accepters were preset or bound at load. Their rows can't be
        /// edited.
        /// </summary>
        IList<string> m_listStrNode = new List<string>();

        /// <summary>
        /// 任务提交后到达的各节点及其接收人
        /// </summary>
        IDictionary<string, IList<BritezaObject>> m_dictNodeAccepters;
        /// <summary>
        /// 当节点的接收方式是绑定一岗位时，保存绑定信息
        /// </summary>
        IDictionary<int, BritezaGraph> m_dictNodeBindAccepters;
        /// <summary>
        /// 绑定岗位时显示人员还是岗位
        /// </summary>
        bool m_bModelEmp = false;

        /// <summary>
        /// The grid's columns come from an XML config. The code here relies on a "选择" tick column,
        /// an accepters column and a BindObj column. The click handler and GetToNodesAndAccepters
        /// read the BindObj cell back as the row's node object.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraGrid britezaUltraGridToNodes;
        private System.Windows.Forms.GroupBox groupBox1;

        /// <summary>
        /// The caller passes the task and its target nodes. The nodes are read in the Load handler,
        /// not here, apart from their count.
        /// </summary>
        public FormSubmitToMultiNodes(BritezaObject _jobjTask, IList<BritezaObject> _listobjNode)
        {
            InitializeComponent();

            m_jobjTask = _jobjTask;
            m_listobjNode = _listobjNode;

            // Both dictionaries start empty and are filled only by _FillDataTable and the click
            // handler.
            m_dictNodeAccepters = new Dictionary<string, IList<BritezaObject>>();
            m_dictNodeBindAccepters = new Dictionary<int, BritezaGraph>();
            // The height is 24 per node plus 43, so 3 nodes give 115. Every node passed in is
            // counted, including those with nodeid "0" that get no grid row.
            base.Height = 24 * _listobjNode.Count + 43;
        }

        /// <summary>
        /// The grid must be configured before _FillDataTable runs, because that method reads the
        /// grid's column config and its DataTable source. Any exception from either step, including
        /// a failed int.Parse, is shown to the user instead of being thrown.
        /// </summary>
        private void FormMultiNodesSubmit_Load(object sender, EventArgs e)
        {
            try
            {
                // Each node's type is set to "" before any row is built, so every row reads the
                // node with an empty type.
                for (int i = 0; i < m_listobjNode.Count; i++)
                {
                    m_listobjNode[i].type = "";
                }
                britezaUltraGridToNodes.InitialGrid("Workflow_任务提交节点.xml", "", "", true, true);
                // The grid's DataTable only exists after InitialGrid, so the fill has to come
                // after it.
                _FillDataTable();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 加载所有节点数据
        /// </summary>
        private void _FillDataTable()
        {
            // The inner loop fills each row column by column from this list. Only the accepters
            // column is computed; every other column takes GetObjVal of the node.
            List<XmlConfigColumnItem> _listConfigItem = britezaUltraGridToNodes.GetConfigReport().GetListConfigReport();
            DataTable _dtProjBackDetail = britezaUltraGridToNodes.DataSource as DataTable;
            // Existing rows are removed so the table holds only the nodes in m_listobjNode.
            _dtProjBackDetail.Rows.Clear();
            
            // Painting is held off while the rows are added, and EndUpdate at the end of the
            // method redraws once.
            britezaUltraGridToNodes.BeginUpdate();
            foreach (BritezaObject _jobjNode in m_listobjNode)
            {
                // A node with nodeid "0" gets no row, so it can never be chosen.
                if (_jobjNode.GetPropVal("nodeid").Equals("0"))
                    continue;
                DataRow _dr = _dtProjBackDetail.NewRow();
                // The row is added to the table before its cells are set, and the cells are then
                // written on the added row.
                _dtProjBackDetail.Rows.Add(_dr);
                foreach (XmlConfigColumnItem item in _listConfigItem)
                {
                    if (item.m_strPropName.Equals("accepters"))
                    {
                        string strAccepter = "";
                        // A new manager is created for each node's accepters column, and all
                        // lookups for that node go through it.
                        WebWorkflowMgr _webWorkflowMgr = new WebWorkflowMgr(null);
                        // The list starts empty, so a delivery way with no matching case falls
                        // through to the workflow-instance lookup below.
                        IList<BritezaObject> _listobjAccepter = new List<BritezaObject>();
                        // deliveryway, runmodel and SelectorModel must be numeric, or int.Parse
                        // throws and the Load handler shows the error.
                        switch (int.Parse(_jobjNode.GetPropVal("deliveryway")))
                        {
                            // For the 指定岗位 delivery way, the accepters come straight from the
                            // node's own setting, looked up by nodeid.
                            case (int)WorkflowEnum.NodeAccepterType.指定岗位:
                                _listobjAccepter = _webWorkflowMgr.GetNodeAccepters(int.Parse(_jobjNode.GetPropVal("nodeid")));
                                break;
                            case (int)WorkflowEnum.NodeAccepterType.绑定岗位:
                                // Only a bound node whose runmodel equals 合流 asks the server for
                                // merge accepters. For this lookup, the task's workid and fk_node
                                // are sent together with the target nodeid.
                                if (int.Parse(_jobjNode.GetPropVal("runmodel")) == Convert.ToInt32(WorkflowEnum.RunModel.合流))
                                {
                                    _listobjAccepter = _webWorkflowMgr.GetTaskMergeNodeAccepters(int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(m_jobjTask.GetPropVal("fk_node")), int.Parse(_jobjNode.GetPropVal("nodeid")));
                                }
                                // Bound-node data is only kept when no merge accepters were found.
                                // A merge node that already has accepters is filled in and locked
                                // instead.
                                if (_listobjAccepter.Count == 0)
                                {
                                    // The node's SelectorModel decides whether the bound data is
                                    // fetched as departments or as persons. That data is later
                                    // handed to FormSelectAccepters.
                                    BritezaGraph _graphMain;
                                    switch (int.Parse(_jobjNode.GetPropVal("SelectorModel")))
                                    {
                                        case (int)WorkflowEnum.NodeSelectorModel.绑定部门:
                                            _graphMain = _webWorkflowMgr.GetNodeAcceptersBindDept(int.Parse(_jobjNode.GetPropVal("nodeid")));
                                            break;
                                        case (int)WorkflowEnum.NodeSelectorModel.绑定人员:
                                            _graphMain = _webWorkflowMgr.GetNodeAcceptersBindEmp(int.Parse(_jobjNode.GetPropVal("nodeid")));
                                            // The flag is set here for any bound-person node and
                                            // never reset during the load. The click handler
                                            // recomputes it for each node.
                                            m_bModelEmp = true;
                                            break;
                                        default:
                                            _graphMain = null;
                                            break;
                                    }

                                    // This runs for every bound node that has no merge accepters,
                                    // so a non-merge bound node always gets an entry. A selector
                                    // model other than dept or person stores null, and the click
                                    // handler then treats the node as unbound. Add throws if the
                                    // same nodeid comes twice.
                                    m_dictNodeBindAccepters.Add(int.Parse(_jobjNode.GetPropVal("nodeid")), _graphMain);
                                }
                                break;
                            case (int)WorkflowEnum.NodeAccepterType.指定的初始化人:
                                // For the 指定的初始化人 delivery way, the accepters set for this node in
                                // the task's work are fetched using the task's workid.
                                _listobjAccepter = _webWorkflowMgr.GetSpecNodeAccepters(int.Parse(m_jobjTask.GetPropVal("workid")), int.Parse(_jobjNode.GetPropVal("nodeid")));
                                break;
                        }
                        // For any delivery way, accepters already recorded on this workflow
                        // instance's node are used when none came from the node's own setting.
                        if (_listobjAccepter.Count == 0)
                        {
                            // The lookup is keyed by the task's wfinstanceid and the target
                            // nodeid. A null or empty result leaves the list empty.
                            IList<BritezaObject> _listobjAccepterInWorkNode = _webWorkflowMgr.GetWorkNodeAccepters(int.Parse(m_jobjTask.GetPropVal("wfinstanceid")), int.Parse(_jobjNode.GetPropVal("nodeid")));
                            if (_listobjAccepterInWorkNode != null && _listobjAccepterInWorkNode.Count > 0)
                            {
                                foreach (BritezaObject _jobjAccept in _listobjAccepterInWorkNode)
                                {
                                    _listobjAccepter.Add(_jobjAccept);
                                }
                            }
                        }
                        // A node that has accepters at load time is checked and added to
                        // m_listStrNode. From then on the click handler refuses to change its
                        // accepters.
                        if (_listobjAccepter.Count > 0)
                        {
                            foreach (BritezaObject _jobjAccept in _listobjAccepter)
                            {
                                // The display text keeps a trailing comma, as in "A,B,". Only the
                                // grid shows this text.
                                strAccepter += _jobjAccept.GetPropVal("name") + ",";
                            }
                            // Add throws if a nodeid appears twice in the node list.
                            m_dictNodeAccepters.Add(_jobjNode.GetPropVal("nodeid"), _listobjAccepter);
                            // Recording the nodeid here is what makes the click handler refuse to
                            // change this node's accepters later.
                            m_listStrNode.Add(_jobjNode.GetPropVal("nodeid"));
                            // The row is ticked so it is submitted without the user picking
                            // accepters for it.
                            _dr["选择"] = true;
                        }
                        // A node with no accepters gets an empty cell, is not ticked and stays
                        // editable.
                        _dr[item.m_strDisplayName] = strAccepter;
                    }
                    else
                        _dr[item.m_strDisplayName] = item.GetObjVal(_jobjNode);
                }
            }
            britezaUltraGridToNodes.EndUpdate();
        }

        /// <summary>
        /// 设置当前到达节点的接收人，在到达节点单元格点击接收人按钮，
        /// 如果点击按钮的行是没有绑定的节点，弹出人员选择窗口，如果是绑定岗位调用服务器方法取得岗位
        /// 后绑定选择的部门或人员，关闭人员选择窗口，刷新本行接收人列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void britezaUltraGridToNodes_ClickCellButton(object sender, CellEventArgs e)
        {
            try
            {
                // The BindObj column is found by its property name, so the handler works whatever
                // that column's display name is.
                XmlConfigColumnItem _configItem = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "BindObj");
                BritezaObject _jobjNode = e.Cell.Row.Cells[_configItem.m_strDisplayName].Value as BritezaObject;
                // Preset or bound nodes are refused before any dialog opens, so their accepter
                // lists keep the values set at load.
                if (m_listStrNode.Contains(_jobjNode.GetPropVal("nodeid")))
                {
                    BritezaFormMessage.Show(this, "本节点接收人已绑定或已在启动流程时预设，无法修改！", Briteza.Base.Global.emMessageType.Information);
                    return;
                }
                IList<BritezaObject> _listobjAccepter = new List<BritezaObject>();
                // Earlier picks for this node are passed to the bound-selection dialog as its
                // starting selection.
                if (m_dictNodeAccepters.ContainsKey(_jobjNode.GetPropVal("nodeid")))
                {
                    // The stored list is used as it is, so the bound dialog starts from this
                    // node's last accepted selection.
                    _listobjAccepter = m_dictNodeAccepters[_jobjNode.GetPropVal("nodeid")];
                }
                bool bOk = false;
                //是绑定岗位
                if (m_dictNodeBindAccepters.ContainsKey(int.Parse(_jobjNode.GetPropVal("nodeid"))) && m_dictNodeBindAccepters[int.Parse(_jobjNode.GetPropVal("nodeid"))] != null)
                {
                    BritezaGraph _graph = m_dictNodeBindAccepters[int.Parse(_jobjNode.GetPropVal("nodeid"))];
                    // The flag is recomputed from this node's SelectorModel, so a true value left
                    // by another node at load does not apply here.
                    m_bModelEmp = int.Parse(_jobjNode.GetPropVal("SelectorModel")) == (int)WorkflowEnum.NodeSelectorModel.绑定人员;
                    FormSelectAccepters f = new FormSelectAccepters(_graph, _listobjAccepter, m_bModelEmp);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        bOk = true;
                        // On OK, the dialog's list replaces the node's accepters. On cancel, bOk
                        // stays false and nothing changes.
                        _listobjAccepter = f.ListAccepter;
                    }
                }
                else//不是绑定岗位
                {
                    // The person picker gets no earlier picks. On OK, its result replaces this
                    // node's whole list.
                    FormPersonSelect f = new FormPersonSelect(false, 1, null);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        bOk = true;
                        _listobjAccepter = f.ListSelectPerson;
                    }
                }
                //设置本行的接收人单元格内容
                if (bOk)
                {
                    // The display text is rebuilt from the new list with a trailing comma, in the
                    // same form as at load.
                    string strAccepter = "";
                    foreach (BritezaObject _jobjPerson in _listobjAccepter)
                    {
                        strAccepter += _jobjPerson.GetPropVal("name") + ",";
                    }
                    XmlConfigColumnItem _configItemAccepter = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "accepters");
                    // Only the accepters cell changes. The row's tick is left as it was, and
                    // GetToNodesAndAccepters only reads rows the user has ticked.
                    e.Cell.Row.Cells[_configItemAccepter.m_strDisplayName].Value = strAccepter;
                    // A node picked before has its list replaced; otherwise a new entry is added.
                    // For example, picking twice for nodeid "7" leaves only the second list under
                    // "7".
                    if (m_dictNodeAccepters.Keys.Contains(_jobjNode.GetPropVal("nodeid")))
                    {
                        m_dictNodeAccepters[_jobjNode.GetPropVal("nodeid")] = _listobjAccepter;
                    }
                    else
                    {
                        m_dictNodeAccepters.Add(_jobjNode.GetPropVal("nodeid"), _listobjAccepter);
                    }
                }
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
            }
        }

        /// <summary>
        /// 得到提交到的节点和节点接收人信息
        /// </summary>
        /// <param name="_strToNodesName"></param>
        /// <param name="_dictToNodeAccepters"></param>
        /// <returns></returns>
        public bool GetToNodesAndAccepters(out string _strToNodesName, out IDictionary<string, string> _dictToNodeAccepters)
        {
            // Both out values are assigned before any return, as the language requires. A false
            // result leaves them empty or partly filled.
            _strToNodesName = "";
            _dictToNodeAccepters = new Dictionary<string, string>();
            // Only the rows returned here are checked and submitted. Rows with accepters that are
            // not in this list are ignored.
            IList<Infragistics.Win.UltraWinGrid.UltraGridRow> _listRow = BritezaUltraGridHelper.GetListRowBySelectColumn(britezaUltraGridToNodes);
            XmlConfigColumnItem _configItem = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "BindObj");
            //设置选中到达节点的接收人
            if (_listRow.Count == 0)
            {
                // Nothing ticked means nothing to submit, so the call fails.
                return false;
            }
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow _row in _listRow)
            {
                BritezaObject _jobjNode = _row.Cells[_configItem.m_strDisplayName].Value as BritezaObject;
                string strNode = _jobjNode.GetPropVal("nodeid");
                // A checked row with no accepters, or none with a staff number, makes the whole
                // call fail. Entries from rows before it may already be in the out dictionary, so
                // the out values only count when the result is true.
                if (!m_dictNodeAccepters.Keys.Contains(strNode))
                {
                    return false;
                }
                // This is where accepters are turned into the staff-number text sent on. The
                // display names are not used here.
                string strAccepter = _GetStrStaffno(m_dictNodeAccepters[strNode]);
                if (string.IsNullOrEmpty(strAccepter))
                {
                    return false;
                }
                _strToNodesName += _jobjNode.GetPropVal("name") + ",";
                // The key is the node's nodeid text. For example, nodeid "5" with staff numbers a
                // and b gives the entry "5" → "a,b", and adds that node's name plus a comma to
                // _strToNodesName.
                _dictToNodeAccepters.Add(strNode, strAccepter);
            }
            // At least one row was added here, so dropping the last character only removes the
            // trailing comma, as in "A,B," becoming "A,B".
            _strToNodesName = _strToNodesName.Substring(0, _strToNodesName.Length - 1);
            return true;
        }

        /// <summary>
        /// Joins staff numbers with commas and no trailing comma, as in "a,b". A null or empty list
        /// gives "".
        /// </summary>
        private string _GetStrStaffno(IList<BritezaObject> _listobjAccepter)
        {
            // Names are not used here; only each accepter's staffno is joined.
            string strStaffno = "";
            if (_listobjAccepter != null)
            {
                foreach (BritezaObject _jobjAccepter in _listobjAccepter)
                {
                    strStaffno += _jobjAccepter.GetPropVal("staffno") + ",";
                }
            }
            // With one accepter whose staffno is empty, strStaffno is "," and the result is "", so
            // the caller treats that node as having no accepters.
            if (!string.IsNullOrEmpty(strStaffno))
            {
                return strStaffno.Substring(0, strStaffno.Length - 1);
            }
            return "";
        }

        /// <summary>
        /// The designer's component container. It is disposed in Dispose when it exists.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components only for an explicit dispose, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.britezaUltraGridToNodes = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridToNodes)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // britezaUltraGridToNodes
            // 
            appearance5.BackColor = System.Drawing.Color.White;
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
            this.britezaUltraGridToNodes.DisplayLayout.Appearance = appearance5;
            this.britezaUltraGridToNodes.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.PrefixWithEmptyCell;
            this.britezaUltraGridToNodes.DisplayLayout.GroupByBox.Hidden = true;
            this.britezaUltraGridToNodes.DisplayLayout.InterBandSpacing = 10;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance8.BackColor = System.Drawing.Color.Transparent;
            this.britezaUltraGridToNodes.DisplayLayout.Override.CardAreaAppearance = appearance8;
            this.britezaUltraGridToNodes.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.White;
            appearance6.TextHAlignAsString = "Left";
            appearance6.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.britezaUltraGridToNodes.DisplayLayout.Override.HeaderAppearance = appearance6;
            this.britezaUltraGridToNodes.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowAppearance = appearance4;
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSelectorAppearance = appearance1;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSelectorWidth = 12;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.ForeColor = System.Drawing.Color.Black;
            this.britezaUltraGridToNodes.DisplayLayout.Override.SelectedRowAppearance = appearance2;
            this.britezaUltraGridToNodes.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.britezaUltraGridToNodes.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.britezaUltraGridToNodes.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.britezaUltraGridToNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.britezaUltraGridToNodes.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.britezaUltraGridToNodes.Location = new System.Drawing.Point(3, 17);
            this.britezaUltraGridToNodes.Margin = new System.Windows.Forms.Padding(6);
            this.britezaUltraGridToNodes.Name = "britezaUltraGridToNodes";
            this.britezaUltraGridToNodes.Size = new System.Drawing.Size(458, 120);
            this.britezaUltraGridToNodes.TabIndex = 19;
            this.britezaUltraGridToNodes.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.britezaUltraGridToNodes_ClickCellButton);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.britezaUltraGridToNodes);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 140);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "提交节点";
            // 
            // FormSubmitToMultiNodes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 140);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormSubmitToMultiNodes";
            this.Text = "提交任务";
            this.Load += new System.EventHandler(this.FormMultiNodesSubmit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridToNodes)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
