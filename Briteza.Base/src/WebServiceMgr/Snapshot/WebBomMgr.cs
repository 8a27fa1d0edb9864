using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// BOM 服务的管理对象。BOM 的导入、查询与版本由 PdmWebDRProductMgr、PdmWebDRFolderMgr、PdmWebDRPartMgr 和 WebSnapshotMgr 提供，
    /// 调用方只建立本对象（提取 BOM 导入前）。
    /// </summary>
    public class WebBomMgr
    {
        BritezaObject m_objRole;

        public WebBomMgr()
        {
        }

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebBomMgr(BritezaObject _objRole)
        {
            m_objRole = _objRole;
        }
    }
}
