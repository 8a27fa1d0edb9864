/*
 * Passes the class name to CheckFunction under module "PDM" with empty remaining keys, returning
 * its verdict and dropping the message.
 */
using Briteza.Base.Object;
using Briteza.Base.FunctionAssistant;
namespace Briteza.Pdm.Assistant {
    public class PdmObjUIRightHelper {
        public static bool ChechMgr(string _strClass) {
            string message;
            return CheckRightHelper.CheckFunction("PDM", _strClass, "", "", out message);
        }
    }
}
