/*
 * Shows a document graph as a tree and offers a right-click menu of document actions.
 * FormFileGraph_Load must run before LoadFileGraph, because it initializes the tree from its XML
 * config and captures the bound DataTable and column list that LoadFileGraph fills. LoadFileGraph
 * walks the graph depth-first and adds one row per viewable node, linked to its parent row by
 * keyid. InitializeDataNode then puts an icon on each tree node. MouseDown records the document
 * under the cursor and sets menu visibility from its lifestate. Each menu handler then acts on
 * that recorded document through DocContextHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文档的图结构的内容
    /// </summary>
    public partial class FormFileGraph : BritezaForm
    {
        /// <summary>
        /// This holds the rows bound to the tree. It stays null until FormFileGraph_Load has run,
        /// and LoadFileGraph depends on it being set.
        /// </summary>
        private DataTable m_dataTableDoc;
        /// <summary>
        /// These are the column definitions from the XML config. Each item's display name is a
        /// column of m_dataTableDoc, which _RecursiveTreeNode fills for every node.
        /// </summary>
        private List<XmlConfigColumnItem>
            m_lstTreeXmlConfig;

        /// <summary>
        /// This is the folder passed to the last LoadFileGraph call. Printing falls back to it when
        /// no document is selected.
        /// </summary>
        private BritezaObject m_objFolder = null;

        /// <summary>
        /// When this is true, check-out, check-in, their separator and add-annotation stay hidden
        /// whatever the document's state.
        /// </summary>
        private bool m_bReadOnly = false;

        /// <summary>
        /// This is the document of the node last pressed on, and every menu handler reads it. A
        /// press on empty space resets it to null.
        /// </summary>
        private BritezaObject m_objSelectDoc = null;

        public FormFileGraph(bool _bReadOnly)
        {
            InitializeComponent();
            m_bReadOnly = _bReadOnly;
        }

        private void FormFileGraph_Load(object sender, EventArgs e)
        {
            try
            {
                // This loads the column layout from the named config file. The DataSource and
                // config report read next are only available after this call.
                utFileGraph.Initialize("PDM_FormFileGraph.xml", "", true);
                m_dataTableDoc = utFileGraph.DataSource as DataTable;
                m_lstTreeXmlConfig = utFileGraph.GetConfigReport().GetListConfigReport();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //加载图结构
        public void LoadFileGraph(BritezaGraph _graph, BritezaObject _objFolder)
        {
            m_objFolder = _objFolder;
            // Clearing the old rows makes each call replace the tree instead of appending to it.
            m_dataTableDoc.Rows.Clear();
            try
            {
                utFileGraph.BeginUpdate();
                foreach (BritezaGraphNode jnodeDoc in _graph.roots)
                {
                    // Roots are passed a null parent row, so their parentkeyid is null.
                    _RecursiveTreeNode(jnodeDoc, null);
                }
                utFileGraph.EndUpdate();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                utFileGraph.EndUpdate();
            }
        }

        //递归树节点
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow)
        {
            //检查权限
            if(!RightObjDocumentHelper.Base.CheckView(_jnodeDoc.entity, null))
                         return;

            // This point is reached only for nodes the user may view. A hidden node drops its
            // whole subtree, since its children are only visited further down.
            DataRow row = m_dataTableDoc.NewRow();
            //绑定列
            foreach (XmlConfigColumnItem pdmc in m_lstTreeXmlConfig)
            {
                // Each configured column is filled by its display name with the value
                // GetObjLinkVal reads from the graph node.
                row[pdmc.m_strDisplayName] =
                    pdmc.GetObjLinkVal(_jnodeDoc);
            }
            row["keyid"] = _jnodeDoc.entity.GetKeyString();
            // The parent's keyid becomes this row's parentkeyid, which links the rows into a
            // hierarchy. For example, a child of the row with keyid K gets parentkeyid K.
            row["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];
            m_dataTableDoc.Rows.Add(row);

            //处理下级
            foreach (BritezaGraphNode jnodeChild in _jnodeDoc.children)
            {
                if (RightObjDocumentHelper.Base.CheckView(_jnodeDoc.entity, null))
                {
                    // This stores the back link that GetParentObjLink returns.
                    // FolderLocationHelper uses that link to climb from this node toward the root.
                    jnodeChild.SetParentObjLink(_jnodeDoc);
                    _RecursiveTreeNode(jnodeChild, row);
                }
            }
        }

        private void utFileGraph_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode baseNode = e.Node;
                // The 绑定对象 cell carries the graph node the row was built from. Rows holding
                // anything else get no icon.
                if (baseNode.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode jnodeDoc = baseNode.Cells["绑定对象"].Value as BritezaGraphNode;
                    // The entity's small icon is placed on the first visible column only. That
                    // column is found by scanning ColumnSets[0] in cell order, then the loop
                    // stops.
                    for (int i = 0; i < baseNode.Cells.Count; i++)
                    {
                        if (utFileGraph.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            baseNode.Cells[i].Appearance.Image = new BritezaObjectRef(jnodeDoc.entity).GetImage(emImageSize.Small);
                            break;
                        }
                    }
                }

                if (baseNode.Nodes.Count == 0)
                {
                    baseNode.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// The event is raised with the tree's own sender and SelectEventArgs after each selection.
        /// Nothing happens when no handler is attached.
        /// </summary>
        public event EventHandler AfterFileSelect;
        private void utFileGraph_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                if (AfterFileSelect != null)
                {
                    AfterFileSelect(sender, e);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //文件的右键菜单
        #region 右键菜单辅助方法

        private void utFileGraph_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                this.utFileGraph.ContextMenuStrip = menuStripDoc;
                UltraTreeNode treeNodeDoc = utFileGraph.GetNodeFromPoint(e.Location);
                if (treeNodeDoc != null)
                {
                    BritezaObject jsubDoc = (treeNodeDoc.Cells["绑定对象"].Value as BritezaGraphNode).entity;
                    // A repeat press on the recorded document, with any button, rebuilds the menu
                    // from the lifestate the object reports now.
                    if (m_objSelectDoc != null && m_objSelectDoc.id == jsubDoc.id)
                    {
                        string objState = m_objSelectDoc.GetPropVal("lifestate");
                        _SetToolStripMenuItem(objState);
                    }
                    else
                    {
                        // A new document is recorded on any button. Only a right press also
                        // selects its node and refreshes the menu. After a left press, the menu
                        // still reflects the previous document until the next press.
                        m_objSelectDoc = jsubDoc;
                        if (m_objSelectDoc != null && e.Button == MouseButtons.Right)
                        {
                            utFileGraph.SelectedNodes.Clear();
                            treeNodeDoc.Selected = true;
                            string objState = m_objSelectDoc.GetPropVal("lifestate");
                            _SetToolStripMenuItem(objState);
                        }
                    }

                }
                else
                {
                    // A press on empty space leaves no document. The print item stays visible and
                    // would print m_objFolder.
                    m_objSelectDoc = null;
                    utFileGraph.SelectedNodes.Clear();
                    _SetToolStripMenuVisible(false, false, false);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Lifestate "0" shows 出库 without 入库. Lifestate "1" relabels that item 取消出库 and shows 入库
        /// too. Any other value, null included, hides both while keeping the locate, hyperlink and
        /// annotation items.
        /// </summary>
        private void _SetToolStripMenuItem(string _strLifeState)
        {
            //对象必须要有状态，才能进行 出库/入库
            if (_strLifeState == "0")
            {
                出库ToolStripMenuItem.Text = "出库(&O)";
                _SetToolStripMenuVisible(true, false, true);
            }
            else if (_strLifeState == "1")
            {
                出库ToolStripMenuItem.Text = "取消出库(&D)";
                _SetToolStripMenuVisible(true, true, true);
            }
            else
            {
                _SetToolStripMenuVisible(false, false, true);
            }
        }

        private void _SetToolStripMenuVisible(bool _bCheckout,
            bool _bCheckIn, bool _bHyperLink)
        {
            // Read-only overrides the requested flags for the editing items. The print item is
            // never touched here, so it stays visible.
            出库ToolStripMenuItem.Visible = m_bReadOnly ? false : _bCheckout;
            入库ToolStripMenuItem.Visible = m_bReadOnly ? false : _bCheckIn;
            toolStripSeparator1.Visible = m_bReadOnly ? false : (_bCheckout | _bCheckIn);

            定位ToolStripMenuItem.Visible = _bHyperLink;
            超链接ToolStripMenuItem.Visible = _bHyperLink;
            toolStripSeparator2.Visible = _bHyperLink;

            添加批注ToolStripMenuItem.Visible = m_bReadOnly ? false : _bHyperLink;
            查看批注ToolStripMenuItem.Visible = _bHyperLink;
        }

        //选中文档判断
        private bool _CheckSelectDoc()
        {
            // Every action handler except print calls this guard. Print treats no selection as
            // "print the folder" instead.
            if (m_objSelectDoc == null)
            {
                BritezaFormMessage.Show(this, "没有选择文档！",
                    emMessageType.Error);
                return false;
            }
            return true;
        }

        //出库
        private void 出库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                // The finally block below restores the default cursor even when the call throws.
                this.Cursor = Cursors.WaitCursor;
                DocContextHelper docHelper = new DocContextHelper(this);
                // Check-out versus cancel is decided from the label that _SetToolStripMenuItem
                // wrote. The literal here and the ones there must change together.
                if (出库ToolStripMenuItem.Text == "出库(&O)")
                {
                    docHelper.CheckOut(m_objSelectDoc);
                }
                else
                {
                    docHelper.CancelCheckOut(m_objSelectDoc);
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

        //入库
        private void 入库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                DocContextHelper docHelper = new DocContextHelper(this);
                docHelper.CheckIn(m_objSelectDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //定位
        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                DocContextHelper docHelper = new DocContextHelper(this);
                docHelper.Location_WithoutDocHierachy(m_objSelectDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //超链接
        private void 超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                DocContextHelper docHelper = new DocContextHelper(this);
                docHelper.HyperLink(m_objSelectDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //添加批注
        private void 添加批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                DocContextHelper docHelper = new DocContextHelper(this);
                docHelper.AddPostil(m_objSelectDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //查看批注
        private void 查看批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc())
                {
                    return;
                }
                DocContextHelper docHelper = new DocContextHelper(this);
                docHelper.ViewPostil(m_objSelectDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 打印PToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objSelectDoc == null)
                {
                    // With no document selected, this prints the folder from the last
                    // LoadFileGraph call. That folder is still null if LoadFileGraph has never
                    // run.
                    Briteza.Pdm.Print.FormPrintList formPrintList =
                        new Briteza.Pdm.Print.FormPrintList(m_objFolder, true);
                    formPrintList.ShowDialog();
                }
                else
                {
                    // Otherwise only the selected document is printed, passed as a one-item list.
                    Briteza.Pdm.Print.FormPrintList formPrintList =
                        new Briteza.Pdm.Print.FormPrintList(new List<BritezaObject>() { m_objSelectDoc }, true);
                    formPrintList.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion
    }
}
