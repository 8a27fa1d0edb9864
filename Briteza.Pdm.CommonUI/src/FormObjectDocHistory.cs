/*
 * Lists the revisions of one document, each with its iterations, as a two-level tree and offers a
 * viewer and a context menu on the rows. SetValue stores the single document node. RefreshOnlyData
 * then loads the earlier, current and later revisions and their iterations from the web services
 * into m_lstRevItrData. RefreshOnlyUI turns that list into parent and child rows of the tree's
 * DataTable. The mouse, selection and node-setup handlers read each row's bound cell, keep the
 * clicked node and the selection in fields, and use them to build a context-menu graph or open an
 * iteration in its own window.
 */
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormObjectDocHistory : FormObjectUIBaseEx
    {
        /// <summary>
        /// Pairs one revision object with its iteration nodes, which _GetDocItr has already sorted
        /// by itrno; RefreshOnlyData fills a list of these and RefreshOnlyUI reads it.
        /// </summary>
        private class RevItrData
        {
            public BritezaObject objDocRev;
            public IList<BritezaGraphNode> lstDocItr;
        }

        /// <summary>
        /// Orders graph nodes by one property of their entity, chosen by name in the constructor,
        /// and leaves the comparison itself to SortHelper.Compare.
        /// </summary>
        private class BritezaUltraTreeSort : IComparer<BritezaGraphNode>
        {
            private string m_strKey;

            public BritezaUltraTreeSort(string _strKey)
            {
                m_strKey = _strKey;
            }

            /// <summary>
            /// Both nodes must have a non-null entity, because the property value is read from it
            /// directly.
            /// </summary>
            public int Compare(BritezaGraphNode jnode1, BritezaGraphNode jnode2)
            {
                return SortHelper.Compare(jnode1.entity.GetPropVal(m_strKey), jnode2.entity.GetPropVal(m_strKey));
            }
        }

        /// <summary>
        /// Node under the cursor at the last mouse-down; _GetContextMenuParam reads it to decide
        /// whether the clicked row is a revision or an iteration.
        /// </summary>
        private UltraTreeNode m_treeNode = null;

        /// <summary>
        /// The single document node taken from SetValue; RefreshOnlyData dereferences it, so
        /// SetValue must have accepted a node before any refresh.
        /// </summary>
        private BritezaGraphNode m_jnodeDoc = null;

        /// <summary>
        /// Column definitions from the tree's report layout; each item's display name is also the
        /// name of a DataTable column, so values are written by that name.
        /// </summary>
        private IList<XmlConfigColumnItem> m_gridXmlCfg;

        private IList<RevItrData> m_lstRevItrData;

        /// <summary>
        /// Bound graph nodes of the selected rows, rebuilt on each AfterSelect and read when the
        /// context menu is built.
        /// </summary>
        protected IList<BritezaGraphNode> m_lstSelectedItem;

        public FormObjectDocHistory()
        {
            InitializeComponent();

            m_bUseWaiter = true;
        }

        private void FormObjectDocHistory_Load(object sender, EventArgs e)
        {
            try
            {
                // The layout file sets up the tree's columns and its DataTable, which
                // RefreshOnlyUI and _InitUI both take from ultraTree.DataSource.
                ultraTree.Initialize("PDM_历史记录.xml", "", true);
                ultraTree.InitializeDataNode += new InitializeDataNodeEventHandler(ultraTree_InitializeDataNode);
                ultraTree.MouseDown += new MouseEventHandler(ultraTree_MouseDown);
                this.Controls.Add(this.ultraTree);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        protected override void RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            m_gridXmlCfg = ultraTree.GetConfigReport().GetListConfigReport();

            // Marks the document's own revision so that _GetDocItr can tell it apart from the
            // other revisions when it flags current iterations.
            m_jnodeDoc.entity.SetPropVal("*CURRENTREV", "1");

            m_lstRevItrData = new List<RevItrData>();

            // Revisions come back as earlier revisions, then the current one, then later ones, and
            // the tree rows are added in that order.
            foreach (BritezaObject objDocRev in this._GetDocRev(m_jnodeDoc.entity))
            {
                RevItrData revItrData = new RevItrData();
                m_lstRevItrData.Add(revItrData);
                revItrData.objDocRev = objDocRev;
                revItrData.lstDocItr = _GetDocItr(objDocRev);
                foreach (BritezaGraphNode jnodeDocItr in revItrData.lstDocItr)
                {
                    BritezaDocumentRevRef objDocRel = new BritezaDocumentRevRef(objDocRev, jnodeDocItr.entity, null);
                    // Copies the iteration's own number and related values into the revision-named
                    // properties, so iteration rows fill the same layout columns as revision rows;
                    // the type change has the same purpose.
                    jnodeDocItr.entity.SetPropVal("revno", jnodeDocItr.entity.GetPropVal("itrno"));
                    jnodeDocItr.entity.SetPropVal("oumigerev", jnodeDocItr.entity.GetPropVal("oumigeitr"));
                    // The file size is read through a revision-to-iteration reference built from
                    // the pair and stored as text in a property whose name starts with an
                    // asterisk, as the other computed marks here do.
                    jnodeDocItr.entity.SetPropVal("*size", objDocRel.fileSize.ToString());
                    jnodeDocItr.entity.type = ("PdmDocumentRev");
                }
            }

        }

        protected override void RefreshOnlyUI()
        {
            // After a failed data load the tree is only emptied, so no rows from the previous
            // refresh are left on screen.
            if (m_bRefreshDataError)
            {
                this._InitUI();
                return;
            }

            try
            {
                DataTable dtLayout = this.ultraTree.DataSource as DataTable;
                dtLayout.Rows.Clear();
                foreach (RevItrData revItrData in m_lstRevItrData)
                {
                    DataRow rowOfRev = dtLayout.NewRow();
                    foreach (XmlConfigColumnItem gridXmlCfg in m_gridXmlCfg)
                    {
                        rowOfRev[gridXmlCfg.m_strDisplayName] = gridXmlCfg.GetObjVal(revItrData.objDocRev);
                    }
                    // The prefixes keep revision and iteration keys apart even when their ids are
                    // the same number; for example, revision 12 gets "ParentRev:12" and each of
                    // its iterations gets parentkeyid "ParentRev:12", which nests them under it.
                    rowOfRev["keyid"] = "ParentRev:" + revItrData.objDocRev.id.ToString();
                    dtLayout.Rows.Add(rowOfRev);
                    foreach (BritezaGraphNode jnodeDocItr in revItrData.lstDocItr)
                    {
                        DataRow rowOfItr = dtLayout.NewRow();
                        foreach (XmlConfigColumnItem gridXmlCfg in m_gridXmlCfg)
                        {
                            rowOfItr[gridXmlCfg.m_strDisplayName] = gridXmlCfg.GetObjVal(jnodeDocItr.entity);
                        }
                        // Only iteration rows carry the bound graph node; revision rows hold the revision
                        // object (the layout's 绑定对象 column), which is what the double-click and
                        // selection handlers test for.
                        rowOfItr["绑定对象"] = jnodeDocItr;
                        rowOfItr["keyid"] = "ChildItr:" + jnodeDocItr.entity.id.ToString();
                        rowOfItr["parentkeyid"] = rowOfRev["keyid"];
                        dtLayout.Rows.Add(rowOfItr);
                    }
                }
            }
            finally
            {
                // Runs even if building the rows throws, so any rows already added are still shown
                // expanded.
                this.ultraTree.ExpandAll();
            }
        }

        public override void SetValue(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            // Any call with no nodes or with more than one node is ignored and leaves the earlier
            // state as it was.
            if (_lstJnode == null || _lstJnode.Count != 1)
            {
                return;
            }

            m_jnodeDoc = _lstJnode.First();

            m_lstJnode = _lstJnode;

            m_jnodeParent = _jnodeParent;

            // This form has no cancel button.
            m_bBtnCancelVisible = false;
        }

        private void _InitUI()
        {
            DataTable dtLayout = this.ultraTree.DataSource as DataTable;
            dtLayout.Rows.Clear();
        }

        private IList<BritezaObject> _GetDocRev(BritezaObject _objCurRev)
        {
            IList<BritezaObject> objRevs = new List<BritezaObject>();
            // A null answer from either service call is skipped, so a document with no earlier or
            // later revisions still lists its current one.
            IList<BritezaGraphNode> listJnodePrev = PdmWebDRDocumentMgr.DocumentGetPrevRev(_objCurRev.id);
            if (listJnodePrev != null)
            {
                ((List<BritezaObject>)objRevs).AddRange(from o in listJnodePrev select o.entity);
            }
            // The current revision is loaded again through the persistence manager instead of
            // using the passed object, and it is placed between the earlier and later lists.
            objRevs.Add(new WebPersistenceMgr(null).Load<BritezaObject>(_objCurRev));
            IList<BritezaGraphNode> listJnodePost = PdmWebDRDocumentMgr.DocumentGetPostRev(_objCurRev.id);
            if (listJnodePost != null)
            {
                ((List<BritezaObject>)objRevs).AddRange(from o in listJnodePost select o.entity);
            }
            return objRevs;
        }

        private IList<BritezaGraphNode> _GetDocItr(BritezaObject _jrjobject)
        {
            try
            {
                IList<BritezaGraphNode> lstJnodeItr = PdmWebDRDocumentMgr.DocumentGetAllItr(_jrjobject.id);
                foreach (var item in lstJnodeItr)
                {
                    // The same iteration flag is written as "1" under the marked current revision
                    // and as "2" under the other revisions, so the two cases can be told apart
                    // later; iterations whose relation is not current get no flag.
                    if (_jrjobject.GetPropVal("*CURRENTREV") == "1")
                    {
                        if (CommonFunction.ConvertToBool(item.relation.GetPropVal("CURRENTITR")))
                        {
                            item.entity.SetPropVal("*CURRENTITR", "1");
                        }
                    }
                    else
                    {
                        if (CommonFunction.ConvertToBool(item.relation.GetPropVal("CURRENTITR")))
                        {
                            item.entity.SetPropVal("*CURRENTITR", "2");
                        }
                    }
                }
                // Iterations are sorted by itrno through BritezaUltraTreeSort before they are
                // returned.
                return lstJnodeItr.OrderBy(o => o, new BritezaUltraTreeSort("itrno")).ToList<BritezaGraphNode>();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void ultraTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Rectangle rect = (sender as BritezaUltraGridTree).DisplayRectangle;
                // The bounds are strict, so a press exactly on the edge of the display rectangle
                // is ignored.
                bool bInRect = e.X > rect.X && e.X < (rect.X + rect.Width) && e.Y > rect.Y && e.Y < (rect.Y + rect.Height);
                if (!bInRect)
                    return;
                // The clicked node is kept in m_treeNode and becomes the only selected node; a
                // click on empty space clears the selection instead.
                m_treeNode = ultraTree.GetNodeFromPoint(e.Location);
                ultraTree.SelectedNodes.Clear();
                string curItem = "";
                if (m_treeNode != null)
                {
                    if (!ultraTree.SelectedNodes.Contains(m_treeNode))
                    {
                        ultraTree.SelectedNodes.Clear();
                        m_treeNode.Selected = true;
                    }
                }
                else
                {
                    ultraTree.SelectedNodes.Clear();
                }
                // The menu is only built on a single right click and is set on the form, after the
                // tree's own menu has been cleared.
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    ultraTree.ContextMenuStrip = null;
                    BritezaGraph graphParam = this._GetContextMenuParam();
                    // Selecting a revision row adds a null entry to m_lstSelectedItem, so the
                    // count is still 1 and the "selected" menu variant is used.
                    if (null != m_lstSelectedItem && m_lstSelectedItem.Count > 0)
                    {
                        curItem = "历史版本(选中)";
                    }
                    else
                    {
                        curItem = "历史版本(未选中)";
                    }
                    BritezaContextMenuStrip contextMenuStrip = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", curItem, graphParam, this, false);
                    this.ContextMenuStrip = contextMenuStrip;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode treeNode = ultraTree.GetNodeFromPoint(e.Location);
                // Only iteration rows hold a BritezaGraphNode in their bound cell, so
                // double-clicking a revision row does nothing.
                if (treeNode != null && treeNode.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaObject jobject = (treeNode.Cells["绑定对象"].Value as BritezaGraphNode).entity;
                    // The entity was switched to the revision type during the refresh; it is set
                    // to the iteration type here before it is passed to the auto-view form.
                    jobject.type = "PdmDocumentItr";

                    Form formView = new Form { Text = string.Format("文档名：{0}；版次号：{1}", jobject.GetPropVal("name"), jobject.GetPropVal("itrno")), Size = new Size(600, 400), StartPosition = FormStartPosition.CenterScreen, ShowIcon = false };
                    Panel panel = new Panel() { Visible = true, Dock = DockStyle.Fill, BackColor = SystemColors.GradientActiveCaption };
                    formView.Controls.Add(panel);
                    var form = new AutoViewHelper().GetFormAutoView(jobject, "FormObjectDocHistory");
                    // The embedded view form is kept in the host's Tag so that
                    // formView_FormClosing can reach it and close it with the host.
                    formView.Tag = form;
                    panel.Controls.Clear();
                    panel.Controls.Add(form);
                    formView.FormClosing += new FormClosingEventHandler(formView_FormClosing);
                    formView.Show();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void formView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (sender is Form)
                {
                    // Only a Form in Tag is closed; a host without one just closes.
                    Form form = (sender as Form).Tag as Form;
                    if (form != null)
                    {
                        form.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTree_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode treeNode = e.Node;
                if (treeNode.Cells["绑定对象"].Value is BritezaObject)
                {
                    BritezaObject jobject = treeNode.Cells["绑定对象"].Value as BritezaObject;
                    // The do-while checks column 0 before it compares i with the cell count, and
                    // the icon goes on the first visible column only.
                    int i = 0;
                    do
                    {
                        if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            treeNode.Cells[i].Appearance.Image = new BritezaObjectRef(jobject).GetImage(emImageSize.m_16);
                            break;
                        }
                        i++;
                    } while (i < treeNode.Cells.Count);
                }
                else if (treeNode.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    // Iteration nodes show their parent row's icon only when that parent row holds
                    // a BritezaObject.
                    if (treeNode.Parent != null && treeNode.Parent.Cells["绑定对象"].Value is BritezaObject)
                    {
                        BritezaObject jobject = treeNode.Parent.Cells["绑定对象"].Value as BritezaObject;
                        int i = 0;
                        do
                        {
                            if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                            {
                                treeNode.Cells[i].Appearance.Image = new BritezaObjectRef(jobject).GetImage(emImageSize.m_16);
                                break;
                            }
                            ++i;
                        } while (i < treeNode.Cells.Count);
                    }
                }

                // A node with no children is set as expanded.
                if (treeNode.Nodes.Count == 0)
                {
                    treeNode.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // The list is replaced rather than cleared, so a list obtained earlier keeps its
                // old contents.
                m_lstSelectedItem = new List<BritezaGraphNode>();
                NodeEnumerator enu = ultraTree.SelectedNodes.GetEnumerator();
                try
                {
                    while (enu.MoveNext())
                    {
                        UltraTreeNode item = enu.Current;
                        // Revision rows add null here because their bound cell holds no
                        // BritezaGraphNode, so entries in the list may be null.
                        m_lstSelectedItem.Add(item.Cells["绑定对象"].Value as BritezaGraphNode);
                    }
                }
                finally
                {
                    // The enumerator is disposed by hand when it supports IDisposable.
                    if (enu is IDisposable)
                    {
                        (enu as IDisposable).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private BritezaGraph _GetContextMenuParam()
        {
            BritezaGraph rstGraphParam = new BritezaGraph();
            // The root always wraps m_jnodeParent; when nothing is selected the graph holds only
            // that root.
            BritezaGraphNode jnodeRootRelName = new BritezaGraphNode(m_jnodeParent);
            rstGraphParam.roots.Add(jnodeRootRelName);
            BritezaGraphNode jnodeCurNode = null;
            if (m_lstSelectedItem == null || m_lstSelectedItem.Count == 0)
            {
                return rstGraphParam;
            }
            // A node with a parent is an iteration row: the graph becomes root, then the parent
            // row's revision object, then a node built from the iteration's graph node. A
            // top-level revision row becomes a single child holding its revision object.
            if (m_treeNode.Parent != null)
            {
                jnodeCurNode = new BritezaGraphNode(m_treeNode.Cells["绑定对象"].Value as BritezaGraphNode);
                BritezaGraphNode jnodeParent = new BritezaGraphNode();
                jnodeParent.entity = m_treeNode.Parent.Cells["绑定对象"].Value as BritezaObject;
                jnodeRootRelName.AddChildNode(jnodeParent);
                jnodeParent.AddChildNode(jnodeCurNode);
            }
            else
            {
                jnodeCurNode = new BritezaGraphNode();
                jnodeCurNode.entity = m_treeNode.Cells["绑定对象"].Value as BritezaObject;
                jnodeRootRelName.AddChildNode(jnodeCurNode);
            }
            return rstGraphParam;
        }

    }
}
