/*
 * Returns CheckFunction's verdict for module "Workflow" and function "TaskStart", with empty
 * remaining keys, and drops the message.
 */
using Briteza.Base.Object;
using Briteza.Base.FunctionAssistant;
namespace Briteza.Pdm.Assistant {
    //工作流相关权限的帮助类
    public class WorkflowRightHelper {
        public static bool CheckStart() {
            string message;
            return CheckRightHelper.CheckFunction("Workflow", "TaskStart", "", "", out message);
        }
    }
}
