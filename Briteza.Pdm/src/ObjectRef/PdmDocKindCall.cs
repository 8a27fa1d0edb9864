/*
 * Maps a document revision or iteration type name to one of four document kinds and routes each
 * lifecycle call to that kind's web manager. _Kind finds the row in s_kinds whose revision or
 * iteration name matches, ignoring case. Every other method reads a column of that row or switches
 * on its index. A type that matches no row throws ITMException.
 */
using System.Collections.Generic;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.ObjectRef
{
    /// <summary>按文档版本或迭代的类型选用对应的 PdmWebDR*Mgr 调用（文档、图纸、工艺文档、3D 文档）</summary>
    internal static class PdmDocKindCall
    {
        /// <summary>
        /// Each row holds the revision type, the iteration type, then the base name used to build
        /// relation role names. The row index is the kind number the switches use.
        /// </summary>
        static readonly string[][] s_kinds =
        {
            new[] { "PdmDocumentRev", "PdmDocumentItr", "PdmDocument" },
            new[] { "PdmDrawingRev", "PdmDrawingItr", "PdmDrawing" },
            new[] { "PdmCappDocumentRev", "PdmCappDocumentItr", "PdmCappDocument" },
            new[] { "Pdm3DDocumentRev", "Pdm3DDocumentItr", "Pdm3DDocument" },
        };

        /// <summary>
        /// Only the first two columns are matched, so a base name such as PdmDrawing is rejected.
        /// </summary>
        static int _Kind(string _strType)
        {
            for (int i = 0; i < s_kinds.Length; i++)
            {
                if (string.Equals(s_kinds[i][0], _strType, System.StringComparison.OrdinalIgnoreCase) || string.Equals(s_kinds[i][1], _strType, System.StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new ITMException(emErrorCodeLevel.Error, "[" + _strType + "]不是文档版本或迭代");
        }

        /// <summary>
        /// Example: PdmDrawingItr gives true, PdmDrawingRev gives false.
        /// </summary>
        public static bool IsItr(string _strType)
        {
            return string.Equals(s_kinds[_Kind(_strType)][1], _strType, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>版本类名</summary>
        public static string RevType(string _strType)
        {
            return s_kinds[_Kind(_strType)][0];
        }

        /// <summary>迭代到文件的角色（迭代在 A 端）</summary>
        public static string RoleItrFile(string _strType)
        {
            // Example: PdmDrawingRev or PdmDrawingItr gives PdmDrawingItrComp.
            return s_kinds[_Kind(_strType)][2] + "ItrComp";
        }

        /// <summary>迭代到版本的角色（迭代在 B 端）</summary>
        public static string RoleItrRev(string _strType)
        {
            // Example: PdmCappDocumentItr gives PdmCappDocumentItrOfRev.
            return s_kinds[_Kind(_strType)][2] + "ItrOfRev";
        }

        public static BritezaGraphNode GetCurrentItr(BritezaObject _objRev)
        {
            switch (_Kind(_objRev.type))
            {
                case 0: return PdmWebDRDocumentMgr.DocumentGetCurrentItr(_objRev.id);
                case 1: return PdmWebDRDrawingMgr.DrawingGetCurrentItr(_objRev.id);
                case 2: return PdmWebDRDocumentCappMgr.DocumentCappGetCurrentItr(_objRev.id);
                // _Kind returns only 0 to 3, so default covers the 3D document kind.
                default: return PdmWebDRDocument3DMgr.Document3DGetCurrentItr(_objRev.id);
            }
        }

        public static List<BritezaGraphNode> Checkout(IList<BritezaObject> _lstRev)
        {
            // The kind comes from the first revision only, and the whole list goes to that
            // manager. An empty list throws at the index before any call.
            switch (_Kind(_lstRev[0].type))
            {
                case 0: return PdmWebDRDocumentLifeStateMgr.DocumentCheckout_Design(_lstRev);
                case 1: return PdmWebDRDrawingLifeStateMgr.DrawingCheckout_Design(_lstRev);
                case 2: return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckout_Design(_lstRev);
                default: return PdmWebDRDocument3DLifeStateMgr.Document3DCheckout_Design(_lstRev);
            }
        }

        public static List<BritezaObject> CancelCheckout(IList<BritezaObject> _lstRev)
        {
            switch (_Kind(_lstRev[0].type))
            {
                case 0: return PdmWebDRDocumentLifeStateMgr.DocumentCancelCheckout_Design(_lstRev);
                case 1: return PdmWebDRDrawingLifeStateMgr.DrawingCancelCheckout_Design(_lstRev);
                case 2: return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCancelCheckout_Design(_lstRev);
                default: return PdmWebDRDocument3DLifeStateMgr.Document3DCancelCheckout_Design(_lstRev);
            }
        }

        /// <summary>
        /// Routes on the first element like Checkout and passes the description on to the manager.
        /// </summary>
        public static List<BritezaObject> Checkin(IList<BritezaObject> _lstRev, string _strDescription)
        {
            switch (_Kind(_lstRev[0].type))
            {
                case 0: return PdmWebDRDocumentLifeStateMgr.DocumentCheckin_Design(_lstRev, _strDescription);
                case 1: return PdmWebDRDrawingLifeStateMgr.DrawingCheckin_Design(_lstRev, _strDescription);
                case 2: return PdmWebDRDocumentCappLifeStateMgr.DocumentCappCheckin_Design(_lstRev, _strDescription);
                default: return PdmWebDRDocument3DLifeStateMgr.Document3DCheckin_Design(_lstRev, _strDescription);
            }
        }

        public static string GetCheckoutPathFile(BritezaObject _objRev)
        {
            switch (_Kind(_objRev.type))
            {
                case 0: return PdmWebDRDocumentLifeStateMgr.DocumentGetCheckoutPathFile(_objRev);
                case 1: return PdmWebDRDrawingLifeStateMgr.DrawingGetCheckoutPathFile(_objRev);
                case 2: return PdmWebDRDocumentCappLifeStateMgr.DocumentCappGetCheckoutPathFile(_objRev);
                default: return PdmWebDRDocument3DLifeStateMgr.Document3DGetCheckoutPathFile(_objRev);
            }
        }
    }
}
