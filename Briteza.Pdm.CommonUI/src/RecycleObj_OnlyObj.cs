/*
 * Builds the graph nodes for recycling only the current object, with no relations, by overriding
 * the BaseRecycleObj hooks. When a deletion is recorded, a supplied parent yields an empty list,
 * and otherwise the result is a single node from RecycleObjectHelper.Recycle for the current node
 * alone. When restoring, each object is rebuilt from its stored Cur_Objid, Cur_Type and Cur_Props
 * values, and the whole batch is refused if any of those objects already exists.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.Global;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 此类为界面功能的辅助类，供删除对象恢复后 回执表单模版显示时ctrl中使用（其他模版不刷新）
    /// </summary>
    internal class RecycleObj_OnlyObj : BaseRecycleObj
    {
        public RecycleObj_OnlyObj(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
            : base(_ParNode, _CurNode, _strExtend)
        {

        }
        #region BaseRecycleObj
        protected override IList<BritezaGraphNode> _AssemblyData(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode)
        {
            IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            // Only a call with a null parent produces a node, so any non-null parent returns an
            // empty list.
            if (_ParNode != null)
            {
                return lstNode;
            }
            BritezaGraphNode nodeData = RecycleObjectHelper.Recycle(null, _CurNode, null, m_strGroupId, m_strExtend, true, true);
            lstNode.Add(nodeData);
            return lstNode;
        }

        protected override IList<BritezaGraphNode> _AssemblyRestoreData(IList<BritezaObject> _lstObj)
        {
            IList<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            foreach (var item in _lstObj)
            {
                // The existence check runs before each node is built, so one existing object
                // throws and drops every node built so far, and no partial list is returned.
                if (RecycleObjectHelper.CheckObjExist(item.GetLongPropVal("Cur_Objid"), item.GetPropVal("Cur_Type")) != null)
                {
                    throw new Exception("当前对象已存在");
                }
                BritezaGraphNode node = new BritezaGraphNode
                {
                    entity = new BritezaObject()
                };
                node.entity.id = item.GetLongPropVal("Cur_Objid");
                node.entity.type = item.GetPropVal("Cur_Type");
                // Cur_Props holds the object's properties as a JSON object with string keys and
                // string values.
                node.entity.properties = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(item.GetPropVal("Cur_Props"));
                node.strategy = BritezaGraphNode.BrowseStrategy.BROWSETREESTRATEGY_ONLY_OBJECT | BritezaGraphNode.BrowseStrategy.BROWSETREESTRATEGY_ALL_PROPERTY;
                lstNode.Add(node);
            }
            return lstNode;
        }
        #endregion
    }
}
