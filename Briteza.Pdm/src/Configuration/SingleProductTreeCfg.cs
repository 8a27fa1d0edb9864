/*
 * Loads the product tree settings from a server JSON file: integer limits with defaults, and a
 * sort list parsed into TreeSortCfg entries. Sort lookup for a node checks entries for its
 * relation type (onRelation true) before entries for its entity type. Every public member calls
 * _CheckInit first, so the file is read on first use.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 产品结构树配置，服务器配置文件 PDM/Default/ProductTreeCfg.json：
    /// {"initLevel", "expandLevel", "maxTreeNodeUICacheNum", "maxObjectAreaUICacheNum",
    ///  "sort": [{"type": 对象类型或关系类型, "prop", "onRelation": 属性在关系上, "asc"}]}
    /// </summary>
    public class SingleProductTreeCfg : SingletonServerCfg<SingleProductTreeCfg>
    {
        private const string m_strPath = "PDM/Default/ProductTreeCfg.json";
        /// <summary>
        /// Null when the file is blank. TreeSortCfg.Parse and GetInt both accept null and fall back
        /// to an empty sort list or to the defaults.
        /// </summary>
        private JObject m_jCfg;
        private List<TreeSortCfg> m_lstSort = new List<TreeSortCfg>();

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            m_jCfg = string.IsNullOrWhiteSpace(str) ? null : JObject.Parse(str);
            m_lstSort = TreeSortCfg.Parse(m_jCfg);
        }

        /// <summary>
        /// Both "expandLevel": 3 and "expandLevel": "3" give 3. A missing key or a value such as
        /// "abc" gives the default.
        /// </summary>
        private int _GetInt(string _strKey, int _nDefault)
        {
            _CheckInit();
            return TreeSortCfg.GetInt(m_jCfg, _strKey, _nDefault);
        }

        /// <summary>打开时预先读入的级数</summary>
        public int GetInitLevel() { return _GetInt("initLevel", 1); }

        /// <summary>展开一个节点时向下读入的级数</summary>
        public int GetExpandLevel() { return _GetInt("expandLevel", 1); }

        /// <summary>缓存的树节点界面数</summary>
        public int GetMaxTreeNodeUICacheNum() { return _GetInt("maxTreeNodeUICacheNum", 30); }

        /// <summary>缓存的对象区域界面数</summary>
        public int GetMaxObjectAreaUICacheNum() { return _GetInt("maxObjectAreaUICacheNum", 10); }

        /// <summary>
        /// 节点的排序属性：先看节点关系类型的配置（属性在关系上，_bOnRelation 置真），再看对象类型的配置；都没有时 ""
        /// </summary>
        public string GetSortProp(BritezaGraphNode _node, ref bool _bOnRelation)
        {
            _CheckInit();
            _bOnRelation = false;
            if (_node == null)
            {
                return "";
            }
            // The relation's lType is matched against entries with onRelation true. A node without
            // a relation skips this step.
            TreeSortCfg cfg = _node.relation == null ? null : TreeSortCfg.Find(m_lstSort, _node.relation.lType, true);
            if (cfg != null)
            {
                _bOnRelation = true;
                return cfg.prop;
            }
            // Falls back to the entity type against entries with onRelation false. A node without
            // an entity, or with no matching entry, gives "".
            cfg = _node.entity == null ? null : TreeSortCfg.Find(m_lstSort, _node.entity.type, false);
            return cfg == null ? "" : cfg.prop;
        }

        /// <summary>该对象类型或关系类型是否升序；没有配置（含 ""）时升序</summary>
        public bool IsSortAsc(string _strType)
        {
            _CheckInit();
            // A relation entry for this type name is preferred over an entity entry of the same
            // name. With no entry at all, the order is ascending.
            TreeSortCfg cfg = TreeSortCfg.Find(m_lstSort, _strType, true) ?? TreeSortCfg.Find(m_lstSort, _strType, false);
            return cfg == null || cfg.asc;
        }
    }
}
