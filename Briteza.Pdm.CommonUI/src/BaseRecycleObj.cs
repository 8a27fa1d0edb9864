/*
 * Base class for per-type recycle handlers. A subclass supplies _AssemblyData, which turns a
 * parent and current node into graph nodes for a batch, and _AssemblyRestoreData, which builds the
 * nodes that bring recycled objects back. RecycleObj and RecycleLstObj set m_strGroupId before
 * each _AssemblyData call, so the subclass reads the group id fetched for the object it is
 * building. The batch path fetches a new id for every object and merges the results with Union.
 * RestoreObj adds cascading-delete nodes for the given records to the subclass's restore nodes and
 * sends all of them in one BatchDo call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;

using Briteza.Base.WebServiceMgr;
using Briteza.Base.DataHandler;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 对象回收抽象类
    /// </summary>
    public abstract class BaseRecycleObj
    {
        /// <summary>
        /// Parent node used by every _AssemblyData call, including the call for each element of a
        /// batch.
        /// </summary>
        protected BritezaGraphNode m_ParNode;
        protected BritezaGraphNode m_CurNode;
        protected string m_strExtend;
        /// <summary>
        /// Group id for the object currently being assembled; it is empty until _CreateGroupId runs
        /// and is replaced on each call.
        /// </summary>
        protected string m_strGroupId = "";

        /// <summary>
        /// 组装数据
        /// </summary>
        /// <param name="_ParNode"></param>
        /// <param name="_CurNode"></param>
        /// <returns></returns>
        protected abstract IList<BritezaGraphNode> _AssemblyData(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode);

        /// <summary>
        /// 组装还原的数据
        /// </summary>
        /// <param name="_lstObj"></param>
        /// <returns></returns>
        protected abstract IList<BritezaGraphNode> _AssemblyRestoreData(IList<BritezaObject> _lstObj);

        public BaseRecycleObj(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend)
        {
            this.m_ParNode = _ParNode;
            this.m_CurNode = _CurNode;
            this.m_strExtend = _strExtend;
        }

        /// <summary>
        /// 回收对象
        /// </summary>
        /// <returns></returns>
        public IList<BritezaGraphNode> RecycleObj()
        {
            IList<BritezaGraphNode> lstBatchData = new List<BritezaGraphNode>();

            //生成回收组ID
            _CreateGroupId();

            // _CreateGroupId has already run at this point, so m_strGroupId is set when the
            // subclass builds its records.
            return _AssemblyData(m_ParNode, m_CurNode);
        }

        /// <summary>
        /// 批量回收对象
        /// </summary>
        /// <param name="_lstNode"></param>
        /// <returns></returns>
        public IList<BritezaGraphNode> RecycleLstObj(IList<BritezaGraphNode> _lstNode)
        {
            IList<BritezaGraphNode> lstBatchData = new List<BritezaGraphNode>();

            // The type of m_CurNode is the reference. If any node in the list differs from it, the
            // whole batch is rejected before any data is built. An empty list passes and returns
            // an empty result.
            _CheckType(_lstNode, m_CurNode.entity.type);

            foreach (BritezaGraphNode nodeCur in _lstNode)
            {
                //生成回收组ID
                _CreateGroupId();
                // _AssemblyData sees m_strGroupId as it was just fetched for this nodeCur, so each
                // object's records carry the id fetched for that object.
                IList<BritezaGraphNode> lstNode = _AssemblyData(m_ParNode, nodeCur);
                // Union merges these nodes into the list built so far and drops nodes equal to
                // ones already present, so a node produced for two objects appears only once.
                // Order follows first appearance.
                lstBatchData = lstBatchData.Union(lstNode).ToList();
            }
            return lstBatchData;
        }

        /// <summary>
        /// 校验回收的对象类型，必须一致
        /// </summary>
        /// <param name="_lstNode"></param>
        /// <param name="_strType"></param>
        private void _CheckType(IList<BritezaGraphNode> _lstNode, string _strType)
        {
            foreach (BritezaGraphNode nodeCur in _lstNode)
            {
                // The comparison uses the current culture and ignores case, so "PdmDocumentRev"
                // and "pdmdocumentrev" count as the same type.
                if (!nodeCur.entity.type.Equals(_strType, StringComparison.CurrentCultureIgnoreCase))
                {
                    throw new ITMException(-1, "批量传入的对象类型不一致", "_CheckTyep");
                }
            }
        }

        /// <summary>
        /// 生成回收组ID
        /// </summary>
        private void _CreateGroupId()
        {
            string strDateTime = SysWebCommonModulesMgr.FlowCodeRequire("Recycle", 0, 4, 1, "9999");

            // The value returned by FlowCodeRequire for the "Recycle" key gets a prefix, so a
            // result X gives the group id "Recycle_X".
            string strNewId = string.Format("{0}_{1}", "Recycle", strDateTime);
            m_strGroupId = strNewId;
        }

        /// <summary>
        /// 还原对象
        /// </summary>
        /// <param name="_lstObj"></param>
        public void RestoreObj(IList<BritezaObject> _lstObj)
        {
            // The subclass builds the nodes that recreate the objects before any deletion nodes
            // are added.
            IList<BritezaGraphNode> restoreData = _AssemblyRestoreData(_lstObj);

            IList<BritezaGraphNode> _lstRecycleData = new List<BritezaGraphNode>();

            foreach (BritezaObject obj in _lstObj)
            {
                BritezaGraphNode node = new BritezaGraphNode();
                node.entity = obj;
                // Each record passed in is marked for cascading delete, so it is removed in the
                // same batch that restores it.
                node.strategy = (int)WebPersistenceMgr.DoActionType.DELETE_CASADING;

                _lstRecycleData.Add(node);

            }



            BritezaGraph graph = new BritezaGraph();
            // Restore nodes go in first and deletion nodes after them, all as roots of a single
            // graph.
            graph.roots.AddRange(restoreData);
            graph.roots.AddRange(_lstRecycleData);

            WebPersistenceMgr mgr = new WebPersistenceMgr(null);

            mgr.BatchDo(null, graph, true);
        }
    }
}
