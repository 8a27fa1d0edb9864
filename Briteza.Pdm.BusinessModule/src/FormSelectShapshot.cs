/*
 * Lists the BOM snapshots of a folder or product, shows the BOM of whichever snapshot is clicked,
 * and on OK hands the chosen snapshot back through SelectSnapshot with DialogResult.OK. Loading
 * runs _InitControl, which calls _GetSnapshot to fetch or reuse the snapshot list, number and
 * colour it, sort it and add placeholder entries, then fills the list view. Clicking an item
 * stores it in SelectSnapshot and has _ShowDetail fill the tree, caching each fetched BOM in
 * m_dctMapBom. Pressing OK creates the snapshot on the server first when the placeholder entry
 * with id -1 was picked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Global;
using Briteza.Pdm.EngineIntegration;
using Briteza.Base.DataHandler;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// Only entities whose type is "PdmFolder" or "PlmProduct" are handled; loading, showing a BOM
    /// and confirming each throw for any other type.
    /// </summary>
    public class FormSelectShapshot : BritezaForm
    {
        /// <summary>
        /// 当前的对象(可以是文件夹或产品)
        /// </summary>
        private BritezaObject m_objEntity;
        /// <summary>
        /// 是否需要新增版本
        /// </summary>
        private bool m_bNeedNewSnapshot = true;

        /// <summary>
        /// 已选择的快照
        /// </summary>
        public BritezaObject SelectSnapshot
        {
            // Set by list clicks, cleared when a click hits no item, and replaced in btnOK_Click
            // by the server-created snapshot when the placeholder was chosen.
            get;
            private set;
        }

        /// <summary>
        /// 对象对应的BOM字典
        /// </summary>
        private Dictionary<string, BritezaGraph> m_dctMapBom;
        /// <summary>
        /// 所有的快照
        /// </summary>
        private IList<BritezaObject> m_lstAllSN;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.SplitContainer splitDefault;
        private System.Windows.Forms.ListView listView;
        private BritezaUltraTree m_ultraTree;
        private BritezaButton btnCancel;
        private BritezaButton btnOK;

        /// <summary>
        /// Leaves m_lstAllSN null, so _GetSnapshot fetches the list from the server.
        /// </summary>
        public FormSelectShapshot(BritezaObject _objEntity, bool _needNewSnapshot = true)
        {
            InitializeComponent();

            m_objEntity = _objEntity;
            m_bNeedNewSnapshot = _needNewSnapshot;
            m_dctMapBom = new Dictionary<string, BritezaGraph>();
        }

        /// <summary>
        /// Uses the caller's list instead of fetching, and always offers the placeholder for a new
        /// snapshot; the caller's snapshot objects get "*index" and possibly "*color" written onto
        /// them.
        /// </summary>
        public FormSelectShapshot(BritezaObject _objEntity, IList<BritezaObject> _lstAllSN)
        {
            InitializeComponent();

            m_objEntity = _objEntity;
            m_bNeedNewSnapshot = true;
            m_lstAllSN = _lstAllSN;
            m_dctMapBom = new Dictionary<string, BritezaGraph>();
        }

        /// <summary>
        /// Errors are shown in a message box instead of propagating, so the list may stay empty or
        /// partly filled.
        /// </summary>
        private void FormListAndTree_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void _InitControl()
        {
            listView.Items.Clear();

            _GetSnapshot();

            foreach (var sn in m_lstAllSN)
            {
                ListViewItem item = new ListViewItem();
                item.Text = new BritezaObjectRef(sn).GetLabel();
                item.Tag = sn;
                //处理显示样式
                if (sn.IsPropDefine("*color"))
                {
                    // The colour names come from _GetSnapshot: "green" for the current snapshot or
                    // the empty version, "red" for the placeholder.
                    item.BackColor = Color.FromName(sn.GetPropVal("*color"));
                }

                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// 获取快照
        /// </summary>
        private void _GetSnapshot()
        {
            //操作目标为产品
            bool isProduct = false;
            //获取所有快照
            if (m_objEntity.type.Equals("PdmFolder"))
            {
                //查询所以BOM快照
                if (m_lstAllSN == null)
                {
                    m_lstAllSN = PdmWebDRFolderMgr.FolderGetAllSnapshot(m_objEntity);
                }
            }
            else if (m_objEntity.type.Equals("PlmProduct"))
            {
                isProduct = true;
                //查询所以BOM快照
                if (m_lstAllSN == null)
                {
                    m_lstAllSN = PdmWebDRProductMgr.ProductGetAllSnapshot(m_objEntity.id);
                }
            }
            else
            {
                throw new Exception("不支持的对象类!");
            }


            // Highest converted name seen; staying at -1 means no snapshot existed, so the
            // placeholder is named "A".
            int lMaxIndex = -1;
            bool bCurSN = false;
            //排序
            if (m_lstAllSN != null && m_lstAllSN.Count > 0)
            {
                foreach (BritezaObject sn in m_lstAllSN)
                {
                    int iVal = -1;
                    try
                    {
                        // The name is converted with ExcelColToNum and kept as text in "*index"
                        // for sorting; any failure becomes an ITMException with the key and bad
                        // name, aborting the whole load.
                        iVal = sn.GetPropVal("name").ExcelColToNum();
                        sn.SetPropVal("*index", iVal.ToString());
                    }
                    catch
                    {
                        throw new ITMException(emErrorCodeLevel.SYSTEEM_ERROR, string.Format("BOM版本[key:{0}]的名称异常，应该按照:A、B、C...设置，当前为{1}", sn.GetKeyString(), sn.GetPropVal("name")));
                    }

                    lMaxIndex = lMaxIndex < iVal ? iVal : lMaxIndex;
                    //是否存在当前快照
                    if (sn.GetPropVal("currentSN").ConvertToBool())
                    {
                        sn.SetPropVal("*color", "green");
                        bCurSN = true;
                    }
                }
            }

            // Sorting happens before any placeholder is added, because the new entry's "*index"
            // holds a letter that int.Parse would reject and the empty version has no "*index";
            // ToList also makes a new list, so the caller's list is not extended.
            m_lstAllSN = m_lstAllSN.OrderBy(o => int.Parse(o.GetPropVal("*index"))).ToList();

            //创建选项
            if (m_bNeedNewSnapshot)
            {
                // id -1 marks the unsaved placeholder; _ShowDetail shows no BOM for it and
                // btnOK_Click creates it on the server.
                BritezaObject objSN = new BritezaObject()
                {
                    id = -1,
                    type = "SysSnapshot"
                };
                objSN.SetPropVal("name", "新增");
                objSN.SetPropVal("*color", "red");
                if (lMaxIndex >= 0)
                {
                    // The next index is one past the highest converted name, turned back into a
                    // name by NumToExcelCol; it later becomes the new snapshot's name.
                    objSN.SetPropVal("*index", (lMaxIndex + 1).NumToExcelCol());
                }
                else
                {
                    objSN.SetPropVal("*index", "A");
                }


                m_lstAllSN.Add(objSN);
            }
            //增加空BOM
            if (isProduct)
            {
                // Products also get an empty version with id 0, inserted at the front so it is
                // listed first and treated like a saved snapshot when shown.
                BritezaObject objSN = new BritezaObject()
                {
                    id = 0,
                    type = "SysSnapshot"
                };
                objSN.SetPropVal("name", "<空版本>");
                if (!bCurSN)
                {
                    //如果没有当前版本，则空版本就是当前版本
                    objSN.SetPropVal("*color", "green");
                }

                m_lstAllSN.Insert(0, objSN);
            }
        }

        /// <summary>
        /// 树第一次展开配置引用节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ultraTree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                // When TryFirstExpand reports a first expansion, a node carrying no Tag is
                // removed.
                if (BritezaUltraTreeHelper.TryFirstExpand(e.TreeNode))
                {
                    if (e.TreeNode == null || e.TreeNode.Tag == null)
                    {
                        //清除空节点
                        e.TreeNode.Remove();
                    }
                }
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
            }
        }

        private void listView_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A click on blank space clears the selection but leaves the previous BOM visible
                // in the tree.
                ListViewItem item = this.listView.GetItemAt(e.X, e.Y);
                if (item == null)
                {
                    SelectSnapshot = null;
                    return;
                }
                BritezaObject objSN = item.Tag as BritezaObject;
                if (objSN == null)
                {
                    SelectSnapshot = null;
                    return;
                }

                // Clicking the already selected item does not reload its BOM.
                if (SelectSnapshot != objSN)
                {
                    SelectSnapshot = objSN;
                    _ShowDetail(objSN);
                }
                
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
            }
        }


        /// <summary>
        /// 显示详细信息
        /// </summary>
        /// <param name="_objSN"></param>
        private void _ShowDetail(BritezaObject _objSN)
        {
            m_ultraTree.Nodes.Clear();
            // The lower-cased key string is the cache key in m_dctMapBom.
            string strSNKey = _objSN.GetKeyString().ToLower();
            BritezaGraph model = null;
            // For the placeholder, model stays null and that null is passed to FillData; id 0 is
            // fetched like a real snapshot.
            if (_objSN.id >= 0)//快照id小于0表示新增需要选择的快照
            {
                if (m_dctMapBom.ContainsKey(strSNKey))
                {
                    model = m_dctMapBom[strSNKey];
                }
                else
                {
                    if (m_objEntity.type.Equals("PdmFolder"))
                    {
                        model = new BritezaGraph();
                        //文件夹bom
                        model.roots = PdmWebDRPartMgr.PartGet(m_objEntity, _objSN, true, false).ToList();
                    }
                    else if (m_objEntity.type.Equals("PlmProduct"))
                    {
                        //产品bom
                        model = PdmWebDRProductMgr.ProductGetBom(m_objEntity.id, _objSN.id);
                    }
                    else
                    {
                        throw new Exception("不支持的PDM对象的BOM版本");
                    }

                    // Cached so later clicks on the same snapshot skip the server call.
                    m_dctMapBom.Add(strSNKey, model);
                }
            }
            
            m_ultraTree.FillData(model);
            m_ultraTree.ExpandAll();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectSnapshot == null)
                {
                    BritezaFormMessage.Show(this, "请选择对象！", emMessageType.ERROR);
                    return;
                }

                // Snapshot type code sent on creation: 1 for a folder, 11 for a product.
                int iSnType = -1;
                if (m_objEntity.type.Equals("PdmFolder"))
                {
                    iSnType = 1;
                }
                else if (m_objEntity.type.Equals("PlmProduct"))
                {
                    iSnType = 11;
                }
                else
                {
                    throw new Exception("必须是文件夹或产品才能处理视图!");
                }

                //如果是新增则创建
                if (SelectSnapshot.id == -1)
                {
                    string strIndex = SelectSnapshot.GetPropVal("*index");
                    //快照参数
                    Dictionary<string, string> dicParam = new Dictionary<string, string>()
                    {
                        {"name", strIndex},
                        { "currentSN", "1"},
                        {"type",iSnType.ToString() }
                    };
                    //新增保存快照
                    WebSnapshotMgr snapshotMgr = new WebSnapshotMgr(null);
                    // The new snapshot is created as current, named with the placeholder's
                    // "*index", and the caller receives the saved object instead of the
                    // placeholder.
                    SelectSnapshot = snapshotMgr.CreateSnapshot(m_objEntity, dicParam, null);
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception _ex)
            {
                BritezaFormMessage.Show(this, _ex);
            }
        }

        private delegate bool _DelegateCheckRight(BritezaObject _jobj, IList<BritezaObject> _lstPathCur2Root);
        /// <summary>
        /// Returns true only when both objects are non-null and both delegates accept them; each
        /// delegate gets a null path list.
        /// </summary>
        private bool _CheckRight(BritezaObject _jobjFolder, BritezaObject _jobjTarget, _DelegateCheckRight _delegateFolder, _DelegateCheckRight _delegateTarget)
        {
            if (_jobjFolder == null || _jobjTarget == null)
            {
                return false;
            }
            if (_delegateFolder(_jobjFolder, null) && _delegateTarget(_jobjTarget, null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // DialogResult is not set to OK here, though SelectSnapshot may still hold the last
            // clicked item.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bottom pane of splitMain has a fixed size and holds the buttons; splitDefault puts
        /// the snapshot list on the left and the BOM tree on the right.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearanceTree = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override overrideTree = new Infragistics.Win.UltraWinTree.Override();
            BritezaUltraTreeSortCommon sortCommon = new BritezaUltraTreeSortCommon();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitDefault = new System.Windows.Forms.SplitContainer();
            this.listView = new System.Windows.Forms.ListView();
            this.m_ultraTree = new BritezaUltraTree();
            this.btnCancel = new BritezaButton();
            this.btnOK = new BritezaButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitDefault)).BeginInit();
            this.splitDefault.Panel1.SuspendLayout();
            this.splitDefault.Panel2.SuspendLayout();
            this.splitDefault.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ultraTree)).BeginInit();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitMain.IsSplitterFixed = true;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitMain.Panel1.Controls.Add(this.splitDefault);
            this.splitMain.Panel2.Controls.Add(this.btnCancel);
            this.splitMain.Panel2.Controls.Add(this.btnOK);
            this.splitMain.Panel2MinSize = 35;
            this.splitMain.Size = new System.Drawing.Size(689, 371);
            this.splitMain.SplitterDistance = 332;
            this.splitMain.TabIndex = 0;
            // 
            // splitDefault
            // 
            this.splitDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitDefault.Location = new System.Drawing.Point(0, 0);
            this.splitDefault.Name = "splitDefault";
            this.splitDefault.Panel1.Controls.Add(this.listView);
            this.splitDefault.Panel2.Controls.Add(this.m_ultraTree);
            this.splitDefault.Size = new System.Drawing.Size(689, 332);
            this.splitDefault.SplitterDistance = 333;
            this.splitDefault.TabIndex = 0;
            // 
            // listView
            // 
            this.listView.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(333, 332);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Tile;
            this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            // 
            // m_ultraTree
            // 
            appearanceTree.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearanceTree.FontData.Name = "微软雅黑";
            appearanceTree.FontData.SizeInPoints = 9.75F;
            this.m_ultraTree.Appearance = appearanceTree;
            this.m_ultraTree.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.m_ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_ultraTree.HideSelection = false;
            this.m_ultraTree.Location = new System.Drawing.Point(0, 0);
            this.m_ultraTree.Name = "m_ultraTree";
            overrideTree.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            overrideTree.SortComparer = sortCommon;
            this.m_ultraTree.Override = overrideTree;
            this.m_ultraTree.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.m_ultraTree.Size = new System.Drawing.Size(352, 332);
            this.m_ultraTree.TabIndex = 0;
            this.m_ultraTree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.m_ultraTree_BeforeExpand);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(99, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.Location = new System.Drawing.Point(3, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormSelectShapshot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(689, 371);
            this.Controls.Add(this.splitMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectShapshot";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BOM版本选择";
            this.Load += new System.EventHandler(this.FormListAndTree_Load);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.splitDefault.Panel1.ResumeLayout(false);
            this.splitDefault.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitDefault)).EndInit();
            this.splitDefault.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_ultraTree)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
