/*
 * Binds the shared document flow to Capp document revisions through PdmWebDRDocumentCappMgr and
 * the "PdmCappDocumentItrComp" file role. There is no _GetOtherRelation override, so recycling
 * records only the revision chain, its iterations and their files.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public class RecycleObj_PdmCappDocumentRev : RecycleObj_Doc
    {
        public RecycleObj_PdmCappDocumentRev(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }
        protected override int _DocGetReferenceInfoCount(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetReferenceInfoCount(_CurNode, false);
        }

        protected override IList<BritezaGraphNode> _DocGetPrevRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetPrevRev(_CurNode.entity.id);
        }

        protected override IList<BritezaGraphNode> _DocGetPostRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetPostRev(_CurNode.entity.id);
        }

        protected override IList<BritezaGraphNode> _DocGetAllItr(BritezaGraphNode _nodeRev)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetAllItr(_nodeRev.entity.id);
        }

        protected override string _GetRoleA_DocItrFile()
        {
            return "PdmCappDocumentItrComp";
        }

        /// <summary>
        /// Maps a PdmFolder or PlmPart parent, ignoring letter case, to its match relation; any
        /// other parent type throws and the restore stops.
        /// </summary>
        protected override IList<string> _GetMatchRelation(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmFolderCappDocument" };
            }
            else if (_strParentType.Equals("PlmPart", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmPartCappDocument" };
            }
            throw new System.Exception();
        }

        /// <summary>
        /// Restore treats records with this Cur_Type as the revision roots of the rebuilt graph.
        /// </summary>
        protected override string _GetType()
        {
            return "PdmCappDocumentRev";
        }
    }
}
