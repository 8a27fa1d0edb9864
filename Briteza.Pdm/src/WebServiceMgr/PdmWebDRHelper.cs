/*
 * Shared call-and-tidy helpers for the PdmWebDR*Mgr classes. Each helper runs
 * WebServiceHelper.Call with the given service, method and arguments, then normalizes the reply:
 * null lists become empty lists, and nodes or graphs get RecurseSetParent. CheckoutNodes builds on
 * Nodes and then attaches parents made from relations.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr.Service
{
    /// <summary>PdmWebDR*Mgr 共用的服务调用与结果整理（父节点、引用路径、检出清单）</summary>
    internal static class PdmWebDRHelper
    {
        /// <summary>调用并取节点列表，各节点的子孙设好父节点</summary>
        public static List<BritezaGraphNode> Nodes(string _strService, string _strMethod, params object[] _args)
        {
            // The params array is passed through as is, so argument order must match the server
            // method's signature.
            List<BritezaGraphNode> lst = WebServiceHelper.Call<List<BritezaGraphNode>>(_strService, _strMethod, _args) ?? new List<BritezaGraphNode>();
            lst.ForEach(o => o.RecurseSetParent());
            return lst;
        }

        public static BritezaGraphNode Node(string _strService, string _strMethod, params object[] _args)
        {
            BritezaGraphNode node = WebServiceHelper.Call<BritezaGraphNode>(_strService, _strMethod, _args);
            // Node and Graph return null unchanged rather than an empty value, so their callers
            // must check.
            if (node != null) node.RecurseSetParent();
            return node;
        }

        public static BritezaGraph Graph(string _strService, string _strMethod, params object[] _args)
        {
            BritezaGraph graph = WebServiceHelper.Call<BritezaGraph>(_strService, _strMethod, _args);
            if (graph != null) graph.RecurseSetParent();
            return graph;
        }

        /// <summary>引用路径列表（每条从顶层到对象）</summary>
        public static IList<IList<BritezaGraphNode>> Paths(string _strService, string _strMethod, params object[] _args)
        {
            List<List<BritezaGraphNode>> lst = WebServiceHelper.Call<List<List<BritezaGraphNode>>>(_strService, _strMethod, _args) ?? new List<List<BritezaGraphNode>>();
            // List<List<T>> cannot be converted to IList<IList<T>> directly, so each inner list is
            // cast and a new outer list is built.
            return lst.Select(o => (IList<BritezaGraphNode>)o).ToList();
        }

        /// <summary>检出清单：父文档也被本人检出的已挂在其下；其余节点的父节点为其 relation 另一端（文件夹、零件或父文档）</summary>
        public static List<BritezaGraphNode> CheckoutNodes(string _strService, string _strMethod)
        {
            List<BritezaGraphNode> lst = Nodes(_strService, _strMethod);
            foreach (BritezaGraphNode node in lst.Where(o => o.relation != null))
            {
                // The new parent carries only the relation's A-end id and class; nodes with no
                // relation keep the parent set by Nodes.
                node.SetParentObjLink(new BritezaGraphNode { entity = new BritezaObject(node.relation.objIdA, node.relation.aClassType) });
            }
            return lst;
        }
    }
}
