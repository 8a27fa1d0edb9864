// Stand-in for the DRS sync tool (bin\DRS\DrsSyncTool.exe): reads the parameter files DRSIntegrationHelper writes and checks the release data; no DRS server is reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Briteza.Integration.DrsSyncTool
{
    /// <summary>
    /// 命令行：  "参数文件夹" [True]（True：发图到根目录）
    ///       或  "人员id" "人员ip" "参数文件夹"。
    /// 参数文件夹中是 LargeGraphHelper.Convert2Files 写的 1.json、2.json ...：{user, pwd(Base64), staffno, ip, iis, lstJnode: [根节点]}。
    /// 替身逐个读入，检查登录参数与每个文档版本（类型以 Rev 结尾）的 fullpath 文件，结果写到参数文件夹的 DrsSync.log；
    /// 全部正常时退出码 0，否则 1。
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string strFolder = args.Length >= 3 ? args[2] : args.Length >= 1 ? args[0] : "";
            bool bSend2Root = args.Length == 2 && args[1].Equals("True", StringComparison.OrdinalIgnoreCase);
            if (strFolder.Length == 0 || !Directory.Exists(strFolder))
            {
                Console.Error.WriteLine("参数文件夹不存在：" + strFolder);
                return 1;
            }
            StringBuilder sbLog = new StringBuilder();
            sbLog.AppendLine("DRS 同步（替身） " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sbLog.AppendLine(args.Length >= 3 ? $"人员：{args[0]} {args[1]}" : $"发图到根目录：{bSend2Root}");
            int nErr = 0, nDoc = 0;
            List<string> lstFile = Directory.GetFiles(strFolder, "*.json")
                .Where(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out _))
                .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).ToList();
            if (lstFile.Count == 0)
            {
                sbLog.AppendLine("错误：没有参数文件");
                nErr++;
            }
            foreach (string strFile in lstFile)
            {
                JObject jParam = JObject.Parse(File.ReadAllText(strFile, Encoding.UTF8));
                string strUser = (string)jParam["user"] ?? "";
                string strPwd = "";
                try
                {
                    strPwd = Encoding.UTF8.GetString(Convert.FromBase64String((string)jParam["pwd"] ?? ""));
                }
                catch (FormatException)
                {
                    sbLog.AppendLine($"错误：{Path.GetFileName(strFile)} 的 pwd 不是 Base64");
                    nErr++;
                }
                sbLog.AppendLine($"{Path.GetFileName(strFile)}：用户 {strUser}（工号 {jParam["staffno"]}，密码 {strPwd.Length} 位），DRS 服务器 {jParam["ip"]}/{jParam["iis"]}");
                // Nothing here contacts the DRS server given by ip and iis; each root is only
                // walked, and its document files are checked and logged.
                foreach (JObject jNode in (jParam["lstJnode"] as JArray ?? new JArray()).OfType<JObject>())
                {
                    _Walk(jNode, "", sbLog, ref nDoc, ref nErr);
                }
            }
            sbLog.AppendLine($"文档 {nDoc} 个，错误 {nErr} 个");
            File.WriteAllText(Path.Combine(strFolder, "DrsSync.log"), sbLog.ToString(), Encoding.UTF8);
            Console.Write(sbLog.ToString());
            return nErr == 0 ? 0 : 1;
        }

        /// <summary>目录（文件夹、零件、产品、产品大类）记路径，文档版本检查 fullpath 的文件</summary>
        private static void _Walk(JObject _jNode, string _strPath, StringBuilder _sbLog, ref int _nDoc, ref int _nErr)
        {
            JObject jEntity = _jNode["entity"] as JObject;
            string strType = (string)jEntity?["type"] ?? "";
            JObject jProps = jEntity?["properties"] as JObject ?? new JObject();
            string strName = (string)jProps.Properties().FirstOrDefault(p => p.Name.Equals("name", StringComparison.OrdinalIgnoreCase))?.Value ?? "";
            string strPath = _strPath.Length == 0 ? strName : _strPath + "/" + strName;
            if (strType.EndsWith("Rev", StringComparison.OrdinalIgnoreCase))
            {
                _nDoc++;
                string strFull = (string)jProps.Properties().FirstOrDefault(p => p.Name.Equals("fullpath", StringComparison.OrdinalIgnoreCase))?.Value ?? "";
                bool bOk = strFull.Length > 0 && File.Exists(strFull);
                _sbLog.AppendLine($"  {strPath} [{strType} {jEntity["id"]}] {(bOk ? "" : "错误：文件不存在 ")}{strFull}");
                if (!bOk) _nErr++;
            }
            foreach (JObject jChild in (_jNode["children"] as JArray ?? new JArray()).OfType<JObject>())
            {
                _Walk(jChild, strPath, _sbLog, ref _nDoc, ref _nErr);
            }
        }
    }
}
