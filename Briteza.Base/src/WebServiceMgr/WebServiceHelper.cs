/*
 * Turns every service call into one HTTP POST. The service and method names form the URL path, the
 * arguments are serialized positionally into a JSON array body, and the reply envelope is
 * unwrapped so only its result is returned. Connection data and the token come from the static
 * BritezaBaseLoginInfo, so login must have stored them before any authenticated call. Call<T>
 * builds on the untyped Call and only adds conversion of the result.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Global;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>
    /// 所有服务调用的唯一出口：POST {PreHttp}{ServiceIP}/{ServiceFolder}/api/{Service}/{Method}，
    /// 正文为位置参数的 JSON 数组，登录后带 X-Token 头；返回 {"ok":true,"result":...} 或 {"ok":false,"error":"..."}。
    /// 服务器的错误与网络错误都以 ITMException 抛出。
    /// </summary>
    public static class WebServiceHelper
    {
        /// <summary>单次调用的超时（毫秒）</summary>
        public static int m_nTimeout = 10 * 60 * 1000;

        /// <summary>
        /// Default settings, used only to read replies; sending uses s_settingsSend.
        /// </summary>
        static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings());

        // 发送时的环检测按引用比较：图节点、对象按对象键比较相等，同一对象在图中出现两次（如还原回收站时）不是环
        static readonly JsonSerializerSettings s_settingsSend = new JsonSerializerSettings { EqualityComparer = new _ReferenceComparer() };

        /// <summary>
        /// RuntimeHelpers.GetHashCode gives the identity hash and ignores any overridden
        /// GetHashCode, so it agrees with ReferenceEquals.
        /// </summary>
        sealed class _ReferenceComparer : System.Collections.IEqualityComparer
        {
            bool System.Collections.IEqualityComparer.Equals(object _x, object _y) { return ReferenceEquals(_x, _y); }
            int System.Collections.IEqualityComparer.GetHashCode(object _obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(_obj); }
        }

        /// <summary>调用并把 result 转成 T（result 为 null 时返回 default(T)）</summary>
        public static T Call<T>(string _strService, string _strMethod, params object[] _args)
        {
            JToken result = Call(_strService, _strMethod, _args);
            // A missing result and an explicit JSON null both map to default(T).
            if (result == null || result.Type == JTokenType.Null)
            {
                return default(T);
            }
            return result.ToObject<T>(s_serializer);
        }

        /// <summary>调用并返回 result 的 JSON</summary>
        public static JToken Call(string _strService, string _strMethod, params object[] _args)
        {
            // For example, service "WebMetaMgr" and method "QueryMetaDictionary" give a URL ending
            // in /api/WebMetaMgr/QueryMetaDictionary.
            string strUrl = BritezaBaseLoginInfo.m_strPreHttp + BritezaBaseLoginInfo.m_strServiceIP + "/" + BritezaBaseLoginInfo.m_strServiceFolder
                + "/api/" + _strService + "/" + _strMethod;
            // 只传一个 null 实参时 params 数组本身是 null
            string strBody = JsonConvert.SerializeObject(_args ?? new object[] { null }, s_settingsSend);
            string strReply;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                // The same limit applies to getting the response and to each stream read or write.
                // By default it is 10 * 60 * 1000 = 600000 ms, or ten minutes.
                request.Timeout = m_nTimeout;
                request.ReadWriteTimeout = m_nTimeout;
                // Before login no token is stored, so the login call itself goes without the
                // header.
                if (!string.IsNullOrEmpty(BritezaBaseLoginInfo.m_strToken))
                {
                    request.Headers["X-Token"] = BritezaBaseLoginInfo.m_strToken;
                }
                byte[] body = Encoding.UTF8.GetBytes(strBody);
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    strReply = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // Network failures, including HTTP error statuses that GetResponse raises as
                // WebException, are rethrown as ITMException naming the service and method.
                throw new ITMException(emErrorCodeLevel.Error, string.Format("访问服务器失败（{0}.{1}）：{2}", _strService, _strMethod, ex.Message));
            }
            JObject reply;
            try
            {
                // A reply that is not a JSON object, such as an HTML error page, fails here.
                reply = JObject.Parse(strReply);
            }
            catch (JsonException ex)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("服务器返回的数据无法识别（{0}.{1}）：{2}", _strService, _strMethod, ex.Message));
            }
            if (!(bool)reply["ok"])
            {
                // The server's error text becomes the exception message unchanged.
                throw new ITMException(emErrorCodeLevel.Error, (string)reply["error"]);
            }
            // This is null if the reply has no result member.
            return reply["result"];
        }
    }
}
