/*
 * Fills an object's source-type property from ordered regex rules read from a server JSON file.
 * InitData compiles every rule once, and MatchPartSourceType tries them in file order, stopping at
 * the first match.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 由文档属性推定零件来源类型，服务器配置文件 PDM/Default/DocSourceTypeCfg.json：
    /// {"targetProp": "SourceType", "rules": [{"prop": 文档属性, "pattern": 正则, "value": 来源类型}]}，按顺序第一条匹配的生效
    /// </summary>
    public class SingleDocSourceTypeCfg : SingletonServerCfg<SingleDocSourceTypeCfg>
    {
        private const string m_strPath = "PDM/Default/DocSourceTypeCfg.json";
        private string m_strTargetProp = "SourceType";
        private List<KeyValuePair<string, KeyValuePair<Regex, string>>> m_lstRule = new List<KeyValuePair<string, KeyValuePair<Regex, string>>>();

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            JObject jCfg = string.IsNullOrWhiteSpace(str) ? new JObject() : JObject.Parse(str);
            // Missing keys fall back: targetProp to SourceType, prop to name, and pattern and
            // value to "".
            m_strTargetProp = (string)jCfg["targetProp"] ?? "SourceType";
            // The list is rebuilt rather than appended to, so a reload does not duplicate rules.
            m_lstRule = new List<KeyValuePair<string, KeyValuePair<Regex, string>>>();
            foreach (JObject jRule in (jCfg["rules"] as JArray ?? new JArray()))
            {
                m_lstRule.Add(new KeyValuePair<string, KeyValuePair<Regex, string>>((string)jRule["prop"] ?? "name",
                    new KeyValuePair<Regex, string>(new Regex((string)jRule["pattern"] ?? "", RegexOptions.IgnoreCase), (string)jRule["value"] ?? "")));
            }
        }

        /// <summary>对象的来源类型未填时，按第一条匹配的规则填上</summary>
        public void MatchPartSourceType(BritezaObject _obj)
        {
            _CheckInit();
            if (_obj == null || _obj.GetPropVal(m_strTargetProp) != "")
            {
                return;
            }
            foreach (KeyValuePair<string, KeyValuePair<Regex, string>> rule in m_lstRule)
            {
                // Example: the rule {prop: name, pattern: ^STD, value: P} matches an object named
                // "std-bolt" under IgnoreCase and sets the target to P.
                if (rule.Value.Key.IsMatch(_obj.GetPropVal(rule.Key)))
                {
                    _obj.SetPropVal(m_strTargetProp, rule.Value.Value);
                    return;
                }
            }
        }
    }
}
