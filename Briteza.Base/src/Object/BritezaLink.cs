/*
 * Models a relation between two objects: the ids and classes of both ends, plus a bag of string
 * properties. The bag is always a case-insensitive dictionary, because the field initializer, the
 * properties setter and the copy constructor each build it through PropBag.New. As a result, JSON
 * input and assigned dictionaries are copied, not shared.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Briteza.Base.Object
{
    /// <summary>
    /// 关系（两对象之间的连接）：lType 为关系名，A 端为父/源，B 端为子/目标。属性名不区分大小写。
    /// JSON: {"lId": long, "lType": "关系名", "objIdA": long, "objIdB": long, "aClassType": "A 的类", "bClassType": "B 的类", "properties": {...}}
    /// </summary>
    public class BritezaLink
    {
        public long lId;
        public string lType;
        public long objIdA;
        public long objIdB;
        public string aClassType;
        public string bClassType;
        private Dictionary<string, string> m_properties = PropBag.New();

        /// <summary>属性包（不区分大小写）；赋值时复制到新的不区分大小写的字典</summary>
        public Dictionary<string, string> properties
        {
            get { return m_properties; }
            // Assigning null yields an empty bag, so properties is never null.
            set { m_properties = PropBag.New(value); }
        }

        public BritezaLink()
        {
        }

        /// <summary>复制构造：各字段及属性的副本</summary>
        public BritezaLink(BritezaLink _link)
        {
            lId = _link.lId;
            lType = _link.lType;
            objIdA = _link.objIdA;
            objIdB = _link.objIdB;
            aClassType = _link.aClassType;
            bClassType = _link.bClassType;
            m_properties = PropBag.New(_link.m_properties);
        }

        /// <summary>属性值；未定义或为 null 时返回 ""</summary>
        public string GetPropVal(string _name) { return PropBag.Get(m_properties, _name); }
        /// <summary>
        /// Setting a key that differs only in case from a stored one replaces its value but keeps
        /// the stored key's spelling.
        /// </summary>
        public void SetPropVal(string _name, string _value) { m_properties[_name] = _value; }
        public bool GetBoolPropVal(string _name) { return PropBag.ToBool(GetPropVal(_name)); }
        /// <summary>
        /// Invariant culture keeps the digits readable by PropBag.ToLong, which parses with the
        /// invariant culture.
        /// </summary>
        public void SetLongPropVal(string _name, long _value) { m_properties[_name] = _value.ToString(CultureInfo.InvariantCulture); }
        public void DelAllProp() { m_properties.Clear(); }

        /// <summary>追加属性；_bOverwrite 为 false 时已有的属性保持不变</summary>
        public void AppendProp(IEnumerable<KeyValuePair<string, string>> _props, bool _bOverwrite = true)
        {
            PropBag.Append(m_properties, _props, _bOverwrite);
        }
    }
}
