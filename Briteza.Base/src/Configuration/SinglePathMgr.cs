/*
 * Resolves each working directory as a fixed subfolder of the application base directory. Every
 * request creates the folder, so callers can write into the returned path immediately.
 */
using System;
using System.IO;

namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 程序用到的目录：都在程序所在目录之下，取用时不存在则建立。
    /// </summary>
    public class SinglePathMgr
    {
        static SinglePathMgr m_instance;

        public static SinglePathMgr GetInstance()
        {
            return m_instance ?? (m_instance = new SinglePathMgr());
        }

        public string GetBasePath_App()
        {
            // Strips trailing separators, e.g. D:\App\ becomes D:\App.
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        string _SubPath(string _strSub)
        {
            string path = Path.Combine(GetBasePath_App(), _strSub);
            // Also creates missing intermediate folders, such as Cache for Cache\ListConfig; an
            // existing directory is left as it is.
            Directory.CreateDirectory(path);
            return path;
        }

        public string GetCachePath_App()
        {
            return _SubPath("Cache");
        }

        public string GetImagePath_App()
        {
            return _SubPath("Image");
        }

        // 随程序发布的配置文件
        public string GetDefaultPath_App()
        {
            return _SubPath("Config");
        }

        public string GetPath_CommCfg()
        {
            // Returns the same directory as GetDefaultPath_App.
            return GetDefaultPath_App();
        }

        // 报表、文件夹等模板
        public string GetTemplatePath_App()
        {
            return _SubPath("Template");
        }

        // 列表的本地配置
        public string GetListConfigPath_App()
        {
            return _SubPath(Path.Combine("Cache", "ListConfig"));
        }

        // 下载取回的文件
        public string GetCacheRetrievePath_App()
        {
            return _SubPath(Path.Combine("Cache", "Retrieve"));
        }

        // 与外部程序交换的文件
        public string GetCacheIntegrationPath_App()
        {
            return _SubPath(Path.Combine("Cache", "Integration"));
        }

        public string GetCacheTempPath_App()
        {
            return _SubPath(Path.Combine("Cache", "Temp"));
        }
    }
}
