/*
 * Keeps two caches with case-insensitive keys: a persistent string cache read once from a JSON
 * file in the cache directory, and an in-process object cache. Each public method takes a lock.
 * The file is read on first access and written only when AddLocalCache is asked to save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Briteza.Base.Configuration
{
    /// <summary>
    /// 本机缓存：界面上次的选择、路径等，按键保存在缓存目录的 LocalCache.json 中，重启后仍在。
    /// </summary>
    public static class LocalCacheHelper
    {
        static readonly object m_lock = new object();
        /// <summary>
        /// Null until the first _Load; after that, the single in-memory copy that every read and
        /// write goes through.
        /// </summary>
        static Dictionary<string, string> m_dic;

        static string _File()
        {
            return Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "LocalCache.json");
        }

        /// <summary>
        /// Callers must hold m_lock. A missing file, or JSON text null, gives an empty dictionary.
        /// The copy re-keys the entries with OrdinalIgnoreCase, which the deserialized dictionary
        /// does not use.
        /// </summary>
        static Dictionary<string, string> _Load()
        {
            if (m_dic == null)
            {
                string file = _File();
                m_dic = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : null;
                m_dic = new Dictionary<string, string>(m_dic ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            }
            return m_dic;
        }

        /// <summary>
        /// 取缓存值；没有时为 ""。
        /// </summary>
        public static string GetLocalCache(string _strKey)
        {
            lock (m_lock)
            {
                string val;
                // A null key is looked up as the empty-string key, the same way AddLocalCache
                // stores it.
                return _Load().TryGetValue(_strKey ?? "", out val) && val != null ? val : "";
            }
        }

        /// <summary>
        /// 记下缓存值；_bSave 为真时立即写入文件（否则只在本次运行中有效，直到下一次写入文件）。
        /// </summary>
        public static void AddLocalCache(string _strKey, string _strVal, bool _bSave)
        {
            lock (m_lock)
            {
                _Load()[_strKey ?? ""] = _strVal ?? "";
                if (_bSave)
                {
                    // Writes the whole dictionary, so entries added earlier with _bSave false are
                    // saved as well.
                    File.WriteAllText(_File(), JsonConvert.SerializeObject(m_dic, Formatting.Indented));
                }
            }
        }
    }

    /// <summary>
    /// 进程内缓存：本次运行期间按键保存的值。
    /// </summary>
    public static class MemoryCacheHelper
    {
        static readonly Dictionary<string, object> m_dic = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 取缓存值；没有或类型不符时为 default(T)。
        /// </summary>
        public static T GetMemoryCache<T>(string _strKey)
        {
            lock (m_dic)
            {
                object val;
                // A stored null or a value of another type gives default(T); for example, a boxed
                // int read as long yields 0.
                return m_dic.TryGetValue(_strKey, out val) && val is T ? (T)val : default(T);
            }
        }

        /// <summary>
        /// 记下缓存值；已有该键时 _bOverwrite 为真才覆盖。
        /// </summary>
        public static void AddMemoryCache(string _strKey, object _val, bool _bOverwrite)
        {
            lock (m_dic)
            {
                // With _bOverwrite false, an existing key keeps its first value, even if that
                // value is null.
                if (_bOverwrite || !m_dic.ContainsKey(_strKey))
                {
                    m_dic[_strKey] = _val;
                }
            }
        }
    }
}
