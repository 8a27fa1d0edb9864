/*
 * Entry point that picks a recycle handler from configuration and runs it. RecycleByCfg looks up a
 * config node by m_strExtend and m_strType, creates the named class by reflection with the parent
 * node, current node and extend string, and requires it to derive from BaseRecycleObj. RecycleData
 * and RecycleBatchData first check that the current node's type appears in the EnableRecycleObject
 * system parameter, and return null when it does not. Otherwise they return nodes that BatchDo
 * persists. RestoreData skips this check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 对象回收站
    ///     采用配置化思路实现
    /// </summary>
    public class RecycleBin
    {
        protected BritezaGraphNode m_ParNode;
        protected BritezaGraphNode m_CurNode;
        protected string m_strExtend;
        protected string m_strType;


        public RecycleBin(BritezaGraphNode _ParNode, BritezaGraphNode _CurNode, string _strExtend, string _strType)
        {
            this.m_ParNode = _ParNode;
            this.m_CurNode = _CurNode;
            this.m_strExtend = _strExtend;
            m_strType = _strType;
        }

        /// <summary>
        /// Leaves both nodes null. The recycle methods read m_CurNode.entity in
        /// _CheckObjEnableRecycle, so this form fits RestoreData.
        /// </summary>
        public RecycleBin(string _strExtend, string _strType)
        {
            this.m_strExtend = _strExtend;
            m_strType = _strType;
        }

        /// <summary>
        /// 回收对象数据，返回batch的对象
        /// </summary>
        /// <returns></returns>
        public IList<BritezaGraphNode> RecycleData()
        {
            //检测该对象是否允许回收
            if (!_CheckObjEnableRecycle())
            {
                // Null, not an empty list, means recycling is not enabled for this type. BatchDo
                // accepts null and does nothing.
                return null;
            }

            return RecycleByCfg().RecycleObj();
        }


        /// <summary>
        /// 回收对象数据，返回batch的对象
        /// </summary>
        /// <returns></returns>
        public IList<BritezaGraphNode> RecycleBatchData(IList<BritezaGraphNode> _lstNode)
        {
            //检测该对象是否允许回收
            if (!_CheckObjEnableRecycle())
            {
                return null;
            }

            // Only m_CurNode's type is checked against the parameter. The list items are compared
            // to that type later, in RecycleLstObj.
            return RecycleByCfg().RecycleLstObj(_lstNode);
        }

        /// <summary>
        /// 对该对象回收类型进行校验，是否启用
        /// </summary>
        /// <returns></returns>
        private bool _CheckObjEnableRecycle()
        {
            bool bEnable = false;

            string strEnableObjs = SysSystemParameterHelper.GetAppStringParameter("Sys", "EnableRecycleObject");

            // This is a case-insensitive substring test on the parameter text. A listed
            // "PdmDocumentRev" therefore also enables any type name contained in it, such as
            // "DocumentRev".
            if (strEnableObjs.ToLower().Contains(m_CurNode.entity.type.ToLower()))
            {
                bEnable = true;
            }
            return bEnable;
        }

        /// <summary>
        /// 批量执行
        /// </summary>
        /// <param name="_lstResult"></param>
        public void BatchDo(IList<BritezaGraphNode> _lstResult)
        {
            if (_lstResult == null || _lstResult.Count == 0)
            {
                return;
            }

            BritezaGraph graph = new BritezaGraph();
            graph.roots.AddRange(_lstResult);

            Briteza.Base.WebServiceMgr.WebPersistenceMgr mgr = new Base.WebServiceMgr.WebPersistenceMgr(null);

            // All nodes are sent in one BatchDo call as roots of a single graph.
            mgr.BatchDo(null, graph, true);
        }

        /// <summary>
        /// 还原对象
        /// </summary>
        /// <param name="_lstObj"></param>
        public void RestoreData(IList<BritezaObject> _lstObj)
        {
            RecycleByCfg().RestoreObj(_lstObj);
        }

        /// <summary>
        /// 通过配置，创建对应的回收类
        /// </summary>
        private BaseRecycleObj RecycleByCfg()
        {
            // The config is keyed by both the extend string and the type given to the constructor.
            BritezaGraphNode graphNode = SingleRecycleObjCfg.Instance.GetCfg(m_strExtend, m_strType);

            if (graphNode == null)
            {
                throw new Exception("回收配置文件未进行该类型的配置");
            }

            // These three arguments must match a constructor of the configured class, in the same
            // order as BaseRecycleObj's constructor.
            object obj = ReflectHelper.CreateCoClass(graphNode.entity.GetPropVal("assemblyname"),
                 graphNode.entity.GetPropVal("classname"), new object[] { m_ParNode, m_CurNode, m_strExtend });
            if (obj is BaseRecycleObj)
            {
                return (BaseRecycleObj)obj;
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.EXCEPTION, "自定义操作类必须继承[BaseRecycleObj]");
            }
        }
    }
}
