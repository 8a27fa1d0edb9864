/*
 * Thin client calls to the PdmWebCommonModuleMgr service through WebServiceHelper, covering file
 * types and add-ins. Only FileTypeSoftInit refreshes local data afterwards.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>PDM 公共模块服务：文件类型的初始化与出厂配置、插件版本</summary>
    public static class PdmWebCommonModuleMgr
    {
        const string SERVICE = "PdmWebCommonModuleMgr";

        /// <summary>文件类型恢复为出厂配置（同名的行保留 id，提取规则仍有效；多余的行及其提取规则删除）</summary>
        public static void FileTypeSoftInit()
        {
            WebServiceHelper.Call(SERVICE, "FileTypeSoftInit");
            // The reload runs after the server call so the cached file types and extraction rules
            // reflect the restored configuration.
            SingleFileTypeCfg.GetInstance().ReloadData();
            SingleFileExtractCfg.GetInstance().ReloadData();
        }

        /// <summary>给出的文件类型表存为出厂配置</summary>
        public static void FileTypeSaveInit(IList<BritezaObject> _lstFileType)
        {
            WebServiceHelper.Call(SERVICE, "FileTypeSaveInit", _lstFileType);
        }

        /// <summary>新建插件版本（插件不存在时建立；版本号必须比服务器上的新）</summary>
        public static void AddinCreate(BritezaAddin _addin)
        {
            WebServiceHelper.Call(SERVICE, "AddinCreate", _addin);
        }

        /// <summary>删除插件及其在服务器上的文件</summary>
        public static void AddinDelete(string _strName)
        {
            // Sends the current application's inner name together with the add-in name.
            WebServiceHelper.Call(SERVICE, "AddinDelete", _strName, Briteza.Base.CommonDataInfo.BritezaBaseAppInfo.m_strAppInnerName);
        }
    }
}
