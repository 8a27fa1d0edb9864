/*
 * Loads column definitions for list and tree grids from an XML file and turns object or graph-node
 * properties into typed cell values. The constructor finds the file (local directory first, then
 * the shipped directory) and builds one column item per Column element. Each item parses its own
 * attributes, including an optional value map. GetObjVal and GetObjLinkVal pick the source string
 * for a row, and both finish in ConvertVal, which applies the map and then converts to the
 * column's data type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Object;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 列表配置文件（表格、表格树的列）。文件格式：
    /// &lt;Report&gt;&lt;Column DisplayName="名称" className="" propName="name" dataType="System.String" width="120" hide="false" ExtraFlag="" style="" /&gt;...&lt;/Report&gt;
    /// 查找顺序：本地列表配置目录（Cache\ListConfig），再随程序发布的 Config\ListConfig。
    /// </summary>
    public class XmlConfigReport
    {
        /// <summary>绑定对象列的属性名：取行对应的对象本身</summary>
        public const string BindObjProp = "BindObj";
        /// <summary>绑定对象列的显示名（代码按此名取行对象）</summary>
        public const string BindObjColumn = "绑定对象";
        /// <summary>勾选列的属性名</summary>
        public const string SelectProp = "选择";

        /// <summary>
        /// Columns are kept in file order. When only visible columns are requested, hidden ones are
        /// never added.
        /// </summary>
        private readonly List<XmlConfigColumnItem> m_lstItem = new List<XmlConfigColumnItem>();

        /// <param name="_strFileName">文件名（在列表配置目录中查找）或完整路径</param>
        /// <param name="_bMustExist">文件不存在时是否报错；否则为空配置</param>
        /// <param name="_bOnlyShow">只取显示的列（不含隐藏列）</param>
        public XmlConfigReport(string _strFileName, bool _bMustExist, bool _bOnlyShow)
        {
            // When no file is found and it is not required, the object stays usable with an empty
            // column list.
            string strPath = FindFile(_strFileName);
            if (strPath == null)
            {
                if (_bMustExist)
                {
                    throw new FileNotFoundException("列表配置文件不存在:" + _strFileName, _strFileName ?? "");
                }
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // Only Column elements count, matched without regard to case. Comments, text and
                // other elements are skipped.
                if (node.NodeType != XmlNodeType.Element || !node.Name.Equals("Column", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                XmlConfigColumnItem item = new XmlConfigColumnItem(node);
                if (!_bOnlyShow || !item.m_bHide)
                {
                    m_lstItem.Add(item);
                }
            }
        }

        /// <summary>全部列（按文件顺序）</summary>
        public List<XmlConfigColumnItem> GetListConfigReport()
        {
            // The internal list itself is returned, so changes made by the caller alter this
            // configuration.
            return m_lstItem;
        }

        /// <summary>按类名、属性名取列（不区分大小写）；没有时为 null</summary>
        public XmlConfigColumnItem GetListItemByClassPropName(string _strClassName, string _strPropName)
        {
            // A null class name is treated as "", so it matches columns that have no className
            // attribute.
            return m_lstItem.FirstOrDefault(o => string.Equals(o.m_strClassName, _strClassName ?? "", StringComparison.OrdinalIgnoreCase)
                && string.Equals(o.m_strPropName, _strPropName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>本地列表配置目录（用户保存的布局等）</summary>
        public static string GetLocalPath()
        {
            return SinglePathMgr.GetInstance().GetListConfigPath_App();
        }

        /// <summary>随程序发布的列表配置目录</summary>
        public static string GetDefaultPath()
        {
            return Path.Combine(SinglePathMgr.GetInstance().GetDefaultPath_App(), "ListConfig");
        }

        /// <summary>找配置文件：完整路径直接用；文件名先找本地目录再找发布目录（文件名不区分大小写）。找不到为 null</summary>
        public static string FindFile(string _strFileName)
        {
            if (string.IsNullOrEmpty(_strFileName))
            {
                return null;
            }
            if (Path.IsPathRooted(_strFileName))
            {
                return File.Exists(_strFileName) ? _strFileName : null;
            }
            // The local directory is tried first, so a file saved there overrides the shipped file
            // of the same name.
            foreach (string strDir in new[] { GetLocalPath(), GetDefaultPath() })
            {
                if (!Directory.Exists(strDir))
                {
                    continue;
                }
                string strPath = Path.Combine(strDir, _strFileName);
                if (File.Exists(strPath))
                {
                    return strPath;
                }
                // When there is no exact match, the directory is scanned for the bare file name
                // without regard to case. A subfolder in the given name is ignored in this scan.
                string strName = Path.GetFileName(_strFileName);
                string strFound = Directory.GetFiles(strDir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), strName, StringComparison.OrdinalIgnoreCase));
                if (strFound != null)
                {
                    return strFound;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 列表配置的一列：显示名、取值的类名/属性名、数据类型、宽度、是否隐藏、附加标记
    /// （"内置"，或值映射 "内部值:显示值;..."）、样式（Button、CheckBox）
    /// </summary>
    public class XmlConfigColumnItem
    {
        /// <summary>
        /// Public fields are filled once from the XML attributes in the constructor. m_strDataType
        /// selects the conversion in GetColumnType and ConvertVal.
        /// </summary>
        public string m_strDisplayName = "";
        public string m_strPropName = "";
        public string m_strClassName = "";
        public string m_strDataType = "System.String";
        public string m_strExtraFlag = "";
        public string m_strStyle = "";
        public int m_nWidth;
        public bool m_bHide;
        public bool m_bReadOnly;
        /// <summary>内部值 → 显示值</summary>
        public Dictionary<string, string> m_dicInternal2DisplayVal = new Dictionary<string, string>();

        public XmlConfigColumnItem(XmlNode _node)
        {
            m_strDisplayName = XmlHelper.ReadAttributeNoCase(_node, "DisplayName");
            m_strPropName = XmlHelper.ReadAttributeNoCase(_node, "propName");
            m_strClassName = XmlHelper.ReadAttributeNoCase(_node, "className");
            m_strExtraFlag = XmlHelper.ReadAttributeNoCase(_node, "ExtraFlag");
            m_strStyle = XmlHelper.ReadAttributeNoCase(_node, "style");
            string strType = XmlHelper.ReadAttributeNoCase(_node, "dataType");
            // A missing or empty dataType keeps the default System.String.
            if (strType.Length > 0)
            {
                m_strDataType = strType;
            }
            // A missing or non-numeric width leaves the width at 0.
            int.TryParse(XmlHelper.ReadAttributeNoCase(_node, "width"), out m_nWidth);
            m_bHide = XmlHelper.ReadAttributeNoCase(_node, "hide").ConvertToBool();
            m_bReadOnly = XmlHelper.ReadAttributeNoCase(_node, "readonly").ConvertToBool();
            // With no display name, the property name is shown as the header.
            if (m_strDisplayName.Length == 0)
            {
                m_strDisplayName = m_strPropName;
            }
            // The BindObj and select columns force their type whatever the dataType attribute
            // says.
            if (IsBindObj)
            {
                m_strDataType = "System.Object";
            }
            else if (IsSelect)
            {
                m_strDataType = "System.Boolean";
            }
            // 值映射
            if (m_strExtraFlag.Contains(":"))
            {
                // ExtraFlag "1:Yes;0:No" becomes the map {"1": "Yes", "0": "No"}. A pair with no
                // key before the colon is skipped, and a repeated key keeps its last value.
                foreach (string strPair in m_strExtraFlag.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int n = strPair.IndexOf(':');
                    if (n > 0)
                    {
                        m_dicInternal2DisplayVal[strPair.Substring(0, n)] = strPair.Substring(n + 1);
                    }
                }
            }
        }

        /// <summary>是否绑定对象列（值为行对象本身）</summary>
        public bool IsBindObj
        {
            get { return m_strPropName.Equals(XmlConfigReport.BindObjProp, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>是否勾选列</summary>
        public bool IsSelect
        {
            get { return m_strPropName.Equals(XmlConfigReport.SelectProp, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>数据表中的列类型</summary>
        public Type GetColumnType()
        {
            // The match is exact and case-sensitive, so any other name, such as "system.int32",
            // falls back to string.
            switch (m_strDataType)
            {
                case "System.Object": return typeof(object);
                case "System.Boolean": return typeof(bool);
                case "System.Int32": return typeof(int);
                case "System.Int64": return typeof(long);
                case "System.Double": return typeof(double);
                case "System.DateTime": return typeof(DateTime);
                default: return typeof(string);
            }
        }

        /// <summary>对象的列值：绑定对象列为对象本身，其余为属性值（经值映射）按列类型转换</summary>
        public object GetObjVal(BritezaObject _obj)
        {
            // The BindObj column returns the object even when it is null.
            if (IsBindObj)
            {
                return _obj;
            }
            if (_obj == null)
            {
                return ConvertVal("");
            }
            string strVal;
            // A defined property takes precedence. id/objid and type are used only when the object
            // does not define that property name.
            if (_obj.IsPropDefine(m_strPropName))
            {
                strVal = _obj.GetPropVal(m_strPropName);
            }
            else if (m_strPropName.Equals("objid", StringComparison.OrdinalIgnoreCase) || m_strPropName.Equals("id", StringComparison.OrdinalIgnoreCase))
            {
                strVal = _obj.id.ToString(CultureInfo.InvariantCulture);
            }
            else if (m_strPropName.Equals("type", StringComparison.OrdinalIgnoreCase))
            {
                strVal = _obj.type ?? "";
            }
            else
            {
                strVal = "";
            }
            return ConvertVal(strVal);
        }

        /// <summary>
        /// 节点的列值：绑定对象列为节点本身；类名为关系类型时取关系属性；类名为节点或其上级节点的对象类型时取那个对象的属性；
        /// 没有类名时取节点对象的属性（对象上没有而关系上有时取关系属性）
        /// </summary>
        public object GetObjLinkVal(BritezaGraphNode _node)
        {
            if (IsBindObj)
            {
                return _node;
            }
            if (_node == null)
            {
                return ConvertVal("");
            }
            // With no class name, a relation property is used only when the entity lacks that
            // property and the relation has it. Otherwise the entity's value is used.
            if (m_strClassName.Length == 0)
            {
                if (_node.entity != null && !_node.entity.IsPropDefine(m_strPropName) && _node.relation != null && _node.relation.properties.ContainsKey(m_strPropName))
                {
                    return ConvertVal(_node.relation.GetPropVal(m_strPropName));
                }
                return GetObjVal(_node.entity);
            }
            if (_node.relation != null && m_strClassName.Equals(_node.relation.lType, StringComparison.OrdinalIgnoreCase))
            {
                return ConvertVal(_node.relation.GetPropVal(m_strPropName));
            }
            // Walks from the node up through its parent links, so the nearest ancestor whose
            // entity type matches the class name supplies the value.
            for (BritezaGraphNode node = _node; node != null; node = node.GetParentObjLink())
            {
                if (node.entity != null && m_strClassName.Equals(node.entity.type, StringComparison.OrdinalIgnoreCase))
                {
                    return GetObjVal(node.entity);
                }
            }
            return ConvertVal("");
        }

        /// <summary>属性文本 → 显示值（值映射后按列类型转换；无法转换的为 DBNull）</summary>
        public object ConvertVal(string _strVal)
        {
            string strVal = _strVal ?? "";
            string strMap;
            // Mapping happens before type conversion, so the mapped display text is what gets
            // converted.
            if (m_dicInternal2DisplayVal.TryGetValue(strVal, out strMap))
            {
                strVal = strMap;
            }
            Type type = GetColumnType();
            if (type == typeof(string) || type == typeof(object))
            {
                return strVal;
            }
            if (type == typeof(bool))
            {
                return strVal.ConvertToBool();
            }
            // For numeric and date columns, blank text becomes DBNull rather than a failed parse.
            if (strVal.Trim().Length == 0)
            {
                return DBNull.Value;
            }
            try
            {
                if (type == typeof(DateTime))
                {
                    DateTime dt;
                    return DateTime.TryParse(strVal, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) ? (object)dt : DBNull.Value;
                }
                // Numbers are parsed as invariant double and then converted. For an Int32 column,
                // "3.5e2" gives 350, and "1e20" overflows and gives DBNull.
                return Convert.ChangeType(double.Parse(strVal, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return DBNull.Value;
            }
            catch (OverflowException)
            {
                return DBNull.Value;
            }
        }

        public override string ToString()
        {
            return m_strDisplayName;
        }
    }
}
