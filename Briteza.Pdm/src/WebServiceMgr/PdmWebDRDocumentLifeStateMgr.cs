/*
 * Client for check-out and check-in of plain documents. It adds DocumentValidateCheckout, which
 * can mark nodes that may not be checked out before DocumentCheckout_Design is called. Node
 * results are built by PdmWebDRHelper, object results come from WebServiceHelper.Call.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr.Service;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.WebServiceMgr
{
    /// <summary>
    /// 文档（PdmDocumentRev）的生命周期：检出、取消检出、检入（新迭代；发布后检出的检入为新版本）。每个方法是一次同名的服务器调用（服务 PdmWebDRDocumentLifeStateMgr）。
    /// 状态 lifestate：0 编制中，1 已检出，2 已发布，3 发布后检出；锁定（lock）的不能检出。只有检出人能取消检出或检入。
    /// </summary>
    public static class PdmWebDRDocumentLifeStateMgr
    {
        /// <summary>
        /// Service name for every call in this class.
        /// </summary>
        const string SERVICE = "PdmWebDRDocumentLifeStateMgr";

        /// <summary>检出：对象带 *CheckoutPathFile*（检出到的本地文件夹）、*CheckoutReason*；返回检出后的文档（relation 为检出人关系）</summary>
        public static List<BritezaGraphNode> DocumentCheckout_Design(IList<BritezaObject> _lstDoc)
        {
            // Each object needs its checkout folder and reason; the nodes that come back are the
            // checked-out documents.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentCheckout_Design", _lstDoc);
        }

        /// <summary>检入：对象带已上传文件的 md5；已检出的成为新迭代，发布后检出的成为新版本；_strDescription 写到新迭代</summary>
        public static List<BritezaObject> DocumentCheckin_Design(IList<BritezaObject> _lstDoc, string _strDescription)
        {
            // Upload the files first; only md5 values go with the objects.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocumentCheckin_Design", _lstDoc, _strDescription);
        }

        /// <summary>发布后检出（状态 3）的文档检入为新版本</summary>
        public static List<BritezaObject> DocumentCheckinRev_Design(IList<BritezaObject> _lstDoc, string _strDescription)
        {
            // For documents in state 3 only, going to a new revision.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocumentCheckinRev_Design", _lstDoc, _strDescription);
        }

        /// <summary>取消检出：已检出回到编制中（发布后检出的回到已发布）</summary>
        public static List<BritezaObject> DocumentCancelCheckout_Design(IList<BritezaObject> _lstDoc)
        {
            // Cancel must be called by the user who checked out.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocumentCancelCheckout_Design", _lstDoc);
        }

        /// <summary>取消发布后检出：回到已发布</summary>
        public static List<BritezaObject> DocumentCancelCheckout_Release(IList<BritezaObject> _lstDoc)
        {
            // Separate operation that returns a document checked out after release to released.
            return WebServiceHelper.Call<List<BritezaObject>>(SERVICE, "DocumentCancelCheckout_Release", _lstDoc);
        }

        /// <summary>检出的本地文件全路径（检出路径 + 文档名）；未检出时为 ""</summary>
        public static string DocumentGetCheckoutPathFile(BritezaObject _objDoc)
        {
            // "" means the document is not checked out.
            return WebServiceHelper.Call<string>(SERVICE, "DocumentGetCheckoutPathFile", _objDoc);
        }

        /// <summary>当前用户检出的文档：带 *path（检出路径）、md5（检出时的文件）、lock、lifestate；父文档也被本人检出的挂在其下，
        /// 其余的父节点（GetParentObjLink）为其所在的文件夹、零件或父文档，relation 为到父对象的关系</summary>
        public static List<BritezaGraphNode> DocumentGetCurrentUserCheckout()
        {
            // Uses CheckoutNodes, not Nodes, to build the tree of the user's own checkouts.
            return PdmWebDRHelper.CheckoutNodes(SERVICE, "DocumentGetCurrentUserCheckout");
        }

        /// <summary>检出前检查：各节点（含子节点）的文档刷新属性，不能检出的（锁定、已检出、非当前版本）标 *NotAllowed = 1 及 *NotAllowedReason</summary>
        public static List<BritezaGraphNode> DocumentValidateCheckout(IList<BritezaGraphNode> _lstNode)
        {
            // Send the nodes about to be checked out; skip any returned node with *NotAllowed = 1
            // and show its reason.
            return PdmWebDRHelper.Nodes(SERVICE, "DocumentValidateCheckout", _lstNode);
        }
    }
}
