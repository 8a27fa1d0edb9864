/*
 * Reads the extensions that trigger PDF conversion from a JSON file on the server and tests file
 * paths against them.
 */
using Briteza.Pdm.EngineIntegration;
using Newtonsoft.Json.Linq;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 上传后自动转 PDF 的文件类型，服务器配置文件 PDM/Default/ConvertPdfCfg.json：{"extensions": ".prt;.dwg;"}
    /// </summary>
    public class SingleConvertPdfCfg : SingletonServerCfg<SingleConvertPdfCfg>
    {
        private const string m_strPath = "PDM/Default/ConvertPdfCfg.json";
        private string m_strExts = "";

        public override void InitData()
        {
            string str = _GetServerText(m_strPath);
            // A blank file and a missing "extensions" key both leave the list empty, so CanConvert
            // then answers false for every file.
            m_strExts = string.IsNullOrWhiteSpace(str) ? "" : (string)JObject.Parse(str)["extensions"] ?? "";
        }

        /// <summary>该文件（按扩展名，Creo 版本后缀不计）是否要转 PDF</summary>
        public bool CanConvert(string _strPathFile)
        {
            _CheckInit();
            string strExt = BritezaFileType.GetRealExt(_strPathFile);
            // SplitExt turns "PRT;dwg" into .prt and .dwg before the lookup.
            return strExt != "" && SingleFileTypeCfg.SplitExt(m_strExts).Contains(strExt);
        }
    }
}
