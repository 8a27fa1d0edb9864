/*
 * Base for singleton readers of server configuration files. Subclasses implement InitData, and
 * their members call _CheckInit first so the data loads on first use. The static helpers fetch a
 * file's text through WebCommonMgr under the current role, parse it as XML, turn elements into
 * property objects, and build new lists of objects for callers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 读服务器配置（WebCommonMgr.ConfigGet 的配置文件或配置对象）的单例基类。
    /// 各成员先调 _CheckInit()：经 SingletonBase&lt;T&gt;.Instance 或 new 得到的实例也在首次使用时读入配置。
    /// </summary>
    public abstract class SingletonServerCfg<T> : SingletonBaseConfig<T> where T : SingletonServerCfg<T>, new()
    {
        /// <summary>需要时读入配置</summary>
        protected void _CheckInit()
        {
            // m_bInit is set only after InitData returns, so if InitData throws the flag is left
            // unchanged.
            if (IsNeedInit())
            {
                InitData();
                m_bInit = true;
            }
        }

        /// <summary>服务器配置文件的内容（没有时为 ""）</summary>
        protected static string _GetServerText(string _strPath)
        {
            // A null result from ConfigGet becomes "", so callers need only test for blank text.
            return new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigGet(_strPath) ?? "";
        }

        /// <summary>保存服务器配置文件</summary>
        protected static void _SaveServerText(string _strPath, string _strText)
        {
            // Only writes to the server; data already loaded by a subclass stays as it was until
            // InitData runs again.
            new WebCommonMgr(BritezaBaseLoginInfo.m_objCurUseRole).ConfigSave(_strPath, _strText);
        }

        /// <summary>服务器 XML 配置文件的根元素（没有或为空时 null）</summary>
        protected static XmlElement _GetServerXml(string _strPath)
        {
            string strXml = _GetServerText(_strPath);
            if (string.IsNullOrWhiteSpace(strXml))
            {
                return null;
            }
            // The resolver is off, so external references in the text are not fetched. LoadXml
            // throws on malformed text.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(strXml);
            return doc.DocumentElement;
        }

        /// <summary>XML 元素的属性转成对象（元素名为类型）</summary>
        protected static BritezaObject _XmlToObject(XmlNode _node)
        {
            BritezaObject obj = new BritezaObject { type = _node.Name };
            // Expects an element node. Attribute names become property names exactly as written in
            // the file.
            foreach (XmlAttribute attr in _node.Attributes.Cast<XmlAttribute>())
            {
                obj.SetPropVal(attr.Name, attr.Value);
            }
            return obj;
        }

        /// <summary>对象表的副本（调用方可以改）</summary>
        protected static IList<BritezaObject> _Copy(IEnumerable<BritezaObject> _lst)
        {
            // Builds a new list with a new BritezaObject constructed from each item, so changes to
            // the list itself never reach the source.
            return _lst.Select(o => new BritezaObject(o)).ToList();
        }
    }
}
