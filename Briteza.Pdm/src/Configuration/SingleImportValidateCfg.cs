/*
 * Loads per-class import validation rules from a server XML file and hands out a copy of the rules
 * for one object's type. InitData walks each child element of the root that has a type attribute
 * and turns every element under it into a rule object through _XmlToObject. It fills a new
 * case-insensitive dictionary and assigns it only at the end, so a reader never sees a half-filled
 * map. GetValidateRuler calls _CheckInit first, so the file is read on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Pdm.Configuration
{
    /// <summary>
    /// 导入时的属性校验规则，服务器配置文件 PDM/Import/ImportValidate.xml：
    /// &lt;ImportValidate&gt;&lt;Class type="PdmDocumentRev"&gt;&lt;Rule validateType propName displayName errMessage ForceValidate AssemblyName AssemblyClass AssemblyMethod/&gt;…&lt;/Class&gt;&lt;/ImportValidate&gt;
    /// </summary>
    public class SingleImportValidateCfg : SingletonServerCfg<SingleImportValidateCfg>
    {
        private const string m_strPath = "PDM/Import/ImportValidate.xml";
        /// <summary>
        /// Class type -&gt; rule objects, one per child element. Each object's type is the element
        /// name and its properties are the element's attributes.
        /// </summary>
        private Dictionary<string, List<BritezaObject>> m_dicRule = new Dictionary<string, List<BritezaObject>>(StringComparer.OrdinalIgnoreCase);

        public override void InitData()
        {
            Dictionary<string, List<BritezaObject>> dic = new Dictionary<string, List<BritezaObject>>(StringComparer.OrdinalIgnoreCase);
            XmlElement xmlRoot = _GetServerXml(m_strPath);
            // A missing or blank file gives a null root and no rules. Only element children count,
            // so comments and text between Class elements are skipped.
            foreach (XmlNode xmlClass in xmlRoot == null ? Enumerable.Empty<XmlNode>() : xmlRoot.ChildNodes.Cast<XmlNode>().Where(o => o.NodeType == XmlNodeType.Element))
            {
                XmlAttribute attr = xmlClass.Attributes["type"];
                if (attr == null)
                {
                    continue;
                }
                List<BritezaObject> lst;
                // Two Class elements whose type differs only in case share one list, and their
                // rules are appended in file order.
                if (!dic.TryGetValue(attr.Value, out lst))
                {
                    dic[attr.Value] = lst = new List<BritezaObject>();
                }
                lst.AddRange(xmlClass.ChildNodes.Cast<XmlNode>().Where(o => o.NodeType == XmlNodeType.Element).Select(_XmlToObject));
            }
            m_dicRule = dic;
        }

        /// <summary>该对象类型的校验规则（副本）；没有时为空表</summary>
        public IList<BritezaObject> GetValidateRuler(BritezaObject _obj)
        {
            _CheckInit();
            List<BritezaObject> lst;
            // A null object or an unknown type gives a new empty list, and a null type is looked
            // up as "". Known types go through _Copy, so a caller's edits never reach the cached
            // rules.
            return _obj != null && m_dicRule.TryGetValue(_obj.type ?? "", out lst) ? _Copy(lst) : new List<BritezaObject>();
        }
    }
}
