/*
 * Gives report code one shared object for the configuration and template directories. Both methods
 * return what the application-wide SinglePathMgr reports.
 */
using Briteza.Base.Configuration;

namespace Briteza.Pdm.Report
{
    /// <summary>
    /// 报表用到的目录：配置目录（ReportCfg.xml 所在）和模板目录，与程序的目录相同（SinglePathMgr）。
    /// </summary>
    public class InnerSinglePathMgr
    {
        private static InnerSinglePathMgr m_instance;

        public static InnerSinglePathMgr GetInstance()
        {
            // Created on the first call and reused afterwards.
            return m_instance ?? (m_instance = new InnerSinglePathMgr());
        }

        /// <summary>默认配置目录</summary>
        public string GetDefaultPath_App()
        {
            return SinglePathMgr.GetInstance().GetDefaultPath_App();
        }

        /// <summary>模板目录</summary>
        public string GetTemplatePath_App()
        {
            return SinglePathMgr.GetInstance().GetTemplatePath_App();
        }
    }
}
