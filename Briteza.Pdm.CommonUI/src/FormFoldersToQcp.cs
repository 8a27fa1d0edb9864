/*
 * Lets the user turn the subfolders of one folder into PlmProduct objects under a chosen product
 * class. On load it fills three controls: a checkbox tree with the folder and its related
 * subfolders, a tree of product classes, and a combo of PdmFolder properties offered for duplicate
 * checking. Selecting a class stores it in m_objProClass and lists the products already under it.
 * Confirming builds a graph rooted at that class with one new product node per checked,
 * non-duplicate folder and sends it through BatchDo. The class tree's node Tags hold graph nodes
 * whose children include the products, so selection lists them without another query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormFoldersToQcp : BritezaForm
    {
        //文件夹对象
        private BritezaObject m_objFolder;
        //选择的产品大类
        private BritezaObject m_objProClass;

        #region 初始化
        /// <summary>
        /// Stores the folder whose related subfolders are listed when the form loads; no query
        /// happens until Load.
        /// </summary>
        public FormFoldersToQcp(BritezaObject _objFolder)
        {
            InitializeComponent();
            m_objFolder = _objFolder;
        }

        private void FormFoldersToQcp_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                Briteza.Base.WebServiceMgr.WebQueryMgr webMgr = new Base.WebServiceMgr.WebQueryMgr(null);
                // Subfolders come from the PdmParentFolder relation of the given folder, and each
                // becomes a child of the single root node.
                IList<BritezaGraphNode> jlstFolder = webMgr.QueryRelatedGraphNode(null, m_objFolder, "PdmParentFolder", null, null, false);

                UltraTreeNode utnodeRoot = new UltraTreeNode();
                // The root's Tag holds the folder object itself, while child Tags hold graph
                // nodes; btnSure_Click and _CheckValid only read the children under Nodes[0].
                utnodeRoot.Tag = m_objFolder;
                utnodeRoot.Text = new BritezaObjectRef(m_objFolder).GetLabel();
                utnodeRoot.LeftImages.Add(new BritezaObjectRef(m_objFolder).GetImage(emImageSize.Small));
                utFolderList.Nodes.Add(utnodeRoot);

                foreach (BritezaGraphNode gnode in jlstFolder)
                {
                    UltraTreeNode utnodeChild = new UltraTreeNode();
                    utnodeChild.Tag = gnode;
                    utnodeChild.Text = new BritezaObjectRef(gnode.entity).GetLabel();
                    // All subfolders start checked, so confirming without changes imports every
                    // one of them.
                    utnodeChild.CheckedState = CheckState.Checked;
                    utnodeChild.LeftImages.Add(new BritezaObjectRef(gnode.entity).GetImage(emImageSize.Small));
                    utnodeRoot.Nodes.Add(utnodeChild);
                }

                utnodeRoot.ExpandAll();

                //2.加载产品大类
                _LoadProductClass();

                //加载查重属性
                _LoadCheckCombox();
            }
            catch (Exception ex)
            {
                // Any failure here is shown in a message, and the form stays open with whatever
                // was loaded so far.
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        //加载产品大类
        private void _LoadProductClass()
        {
            // Clearing first lets this run again after an import to refresh the tree.
            utProductClass.Nodes.Clear();

            Briteza.Base.WebServiceMgr.WebQueryMgr webMgr = new Base.WebServiceMgr.WebQueryMgr(null);
            IList<string> tempRelations = new List<string>();
            tempRelations.Add("PlmProductClassHierarchy");
            tempRelations.Add("PlmProductClassProduct");
            // The query starts from a PlmProductClassification with id 0 and follows class
            // hierarchy and class-product links; the roots themselves are not shown, only their
            // children.
            BritezaGraph jgraph = webMgr.QueryObjectGraph(null,
                        new BritezaObject { type = "PlmProductClassification", id = 0 }, tempRelations, null, false);
            foreach (BritezaGraphNode tempnode in jgraph.roots)
            {
                foreach (BritezaGraphNode gnode in tempnode.children)
                {
                    UltraTreeNode treenode = _ReCreateQcpTreeNode(gnode);
                    if (treenode != null)
                        utProductClass.Nodes.Add(treenode);
                }
            }
        }
        //递归创建树图
        private UltraTreeNode _ReCreateQcpTreeNode(BritezaGraphNode _gnode)
        {
            // Products are left out of the class tree by returning null, which callers skip; they
            // stay in the graph node's children for utProductClass_AfterSelect to list.
            if (_gnode.entity.type == "PlmProduct")
                return null;

            UltraTreeNode treenodeClass = new UltraTreeNode();
            treenodeClass.Tag = _gnode;
            treenodeClass.Text = new BritezaObjectRef(_gnode.entity).GetLabel();
            treenodeClass.LeftImages.Add(new BritezaObjectRef(_gnode.entity).GetImage(emImageSize.Small));

            foreach (BritezaGraphNode gnodeChild in _gnode.children)
            {
                UltraTreeNode treenodeChild = _ReCreateQcpTreeNode(gnodeChild);
                if (treenodeChild != null)
                    treenodeClass.Nodes.Add(treenodeChild);
            }

            return treenodeClass;
        }

        //初始化查重的属性
        private void _LoadCheckCombox()
        {
            MetaClass metaClass = null;
            bool bRet = MetaDictionary.GetInstance().GetMetaClass("PdmFolder", out metaClass);
            // Each item is built as displayName|field; btnSure_Click splits on the bar and uses
            // the second part, e.g. Label|code yields code.
            comBCheckRepeat.Items.AddRange(metaClass.properties.Select(o => string.Format("{0}|{1}", o.displayName, o.field)).ToArray<string>());
        }
        #endregion

        /// <summary>
        /// 选择产品大类加载产品列表
        /// </summary>
        private void utProductClass_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // The list is cleared before the selection test, so deselecting leaves it empty.
                utProduct.Nodes.Clear();
                if (e.NewSelections.Count <= 0)
                    return;

                BritezaGraphNode gnode = e.NewSelections[0].Tag as BritezaGraphNode;
                // The chosen class is kept for _CheckValid and as the link owner in btnSure_Click;
                // only direct children of type PlmProduct are listed, each Tag holding the entity
                // itself.
                m_objProClass = gnode.entity;
                foreach (BritezaGraphNode gnodeChild in gnode.children)
                {
                    if (gnodeChild.entity.type != "PlmProduct")
                        continue;

                    UltraTreeNode utnodeChild = new UltraTreeNode();
                    utnodeChild.Tag = gnodeChild.entity;
                    utnodeChild.Text = new BritezaObjectRef(gnodeChild.entity).GetLabel();
                    utnodeChild.LeftImages.Add(new BritezaObjectRef(gnodeChild.entity).GetImage(emImageSize.Small));
                    utProduct.Nodes.Add(utnodeChild);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //批量导入
        private void btnSure_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (!_CheckValid())
                    return;
                //当前产品大类下已有的产品
                IList<BritezaObject> lstProductAll = utProduct.Nodes.All.Select(o => o as UltraTreeNode).Select(o => o.Tag as BritezaObject).ToList();

                // With no property chosen the user must confirm; Cancel aborts, and the finally
                // block still restores the cursor.
                if (comBCheckRepeat.SelectedItem == null && BritezaFormMessage.Show(this, "确定不查重？", emMessageType.OKCancel) == DialogResult.Cancel)
                    return;

                BritezaGraph jgraph = new BritezaGraph();
                // The class is the single root, and each new product is added as its child.
                BritezaGraphNode gnodeCheckRepeat = new BritezaGraphNode { entity = m_objProClass };
                jgraph.roots.Add(gnodeCheckRepeat);
                string strCheckProperty = comBCheckRepeat.SelectedItem != null ? comBCheckRepeat.SelectedItem.ToString().Split('|')[1] : "";

                foreach (UltraTreeNode utnodeFolder in utFolderList.Nodes[0].Nodes)
                {
                    if (utnodeFolder.CheckedState != CheckState.Checked)
                        continue;
                    BritezaGraphNode gnodeFolder = utnodeFolder.Tag as BritezaGraphNode;
                    //查重
                    if (!string.IsNullOrEmpty(strCheckProperty))
                    {
                        // A folder is skipped when any existing product has the same value for the
                        // chosen field, compared ignoring case.
                        if (lstProductAll.FirstOrDefault(o => o.GetPropVal(strCheckProperty).Equals(gnodeFolder.entity.GetPropVal(strCheckProperty), StringComparison.CurrentCultureIgnoreCase)) != null)
                            continue;
                    }
                    // Each new node links to the class through PlmProductClassProduct with objIdA
                    // set to the class id, and carries the eRefreshAdd strategy.
                    BritezaGraphNode gnodeProduct = new BritezaGraphNode
                    {
                        entity = new BritezaObject { type = "PlmProduct" },
                        relation = new BritezaLink { lType = "PlmProductClassProduct", objIdA = m_objProClass.id },
                        strategy = emBatchDoStrategy.eRefreshAdd
                    };
                    // The folder's properties are copied onto the new product entity, so its
                    // fields start from the folder's values.
                    gnodeProduct.entity.AppendProp(gnodeFolder.entity.properties, true);
                    gnodeCheckRepeat.children.Add(gnodeProduct);
                }

                Base.WebServiceMgr.WebPersistenceMgr webMgr = new Base.WebServiceMgr.WebPersistenceMgr(null);
                // The batch is sent even if every folder was skipped, in which case the graph
                // holds only the class root.
                webMgr.BatchDo(null, jgraph, true);

                BritezaFormMessage.Show(this, "导入成功！", emMessageType.OK);
                // After success the class tree is rebuilt and the product list cleared, so the
                // user selects a class again to see the new products.
                _LoadProductClass();
                utProduct.Nodes.Clear();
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
        //验证
        private bool _CheckValid()
        {
            // Shows a message and returns false if no subfolder is checked or no class has been
            // selected; the folder scan stops at the first checked node.
            bool bCheckFolder = false;
            foreach (UltraTreeNode utnodeFolder in utFolderList.Nodes[0].Nodes)
            {
                if (utnodeFolder.CheckedState != CheckState.Checked)
                    continue;
                bCheckFolder = true;
                break;
            }
            if (!bCheckFolder)
            {
                BritezaFormMessage.Show(this, "请选择文件夹以创建产品！", emMessageType.OK);
                return false;
            }

            if (m_objProClass == null)
            {
                BritezaFormMessage.Show(this, "请选择一个产品大类！", emMessageType.OK);
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing needs confirmation; Cancel keeps the form open.
            if (BritezaFormMessage.Show(this, "是否关闭？", emMessageType.OKCancel) == DialogResult.OK)
                Close();
        }
    }
}
