/*
 * Shows the child parts of the current part, as they stand in that part's current snapshot, in a
 * grid, and sends the rows the user selects back to the server. On load, the grid is built first,
 * then the child list is fetched, then the grid is filled. _InitData sets the snapshot id and the
 * child list, and the save and fill steps both read them. The refresh button, the base-class
 * refresh hooks and a right-click on the grid all repeat that fetch-and-fill step.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Briteza.Pdm.BusinessModule
{
    //零件子件选择
    public class FormPartChildBom_Part : FormObjectUIBase
    {
        /// <summary>
        /// Created in _InitGrid, so _FillData needs _InitGrid to have run first; its columns come
        /// from "PartChidDisplay.json".
        /// </summary>
        private BritezaGrid m_jgrid; //子件列表

        /// <summary>
        /// Holds the children of the first graph root, not the root itself, and is replaced on
        /// every _InitData.
        /// </summary>
        private IList<BritezaGraphNode> m_lstGnodeBom;

        /// <summary>
        /// Read from the part's "*currentSN" property during _InitData and used both to scope the
        /// graph query and in the save call, so a save uses the snapshot from the most recent load.
        /// </summary>
        private long m_lSnapObjID;
        //构造
        public FormPartChildBom_Part()
        {
            InitializeComponent();
        }

        //窗体UI数据模型刷新  -- 刷新异步获取
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            // Only rebuilds the child list, without touching the grid; Virtual_RefreshOnlyUI
            // pushes the list into the grid afterwards.
            this._InitData();
        }

        //窗体UI数据模型刷新  -- 刷新UI
        protected override void Virtual_RefreshOnlyUI()
        {
            this._FillData();
        }

        //刷新显示 -- 内存中
        protected override void Virtual_RefreshShow_Memory()
        {
            this._InitData();
            this._FillData();
        }

        //刷新数据 -- 重新加载
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            
        }

        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            
        }

        #region 窗体事件

        /***************************************窗体事件**********************************************/
        private void FormPartChildBom_Part_Load(object sender, EventArgs e)
        {
            // The order matters: _FillData writes into the grid, so the grid must be created
            // first. Any exception is shown as an error message and the form stays open.
            try
            {
                this._InitGrid();
                this._InitData();
                this._FillData();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message, emMessageType.Error);
            }
        }

        #endregion

        #region 方法
        private void _InitGrid()
        {
            m_jgrid = new BritezaGrid();
            m_jgrid.Init("PartChidDisplay.json", true,true);
            m_jgrid.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(m_jgrid);
            m_jgrid.MouseDown += jgrid_MouseDown;
        }

        /*
         * 初始化数据
         * * */
        private void _InitData()
        {
            // m_nodeData comes from the base class, and its entity is the part whose children are
            // listed.
            BritezaObject obj = m_nodeData.entity;
            m_lSnapObjID = obj.GetLongPropVal("*currentSN");
            BritezaObject objsn = new BritezaObject(m_lSnapObjID, "SysSnapshot");
            Briteza.Base.WebServiceMgr.WebQueryMgr webbom = new Briteza.Base.WebServiceMgr.WebQueryMgr(null);
            List<string> lstRelName = new List<string> { "PdmPartPartLink" };
            // Walks the graph from the part under the snapshot, following only "PdmPartPartLink"
            // relations.
            var boms = webbom.QueryObjectGraph(objsn, obj, lstRelName, null, false);
            // The list is replaced on every load; an empty or missing result gives an empty list.
            if (boms != null && boms.roots.Count > 0 && boms.roots[0].children.Count>0)
            {
                // For example, if the first root has three children, the grid shows three rows,
                // and the part itself is not a row.
                this.m_lstGnodeBom = boms.roots[0].children;
            }
            else
            {
                this.m_lstGnodeBom = new List<BritezaGraphNode>();
            }
        }

        /*
         * 填充数据
         * * */
        private void _FillData()
        {
            // Null only before the first load, and the grid is then left empty.
            if (m_lstGnodeBom == null)
            {
                return;
            }
            m_jgrid.FillData(m_lstGnodeBom);
        }

        //保存
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Only the rows the grid reports as selected are sent, not the whole list.
                IList<BritezaGraphNode> gNodes = m_jgrid.GetSelectedData();
                if (gNodes != null && gNodes.Count > 0)
                {
                    // Sends the part id, the snapshot id from the last load and the selected nodes
                    // together.
                    PdmWebDRPartMgr.PartUpdateChild(m_nodeData.entity.id, m_lSnapObjID, gNodes);
                    // Resets the cursor before the modal message box so the wait cursor is not
                    // shown while the box is open; the finally block resets it again on every
                    // path.
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("当前选中已更新", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // Nothing is sent to the server when no row is selected.
                    MessageBox.Show("请选中需要编辑的行", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message, emMessageType.Error);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Fetches the list again from the server and refills the grid, the same steps as
        /// Virtual_RefreshShow_Memory.
        /// </summary>
        private void _Refreash()
        {
            this._InitData();
            this._FillData();
        }

        private void btnRefreash_Click(object sender, EventArgs e)
        {
            try
            {
                this._Refreash();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message, emMessageType.Error);
            }
        }

        private void jgrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Reacts only to a single right-click; left clicks and double clicks are ignored.
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    string strMenuPath = "对象界面_零件_未选中";
                    IList<object> lstObjects = new List<object>();
                    lstObjects.Add(this);
                    lstObjects.Add(m_nodeData);
                    // Cleared first so that a menu from an earlier click does not stay attached
                    // when the newly loaded menu has no items.
                    this.ContextMenuStrip = null;
                    BritezaContextMenuStrip cms = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu(BritezaBaseAppInfo.m_strAppInnerName, strMenuPath, lstObjects, false);
                    if (cms.Items.Count > 0)
                    {
                        this.ContextMenuStrip = cms;
                    }
                    // Every single right-click also reloads the child list from the server, after
                    // the menu is built.
                    _Refreash();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 生成代码
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private Button btnSave;
        private Button btnRefreash;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out panel2 as a 46-pixel strip along the top holding Save and Refresh, and panel1
        /// filling the rest; _InitGrid later docks the grid inside panel1.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRefreash = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 46);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 404);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnRefreash);
            this.panel2.Controls.Add(this.btnSave);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(800, 46);
            this.panel2.TabIndex = 1;
            // 
            // btnRefreash
            // 
            this.btnRefreash.Location = new System.Drawing.Point(121, 9);
            this.btnRefreash.Name = "btnRefreash";
            this.btnRefreash.Size = new System.Drawing.Size(75, 31);
            this.btnRefreash.TabIndex = 1;
            this.btnRefreash.Text = "刷新";
            this.btnRefreash.UseVisualStyleBackColor = true;
            this.btnRefreash.Click += new System.EventHandler(this.btnRefreash_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(12, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 31);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FormPartChildBom_Part
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "FormPartChildBom_Part";
            this.Text = "FormPartChildBom_Part";
            this.Load += new System.EventHandler(this.FormPartChildBom_Part_Load);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
