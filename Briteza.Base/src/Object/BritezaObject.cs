/*
 * Models a stored business object as a class name, an id and a case-insensitive bag of string
 * properties, with typed getters and setters that convert through PropBag. Setters write
 * invariant-culture text, and "1" or "0" for booleans, which the getters read back. A missing or
 * null property reads as "", which the typed getters turn into false, 0 or DateTime.MinValue.
 * Objects with a nonzero id compare by type and id; new objects compare by reference. PropBag
 * holds the dictionary handling shared with BritezaLink.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Briteza.Base.Object
{
    /// <summary>
    /// 业务对象：类名(type) + 主键(id) + 属性包。属性名不区分大小写，属性值都是字符串。
    /// JSON: {"id": long, "type": "类名", "properties": {"属性": 值, ...}}
    /// 以 "*" 开头的属性只在客户端使用（临时标记）。
    /// </summary>
    public class BritezaObject
    {
        public long id;
        public string type = "";
        private Dictionary<string, string> m_properties = PropBag.New();

        /// <summary>属性包（不区分大小写）；赋值时复制到新的不区分大小写的字典</summary>
        public Dictionary<string, string> properties
        {
            get { return m_properties; }
            set { m_properties = PropBag.New(value); }
        }

        public BritezaObject()
        {
        }

        public BritezaObject(long _id, string _type)
        {
            id = _id;
            type = _type;
        }

        /// <summary>复制构造：id、type 及属性的副本</summary>
        public BritezaObject(BritezaObject _obj)
        {
            id = _obj.id;
            type = _obj.type;
            m_properties = PropBag.New(_obj.m_properties);
        }

        /// <summary>属性值；未定义或为 null 时返回 ""</summary>
        public string GetPropVal(string _name) { return PropBag.Get(m_properties, _name); }
        /// <summary>
        /// Uses the enum member's name as the property name, so renaming a member changes which
        /// property is read.
        /// </summary>
        public string GetPropVal(Enum _name) { return PropBag.Get(m_properties, _name.ToString()); }
        public void SetPropVal(string _name, string _value) { m_properties[_name] = _value; }
        public bool GetBoolPropVal(string _name) { return PropBag.ToBool(GetPropVal(_name)); }
        public void SetBoolPropVal(string _name, bool _value) { m_properties[_name] = _value ? "1" : "0"; }
        /// <summary>
        /// Truncates through ToLong: "3.9" reads as 3, and "true" as 1.
        /// </summary>
        public int GetIntPropVal(string _name) { return (int)PropBag.ToLong(GetPropVal(_name)); }
        public void SetIntPropVal(string _name, int _value) { m_properties[_name] = _value.ToString(CultureInfo.InvariantCulture); }
        public long GetLongPropVal(string _name) { return PropBag.ToLong(GetPropVal(_name)); }
        public void SetLongPropVal(string _name, long _value) { m_properties[_name] = _value.ToString(CultureInfo.InvariantCulture); }

        /// <summary>日期属性（按当前区域解析，写入时用的是 DateTime.ToString()）；无法解析时为 DateTime.MinValue</summary>
        public DateTime GetDateTimeVal(string _name)
        {
            DateTime dt;
            string str = GetPropVal(_name);
            // Tries the current culture first and then the invariant culture, so text in either
            // format parses.
            if (DateTime.TryParse(str, out dt) || DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Case-insensitive, and true even when the stored value is null or "".
        /// </summary>
        public bool IsPropDefine(string _name) { return m_properties.ContainsKey(_name); }
        public void DelProp(string _name) { m_properties.Remove(_name); }
        public void DelAllProp() { m_properties.Clear(); }

        /// <summary>删除值为 null 或 "" 的属性</summary>
        public void RemoveEmptyPropVal()
        {
            // The keys are copied with ToList before removal, because removing from a dictionary
            // while enumerating it throws.
            foreach (string key in m_properties.Where(o => string.IsNullOrEmpty(o.Value)).Select(o => o.Key).ToList())
                m_properties.Remove(key);
        }

        /// <summary>追加属性；_bOverwrite 为 false 时已有的属性保持不变</summary>
        public void AppendProp(IEnumerable<KeyValuePair<string, string>> _props, bool _bOverwrite = true)
        {
            PropBag.Append(m_properties, _props, _bOverwrite);
        }

        /// <summary>对象键 "type.id"</summary>
        public string GetKeyString() { return type + "." + id.ToString(CultureInfo.InvariantCulture); }

        /// <summary>不含 '.' 的对象键 "type_id"（用作目录名）</summary>
        public string GetKeyString2() { return type + "_" + id.ToString(CultureInfo.InvariantCulture); }

        public string ToJson() { return JsonConvert.SerializeObject(this); }

        /// <summary>显示文本：name 属性，没有时为对象键</summary>
        public override string ToString()
        {
            // A defined but empty name returns "" rather than the key; type PlmPart with id 42 and
            // no name shows as "PlmPart.42".
            return IsPropDefine("name") ? GetPropVal("name") : GetKeyString();
        }

        /// <summary>已存储的对象(id != 0)按 type + id 比较；新对象(id == 0)只等于自身</summary>
        public override bool Equals(object _obj)
        {
            BritezaObject other = _obj as BritezaObject;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Type compares case-insensitively, so id 5 of "PlmPart" equals id 5 of "plmpart"; two
            // objects with id 0 are equal only if they are the same instance.
            return id != 0 && id == other.id && string.Equals(type, other.type, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Mirrors Equals: the identity hash for id 0, otherwise id combined with a
            // case-insensitive type hash, so equal objects hash alike.
            return id == 0 ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this)
                : id.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(type ?? "");
        }
    }

    /// <summary>属性包的共用操作（BritezaObject 与 BritezaLink）</summary>
    internal static class PropBag
    {
        public static Dictionary<string, string> New(IEnumerable<KeyValuePair<string, string>> _src = null)
        {
            // The OrdinalIgnoreCase comparer makes every bag case-insensitive. Source entries are
            // copied, so later edits to the source do not reach the new bag. If source keys differ
            // only in case, the later value wins under the first key's spelling.
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (_src != null) Append(dic, _src, true);
            return dic;
        }

        public static string Get(Dictionary<string, string> _dic, string _name)
        {
            string str;
            // A null name or a null stored value also yields "".
            return _name != null && _dic.TryGetValue(_name, out str) && str != null ? str : "";
        }

        public static void Append(Dictionary<string, string> _dic, IEnumerable<KeyValuePair<string, string>> _props, bool _bOverwrite)
        {
            if (_props == null) return;
            // Snapshotting with ToList lets _props be the same dictionary as _dic without an
            // enumeration error.
            foreach (KeyValuePair<string, string> kv in _props.ToList())
            {
                if (_bOverwrite || !_dic.ContainsKey(kv.Key))
                    _dic[kv.Key] = kv.Value;
            }
        }

        /// <summary>"1"、非零数、"true"、"yes"、"y"、"是" 为真（不区分大小写），其余为假</summary>
        public static bool ToBool(string _str)
        {
            string str = (_str ?? "").Trim();
            double d;
            // Any number counts, so "0.0" is false and "2" is true; input is trimmed, so " Yes "
            // is true and "no" is false.
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d != 0;
            return str.Equals("true", StringComparison.OrdinalIgnoreCase) || str.Equals("yes", StringComparison.OrdinalIgnoreCase)
                || str.Equals("y", StringComparison.OrdinalIgnoreCase) || str == "是";
        }

        /// <summary>整数值；带小数的取整数部分，"true"/"false" 为 1/0，无法解析时为 0</summary>
        public static long ToLong(string _str)
        {
            string str = (_str ?? "").Trim();
            long l;
            // Example: "42" gives 42; "-3.9" fails as an integer, and the decimal cast truncates
            // toward zero to -3; "True" gives 1; "abc" gives 0.
            if (long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
            decimal d;
            if (decimal.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
            bool b;
            if (bool.TryParse(str, out b)) return b ? 1 : 0;
            return 0;
        }
    }
}
