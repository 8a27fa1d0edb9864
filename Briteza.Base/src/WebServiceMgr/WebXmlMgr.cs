using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 服务器上的 XML 配置文件：与 WebCommonMgr 的配置文本是同一存储（按路径）。
    /// </summary>
    public class WebXmlMgr
    {
        BritezaObject m_objRole;

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebXmlMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }

        /// <summary>
        /// 读 XML 文本（如 "PDM/Default/RecycleExtend.xml"）；没有时为 ""。
        /// </summary>
        public string LoadXml(string _strPath)
        {
            return new WebCommonMgr(m_objRole).ConfigGet(_strPath);
        }
    }
}
