/*
 * Reads the code-type write-back map from a server JSON file. For one code type id, it resolves
 * the master-data class and the list of property pairs that map master-data properties to entity
 * properties. The file is parsed once through _CheckInit, and a blank file behaves like an empty
 * object.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// MCS 编码类型的反写映射，服务器配置文件 PDM/Integration/McsCodeTypeCfg.json：
    /// {"&lt;编码类型 id&gt;" 或 "*"（其余类型）: {"class": 主数据类, "map": [[主数据属性, 实体属性], …]}}
    /// </summary>
    public class SingleMcsCodeTypeItemMgr : SingletonServerCfg<SingleMcsCodeTypeItemMgr>
    {
        private const string m_strPath = "PDM/Integration/McsCodeTypeCfg.json";
        private JObject m_jCfg = new JObject();

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            m_jCfg = string.IsNullOrWhiteSpace(str) ? new JObject() : JObject.Parse(str);
        }

        /// <summary>编码类型的主数据类与 主数据属性 -> 实体属性 映射；没有配置或类不存在时 false</summary>
        public bool GetReWriteCodeMap(long _lCodeTypeId, out MetaClass _metaClass, out IList<KeyValuePair<string, string>> _lstMap)
        {
            _CheckInit();
            _metaClass = null;
            _lstMap = new List<KeyValuePair<string, string>>();
            // The id's own entry wins, and "*" covers every other id. For example, id 12 looks up
            // "12" first and then "*". The method returns false when the chosen value is not an
            // object.
            JObject jType = (m_jCfg[_lCodeTypeId.ToString()] ?? m_jCfg["*"]) as JObject;
            // A missing "class" is looked up as "". The method also returns false when
            // MetaDictionary does not know the class; the map is then empty.
            if (jType == null || !MetaDictionary.GetInstance().GetMetaClass((string)jType["class"] ?? "", out _metaClass))
            {
                return false;
            }
            // Each map item must be an array whose first two strings are the master-data property
            // and the entity property. A missing "map" still returns true, with an empty list.
            foreach (JArray pair in (jType["map"] as JArray ?? new JArray()))
            {
                _lstMap.Add(new KeyValuePair<string, string>((string)pair[0], (string)pair[1]));
            }
            return true;
        }
    }
}
