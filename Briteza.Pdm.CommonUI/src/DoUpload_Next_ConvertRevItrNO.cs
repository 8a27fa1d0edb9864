/*
 * Writes configurable custom revision and iteration values onto the revision nodes of the upload
 * graph. Configuration comes from the SingleCustomRevItrCfg singleton; when it is null the graph
 * passes through untouched. For each node whose entity type ends in "rev", the node's numbers go
 * to CommonFunction.CalculateCustemRevItr with the configured start values, revision map and
 * extend flag. The two results are stored under property names taken from the configuration, and
 * the same graph instance goes on to the next step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Configuration;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonDataInfo;
using Briteza.Pdm.Assistant;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.EngineIntegration;

namespace Briteza.Pdm.CommonUI
{
    //自定义 版本/迭代号
    internal class DoUpload_Next_ConvertRevItrNO : BaseStepDoUpload
    {
        public DoUpload_Next_ConvertRevItrNO(BritezaForm _frm, string _strFolderType, string _strDocType, Object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
        }

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // An empty graph from the previous step is raised as a chain error instead of being
            // passed along.
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "链式数据异常，在步骤[DoUpload_Next_SetDocProp]的前置步骤返回结果为空！请联系开发人员！");
            }

            CustomRevItrCfg revItrCfg = SingletonBase<SingleCustomRevItrCfg>.Instance.CustomCfg;

            if (revItrCfg != null)
            {
                string strRevNo, strItrNo, strCustomRev = null, strCustomItr = null;

                // The suffix test ignores case, so a type such as PdmDrawingRev qualifies while
                // other nodes are left unchanged.
                foreach (BritezaGraphNode jgn in _jgraph.GetAllNodes().Where(o=>o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase)))
                { 
                    //计算自定义版本/迭代
                    strRevNo = jgn.entity.GetPropVal("RevNo");
                    strItrNo = jgn.entity.GetPropVal("ItrNo");

                    // If either number is missing, both are reset together, so the calculation
                    // starts from iteration A.1.
                    if (string.IsNullOrEmpty(strRevNo) || string.IsNullOrEmpty(strItrNo))
                    {
                        //设计软件第一版并不一定是A.1，可能是A.A等；不管是怎样的升级模型，在此做一下处理：将第一版设置成A.1
                        strRevNo = "A";
                        strItrNo = "A.1";
                    }

                    // Only the iteration number is passed in; the custom revision and iteration
                    // both come back through the out parameters.
                    CommonFunction.CalculateCustemRevItr(
                        strItrNo,
                        revItrCfg.startRev,
                        revItrCfg.startItr,
                        revItrCfg.mapRev,
                        revItrCfg.extendRevFlag,
                        out strCustomRev,
                        out strCustomItr);

                    // Target property names come from the configuration, so the attributes written
                    // can change without touching this code.
                    jgn.entity.SetPropVal(revItrCfg.customRev, strCustomRev);
                    jgn.entity.SetPropVal(revItrCfg.customItr, strCustomItr);
                }
            }

            return _jgraph;


        }
    }
}
