/*
 * Records and restores only the link between a parent and a node, never the node itself. Recycling
 * yields one record, or none when there is no parent or no relation. Restoring checks each stored
 * record against live data and turns it into a node that carries the stored link.
 */
using Briteza.Base.Object;
using BRITEZA.Base.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Briteza.Pdm.CommonUI
{
    class RecycleObj_OnlyLink : BaseRecycleObj
    {
        public RecycleObj_OnlyLink(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }

        protected override IList<BritezaGraphNode> _AssemblyData(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode)
        {
            IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            // With no parent or no relation there is no link to record, so an empty list is
            // returned instead of an error.
            if (_ParNode == null || _CurNode.relation == null)
            {
                return lstNode;
            }
            BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(_ParNode, _CurNode, _CurNode.relation, m_strGroupId, m_strExtend, false, true);
            lstNode.Add(nodeData);
            return lstNode;
        }

        /// <summary>
        /// For every record, both ends must still exist and the link itself must not. The first
        /// record that breaks this throws, and no nodes are returned, not even for records already
        /// checked.
        /// </summary>
        protected override IList<BritezaGraphNode> _AssemblyRestoreData(IList<BritezaObject> _lstObj)
        {
            IList<BritezaGraphNode> lstNodes = new List<BritezaGraphNode>();
            foreach (BritezaObject obj in _lstObj)
            {
                //判断当前对象是否存在
                BritezaObject objCurNode = RecycleObjectHelper.CheckObjExist(obj.GetLongPropVal("Cur_Objid"), obj.GetPropVal("Cur_Type"));
                if (objCurNode == null)
                {
                    throw new System.Exception("当前对象不存在");
                }
                //判断父对象是否存在
                BritezaObject oldParentNode = RecycleObjectHelper.CheckObjExist(obj.GetLongPropVal("Par_Objid"), obj.GetPropVal("Par_Type"));
                if (oldParentNode == null)
                {
                    throw new System.Exception("当前父对象不存在");
                }
                //判断关系是否存在
                BritezaObject oldLinkNode = RecycleObjectHelper.CheckObjExist(obj.GetLongPropVal("Link_Objid"), obj.GetPropVal("Link_Type"));
                if (oldLinkNode != null)
                {
                    throw new System.Exception("当前关系已存在");
                }

                // The node reuses the stored Cur_ id and type that the check above found to exist;
                // the link gets side A from the Par_ fields and side B from the Cur_ fields.
                BritezaGraphNode objLinkNode = new BritezaGraphNode();
                objLinkNode.entity = new BritezaObject();
                objLinkNode.entity.id = obj.GetLongPropVal("Cur_Objid");
                objLinkNode.entity.type = obj.GetPropVal("Cur_Type");
                objLinkNode.entity.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(obj.GetPropVal("Cur_Props"));
                objLinkNode.relation = new BritezaLink();
                objLinkNode.relation.lId = obj.GetLongPropVal("Link_Objid");
                objLinkNode.relation.lType = obj.GetPropVal("Link_Type");
                objLinkNode.relation.properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(obj.GetPropVal("Link_Props"));
                objLinkNode.strategy = (int)SaveEntityStrategy.DontCareAndCreateIfNoSame;
                objLinkNode.relation.aClassType = obj.GetPropVal("Par_Type");
                objLinkNode.relation.objIdA = obj.GetLongPropVal("Par_Objid");
                objLinkNode.relation.bClassType = obj.GetPropVal("Cur_Type");
                objLinkNode.relation.objIdB = obj.GetLongPropVal("Cur_Objid");

                lstNodes.Add(objLinkNode);
            }
            return lstNodes;
        }
    }
}
