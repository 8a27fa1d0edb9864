/*
 * Binds the shared document recycle and restore flow to 3D document revisions. Reference counts,
 * earlier and later revisions and iterations come from PdmWebDRDocument3DMgr, and iteration files
 * are found through the "Pdm3DDocumentItrComp" role. Recycling also records three kinds of extra
 * links, and restore names the match relation by parent type.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public class RecycleObj_Pdm3DDocumentRev : RecycleObj_Doc
    {
        public RecycleObj_Pdm3DDocumentRev(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }
        protected override int _DocGetReferenceInfoCount(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocument3DMgr.Document3DGetReferenceInfoCount(_CurNode, false);
        }
        protected override IList<BritezaGraphNode> _DocGetPrevRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocument3DMgr.Document3DGetPrevRev(_CurNode.entity.id);
        }
        protected override IList<BritezaGraphNode> _DocGetPostRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocument3DMgr.Document3DGetPostRev(_CurNode.entity.id);
        }
        protected override IList<BritezaGraphNode> _DocGetAllItr(BritezaGraphNode _nodeRev)
        {
            return PdmWebDRDocument3DMgr.Document3DGetAllItr(_nodeRev.entity.id);
        }
        protected override string _GetRoleA_DocItrFile()
        {
            return "Pdm3DDocumentItrComp";
        }
        /// <summary>
        /// Records one link node per result of three queries, appended in this order after the
        /// revision chain. Nodes found through PdmParentDocumentRev and Pdm3DDocumentRevDrawing are
        /// placed as parents of this revision, and those found through PdmChildDocumentRev are
        /// placed as its children.
        /// </summary>
        protected override void _GetOtherRelation(BritezaGraphNode _CurNode, IList<BritezaGraphNode> _lstReturn)
        {
            WebQueryMgr service = new WebQueryMgr(null);
            IList<BritezaGraphNode> lstFolder = service.QueryRelatedGraphNode(null, _CurNode.entity, "PdmParentDocumentRev");
            IList<BritezaGraphNode> lstPart = service.QueryRelatedGraphNode(null, _CurNode.entity, "PdmChildDocumentRev");
            IList<BritezaGraphNode> lstRev = service.QueryRelatedGraphNode(null, _CurNode.entity, "Pdm3DDocumentRevDrawing");
            foreach (BritezaGraphNode node in lstFolder)
            {
                // Each parent link uses the link of the queried node.
                BritezaGraphNode newNode = RecycleObjectHelper.Recycle(node, _CurNode, node.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(newNode);
            }
            foreach (BritezaGraphNode node in lstPart)
            {
                BritezaGraphNode newNode = RecycleObjectHelper.Recycle(_CurNode, node, node.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(newNode);
            }
            foreach (BritezaGraphNode node in lstRev)
            {
                BritezaGraphNode newNode = RecycleObjectHelper.Recycle(node, _CurNode, node.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(newNode);
            }
        }
        /// <summary>
        /// Only the parent types PdmFolder and PlmPart are mapped, in any letter case; any other
        /// type throws, which stops the restore inside _CheckMatchObj.
        /// </summary>
        protected override IList<string> _GetMatchRelation(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder",System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmFolder3DDocument" };
            }
            else if (_strParentType.Equals("PlmPart",System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmPart3DDocument" };
            }
            throw new System.Exception();
        }
        /// <summary>
        /// Restore treats records with this Cur_Type as the revision roots of the rebuilt graph.
        /// </summary>
        protected override string _GetType()
        {
            return "Pdm3DDocumentRev";
        }
    }
}
