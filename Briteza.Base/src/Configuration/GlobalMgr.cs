/*
 * Exposes the template directory through a lazily created singleton by delegating to
 * SinglePathMgr, which also creates that directory on request.
 */
namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 全局目录：与 SinglePathMgr 相同的目录。
    /// </summary>
    public class GlobalMgr
    {
        static GlobalMgr m_instance;

        public static GlobalMgr GetInstance()
        {
            return m_instance ?? (m_instance = new GlobalMgr());
        }

        // 报表、文件夹等模板所在目录
        public string GetTemplatePath_App()
        {
            return SinglePathMgr.GetInstance().GetTemplatePath_App();
        }
    }
}
