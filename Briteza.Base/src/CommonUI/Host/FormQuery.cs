/*
 * Lets the user pick a type and either search for objects whose name contains the typed text or
 * resolve a pasted hyperlink. A double-clicked result is handed to Briteza_EventDoubleClick.
 * _Query validates the input and calls the name query or the hyperlink parser. When a start node
 * was given, it keeps only results whose reverse structure graph contains that node, which costs
 * one server call per result. _FillResult lists at most MaxResultNum rows and reports the full
 * count. _HandOver raises the event and closes the form unless the mode is emName. Errors from
 * these steps are shown through BritezaFormMessage rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.CommonUI
{
    /// <summary>查询界面双击结果时的处理方式</summary>
    public enum emQueryDoubleClickExe
    {
        /// <summary>交出对象，查询界面留着（可接着定位别的结果）</summary>
        emName,
        /// <summary>交出对象后关闭查询界面</summary>
        emLocation,
        /// <summary>交给对象树主界面定位，交出后关闭查询界面</summary>
        LocationToObjectTreeMain,
    }

    /// <summary>
    /// 对象查询：选类型，按名称（包含）查询，双击结果把该对象交给 Briteza_EventDoubleClick（通常用来定位）。
    /// 类型 "超链接" 时输入框里粘贴超链接（jrjpdm://应用/类:id/...），定位路径（对象在前，其上级依次在后）的第一个对象为目标。
    /// 给了起始节点（id 不为 0）时只列出在该节点之下的对象。
    /// </summary>
    public class FormQuery : BritezaForm
    {
        /// <summary>
        /// This type entry switches the input from a name fragment to a hyperlink and skips the
        /// metadata display-name lookup.
        /// </summary>
        public const string HyperLinkType = "超链接";
        /// <summary>判断对象是否在起始节点之下时反查的结构关系</summary>
        private static readonly string[] s_lstStructRelation = new[]
        {
            "PdmFolderHierarchy", "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument",
            "PdmDocumentRevHierarchy", "PdmFolderPart", "PdmProductFolderLink", "PdmProductPartLink", "PdmPartPartLink",
            "PdmPartDocument", "PdmPartDrawing", "PdmPartCappDocument", "PdmPart3DDocument",
            "PlmProductClassProduct", "PlmProductClassHierarchy",
        };
        /// <summary>
        /// Results beyond this count are queried but not listed; the info label still reports the
        /// total.
        /// </summary>
        private const int MaxResultNum = 500;

        public delegate void DelegateDoubleClick(IList<BritezaGraphNode> _lstSelectJnode);
        /// <summary>双击结果：交出选中的对象</summary>
        public event DelegateDoubleClick Briteza_EventDoubleClick;

        /// <summary>
        /// Decides in _HandOver whether the form stays open after a hand-over.
        /// </summary>
        private emQueryDoubleClickExe m_emExe;
        /// <summary>
        /// Null when no usable start node was given; results are then not filtered by ancestry.
        /// </summary>
        private BritezaGraphNode m_nodeStart;
        private ComboBox m_cbType;
        private TextBox m_tbKey;
        private Button m_btnQuery;
        private ListView m_lvResult;
        private Label m_lblInfo;

        public FormQuery(emQueryDoubleClickExe _emExe, string[] _lstType)
            : this(_emExe, null, _lstType)
        {
        }

        public FormQuery(emQueryDoubleClickExe _emExe, BritezaGraphNode _nodeStart, string[] _lstType)
        {
            m_emExe = _emExe;
            // A node with a null entity or id 0 counts as no start node, so the title stays plain
            // and no ancestry check runs.
            m_nodeStart = _nodeStart != null && _nodeStart.entity != null && _nodeStart.entity.id != 0 ? _nodeStart : null;
            Text = m_nodeStart == null ? "查询" : "查询 - " + new BritezaObjectRef(m_nodeStart.entity).GetLabel();
            Width = 640;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            m_cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 130 };
            // A null type list leaves the combo empty, and every query then stops with the
            // choose-a-type warning.
            foreach (string strType in _lstType ?? new string[0])
            {
                m_cbType.Items.Add(new TypeItem(strType));
            }
            if (m_cbType.Items.Count > 0)
            {
                m_cbType.SelectedIndex = 0;
            }
            m_tbKey = new TextBox { Width = 330 };
            // Enter runs the query; SuppressKeyPress keeps the key from being processed further by
            // the TextBox.
            m_tbKey.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; _Query(); } };
            m_btnQuery = new Button { Text = "查询", Width = 80 };
            m_btnQuery.Click += (s, e) => _Query();
            panelTop.Controls.AddRange(new Control[] { m_cbType, m_tbKey, m_btnQuery });

            m_lvResult = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            m_lvResult.Columns.Add("名称", 320);
            m_lvResult.Columns.Add("类型", 120);
            m_lvResult.Columns.Add("ID", 120);
            m_lvResult.DoubleClick += (s, e) => _HandOver();
            m_lblInfo = new Label { Dock = DockStyle.Bottom, Height = 22, Text = "输入名称中包含的文字后查询，双击结果定位" };

            // The fill control is added first, so the later-added top panel and bottom label are
            // docked first and the list takes the remaining space.
            Controls.Add(m_lvResult);
            Controls.Add(m_lblInfo);
            Controls.Add(panelTop);
        }

        private class TypeItem
        {
            public string m_strType;
            public string m_strDisplay;
            public TypeItem(string _strType)
            {
                m_strType = _strType;
                m_strDisplay = _strType;
                // The hyperlink entry is not a class, so it keeps its own text; other types show
                // the metadata display name when it can be read.
                if (_strType != HyperLinkType)
                {
                    try
                    {
                        MetaDictionary.GetInstance().GetClassDisplayName(_strType, ref m_strDisplay);
                    }
                    catch (Exception)
                    {
                        // 取不到元模型时显示类名
                    }
                }
            }
            /// <summary>
            /// The combo box displays items through ToString.
            /// </summary>
            public override string ToString() { return m_strDisplay; }
        }

        private void _Query()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                TypeItem type = m_cbType.SelectedItem as TypeItem;
                string strKey = m_tbKey.Text.Trim();
                // Input problems are thrown as warnings and land in the catch below, so they share
                // the error display and the cursor is still restored.
                if (type == null)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请选择要查询的类型！");
                }
                if (strKey.Length == 0)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, type.m_strType == HyperLinkType ? "请粘贴超链接！" : "请输入要查询的名称！");
                }
                IList<BritezaObject> lstObj = type.m_strType == HyperLinkType ? _QueryHyperLink(strKey) : _QueryByName(type.m_strType, strKey);
                // Filtering happens before the results are listed, so the count shown is the count
                // after filtering.
                if (m_nodeStart != null)
                {
                    lstObj = lstObj.Where(_IsUnderStartNode).ToList();
                }
                _FillResult(lstObj);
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

        private IList<BritezaObject> _QueryByName(string _strType, string _strKey)
        {
            // A single condition, name contains the key; results come back sorted by name
            // ascending.
            IList<BritezaFilterItem> lstFilter = new List<BritezaFilterItem>
            {
                BritezaFilterItem.CreateFilterItem(1, _strType, "name", emCONDITIONOP.CONTAINS, _strKey)
            };
            IList<BritezaOrderItem> lstOrder = new List<BritezaOrderItem> { new BritezaOrderItem { className = _strType, propName = "name", ascend = 1 } };
            return new WebQueryMgr(null).QueryObject<BritezaObject>(_strType, lstFilter, lstOrder);
        }

        /// <summary>超链接（jrjpdm://应用/类:id/...）中定位路径的第一个对象（链接从对象列到根）</summary>
        private IList<BritezaObject> _QueryHyperLink(string _strLink)
        {
            emProtocolApp app;
            // The path runs from the target object up to the root, so the first node is the object
            // itself. An empty path makes First throw, which _Query shows as an error.
            IList<BritezaGraphNode> lstPath = BritezaIEProtocolHelper.ParseProtocolInfo_HyperLink(_strLink, out app);
            // Only the entity reference from the link is loaded from the server, giving a list
            // with exactly one object.
            return new List<BritezaObject> { new WebPersistenceMgr(null).Load<BritezaObject>(lstPath.First().entity) };
        }

        /// <summary>沿结构关系向上反查，看起始节点是否在对象的上级中</summary>
        private bool _IsUnderStartNode(BritezaObject _obj)
        {
            MetaRelation meta;
            // Relations unknown to the metadata dictionary are left out of the reverse query.
            IList<string> lstRelation = s_lstStructRelation.Where(r => MetaDictionary.GetInstance().GetMetaRelation(r, out meta)).ToList();
            BritezaGraph graph = new WebQueryMgr(null).ReverseQueryObjectGraph(null, _obj, lstRelation, null, false);
            string strStartKey = m_nodeStart.GetKeyString();
            // True when any node of the upward graph has the start node's key, compared
            // case-insensitively; a null graph counts as not under it.
            return graph != null && graph.GetAllNodes().Any(n => string.Equals(n.GetKeyString(), strStartKey, StringComparison.OrdinalIgnoreCase));
        }

        private void _FillResult(IList<BritezaObject> _lstObj)
        {
            m_lvResult.BeginUpdate();
            try
            {
                m_lvResult.Items.Clear();
                // Take caps the rows while _lstObj.Count still gives the full number, e.g. 730
                // results list 500 rows and the label asks to narrow the search.
                foreach (BritezaObject obj in _lstObj.Take(MaxResultNum))
                {
                    string strType = obj.type;
                    try
                    {
                        MetaDictionary.GetInstance().GetClassDisplayName(obj.type, ref strType);
                    }
                    catch (Exception)
                    {
                        // 取不到元模型时显示类名
                    }
                    // The object itself goes in Tag so _HandOver can pass it on without another
                    // query.
                    ListViewItem item = new ListViewItem(new[] { new BritezaObjectRef(obj).GetLabel(), strType, obj.id.ToString() }) { Tag = obj };
                    m_lvResult.Items.Add(item);
                }
            }
            finally
            {
                m_lvResult.EndUpdate();
            }
            m_lblInfo.Text = _lstObj.Count > MaxResultNum
                ? string.Format("共 {0} 个结果，只列出前 {1} 个，请缩小查询范围", _lstObj.Count, MaxResultNum)
                : string.Format("共 {0} 个结果，双击结果定位", _lstObj.Count);
        }

        private void _HandOver()
        {
            try
            {
                // A double-click with no selected row does nothing.
                if (m_lvResult.SelectedItems.Count == 0)
                {
                    return;
                }
                BritezaObject obj = m_lvResult.SelectedItems[0].Tag as BritezaObject;
                // The event receives a new graph node holding only the entity, with no relation or
                // parent.
                Briteza_EventDoubleClick?.Invoke(new List<BritezaGraphNode> { new BritezaGraphNode { entity = obj } });
                // emLocation and LocationToObjectTreeMain both close here; only emName keeps the
                // form open for another hand-over.
                if (m_emExe != emQueryDoubleClickExe.emName)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
