/*
 * Thin client for a server-side document store keyed by a string and a collection name; each
 * method makes one remote call to the same-named operation of the WebMongodbMgr service.
 */
using Briteza.Base.WebServiceMgr;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.WebServiceMgr
{
    /// <summary>报表文档库（服务器保存）：按键（流程实例号）与集合存取 JSON 文档</summary>
    public class WebMongodbMgr
    {
        const string SERVICE = "WebMongodbMgr";

        /// <summary>存入一个文档（任意可序列化为 JSON 的对象）</summary>
        public void MongoDBInsert(string _strKey, object _objDoc, string _strCollection)
        {
            // A null document is sent as null; anything else is first turned into a JSON token by
            // Json.NET's default serializer.
            WebServiceHelper.Call(SERVICE, "MongoDBInsert", _strKey, _objDoc == null ? null : JToken.FromObject(_objDoc), _strCollection);
        }

        /// <summary>该键的全部文档，JSON 数组文本</summary>
        public string MongoDBFind(string _strKey, string _strCollection)
        {
            return WebServiceHelper.Call<string>(SERVICE, "MongoDBFind", _strKey, _strCollection);
        }

        /// <summary>以新文档替换该键的文档（没有时新建）</summary>
        public void MongoDBUpdate(string _strKey, JObject _objDoc, string _strCollection)
        {
            WebServiceHelper.Call(SERVICE, "MongoDBUpdate", _strKey, _objDoc, _strCollection);
        }
    }
}
