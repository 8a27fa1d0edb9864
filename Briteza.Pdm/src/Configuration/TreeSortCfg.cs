/*
 * One entry of the tree sort configuration, filled by Json.NET from the "sort" array of the
 * product tree JSON. It comes with static helpers to find an entry in a list and to read integer
 * settings. Field names match the JSON keys, and a key left out keeps the default set here ("" for
 * the strings, asc true).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 结构树排序配置的一项：对象类型或关系类型（onRelation 为真时）的排序属性与方向。
    /// JSON：{"type": "PlmPart", "prop": "IdentityNo", "onRelation": false, "asc": true}
    /// </summary>
    internal class TreeSortCfg
    {
        public string type = "";
        public string prop = "";
        public bool onRelation;
        public bool asc = true;

        /// <summary>配置 JSON 中 sort 数组</summary>
        public static List<TreeSortCfg> Parse(JObject _jCfg)
        {
            JArray arr = _jCfg == null ? null : _jCfg["sort"] as JArray;
            // No config, no "sort" key, or a "sort" value that is not an array all give an empty
            // list.
            return arr == null ? new List<TreeSortCfg>() : arr.ToObject<List<TreeSortCfg>>();
        }

        public static TreeSortCfg Find(IEnumerable<TreeSortCfg> _lst, string _strType, bool _bOnRelation)
        {
            // The first entry in list order wins. The type compare ignores case and also requires
            // the same onRelation flag.
            return _lst.FirstOrDefault(o => o.onRelation == _bOnRelation && string.Equals(o.type, _strType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>整数配置项，没有或不是整数时用缺省值</summary>
        public static int GetInt(JObject _jCfg, string _strKey, int _nDefault)
        {
            JToken tok = _jCfg == null ? null : _jCfg[_strKey];
            int n;
            // 5 and "5" both give 5; a missing key, a null config, or "5.5" gives the default.
            return tok != null && int.TryParse(tok.ToString(), out n) ? n : _nDefault;
        }
    }
}
