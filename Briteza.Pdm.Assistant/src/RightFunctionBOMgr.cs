/*
 * Instance checks for BOM actions. Each asks CheckRightHelper.CheckRight about one action under
 * module PDM, FolderMgr and BOMgr, giving the object and its path to the root. The method returns
 * the result and discards the explanatory message.
 */
using System.Collections.Generic;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Pdm.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Global;
using Briteza.Pdm.ObjectRef;
using System.Windows.Forms;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinGrid;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.Configuration;
using Briteza.Pdm.Configuration;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Workflow.CommonDataInfo;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.EngineIntegration;
using Briteza.Integration.Office;
namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// bom管理的权限验证
    /// </summary>
    public class RightFunctionBOMgr
    {
        #region 权限验证
        /// <summary>
        /// 版本管理(分组树 组件树(BOM管)节点回填版本号
        /// </summary>
        /// <returns></returns>
        public bool CheckBOMVersion(BritezaObject _obj, IList<BritezaObject> _lstCur2Root)
        {
            string strResult;
            // The second object argument is always null here, and the path from the object to the
            // root is passed through unchanged.
            if (!CheckRightHelper.CheckRight("PDM", "FolderMgr", "BOMgr", "BOMVersion", _obj, null, _lstCur2Root, out strResult))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 提取BOM结构
        /// </summary>
        /// <returns></returns>
        public bool CheckExtractBOM(BritezaObject _obj, IList<BritezaObject> _lstCur2Root)
        {
            string strResult;
            // Same call as CheckBOMVersion, differing only in the action name ExtractBOM.
            if (!CheckRightHelper.CheckRight("PDM", "FolderMgr", "BOMgr", "ExtractBOM", _obj, null, _lstCur2Root, out strResult))
            {
                return false;
            }
            return true;
        }


        #endregion
    }
}
