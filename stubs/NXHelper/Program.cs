// Stand-in for the NX helper exe (Briteza.Integration.UG8_x64_Execute.exe / UG10_x64_Execute.exe): answers UGHelper's requests without NX.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briteza.Integration.NXHelper
{
    /// <summary>
    /// 命令行："请求文件" "应答文件"（IntegrationEngineHelper.StartExeIntegration）。
    /// 请求 {"integrationType": "Extract"|"Signature"|"ConvertToPDF"|"GetTitleAllBlock", ...}；
    /// 应答 {"status":"success","result":...} 或 {"status":"error","message":"..."}（退出码 1）。
    /// 不读 NX 文件：提取的属性取自文件名（"代号_名称.prt"），没有装配结构。
    /// </summary>
    internal static class Program
    {
        /// <summary>取文件名中"名称"部分的属性</summary>
        private static readonly HashSet<string> m_setNameProps = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "name", "itemname" };
        /// <summary>取文件名中"代号"部分的属性</summary>
        private static readonly HashSet<string> m_setCodeProps = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "identityno", "materialno", "itemno", "drawno" };

        private static int Main(string[] _args)
        {
            if (_args.Length < 2)
            {
                Console.Error.WriteLine("用法: 请求文件 应答文件");
                return 2;
            }
            JObject jReturn;
            try
            {
                JObject jRequest = JObject.Parse(File.ReadAllText(_args[0], Encoding.UTF8));
                jReturn = new JObject { ["status"] = "success", ["result"] = _Do(jRequest) };
            }
            catch (Exception ex)
            {
                jReturn = new JObject { ["status"] = "error", ["message"] = ex.Message };
            }
            File.WriteAllText(_args[1], jReturn.ToString(Formatting.None), new UTF8Encoding(false));
            return (string)jReturn["status"] == "success" ? 0 : 1;
        }

        private static JToken _Do(JObject _jRequest)
        {
            string strType = (string)_jRequest["integrationType"];
            switch (strType)
            {
                case "Extract":
                    IList<JObject> lstCfg = (_jRequest["extractCfg"] as JArray ?? new JArray()).OfType<JObject>().ToList();
                    return new JArray(((JArray)_jRequest["lstPathFile"]).Select(o => _Extract((string)o, lstCfg)));
                case "Signature":
                    foreach (JProperty prop in ((JObject)_jRequest["fileSignatureInfo"]).Properties())
                        _CheckFile(prop.Name);
                    return JValue.CreateNull();
                case "ConvertToPDF":
                    _WritePdf(_CheckFile((string)_jRequest["docPath"]), (string)_jRequest["pdfPath"]);
                    return JValue.CreateNull();
                case "GetTitleAllBlock":
                    return new JArray(Path.GetFileNameWithoutExtension(_CheckFile((string)_jRequest["pathFile"])));
                default:
                    throw new Exception("不支持的集成类型：" + strType);
            }
        }

        /// <summary>文件的实际路径：同 NX 所在的 Windows 文件系统，路径不分大小写（提取 BOM 时调用方交来的是转成小写的路径）</summary>
        private static string _CheckFile(string _strPathFile)
        {
            string strReal = string.IsNullOrEmpty(_strPathFile) ? null : _Resolve(Path.GetFullPath(_strPathFile));
            if (strReal == null || !File.Exists(strReal))
                throw new Exception("文件不存在：" + _strPathFile);
            return strReal;
        }

        private static string _Resolve(string _strPath)
        {
            if (File.Exists(_strPath) || Directory.Exists(_strPath))
                return _strPath;
            string strDir = Path.GetDirectoryName(_strPath);
            strDir = strDir == null ? null : _Resolve(strDir);
            if (strDir == null || !Directory.Exists(strDir))
                return null;
            return Directory.EnumerateFileSystemEntries(strDir).FirstOrDefault(o => string.Equals(Path.GetFileName(o), Path.GetFileName(_strPath), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// 一个文件一个节点：name/fullpath/*fullpath*；标题栏规则(LocationType 0)的属性按文件名"代号_名称"取值，取不到时用默认值
        /// </summary>
        private static JObject _Extract(string _strPathFile, IList<JObject> _lstCfg)
        {
            string strReal = _CheckFile(_strPathFile);
            string strBase = Path.GetFileNameWithoutExtension(strReal);
            int nPos = strBase.IndexOf('_');
            string strCode = nPos > 0 ? strBase.Substring(0, nPos) : strBase;
            string strName = nPos > 0 ? strBase.Substring(nPos + 1) : strBase;
            JObject jProps = new JObject
            {
                ["name"] = Path.GetFileName(strReal),
                ["fullpath"] = _strPathFile,
                ["*fullpath*"] = _strPathFile,
            };
            foreach (JObject jCfg in _lstCfg.Where(o => ((string)o["properties"]?["LocationType"] ?? "0") == "0"))
            {
                string strProp = (string)jCfg["properties"]?["MatchProp"];
                if (string.IsNullOrEmpty(strProp))
                    continue;
                string strVal = m_setNameProps.Contains(strProp) ? strName : m_setCodeProps.Contains(strProp) ? strCode : (string)jCfg["properties"]["DefaultVaule"];
                if (!string.IsNullOrEmpty(strVal))
                    jProps[strProp] = strVal;
            }
            return new JObject
            {
                ["entity"] = new JObject { ["id"] = 0, ["type"] = Path.GetExtension(_strPathFile).TrimStart('.').ToLowerInvariant(), ["properties"] = jProps },
                ["relation"] = new JObject { ["properties"] = new JObject() },
                ["children"] = new JArray(),
                ["strategy"] = 0,
            };
        }

        /// <summary>写一页的 PDF，页上是源文件名</summary>
        private static void _WritePdf(string _strDocPath, string _strPdfPath)
        {
            string strText = new string(("NX stand-in PDF of " + Path.GetFileName(_strDocPath)).Select(c => c < 128 && c != '(' && c != ')' && c != '\\' ? c : '?').ToArray());
            string strStream = "BT /F1 12 Tf 50 800 Td (" + strText + ") Tj ET";
            string[] arrObj =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + strStream.Length + " >>\nstream\n" + strStream + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            StringBuilder sb = new StringBuilder("%PDF-1.4\n");
            List<int> lstOffset = new List<int>();
            for (int i = 0; i < arrObj.Length; i++)
            {
                lstOffset.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(arrObj[i]).Append("\nendobj\n");
            }
            int nXref = sb.Length;
            sb.Append("xref\n0 ").Append(arrObj.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int nOffset in lstOffset)
                sb.Append(nOffset.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(arrObj.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(nXref).Append("\n%%EOF\n");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_strPdfPath)));
            File.WriteAllText(_strPdfPath, sb.ToString(), Encoding.ASCII);
        }
    }
}
