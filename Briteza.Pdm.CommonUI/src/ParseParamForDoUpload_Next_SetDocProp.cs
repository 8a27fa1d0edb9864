/*
 * Turns a wizard parameter string such as "XXX=xxx;YYY=yyy" into a dictionary keyed by property
 * display name. A null or empty list gives an empty dictionary rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    public class ParseParamForDoUpload_Next_SetDocProp
    {
        //解析传入的参数（参数格式：我们向导中需要赋值的属性分隔符约定为（英文或中文的）分号分隔，格式为：展示名=值，如：XXX=xxx;YYY=yyy;ZZZ=zzz）
        //返回字典。key：属性的展示名，value：属性的值
        public static Dictionary<string, string> ParseParam(IList<string> _lstParam)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            if (_lstParam != null && _lstParam.Count > 0)
            {
                // Only the first list element is read. Full-width semicolons are normalised and
                // empty segments dropped, so "A=1；;B=2" yields entries A and B.
                string[] vKVP = _lstParam[0].Replace('；', ';').Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                if (vKVP.Length > 0)
                {
                    foreach (var kvp in vKVP.Where(o=>o.Contains("=")))
                    {
                        // Splitting happens at the first "=", so later ones stay in the value:
                        // "K=a=b" gives K with "a=b", and "K=" gives an empty value.
                        int i = kvp.IndexOf("=");

                        string strPropShowName = kvp.Substring(0, i);

                        if (kvp.Length > i)
                        {
                            i++;
                            string strPropVal = kvp.Substring(i, kvp.Length - i);

                            // A repeated name keeps its last value. Keys are compared
                            // case-sensitively and are not trimmed.
                            result[strPropShowName] = strPropVal;
                        }
                    }

                }
            }
            return result;
        }
    }
}
