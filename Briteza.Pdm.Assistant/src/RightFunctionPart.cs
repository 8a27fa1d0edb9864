/*
 * Instance checks for part actions. Each calls CheckRightHelper.CheckRight under PDM, FolderMgr
 * and Part with one action name (Release, Reference or Cancelrelease), the object and its path to
 * the root. The second object argument is null and the explanatory message is discarded, so
 * callers see only true or false.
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
    /// plmpart操作权限判断
    /// </summary>
    public class RightFunctionPart
    {
        #region 权限验证
        /// <summary>
        /// 发布
        /// </summary>
        /// <returns></returns>
        public bool CheckRelease(BritezaObject _obj, IList<BritezaObject> _lstCur2Root)
        {
            string strResult;
            // A false result from CheckRight becomes false and a true result becomes true, so the
            // method returns exactly the check's outcome.
            if (!CheckRightHelper.CheckRight("PDM", "FolderMgr", "Part", "Release", _obj, null, _lstCur2Root, out strResult))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 引用的权限
        /// </summary>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public bool CheckReference(BritezaObject _obj, IList<BritezaObject> _lstCur2Root)
        {
            string strResult;
            // Uses the same arguments as CheckRelease apart from the action name.
            if (!CheckRightHelper.CheckRight("PDM", "FolderMgr", "Part", "Reference", _obj, null, _lstCur2Root, out strResult))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 撤销发布的权限
        /// </summary>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public bool CheckCancelrelease(BritezaObject _obj, IList<BritezaObject> _lstCur2Root)
        {
            string strResult;
            // The action is passed as Cancelrelease, with a lower-case r; everything else matches
            // CheckRelease.
            if (!CheckRightHelper.CheckRight("PDM", "FolderMgr", "Part", "Cancelrelease", _obj, null, _lstCur2Root, out strResult))
            {
                return false;
            }
            return true;
        }


        #endregion
    }
}
