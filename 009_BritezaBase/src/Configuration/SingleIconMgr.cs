namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 图标：程序目录下 Image 文件夹中的图片。
    /// </summary>
    public class SingleIconMgr
    {
        static SingleIconMgr m_instance;

        public static SingleIconMgr GetInstance()
        {
            return m_instance ?? (m_instance = new SingleIconMgr());
        }

        public string GetImagePath()
        {
            return SinglePathMgr.GetInstance().GetImagePath_App();
        }
    }
}
