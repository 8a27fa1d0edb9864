/*
 * Supplies two document-tree settings from a server JSON file. The file is loaded on the first
 * property read, and the parsed object is handed to TreeSortCfg.GetInt.
 */
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 文档树配置，服务器配置文件 PDM/Default/DocTreeCfg.json：{"nInitLevel": 初始展开级数, "nObjTabFormCacheNum": 预览窗口缓存数}
    /// </summary>
    public class SingleDocTreeCfg : SingletonServerCfg<SingleDocTreeCfg>
    {
        private const string m_strPath = "PDM/Default/DocTreeCfg.json";
        private JObject m_jCfg;

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            // m_jCfg stays null for a blank file. The properties then pass that null to GetInt
            // along with their fallbacks of 1 and 20.
            m_jCfg = string.IsNullOrWhiteSpace(str) ? null : JObject.Parse(str);
        }

        /// <summary>文件夹树打开时预先读入的级数</summary>
        public int nInitLevel
        {
            get { _CheckInit(); return TreeSortCfg.GetInt(m_jCfg, "nInitLevel", 1); }
        }

        /// <summary>预览窗口缓存的最多个数</summary>
        public int nObjTabFormCacheNum
        {
            get { _CheckInit(); return TreeSortCfg.GetInt(m_jCfg, "nObjTabFormCacheNum", 20); }
        }
    }
}
