/*
 * Shows a borderless grid of workflow template nodes, one row per node except those whose nodeid
 * is "0", so the user can choose which nodes to send to and who receives each. Load clears each
 * node's type, sets up the grid from its XML column config and fills the rows. While filling, it
 * looks up fixed recipients for Appoint nodes and the bound department or employee object for Bind
 * nodes. Clicking a cell button on a Bind row opens a selector and stores the chosen people under
 * the node's nodeid string. GetToNodesAccepters then reads the selected rows and that shared map
 * to build nodeid-to-staffno strings and a joined list of node names. Load must run first, because
 * it creates both maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Workflow.Global;
using Briteza.Workflow.WebServiceMgr;
using Infragistics.Win.UltraWinGrid;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 点击流程图标，直接弹出的窗口
    /// </summary>
    public class FormStartToMultiNodes : BritezaForm
    {
        /// <summary>
        /// Template nodes shown one per row. The list is held as passed in, and Load overwrites
        /// each node's "type" with an empty string.
        /// </summary>
        private IList<BritezaObject> m_listobjNode;

        /// <summary>
        /// Keyed by the nodeid string. Appoint nodes are filled when the grid loads; Bind nodes
        /// only after the user picks recipients. GetToNodesAccepters reads only this map.
        /// </summary>
        private IDictionary<string, IList<BritezaObject>> m_dictNodeAccepters;//nodeid->接收人
        /// <summary>
        /// Keyed by the parsed nodeid. A Bind node whose selector model is neither Dept nor Emp is
        /// stored with a null value.
        /// </summary>
        private IDictionary<int, BritezaGraph> m_dictNodeBindAccepters;//nodeid->绑定对象

        /// <summary>
        /// Set from the clicked bound node's selector model before its selector opens, so it is
        /// true only for an Emp-bound node.
        /// </summary>
        private bool m_bModelEmp = false;//是否是指定员工
        private BritezaUltraGrid britezaUltraGridToNodes;
        private System.ComponentModel.IContainer components = null;

        /// <param name="_listobjNode">节点templateNode</param>
        public FormStartToMultiNodes(IList<BritezaObject> _listobjNode)
        {
            InitializeComponent();
            // Only the list reference is kept here. Both recipient maps stay null until Load runs,
            // so GetToNodesAccepters called before Load fails inside its try and returns false.
            m_listobjNode = _listobjNode;
        }

        private void FormMultiNodeSend_Load(object sender, EventArgs e)
        {
            try
            {
                // The maps are recreated on each Load, which drops any recipients picked before.
                m_dictNodeAccepters = new Dictionary<string, IList<BritezaObject>>();
                m_dictNodeBindAccepters = new Dictionary<int, BritezaGraph>();
                for (int i = 0; i < m_listobjNode.Count; i++)
                {
                    m_listobjNode[i].type = "";
                }
                // Must run before _FillDataTable, which reads the grid's DataSource as a DataTable
                // and its column config.
                britezaUltraGridToNodes.InitialGrid("Workflow_启动发送节点.xml", "", "", true, true);
                // Fills one grid row per node. Appoint lookups happen here, so their recipients
                // are ready before the user touches the grid.
                _FillDataTable();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _FillDataTable()
        {
            // Each configured column becomes one cell per row, addressed by the column's display
            // name, not its property name.
            List<XmlConfigColumnItem> listColumnItem = britezaUltraGridToNodes.GetConfigReport().GetListConfigReport();

            // If the grid's DataSource is not a DataTable, this is null and the Clear below
            // throws, which Load's handler shows.
            DataTable dtWorkflow = britezaUltraGridToNodes.DataSource as DataTable;
            // Clearing first keeps a repeated fill from duplicating rows.
            dtWorkflow.Rows.Clear();//移除所有行
            // Suspends grid redrawing while rows are added. The matching EndUpdate at the end
            // repaints once.
            britezaUltraGridToNodes.BeginUpdate();
            foreach (BritezaObject objNode in m_listobjNode)
            {
                //判断是否为会签节点的父节点
                if (objNode.GetPropVal("nodeid").Equals((0).ToString())) continue;

                // The row is added to the table before its cells are set, so values are written
                // into a row the grid already holds.
                DataRow dr = dtWorkflow.NewRow();
                dtWorkflow.Rows.Add(dr);

                // Serves the recipient and binding lookups for this node's accepters cell.
                WebWorkflowMgr webWorkflowMgr = new WebWorkflowMgr(null);
                foreach (XmlConfigColumnItem columnItem in listColumnItem)
                {
                    // Only the accepters column is computed here. Every other column takes its
                    // value from the node through the column item, including the BindObj column
                    // that the handlers later read back as the node object.
                    if (columnItem.m_strPropName.Equals("accepters"))
                    {
                        string strAccepters = "";
                        IList<BritezaObject> listAccepter = null;
                        BritezaGraph objBindAccepters = null;
                        // A missing or non-numeric deliveryway or nodeid throws here, and the
                        // exception reaches Load's handler.
                        switch (int.Parse(objNode.GetPropVal("deliveryway")))
                        {
                            case (int)WorkflowEnum.NodeDeliveryWay.Appoint://指定员工
                                // Appoint recipients come from the server per node, keyed by the
                                // numeric nodeid.
                                listAccepter = webWorkflowMgr.GetNodeAccepters(int.Parse(objNode.GetPropVal("nodeid")));
                                foreach (BritezaObject objAccepter in listAccepter)
                                {
                                    // Names are joined with a trailing comma, e.g. two accepters
                                    // "A" and "B" display as "A,B,".
                                    strAccepters += objAccepter.GetPropVal("name") + ",";
                                }
                                // Fixed recipients are stored now so a selected Appoint row passes
                                // GetToNodesAccepters without user input.
                                m_dictNodeAccepters[objNode.GetPropVal("nodeid")] = listAccepter;
                                break;
                            // For a Bind node the accepters cell stays empty until a selection is
                            // made in the click handler.
                            case (int)WorkflowEnum.NodeDeliveryWay.Bind://绑定人员
                                // The selector model decides which kind of bound object is
                                // fetched. Only Dept and Emp fetch one.
                                switch ((WorkflowEnum.NodeSelectorModel)int.Parse(objNode.GetPropVal("SelectorModel")))
                                {
                                    case WorkflowEnum.NodeSelectorModel.Dept://指定部门
                                        objBindAccepters = webWorkflowMgr.GetNodeAcceptersBindDept(int.Parse(objNode.GetPropVal("nodeid")));
                                        break;
                                    case WorkflowEnum.NodeSelectorModel.Emp://指定员工
                                        objBindAccepters = webWorkflowMgr.GetNodeAcceptersBindEmp(int.Parse(objNode.GetPropVal("nodeid")));
                                        m_bModelEmp = true;//指定员工必然会去选择接收人
                                        break;
                                    default:
                                        objBindAccepters = null;
                                        break;
                                }
                                // This map is keyed by the int nodeid, while m_dictNodeAccepters
                                // uses the nodeid string.
                                m_dictNodeBindAccepters[int.Parse(objNode.GetPropVal("nodeid"))] = objBindAccepters;//绑定对象
                                // Nothing goes into m_dictNodeAccepters here, so a selected Bind
                                // row fails GetToNodesAccepters until the user picks recipients.
                                break;
                            case (int)WorkflowEnum.NodeDeliveryWay.TransferNode://指定节点
                                // TransferNode stores no recipients, so selecting such a row
                                // always makes GetToNodesAccepters return false.
                                break;
                        }
                        // Empty for Bind and TransferNode rows, and for any deliveryway value that
                        // matches no case.
                        dr[columnItem.m_strDisplayName] = strAccepters;
                    }
                    else
                        dr[columnItem.m_strDisplayName] = columnItem.GetObjVal(objNode);
                }
            }
            britezaUltraGridToNodes.EndUpdate();
        }

        /// <summary>
        /// 绑定接收人
        /// </summary>
        private void britezaUltraGridToNodes_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                // If the config has no BindObj column, this is null, the next line throws and the
                // catch shows the error.
                XmlConfigColumnItem objXmlItemBindObj = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "BindObj");
                // The BindObj column holds the template node object itself, not display text.
                BritezaObject objTemplateNode = e.Cell.Row.Cells[objXmlItemBindObj.m_strDisplayName].Value as BritezaObject;

                // A deliveryway matching none of the three cases does nothing on click.
                switch (int.Parse(objTemplateNode.GetPropVal("deliveryway")))
                {
                    case (int)WorkflowEnum.NodeDeliveryWay.Appoint://指定员工
                        BritezaFormMessage.Show(this, "本节点接收人已绑定,无法修改！", emMessageType.Imformation);
                        break;
                    case (int)WorkflowEnum.NodeDeliveryWay.Bind://绑定员工
                        // Starts empty, so a node with no earlier choice opens its selector with
                        // nothing preselected.
                        IList<BritezaObject> listAccpter = new List<BritezaObject>();
                        // A list chosen earlier is passed to the selector as the starting
                        // selection.
                        if (m_dictNodeAccepters.ContainsKey(objTemplateNode.GetPropVal("nodeid")))
                        {
                            listAccpter = m_dictNodeAccepters[objTemplateNode.GetPropVal("nodeid")];
                        }

                        bool bReturn = false;//是否有修改
                        //判断此节点是不是绑定的
                        if (m_dictNodeBindAccepters.ContainsKey(int.Parse(objTemplateNode.GetPropVal("nodeid"))) && m_dictNodeBindAccepters[int.Parse(objTemplateNode.GetPropVal("nodeid"))] != null)
                        {
                            // Only a Bind node whose selector model was Dept or Emp reaches here,
                            // since other models were stored with null.
                            BritezaGraph objBindAccepter = m_dictNodeBindAccepters[int.Parse(objTemplateNode.GetPropVal("nodeid"))];
                            m_bModelEmp = (WorkflowEnum.NodeSelectorModel)int.Parse(objTemplateNode.GetPropVal("SelectorModel")) == WorkflowEnum.NodeSelectorModel.Emp;
                            // The selector gets the bound object, the current list as its starting
                            // selection, and whether it is Emp-bound.
                            FormSelectAccepters objFormBindSelect = new FormSelectAccepters(objBindAccepter, listAccpter, m_bModelEmp);
                            if (objFormBindSelect.ShowDialog() == DialogResult.OK)
                            {
                                // The returned list replaces the stored one; it is not merged with
                                // it.
                                listAccpter = objFormBindSelect.ListAccepter;
                                bReturn = true;
                            }
                        }
                        else
                        {
                            // Used when the node has no bound object. The earlier list is not
                            // passed in, so on OK the node's recipients become exactly this new
                            // selection.
                            FormPersonSelect objFormPersonSel = new FormPersonSelect(false, 1, null);
                            if (objFormPersonSel.ShowDialog() == DialogResult.OK)
                            {
                                listAccpter = objFormPersonSel.ListSelectPerson;
                                bReturn = true;
                            }
                        }
                        // On cancel, both the displayed names and the stored list stay as they
                        // were.
                        if (bReturn)//设置接收者显示
                        {
                            string strEmpNames = "";
                            foreach (BritezaObject objStaff in listAccpter)
                            {
                                // Names end with a trailing comma, e.g. "A,B,".
                                strEmpNames += objStaff.GetPropVal("name") + ",";
                            }
                            XmlConfigColumnItem objXmlItemAccepters = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "accepters");
                            // Only the display text is written to the grid; the people themselves
                            // are kept in the map below.
                            e.Cell.Row.Cells[objXmlItemAccepters.m_strDisplayName].Value = strEmpNames;
                            // Stored under the nodeid string, the same key that
                            // GetToNodesAccepters looks up.
                            m_dictNodeAccepters[objTemplateNode.GetPropVal("nodeid")] = listAccpter;
                        }
                        break;
                    // TransferNode rows only get a message; they never receive recipients.
                    case (int)WorkflowEnum.NodeDeliveryWay.TransferNode:
                        BritezaFormMessage.Show(this, "本节点接收人已绑定指定节点，无法选择接收人！", emMessageType.Imformation);
                        break;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Returns false when no row is selected, when a selected node has no stored recipients or
        /// an empty staffno list, or when an exception occurs. On false, both outputs may hold
        /// partial data. Example: nodes "A" and "B" give "A,B".
        /// </summary>
        public bool GetToNodesAccepters(out IDictionary<string, string> _dictToNodeAccepters, out string _strToNodesName)
        {
            // Both outputs are assigned before the try, so each return path leaves them set.
            _strToNodesName = "";
            _dictToNodeAccepters = new Dictionary<string, string>();
            try
            {
                // Only rows returned by this helper count as chosen targets; other rows are
                // ignored.
                IList<UltraGridRow> listUltraGridRow = BritezaUltraGridHelper.GetListRowBySelectColumn(britezaUltraGridToNodes);
                XmlConfigColumnItem objXmlItemBindObj = britezaUltraGridToNodes.GetConfigReport().GetListItemByClassPropName("", "BindObj");
                // With no chosen rows the outputs stay empty and false is returned.
                if (listUltraGridRow.Count == 0) return false;

                foreach (UltraGridRow objUltraGridRow in listUltraGridRow)
                {
                    BritezaObject objTempalteNode = objUltraGridRow.Cells[objXmlItemBindObj.m_strDisplayName].Value as BritezaObject;
                    string strNodeId = objTempalteNode.GetPropVal("nodeid");
                    _strToNodesName += objTempalteNode.GetPropVal("name") + ",";
                    // Stops at the first chosen node without stored recipients. Example: rows A
                    // with recipients and B without give false, with the name text "A,B," and the
                    // map holding only A.
                    if (!m_dictNodeAccepters.Keys.Contains(strNodeId)) return false;

                    IList<BritezaObject> listAccpter = m_dictNodeAccepters[strNodeId];
                    // Converts the node's people into a comma-joined staffno string, e.g.
                    // "22,23,25".
                    string strStaffno = _GetStrStaffno(listAccpter);
                    if (string.IsNullOrEmpty(strStaffno)) return false;
                    // A duplicate nodeid among the selected rows makes Add throw. The catch then
                    // returns false.
                    _dictToNodeAccepters.Add(strNodeId, strStaffno);
                }
                if (!string.IsNullOrEmpty(_strToNodesName))
                {
                    // Drops the trailing comma: "A,B," becomes "A,B".
                    _strToNodesName = _strToNodesName.Substring(0, _strToNodesName.Length - 1);
                }
                // True only when every chosen row has a nodeid in the map and a non-empty staffno
                // string.
                return true;
            }
            catch (Exception ex)
            {
                // The error is shown to the user as well as reported by the false result.
                BritezaFormMessage.Show(this, ex);
                return false;
            }
        }

        /// <summary>
        /// 通过員工對象信息獲取對應的員工工號
        /// </summary>
        /// <param name="_listobjAccepter">員工对象</param>
        /// <returns>返回'22,23,25'格式的员工工号</returns>
        private string _GetStrStaffno(IList<BritezaObject> _listobjAccepter)
        {
            string strEmpNo = "";
            // A null list skips the loop and ends in the empty-string branch below.
            if (_listobjAccepter != null)
            {
                foreach (BritezaObject objEmpInfo in _listobjAccepter)
                {
                    // An accepter whose staffno is empty still adds a comma, e.g. "22,,25".
                    strEmpNo += objEmpInfo.GetPropVal("staffno") + ",";
                }
            }
            // Both a null list and an empty list give "", which the caller treats as having no
            // recipients.
            if (!string.IsNullOrEmpty(strEmpNo))
            {
                // Drops the trailing comma: "22,23,25," becomes "22,23,25".
                return strEmpNo.Substring(0, strEmpNo.Length - 1);
            }
            else
                return "";
        }

        /// <summary>
        /// 清除使用资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposes the controls it holds, including the grid.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.britezaUltraGridToNodes = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridToNodes)).BeginInit();
            this.SuspendLayout();
            // 
            // britezaUltraGridToNodes
            // 
            appearance5.BackColor = System.Drawing.Color.White;
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.britezaUltraGridToNodes.DisplayLayout.Appearance = appearance5;
            this.britezaUltraGridToNodes.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            this.britezaUltraGridToNodes.DisplayLayout.GroupByBox.Hidden = true;
            this.britezaUltraGridToNodes.DisplayLayout.InterBandSpacing = 10;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.britezaUltraGridToNodes.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance6.BackColor = System.Drawing.Color.Transparent;
            this.britezaUltraGridToNodes.DisplayLayout.Override.CardAreaAppearance = appearance6;
            this.britezaUltraGridToNodes.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.ForeColor = System.Drawing.Color.White;
            appearance7.TextHAlignAsString = "Left";
            appearance7.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.britezaUltraGridToNodes.DisplayLayout.Override.HeaderAppearance = appearance7;
            this.britezaUltraGridToNodes.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance8.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(149)))), ((int)(((byte)(255)))));
            appearance9.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(68)))), ((int)(((byte)(208)))));
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSelectorAppearance = appearance9;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSelectorWidth = 12;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.britezaUltraGridToNodes.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(169)))), ((int)(((byte)(226)))));
            appearance10.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(235)))), ((int)(((byte)(254)))));
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.britezaUltraGridToNodes.DisplayLayout.Override.SelectedRowAppearance = appearance10;
            this.britezaUltraGridToNodes.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.britezaUltraGridToNodes.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.britezaUltraGridToNodes.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControlOnLastCell;
            this.britezaUltraGridToNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.britezaUltraGridToNodes.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.britezaUltraGridToNodes.Location = new System.Drawing.Point(0, 0);
            this.britezaUltraGridToNodes.Margin = new System.Windows.Forms.Padding(6);
            this.britezaUltraGridToNodes.Name = "britezaUltraGridToNodes";
            this.britezaUltraGridToNodes.Size = new System.Drawing.Size(561, 132);
            this.britezaUltraGridToNodes.TabIndex = 18;
            this.britezaUltraGridToNodes.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.britezaUltraGridToNodes_ClickCellButton);
            // 
            // FormStartToMultiNodes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(561, 132);
            this.Controls.Add(this.britezaUltraGridToNodes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormStartToMultiNodes";
            this.Text = "多节点发送";
            this.Load += new System.EventHandler(this.FormMultiNodeSend_Load);
            ((System.ComponentModel.ISupportInitialize)(this.britezaUltraGridToNodes)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
