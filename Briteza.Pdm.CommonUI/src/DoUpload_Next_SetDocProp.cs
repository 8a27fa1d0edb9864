/*
 * Marks the source type of every revision node in an upload graph, then stamps caller-supplied
 * document properties onto those same nodes. The constructor reads the property map from the step
 * parameters under the key DoUpload_Next_SetDocProp. _DoExecute first runs _SetDocSourceType over
 * the graph. Only when the map has entries does it walk the revision nodes again and write each
 * property that is not on the ignore list. The graph is changed in place and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Pdm.Configuration;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.CommonUI
{
    public class DoUpload_Next_SetDocProp : BaseStepDoUpload
    {
        /// <summary>
        /// Property name to value pairs written onto each revision node. It stays null when the
        /// parameters are empty or the value under the key is not a Dictionary&lt;string,
        /// string&gt;, and then _DoExecute only sets source types.
        /// </summary>
        private Dictionary<string, string> m_dctMapInputDocProps;

        /// <summary>
        /// 视图覆盖的时候，黑名单，这些属性不处理
        /// </summary>
        private HashSet<string> m_hsIgnoreList = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                                                     {
                                                         "name",
                                                         "md5",
                                                         "Ext",
                                                         "fullpath",
                                                         "*fullpath*",
                                                         "lifestate",
                                                         "lock",
                                                         "creator",
                                                         "creationdate",
                                                         "revno",
                                                         "itrno",
                                                         "Issuer",
                                                         "IssuerDate",
                                                         "RevChangeFlag",
                                                     };

        public DoUpload_Next_SetDocProp(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult,
                      Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
            if (_dctParam == null || _dctParam.Count == 0)
            {
                return;
            }
            // The case-insensitive copy is used only to test whether the key is present. The value
            // itself is read from the caller's dictionary.
            var dctParamSns = new Dictionary<string, object>(_dctParam, StringComparer.OrdinalIgnoreCase);

            if (dctParamSns.ContainsKey("DoUpload_Next_SetDocProp"))
            {
                m_dctMapInputDocProps = _dctParam["DoUpload_Next_SetDocProp"] as Dictionary<string, string>;
            }
        }

        /// <summary>
        /// 设置版本对象的来源类型，并写入输入的文档属性
        /// </summary>
        /// <param name="_jgraph">需要处理的图数据</param>
        /// <returns></returns>
        protected  override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // An empty graph here means the previous step produced nothing, so the step fails
            // rather than passing an empty result on.
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Unknown, "链式数据异常，在步骤[DoUpload_Next_SetDocProp]的前置步骤返回结果为空！请联系开发人员！");
            }

            // Source types are set before the early return below, so they are applied even when no
            // input properties were supplied.
            _SetDocSourceType(_jgraph);

            if (m_dctMapInputDocProps == null || m_dctMapInputDocProps.Count == 0)
            {
                return _jgraph;
            }

            // A node qualifies when its entity type ends with "rev" in any case, e.g.
            // "Pdm3DDocumentRev". This is the same filter _SetDocSourceType uses.
            var matchNodes =
                _jgraph.GetAllNodes().Where(
                    o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase));

            foreach (BritezaGraphNode node in matchNodes)
            {
                Briteza.Pdm.Configuration.SingleDocSourceTypeCfg.GetInstance().MatchPartSourceType(node.entity);
                foreach (KeyValuePair<string, string> kv in m_dctMapInputDocProps)
                {
                    if (m_hsIgnoreList.Contains(kv.Key))
                    {
                        continue;
                    }
                    // With a map {"Ext": "x", "Remark": "y"}, only Remark is written to each node,
                    // because Ext is on the ignore list.
                    node.entity.SetPropVal(kv.Key, kv.Value);
                }
            }

            return _jgraph;
        }

        private void _SetDocSourceType(BritezaGraph _jgraph)
        {
            var matchNodes =
                _jgraph.GetAllNodes().Where(
                    o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase));
            foreach (BritezaGraphNode node in matchNodes)
            {
                Briteza.Pdm.Configuration.SingleDocSourceTypeCfg.GetInstance().MatchPartSourceType(node.entity);
            }
        }
    }
}
