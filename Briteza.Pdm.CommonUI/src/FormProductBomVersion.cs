/*
 * Shows a product's BOM snapshots as baseline versions and lets the user browse them, compare,
 * delete, set as current, add a baseline and edit a description. On load, grid layouts are set
 * first; then, unless read-only, _InitBomVersions fetches every snapshot from WebSnapshotMgr,
 * picks the one flagged current (or an id-0 placeholder), sorts them and fills the combo. Picking
 * a combo item runs cbBomVersion_ValueChanged, which fills the left grid and sets button states.
 * Each action button calls the server and then _Refresh, which reruns _InitBomVersions. All
 * handlers share m_lstAllSN, m_jobjCurrentSnapshot and m_jobjSelectSnapshot, and each refresh
 * rebuilds all three.
 */
using Briteza.Base.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Pdm.WebServiceMgr;
using System.Net;
using System.ComponentModel;
using SysCommonFunc = Briteza.Base.DataHandler.CommonFunction;
using AppSysLoginInfo = Briteza.Base.CommonDataInfo.BritezaBaseLoginInfo;
using AppSysAppInfo = Briteza.Base.CommonDataInfo.BritezaBaseAppInfo;
using System.Drawing;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 产品的BOM视图的版本基线管理的界面
    /// </summary>
    public class FormProductBomVersion : Briteza.Base.FormsEx.BritezaForm
    {
        /// <summary>
        /// 函数功能描述：记录编辑之前的快照
        /// </summary>

        private readonly BritezaObject m_OriSnapshot;
        /// <summary>
        /// 函数功能描述：选中的快照
        /// </summary>
        private BritezaObject m_jobjSelectSnapshot;

        /// <summary>
        /// 函数功能描述：当前的快照
        /// </summary>
        private BritezaObject m_jobjCurrentSnapshot;

        /// <summary>
        /// 函数功能描述：所有快照集
        /// </summary>
        private IList<BritezaObject> m_lstAllSN;

        /// <summary>
        /// 函数功能描述：当前查看的产品
        /// </summary>
        private BritezaObject m_objProduct;
        /// <summary>
        /// Set only by the constructor; when true, Load hides the action buttons and skips loading
        /// versions.
        /// </summary>
        private bool m_bReadOnly;
        public bool m_needRefresh = false;

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Each item's DataValue holds the BritezaObject snapshot it shows, so handlers read the
        /// version back from the selected item.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbBomVersion;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnVerCompare;
        private System.Windows.Forms.Button btnBOMDelete;
        private System.Windows.Forms.Button btnSetAsCurVer;
        private System.Windows.Forms.Button btnUpgradeBOM;
        private System.Windows.Forms.Label label2;
        private Infragistics.Win.Misc.UltraPanel bomVersionGrid1;
        private Infragistics.Win.Misc.UltraPanel bomVersionGrid2;
        /// <summary>
        /// Left grid; it shows the version picked in the combo and is the grid the Save button
        /// reads from.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaPropertyGrid propertyGrid1;
        /// <summary>
        /// Right grid; it shows the current version.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaPropertyGrid propertyGrid2;
        /// <summary>
        /// Read-only box holding the label of the current version, or of the placeholder when none
        /// is flagged.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxCurBomVersion;
        /// <summary>
        /// Shown only while a stored version (id not 0) is selected, so the placeholder cannot be
        /// saved.
        /// </summary>
        private System.Windows.Forms.Button btnSave;

        /// <summary>
        ///  构造方法
        /// </summary>
        public FormProductBomVersion(Briteza.Base.Object.BritezaObject _product, bool _bReadOnly = false)
        {
            // Controls must exist before Load runs, because Load and every later handler write to
            // them.
            InitializeComponent();
            m_objProduct = _product;
            m_bReadOnly = _bReadOnly;
            // The current snapshot is read once at construction and kept in the readonly field. A
            // later refresh does not change it.
            m_OriSnapshot = new WebSnapshotMgr(null).GetCurrentSnapshot((short)SnapshotType.ProductBOM, m_objProduct);

        }

        /// <summary>
        /// 事件响应：选择版本后 显示对应的版本
        /// </summary>
        private void cbBomVersion_ValueChanged(object sender, EventArgs e)
        {
            // The wait cursor is put back in the finally block, including after the early return
            // below.
            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // With no item selected, the handler leaves the grid and the buttons as they were.
                if (this.cbBomVersion.SelectedItem == null)
                {
                    return;
                }

                // The as cast gives null if the item's DataValue is not a BritezaObject.
                m_jobjSelectSnapshot = this.cbBomVersion.SelectedItem.DataValue as BritezaObject;

                if (CommonFunction.ConvertToBool(m_jobjSelectSnapshot.GetPropVal("currentSN")))
                {
                    this.cbBomVersion.Appearance.BackColor = Color.GreenYellow;
                    // The current version can be deleted only when the combo holds a single item.
                    // With more than one item, the current one stays protected.
                    btnBOMDelete.Enabled = this.cbBomVersion.Items.Count == 1;
                    btnSetAsCurVer.Enabled = false;
                }
                else
                {
                    this.cbBomVersion.Appearance.BackColor = Color.White;
                    // A version that is not current can always be deleted or set as current from
                    // the buttons.
                    btnBOMDelete.Enabled = true;
                    btnSetAsCurVer.Enabled = true;
                }

                // The id-0 placeholder gets the read-only current-version layout with Save hidden;
                // a stored version gets the selected-version layout with Save shown.
                if (m_jobjSelectSnapshot == null ||
                   m_jobjSelectSnapshot.id.Equals(0L))
                {
                    this.propertyGrid1.Initialize("PDM_属性_BOM版本维护_当前版本.xml", null);
                    btnSave.Visible = false;
                }
                else
                {
                    this.propertyGrid1.Initialize("PDM_属性_BOM版本维护_选中版本.xml", null);
                    btnSave.Visible = true;
                }

                if (!m_jobjSelectSnapshot.Equals(null))
                    this.propertyGrid1.FillData(m_jobjSelectSnapshot);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// 事件响应：刷新
        /// 
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors are caught inside _Refresh as well, so this catch sees only what escapes
                // it.
                _Refresh();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 事件响应：版本对比
        /// </summary>
        private void btnVerCompare_Click(object sender, EventArgs e)
        {
            try
            {
                // The compare dialog gets the selected and the current snapshot. If nothing is
                // selected, the selection passed in may be null.
                FormProductBomVerCompare frm = new FormProductBomVerCompare(m_objProduct, m_jobjSelectSnapshot, m_jobjCurrentSnapshot);
                // Modal, so this form waits until the compare dialog closes.
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 事件响应：删除版本
        /// </summary>
        private void btnBOMDelete_Click(object sender, EventArgs e)
        {
            // Any failure in the prompt, the removal, the audit write or the refresh is shown here
            // as one message.
            try
            {
                // Only Yes continues. No and Cancel both leave the version untouched.
                if (BritezaFormMessage.Show(this, "是否确定删除？", emMessageType.YesNoCancel) != DialogResult.Yes)
                    return;

                // With no product or no selection, the confirmed click does nothing further.
                if (m_objProduct != null && m_jobjSelectSnapshot != null)
                {
                    /// 为了兼容历史做的异常判断
                    if (m_jobjSelectSnapshot.id == 0)
                    {
                        BritezaFormMessage.Show(this, "【空版本】不支持删除", emMessageType.Information);
                        return;
                    }

                    // Removes the selected snapshot of this product on the server before any local
                    // state changes.
                    new WebSnapshotMgr(null).RemoveSnapshot(m_objProduct, m_jobjSelectSnapshot);
                    BritezaFormMessage.Show(this, "删除成功！", emMessageType.Information);

                    // The audit record is built after RemoveSnapshot returns. A failed removal
                    // throws into the catch, and no audit is written.
                    string computer = Dns.GetHostName(); //本机机器名
                    // The audit record names the product through its type, key string and name
                    // property.
                    string objType = m_objProduct.type;
                    string objKey = m_objProduct.GetKeyString();
                    string objName = m_objProduct.GetPropVal("name");

                    //操作人
                    string opreator = AppSysLoginInfo.m_objLoginUser.GetPropVal("name") + "(" + AppSysLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";
                    //操作
                    string operation = "BOM删除";
                    //功能名
                    string appName = AppSysAppInfo.m_strAppInnerName;

                    //记录审计信息
                    BritezaObject objAudit = new BritezaObject((long)0, "SysAudit");
                    objAudit.SetPropVal("Computer", computer);
                    objAudit.SetPropVal("Objtype", objType);
                    objAudit.SetPropVal("Objkey", objKey);
                    objAudit.SetPropVal("Objname", objName);
                    objAudit.SetPropVal("Operator", opreator);
                    objAudit.SetPropVal("Operation", operation);
                    objAudit.SetPropVal("Appname", appName);
                    // The description keeps the removed version's key and label. It has to be
                    // built before _Refresh clears m_jobjSelectSnapshot.
                    objAudit.SetPropVal("Description", m_jobjSelectSnapshot.GetKeyString() + ";" + new BritezaObjectRef(m_jobjSelectSnapshot).GetLabel());

                    // The audit record is a new object with id 0, handed to Store to be persisted.
                    new WebPersistenceMgr(null).Store<BritezaObject>(objAudit);
                    // The refresh rebuilds the list from the server, so the removed version drops
                    // out of the combo.
                    _Refresh();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 事件响应：置为当前
        /// </summary>
        private void btnSetAsCurRev_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a product or a selection the click is silently ignored.
                if (m_objProduct != null &&
                  m_jobjSelectSnapshot != null)
                {//修改为基于快照的操作
                    // Only the empty version can be set as current here. Any other selection
                    // throws and shows the message, so this button serves as a repair step only.
                    if (m_jobjSelectSnapshot.id == 0)
                    {
                        // snlist is a new list that holds the same objects, so clearing currentSN
                        // here also clears it on the entries in m_lstAllSN.
                        List<BritezaObject> snlist = m_lstAllSN.ToList();
                        snlist.ForEach(o => { o.SetLongPropVal("currentSN", 0); });
                        // Every entry, including the placeholder inserted by _InitBomVersions, is
                        // wrapped in a graph node with the direct refresh-update strategy.
                        List<BritezaGraphNode> toSaveSnList = m_lstAllSN.ToList().Select(o => new BritezaGraphNode() { entity = o, strategy = emBatchDoStrategy.eRefreshUpdateDirect }).ToList();
                        WebPersistenceMgr pMgr = new WebPersistenceMgr(null);
                        // All entries are written in one BatchDo call. The clear is therefore sent
                        // as a single batch rather than one save per version.
                        pMgr.BatchDo(null, new BritezaGraph() { roots = toSaveSnList }, true);

                        // _Refresh below overwrites this: with every currentSN flag cleared, no
                        // stored snapshot is flagged, so the placeholder becomes current again.
                        m_jobjCurrentSnapshot = m_jobjSelectSnapshot;
                        BritezaFormMessage.Show(this, "设置成功！", emMessageType.Information);
                        _Refresh();
                    }
                    else
                        throw new Exception("只能操作空版本置为当前!用于历史数据修复");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 事件响应：新增基线
        /// </summary>
        private void btnUpgradeBOM_Click(object sender, EventArgs e)
        {
            try
            {
                // The prompt is built by string.Format with no arguments, so the text is used as
                // written.
                string strMsg = string.Format("是否新增基线BOM(从空视图复制)?");
                // Only OK creates a baseline. Cancel returns without a refresh.
                DialogResult rst = System.Windows.Forms.MessageBox.Show(this, strMsg, "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // Cancel, or closing the box, returns at once and skips the refresh.
                if (rst == DialogResult.OK)
                {
                    // The new baseline is copied from the empty view, as the prompt says.
                    PdmWebDRProductMgr.ProductUpgradeBOM(m_objProduct.id, 0, true);
                    // The message appears only after ProductUpgradeBOM returns; if it throws, the
                    // catch shows the error instead.
                    BritezaFormMessage.Show(this, "创建新BOM基线成功！", emMessageType.Information);
                }
                else
                    return;

                // The refresh picks up the new baseline from the server.
                _Refresh();

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }



        /// <summary>
        /// 函数功能描述：初始化默认的propertyGrid
        /// </summary>
        private void _InitControl()
        {
            // Both grids start with the current-version layout. Selecting a stored version
            // switches grid 1 to the selected-version layout.
            this.propertyGrid1.Initialize("PDM_属性_BOM版本维护_当前版本.xml", null);//选中的版本
            // The right grid always keeps this layout, because no handler re-initializes it.
            this.propertyGrid2.Initialize("PDM_属性_BOM版本维护_当前版本.xml", null);//当前版本

        }

        /// <summary>
        /// 函数功能描述：初始化数据
        /// </summary>
        private void _InitData()
        {
            // The current snapshot and the full list are read from the server in separate calls.
            WebSnapshotMgr SnapshotMgr = new WebSnapshotMgr(null);
            // The current snapshot here comes from GetCurrentSnapshot, not from scanning the
            // currentSN flags as _InitBomVersions does.
            m_jobjCurrentSnapshot = SnapshotMgr.GetCurrentSnapshot((short)SnapshotType.ProductBOM, m_objProduct);
            // Selection starts on the current version, so both grids show the same snapshot until
            // the user picks another.
            m_jobjSelectSnapshot = m_jobjCurrentSnapshot;
            m_lstAllSN = SnapshotMgr.GetAllSnapshot((short)SnapshotType.ProductBOM, m_objProduct);

        }

        /// <summary>
        /// 函数功能描述：数据刷到页面上
        /// </summary>
        private void _FillData()
        {
            // Items are cleared first, so a repeated call does not leave duplicate entries.
            this.cbBomVersion.Items.Clear();
            // When there is no stored current version, the combo and the delete and set buttons
            // are disabled, and nothing is listed.
            if (m_jobjCurrentSnapshot == null || m_jobjCurrentSnapshot.id == 0)
            {
                this.textBoxCurBomVersion.Text = "<空版本>";
                this.cbBomVersion.Enabled = false;
                btnBOMDelete.Enabled = false;
                btnSetAsCurVer.Enabled = false;
                return;
            }
            // The label comes from BritezaObjectRef, the same text the combo shows for each item.
            textBoxCurBomVersion.Text = new BritezaObjectRef(m_jobjCurrentSnapshot).GetLabel();
            m_jobjSelectSnapshot = m_jobjCurrentSnapshot;

            // The layouts are reset before filling, so the left grid returns to the
            // current-version layout even if a selection switched it earlier.
            _InitControl();
            propertyGrid1.FillData(m_jobjSelectSnapshot);
            propertyGrid2.FillData(m_jobjCurrentSnapshot);
            cbBomVersion.Text = new BritezaObjectRef(m_jobjSelectSnapshot).GetLabel();

            // Unlike _InitBomVersions, this adds no id-0 placeholder, so only the snapshots
            // returned by the server are listed.
            IList<BritezaObject> lstSNSorted = _SortSnapShotRev(m_lstAllSN);

            //给下拉框赋值 赋值为元数据集合
            cbBomVersion.Items.AddRange(lstSNSorted.Select(o =>
                            new Infragistics.Win.ValueListItem(o) { DisplayText = new BritezaObjectRef(o).GetLabel(), DataValue = o }).ToArray());

            foreach (var value in cbBomVersion.Items)
            {
                // The match here uses Equals against the current object, not the id.
                if ((value.DataValue as BritezaObject).Equals(m_jobjCurrentSnapshot))
                {
                    // The matching item is selected and tinted GreenYellow, the same tint
                    // cbBomVersion_ValueChanged uses for the current version.
                    cbBomVersion.SelectedItem = value;
                    cbBomVersion.Appearance.BackColor = Color.GreenYellow;
                    value.Appearance.BackColor = Color.GreenYellow;
                    break;
                }
            }

            // Delete is enabled only when exactly one snapshot exists.
            if (m_lstAllSN.Count == 1)
            {
                btnBOMDelete.Enabled = true;
            }
            else
            {
                btnBOMDelete.Enabled = false;
            }

        }

        /// <summary>
        /// 函数功能描述：初始化版本
        /// </summary>
        private void _InitBomVersions()
        {
            // Clearing the combo and resetting the current snapshot to null first means the search
            // below starts from scratch on every refresh.
            cbBomVersion.Items.Clear();
            m_jobjCurrentSnapshot = null;
            WebSnapshotMgr SnapshotMgr = new WebSnapshotMgr(null);
            // Each refresh fetches the full snapshot list for the product from the server again.
            m_lstAllSN = SnapshotMgr.GetAllSnapshot((short)SnapshotType.ProductBOM, m_objProduct);

            BritezaObject jobj = new BritezaObject(0, "SysSnapshot");
            jobj.SetPropVal("name", "空版本");
            jobj.SetLongPropVal("*index", -3);
            // The first snapshot with CURRENTSN true becomes current, and later flagged entries
            // are ignored because of the break.
            foreach (BritezaObject objSN in m_lstAllSN)
            {
                if (objSN.GetBoolPropVal("CURRENTSN"))
                {
                    m_jobjCurrentSnapshot = objSN;
                    break;
                }
            }
            // No flagged snapshot was found, e.g. right after set-as-current clears all flags, so
            // the placeholder becomes current.
            if (m_jobjCurrentSnapshot == null)
            {
                m_jobjCurrentSnapshot = jobj;
            }
            // The placeholder is inserted after the search, so it is never taken as the flagged
            // version, but it is listed and sorted like the stored snapshots.
            m_lstAllSN.Insert(0, jobj);
            textBoxCurBomVersion.Text = new BritezaObjectRef(m_jobjCurrentSnapshot).GetLabel();
            // The selection is reset to the current version on every refresh, so a previous pick
            // is not kept.
            m_jobjSelectSnapshot = m_jobjCurrentSnapshot;
            propertyGrid1.FillData(m_jobjSelectSnapshot);
            propertyGrid2.FillData(m_jobjCurrentSnapshot);
            if (m_lstAllSN.Count > 0)
            {
                // The sort writes "*index" on every entry, including the placeholder's -3 set
                // above, before it reads them.
                IList<BritezaObject> lstSNSorted = _SortSnapShotRev(m_lstAllSN);

                cbBomVersion.Items.AddRange(lstSNSorted.Select(o =>
                               new Infragistics.Win.ValueListItem(o) { DisplayText = new BritezaObjectRef(o).GetLabel(), DataValue = o }).ToArray());

                foreach (var value in cbBomVersion.Items)
                {
                    // The match is by id, so when the placeholder is current the id-0 item is
                    // selected.
                    if ((value.DataValue as BritezaObject).id.Equals(m_jobjCurrentSnapshot.id))
                    {
                        cbBomVersion.SelectedItem = value;
                        cbBomVersion.Appearance.BackColor = Color.GreenYellow;
                        value.Appearance.BackColor = Color.GreenYellow;
                        break;
                    }
                }

                // Because of the insert above, a count of 1 means only the placeholder is listed,
                // with no stored snapshot.
                if (m_lstAllSN.Count == 1)
                {
                    btnBOMDelete.Enabled = true;
                }
                else
                {
                    btnBOMDelete.Enabled = false;
                }
            }
            else
            {
                cbBomVersion.Enabled = false;
                btnBOMDelete.Enabled = false;
                btnSetAsCurVer.Enabled = false;
            }
        }

        /// <summary>
        /// 函数功能描述：排序已经做过基线的版本
        /// 排序方式 为 升序，默认将其中的“当前版本”具体化后 排在“*空版本0之后
        /// </summary>
        /// <param name="listSnap"></param>
        /// <returns></returns>
        private IList<BritezaObject> _SortSnapShotRev(IList<BritezaObject> listSnap)
        {
            //最终的返回值
            IList<BritezaObject> lstSort = new List<BritezaObject>();
            // Every entry gets a fresh "*index" written before the ordering, so the value an entry
            // held before is never used.
            foreach (BritezaObject item in listSnap)
            {
                BritezaObject jobj = new BritezaObject();
                // jobj is replaced by the list item itself. Writing "*index" therefore changes the
                // caller's objects, not copies of them.
                jobj = item;
                int intIndex = -1;
                try
                {
                    // The value is stored as a string because the ordering below parses it back
                    // with int.Parse.
                    intIndex = CommonFunction.ExcelColToNum(jobj.GetPropVal("name"));
                    jobj.SetPropVal("*index", intIndex.ToString());
                }
                catch
                {
                    // Names the helper cannot convert get -2 instead of stopping the sort.
                    intIndex = -2;
                    jobj.SetPropVal("*index", intIndex.ToString());
                }
                // Entries are added in input order; OrderBy is stable, so entries with equal
                // indexes keep that order, e.g. indexes 3, -2, 1, -2 come out as -2, -2, 1, 3.
                lstSort.Add(jobj);
            }

            //将快照排序
            lstSort = lstSort.OrderBy<BritezaObject, int>(o => int.Parse(o.GetPropVal("*index"))).ToList();
            // A new list is returned and the input list keeps its order, though its objects now
            // carry the new "*index" values.
            return lstSort;
        }

        /// <summary>
        /// 函数功能描述：刷新功能
        /// </summary>
        private void _Refresh()
        {
            try
            {
                // The selection is cleared first. _InitBomVersions then sets it to the current
                // version.
                m_jobjSelectSnapshot = null;

                // Errors from the server fetch are shown here, so callers such as btnRefresh_Click
                // see no exception.
                _InitBomVersions();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 事件响应：当前版本改变
        /// </summary>
        private void cbCurBomVersion_TextChanged(object sender, EventArgs e)
        {
            if (!m_jobjCurrentSnapshot.Equals(null))
                this.propertyGrid2.FillData(m_jobjCurrentSnapshot);
        }

        /// <summary>
        /// 事件响应：窗体初始化
        /// </summary>
        private void FormProductBomVersion_Load(object sender, EventArgs e)
        {
            // The layouts are set before the read-only check, so both grids have a layout in
            // either mode.
            _InitControl();
            // In read-only mode the version list is never loaded. Only the empty grids from
            // _InitControl are shown.
            if (m_bReadOnly)
            {
                // Read-only mode hides these five buttons; Save stays controlled by the selection
                // handler.
                btnRefresh.Visible = false;
                btnUpgradeBOM.Visible = false;
                btnBOMDelete.Visible = false;
                btnSetAsCurVer.Visible = false;
                btnVerCompare.Visible = false;
            }
            else
                _InitBomVersions();

        }

        private void FormProductBomVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A missing snapshot on either side is read as id 0, the same id as the placeholder.
            long nOldID = m_OriSnapshot == null ? 0 : m_OriSnapshot.id;
            long nNewID = m_jobjCurrentSnapshot == null ? 0 : m_jobjCurrentSnapshot.id;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // First throws if the grid returns no rows, and only the Description of the first row
            // is used.
            var v = this.propertyGrid1.GetListResultOfPropGrid();
            // The comparison ignores case. An edit that only changes letter case is treated as
            // unchanged and is not saved.
            if (!m_jobjSelectSnapshot.GetPropVal("Description").Equals(v.First().GetPropVal("Description"), StringComparison.CurrentCultureIgnoreCase))
            {
                // The new text is written into the selected object itself, so the combo item
                // holding it shows the change at once.
                m_jobjSelectSnapshot.SetPropVal("Description", v.First().GetPropVal("Description"));
                // Only the description is changed on the selected snapshot before Update. Other
                // fields go back as they were loaded.
                new WebPersistenceMgr(null).Update<BritezaObject>(m_jobjSelectSnapshot);
                BritezaFormMessage.Show("保存成功！", default(emMessageType));
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag separates a Dispose call from finalization, and the container is
            // released only on the former.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the combo's ValueChanged, the button Click handlers, Load
        /// and FormClosing; delete and set-as-current start disabled until a version is selected or
        /// loaded.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.label1 = new System.Windows.Forms.Label();
            this.cbBomVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnVerCompare = new System.Windows.Forms.Button();
            this.btnBOMDelete = new System.Windows.Forms.Button();
            this.btnSetAsCurVer = new System.Windows.Forms.Button();
            this.btnUpgradeBOM = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.bomVersionGrid1 = new Infragistics.Win.Misc.UltraPanel();
            this.propertyGrid1 = new Briteza.Base.SecDevControl.BritezaPropertyGrid();
            this.bomVersionGrid2 = new Infragistics.Win.Misc.UltraPanel();
            this.propertyGrid2 = new Briteza.Base.SecDevControl.BritezaPropertyGrid();
            this.textBoxCurBomVersion = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).BeginInit();
            this.bomVersionGrid1.ClientArea.SuspendLayout();
            this.bomVersionGrid1.SuspendLayout();
            this.bomVersionGrid2.ClientArea.SuspendLayout();
            this.bomVersionGrid2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "选择版本：";
            // 
            // cbBomVersion
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.cbBomVersion.Appearance = appearance1;
            this.cbBomVersion.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2003;
            this.cbBomVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbBomVersion.Location = new System.Drawing.Point(88, 24);
            this.cbBomVersion.Name = "cbBomVersion";
            this.cbBomVersion.Nullable = false;
            this.cbBomVersion.NullText = "【空版本】";
            this.cbBomVersion.Size = new System.Drawing.Size(224, 21);
            this.cbBomVersion.TabIndex = 2;
            this.cbBomVersion.ValueChanged += new System.EventHandler(this.cbBomVersion_ValueChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRefresh.Location = new System.Drawing.Point(652, 65);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(87, 28);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnVerCompare
            // 
            this.btnVerCompare.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnVerCompare.Location = new System.Drawing.Point(652, 225);
            this.btnVerCompare.Name = "btnVerCompare";
            this.btnVerCompare.Size = new System.Drawing.Size(87, 28);
            this.btnVerCompare.TabIndex = 4;
            this.btnVerCompare.Text = "BOM对比(&C)";
            this.btnVerCompare.UseVisualStyleBackColor = true;
            this.btnVerCompare.Click += new System.EventHandler(this.btnVerCompare_Click);
            // 
            // btnBOMDelete
            // 
            this.btnBOMDelete.Enabled = false;
            this.btnBOMDelete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBOMDelete.Location = new System.Drawing.Point(652, 144);
            this.btnBOMDelete.Name = "btnBOMDelete";
            this.btnBOMDelete.Size = new System.Drawing.Size(87, 28);
            this.btnBOMDelete.TabIndex = 5;
            this.btnBOMDelete.Text = "删除(&D)";
            this.btnBOMDelete.UseVisualStyleBackColor = true;
            this.btnBOMDelete.Click += new System.EventHandler(this.btnBOMDelete_Click);
            // 
            // btnSetAsCurVer
            // 
            this.btnSetAsCurVer.Enabled = false;
            this.btnSetAsCurVer.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSetAsCurVer.Location = new System.Drawing.Point(652, 185);
            this.btnSetAsCurVer.Name = "btnSetAsCurVer";
            this.btnSetAsCurVer.Size = new System.Drawing.Size(87, 28);
            this.btnSetAsCurVer.TabIndex = 6;
            this.btnSetAsCurVer.Text = "置为当前(&A)";
            this.btnSetAsCurVer.UseVisualStyleBackColor = true;
            this.btnSetAsCurVer.Click += new System.EventHandler(this.btnSetAsCurRev_Click);
            // 
            // btnUpgradeBOM
            // 
            this.btnUpgradeBOM.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpgradeBOM.Location = new System.Drawing.Point(652, 105);
            this.btnUpgradeBOM.Name = "btnUpgradeBOM";
            this.btnUpgradeBOM.Size = new System.Drawing.Size(87, 28);
            this.btnUpgradeBOM.TabIndex = 7;
            this.btnUpgradeBOM.Text = "新增基线(&U)";
            this.btnUpgradeBOM.UseVisualStyleBackColor = true;
            this.btnUpgradeBOM.Click += new System.EventHandler(this.btnUpgradeBOM_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(344, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 8;
            this.label2.Text = "当前版本：";
            // 
            // bomVersionGrid1
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            this.bomVersionGrid1.Appearance = appearance2;
            // 
            // bomVersionGrid1.ClientArea
            // 
            this.bomVersionGrid1.ClientArea.Controls.Add(this.propertyGrid1);
            this.bomVersionGrid1.Location = new System.Drawing.Point(25, 65);
            this.bomVersionGrid1.Name = "bomVersionGrid1";
            this.bomVersionGrid1.Size = new System.Drawing.Size(287, 284);
            this.bomVersionGrid1.TabIndex = 10;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.propertyGrid1.BackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid1.CommandsBackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid1.CommandsDisabledLinkColor = System.Drawing.Color.White;
            this.propertyGrid1.CommandsForeColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.CommandsLinkColor = System.Drawing.Color.Black;
            this.propertyGrid1.CommandsVisibleIfAvailable = false;
            this.propertyGrid1.HelpBackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid1.HelpForeColor = System.Drawing.SystemColors.Control;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid1.Location = new System.Drawing.Point(19, 9);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.propertyGrid1.Size = new System.Drawing.Size(239, 265);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.ViewBackColor = System.Drawing.Color.White;
            this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.MenuText;
            // 
            // bomVersionGrid2
            // 
            appearance3.BackColor = System.Drawing.Color.White;
            this.bomVersionGrid2.Appearance = appearance3;
            // 
            // bomVersionGrid2.ClientArea
            // 
            this.bomVersionGrid2.ClientArea.Controls.Add(this.propertyGrid2);
            this.bomVersionGrid2.Location = new System.Drawing.Point(346, 65);
            this.bomVersionGrid2.Name = "bomVersionGrid2";
            this.bomVersionGrid2.Size = new System.Drawing.Size(290, 284);
            this.bomVersionGrid2.TabIndex = 11;
            // 
            // propertyGrid2
            // 
            this.propertyGrid2.BackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid2.CommandsBackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid2.CommandsDisabledLinkColor = System.Drawing.Color.White;
            this.propertyGrid2.CommandsForeColor = System.Drawing.SystemColors.Control;
            this.propertyGrid2.CommandsLinkColor = System.Drawing.Color.White;
            this.propertyGrid2.CommandsVisibleIfAvailable = false;
            this.propertyGrid2.HelpBackColor = System.Drawing.SystemColors.ControlText;
            this.propertyGrid2.HelpForeColor = System.Drawing.SystemColors.ButtonFace;
            this.propertyGrid2.HelpVisible = false;
            this.propertyGrid2.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid2.Location = new System.Drawing.Point(22, 9);
            this.propertyGrid2.Name = "propertyGrid2";
            this.propertyGrid2.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.propertyGrid2.Size = new System.Drawing.Size(247, 265);
            this.propertyGrid2.TabIndex = 1;
            this.propertyGrid2.ToolbarVisible = false;
            this.propertyGrid2.ViewBackColor = System.Drawing.Color.White;
            this.propertyGrid2.ViewForeColor = System.Drawing.SystemColors.MenuText;
            // 
            // textBoxCurBomVersion
            // 
            this.textBoxCurBomVersion.Location = new System.Drawing.Point(406, 24);
            this.textBoxCurBomVersion.Name = "textBoxCurBomVersion";
            this.textBoxCurBomVersion.ReadOnly = true;
            this.textBoxCurBomVersion.Size = new System.Drawing.Size(230, 21);
            this.textBoxCurBomVersion.TabIndex = 12;
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSave.Location = new System.Drawing.Point(652, 266);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(87, 28);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FormProductBomVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(753, 376);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.textBoxCurBomVersion);
            this.Controls.Add(this.bomVersionGrid2);
            this.Controls.Add(this.bomVersionGrid1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnUpgradeBOM);
            this.Controls.Add(this.btnSetAsCurVer);
            this.Controls.Add(this.btnBOMDelete);
            this.Controls.Add(this.btnVerCompare);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.cbBomVersion);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormProductBomVersion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BOM版本基线管理";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProductBomVersion_FormClosing);
            this.Load += new System.EventHandler(this.FormProductBomVersion_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cbBomVersion)).EndInit();
            this.bomVersionGrid1.ClientArea.ResumeLayout(false);
            this.bomVersionGrid1.ResumeLayout(false);
            this.bomVersionGrid2.ClientArea.ResumeLayout(false);
            this.bomVersionGrid2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
