/*
 * Copies an XML node's name and attributes into a new object, with each attribute stored as a
 * string property.
 */
using System.Xml;
using Briteza.Base.Object;

namespace Briteza.Base.Configuration
{
    /// <summary>
    /// XML 配置节点转对象：节点名为类型，节点的属性为对象属性（与 BritezaGraphNode.CreateFromXmlNode 相同）。
    /// </summary>
    public static class XmlNodeToObject
    {
        public static BritezaObject XmlNodeToBritezaObject(XmlNode _node)
        {
            BritezaObject obj = new BritezaObject { type = _node.Name };
            // Attributes is null for non-element nodes. Example: <Item name="a"/> gives type Item
            // with property name set to a.
            if (_node.Attributes != null)
            {
                foreach (XmlAttribute attr in _node.Attributes)
                {
                    obj.SetPropVal(attr.Name, attr.Value);
                }
            }
            return obj;
        }
    }
}
