/*
 * Reads meta definitions from the server; each method is one call through WebServiceHelper.
 */
using Briteza.Base.Object;

namespace Briteza.Base.WebServiceMgr
{
    /// <summary>元模型服务：类（含继承的属性）与关系的定义</summary>
    public class WebMetaMgr
    {
        const string SERVICE = "WebMetaMgr";

        /// <summary>类的定义；类不存在时服务器报错</summary>
        public MetaClass QueryMetaClass(string _strClass)
        {
            return WebServiceHelper.Call<MetaClass>(SERVICE, "QueryMetaClass", _strClass);
        }

        /// <summary>全部类与关系（MetaDictionary 一次取全后缓存）</summary>
        public MetaDictionaryData QueryMetaDictionary()
        {
            // Takes no arguments, so the request body is an empty JSON array.
            return WebServiceHelper.Call<MetaDictionaryData>(SERVICE, "QueryMetaDictionary");
        }
    }
}
