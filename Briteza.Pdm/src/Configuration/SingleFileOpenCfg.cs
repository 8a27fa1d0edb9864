/*
 * Joins server file types with locally stored program paths to build the open-with table, and
 * writes edits back to the local cache. GetCfg forces the file types to reload and then reads
 * them, so each call reflects the server. Both methods read the cache afresh and match entries by
 * the file type's whole FileExt string.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Configuration;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Newtonsoft.Json;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 各文件类型用哪个本机程序打开：文件类型取自服务器（SysFileTypeCfg），程序路径与命令行存在本机缓存（LocalCacheHelper 键 FileOpenCfg，按扩展名表）。
    /// 行：{name, type, fileext, exePath, cmd}
    /// </summary>
    public class SingleFileOpenCfg : SingletonBase<SingleFileOpenCfg>
    {
        private const string m_strCacheKey = "FileOpenCfg";

        public static SingleFileOpenCfg GetInstance()
        {
            return Instance;
        }

        /// <summary>本机保存的 扩展名表 -> {exePath, cmd}</summary>
        private static Dictionary<string, Dictionary<string, string>> _LoadLocal()
        {
            string str = LocalCacheHelper.GetLocalCache(m_strCacheKey);
            Dictionary<string, Dictionary<string, string>> dic = string.IsNullOrWhiteSpace(str) ? null
                : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(str);
            // The copy uses an ordinal case-insensitive comparer, so lookups by FileExt ignore
            // case. An empty cache gives an empty table.
            return new Dictionary<string, Dictionary<string, string>>(dic ?? new Dictionary<string, Dictionary<string, string>>(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>每个文件类型一行，带本机配置的程序与命令行</summary>
        public IList<BritezaObject> GetCfg()
        {
            // Marks the cached file types stale so that GetAllFileType below queries the server
            // again.
            SingleFileTypeCfg.GetInstance().ReloadData();
            Dictionary<string, Dictionary<string, string>> dicLocal = _LoadLocal();
            IList<BritezaObject> lst = new List<BritezaObject>();
            foreach (BritezaObject objType in SingleFileTypeCfg.GetInstance().GetAllFileType())
            {
                BritezaObject obj = new BritezaObject { type = "*FileOpenCfg" };
                obj.SetPropVal("name", objType.GetPropVal("Name"));
                obj.SetPropVal("type", objType.GetPropVal("Type"));
                obj.SetPropVal("fileext", objType.GetPropVal("FileExt"));
                Dictionary<string, string> dicOpen;
                // The key is the raw FileExt text, such as ".dwg;.dxf;", not a single extension.
                // If that text is edited on the server, the saved program is no longer found.
                dicLocal.TryGetValue(objType.GetPropVal("FileExt"), out dicOpen);
                string str;
                // A missing entry or key gives "" for exePath and cmd.
                obj.SetPropVal("exePath", dicOpen != null && dicOpen.TryGetValue("exePath", out str) ? str : "");
                obj.SetPropVal("cmd", dicOpen != null && dicOpen.TryGetValue("cmd", out str) ? str : "");
                lst.Add(obj);
            }
            return lst;
        }

        /// <summary>保存各行的程序与命令行到本机（按扩展名表）</summary>
        public void SaveCfg(IList<BritezaObject> _lstCfg)
        {
            // Starting from the stored table means types absent from _lstCfg keep their saved
            // settings. A row for an existing FileExt replaces that entry entirely.
            Dictionary<string, Dictionary<string, string>> dicLocal = _LoadLocal();
            foreach (BritezaObject obj in _lstCfg)
            {
                string strExt = obj.GetPropVal("fileext");
                if (strExt == "")
                {
                    continue;
                }
                dicLocal[strExt] = new Dictionary<string, string> { { "exePath", obj.GetPropVal("exePath") }, { "cmd", obj.GetPropVal("cmd") } };
            }
            LocalCacheHelper.AddLocalCache(m_strCacheKey, JsonConvert.SerializeObject(dicLocal), true);
        }
    }
}
