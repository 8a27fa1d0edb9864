/*
 * Finds where objects sit in the structure by calling PdmWebDRDocAllMgr.DocAllGetLocation with a
 * scope bit mask and reshaping the result. GetLocationForShow collects chains that run from the
 * object up to a top node through each node's first child. It keeps the chains whose top has the
 * wanted type and can graft prefix nodes above each top. It then builds the path text, the id path
 * and the error text. GetLocation takes a single tree from the service and grafts the prefix above
 * each of its leaves. _GetCurRev swaps the four document revision types for their current revision
 * before locating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr.DrawingAndRelease;

namespace Briteza.Pdm.DataHandler
{
    /// <summary>
    /// 对象（文档、文件夹、零件、产品）在结构中的位置。位置链为 对象 -> 父对象 -> ... -> 顶层（文件夹或产品大类），
    /// 首节点带 *path（"/顶层/.../对象"）与 *reference（经借用关系时为 是，否则 否）；父节点的 relation 是它与下一级对象的关系。
    /// </summary>
    public static class PdmLocationHelper
    {
        /// <summary>
        /// Bit flags combined with |. Folder + part + product gives 7, and 8 is added only from
        /// _bOnlyOriginal in GetLocation.
        /// </summary>
        const int SCOPE_FOLDER = 1, SCOPE_PART = 2, SCOPE_PRODUCT = 4, SCOPE_ONLY_ORIGINAL = 8;

        /// <summary>对象的各个位置（链）</summary>
        /// <param name="_bCurrentRev">文档先换成其当前版本再定位</param>
        /// <param name="_bWithReference">也要经借用（参照）关系到达的位置；链按原件在前排序</param>
        /// <param name="_strPath">各位置的 *path，换行分隔</param>
        /// <param name="_strPathId">第一个位置从顶层到对象的 类型.id，以 ^ 分隔</param>
        /// <param name="_strError">没有位置时的说明，否则为 ""</param>
        /// <param name="_lstPathPrefix">加在每条链顶层之上的节点（如所在的上级系统路径），可为 null</param>
        /// <param name="_bForceCombine">要求的顶层类型下没有位置时，返回到达任何顶层的位置</param>
        /// <param name="_bToProductCls">要到产品大类的位置（文档经零件、文件夹经产品向上）</param>
        /// <param name="_bToFolder">要到顶层文件夹的位置；与 _bToProductCls 都为 false 时不限顶层</param>
        public static IList<BritezaGraphNode> GetLocationForShow(IList<BritezaObject> _lstObj, bool _bCurrentRev, bool _bWithReference,
            out string _strPath, out string _strPathId, out string _strError,
            IList<BritezaGraphNode> _lstPathPrefix = null, bool _bForceCombine = false, bool _bToProductCls = false, bool _bToFolder = true)
        {
            List<BritezaGraphNode> lstAll = new List<BritezaGraphNode>();
            // The folder bit is always set, and _bToProductCls adds part and product, giving 7.
            // _bToFolder does not change the scope here; it only filters the tops afterwards.
            int nScope = SCOPE_FOLDER | (_bToProductCls ? SCOPE_PART | SCOPE_PRODUCT : 0);
            foreach (BritezaObject obj in _lstObj ?? new List<BritezaObject>())
            {
                // Types other than the four document revisions pass through unchanged.
                BritezaObject objLocate = _bCurrentRev ? _GetCurRev(obj) : obj;
                List<BritezaGraphNode> lstChain = PdmWebDRDocAllMgr.DocAllGetLocation(objLocate, nScope, _bWithReference, false);
                List<BritezaGraphNode> lstWanted = lstChain.Where(o => _IsWantedTop(_Top(o), _bToProductCls, _bToFolder)).ToList();
                // With _bForceCombine, an object that has no chain to a wanted top keeps all its
                // chains. Without it, such an object contributes nothing, and a later empty result
                // sets the error text.
                lstAll.AddRange(lstWanted.Count == 0 && _bForceCombine ? lstChain : lstWanted);
            }
            if (_lstPathPrefix != null && _lstPathPrefix.Count > 0)
            {
                foreach (BritezaGraphNode node in lstAll)
                {
                    BritezaGraphNode top = _Top(node);
                    // Going through the prefix list in reverse puts its first node highest. With
                    // prefixes [A, B], the chain ends top -> B -> A.
                    foreach (BritezaGraphNode prefix in _lstPathPrefix.Reverse())
                    {
                        // Each chain gets its own new prefix nodes, so grafting never makes two
                        // chains share a node.
                        BritezaGraphNode copy = new BritezaGraphNode(prefix);
                        top.AddChildNode(copy);
                        top = copy;
                    }
                    // Prefix names are joined with "/" in front of the old path. Prefixes "Sys"
                    // and "Sub" with path "/F1/Doc" give "/Sys/Sub/F1/Doc".
                    node.entity.SetPropVal("*path", "/" + string.Join("/", _lstPathPrefix.Select(o => o.entity.GetPropVal("name"))) + node.entity.GetPropVal("*path"));
                }
            }
            _strPath = string.Join("\r\n", lstAll.Select(o => o.entity.GetPropVal("*path")));
            // Only the first chain is used. Its nodes are taken in reverse GetAllNodes order and
            // their key strings are joined with ^; with no chain the result is "".
            _strPathId = lstAll.Count == 0 ? "" : string.Join("^", lstAll[0].GetAllNodes().Reverse().Select(o => o.entity.GetKeyString()));
            // The fixed error text is set only when no chain is left after filtering.
            _strError = lstAll.Count == 0 ? "定位信息异常，对象可能是孤立对象或者已被删除" : "";
            return lstAll;
        }

        /// <summary>对象的位置树：根为对象，子节点为其父对象（entity 带 *reference 是/否，relation 为父子间的关系），逐级向上。
        /// 文档层次、文件夹层次、零件 BOM（零件、文件夹、产品之下）与产品大类总是向上走</summary>
        /// <param name="_bToPart">文档经其所属零件向上</param>
        /// <param name="_bToProduct">文件夹经其所属产品向上</param>
        /// <param name="_bOnlyOriginal">不走借用关系</param>
        /// <param name="_bToFolder">文档经其所在文件夹向上</param>
        public static BritezaGraphNode GetLocation(BritezaObject _obj, IList<BritezaGraphNode> _lstPathPrefix = null,
            bool _bToPart = false, bool _bToProduct = false, bool _bOnlyOriginal = false, bool _bToFolder = true)
        {
            // Each flag sets its own bit, so all false gives 0. Unlike GetLocationForShow, the
            // folder bit depends on _bToFolder.
            int nScope = (_bToFolder ? SCOPE_FOLDER : 0) | (_bToPart ? SCOPE_PART : 0) | (_bToProduct ? SCOPE_PRODUCT : 0) | (_bOnlyOriginal ? SCOPE_ONLY_ORIGINAL : 0);
            // Only the first returned root is used, and the result is null when none comes back.
            BritezaGraphNode root = PdmWebDRDocAllMgr.DocAllGetLocation(_obj, nScope, true, true).FirstOrDefault();
            if (root != null && _lstPathPrefix != null && _lstPathPrefix.Count > 0)
            {
                // Leaves are all nodes except the root that have no children. The list is built up
                // front because grafting adds children to those same leaves. A root with no
                // parents gets no prefix.
                foreach (BritezaGraphNode leaf in root.GetAllNodes().Where(o => o != root && (o.children == null || o.children.Count == 0)).ToList())
                {
                    BritezaGraphNode top = leaf;
                    foreach (BritezaGraphNode prefix in _lstPathPrefix.Reverse())
                    {
                        BritezaGraphNode copy = new BritezaGraphNode(prefix);
                        top.AddChildNode(copy);
                        top = copy;
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Follows only the first child at each level. For a chain this ends at its top node.
        /// </summary>
        static BritezaGraphNode _Top(BritezaGraphNode _node)
        {
            BritezaGraphNode node = _node;
            while (node.children != null && node.children.Count > 0)
            {
                node = node.children[0];
            }
            return node;
        }

        static bool _IsWantedTop(BritezaGraphNode _top, bool _bToProductCls, bool _bToFolder)
        {
            // With both flags false, any top is accepted.
            if (!_bToProductCls && !_bToFolder)
            {
                return true;
            }
            // The type compare ignores case.
            return _bToFolder && _top.entity.type.Equals("PdmFolder", StringComparison.OrdinalIgnoreCase)
                || _bToProductCls && _top.entity.type.Equals("PlmProductClassification", StringComparison.OrdinalIgnoreCase);
        }

        static BritezaObject _GetCurRev(BritezaObject _obj)
        {
            switch (_obj.type)
            {
                case "PdmDocumentRev": return PdmWebDRDocumentMgr.DocumentGetCurRev(_obj.id);
                case "PdmDrawingRev": return PdmWebDRDrawingMgr.DrawingGetCurRev(_obj.id);
                case "PdmCappDocumentRev": return PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(_obj.id);
                case "Pdm3DDocumentRev": return PdmWebDRDocument3DMgr.Document3DGetCurRev(_obj.id);
                default: return _obj;
            }
        }
    }
}
