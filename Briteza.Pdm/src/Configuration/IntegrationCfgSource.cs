/*
 * Implements IIntegrationCfgSource by passing each lookup on to the file-type and extraction
 * singletons, so integration code reads server configuration through the interface without
 * touching those classes directly.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.EngineIntegration;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 集成分发的配置来源：文件类型（SingleFileTypeCfg）、集成程序（SysAssemblyConfig FileIntegration）、提取规则（SingleFileExtractCfg）。
    /// 由 IntegrationCfg 的静态构造登记；配置在第一次用到时才从服务器读入。
    /// </summary>
    public class IntegrationCfgSource : IIntegrationCfgSource
    {
        public BritezaObject GetFileTypeCfg(string _strExt)
        {
            return SingleFileTypeCfg.GetInstance().GetFileTypeCfg(_strExt);
        }

        public bool GetIntegrationHelper(string _strExt, out string _strAssemblyFile, out string _strClassName)
        {
            // Returns false with both out values set to "" when no enabled integration row lists
            // the extension.
            return SingleFileTypeCfg.GetInstance().GetIntegrationHelper(_strExt, out _strAssemblyFile, out _strClassName);
        }

        public IList<BritezaObject> GetExtractCfg(string _strExt, string _strDocType)
        {
            return SingleFileExtractCfg.GetInstance().GetExtractCfg(_strExt, _strDocType);
        }
    }
}
