/*
 * Gives each object type its own entry points for permission checks. RightFunctionBase checks the
 * generic operations create, modify, remove, cut, view and signature under category "Base". Each
 * static helper class pairs a Base instance bound to a type name with a checker for that type's
 * own operations, so callers write for example RightObjDocumentHelper.Base.CheckModify(...) or
 * RightObjDocumentHelper.Documentation.CheckPrint(...). CheckCreate builds a fresh object carrying
 * the stored type and passes the parent separately. The other checks take the existing object and
 * pass null as the parent. Every check discards CheckRight's message and returns only its boolean.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant {
    //对象基本操作权限校验帮助类
    public class RightFunctionBase {
        /// <summary>
        /// The type name is set once by the constructor and read only by CheckCreate; for example,
        /// RightObjDocumentHelper passes "PdmDocumentRev", so its CheckCreate checks creation of
        /// that type.
        /// </summary>
        private string m_strClassType;
        public RightFunctionBase(string _strClassType) {
            this.m_strClassType = _strClassType;
        }
        //基本对象的权限
        #region Base
        public bool CheckCreate(BritezaObject _objParent, IList<BritezaObject> _lstParent2Root) {
            // Only the type is set on this new object, and it is what CheckRight receives as the
            // object, while the parent and its path to the root are passed beside it.
            BritezaObject objTmp = new BritezaObject();
            objTmp.type = this.m_strClassType;
            string message = null;
            //检查Base基本对象的权限 Create
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "Create", objTmp, _objParent, _lstParent2Root, out message)) {
                return false;
            }
            return true;
        }
        public bool CheckModify(BritezaObject _objModify, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            //检查Base基本对象的权限 Modify
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "Modify", _objModify, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        public bool CheckRemove(BritezaObject _objRemove, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            //检查Base基本对象的权限 Remove
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "Remove", _objRemove, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        public bool CheckCut(BritezaObject _objRemove, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            //检查Base基本对象的权限 Cut
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "Cut", _objRemove, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        public bool CheckView(BritezaObject _objView, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            //检查Base基本对象的权限 View
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "View", _objView, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        public bool CheckSignature(BritezaObject _objView, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            //检查Base基本对象的权限 Signature
            if (false == Briteza.Base.FunctionAssistant.CheckRightHelper.CheckRight("PDM", "FolderMgr", "Base", "Signature", _objView, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        #endregion
    }

    public class RightObjDocumentHelper {
        /// <summary>
        /// Each helper class holds its own instances, created on first use of the class; these
        /// static fields are not readonly, so assigning one replaces the checker for every caller.
        /// </summary>
        public static RightFunctionBase Base = new RightFunctionBase("PdmDocumentRev");
        public static RightFunctionDocumentation Documentation = new RightFunctionDocumentation();
    }

    public class RightObjCappDocumentHelper
    {
        /// <summary>
        /// The same pairing as RightObjDocumentHelper, but create checks use the type
        /// "PdmCappDocumentRev".
        /// </summary>
        public static RightFunctionBase Base = new RightFunctionBase("PdmCappDocumentRev");
        public static RightFunctionDocumentation Documentation = new RightFunctionDocumentation();
    }

    public class RightObjDrawingHelper {
        public static RightFunctionBase Base = new RightFunctionBase("PdmDrawingRev");
        public static RightFunctionDocumentation Documentation = new RightFunctionDocumentation();
    }

    /// <summary>
    /// 零部件权限
    /// </summary>
    public class RightObjPartHelper {
        public static RightFunctionBase Base = new RightFunctionBase("PlmPart");
        public static RightFunctionPart Part = new RightFunctionPart();
    }
    /// <summary>
    /// 产品权限
    /// </summary>
    public class RightObjProductHelper {
        public static RightFunctionBase Base = new RightFunctionBase("PlmProduct");
        public static RightFunctionBOMgr BOMger = new RightFunctionBOMgr();
    }
    /// <summary>
    /// 产品分类
    /// </summary>
    public class RightObjProductClsHelper {
        /// <summary>
        /// Only the Base checks are exposed for this type, and create checks use
        /// "PlmProductClassification".
        /// </summary>
        public static RightFunctionBase Base = new RightFunctionBase("PlmProductClassification");
    }
    /// <summary>
    /// 文件夹
    /// </summary>
    public class RightObjFolderHelper {
        public static RightFunctionBase Base = new RightFunctionBase("PdmFolder");
        public static RightFunctionBOMgr BOMgr = new RightFunctionBOMgr();
    }

    public class RightObjSnapshotHelper {
        /// <summary>
        /// Snapshots have only the Base checks, and their create checks use "SysSnapshot".
        /// </summary>
        public static RightFunctionBase Base = new RightFunctionBase("SysSnapshot");
    }
    public class RightObj3DDocumentHelper {
        public static RightFunctionBase Base = new RightFunctionBase("Pdm3DDocumentRev");
        public static RightFunctionDocumentation Documentation = new RightFunctionDocumentation();
    }
}
