using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Global;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;
using Infragistics.Win;


namespace Briteza.Pdm.BusinessModule
{
    public partial class FormRoleRightMgr : BritezaFormInUltralTab
    {
        protected Color m_backColor;
        private DataTable m_datatable;
        private BritezaGraphNode m_nodeRole; //角色对象
        private IList<BritezaObject> m_lstShowRight;
        private IList<BritezaObject> m_lstAppRight; //全部数据包含没有显示在界面上的
        private IList<BritezaGraphNode> m_lstPdmRoleRight;
        private BritezaGraphNode m_nodeFunRole;
        private BritezaGraphNode m_nodeFunPdm;
        private string m_strGridXml = "";
        private string m_strGridLayout = "";

        public FormRoleRightMgr(BritezaGraphNode _nodeRole, string _strGridXml, string _strGridLayout)
        {
            this.InitializeComponent();
            this.m_backColor = this.BackColor;
            this.m_nodeRole = _nodeRole;
            m_strGridXml = _strGridXml;
            m_strGridLayout = _strGridLayout;
            
        }

        private void FormRoleRightMgr_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (ITMException Oitmex)
            {
                BritezaFormMessage.Show(this, Oitmex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void _InitControl()
        {
            this.ultraGridRight.Initialize(m_strGridXml, "", m_strGridLayout, true);
            if (!this.ultraGridRight.CreateDataTable(out m_datatable))
            {
                return;
            }
            this.ultraGridRight.BeginUpdate();
            this.ultraGridRight.DataSource = m_datatable;
            this.ultraGridRight.CreateColumnStyle(true);
            this.ultraGridRight.EndUpdate();
            FillUIData();
           
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                WebPersistenceMgr webPer = new WebPersistenceMgr(null);
                m_nodeRole.children.Clear();
                BritezaGraph _graph = new BritezaGraph();
                _graph.roots.Add(m_nodeRole);
                m_nodeRole.strategy = emBatchDoStrategy.eBatchNothing;

                IList<UltraGridRow> lstallrows = this.ultraGridRight.GetAllVisibleRow();
                IList<UltraGridRow> lstSelectRow = this.ultraGridRight.GetListRowBySelectColumn();//被选中的行
                bool blAuthorized = false;//授权者
                IList<BritezaGraphNode> lstChangeRight = new List<BritezaGraphNode>();

                foreach (UltraGridRow row in lstallrows)
                {
                    BritezaObject BritezaOb = row.Cells["绑定对象"].Value as BritezaObject;
                    bool blSelected = lstSelectRow.Contains(row);
                    if (BritezaOb.id == 0 && blSelected)
                    {
                        BritezaOb.SetPropVal("enableflag", "YES");
                        BritezaGraphNode ChangeNode = new BritezaGraphNode();
                        lstChangeRight.Add(ChangeNode);
                        ChangeNode.entity = BritezaOb;
                        ChangeNode.relation = new BritezaLink();
                        ChangeNode.relation.lType = "SysRoleRights";
                        ChangeNode.entity.type = "SysRightsFunction";
                        ChangeNode.strategy = emBatchDoStrategy.eRefreshAdd;
                    }
                    else if (BritezaOb.id != 0)
                    {
                        if (!CommonFunction.ConvertToBool(BritezaOb.GetPropVal("enableflag")) && blSelected)
                        {
                            BritezaOb.SetPropVal("enableflag", "YES");
                            BritezaGraphNode ChangeNode = new BritezaGraphNode();
                            lstChangeRight.Add(ChangeNode);
                            ChangeNode.entity = BritezaOb;
                            ChangeNode.relation = new BritezaLink();
                            ChangeNode.relation.lType = "SysRoleRights";
                            ChangeNode.entity.type = "SysRightsFunction";
                            ChangeNode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                        }
                        else if (CommonFunction.ConvertToBool(BritezaOb.GetPropVal("enableflag")) && !blSelected)
                        {
                            BritezaOb.SetPropVal("enableflag", "NO");
                            BritezaGraphNode ChangeNode = new BritezaGraphNode();
                            lstChangeRight.Add(ChangeNode);
                            ChangeNode.entity = BritezaOb;
                            ChangeNode.relation = new BritezaLink();
                            ChangeNode.relation.lType = "SysRoleRights";
                            ChangeNode.entity.type = "SysRightsFunction";
                            ChangeNode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                        }
                    }
                    if (blSelected && !blAuthorized)
                    {
                        blAuthorized = true;
                    }
                }

                foreach (BritezaObject o in m_lstAppRight)//全部数据包含没有显示在界面上的
                {
                    bool blEnable = CommonFunction.ConvertToBool(o.GetPropVal("enableflag"));
                    if ((blEnable && !blAuthorized) || (!blEnable && blAuthorized))
                    {
                        o.SetPropVal("enableflag", blAuthorized ? "YES" : "NO");
                        BritezaGraphNode ChangeNode = new BritezaGraphNode();
                        lstChangeRight.Add(ChangeNode);
                        ChangeNode.entity = o;
                        ChangeNode.relation = new BritezaLink();
                        ChangeNode.relation.lType = "SysRoleRights";
                        ChangeNode.entity.type = "SysRightsFunction";
                        ChangeNode.relation.objIdA = m_nodeRole.entity.id;
                        if (o.id == 0)
                        {
                            ChangeNode.strategy = emBatchDoStrategy.eRefreshAdd;
                        }
                        else
                        {
                            ChangeNode.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                        }
                    }
                }

                foreach (BritezaGraphNode o in lstChangeRight)
                {
                    m_nodeRole.AddChildNode(o);
                }


                _CreateGraphByAllObjsRights(m_nodeRole);
                _CreateGraphByRoleRights(m_nodeRole);
                if (m_nodeRole.children.Count != 0)
                {
                    webPer.BatchDo(null, _graph, true);
                    FormMessage form = new FormMessage("保存成功！", 1000);
                    form.ShowDialog();
                    WebRightsFunctionMgr WebRightsFun = new WebRightsFunctionMgr(null);
                    WebRightsFun.RefreshRoleRights(m_nodeRole.entity);
                    FillUIData();
                }
                else
                {
                    FormMessage form = new FormMessage("未修改！", 1000);
                    form.ShowDialog();

                }
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
                FillUIData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                FillUIData();
            }
            finally
            {
                Cursor = Cursors.Default;
            }

        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            FillUIData();
        }

        private void _CreateGraphByAllObjsRights(BritezaGraphNode _nodeRole)
        {
            if (m_nodeFunPdm != null)
            {
                if (checkBoxPdmAuthorizer.Checked)
                {
                    m_nodeFunPdm.entity.SetPropVal("EnableFlag", "1");
                    m_nodeFunPdm.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                }
                else
                {
                    m_nodeFunPdm.strategy = 68;
                }
            }
            else
            {
                if (checkBoxPdmAuthorizer.Checked)
                {
                    m_nodeFunPdm = new BritezaGraphNode();
                    m_nodeFunPdm.entity = new BritezaObject();
                    m_nodeFunPdm.entity.type = "SysRightsFunction";

                    m_nodeFunPdm.entity.SetPropVal("EnableFlag", "1");
                    m_nodeFunPdm.entity.SetPropVal("ModuleName", "AuthoriseAllObjsRights");
                    m_nodeFunPdm.entity.SetPropVal("AppDomain", "Sys");
                    m_nodeFunPdm.relation = new BritezaLink();
                    m_nodeFunPdm.relation.lType = "SysRoleRights";
                    m_nodeFunPdm.relation.objIdA = m_nodeRole.entity.id;
                    m_nodeFunPdm.relation.aClassType = "SysRole";
                    m_nodeFunPdm.strategy = emBatchDoStrategy.eRefreshAdd;
                }
                else
                {
                    return;
                }
            }
            _nodeRole.AddChildNode(m_nodeFunPdm);
        }
        private void _CreateGraphByRoleRights(BritezaGraphNode _nodeRole)
        {
            if (m_nodeFunRole != null)
            {
                if (checkBoxRoleAuthorizer.Checked)
                {
                    m_nodeFunRole.entity.SetPropVal("EnableFlag", "1");
                    m_nodeFunRole.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                }
                else
                {
                    m_nodeFunRole.strategy = 68;
                }
            }
            else
            {
                if (checkBoxRoleAuthorizer.Checked)
                {
                    m_nodeFunRole = new BritezaGraphNode();
                    m_nodeFunRole.entity = new BritezaObject();
                    m_nodeFunRole.entity.type = "SysRightsFunction";

                    m_nodeFunRole.entity.SetPropVal("EnableFlag", "1");
                    m_nodeFunRole.entity.SetPropVal("ModuleName", "AuthoriseRoleRights");
                    m_nodeFunRole.entity.SetPropVal("AppDomain", "Sys");
                    m_nodeFunRole.relation = new BritezaLink();
                    m_nodeFunRole.relation.lType = "SysRoleRights";
                    m_nodeFunRole.relation.aClassType = "SysRole";
                    m_nodeFunRole.relation.objIdA = m_nodeRole.entity.id;
                    m_nodeFunRole.strategy = emBatchDoStrategy.eRefreshAdd;
                }
                else
                {
                    return;
                }
            }
            _nodeRole.AddChildNode(m_nodeFunRole);
        }
        public void FillUIData()
        {
            checkBoxRoleAuthorizer.Checked = false;
            checkBoxPdmAuthorizer.Checked = false;
            m_nodeFunRole = null;
            m_nodeFunPdm = null;
            WebQueryMgr q = new WebQueryMgr(null);
            m_lstPdmRoleRight = q.QueryRelatedGraphNode(null, m_nodeRole.entity, "SysRoleWithFunc", null, null, false);
            foreach (BritezaGraphNode temp in m_lstPdmRoleRight)
            {

                string ModuleName = temp.entity.GetPropVal("ModuleName");
                if (ModuleName.Equals("AuthoriseRoleRights", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_nodeFunRole = temp;
                    if (CommonFunction.ConvertToBool(temp.entity.GetPropVal("enableflag")))
                    {
                        checkBoxRoleAuthorizer.Checked = true;
                    }
                }
                else if (ModuleName.Equals("AuthoriseAllObjsRights", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_nodeFunPdm = temp;
                    if (CommonFunction.ConvertToBool(temp.entity.GetPropVal("enableflag")))
                    {
                        checkBoxPdmAuthorizer.Checked = true;
                    }
                }
            }
            WebRightsFunctionMgr WebRightsFun = new WebRightsFunctionMgr(null);
            IList<BritezaObject> lstRightsClass = WebRightsFun.GetRightsClassList(m_nodeRole.entity);
            WebQueryMgr WebQuery = new WebQueryMgr(null);

            IList<BritezaObject> lstRolerRight = m_lstPdmRoleRight.Where(o => o.entity.GetPropVal("appdomain").Equals(BritezaBaseAppInfo.m_strAppInnerName, StringComparison.CurrentCultureIgnoreCase)).Select(o => o.entity).ToList();
            m_lstShowRight = new List<BritezaObject>();
            m_lstAppRight = new List<BritezaObject>();
            foreach (BritezaObject temp in lstRightsClass)
            {
                if (temp.GetPropVal("app").Equals("Pdm", StringComparison.CurrentCultureIgnoreCase))//暂时只用在pdm平台上。
                {
                    bool blExist = false;
                    foreach (BritezaObject temp1 in lstRolerRight)
                    {
                        if (temp1.GetPropVal("appdomain").Equals(temp.GetPropVal("app"), StringComparison.CurrentCultureIgnoreCase)
                            && temp1.GetPropVal("modulename").Equals(temp.GetPropVal("domain"), StringComparison.CurrentCultureIgnoreCase)
                            && string.IsNullOrEmpty(temp1.GetPropVal("classname")) && string.IsNullOrEmpty(temp.GetPropVal("class")))
                        {
                            blExist = true;
                            m_lstAppRight.Add(temp1);
                            break;
                        }
                        else if (temp1.GetPropVal("appdomain").Equals(temp.GetPropVal("app"), StringComparison.CurrentCultureIgnoreCase)
                            && temp1.GetPropVal("modulename").Equals(temp.GetPropVal("domain"), StringComparison.CurrentCultureIgnoreCase)
                            && temp1.GetPropVal("functionname").Equals(temp.GetPropVal("func"), StringComparison.CurrentCultureIgnoreCase)
                            && temp1.GetPropVal("functionsetname").Equals(temp.GetPropVal("funcset"), StringComparison.CurrentCultureIgnoreCase)
                            && temp1.GetPropVal("classname").Equals(temp.GetPropVal("class"), StringComparison.CurrentCultureIgnoreCase))
                        {
                            m_lstShowRight.Add(temp1);
                            blExist = true;
                            break;
                        }
                    }
                    if (!blExist)
                    {
                        if (temp.GetPropVal("class").Equals(""))
                        {
                            BritezaObject temp1 = new BritezaObject();
                            temp1.type = "SysRightsFunction";

                            temp1.SetPropVal("appdomain", temp.GetPropVal("app"));
                            temp1.SetPropVal("modulename", temp.GetPropVal("domain"));
                            temp1.SetPropVal("enableflag", "0");
                            m_lstAppRight.Add(temp1);
                        }
                        else
                        {
                            BritezaObject temp1 = new BritezaObject();
                            temp1.type = "SysRightsFunction";
                            temp1.SetPropVal("appdomain", temp.GetPropVal("app"));
                            temp1.SetPropVal("modulename", temp.GetPropVal("domain"));
                            temp1.SetPropVal("functionname", temp.GetPropVal("func"));
                            temp1.SetPropVal("functionsetname", temp.GetPropVal("funcset"));
                            temp1.SetPropVal("classname", temp.GetPropVal("class"));
                            temp1.SetPropVal("enableflag", "0");
                            m_lstShowRight.Add(temp1);
                        }
                    }
                }
            }
            _InitGridData();
        }
        private void _InitGridData()
        {
            try
            {
                
                this.ultraGridRight.BeginUpdate();
                m_datatable.Rows.Clear();
                
               
                List<XmlConfigColumnItem> lstColumns
                     = this.ultraGridRight.GetConfigReport().GetListConfigReport();

                foreach (BritezaObject temp in m_lstShowRight)
                {
                    DataRow row = m_datatable.NewRow();
                    foreach (XmlConfigColumnItem column in lstColumns)
                    {
                        if (column.m_strPropName.Equals("选择", StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strValue = temp.GetPropVal("enableflag");
                            row[column.m_strDisplayName]
                              = strValue.Equals("yes", StringComparison.CurrentCultureIgnoreCase)
                              | strValue.Equals("1", StringComparison.CurrentCultureIgnoreCase)
                              ;
                            continue;
                        }
                        row[column.m_strDisplayName] = column.GetObjVal(temp);

                    }
                    m_datatable.Rows.Add(row);

                }               
            }
            catch (ITMException ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.ultraGridRight.EndUpdate();
            }
        }




        #region 窗体Designer.cs
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnCancel;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ultraGridRight;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.CheckBox checkBoxPdmAuthorizer;
        private System.Windows.Forms.CheckBox checkBoxRoleAuthorizer;
        
        private System.Windows.Forms.Button btnOK;
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ultraGridRight = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            this.panelTop = new System.Windows.Forms.Panel();
            this.checkBoxPdmAuthorizer = new System.Windows.Forms.CheckBox();
            this.checkBoxRoleAuthorizer = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridRight)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ultraGridRight);
            this.splitContainer1.Panel1.Controls.Add(this.panelTop);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.btnCancel);
            this.splitContainer1.Panel2.Controls.Add(this.btnOK);
            this.splitContainer1.Size = new System.Drawing.Size(363, 342);
            this.splitContainer1.SplitterDistance = 301;
            this.splitContainer1.TabIndex = 0;
            // 
            // ultraGridRight
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridRight.DisplayLayout.Appearance = appearance1;
            this.ultraGridRight.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.FixedSingle;
            this.ultraGridRight.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridRight.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridRight.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGridRight.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.FixedSingle;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.BackwardDiagonal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridRight.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.ultraGridRight.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridRight.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridRight.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridRight.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.ultraGridRight.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridRight.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridRight.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
            this.ultraGridRight.DisplayLayout.Override.CellAppearance = appearance8;
            this.ultraGridRight.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridRight.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridRight.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.ultraGridRight.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ultraGridRight.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridRight.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridRight.DisplayLayout.Override.RowAppearance = appearance11;
            this.ultraGridRight.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridRight.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.ultraGridRight.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridRight.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridRight.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGridRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridRight.Location = new System.Drawing.Point(0, 32);
            this.ultraGridRight.Name = "ultraGridRight";
            this.ultraGridRight.Size = new System.Drawing.Size(363, 269);
            this.ultraGridRight.TabIndex = 1;
            this.ultraGridRight.Text = "ultraGrid1";

            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.checkBoxPdmAuthorizer);
            this.panelTop.Controls.Add(this.checkBoxRoleAuthorizer);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(363, 32);
            this.panelTop.TabIndex = 2;
            // 
            // checkBoxPdmAuthorizer
            // 
            this.checkBoxPdmAuthorizer.AutoSize = true;
            this.checkBoxPdmAuthorizer.Location = new System.Drawing.Point(129, 10);
            this.checkBoxPdmAuthorizer.Name = "checkBoxPdmAuthorizer";
            this.checkBoxPdmAuthorizer.Size = new System.Drawing.Size(96, 16);
            this.checkBoxPdmAuthorizer.TabIndex = 3;
            this.checkBoxPdmAuthorizer.Text = "文件夹授权者";
            this.checkBoxPdmAuthorizer.UseVisualStyleBackColor = true;
            // 
            // checkBoxRoleAuthorizer
            // 
            this.checkBoxRoleAuthorizer.AutoSize = true;
            this.checkBoxRoleAuthorizer.Location = new System.Drawing.Point(16, 10);
            this.checkBoxRoleAuthorizer.Name = "checkBoxRoleAuthorizer";
            this.checkBoxRoleAuthorizer.Size = new System.Drawing.Size(84, 16);
            this.checkBoxRoleAuthorizer.TabIndex = 2;
            this.checkBoxRoleAuthorizer.Text = "角色授权者";
            this.checkBoxRoleAuthorizer.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(261, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(165, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "保存(&S)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormRoleRightMgr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363, 342);
            this.Controls.Add(this.splitContainer1);
            this.Name = "FormRoleRightMgr";
            this.Text = "FormRoleRightMgr";
            this.Load += new System.EventHandler(this.FormRoleRightMgr_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridRight)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
