/*
 * Supplies the drawing-revision details that RecycleObj_Doc asks for through its overrides.
 * Reference counts, previous and later revisions, and iterations come from PdmWebDRDrawingMgr
 * calls on the current node or its id, alongside the PdmDrawingItrComp role name and the
 * PdmDrawingRev type name. The parent and child drawing links of the revision are also recorded,
 * each as a node from RecycleObjectHelper.Recycle appended to the caller's list. The relation that
 * ties the revision to its container depends on whether the container is a folder or a part.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.Global;
using System.Windows.Forms;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PdmDrawingRev对象删除,恢复用工具类
    /// </summary>
    public class RecycleObj_PdmDrawingRev : RecycleObj_Doc
    {
        public RecycleObj_PdmDrawingRev(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }
        #region RecycleObj_Doc
        protected override int _DocGetReferenceInfoCount(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDrawingMgr.DrawingGetReferenceInfoCount(_CurNode, false);
        }
        protected override IList<BritezaGraphNode> _DocGetPrevRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDrawingMgr.DrawingGetPrevRev(_CurNode.entity.id);
        }
        protected override IList<BritezaGraphNode> _DocGetPostRev(BritezaGraphNode _CurNode)
        {
            return PdmWebDRDrawingMgr.DrawingGetPostRev(_CurNode.entity.id);
        }
        protected override IList<BritezaGraphNode> _DocGetAllItr(BritezaGraphNode _nodeRev)
        {
            return PdmWebDRDrawingMgr.DrawingGetAllItr(_nodeRev.entity.id);
        }
        protected override string _GetRoleA_DocItrFile()
        {
            return "PdmDrawingItrComp";
        }
        protected override void _GetOtherRelation(BritezaGraphNode _CurNode, IList<BritezaGraphNode> _lstReturn)
        {
            // Related drawings are queried once per direction on the current entity, so the parent
            // links and the child links come back as two separate lists.
            WebQueryMgr QueryMgr = new WebQueryMgr(null);
            //PdmParentDrawingRev
            //PdmChildDrawingRev
            IList<BritezaGraphNode> lstNodeParent = QueryMgr.QueryRelatedGraphNode(null, _CurNode.entity, "PdmParentDrawingRev", null, null, false);
            IList<BritezaGraphNode> lstNodeChild = QueryMgr.QueryRelatedGraphNode(null, _CurNode.entity, "PdmChildDrawingRev", null, null, false);
            // The caller's list is filled in place rather than returned, with parent links first
            // and child links after them.
            foreach (var item in lstNodeParent)
            {
                // For a parent drawing, the parent is the related item and the current revision is
                // the child, and the parent's own relation is recorded.
                BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(item, _CurNode, item.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(nodeData);
            }
            // For a child drawing the roles are reversed: the current revision is the parent, and
            // the child's own relation is recorded.
            foreach (var item in lstNodeChild)
            {
                BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(_CurNode, item, item.relation, m_strGroupId, m_strExtend, false, false);
                _lstReturn.Add(nodeData);
            }
        }
        protected override IList<string> _GetMatchRelation(string _strParentType)
        {
            // Matching ignores case, so "pdmfolder" maps to PdmFolderDrawing just as "PdmFolder"
            // does, and a null type throws NullReferenceException from the Equals call.
            if (_strParentType.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmFolderDrawing" };
            }
            else if (_strParentType.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                return new List<string> { "PdmPartDrawing" };
            }
            // Any parent type other than a folder or a part throws a plain Exception with no
            // message.
            throw new Exception();
        }
        protected override string _GetType()
        {
            return "PdmDrawingRev";
        }
        #endregion
    }
}
