/*
 * Builds the folder path of a document graph as a flat list ordered from a leaf node up to a root.
 * It first sets parent links on every node, then for every leaf builds a copied chain that climbs
 * those links. Only the chain built from the first leaf is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    public class FolderLocationHelper
    {
        #region 根据图结构获取文件夹位置

        //根据图结构获取文件夹位置（得到一棵以文件夹的类为根节点的树）
        public static IList<BritezaGraphNode> GetFolderLocation(BritezaGraph _graph)
        {
            //得到双亲关系
            foreach (BritezaGraphNode jgnode in _graph.roots)
            {
                jgnode.RecurseSetParent();
            }

            //得到位置树
            List<BritezaGraphNode> lstFolderNode= _graph.GetAllNodes().Where(o => o.children.Count == 0).ToList();
            BritezaGraph jgraph = new BritezaGraph();
            foreach (var t in lstFolderNode)
            {
                BritezaGraphNode jgnode = _SetParent(t);
                jgraph.roots.Add(jgnode);
            }

            //得到第一条位置树
            IList<BritezaGraphNode> lstResult = new List<BritezaGraphNode>();
            // The list is read off the first chain by following children. Each copy has at most
            // one child, its former parent. For example, root R → folder F → doc D gives [D, F,
            // R].
            BritezaGraphNode nodeFirst = jgraph.roots.First();
            lstResult.Add(nodeFirst);
            while (nodeFirst.children.Count > 0)
            {
                lstResult.Add(nodeFirst.children.First());
                nodeFirst = nodeFirst.children.First();
            }
            return lstResult;
        }

        //设置父节点（返回一棵二叉树）
        private static BritezaGraphNode _SetParent(BritezaGraphNode _gnode)
        {
            BritezaGraphNode jgnode = new BritezaGraphNode()
            {
                entity = _gnode.entity,
                relation = _gnode.relation
            };

            // This stops at a node whose parent link is null, which is where the chain ends.
            if (_gnode.GetParentObjLink() != null)
            {
                BritezaGraphNode jgnodeParent = _SetParent(_gnode.GetParentObjLink());
                jgnode.children.Add(jgnodeParent);
            }

            return jgnode;
        }

        #endregion
    }
}
