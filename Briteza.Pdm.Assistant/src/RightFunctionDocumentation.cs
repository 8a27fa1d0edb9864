/*
 * Checks whether operations on a document are permitted. Each public method forwards the document
 * and its path list to CheckRightHelper.CheckRight under module "PDM", function "FolderMgr" and
 * category "Documentation". The methods differ only in the operation key string they pass. The
 * parent argument is null in every call, so a decision depends on the document and the list of
 * objects from it up to the root. Instances hold no state, so it makes no difference which
 * helper's instance a caller reaches. The message from CheckRight is discarded, and callers get
 * only true or false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Briteza.Base.Object;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.Assistant {
    public class RightFunctionDocumentation {
        //检入检出权限
        public bool CheckCheckOutIn(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            // The initial value is never read: CheckRight must assign the out argument before
            // returning, and the message is then dropped.
            string message = null;
            // Category "Documentation" and key "Checkout/In" select the right, and the parent is
            // null, so only the document and its path to the root take part.
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Checkout/In", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //检入检出检入权限
        public bool CheckCheckOutInRev(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            // This is the same call as in CheckCheckOutIn except for the key "Checkout/inRev",
            // which is written here with a lowercase i.
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Checkout/inRev", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //发布权限
        public bool CheckRelease(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Release", _objDoc, null, _lstCur2Root, out message)) {
                // A false result returns at once and anything else falls through to true, so each
                // method's value equals CheckRight's result.
                return false;
            }
            return true;
        }


        //重新发布 
        public bool CheckRerelease(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Rerelease", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }


        //撤销发布
        public bool CheckCancelrelease(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Cancelrelease", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }


        //作废权限
        public bool CheckObsolete(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Obsolete", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //打印权限
        public bool CheckPrint(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Print", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //下载权限
        public bool CheckDownload(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Download", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }

        //预览权限
        public bool CheckPreview(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Preview", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //引用权限
        public bool CheckReference(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            // Starting from an empty string instead of null changes nothing, because the out
            // argument is overwritten by the call.
            string message = "";
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Reference", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //手式签章
        public bool CheckManualSignature(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = "";
            // Signing is checked under two keys: "ManualSignature" here under Documentation, and
            // "Signature" under Base in RightFunctionBase.CheckSignature.
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "ManualSignature", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }
        //红色批语
        public bool CheckRedPostil(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = "";
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "RedPostil", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }

        public bool CheckSetCurrentRevItr(BritezaObject _objDoc, IList<BritezaObject> _lstCur2Root) {
            string message = null;
            // The slash is part of the one key "SetCurrentRev/Itr", so this is a single check and
            // not one for revision plus one for iteration.
            if (false == CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "SetCurrentRev/Itr", _objDoc, null, _lstCur2Root, out message)) {
                return false;
            }
            return true;
        }

    }
}
