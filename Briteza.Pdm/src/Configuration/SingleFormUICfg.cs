/*
 * Caches the enabled SysObjectUICfg rows in id order and answers location queries by filtering
 * that cache, so results keep the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 对象界面配置（服务器 SysObjectUICfg 中启用的行，按 id 顺序；界面配置窗口上移/下移即交换 id）。
    /// InnerName 为界面位置，如 PDM_PrdTree_Area_Folder、PDM_FolderTree_Prop_Document、PDM_ObjProp_文档；PDM_Area_* 为文档结构树的区域页。
    /// </summary>
    public class SingleFormUICfg : SingletonServerCfg<SingleFormUICfg>
    {
        private IList<BritezaObject> m_lstCfg = new List<BritezaObject>();

        public override void InitData()
        {
            IList<BritezaObject> lst = new WebQueryMgr(null).QueryObject<BritezaObject>("SysObjectUICfg", null,
                new List<BritezaOrderItem> { new BritezaOrderItem { propName = "id", ascend = 1 } });
            // Disabled rows are dropped here, so no query below can return them.
            m_lstCfg = lst.Where(o => o.GetBoolPropVal("IsEnable")).ToList();
        }

        /// <summary>立即重新读入配置</summary>
        public void ReloadCfg()
        {
            // Loads at once and marks the instance loaded, so the very next query uses the new
            // rows.
            InitData();
            m_bInit = true;
        }

        /// <summary>该位置（InnerName，不分大小写）的界面配置</summary>
        public IList<BritezaObject> GetFrmCustomCfg(string _strInnerName)
        {
            _CheckInit();
            // Matches the whole InnerName ignoring case, while GetAreaFrmDefaultCfg below matches
            // only the PDM_Area_ prefix.
            return _Copy(m_lstCfg.Where(o => string.Equals(o.GetPropVal("InnerName"), _strInnerName, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>文档结构树文件夹标签下的区域页：InnerName 以 PDM_Area_ 开头的配置</summary>
        public IList<BritezaObject> GetAreaFrmDefaultCfg()
        {
            _CheckInit();
            return _Copy(m_lstCfg.Where(o => o.GetPropVal("InnerName").StartsWith("PDM_Area_", StringComparison.OrdinalIgnoreCase)));
        }
    }
}
