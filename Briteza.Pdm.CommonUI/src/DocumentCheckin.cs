/*
 * Supplies the document-specific parts of batch check-in to AbstractCheckin: the two configuration
 * keys, the revision type name, the web-service calls for check-in and cancel-checkout, and a
 * merge strategy chosen by parent type. Each operation takes the entity of every selected graph
 * node and passes the whole list to PdmWebDRDocumentLifeStateMgr in one call, so a batch goes to
 * the service together.
 */
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 批量文档签入
    /// </summary>
    public class DocumentCheckin : AbstractCheckin
    {
        protected override string m_autoCheckinCfg => "Document_CheckIn";
        protected override string m_autoCheckin_WithExtractCfg => "Document_CheckIn_WithExtract";

        /// <summary>
        /// Type name of the document revision, also accepted in _GetCheckinMergeStrategy as a
        /// parent type, so documents nested under documents get the hierarchy strategy.
        /// </summary>
        protected override string m_strDocType => "PdmDocumentRev";

        protected override void _DoCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentLifeStateMgr.DocumentCheckin_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }
        protected override void _DoCheckinRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentLifeStateMgr.DocumentCheckinRev_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoAbortCheckout(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentLifeStateMgr.DocumentCancelCheckout_Design(_lstJnode.Select(o => o.entity).ToList());
        }

        /// <summary>
        /// Revisions use the _Release cancel call, while _DoAbortCheckout uses the _Design one.
        /// </summary>
        protected override void _DoAbortCheckoutRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDocumentLifeStateMgr.DocumentCancelCheckout_Release(_lstJnode.Select(o => o.entity).ToList());
        }

        protected override AbstractDoCheckin_MegerStrategy _GetCheckinMergeStrategy(string _strParentType)
        {
            // Matching ignores case, so "pdmfolder" and "PdmFolder" select the same strategy; a
            // null parent type makes Equals throw NullReferenceException.
            if (_strParentType.Equals("PdmFolder", System.StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_FolderDocument(m_frm);
            }
            if (_strParentType.Equals("PlmPart", System.StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_PartDocument(m_frm);
            }
            if (_strParentType.Equals(m_strDocType, System.StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_DocumentHierarchy(m_frm);
            }
            else
            {
                // Any other parent type is fatal, so a new parent kind needs its own branch here
                // before documents under it can be checked in.
                throw new ITMException(Base.Global.emErrorCodeLevel.emErrorCode_FatalError, "不支持的父对象类型[" + _strParentType + "]");
            }
        }
    }
}
