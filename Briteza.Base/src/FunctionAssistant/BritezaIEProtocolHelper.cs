/*
 * Converts between a path of graph nodes and a jrjpdm link naming an application and each object's
 * type and id. Generating requires a non-empty path whose nodes all have an entity; parsing yields
 * new nodes holding only a BritezaObject with that id and type, and throws ITMException for any
 * link that does not fit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.FunctionAssistant
{
    /// <summary>
    /// 超链接所属的应用（链接中的第一段）。
    /// </summary>
    public enum emProtocolApp
    {
        PDM,
        ThickClient,
        Software,
        paBaseCommonUI,
    }

    /// <summary>
    /// jrjpdm 协议的超链接：jrjpdm://&lt;应用&gt;/&lt;类&gt;:&lt;id&gt;/&lt;类&gt;:&lt;id&gt;...，依次为定位路径上的对象。
    /// 程序以该链接为参数启动时，用 ParseProtocolInfo_HyperLink 得到定位路径。
    /// </summary>
    public static class BritezaIEProtocolHelper
    {
        public const string m_strProtocol = "jrjpdm";

        /// <summary>
        /// 由定位路径（依次的节点）生成超链接文本。
        /// </summary>
        public static string GeneralProtocolInfo_HyperLink(emProtocolApp _app, IList<BritezaGraphNode> _lstPath)
        {
            if (_lstPath == null || _lstPath.Count == 0 || _lstPath.Any(n => n == null || n.entity == null))
            {
                throw new ITMException(emErrorCodeLevel.Error, "没有可生成超链接的定位路径");
            }
            return m_strProtocol + "://" + _app + "/" + string.Join("/", _lstPath.Select(n => Uri.EscapeDataString(n.entity.type) + ":" + n.entity.id.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 解析超链接，得到应用和定位路径（节点只有对象的类和 id）；不是该协议的链接时抛出异常。
        /// </summary>
        public static IList<BritezaGraphNode> ParseProtocolInfo_HyperLink(string _strLink, out emProtocolApp _app)
        {
            string prefix = m_strProtocol + "://";
            // Whitespace and enclosing double quotes are stripped, and the scheme is matched
            // ignoring case.
            string link = (_strLink ?? "").Trim().Trim('"');
            if (!link.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ITMException(emErrorCodeLevel.Error, "不是有效的超链接：" + _strLink);
            }
            // Empty segments from doubled or trailing slashes are dropped; Enum.TryParse ignores
            // case and also accepts a number such as 1.
            string[] arr = link.Substring(prefix.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length < 2 || !Enum.TryParse(arr[0], true, out _app))
            {
                throw new ITMException(emErrorCodeLevel.Error, "不是有效的超链接：" + _strLink);
            }
            IList<BritezaGraphNode> lst = new List<BritezaGraphNode>();
            foreach (string item in arr.Skip(1))
            {
                // The last colon separates type and id; an empty type is rejected like a missing
                // colon or a non-integer id.
                int index = item.LastIndexOf(':');
                long id;
                if (index <= 0 || !long.TryParse(item.Substring(index + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                {
                    throw new ITMException(emErrorCodeLevel.Error, "不是有效的超链接：" + _strLink);
                }
                lst.Add(new BritezaGraphNode { entity = new BritezaObject(id, Uri.UnescapeDataString(item.Substring(0, index))) });
            }
            return lst;
        }
    }
}
