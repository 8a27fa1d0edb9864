/*
 * Edits which UI config rows (SysObjectUICfg) are enabled, and in what order, at each UI position
 * of one structure tree. On Load, the tree of areas and positions is built from the two
 * dictionaries passed in. Every config row is then queried in id order and kept only if its
 * InnerName is one of this page's position keys. Enable, disable and move change only these
 * in-memory rows. After each change, _BuildOperation compares them with the rows as read and
 * rebuilds m_allOperation, and _FillList redraws both lists for the selected position. Nothing in
 * this class writes to the server.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 一棵结构树（产品/文件夹/文档结构树）的界面配置页，放在 FormObjectTreeUIMgrCfg 的页签中。
    /// 左边是该结构树的区域及区域中的界面位置(ListNode)，右边是所选位置的界面配置(SysObjectUICfg)：
    /// 已启用的（按 id 顺序，即显示顺序）和未启用的。启用、禁用、上移、下移只改本地数据，
    /// 改动汇总在 m_allOperation 中，由主窗口"保存"时 BatchDo 提交。
    /// </summary>
    public class FormObjectTreeArea : BritezaForm
    {
        #region 属性与构造函数
        /// <summary>
        /// 待提交的改动：每个内容有变化的配置行一个根节点（策略 130，按 id 写入该行现在应有的内容），
        /// 所以重复提交结果相同
        /// </summary>
        public BritezaGraph m_allOperation = new BritezaGraph();

        /// <summary>配置行的内容属性（上移/下移时随 id 互换，提交时整组写入）</summary>
        private static readonly string[] CONTENT_PROPS = { "name", "Description", "InnerName", "AssemblyName", "AssemblyClass", "param", "IsEnable", "SortCode" };

        /// <summary>
        /// Class name used both for the query in _LoadData and for every entity placed in
        /// m_allOperation.
        /// </summary>
        private const string CLASS_UICFG = "SysObjectUICfg";

        /// <summary>结构树名</summary>
        private string m_strStructure;

        /// <summary>"结构树 区域" 对应的列表项</summary>
        private Dictionary<string, List<ListNode>> m_dic;

        /// <summary>结构树与区域的对应关系</summary>
        private Dictionary<string, List<string>> m_structure2Areas;

        /// <summary>读入时各 id 的配置行</summary>
        private Dictionary<long, BritezaObject> m_dicOriginal = new Dictionary<long, BritezaObject>();

        /// <summary>本页各位置的配置行（含未提交的改动）</summary>
        private List<BritezaObject> m_lstCfg = new List<BritezaObject>();

        /// <summary>当前选中的界面位置</summary>
        private ListNode m_curNode;

        /// <summary>
        /// Only stores the lookups. _strStructure must be a key of _structure2Areas, because
        /// _LoadData indexes it directly. Each area's positions are looked up in _dic under the key
        /// made of structure name, a space and area name.
        /// </summary>
        public FormObjectTreeArea(string _strStructure, Dictionary<string, List<ListNode>> _dic, Dictionary<string, List<string>> _structure2Areas)
        {
            m_strStructure = _strStructure;
            m_dic = _dic;
            m_structure2Areas = _structure2Areas;
            InitializeComponent();
        }
        #endregion

        #region Form事件
        private void FormObjectTreeArea_Load(object sender, EventArgs e)
        {
            try
            {
                // The finally restores the cursor even when building the tree or querying the rows
                // throws; the error is shown over this form.
                this.Cursor = Cursors.WaitCursor;
                _LoadTree();
                _LoadData();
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
        /// 区域为一级节点，区域中的界面位置为其子节点
        /// </summary>
        private void _LoadTree()
        {
            // Area node keys are the same "structure area" strings used for m_dic. An area with no
            // entry in m_dic still gets a node, just without children. Only position nodes carry a
            // ListNode in Tag, which ultraTree_AfterSelect relies on.
            ultraTree.Nodes.Clear();
            List<string> lstArea;
            if (!m_structure2Areas.TryGetValue(m_strStructure, out lstArea))
            {
                return;
            }
            foreach (string area in lstArea)
            {
                UltraTreeNode nodeArea = ultraTree.Nodes.Add(m_strStructure + " " + area, area);
                List<ListNode> lstNode;
                if (!m_dic.TryGetValue(m_strStructure + " " + area, out lstNode))
                {
                    continue;
                }
                foreach (ListNode item in lstNode)
                {
                    UltraTreeNode node = nodeArea.Nodes.Add(item.Key, item.Label);
                    node.Tag = item;
                }
            }
            ultraTree.ExpandAll();
        }

        /// <summary>
        /// 读入本页各位置的配置行（按 id 顺序）
        /// </summary>
        private void _LoadData()
        {
            // Case-insensitive, so a row whose InnerName differs from a position key only in
            // letter case still belongs to this page; _GetCfg matches the same way.
            HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string area in m_structure2Areas[m_strStructure])
            {
                List<ListNode> lstNode;
                if (m_dic.TryGetValue(m_strStructure + " " + area, out lstNode))
                {
                    lstNode.ForEach(o => keys.Add(o.Key));
                }
            }
            // All SysObjectUICfg rows are fetched sorted by ascending id and then filtered locally
            // to this page's positions.
            IList<BritezaObject> lst = new WebQueryMgr(null).QueryObject<BritezaObject>(CLASS_UICFG, null,
                new List<BritezaOrderItem> { new BritezaOrderItem { propName = "id", ascend = 1 } });
            m_lstCfg = lst.Where(o => keys.Contains(o.GetPropVal("InnerName"))).ToList();
            // Baseline keyed by the id each row had when read; _BuildOperation compares the
            // current rows against it. Calling it here resets m_allOperation and lblChanged for
            // the freshly read data.
            m_dicOriginal = m_lstCfg.ToDictionary(o => o.id, o => new BritezaObject(o));
            _BuildOperation();
        }

        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // Area nodes have no ListNode in Tag, so selecting one gives null, as does having no
            // selection; _FillList(null) then redraws both lists with nothing selected.
            m_curNode = ultraTree.SelectedNodes.Count == 1 ? ultraTree.SelectedNodes[0].Tag as ListNode : null;
            // 选中区域节点时不显示列表
            panelRight.Visible = m_curNode != null;
            _FillList(null);
        }
        #endregion

        #region 数据成员
        /// <summary>
        /// 当前位置已启用(_bEnable)或未启用的配置行，按 id 顺序
        /// </summary>
        private List<BritezaObject> _GetCfg(bool _bEnable)
        {
            // With no position selected, both lists come out empty.
            if (m_curNode == null)
            {
                return new List<BritezaObject>();
            }
            // Ordering by id gives the display order, so after _Move swaps two ids the rows appear
            // in their new places.
            return m_lstCfg.Where(o => string.Equals(o.GetPropVal("InnerName"), m_curNode.Key, StringComparison.OrdinalIgnoreCase)
                                       && o.GetBoolPropVal("IsEnable") == _bEnable).OrderBy(o => o.id).ToList();
        }

        /// <summary>
        /// 重填两个列表，_objSelect 为填完后选中的行
        /// </summary>
        private void _FillList(BritezaObject _objSelect)
        {
            // The title shows the position's label, key and class, and is blank when no position
            // is selected.
            lblTitle.Text = m_curNode == null ? "" : string.Format("{0}（{1}，{2}）", m_curNode.Label, m_curNode.Key, m_curNode.ClassName);
            listEnable.Items.Clear();
            listDisable.Items.Clear();
            _GetCfg(true).ForEach(o => listEnable.Items.Add(o));
            _GetCfg(false).ForEach(o => listDisable.Items.Add(o));
            // Reselects by object reference. The same objects sit in m_lstCfg and in the lists, so
            // after enabling or disabling, the selection follows the row into whichever list it
            // now belongs to.
            if (_objSelect != null)
            {
                if (listEnable.Items.Contains(_objSelect))
                {
                    listEnable.SelectedItem = _objSelect;
                }
                else if (listDisable.Items.Contains(_objSelect))
                {
                    listDisable.SelectedItem = _objSelect;
                }
            }
        }

        /// <summary>
        /// 按现在的数据与读入时的数据比较，重建 m_allOperation
        /// </summary>
        private void _BuildOperation()
        {
            // Rebuilt from scratch each time rather than appended to, so undoing a change removes
            // its entry. A row is skipped only when the original row with the same id has equal
            // values for every CONTENT_PROPS entry. Example: enabled rows with ids 5 and 7; moving
            // 7 up swaps their ids, so id 5 now holds the old 7 content and vice versa. Both ids
            // get an entry and lblChanged shows 2. Moving it back down restores both, and the
            // count returns to 0.
            m_allOperation.roots.Clear();
            foreach (BritezaObject obj in m_lstCfg.OrderBy(o => o.id))
            {
                BritezaObject org;
                if (m_dicOriginal.TryGetValue(obj.id, out org) && CONTENT_PROPS.All(p => org.GetPropVal(p) == obj.GetPropVal(p)))
                {
                    continue;
                }
                // The entity carries only the id plus each content property defined on the row, so
                // the whole content is written for that id, not just the property that changed.
                BritezaObject objSave = new BritezaObject(obj.id, CLASS_UICFG);
                foreach (string prop in CONTENT_PROPS)
                {
                    if (obj.IsPropDefine(prop))
                    {
                        objSave.SetPropVal(prop, obj.GetPropVal(prop));
                    }
                }
                m_allOperation.roots.Add(new BritezaGraphNode { entity = objSave, strategy = emBatchDoStrategy.eRefreshUpdateDirect });
            }
            // Blank when nothing differs from what was read; otherwise shows the count of rows
            // that will be written.
            lblChanged.Text = m_allOperation.roots.Count == 0 ? "" : string.Format("有 {0} 项修改未保存", m_allOperation.roots.Count);
        }

        /// <summary>
        /// 启用/禁用所选配置行
        /// </summary>
        private void _SetEnable(ListBox _list, bool _bEnable)
        {
            // _list is where the row is taken from: listDisable when enabling and listEnable when
            // disabling, matching the prompt text.
            BritezaObject obj = _list.SelectedItem as BritezaObject;
            if (obj == null)
            {
                BritezaFormMessage.Show(this, _bEnable ? "请先在未启用列表中选择一个配置模块！" : "请先在已启用列表中选择一个配置模块！", emMessageType.Info);
                return;
            }
            // IsEnable is stored as the string "1" or "0". After the redraw, the row appears in
            // the other list at its id position.
            obj.SetPropVal("IsEnable", _bEnable ? "1" : "0");
            _BuildOperation();
            _FillList(obj);
        }

        /// <summary>
        /// 已启用的所选行与相邻行互换位置（互换 id，显示顺序按 id）
        /// </summary>
        private void _Move(int _nStep)
        {
            BritezaObject obj = listEnable.SelectedItem as BritezaObject;
            if (obj == null)
            {
                BritezaFormMessage.Show(this, "请先在已启用列表中选择一个配置模块！", emMessageType.Info);
                return;
            }
            // Neighbours are taken only among enabled rows of the current position, so disabled
            // rows and other positions never take part in a swap.
            List<BritezaObject> lst = _GetCfg(true);
            int index = lst.IndexOf(obj);
            // Moving the first row up, or the last row down, does nothing and shows no message.
            if (index < 0 || index + _nStep < 0 || index + _nStep >= lst.Count)
            {
                return;
            }
            BritezaObject other = lst[index + _nStep];
            // Only the ids are exchanged and each object keeps its content. Because the id is both
            // the display order and the key each row is saved under, the two ids end up written
            // with each other's former content.
            long id = other.id;
            other.id = obj.id;
            obj.id = id;
            _BuildOperation();
            _FillList(obj);
        }

        private void btnEnable_Click(object sender, EventArgs e)
        {
            _SetEnable(listDisable, true);
        }

        private void btnDisable_Click(object sender, EventArgs e)
        {
            _SetEnable(listEnable, false);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            _Move(-1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            _Move(1);
        }

        /// <summary>
        /// 两个列表只有一个有选中行，按钮据此判断操作对象
        /// </summary>
        private void listEnable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the other list's selection fires its handler too, but with a null item that
            // handler does nothing, so the two never loop.
            if (listEnable.SelectedItem != null)
            {
                listDisable.SelectedItem = null;
            }
        }

        private void listDisable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listDisable.SelectedItem != null)
            {
                listEnable.SelectedItem = null;
            }
        }
        #endregion

        #region 窗体设计器生成的代码
        private UltraTree ultraTree;
        private Panel panelRight;
        private Label lblTitle;
        private Label lblChanged;
        private Label lblEnable;
        private Label lblDisable;
        private ListBox listEnable;
        private ListBox listDisable;
        private Button btnEnable;
        private Button btnDisable;
        private Button btnUp;
        private Button btnDown;

        /// <summary>
        /// panelRight starts hidden and becomes visible only when a position node is selected in
        /// ultraTree_AfterSelect.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraTree = new UltraTree();
            this.panelRight = new Panel();
            this.lblTitle = new Label();
            this.lblChanged = new Label();
            this.lblEnable = new Label();
            this.lblDisable = new Label();
            this.listEnable = new ListBox();
            this.listDisable = new ListBox();
            this.btnEnable = new Button();
            this.btnDisable = new Button();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTree
            // 
            this.ultraTree.Dock = DockStyle.Left;
            this.ultraTree.HideSelection = false;
            this.ultraTree.Name = "ultraTree";
            this.ultraTree.Override.SelectionType = SelectType.Single;
            this.ultraTree.Size = new Size(220, 420);
            this.ultraTree.TabIndex = 0;
            this.ultraTree.AfterSelect += new AfterNodeSelectEventHandler(this.ultraTree_AfterSelect);
            // 
            // lblTitle / lblChanged
            // 
            this.lblTitle.Location = new Point(10, 8);
            this.lblTitle.Size = new Size(560, 20);
            this.lblChanged.Dock = DockStyle.Bottom;
            this.lblChanged.ForeColor = Color.Firebrick;
            this.lblChanged.Size = new Size(600, 20);
            // 
            // listEnable / listDisable
            // 
            this.lblEnable.Location = new Point(10, 34);
            this.lblEnable.Size = new Size(200, 18);
            this.lblEnable.Text = "已启用（按显示顺序）";
            this.listEnable.Location = new Point(10, 54);
            this.listEnable.Size = new Size(230, 320);
            this.listEnable.Name = "listEnable";
            this.listEnable.SelectedIndexChanged += new EventHandler(this.listEnable_SelectedIndexChanged);
            this.lblDisable.Location = new Point(340, 34);
            this.lblDisable.Size = new Size(200, 18);
            this.lblDisable.Text = "未启用";
            this.listDisable.Location = new Point(340, 54);
            this.listDisable.Size = new Size(230, 320);
            this.listDisable.Name = "listDisable";
            this.listDisable.SelectedIndexChanged += new EventHandler(this.listDisable_SelectedIndexChanged);
            // 
            // 按钮
            // 
            this.btnEnable.Location = new Point(250, 90);
            this.btnEnable.Size = new Size(80, 30);
            this.btnEnable.Text = "<< 启用";
            this.btnEnable.Click += new EventHandler(this.btnEnable_Click);
            this.btnDisable.Location = new Point(250, 130);
            this.btnDisable.Size = new Size(80, 30);
            this.btnDisable.Text = "禁用 >>";
            this.btnDisable.Click += new EventHandler(this.btnDisable_Click);
            this.btnUp.Location = new Point(250, 220);
            this.btnUp.Size = new Size(80, 30);
            this.btnUp.Text = "上移";
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            this.btnDown.Location = new Point(250, 260);
            this.btnDown.Size = new Size(80, 30);
            this.btnDown.Text = "下移";
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.lblTitle);
            this.panelRight.Controls.Add(this.lblEnable);
            this.panelRight.Controls.Add(this.listEnable);
            this.panelRight.Controls.Add(this.lblDisable);
            this.panelRight.Controls.Add(this.listDisable);
            this.panelRight.Controls.Add(this.btnEnable);
            this.panelRight.Controls.Add(this.btnDisable);
            this.panelRight.Controls.Add(this.btnUp);
            this.panelRight.Controls.Add(this.btnDown);
            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.Name = "panelRight";
            this.panelRight.Visible = false;
            // 
            // FormObjectTreeArea
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(820, 420);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.lblChanged);
            this.Controls.Add(this.ultraTree);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormObjectTreeArea";
            this.Text = "FormObjectTreeArea";
            this.Load += new EventHandler(this.FormObjectTreeArea_Load);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
