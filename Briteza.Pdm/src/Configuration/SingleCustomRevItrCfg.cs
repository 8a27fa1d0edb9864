/*
 * Deserialises the custom revision and iteration rules from a server JSON file into
 * CustomRevItrCfg. CustomCfg triggers loading on first access and hands back the same m_cfg object
 * each time.
 */
using Newtonsoft.Json;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 自定义版本号规则（服务器配置文件 PDM/Custom/CustomRevItrCfg.json 的内容）：
    /// customRev/customItr/deltaProp 为写入的属性名，startRev/startItr 为起始版本与迭代，mapRev、extendRevFlag 为版本字母的映射与扩展规则
    /// </summary>
    public class CustomRevItrCfg
    {
        public string customRev;
        public string customItr;
        public string deltaProp;
        public string startRev;
        public int startItr;
        public string mapRev;
        public string extendRevFlag;
    }

    /// <summary>自定义版本号规则；没有配置文件时 CustomCfg 为 null（不启用自定义版本号）</summary>
    public class SingleCustomRevItrCfg : SingletonServerCfg<SingleCustomRevItrCfg>
    {
        private const string m_strPath = "PDM/Custom/CustomRevItrCfg.json";
        private CustomRevItrCfg m_cfg;

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            // A blank or absent file leaves m_cfg null. Json.NET fills fields by name and leaves
            // unmatched ones at their defaults, null or 0.
            m_cfg = string.IsNullOrWhiteSpace(str) ? null : JsonConvert.DeserializeObject<CustomRevItrCfg>(str);
        }

        public CustomRevItrCfg CustomCfg
        {
            get { _CheckInit(); return m_cfg; }
        }
    }
}
