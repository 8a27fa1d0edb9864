using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Workflow.Configuration
{
    /// <summary>
    /// 程序集配置（服务器上的 SysAssemblyConfig：name、AssemblyName、AssemblyClass）：按名称创建配置的窗口，
    /// 例如流程报表模板名 -> 报表窗口。用 SingletonBase&lt;SingleAssemblyCfgMgr&gt;.Instance 取用。
    /// </summary>
    public class SingleAssemblyCfgMgr
    {
        IList<BritezaObject> m_listCfg;

        /// <summary>重新从服务器读取配置</summary>
        public void ReloadData()
        {
            m_listCfg = null;
        }

        /// <summary>名称（name 或 InnerName，不分大小写）对应的配置，没有时为 null</summary>
        public BritezaObject GetCfg(string _strName)
        {
            if (m_listCfg == null)
            {
                m_listCfg = new WebQueryMgr(null).QueryObject<BritezaObject>("SysAssemblyConfig", null, null);
            }
            return m_listCfg.FirstOrDefault(o => string.Equals(o.GetPropVal("name"), _strName, StringComparison.OrdinalIgnoreCase))
                ?? m_listCfg.FirstOrDefault(o => string.Equals(o.GetPropVal("InnerName"), _strName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>创建名称对应的窗口；没有配置或配置的类不是窗口时返回 null</summary>
        public Form GetForm(string _strName)
        {
            BritezaObject cfg = GetCfg(_strName);
            if (cfg == null || string.IsNullOrEmpty(cfg.GetPropVal("AssemblyName")) || string.IsNullOrEmpty(cfg.GetPropVal("AssemblyClass")))
            {
                return null;
            }
            return ReflectHelper.CreateCoClass(cfg.GetPropVal("AssemblyName"), cfg.GetPropVal("AssemblyClass")) as Form;
        }
    }
}
