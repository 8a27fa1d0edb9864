using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.EngineIntegration
{
    /// <summary>
    /// 集成分发读取的配置：哪个文件类型由哪个集成插件处理、支持哪些操作、提取规则。
    /// 由文件类型配置单例（SingleFileTypeCfg / SingleFileExtractCfg）实现，程序启动时赋给 IntegrationCfg.Source。
    /// 扩展名一律为带点的小写形式，如 ".prt"。
    /// </summary>
    public interface IIntegrationCfgSource
    {
        /// <summary>FileExt（如 ".prt;.asm;"）含该扩展名的 SysFileTypeCfg 行（IsSupportSignature/IsSupportWrite/IsSupportExtract）；没有时 null</summary>
        BritezaObject GetFileTypeCfg(string _strExt);

        /// <summary>处理该扩展名的集成插件：程序集文件（相对程序目录，如 "Briteza.Integration.UG10_x64.dll"）与实现 IIntegrationHelper 的类全名；没有时 false</summary>
        bool GetIntegrationHelper(string _strExt, out string _strAssemblyFile, out string _strClassName);

        /// <summary>该扩展名、该文档/零件类型的提取规则 SysFileExtractCfg（即 SingleFileExtractCfg.GetExtractCfg）；_strDocType 为空时为该扩展名的全部规则</summary>
        IList<BritezaObject> GetExtractCfg(string _strExt, string _strDocType);
    }

    /// <summary>
    /// 集成配置的登记点（Source 为 null 时视为没有任何文件类型支持集成）。
    /// </summary>
    public static class IntegrationCfg
    {
        /// <summary>缺省登记服务器上的文件类型/提取配置（Briteza.Pdm.Configuration.IntegrationCfgSource，第一次用到时才读服务器）</summary>
        static IntegrationCfg()
        {
            Source = new Briteza.Pdm.Configuration.IntegrationCfgSource();
        }

        public static IIntegrationCfgSource Source { get; set; }
    }
}
