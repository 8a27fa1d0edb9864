/*
 * Validates the document objects of an import graph during an upload step and passes the graph on
 * unchanged. The constructor reads an extraction flag from the control result. _DoExecute then
 * gathers the entities of nodes that are neither folders nor marked for creation, and runs the
 * forced-property check on all of them. When extraction is on, it also runs the non-forced check
 * on those whose name supports Extract integration. The first failing check throws ITMException
 * carrying the helper's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.Assistant;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 对当前文档页签的数据做预处理校验
    /// </summary>
    public class DoUpload_Next_ValidateProp : BaseStepDoUpload
    {
        /// <summary>
        /// Stays false unless the control result exposes a readable Extract member.
        /// </summary>
        private bool m_bExtract;

        public DoUpload_Next_ValidateProp(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult,
                                                        Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
            if (_controlResult != null)
            {
                try
                {
                    // If the object has no Extract member, or its value is not a bool, the runtime
                    // binder throws here, the exception is swallowed, and extraction stays off.
                    dynamic controlResult = _controlResult;
                    m_bExtract = controlResult.Extract;
                }
                catch
                {/*忽略异常*/ }
            }
        }

        /// <summary>
        /// 校验属性
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <returns></returns>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // Throws on an empty graph. Nodes being created, and folders, are left out of
            // validation.
            IList<BritezaObject> jobjs = _GetAllJobjDoc(_jgraph);

            //1.校验属性
            string strError = "";
            // Forced properties are checked always, whether extraction is on or not.
            if (!PdmUploadValidateHelper.ValidatePropOnlyForce(jobjs, out strError))
            {
                // Failing here stops the step before the extraction-only check is reached.
                throw new ITMException(emErrorCodeLevel.Error, strError);
            }

            //2.在提取的情况下：校验非强制属性
            if (m_bExtract)
            {
                // Only documents that support extraction get the non-forced check.
                jobjs = jobjs.Where(o =>
                {
                    // The support lookup is keyed on the entity's "name" property value.
                    if (!IntegrationInfo.IsSupportIntegration(o.GetPropVal("name"), "Extract"))
                    {
                        return false;
                    }
                    return true;
                }).ToList();

                // The list passed here may be smaller than the forced-check list, or empty, after
                // filtering.
                if (!PdmUploadValidateHelper.ValidatePropWithoutForce(jobjs, out strError))
                {
                    throw new ITMException(emErrorCodeLevel.Error, strError);
                }
            }

            // The same graph instance comes back, since this step only validates.
            return _jgraph;
        }

        /// <summary>
        /// 获取导入数据中所有的文档（不含目录）对象
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <returns></returns>
        private IList<BritezaObject> _GetAllJobjDoc(BritezaGraph _jgraph)
        {
            // A null graph and a graph with no roots both count as bad import data.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                // The error is raised at Unknown level, unlike the Error level used for validation
                // failures.
                throw new ITMException(emErrorCodeLevel.Unknown, "导入数据异常");
            }

            //1.获取导入数据中所有的文档（不含目录）对象
            return _jgraph.GetAllNodes().Where(o =>
            {
                //1.1过滤文件夹
                if (o.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The folder type is matched ignoring case, using current-culture comparison.
                    return false;
                }

                //1.2过滤需要create的对象
                if ((o.strategy & BritezaGraphOpStrategy.CreatePartRev) != 0 ||
                    (o.strategy & BritezaGraphOpStrategy.CreateDocument) != 0 ||
                    (o.strategy & BritezaGraphOpStrategy.CreateEPM) != 0)
                {
                    // Any single create bit excludes the node, so a strategy with only CreateEPM
                    // set is skipped.
                    return false;
                }

                // The surviving nodes are reduced to their entity objects for the property
                // helpers.
                return true;
            }).Select(o => o.entity).ToList();
        }
    }
}
