/*
 * Queries the SysObjectPropCfg rows for one class and parses each row's WndMapData text into a
 * lookup from display value to inner value. The lookup is keyed by lower-cased property name, so a
 * display text can be mapped back to the value it stands for.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.DataHandler
{
    /// <summary>类属性的取值对照：对象属性配置（SysObjectPropCfg）中 WndMapData 写的 "内部值:显示值;..."</summary>
    public static class PdmMetaLookupConvertMap
    {
        /// <summary>属性名（小写） -> 显示值（小写） -> 内部值；类的属性配置中没有取值对照的属性不出现</summary>
        public static Dictionary<string, Dictionary<string, string>> GetMapInnerNameValue(MetaClass _metaClass)
        {
            Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
            // A null class gives an empty map and makes no query.
            if (_metaClass == null)
            {
                return dic;
            }
            List<BritezaFilterItem> lstFilter = new List<BritezaFilterItem>
            {
                BritezaFilterItem.CreateFilterItem(0, "SysObjectPropCfg", "ClassName", emCONDITIONOP.EQUAL, _metaClass.internalName),
            };
            // A single query, filtered on ClassName equal to the class's internal name.
            foreach (BritezaObject cfg in new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectPropCfg", lstFilter, null))
            {
                string strProp = cfg.GetPropVal("PropName").Trim().ToLower();
                string strMap = cfg.GetPropVal("WndMapData");
                // Rows with a blank property name or a blank map text are skipped.
                if (strProp.Length == 0 || strMap.Trim().Length == 0)
                {
                    continue;
                }
                Dictionary<string, string> dicValue;
                // Several rows for the same property (after trimming and lower-casing) merge into
                // one inner map.
                if (!dic.TryGetValue(strProp, out dicValue))
                {
                    dicValue = new Dictionary<string, string>();
                    dic[strProp] = dicValue;
                }
                // Items are split on ASCII or full-width semicolons, and empty items are dropped.
                foreach (string strItem in strMap.Split(new[] { ';', '；' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // The first ASCII or full-width colon splits the inner value from the display
                    // value; an item without a colon is used as both. "1:Yes;0：No" gives {"yes":
                    // "1", "no": "0"}, and "A" gives {"a": "A"}.
                    int n = strItem.IndexOfAny(new[] { ':', '：' });
                    string strInner = (n < 0 ? strItem : strItem.Substring(0, n)).Trim();
                    string strShow = (n < 0 ? strItem : strItem.Substring(n + 1)).Trim().ToLower();
                    // A blank display value is skipped. When the same display text appears twice,
                    // the first mapping is kept.
                    if (strShow.Length > 0 && !dicValue.ContainsKey(strShow))
                    {
                        dicValue.Add(strShow, strInner);
                    }
                }
            }
            return dic;
        }
    }
}
