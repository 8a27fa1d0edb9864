/*
 * Converts the checked part of an import tree back into a graph of BritezaGraphNode objects for
 * upload. GetUploadGraphNodes passes each checked top-level node to _RecursionTreeNode2GraphNode.
 * That method reuses the entity from each node's Tag, links it to its parent by a relation chosen
 * from the two entity types, and recurses through the children.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.SecDevControl;

namespace Briteza.Pdm.CommonUI
{
    public class InputDocHelper
    {
        /// <summary>
        /// Only Unchecked is excluded, so a top-level node in an indeterminate state is still
        /// uploaded, and the recursion then drops its unchecked descendants.
        /// </summary>
        public IList<BritezaGraphNode> GetUploadGraphNodes(BritezaUltraTree _ultraTree)
        {
            IList<BritezaGraphNode> lstRes = new List<BritezaGraphNode>();
            foreach (UltraTreeNode node in _ultraTree.Nodes)
            {
                if (node.CheckedState == System.Windows.Forms.CheckState.Unchecked)
                {
                    continue;
                }
                BritezaGraphNode jnodeChild = _RecursionTreeNode2GraphNode(node, null);
                if (jnodeChild == null)
                {
                    continue;
                }
                lstRes.Add(jnodeChild);
            }
            return lstRes;
        }
        BritezaGraphNode _RecursionTreeNode2GraphNode(UltraTreeNode _treeNode, BritezaGraphNode _jnodeParent)
        {
            BritezaGraphNode jnodeCurNode = new BritezaGraphNode();
            // Unchecked nodes, and nodes whose Tag is not a BritezaGraphNode, are skipped
            // together with all their children.
            if (_treeNode == null || _treeNode.CheckedState == System.Windows.Forms.CheckState.Unchecked || _treeNode.Tag == null || !(_treeNode.Tag is BritezaGraphNode))
            {
                return null;
            }
            // Only the entity is taken from the Tag; the relation and children of the new node are
            // rebuilt from the tree structure instead.
            jnodeCurNode.entity = (_treeNode.Tag as BritezaGraphNode).entity;
            // Root nodes carry no relation. For a child, the link type follows the parent and
            // child types compared case-insensitively: folder under folder gives
            // PdmFolderHierarchy, and document under folder gives PdmFolderDocument. Document
            // under document gives PdmDocumentRevHierarchy, and any other pairing, such as a
            // folder under a document, leaves relation as the new node had it.
            if (_jnodeParent == null)
            {
                jnodeCurNode.relation = null;
            }
            else if (_jnodeParent.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) && jnodeCurNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                jnodeCurNode.relation = new BritezaLink() { lType = "PdmFolderHierarchy" };
            }
            else if (_jnodeParent.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) && jnodeCurNode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                jnodeCurNode.relation = new BritezaLink() { lType = "PdmFolderDocument" };
            }
            else if (_jnodeParent.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) && jnodeCurNode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                jnodeCurNode.relation = new BritezaLink() { lType = "PdmDocumentRevHierarchy" };
            }

            // Children are visited in tree order, and a child that returns null is dropped, so an
            // unchecked folder removes its whole subtree from the upload.
            foreach (UltraTreeNode _treeChild in _treeNode.Nodes)
            {
                BritezaGraphNode jnodeChild = _RecursionTreeNode2GraphNode(_treeChild, jnodeCurNode);
                if (jnodeChild == null)
                {
                    continue;
                }
                jnodeCurNode.AddChildNode(jnodeChild);
            }
            return jnodeCurNode;
        }
    }
}
