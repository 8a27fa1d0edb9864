/*
 * Fills a property of each document node with the part of its "name" before a separator.
 * m_strExtendFlag names the target property. m_strParam is split on ";": the first entry is the
 * separator, and any later entries are extensions that limit which names are used. For example,
 * with param "_;prt;asm" and name "1001_bracket.prt", the separator is "_", the extensions are
 * {.prt, .asm}, the index is 4, and the property gets "1001".
 */
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Pdm.Report;
using Briteza.Pdm.Print;
using Briteza.Pdm.FormsEx;
using Briteza.Base.Configuration;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 从文件名上去读数据
    /// </summary>
    public class DoUpload_Prev_ReadInfoFormDocName : BaseStepDoUpload
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frm"></param>
        /// <param name="_strFolderType"></param>
        /// <param name="_strDocType"></param>
        /// <param name="_controlResult"></param>
        /// <param name="_dctParam"></param>
        /// <param name="_strExtendFlag"></param>
        /// <param name="_strParam"></param>
        public DoUpload_Prev_ReadInfoFormDocName(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {

        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.错误, "链式数据异常，在步骤[DoUpload_Prev_ReadInfoFormDocName]的前置步骤返回结果为空！请联系开发人员！");
            }
            // Without a target property name the step does nothing.
            if (string.IsNullOrEmpty(m_strExtendFlag))
            {
                return _jgraph;
            }
            var lstGraphNode = _jgraph.GetNodesByClass(m_strDocType);
            if (lstGraphNode.Count == 0)
            {
                return _jgraph;
            }
            // RemoveEmptyEntries drops empty pieces, so "_;;prt" yields the same list as "_;prt".
            var lst = m_strParam.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            if (lst.Length == 0)
            {
                return _jgraph;
            }
            var strSplit = lst[0];
            var setExtend = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (lst.Length > 1)
            {
                for (int i = 1; i < lst.Length; i++)
                {
                    var strExt = lst[i];
                    // Extensions may be given with or without the dot, because one is added when
                    // missing, so "prt" and ".prt" both become ".prt".
                    if (!strExt.StartsWith("."))
                    {
                        strExt = "." + strExt;
                    }
                    setExtend.Add(strExt);
                }
            }
            foreach (var node in lstGraphNode)
            {
                var strValue = node.entity.GetPropVal("name");
                var strExt = Path.GetExtension(strValue);
                var indexVal = strValue.IndexOf(strSplit);
                // An empty extension set accepts every name. indexVal > 0 skips names with no
                // separator (-1) and names that start with it (0), so an empty value is never
                // written.
                if ((setExtend.Count == 0 || setExtend.Any(o => o.Equals(strExt, StringComparison.CurrentCultureIgnoreCase))) && indexVal > 0)
                {
                    var val = strValue.Substring(0, indexVal);
                    node.entity.SetPropVal(m_strExtendFlag, val);
                }
            }
            return _jgraph;
        }
    }
}
