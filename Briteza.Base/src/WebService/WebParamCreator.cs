/*
 * Builds a JSON object of named parameters for a server-side web module call, optionally carrying
 * the calling role. Values are added by key, and ToJson serialises the accumulated object.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briteza.Base.WebService
{
    /// <summary>
    /// 组装发给服务器 Web 模块的参数（JSON 对象）；有角色时带 "role"（角色对象）。
    /// </summary>
    public class WebParamCreator
    {
        JObject m_jobj = new JObject();

        /// <param name="_objRole">调用时所用的角色，可为 null</param>
        public WebParamCreator(BritezaObject _objRole)
        {
            if (_objRole != null)
            {
                // The role object is serialised into the "role" property with Json.NET's default
                // settings.
                m_jobj["role"] = JObject.FromObject(_objRole);
            }
        }

        public void AddString(string _strKey, string _strVal)
        {
            // Adding the same key again replaces the earlier value, including "role".
            m_jobj[_strKey] = _strVal;
        }

        public void AddLongList(string _strKey, IList<long> _lstVal)
        {
            // A null list is sent as an empty JSON array.
            m_jobj[_strKey] = new JArray(_lstVal ?? new List<long>());
        }

        public string ToJson(bool _bIndented)
        {
            return m_jobj.ToString(_bIndented ? Formatting.Indented : Formatting.None);
        }
    }
}
