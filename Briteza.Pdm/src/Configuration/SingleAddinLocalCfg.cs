/*
 * Lists this application's add-in packages straight from the server and compares two-part version
 * strings. MapAddins runs a fresh SysAddin query on every read, so callers should keep the result
 * rather than read the property in a loop. MatchVersion is pure and needs no server.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>本应用的插件包（服务器 SysAddin 中 app 为本程序内部名称的行）与版本号比较</summary>
    public class SingleAddinLocalCfg : SingletonBase<SingleAddinLocalCfg>
    {
        /// <summary>插件名（不分大小写）-> 插件；每次取都按服务器当前的记录</summary>
        public IDictionary<string, BritezaAddin> MapAddins
        {
            get
            {
                IList<BritezaObject> lst = new WebQueryMgr(null).QueryObject<BritezaObject>("SysAddin", new List<BritezaFilterItem>
                {
                    new BritezaFilterItem { propName = "app", op = emCONDITIONOP.EQUAL, propValue = BritezaBaseAppInfo.m_strAppInnerName },
                }, new List<BritezaOrderItem> { new BritezaOrderItem { propName = "name", ascend = 1 } });
                Dictionary<string, BritezaAddin> dic = new Dictionary<string, BritezaAddin>(StringComparer.OrdinalIgnoreCase);
                foreach (BritezaObject o in lst)
                {
                    // Rows come ordered by name and keys ignore case, so when two rows differ only
                    // in case the later one replaces the earlier.
                    dic[o.GetPropVal("name")] = new BritezaAddin
                    {
                        Name = o.GetPropVal("name"),
                        VersionNo = o.GetPropVal("VersionNo"),
                        Description = o.GetPropVal("Description"),
                        App = o.GetPropVal("app"),
                    };
                }
                return dic;
            }
        }

        /// <summary>版本号（主版本.次版本）比较：_strNew 比 _strCur 新时大于 0，相同为 0，旧时小于 0；空按 0.0</summary>
        public int MatchVersion(string _strCur, string _strNew)
        {
            int[] cur = _Parse(_strCur), now = _Parse(_strNew);
            // The comparison is numeric, not textual: MatchVersion("1.9", "1.10") parses to [1,9]
            // and [1,10], the majors tie, and 10.CompareTo(9) gives a positive result.
            return now[0] != cur[0] ? now[0].CompareTo(cur[0]) : now[1].CompareTo(cur[1]);
        }

        private static int[] _Parse(string _strVer)
        {
            string[] arr = (_strVer ?? "").Split('.');
            int nMajor, nMinor;
            // Anything past the second part is ignored, and a missing or non-numeric part becomes
            // 0, so "2" and "2.x.5" both parse to [2,0].
            return new[] { arr.Length > 0 && int.TryParse(arr[0], out nMajor) ? nMajor : 0, arr.Length > 1 && int.TryParse(arr[1], out nMinor) ? nMinor : 0 };
        }
    }
}
