/*
 * Reads XML attributes by name without regard to case.
 */
using System;
using System.Xml;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// XML 读写辅助。
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// 按名称（不分大小写）读取节点的属性值；没有该属性时返回空串。
        /// </summary>
        public static string ReadAttributeNoCase(XmlNode _node, string _strName)
        {
            // Attributes is null for nodes that cannot have attributes, such as text nodes; a null
            // node throws here.
            if (_node.Attributes == null)
            {
                return "";
            }
            foreach (XmlAttribute attr in _node.Attributes)
            {
                // The first match wins; Name includes any namespace prefix.
                if (string.Equals(attr.Name, _strName, StringComparison.OrdinalIgnoreCase))
                {
                    return attr.Value;
                }
            }
            return "";
        }
    }
}
