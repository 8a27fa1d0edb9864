using System;
using System.Collections.Generic;
using System.Linq;

using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.CommonUI;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.ObjectRef.Config;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebServiceMgr;

using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Pdm.Assistant;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// DoExecture is the public entry point, and each abstract member is called from it or from the
    /// steps it builds.
    /// </summary>
    public abstract class AbstractCheckin
    {
        /// <summary>
        /// The form handed to the fixed upload and remove steps, and passed as the first
        /// constructor argument of every custom step created by reflection.
        /// </summary>
        public BritezaForm m_frm;
        // constructor
        protected AbstractCheckin() { }
        // attribute

        /// <summary>
        /// 自动检入配置
        /// </summary>
        protected abstract string m_autoCheckinCfg { get; }

        /// <summary>
        /// 自动检入配置(需要重新抽取)
        /// </summary>
        protected abstract string m_autoCheckin_WithExtractCfg { get; }

        /// <summary>
        /// 导入的doc类型
        /// </summary>
        protected abstract string m_strDocType { get; }
        // method

        /// <summary>
        /// 做自动检入操作
        /// </summary>
        /// <param name="_lstJnode"></param>
        protected abstract void _DoCheckin(IList<BritezaGraphNode> _lstJnode);
        /// <summary>
        /// 做自动检入升版操作
        /// </summary>
        /// <param name="_lstJnode"></param>
        protected abstract void _DoCheckinRev(IList<BritezaGraphNode> _lstJnode);
        /// <summary>
        /// 自动取消检出操作
        /// </summary>
        /// <param name="_lstJnode"></param>
        protected abstract void _DoAbortCheckout(IList<BritezaGraphNode> _lstJnode);
        /// <summary>
        /// 自动取消检出升版操作
        /// </summary>
        /// <param name="_lstJnode"></param>
        protected abstract void _DoAbortCheckoutRev(IList<BritezaGraphNode> _lstJnode);
        /// <summary>
        /// 获取不同关联关系下检入合并策略对象
        /// </summary>
        /// <param name="_strParentType"></param>
        /// <returns></returns>
        protected abstract AbstractDoCheckin_MegerStrategy _GetCheckinMergeStrategy(string _strParentType);

        /// <summary>
        /// Each node lands in at most one list, and any flag/lifestate pair other than the three
        /// handled ones (for example flag 1 with lifestate 2, or flag 5) is skipped without notice.
        /// The batches then run in a fixed order: check-in, abort checkout, abort revision
        /// checkout. An empty batch is never passed on.
        /// </summary>
        public virtual void DoExecture(IList<BritezaGraphNode> _lstJnode)
        {
            //0：进行检入操作；
            //1：lifestate等于1则进行取消检出操作；
            //3：lifestate等于3则进行取消检出升版操作；
            IList<BritezaGraphNode> checkin = new List<BritezaGraphNode>();//检入的doc节点集合
            IList<BritezaGraphNode> abortcheckout = new List<BritezaGraphNode>();//取消检出doc节点集合
            // Holds nodes with flag 1 and lifestate 3, and is handed to _DoAbortCheckoutRev.
            IList<BritezaGraphNode> checkinrev = new List<BritezaGraphNode>();//取消检出升版doc节点集合
            foreach (BritezaGraphNode jnode in _lstJnode)
            {
                // Flag 0 sends a node to check-in whatever its LifeState; only flag 1 looks at
                // LifeState.
                int flag = jnode.entity.GetIntPropVal("*AutoCheckinAction*");
                int lifestate = jnode.entity.GetIntPropVal("LifeState");
                if (flag == 0)
                {
                    checkin.Add(jnode);
                    continue;
                }
                if (flag == 1 && lifestate == 1)
                {
                    abortcheckout.Add(jnode);
                    continue;
                }
                if (flag == 1 && lifestate == 3)
                {
                    checkinrev.Add(jnode);
                    continue;
                }
            }
            if (checkin.Count > 0)
            {
                // The list passed here is never empty, which matters because the check-in path
                // reads NeedReExtract from the first node only. That one value picks the step
                // configuration for the whole batch.
                _DoDataExecuteForCheckin(checkin);
            }
            if (abortcheckout.Count > 0)
            {
                _DoAbortCheckout(abortcheckout);
            }
            if (checkinrev.Count > 0)
            {
                _DoAbortCheckoutRev(checkinrev);
            }
        }
        #region 检入操作
        //检入操作
        protected virtual void _DoDataExecuteForCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            //判断节点是否需要重新抽取
            bool bReExtract = _lstJnode[0].entity.GetBoolPropVal("*NeedReExtract*");
            //(1)将_lstJnode中的检入对象先进行分组
            HashSet<long> hsJnodeID = new HashSet<long>(_lstJnode.Select(o => o.entity.id));
            // Only nodes with a parent link take part, so a node without one never reaches the
            // pipeline. Parent types compare case-insensitively, so "PdmFolder" and "pdmfolder"
            // share one group.
            var vv1 = _lstJnode.Where(o => o.GetParentObjLink() != null).GroupBy(
                o => o.GetParentObjLink().entity.type, StringComparer.OrdinalIgnoreCase);

            Dictionary<string, IList<BritezaGraphNode>> dictLst = new Dictionary<string, IList<BritezaGraphNode>>(
                StringComparer.OrdinalIgnoreCase);
            foreach (var vv in vv1)
            {
                string strType = vv.Key;
                // Drops nodes whose parent is itself in this batch, then groups the rest by parent
                // id. Example: A and B under parent 7 (outside the batch) and C under A give one
                // group, 7 -> {A, B}, and C is left out here.
                var vv2 = from o in vv where
                          !hsJnodeID.Contains(o.GetParentObjLink().entity.id) 
                          group o by o.GetParentObjLink().entity.id;
                // A type whose nodes all have parents inside the batch yields no groups and gets
                // no dictionary entry.
                if (vv2.Count() == 0) continue;
                IList<BritezaGraphNode> l = new List<BritezaGraphNode>();
                foreach (var vv22 in vv2)
                {
                    BritezaGraphNode jnode = new BritezaGraphNode();
                    jnode.entity = new BritezaObject(vv22.Key, strType);
                    jnode.children = vv22.ToList();
                    l.Add(jnode);
                }
                dictLst[strType] = l;
            }
            //(2)对各个类型进行合并操作
            //先对分组后的节点进行合并，以便过滤处理
            BritezaGraph jgraph = new BritezaGraph();
            // Each parent type gets its own step list, because the merge strategy inside it
            // depends on that type.
            foreach (KeyValuePair<string, IList<BritezaGraphNode>> vv in dictLst)
            {
                // 1.得出相应的合并策略类
                IList<IStepDoUpload> _lstSteps = _GetSteps(bReExtract, vv.Key);
                // 2.按策略执行操作
                BritezaGraph jgraphForTmp = new BritezaGraph();
                jgraphForTmp.roots = vv.Value.ToList();
                foreach (IStepDoUpload step in _lstSteps)
                {
                    // Each step receives the previous step's graph, and the graph it returns
                    // replaces it, so step order matters.
                    jgraphForTmp = step.DoExecute(jgraphForTmp, null);
                }
                // 3.合并结果
                jgraph.roots.AddRange(jgraphForTmp.roots);
            }
            //(3)对节点的状态信息按结果进行检入、检入升版操作
            WebQueryMgr wqm = new WebQueryMgr(null);
            // Collects m_strDocType nodes from the merged graph, removes duplicates and keeps only
            // those with a non-empty md5. Nodes without md5 are not checked in here but are still
            // saved by the batch call below.
            IList<BritezaGraphNode> lstJnodeForCheckin = jgraph.GetNodesByClass(
                m_strDocType).Distinct().Where(o => !String.IsNullOrEmpty(o.entity.GetPropVal("md5"))).ToList();
            if (lstJnodeForCheckin.Count > 0)
            {
                // Reloads lifestate from the server in one call. ToDictionary throws if the same
                // id comes back twice, and the indexer below throws for an id that did not come
                // back.
                Dictionary<long, int> dictLifestate = wqm.MultiLoad(
                    lstJnodeForCheckin.Select(o => new BritezaObject(o.entity.id, o.entity.type)).ToList()).ToDictionary(
                    o => o.id, o => o.GetIntPropVal("lifestate")
                );
                foreach (BritezaGraphNode jnode in lstJnodeForCheckin)
                {
                    long lID = jnode.entity.id;
                    // Replaces the local lifestate with the server value, so the split below uses
                    // the current state rather than the one carried in the graph.
                    jnode.entity.SetIntPropVal("lifestate", dictLifestate[lID]);
                    // Removes revno and itrno, so neither value is carried into the hooks or the
                    // batch save.
                    jnode.entity.DelProp("revno");
                    jnode.entity.DelProp("itrno");
                }


                // Lifestate 1 goes to plain check-in and 3 to revision check-in. Any other value
                // is neither checked in nor revised, though the node stays in the graph.
                List<BritezaGraphNode> lstToCheckin = lstJnodeForCheckin.Where(o => o.entity.GetIntPropVal(
                    "lifestate") == 1).ToList();
                if (lstToCheckin.Count > 0)
                {
                    _DoCheckin(lstToCheckin);
                }
                List<BritezaGraphNode> lstToChckinRev = lstJnodeForCheckin.Where(o => o.entity.GetIntPropVal(
                    "lifestate") == 3).ToList();
                if (lstToChckinRev.Count > 0)
                {
                    _DoCheckinRev(lstToChckinRev);
                }
            }
            // Saves the whole merged graph, including nodes already handed to the hooks, only
            // after those hooks return.
            jgraph = new WebPersistenceMgr(null).BatchDo(null, jgraph, true);
        }

        /// <summary>
        /// 根据是否需要重新抽取获取相应的过程步骤
        /// </summary>
        /// <returns></returns>
        protected virtual IList<IStepDoUpload> _GetSteps(bool _bReExtract, string _strParentType)
        {
            // NeedReExtract selects the with-extract configuration; the parent type only affects
            // which merge strategy is used.
            string _strImportDocCfg = _bReExtract ? m_autoCheckin_WithExtractCfg : m_autoCheckinCfg;
            ImportDocCfg importDocCfg = SingletonBase<SingleImportDocCfg>.Instance.GetImportDocCfg(_strImportDocCfg);
            if (importDocCfg == null)
            {
                // Throws with warning level before any step for this parent type runs. Types
                // handled earlier in the caller's loop have already run their steps.
                throw new ITMException(emErrorCodeLevel.Warn,
                    string.Format("不存在配置[{0}]", _strImportDocCfg));
            }
            IList<IStepDoUpload> _lstSteps = new List<IStepDoUpload>();
            //import.xml中预设的steps
            if (importDocCfg != null && importDocCfg.PrevSteps != null)
            {
                // Configured pre-steps come first, in configuration order, and entries that yield
                // null are skipped.
                foreach (CustomClassCfg custcfg in importDocCfg.PrevSteps)
                {
                    BaseStepDoUpload step = _GetSteps(custcfg);
                    if (step != null)
                    {
                        _lstSteps.Add(step);
                    }
                }
            }
            //下一步操作是默认的，必须有
            _lstSteps.Add(new DoUpload_Upload(m_strDocType, m_frm));
            // These three fixed steps always sit between the pre-steps and post-steps: upload, the
            // merge strategy for the parent type, then removal of documents that were not
            // uploaded.
            _lstSteps.Add(_GetCheckinMergeStrategy(_strParentType));
            _lstSteps.Add(new DoUpload_RemoveNotUploadDoc(m_strDocType, m_frm));
            //import.xml中定制的steps
            if (importDocCfg != null && importDocCfg.NextSteps != null)
            {
                // Post-steps come last, after the fixed steps.
                foreach (CustomClassCfg custcfg in importDocCfg.NextSteps)
                {
                    BaseStepDoUpload step = _GetSteps(custcfg);
                    if (step != null)
                    {
                        _lstSteps.Add(step);
                    }
                }
            }
            return _lstSteps;
        }
        /// <summary>
        /// 获取步骤对象
        /// </summary>
        /// <param name="_cfg"></param>
        /// <returns></returns>
        private BaseStepDoUpload _GetSteps(CustomClassCfg _cfg)
        {
            // A null configuration entry yields null, which the caller skips; every other failure
            // throws.
            if (_cfg == null)
            {
                return null;
            }

            Dictionary<string, Object> dictOpt = new Dictionary<string, Object>();
            try
            {
                // The custom class is created with seven positional arguments in this order: form,
                // empty string, doc type, null, an empty option dictionary, ExtendFlag, Param.
                Object objCoCalss = ReflectHelper.CreateCoClass(
                    _cfg.AssemblyName, _cfg.ClassName,
                    new object[] { m_frm, "", m_strDocType, null,
                        dictOpt, _cfg.ExtendFlag, _cfg.Param });
                if (objCoCalss == null)
                {
                    throw new ITMException(emErrorCodeLevel.Error,
                        string.Format("无法创建自定义操作类[{0}]", _cfg.ClassName));
                }
                BaseStepDoUpload fieldFilterCustomObj = objCoCalss as BaseStepDoUpload;
                if (!(objCoCalss is BaseStepDoUpload))
                {
                    // This exception is passed on to the caller, so a class of the wrong type stops
                    // the check-in with an error like any failed creation.
                    throw new ITMException(emErrorCodeLevel.Error,
                        "自定义操作类必须继承[BaseStepDoUpload]");
                }
                return fieldFilterCustomObj;
            }
            catch (Exception)
            {
                // Any creation failure is passed on to the caller. Check-in does not go on without
                // that step.
                throw;
            }
        }
        #endregion


    }
}
