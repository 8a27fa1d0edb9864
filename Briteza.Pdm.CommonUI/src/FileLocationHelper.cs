/*
 * Builds the path from a leaf of an object graph up to its root and returns it as a list of nodes.
 * Parent links are set first. Each leaf then gets a new copied chain that runs from the leaf up
 * through its parents, and these chains become the roots of a temporary graph. When there is more
 * than one chain, the user picks in a dialog; otherwise the single chain is flattened into the
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Print;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FormsEx;
using System.Collections;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using System.Windows.Forms;
using Briteza.Base.XmlConfigForReportCommon;
using Infragistics.Win;
using Briteza.Base.Configuration.Function;
using Briteza.Base.Configuration.FilterForm;
using Briteza.Pdm.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Configuration.FilterView;
using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.CommonUI
{
    public class FileLocationHelper
    {
        public static IList<BritezaGraphNode> GetDocLocation(BritezaGraph _graph)
        {
            foreach (BritezaGraphNode _gnode in _graph.roots)
            {
                _gnode.RecurseSetParent();
            }
            // Leaves are nodes with no children, and each one starts its own path; a graph A→B,
            // A→C gives two leaves, B and C.
            List<BritezaGraphNode> _list = _graph.GetAllNodes().Where(o => o.children.Count == 0).ToList();
            BritezaGraph _tmpBritezaGraph = new BritezaGraph();
            foreach (BritezaGraphNode _gnode in _list)
            {
                // The copy is a new chain, so the source graph keeps its shape; for A→B→C the leaf
                // C gives C→B→A.
                BritezaGraphNode _curgnode = _SetParent(_gnode);
                _tmpBritezaGraph.roots.Add(_curgnode);
            }
            IList<BritezaGraphNode> _listgnode = new List<BritezaGraphNode>();
            if (_CheckMultiLink(_tmpBritezaGraph))
            {
                FormHyperLinkView _formHyperLinkView = new FormHyperLinkView(_tmpBritezaGraph);
                // If the dialog is cancelled, the empty list is returned.
                if (_formHyperLinkView.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _listgnode = _formHyperLinkView.ListgnodeHyperLink;
                }
            }
            else
            {
                // With a single chain, following the first child lists the leaf first and the root
                // last, so A→B→C yields [C, B, A].
                BritezaGraphNode tmp = _tmpBritezaGraph.roots.First();
                _listgnode.Add(tmp);
                while (tmp.children.Count > 0)
                {
                    _listgnode.Add(tmp.children.First());
                    tmp = tmp.children.First();
                }
            }
            return _listgnode;
        }
        /// <summary>
        /// Copies only entity and relation. The node's parent link becomes the one child, and the
        /// recursion ends at a node with no parent link.
        /// </summary>
        private static BritezaGraphNode _SetParent(BritezaGraphNode _gnode)
        {
            BritezaGraphNode _gnode1 = new BritezaGraphNode();
            _gnode1.entity = _gnode.entity;
            _gnode1.relation = _gnode.relation;
            if (_gnode.GetParentObjLink() != null)
            {
                BritezaGraphNode _gnode2 = _SetParent(_gnode.GetParentObjLink());
                _gnode1.children.Add(_gnode2);
            }
            return _gnode1;
        }
        /// <summary>
        /// 检查图是否存在多条路径
        /// </summary>
        private static bool _CheckMultiLink(BritezaGraph _graph)
        {
            // Chains built by _SetParent give each node at most one child, so here more than one
            // root (one per leaf) decides it. At least one root is needed, because First throws on
            // an empty list.
            if (_graph.roots.Count > 1)
                return true;
            BritezaGraphNode _link = _graph.roots.First();
            while (_link.children.Count == 1)
            {
                _link = _link.children.First();
            }
            if (_link.children.Count > 1)
                return true;
            return false;
        }
    }
}
