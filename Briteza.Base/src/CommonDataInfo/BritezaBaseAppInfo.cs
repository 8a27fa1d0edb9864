/*
 * Holds process-wide static state: the program's inner name and two untyped slots for the main
 * window's ribbon objects.
 */
namespace Briteza.Base.CommonDataInfo
{
    /// <summary>
    /// 当前程序信息：程序内部名称和主窗口的 Ribbon 管理器。
    /// </summary>
    public static class BritezaBaseAppInfo
    {
        public static string m_strAppInnerName = "PDM";
        public static object m_mainRibbonMgr;
        public static object m_mainRibbonApp;
    }
}
