/*
 * Lets the user choose a BOM snapshot of a product and preview that snapshot's BOM tree. On a data
 * refresh, _InitData checks that the bound entity is a "PlmProduct" and fetches its snapshots. It
 * sorts them with _SortSnapShotRev, prepends a system "empty version" and stores the result in
 * m_lstAllSN. _FillData later lists m_lstAllSN in the combo box and preselects a current one. On
 * Load, an embedded FormObjectTree is created in the group box and its data event is bound to
 * ObjectTree_EvenInitData. Clicking Load stores the chosen snapshot in m_objSNSelect and refreshes
 * that tree. The handler then queries the graph for that snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinListView;

using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.ReportPrint;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;

using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.Global;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.FormsEx.CheckOutMgr;

using Briteza.Integration.Office_NPOI;

namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUISnapshot_Product : FormObjectUIBase
    {
        #region 变量

        /// <summary>
        /// 所有快照
        /// </summary>
        IList<BritezaObject> m_lstAllSN = null;
        /// <summary>
        /// 当前快照
        /// </summary>
        BritezaObject m_objSNSelect = null;
        /// <summary>
        /// BOM树
        /// </summary>
        FormObjectTree m_frmObjectTree = null;
        #endregion

        #region 窗口方法
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            _InitData();
        }
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        protected override void Virtual_RefreshShow_Memory()
        {
          
        }
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
          
        }
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }
        #endregion

        #region 初始化

        public FormObjectUISnapshot_Product()
        {
            InitializeComponent();       
        }
        /// <summary>
        /// A setup failure is reported, but unlike an exception in _InitData the form stays open.
        /// </summary>
        private void FormObjectUISnapshot_Product_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// The tree is created with the product-tree sort comparer and parented to groupBoxBOM. Its
        /// data comes from ObjectTree_EvenInitData, which reads the m_objSNSelect field that
        /// btnLoad_Click sets.
        /// </summary>
        private void _InitControl()
        {
            m_frmObjectTree = new FormObjectTree(new FormProductMainTree.BritezaUltraTreeSort_PdmPrdTree(), null, false);
            m_frmObjectTree.Briteza_EventInitData += ObjectTree_EvenInitData;
            this.groupBoxBOM.Controls.Add(m_frmObjectTree);
            m_frmObjectTree.Visible = true;
        }

        #endregion

        #region 数据加载
        /// <summary>
        /// 可以在共享线程加载得数据
        /// </summary>
        private void _InitData()
        {
            // The type check ignores case under the current culture. For any other type the
            // exception leaves m_lstAllSN unchanged, and a null m_lstAllSN makes _FillData return
            // early.
            if (!m_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("改界面必须在产品下触发加载!");
            }
            //所有版本
            IList<BritezaObject> listAllSnapShot = PdmWebDRProductMgr.ProductGetAllSnapshot(m_nodeData.entity.id);
            //重排序版本
            m_lstAllSN = _SortSnapShotRev(listAllSnapShot);
            //插入系统空版本
            BritezaObject objNull = new BritezaObject(0, "SysSnapshot");
            // When no fetched snapshot has CURRENTSN true, the empty version gets CURRENTSN set to
            // 1 so that _FillData can preselect it. Otherwise the empty version is added without
            // that property.
            if (m_lstAllSN.Where(o => (o.GetBoolPropVal("CURRENTSN"))).ToList().Count == 0)         //新建的对象没有这个属性 先处理一下
                objNull.SetLongPropVal("CURRENTSN", 1);
            objNull.SetPropVal("name", "空版本");
            // Inserted after sorting, so the empty version always sits at index 0 whatever sort
            // keys the others have.
            m_lstAllSN.Insert(0, objNull);
        }
        /// <summary>
        /// 必须在主界面线程
        /// </summary>
        private void _FillData()
        {
            // Null when no data refresh has run yet or when _InitData threw before assigning the
            // list.
            if (m_lstAllSN == null)
            {
                return;
            }
            // Clearing first keeps repeated refreshes from duplicating entries.
            cbBomVersion.Items.Clear();
            foreach (var itSN in m_lstAllSN)
            {
                var itemVS = cbBomVersion.Items.Add(itSN, new BritezaObjectRef(itSN).GetLabel());
                if (itSN.GetBoolPropVal("CURRENTSN"))
                {
                    itemVS.Appearance.BackColor = System.Drawing.Color.GreenYellow;
                    // Selects the item just added. If several snapshots have CURRENTSN true, the
                    // last one in the list wins.
                    cbBomVersion.SelectedItem = cbBomVersion.Items[cbBomVersion.Items.Count -1];
                }
            }
        }
        /// <summary>
        /// Each snapshot gets a "*index" property holding the number CommonFunction.ExcelColToNum
        /// returns for its name. A name whose conversion throws gets -2. The property is written
        /// onto the input objects themselves, because obj is reassigned to the element.
        /// </summary>
        private IList<BritezaObject> _SortSnapShotRev(IList<BritezaObject> listSnap)
        {
            IList<BritezaObject> RList = new List<BritezaObject>();
            foreach (var it in listSnap)
            {
                BritezaObject obj = new BritezaObject();
                obj = it;
                int iResult = -1;
                try
                {
                    iResult = CommonFunction.ExcelColToNum(obj.GetPropVal("name"));

                    //让他进行排序
                    obj.SetPropVal("*index", iResult.ToString());
                }
                catch
                {
                    iResult = -2;
                    obj.SetPropVal("*index", iResult.ToString());
                }

                RList.Add(obj);
            }

            // OrderBy is stable, so entries with equal keys keep their fetched order. Example:
            // keys 3, -2 and 1 sort to -2, 1, 3, so failed conversions come before keys of -1 and
            // above.
            RList = RList.OrderBy(o => int.Parse(o.GetPropVal("*index"))).ToList();
            return RList;
        }
        #endregion

        #region Bom树
        /// <summary>
        /// Builds the same result as ObjectTree_EvenInitData.
        /// </summary>
        private BritezaGraph _QueryBom()
        {
            BritezaGraph graphRes = new BritezaGraph();
            BritezaGraphNode graphRoot = new BritezaGraphNode();
            //返回当前版本的快照BOM  快照BOM 需要发布才能看到
            graphRes.roots.Add(graphRoot);
            graphRoot.entity = m_nodeData.entity;
            if (m_objSNSelect == null)
            {
                return graphRes;
            }
            WebQueryMgr mgr = new WebQueryMgr(null);
            IList<string> listRelTpyes = new List<string>();
            listRelTpyes.Add("PdmProductPartLink");
            listRelTpyes.Add("PdmPartPartLink");
            return mgr.QueryObjectGraph(m_objSNSelect, m_nodeData.entity,
                                             listRelTpyes, null, false);
        }
        /// <summary>
        /// With no snapshot chosen, the graph holds just one root carrying the product entity and
        /// no children. Once a snapshot is chosen, the graph is queried for that snapshot and the
        /// product through the product-part and part-part link types. The empty version is a
        /// non-null object, so choosing it also goes through this query.
        /// </summary>
        private BritezaGraph ObjectTree_EvenInitData()
        {
            BritezaGraph graphRes = new BritezaGraph();
            BritezaGraphNode graphRoot = new BritezaGraphNode();
            //返回当前版本的快照BOM  快照BOM 需要发布才能看到
            graphRes.roots.Add(graphRoot);
            graphRoot.entity = m_nodeData.entity;
            if (m_objSNSelect == null)
            {
                return graphRes;
            }
            WebQueryMgr mgr = new WebQueryMgr(null);
            IList<string> listRelTpyes = new List<string>();
            listRelTpyes.Add("PdmProductPartLink");
            listRelTpyes.Add("PdmPartPartLink");
            return mgr.QueryObjectGraph(m_objSNSelect, m_nodeData.entity,
                                             listRelTpyes, null, false);
        }

        #endregion

        /// <summary>
        /// Changing the combo box alone loads nothing; only btnLoad_Click reads the selection.
        /// </summary>
        private void cbBomVersion_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The wait cursor is restored in the finally block, including when the refresh throws.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // A null SelectedItem clears m_objSNSelect, so the refreshed tree shows only the
                // product root.
                if (cbBomVersion.SelectedItem == null)
                {
                    m_objSNSelect = null;
                }
                else
                {
                    m_objSNSelect = cbBomVersion.SelectedItem.DataValue as BritezaObject;
                }
                
                // m_objSNSelect is assigned first because ObjectTree_EvenInitData reads it to
                // build the graph for the tree.
                m_frmObjectTree.RefreshTree();

                // Reached only if RefreshTree returns normally; after an error the label keeps the
                // previous snapshot's text.
                this.labelCurBOM.Text = this.cbBomVersion.Text;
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

        #region 设计器

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelBotton;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelBOM;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbBomVersion;
        private System.Windows.Forms.GroupBox groupBoxBOM;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Label labelCurBOM;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a top panel with the version combo box, the Load button and the current-version
        /// label above a docked BOM group box. The combo box is not nullable, shows "无版本信息" as its
        /// null text and allows typing. Only the Load button's Click and the empty ValueChanged
        /// handler are wired.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panelBotton = new System.Windows.Forms.Panel();
            this.groupBoxBOM = new System.Windows.Forms.GroupBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnLoad = new System.Windows.Forms.Button();
            this.cbBomVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.labelBOM = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelCurBOM = new System.Windows.Forms.Label();
            this.panelBotton.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBotton
            // 
            this.panelBotton.Controls.Add(this.groupBoxBOM);
            this.panelBotton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBotton.Location = new System.Drawing.Point(0, 50);
            this.panelBotton.Name = "panelBotton";
            this.panelBotton.Size = new System.Drawing.Size(615, 242);
            this.panelBotton.TabIndex = 2;
            // 
            // groupBoxBOM
            // 
            this.groupBoxBOM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxBOM.Location = new System.Drawing.Point(0, 0);
            this.groupBoxBOM.Name = "groupBoxBOM";
            this.groupBoxBOM.Size = new System.Drawing.Size(615, 242);
            this.groupBoxBOM.TabIndex = 0;
            this.groupBoxBOM.TabStop = false;
            this.groupBoxBOM.Text = "BOM预览";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelCurBOM);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.btnLoad);
            this.panelTop.Controls.Add(this.cbBomVersion);
            this.panelTop.Controls.Add(this.labelBOM);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(615, 50);
            this.panelTop.TabIndex = 3;
            // 
            // btnLoad
            // 
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnLoad.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLoad.Location = new System.Drawing.Point(340, 9);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(62, 30);
            this.btnLoad.TabIndex = 4;
            this.btnLoad.Text = "加载";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // cbBomVersion
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Control;
            appearance1.TextVAlignAsString = "Middle";
            this.cbBomVersion.Appearance = appearance1;
            this.cbBomVersion.BackColor = System.Drawing.SystemColors.Control;
            this.cbBomVersion.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.cbBomVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbBomVersion.Location = new System.Drawing.Point(98, 9);
            this.cbBomVersion.Name = "cbBomVersion";
            this.cbBomVersion.Nullable = false;
            this.cbBomVersion.NullText = "无版本信息";
            this.cbBomVersion.Size = new System.Drawing.Size(226, 28);
            this.cbBomVersion.TabIndex = 3;
            this.cbBomVersion.ValueChanged += new System.EventHandler(this.cbBomVersion_ValueChanged);
            // 
            // labelBOM
            // 
            this.labelBOM.AutoSize = true;
            this.labelBOM.Location = new System.Drawing.Point(13, 13);
            this.labelBOM.Name = "labelBOM";
            this.labelBOM.Size = new System.Drawing.Size(79, 20);
            this.labelBOM.TabIndex = 0;
            this.labelBOM.Text = "BOM版本:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(408, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "当前加载:";
            // 
            // labelCurBOM
            // 
            this.labelCurBOM.AutoSize = true;
            this.labelCurBOM.ForeColor = System.Drawing.Color.Navy;
            this.labelCurBOM.Location = new System.Drawing.Point(478, 13);
            this.labelCurBOM.Name = "labelCurBOM";
            this.labelCurBOM.Size = new System.Drawing.Size(38, 20);
            this.labelCurBOM.TabIndex = 6;
            this.labelCurBOM.Text = "N/A";
            // 
            // FormObjectUISnapshot_Product
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(615, 292);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FormObjectUISnapshot_Product";
            this.Text = "FormObjectUISnapshot_Product";
            this.Load += new System.EventHandler(this.FormObjectUISnapshot_Product_Load);
            this.panelBotton.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
