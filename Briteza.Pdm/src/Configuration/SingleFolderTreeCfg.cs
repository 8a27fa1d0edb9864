/*
 * Reads the folder tree's initial level and its per-type sort rules from a server JSON file.
 * TreeSortCfg parses both and finds the rule for a given node type, and each getter loads the file
 * on first use.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 文件夹（文档结构）树配置，服务器配置文件 PDM/Default/FolderTreeCfg.json：
    /// {"initLevel": 初始展开级数, "sort": [{"type": 对象类型, "prop": 排序属性, "asc": 升序}]}
    /// </summary>
    public class SingleFolderTreeCfg : SingletonServerCfg<SingleFolderTreeCfg>
    {
        private const string m_strPath = "PDM/Default/FolderTreeCfg.json";
        private int m_nInitLevel = 1;
        private List<TreeSortCfg> m_lstSort = new List<TreeSortCfg>();

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            // A blank file gives null, which is passed on to GetInt and Parse, with 1 as the level
            // fallback.
            JObject jCfg = string.IsNullOrWhiteSpace(str) ? null : JObject.Parse(str);
            m_nInitLevel = TreeSortCfg.GetInt(jCfg, "initLevel", 1);
            m_lstSort = TreeSortCfg.Parse(jCfg);
        }

        /// <summary>打开时预先读入的级数</summary>
        public int GetInitLevel()
        {
            _CheckInit();
            return m_nInitLevel;
        }

        /// <summary>该类型节点的排序属性；没有配置时 ""（按显示文本排）</summary>
        public string GetSortProp(string _strType)
        {
            _CheckInit();
            TreeSortCfg cfg = TreeSortCfg.Find(m_lstSort, _strType, false);
            return cfg == null ? "" : cfg.prop;
        }

        /// <summary>该类型是否升序；没有配置（含 ""）时升序</summary>
        public bool IsSortAsc(string _strType)
        {
            _CheckInit();
            TreeSortCfg cfg = TreeSortCfg.Find(m_lstSort, _strType, false);
            // A type with no rule counts as ascending, which pairs with the "" sort property
            // above.
            return cfg == null || cfg.asc;
        }
    }
}
