/*
 * Recycles a node together with its parent link as a single record, using the instance's group id
 * and extend value.
 */
using Briteza.Base.Object;
using BRITEZA.Base.Configuration;
using System;
using System.Collections.Generic;
using Briteza.Pdm.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    class RecycleObj_ObjAndLink : BaseRecycleObj
    {
        public RecycleObj_ObjAndLink(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }

        protected override IList<BritezaGraphNode> _AssemblyData(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode)
        {
            List<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(_ParNode, _CurNode, _CurNode.relation, m_strGroupId, m_strExtend, true, true);
            lstNode.Add(nodeData);
            return lstNode;
        }

        /// <summary>
        /// Restoring through this type throws for any input, including an empty list.
        /// </summary>
        protected override IList<BritezaGraphNode> _AssemblyRestoreData(IList<BritezaObject> _lstObj)
        {
            throw new System.Exception();
        }
    }
}
