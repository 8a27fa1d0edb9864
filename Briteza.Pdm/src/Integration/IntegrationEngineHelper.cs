/*
 * Runs an external integration program once per call. The request goes into a uniquely named file,
 * the program is started with the request and reply paths, and the call waits for it to exit. The
 * reply is checked by _CheckReturn before it is returned. ParseReturnMsg applies the same status
 * check to a reply text and extracts its result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Briteza.Base.Configuration;
using Briteza.Base.Global;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briteza.Integration.Assistant
{
    /// <summary>
    /// 调用集成程序（CAD 宿主一侧的 exe，位于 程序目录\一级目录\exe）。
    /// 请求 JSON 写入缓存目录下的临时文件，exe 的命令行为："请求文件" "应答文件"；
    /// exe 把应答写入应答文件：{"status":"success"|"error","message":"...","result":任意 JSON}，失败时退出码非 0。
    /// </summary>
    public class IntegrationEngineHelper
    {
        /// <summary>
        /// 启动集成程序并等待其结束，返回应答文本；程序不存在、没有应答或应答为失败时抛出 ITMException
        /// </summary>
        /// <param name="_strFolder">一级目录（相对程序目录），如 "UG8"</param>
        /// <param name="_strExeName">集成程序文件名</param>
        /// <param name="_strArgu">请求 JSON</param>
        public string StartExeIntegration(string _strFolder, string _strExeName, string _strArgu)
        {
            string strExe = Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), _strFolder, _strExeName);
            // Checked before any file is written, so a missing program leaves nothing in the
            // cache.
            if (!File.Exists(strExe))
            {
                throw new ITMException(emErrorCodeLevel.Error, "集成程序不存在：" + strExe);
            }
            string strDir = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "Integration");
            Directory.CreateDirectory(strDir);
            // A fresh 32-hex-digit GUID per call keeps concurrent calls from sharing request or
            // reply files.
            string strKey = Guid.NewGuid().ToString("N");
            string strIn = Path.Combine(strDir, strKey + "_in.json");
            string strOut = Path.Combine(strDir, strKey + "_out.json");
            File.WriteAllText(strIn, _strArgu, new UTF8Encoding(false));
            try
            {
                // Both paths are quoted so folders with spaces stay single arguments. The working
                // directory is the program's own folder.
                ProcessStartInfo psi = new ProcessStartInfo(strExe, "\"" + strIn + "\" \"" + strOut + "\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = Path.GetDirectoryName(strExe)
                };
                int nExitCode;
                using (Process process = Process.Start(psi))
                {
                    process.WaitForExit();
                    nExitCode = process.ExitCode;
                }
                // The exit code is used only in the error text. Success is decided by the reply's
                // status, so a non-zero exit with a success reply still returns.
                string strReturnMsg = File.Exists(strOut) ? File.ReadAllText(strOut, Encoding.UTF8) : "";
                if (string.IsNullOrWhiteSpace(strReturnMsg))
                {
                    throw new ITMException(emErrorCodeLevel.Error, string.Format("集成程序[{0}]没有返回结果（退出码 {1}）", _strExeName, nExitCode));
                }
                _CheckReturn(JObject.Parse(strReturnMsg), _strExeName);
                return strReturnMsg;
            }
            finally
            {
                // Runs on success and on every exception. File.Delete does not throw for a reply
                // file that was never written.
                File.Delete(strIn);
                File.Delete(strOut);
            }
        }

        /// <summary>
        /// 解析应答：失败时抛出 ITMException；成功时返回 result 的 JSON 文本，没有 result 时为 null
        /// </summary>
        public object ParseReturnMsg(string _strReturnMsg)
        {
            if (string.IsNullOrWhiteSpace(_strReturnMsg))
            {
                return null;
            }
            JObject jReturn = JObject.Parse(_strReturnMsg);
            _CheckReturn(jReturn, "");
            JToken jResult = jReturn["result"];
            // The result is returned as compact JSON text typed as object. For example,
            // {"status":"success","result":{"a":1}} gives {"a":1}. A missing or JSON-null result
            // gives null.
            return jResult == null || jResult.Type == JTokenType.Null ? null : jResult.ToString(Formatting.None);
        }

        private static void _CheckReturn(JObject _jReturn, string _strExeName)
        {
            // A missing status casts to null and fails the check. The comparison ignores case, so
            // SUCCESS also passes.
            if (!string.Equals((string)_jReturn["status"], "success", StringComparison.OrdinalIgnoreCase))
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("集成程序{0}执行失败：{1}",
                    string.IsNullOrEmpty(_strExeName) ? "" : "[" + _strExeName + "]", (string)_jReturn["message"]));
            }
        }
    }
}
