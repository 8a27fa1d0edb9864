/*
 * Keeps the server's whole meta model in one process-wide instance. The first GetInstance call
 * fetches every class and relation through WebMetaMgr in a single request and indexes them by
 * internalName. Every later lookup is answered from those dictionaries without going back to the
 * server, and names are matched case-insensitively.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.Object
{
    /// <summary>服务器元模型的全部类与关系。JSON: {"classes": [MetaClass...], "relations": [MetaRelation...]}</summary>
    public class MetaDictionaryData
    {
        public List<MetaClass> classes = new List<MetaClass>();
        public List<MetaRelation> relations = new List<MetaRelation>();
    }

    /// <summary>元模型字典：第一次用时从服务器取全部类与关系，之后按名字（不区分大小写）查</summary>
    public class MetaDictionary
    {
        /// <summary>
        /// Set only after both dictionaries are filled, so other threads never see a half-built
        /// instance.
        /// </summary>
        static MetaDictionary s_instance;
        static readonly object s_lock = new object();

        Dictionary<string, MetaClass> m_dctClass = new Dictionary<string, MetaClass>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, MetaRelation> m_dctRelation = new Dictionary<string, MetaRelation>(StringComparer.OrdinalIgnoreCase);

        public static MetaDictionary GetInstance()
        {
            // The null check runs inside the lock, so concurrent first callers wait and only one
            // fetch happens. If QueryMetaDictionary throws, s_instance stays null and the next
            // call tries again.
            lock (s_lock)
            {
                if (s_instance == null)
                {
                    MetaDictionary dict = new MetaDictionary();
                    MetaDictionaryData data = new WebMetaMgr().QueryMetaDictionary();
                    // Entries whose internalName differs only in case share one key, and the later
                    // one in the list wins.
                    foreach (MetaClass c in data.classes) dict.m_dctClass[c.internalName] = c;
                    foreach (MetaRelation r in data.relations) dict.m_dctRelation[r.internalName] = r;
                    s_instance = dict;
                }
                return s_instance;
            }
        }

        /// <summary>类的定义；类不存在时返回 false，_metaClass 为 null</summary>
        public bool GetMetaClass(string _strClass, out MetaClass _metaClass)
        {
            // A null name is looked up as "" so the dictionary does not throw.
            return m_dctClass.TryGetValue(_strClass ?? "", out _metaClass);
        }

        /// <summary>关系的定义；关系不存在时返回 false，_metaRelation 为 null</summary>
        public bool GetMetaRelation(string _strRelation, out MetaRelation _metaRelation)
        {
            return m_dctRelation.TryGetValue(_strRelation ?? "", out _metaRelation);
        }

        /// <summary>类的显示名；类不存在时返回 false，_strName 不变</summary>
        public bool GetClassDisplayName(string _strClass, ref string _strName)
        {
            MetaClass metaClass;
            if (!GetMetaClass(_strClass, out metaClass))
            {
                return false;
            }
            _strName = metaClass.displayName;
            return true;
        }
    }
}
