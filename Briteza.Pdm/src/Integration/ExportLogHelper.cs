/*
 * Writes one timestamped line to Log\<name>.log under the application base path, creating the
 * folder when missing.
 */
using System;
using System.IO;
using System.Text;
using Briteza.Base.Configuration;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 输出日志：程序目录 Log\日志名.log，每条一行，前面是时间。
    /// </summary>
    public static class ExportLogHelper
    {
        /// <summary>
        /// 写一条日志
        /// </summary>
        /// <param name="_strLogName">日志名（文件名）</param>
        /// <param name="_strMsg">内容</param>
        /// <param name="_bAppend">true 追加到已有日志；false 只保留本条</param>
        public static void ExprotLog(string _strLogName, string _strMsg, bool _bAppend = true)
        {
            string strDir = Path.Combine(SinglePathMgr.GetInstance().GetBasePath_App(), "Log");
            Directory.CreateDirectory(strDir);
            string strFile = Path.Combine(strDir, _strLogName + ".log");
            // Each line is the local time as yyyy-MM-dd HH:mm:ss, a tab, the message and a
            // newline, written as UTF-8. With _bAppend false the file is overwritten and holds
            // only this line.
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + _strMsg + Environment.NewLine;
            if (_bAppend)
                File.AppendAllText(strFile, strLine, Encoding.UTF8);
            else
                File.WriteAllText(strFile, strLine, Encoding.UTF8);
        }
    }
}
