/*
 * Builds a property panel from configuration rows and lets the user edit one object's values, and
 * optionally a link's values, through it. The rows come either from the element children of an XML
 * file or from objects queried from a server class. Both Initialize overloads reduce their source
 * to a list of BritezaObject rows and pass it to _Init, which makes one BritezaPropertyCfg and one
 * BritezaProperty per row and binds the shared BritezaPropertyManageCls as SelectedObject. Values
 * move between stored text and typed grid values only through _SetKeyValue and _GetKeyValue.
 * Initialize must run before the public methods that walk m_lstCfg, and GetListResultOfPropGrid
 * builds its result from the object and link last passed to FillData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 对象属性面板：属性来自属性配置文件（列表配置目录中，&lt;Properties&gt;&lt;Property name="显示名" PropName=".." ClassName=".." WndType="0"
    /// WndMapData="内部值:显示值;.." GroupName=".." IsReadOnly="0" IsAllowEmpty="1" DefaultValue=".." AssemblyName=".." AssemblyClass=".."
    /// AssemblyMethod=".." AssemblyParam=".." AssemblyDisName=".."/&gt;&lt;/Properties&gt;）或服务器上的配置类（SysObjectPropCfg，字段同上）。
    /// SelectedObject 为 BritezaPropertyManageCls；编辑方式见 emPropertyGridValueType
    /// </summary>
    public class BritezaPropertyGrid : PropertyGrid
    {
        /// <summary>
        /// This is the collection bound to the grid. _Init replaces it on every call, and each
        /// BritezaPropertyCfg keeps a reference to it so that a custom editor class can reach the
        /// sibling properties.
        /// </summary>
        private BritezaPropertyManageCls m_pmc = new BritezaPropertyManageCls();
        /// <summary>
        /// Holds one entry per configured property, in the same order as the properties added to
        /// m_pmc.
        /// </summary>
        private readonly List<BritezaPropertyCfg> m_lstCfg = new List<BritezaPropertyCfg>();
        /// <summary>
        /// These hold the object and link last passed to FillData. _Init clears them, and
        /// GetListResultOfPropGrid uses them as the base of its result.
        /// </summary>
        private BritezaObject m_obj;
        private BritezaLink m_link;

        /// <summary>从属性配置文件初始化</summary>
        /// <param name="_lstReadOnlyProp">另外设为只读的属性名（可为 null）</param>
        public void Initialize(string _strXml, IList<string> _lstReadOnlyProp)
        {
            // A null path means the file was not found; this is reported as a warning-level
            // exception instead of loading anything.
            string strPath = XmlConfigReport.FindFile(_strXml);
            if (strPath == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "属性配置文件不存在:" + _strXml);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            List<BritezaObject> lstCfg = new List<BritezaObject>();
            // Each element under the root becomes one config row whose property names and values
            // are that element's attributes. Comment and text nodes are skipped.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                BritezaObject cfg = new BritezaObject();
                foreach (XmlAttribute attr in node.Attributes)
                {
                    cfg.SetPropVal(attr.Name, attr.Value);
                }
                lstCfg.Add(cfg);
            }
            _Init(lstCfg, _lstReadOnlyProp);
        }

        /// <summary>从服务器配置类初始化：取 _strKeyProp 的值在 _strCfgNames（分号分隔）中且启用的配置行；后面的配置名中的同名属性替换前面的</summary>
        /// <param name="_lstReadOnlyProp">另外设为只读的属性名（可为 null）</param>
        public void Initialize(string _strCfgClass, string _strKeyProp, string _strCfgNames, IList<string> _lstReadOnlyProp)
        {
            // The config names are split on semicolons, empty entries are dropped and each name is
            // trimmed. A null name list therefore yields no rows.
            List<string> lstName = (_strCfgNames ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
            // All rows of the config class are fetched once and then filtered in memory for each
            // name.
            IList<BritezaObject> lstAll = new WebQueryMgr().QueryObject<BritezaObject>(_strCfgClass);
            List<BritezaObject> lstCfg = new List<BritezaObject>();
            foreach (string strName in lstName)
            {
                // A row matches when its key property equals the name, ignoring case, and it is
                // enabled. A row with no IsEnable property counts as enabled. Within one name,
                // rows are ordered by SortCode and then by id.
                foreach (BritezaObject cfg in lstAll.Where(o => string.Equals(o.GetPropVal(_strKeyProp), strName, StringComparison.OrdinalIgnoreCase)
                    && (!o.IsPropDefine("IsEnable") || o.GetPropVal("IsEnable").ConvertToBool())).OrderBy(o => o.GetLongPropVal("SortCode")).ThenBy(o => o.id))
                {
                    // Removing any earlier row with the same PropName before adding this one lets
                    // later names override earlier ones. For example, with names "A;B" where both
                    // define PropName "Code", only B's row is kept, and it moves to the end of the
                    // list.
                    lstCfg.RemoveAll(o => string.Equals(o.GetPropVal("PropName"), cfg.GetPropVal("PropName"), StringComparison.OrdinalIgnoreCase));
                    lstCfg.Add(cfg);
                }
            }
            _Init(lstCfg, _lstReadOnlyProp);
        }

        private void _Init(IList<BritezaObject> _lstCfgObj, IList<string> _lstReadOnlyProp)
        {
            // Using a fresh collection and clearing all state means a second Initialize fully
            // replaces the previous properties and forgets the object that was shown.
            m_pmc = new BritezaPropertyManageCls();
            m_lstCfg.Clear();
            m_obj = null;
            m_link = null;
            foreach (BritezaObject obj in _lstCfgObj)
            {
                BritezaPropertyCfg cfg = new BritezaPropertyCfg
                {
                    m_pmc = m_pmc,
                    m_strClassName = obj.GetPropVal("ClassName"),
                    m_bAllowEmpty = obj.GetPropVal("IsAllowEmpty").ConvertToBool(),
                    m_strDefaultValue = obj.GetPropVal("DefaultValue"),
                    m_strAssembly = obj.GetPropVal("AssemblyName"),
                    m_strClass = obj.GetPropVal("AssemblyClass"),
                    m_strMethod = obj.GetPropVal("AssemblyMethod"),
                    m_strParam = obj.GetPropVal("AssemblyParam"),
                    m_strDisName = obj.GetPropVal("AssemblyDisName"),
                };
                int nType;
                // A WndType that does not parse leaves nType at 0, and a number that is not an
                // enum member falls back to plain text, so bad configuration does not throw here.
                int.TryParse(obj.GetPropVal("WndType"), out nType);
                cfg.m_type = Enum.IsDefined(typeof(emPropertyGridValueType), nType) ? (emPropertyGridValueType)nType : emPropertyGridValueType.文本;
                // Each "inner:display" pair is split at the first colon, so a display value may
                // itself contain colons. Pairs with no colon, or with an empty inner value, are
                // ignored, and a repeated inner value keeps the last display value. For example,
                // "1:Yes;0:No" maps "1" to "Yes" and "0" to "No".
                foreach (string strPair in obj.GetPropVal("WndMapData").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int n = strPair.IndexOf(':');
                    if (n > 0)
                    {
                        cfg.m_dicMap[strPair.Substring(0, n)] = strPair.Substring(n + 1);
                    }
                }
                string strName = obj.GetPropVal("PropName");
                // The display name is the row's name attribute, or PropName when that is empty.
                // The property is read-only when the row says so or when its name appears in
                // _lstReadOnlyProp, compared without case.
                cfg.m_prop = new BritezaProperty(strName, obj.GetPropVal("name").Length > 0 ? obj.GetPropVal("name") : strName, null)
                {
                    Category = obj.GetPropVal("GroupName"),
                    Description = obj.GetPropVal("Description"),
                    ReadOnly = obj.GetPropVal("IsReadOnly").ConvertToBool()
                        || (_lstReadOnlyProp != null && _lstReadOnlyProp.Any(s => string.Equals(s, strName, StringComparison.OrdinalIgnoreCase))),
                    // 只能选的下拉由属性表按此显示
                    KeyDisplayMap = cfg.m_type == emPropertyGridValueType.下拉列表 ? cfg.m_dicMap : null,
                };
                // Each property starts from empty text, passed through the same conversion
                // FillData uses, so it has a value before any object is shown.
                _SetKeyValue(cfg, "");
                m_lstCfg.Add(cfg);
                m_pmc.Add(cfg.m_prop);
            }
            SelectedObject = m_pmc;
        }

        /// <summary>按编辑方式把文本值设为属性值（下拉换成显示值；无法转换的日期、数字为空）</summary>
        private static void _SetKeyValue(BritezaPropertyCfg _cfg, string _strVal)
        {
            // Text that is an inner key of WndMapData is first replaced by its display value. For
            // example, "1" with the map "1:Yes" becomes "Yes" before any typed conversion.
            string str = _strVal ?? "";
            string strMap;
            if (_cfg.m_dicMap.TryGetValue(str, out strMap))
            {
                str = strMap;
            }
            object val = str;
            double d;
            DateTime dt;
            // Text and drop-down list types keep the string. Dates and numbers that fail to parse
            // also keep the string, so an empty or bad value stays as text rather than becoming a
            // default date or zero.
            switch (_cfg.m_type)
            {
                case emPropertyGridValueType.可输入下拉:
                case emPropertyGridValueType.自定义:
                case emPropertyGridValueType.多行文本:
                    val = new BritezaPropertyText(_cfg, str);
                    break;
                case emPropertyGridValueType.日期:
                case emPropertyGridValueType.日期时间:
                    if (DateTime.TryParse(str, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                    {
                        val = dt;
                    }
                    break;
                case emPropertyGridValueType.整数:
                case emPropertyGridValueType.小数:
                    // Numbers are parsed as double using the invariant culture. For the integer
                    // type the cast truncates toward zero, so "12.7" becomes 12 and "-3.9" becomes
                    // -3.
                    if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        val = _cfg.m_type == emPropertyGridValueType.整数 ? (object)(long)d : d;
                    }
                    break;
                case emPropertyGridValueType.是否:
                    val = str.ConvertToBool();
                    break;
            }
            _cfg.m_prop.Value = val;
        }

        /// <summary>属性值存回对象的文本（下拉为内部值，日期按格式，是否为 1/0）</summary>
        private static string _GetKeyValue(BritezaPropertyCfg _cfg)
        {
            object val = _cfg.m_prop.Value;
            if (val is DateTime)
            {
                // Dates are written in fixed invariant formats, and the date-only type drops the
                // time. The stored text therefore does not depend on the culture, even though
                // _SetKeyValue parses dates with the current culture.
                return ((DateTime)val).ToString(_cfg.m_type == emPropertyGridValueType.日期 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (val is bool)
            {
                return (bool)val ? "1" : "0";
            }
            // Any other value becomes invariant text, and null becomes "". A BritezaPropertyText
            // gives its Text through ToString.
            string str = Convert.ToString(val, CultureInfo.InvariantCulture) ?? "";
            // The text is mapped back to the first inner key whose display value equals it, so two
            // keys that share a display value save as whichever key the dictionary yields first.
            // Text with no match is saved unchanged.
            return _cfg.m_dicMap.Where(kv => kv.Value == str).Select(kv => kv.Key).FirstOrDefault() ?? str;
        }

        /// <summary>空值的属性设为配置的默认值</summary>
        public void setDefaultValue()
        {
            foreach (BritezaPropertyCfg cfg in m_lstCfg)
            {
                // A property counts as empty when its saved text is empty. Defaults pass through
                // _SetKeyValue, so a default value may be written as an inner key of WndMapData.
                if (_GetKeyValue(cfg).Length == 0 && cfg.m_strDefaultValue.Length > 0)
                {
                    _SetKeyValue(cfg, cfg.m_strDefaultValue);
                }
            }
            // Values were changed directly on the BritezaProperty objects rather than through the
            // grid, so the grid must be refreshed to show them.
            Refresh();
        }

        /// <summary>显示对象的属性值；类名为关系类型的属性取关系的值</summary>
        public void FillData(BritezaObject _obj, BritezaLink _link = null)
        {
            m_obj = _obj;
            m_link = _link;
            foreach (BritezaPropertyCfg cfg in m_lstCfg)
            {
                // A property is read from the link when a link is given and the property's
                // ClassName equals the link's type, ignoring case. Otherwise it is read from the
                // object, or set to empty when there is no object, which also clears values left
                // over from an earlier call.
                bool bLink = _link != null && string.Equals(cfg.m_strClassName, _link.lType, StringComparison.OrdinalIgnoreCase);
                _SetKeyValue(cfg, bLink ? _link.GetPropVal(cfg.m_prop.Name) : (_obj == null ? "" : _obj.GetPropVal(cfg.m_prop.Name)));
            }
            SelectedObject = m_pmc;
            Refresh();
        }

        /// <summary>不可为空的属性都有值时为 true；否则提示哪些为空并返回 false</summary>
        public bool DetectIsPropertyEmpty()
        {
            // The saved text is trimmed before the check, so whitespace alone counts as empty. The
            // message lists the properties by their display names.
            List<string> lstEmpty = m_lstCfg.Where(c => !c.m_bAllowEmpty && _GetKeyValue(c).Trim().Length == 0).Select(c => c.m_prop.DisplayName).ToList();
            if (lstEmpty.Count == 0)
            {
                return true;
            }
            BritezaFormMessage.Show(FindForm(), "以下属性不能为空：" + string.Join("、", lstEmpty), emMessageType.Warning);
            return false;
        }

        /// <summary>
        /// 编辑结果：第一个为对象（显示的对象的副本，写入各属性值；没有显示对象时为配置中的类的新对象），有关系时第二个为关系属性（type 为关系类型）
        /// </summary>
        public IList<BritezaObject> GetListResultOfPropGrid()
        {
            // The result is built on a new BritezaObject constructed from m_obj, or on an empty
            // one when no object was shown.
            BritezaObject obj = m_obj == null ? new BritezaObject() : new BritezaObject(m_obj);
            if (string.IsNullOrEmpty(obj.type))
            {
                // When the type is missing, it is taken from the first config row with a non-empty
                // ClassName, or left as "" if no row has one.
                obj.type = m_lstCfg.Select(c => c.m_strClassName).FirstOrDefault(s => s.Length > 0) ?? "";
            }
            // The link result carries only the link's type and id, plus the link properties edited
            // in the grid.
            BritezaObject objLink = m_link == null ? null : new BritezaObject { type = m_link.lType, id = m_link.lId };
            foreach (BritezaPropertyCfg cfg in m_lstCfg)
            {
                // This uses the same routing as FillData, so each value is written back to the
                // place it was read from.
                BritezaObject target = objLink != null && string.Equals(cfg.m_strClassName, objLink.type, StringComparison.OrdinalIgnoreCase) ? objLink : obj;
                target.SetPropVal(cfg.m_prop.Name, _GetKeyValue(cfg));
            }
            List<BritezaObject> lst = new List<BritezaObject> { obj };
            if (objLink != null)
            {
                lst.Add(objLink);
            }
            return lst;
        }
    }
}
