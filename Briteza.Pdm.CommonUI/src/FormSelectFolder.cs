/*
 * A dialog for picking a folder from a tree. On load it asks WebQueryMgr for the
 * PdmFolderHierarchy graph, starting from a PdmFolder object with id 0. It turns the returned
 * roots into tree nodes, and each node's Tag keeps its BritezaGraphNode. Double-clicking a node
 * raises FolderNodeDoubleClick with that graph node. The search button hides nodes that do not
 * match the search text, and every handler shows its exceptions in BritezaFormMessage.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormSelectFolder : BritezaForm
    {
        /// <summary>
        /// Raised with the clicked UltraTreeNode as sender and a FolderNodeEventArgs as the
        /// arguments.
        /// </summary>
        public EventHandler FolderNodeDoubleClick;

        public FormSelectFolder()
        {
            InitializeComponent();
        }

        private void FormSelectFolder_Load(object sender, EventArgs e)
        {
            try
            {
                var query = new WebQueryMgr(null);
                BritezaObject objectFolder = new BritezaObject { type = "PdmFolder", id = 0 };
                objectFolder.SetPropVal("name", "根目录");
                var folderGraph = query.QueryObjectGraph(null, objectFolder,
                    new List<string> { "PdmFolderHierarchy" }, null, false);
                var listTreeNode = _ReLoadTreeNode(folderGraph.roots);
                utFolderTree.Nodes.AddRange(listTreeNode.ToArray());
                // Runs only after the tree is filled, and puts the form's top-left corner at the
                // cursor's screen position.
                Location = Control.MousePosition;
            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
            }
        }

        /// <summary>
        /// Works depth first: each node's children are built and attached before the node is added
        /// to the list, and an empty input gives an empty list.
        /// </summary>
        private IList<UltraTreeNode> _ReLoadTreeNode(IList<BritezaGraphNode> _listgnodeFolder)
        {
            IList<UltraTreeNode> listTreenode = new List<UltraTreeNode>();
            foreach (BritezaGraphNode gnode in _listgnodeFolder)
            {
                UltraTreeNode treenode = new UltraTreeNode
                {
                    Tag = gnode,
                    Text = new BritezaObjectRef(gnode.entity).GetLabel()
                };
                treenode.LeftImages.Add(new BritezaObjectRef(gnode.entity).GetImage(Briteza.Base.Global.emImageSize.icon16));
                var treenodeChildren = _ReLoadTreeNode(gnode.children);
                treenode.Nodes.AddRange(treenodeChildren.ToArray());
                listTreenode.Add(treenode);
            }
            return listTreenode;
        }

        private void utFolderTree_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // GetNodeFromPoint returns null when the double-click lands outside any node, so
                // nothing happens then.
                if (utFolderTree.GetNodeFromPoint((e as MouseEventArgs).Location) != null)
                {
                    UltraTreeNode utn = utFolderTree.GetNodeFromPoint((e as MouseEventArgs).Location);
                    // No event is raised without a subscriber, or for an entity whose id is 0, the
                    // id used for the start object of the query.
                    if (FolderNodeDoubleClick != null && (utn.Tag as BritezaGraphNode).entity.id != 0)
                    {
                        FolderNodeEventArgs fnea = new FolderNodeEventArgs(utn.Tag as BritezaGraphNode);
                        FolderNodeDoubleClick(utn, fnea);//选择文件夹
                    }
                }
            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
            }
        }

        private void utSearch_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            try
            {
                string _text = utSearch.Text;
                _SearchFolder(utFolderTree.Nodes, _text);

            }
            catch (Exception exp)
            {
                BritezaFormMessage.Show(this, exp);
            }
        }

        /// <summary>
        /// Only leaf text is matched. A parent stays visible only if some child is still visible.
        /// For example, with the text "A", a leaf "ABC" shows, a leaf "XY" hides, and a parent
        /// holding only "XY" hides. Empty text matches every leaf, so it shows the whole tree
        /// again.
        /// </summary>
        private void _SearchFolder(TreeNodesCollection _listTreenode, string _strtext)
        {
            foreach (UltraTreeNode treenodeItem in _listTreenode)
            {
                if (treenodeItem.Nodes.Count == 0)
                {
                    // Contains is an ordinal, case-sensitive comparison.
                    treenodeItem.Visible = treenodeItem.Text.Contains(_strtext);
                }
                else
                {
                    _SearchFolder(treenodeItem.Nodes, _strtext);
                    treenodeItem.Visible = treenodeItem.HasVisibleNodes;
                }
            }
        }
    }
}
