/*
 * Thin client for the code tool service. Rules read with QueryCodeMatchRule are passed back into
 * MatchCodeSingle, and query settings from GetCodeQueryCfg go with QueryCode. Each method is one
 * WebServiceHelper.Call with the operation name as a string.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// MCS 编码系统的编码工具（服务 McsWebCodeToolMgr）：匹配规则、按规则匹配编码、编码查询。
    /// 编码对象的 britezaCode 为编码，其余属性为编码所属主数据的属性（另有 MDM_OBJID、CodeType_OBJID）。
    /// </summary>
    public static class McsWebCodeToolMgr
    {
        /// <summary>
        /// Service name shared by all four calls; it must match the server-side service.
        /// </summary>
        const string SERVICE = "McsWebCodeToolMgr";

        /// <summary>全部匹配规则：name、CodeType_OBJID、CodeMapThirdProp（编码写入的属性）、MatchProps（"对象属性=主数据属性;..."）</summary>
        public static IList<BritezaObject> QueryCodeMatchRule()
        {
            // The reply is returned as the call yields it, with no fallback to an empty list.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "QueryCodeMatchRule");
        }

        /// <summary>按规则为一个对象匹配编码（没有匹配时为空表，多个时由用户选）</summary>
        public static IList<BritezaObject> MatchCodeSingle(BritezaObject _objData, BritezaObject _objRule)
        {
            // The rule object is passed whole, so the caller hands in one of the objects
            // QueryCodeMatchRule returned.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "MatchCodeSingle", _objData, _objRule);
        }

        /// <summary>编码查询配置：name、CodeType_OBJID、RewriteProps（"写入属性=编码属性;..."）；没有时报错</summary>
        public static BritezaObject GetCodeQueryCfg(string _strCfgName)
        {
            // An unknown name is reported by the server, per the summary, not by a null check
            // here.
            return WebServiceHelper.Call<BritezaObject>(SERVICE, "GetCodeQueryCfg", _strCfgName);
        }

        /// <summary>某编码类型（0 为全部）的编码，编码或名称包含关键字的</summary>
        public static IList<BritezaObject> QueryCode(long _lCodeTypeId, string _strKey)
        {
            // A null key is sent as "", which together with type 0 asks for every code.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "QueryCode", _lCodeTypeId, _strKey ?? "");
        }
    }
}
