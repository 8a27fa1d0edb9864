/*
 * Reads the system parameter file once per process through WebCommonMgr and keeps it as a
 * two-level dictionary, application then key, both compared ignoring case. _Load fills the cache
 * under a lock on first use, and the getters turn missing groups, keys or values into empty text
 * or zero.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.WebServiceMgr;
using Newtonsoft.Json;

namespace Briteza.Base.FunctionAssistant
{
    /// <summary>
    /// 系统参数：服务器配置文件 SYS/Default/SystemParameter.json 中按应用（PDM、SYS ...，不分大小写）分组的键值，
    /// 形如 {"PDM": {"AutoCheckinDocType": "1"}, "SYS": {"CUSTOM_MODEL": ""}}。第一次取用时读入，本次运行中不再重读。
    /// 没有配置的参数：整数为 0，字符串为 ""。
    /// </summary>
    public static class SysSystemParameterHelper
    {
        public const string m_strCfgPath = "SYS/Default/SystemParameter.json";
        // 不分应用的参数所在的分组
        public const string m_strSysApp = "SYS";

        static readonly object m_lock = new object();
        static Dictionary<string, Dictionary<string, string>> m_dicParam;

        static Dictionary<string, Dictionary<string, string>> _Load()
        {
            lock (m_lock)
            {
                if (m_dicParam == null)
                {
                    // If reading or parsing throws, nothing is cached and the next lookup tries
                    // again; an empty or blank file is cached as an empty table.
                    string text = new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigGet(m_strCfgPath);
                    var dic = string.IsNullOrWhiteSpace(text) ? null : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(text);
                    // Groups are copied into case-insensitive dictionaries: outer keys differing
                    // only in case end with the later group, while such duplicates inside one
                    // group make the Dictionary copy throw. A null group becomes empty.
                    var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                    if (dic != null)
                    {
                        foreach (var kv in dic)
                        {
                            result[kv.Key] = new Dictionary<string, string>(kv.Value ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
                        }
                    }
                    m_dicParam = result;
                }
                return m_dicParam;
            }
        }

        /// <summary>
        /// 应用 _strApp 的参数 _strKey；没有时为 ""。
        /// </summary>
        public static string GetAppStringParameter(string _strApp, string _strKey)
        {
            Dictionary<string, string> dic;
            string val;
            return _Load().TryGetValue(_strApp ?? "", out dic) && dic.TryGetValue(_strKey ?? "", out val) && val != null ? val : "";
        }

        /// <summary>
        /// 应用 _strApp 的整数参数 _strKey；没有或不是整数时为 0。
        /// </summary>
        public static int GetAppIntParameter(string _strApp, string _strKey)
        {
            int n;
            // Example: " 12 " gives 12, while "", "abc" or a value beyond int range gives 0.
            return int.TryParse(GetAppStringParameter(_strApp, _strKey).Trim(), out n) ? n : 0;
        }

        /// <summary>
        /// 不分应用的系统参数（SYS 分组）。
        /// </summary>
        public static string GetStringParameter(string _strKey)
        {
            return GetAppStringParameter(m_strSysApp, _strKey);
        }
    }
}
