/*
 * Copies property values supplied through the step parameters onto every revision node of the
 * upload graph. The constructor takes a string-to-string map from the parameter entry keyed
 * "DoUpload_Prev_SetDocProp". _DoExecute then writes each pair onto each node whose entity type
 * ends in "rev", skipping names on the ignore list. With no map, the graph is returned as it came.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传的时候，对客户端的文档属性（大多是自定义属性）进行赋值
    /// </summary>
    public class DoUpload_Prev_SetDocProp : BaseStepDoUpload
    {
        //输入需要赋值的文档属性
        Dictionary<string, string> m_dctMapInputDocProps;

        //不需要进行赋值的文档属性
        readonly HashSet<string> m_hsIgnoreList = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "name","md5","Ext","fullpath","*fullpath*","lifestate","lock",
            "creator","creationdate",
            "revno","itrno",
            "Issuer","IssuerDate",
            "RevChangeFlag"
        };

        public DoUpload_Prev_SetDocProp(BritezaForm _frm, string _strFolderType, string _strDocType, Object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            :base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
            //解析从文档获取到的属性信息
            if (_dctParam == null || _dctParam.Count == 0)
            {
                // With no parameters the map stays null, so execution later returns the graph
                // unchanged.
                return;
            }
            // The case-insensitive copy serves only the key test below.
            Dictionary<string, object> dctParamTmp = new Dictionary<string, object>(_dctParam, StringComparer.OrdinalIgnoreCase);

            if (dctParamTmp.ContainsKey("DoUpload_Prev_SetDocProp"))
            {
                // The as cast yields null for a value of any other type, which leaves the step
                // with nothing to assign.
                m_dctMapInputDocProps = _dctParam["DoUpload_Prev_SetDocProp"] as Dictionary<string, string>;
            }
        }

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "链式数据异常，在步骤[DoUpload_Prev_SetDocProp]的前置步骤返回结果为空！请联系开发人员！");
            }

            // Still checks the graph first, so an empty chain is reported even when there is
            // nothing to assign.
            if (m_dctMapInputDocProps == null || m_dctMapInputDocProps.Count == 0)
            {
                return _jgraph;
            }

            //赋值
            foreach (BritezaGraphNode jgn in _jgraph.GetAllNodes().Where(o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase)))
            {
                foreach (var kvp in m_dctMapInputDocProps)
                {
                    // Ignore-list names are matched whole and without regard to case, so input
                    // keys such as "RevNo" or "MD5" are dropped. The entry "*fullpath*" matches
                    // only that exact text.
                    if (m_hsIgnoreList.Contains(kvp.Key))
                    {
                        continue;
                    }
                    // Every qualifying node receives the same values; for example
                    // {"Material":"Steel"} sets Material to Steel on each revision node.
                    jgn.entity.SetPropVal(kvp.Key, kvp.Value);
                }
            }

            return _jgraph;
            
        }
    }
}
