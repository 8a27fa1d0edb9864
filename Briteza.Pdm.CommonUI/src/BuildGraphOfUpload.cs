/*
 * Provides upload pipeline steps. Each is an IStepExecuteUpload whose Execute takes a BritezaGraph
 * and returns a graph for the next step. One step copies a given object's properties onto
 * same-named children of the first root. One prunes duplicate and unusable child nodes
 * recursively, one hands the graph to PdmUploadExtendControlHelper, and one validates the document
 * entities without changing the graph. Each step throws QUALEFENException when the graph is null
 * or has no roots, and the helper-based steps raise warning-level exceptions that carry the
 * helper's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.DataHandler;
using Briteza.Base.Global;
using Briteza.Pdm.Configuration;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 构建检入JrjGraph需要的实现
    /// </summary>
    class BuildGraphAddProp : IStepExecuteUpload
    {
        public BritezaObject m_jobjProp;
        /// <summary>
        /// Stores the object whose name selects the target nodes and whose properties are appended
        /// to them when Execute runs.
        /// </summary>
        public BuildGraphAddProp(BritezaObject _jobjProp)
        {
            m_jobjProp = _jobjProp;
        }

        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            if (_jgraph == null || _jgraph.roots.Count == 0) 
                throw new QUALEFENException(emErrorCodeLevel.LogicValidateError, "导入数据异常");

            BritezaGraphNode gnodeRoot = _jgraph.roots[0];
            if (gnodeRoot.children.Count == 0)
                throw new QUALEFENException(emErrorCodeLevel.LogicValidateError, "导入数据异常，请联系开发人员检查！");
            foreach (BritezaGraphNode gnodeChild in gnodeRoot.children)
            {
                // Only direct children of the first root are compared, by the name property
                // ignoring case, and every matching child gets the properties, not just the first.
                if(gnodeChild.entity.GetPropVal("name").Equals(m_jobjProp.GetPropVal("name"), StringComparison.CurrentCultureIgnoreCase))
                    gnodeChild.entity.AppendProp(m_jobjProp.properties, false);
            }
            return _jgraph;
        }
    }

    class BuildGraphByValidate : IStepExecuteUpload
    {
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            if (_jgraph == null || _jgraph.roots.Count == 0)
                throw new QUALEFENException(emErrorCodeLevel.LogicValidateError, "导入数据异常");
            //开始递归
            for (int i = _jgraph.roots.Count - 1; i >= 0; i--)
                _RecurseValidate(_jgraph.roots[i]);

            return _jgraph;
        }
        //递归验证 matchNodeId相同的剔除
        private void _RecurseValidate(BritezaGraphNode _jnode)
        {
            // Leaf nodes end the recursion. The set idAry is shared by both passes below, so a
            // matchedNodeId equal to a kept child's nodeId also counts as a duplicate.
            if (_jnode.children.Count == 0)
                return;
            HashSet<long> idAry = new HashSet<long>();
            // The first pass dedupes only unmatched children by nodeId; walking backwards keeps
            // the last occurrence, e.g. nodeIds [5,7,5] become [7,5].
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                if (_jnode.children[i].matchedNodeId != 0)
                    continue;
                long lnodeId = _jnode.children[i].nodeId;
                if (!idAry.Add(lnodeId))
                    _jnode.children.RemoveAt(i);
            }

            //剔除相同matchedNodeId
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                // PdmDocumentRev children lacking the *fullpath* property are removed whatever
                // their matchedNodeId, before any duplicate check on them.
                if (_jnode.children[i].entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) && !_jnode.children[i].entity.IsPropDefine("*fullpath*"))
                {
                    _jnode.children.RemoveAt(i);
                    continue;
                }
                if (_jnode.children[i].matchedNodeId == 0)
                    continue;
                long lmatchNodeId = _jnode.children[i].matchedNodeId;
                if (!idAry.Add(lmatchNodeId))
                    _jnode.children.RemoveAt(i);
            }
            // Recursion runs only on children that survived both passes, so a removed child's
            // whole subtree is dropped with it.
            foreach (BritezaGraphNode jnodeChild in _jnode.children)
                _RecurseValidate(jnodeChild);
        }
    }

    class BuildGraphExtendControl : IStepExecuteUpload
    {
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            string strError = "";
            if (_jgraph == null || _jgraph.roots.Count == 0)
                throw new QUALEFENException(emErrorCodeLevel.LogicValidateError, "导入数据异常");

            // The returned graph comes from the helper and may not be the instance passed in; any
            // non-empty error text aborts the pipeline as a warning.
            BritezaGraph jgraph = new PdmUploadExtendControlHelper().ExtendControl(_jgraph, out strError);
            if (!string.IsNullOrEmpty(strError))
                throw new QUALEFENException(emErrorCodeLevel.WanningAlert, strError);

            return jgraph;
        }
    }

    class BuildGraphCheckAllowable : IStepExecuteUpload
    {
        private bool m_bExtract;
        public BuildGraphCheckAllowable(bool _bExtract)
        {
            m_bExtract = _bExtract;
        }
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            // Collecting the entities also performs the null or empty graph check, so it runs
            // before any validation.
            IList<BritezaObject> lstJobj = _GetAllJobjDoc(_jgraph);

            string strError;
            //验证是否授权
            if (!PdmUploadValidateHelper.ValidatePropOnlyForce(lstJobj, out strError))
                throw new QUALEFENException(emErrorCodeLevel.WanningAlert, strError);

            //如果是卸码且是集成设计的文件，判断
            if (m_bExtract)
            {
                //插件
                IList<BritezaObject> lstJobjLocked = lstJobj.Where(o => Briteza.Pdm.EngineIntegration.IntegrationInfo.IsSupportIntegration(o.GetPropVal("name"), "Extract")).ToList();
                // Only entities whose name the integration layer supports for Extract are
                // rechecked, this time with the non-forced validation.
                if (!PdmUploadValidateHelper.ValidatePropWithoutForce(lstJobjLocked, out strError))
                    throw new QUALEFENException(emErrorCodeLevel.WanningAlert, strError);
            }
            return _jgraph;
        }

        private IList<BritezaObject> _GetAllJobjDoc(BritezaGraph _jgraph)
        {
            if (_jgraph == null || _jgraph.roots.Count == 0)
                throw new QUALEFENException(emErrorCodeLevel.LogicValidateError, "导入数据异常");

            // Folder nodes and nodes whose strategy has bit 4, 8 or 1024 set are skipped; the
            // remaining entities are returned in GetAllNodes order.
            return _jgraph.GetAllNodes().Where(o => { if (o.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)) return false; if ((o.strategy & 4) != 0 || (o.strategy & 1024) != 0 || (o.strategy & 8) != 0) return false; return true; }).Select(o => o.entity).ToList<BritezaObject>();
        }
    }

}
