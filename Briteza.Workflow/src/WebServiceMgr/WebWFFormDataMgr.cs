/*
 * Sends a workflow instance's business form data to the server in one call, passing the key
 * string, instance id, title and JSON object in that order.
 */
using Briteza.Base.WebServiceMgr;
using Newtonsoft.Json.Linq;

namespace Briteza.Workflow.WebServiceMgr
{
    /// <summary>流程的业务表单数据（服务器保存）</summary>
    public class WebWFFormDataMgr
    {
        const string SERVICE = "WebWFFormDataMgr";

        /// <param name="_strKeyString">业务表 KeyString</param>
        /// <param name="_strWFInstanceID">流程实例号</param>
        public static void WorkFlowInsertFormData(string _strKeyString, string _strWFInstanceID, string _strTitle, JObject _objData)
        {
            WebServiceHelper.Call(SERVICE, "WorkFlowInsertFormData", _strKeyString, _strWFInstanceID, _strTitle, _objData);
        }
    }
}
