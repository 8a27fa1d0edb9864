/*
 * Binds the shared document flow to PdmDocumentRev revisions through PdmWebDRDocumentMgr and the
 * "PdmDocumentItrComp" file role. On recycling it also records the revision's PdmParentDocumentRev
 * and PdmChildDocumentRev links. On restore it picks the match relation from the parent type.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    public class RecycleObj_PdmDocumentRev : RecycleObj_Doc
    {
        public RecycleObj_PdmDocumentRev(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }
        protected override int _DocGetReferenceInfoCount(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentMgr.DocumentGetReferenceInfoCount(_CurNode, false);
        }

        protected override IList<BritezaGraphNode> _DocGetPrevRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentMgr.DocumentGetPrevRev(_CurNode.entity.id);
        }

        protected override IList<BritezaGraphNode> _DocGetPostRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentMgr.DocumentGetPostRev(_CurNode.entity.id);
        }

        protected override IList<BritezaGraphNode> _DocGetAllItr(BritezaGraphNode _nodeRev)
        {
            return PdmWebDRDocumentMgr.DocumentGetAllItr(_nodeRev.entity.id);
        }
        protected override string _GetRoleA_DocItrFile()
        {
            return "PdmDocumentItrComp";
        }
        /// <summary>
        /// Appends one record per PdmParentDocumentRev result, then one per PdmChildDocumentRev
        /// result, after the revision chain.
        /// </summary>
        protected override void _GetOtherRelation(BritezaGraphNode _CurNode, IList<BritezaGraphNode> _lstReturn)
        {
            WebQueryMgr service = new WebQueryMgr(null);
            IList<BritezaGraphNode> lstFolder = service.QueryRelatedGraphNode(null, _CurNode.entity, "PdmParentDocumentRev");
            IList<BritezaGraphNode> lstPart = service.QueryRelatedGraphNode(null, _CurNode.entity, "PdmChildDocumentRev");
            foreach (BritezaGraphNode node in lstFolder)
            {
                // Parent links are recorded with the found node as parent and this revision as
                // child, keeping the parent's own relation.
                BritezaGraphNode newNode = RecycleObjectHelper.Recycle(node, _CurNode, node.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(newNode);
            }
            foreach (BritezaGraphNode node in lstPart)
            {
                // Child links reverse the roles of the loop above: this revision is the parent and
                // the found node is the child, still carrying the found node's relation.
                BritezaGraphNode newNode = RecycleObjectHelper.Recycle(_CurNode, node, node.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(newNode);
            }
        }
        /// <summary>
        /// Maps a PdmFolder or PlmPart parent, ignoring letter case, to its match relation; any
        /// other type throws, so restoring under another parent fails before any object is
        /// inserted.
        /// </summary>
        protected override IList<string> _GetMatchRelation(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmFolderDocument" };
            }
            else if (_strParentType.Equals("PlmPart", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmPartDocument" };
            }
            throw new System.Exception();
        }
        /// <summary>
        /// Restore treats records with this Cur_Type as the revision roots of the rebuilt graph.
        /// </summary>
        protected override string _GetType()
        {
            return "PdmDocumentRev";
        }
    }
}
