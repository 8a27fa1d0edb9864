/*
 * Creates windows by reflection from SysAssemblyConfig rows. InitData loads every row with no
 * filter. GetForm loads on first use, picks the first row matching the key, and instantiates the
 * class that row names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;

namespace Briteza.Workflow.Configuration
{
    /// <summary>
    /// 按程序集配置（服务器 SysAssemblyConfig：name、InnerName、AssemblyName、AssemblyClass）创建窗口，如流程报表窗口的模板名 -> 窗口类
    /// </summary>
    public class SingleAssemblyCfgMgr : SingletonServerCfg<SingleAssemblyCfgMgr>
    {
        private IList<BritezaObject> m_lstCfg = new List<BritezaObject>();

        public override void InitData()
        {
            m_lstCfg = new WebQueryMgr(null).QueryObject<BritezaObject>("SysAssemblyConfig", null, null);
        }

        /// <summary>InnerName 或名称为 _strKey 的启用配置所指的窗口（新实例）；没有配置时 null</summary>
        public Form GetForm(string _strKey)
        {
            _CheckInit();
            // A blank IsEnable counts as enabled and a row without AssemblyClass is skipped. The
            // key may equal either InnerName or name, ignoring case, and the first such row in
            // query order wins.
            BritezaObject cfg = m_lstCfg.FirstOrDefault(o => (o.GetPropVal("IsEnable") == "" || o.GetBoolPropVal("IsEnable")) && o.GetPropVal("AssemblyClass") != ""
                && (string.Equals(o.GetPropVal("InnerName"), _strKey, StringComparison.OrdinalIgnoreCase) || string.Equals(o.GetPropVal("name"), _strKey, StringComparison.OrdinalIgnoreCase)));
            if (cfg == null)
            {
                return null;
            }
            // The as cast yields null when the created object is not a Form.
            return ReflectHelper.CreateCoClass(cfg.GetPropVal("AssemblyName"), cfg.GetPropVal("AssemblyClass")) as Form;
        }
    }
}
