/*
 * Drawing counterpart of the batch check-in: fills in AbstractCheckin's configuration keys,
 * revision type and service calls, sending each batch of selected nodes to
 * PdmWebDRDrawingLifeStateMgr as one list of entities. Merge strategies exist only for folder and
 * part parents.
 */
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 批量图纸签入
    /// </summary>
    public class DrawingCheckin : AbstractCheckin
    {
        protected override string m_autoCheckinCfg => "Drawing_CheckIn";
        protected override string m_autoCheckin_WithExtractCfg => "Drawing_CheckIn_WithExtract";

        /// <summary>
        /// Unlike the document variant, this type name is not an accepted parent type, so
        /// _GetCheckinMergeStrategy rejects drawings placed under drawings.
        /// </summary>
        protected override string m_strDocType => "PdmDrawingRev";

        protected override void _DoCheckin(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDrawingLifeStateMgr.DrawingCheckin_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }
        protected override void _DoCheckinRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDrawingLifeStateMgr.DrawingCheckinRev_Design(_lstJnode.Select(o => o.entity).ToList(), "");
        }

        protected override void _DoAbortCheckout(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDrawingLifeStateMgr.DrawingCancelCheckout_Design(_lstJnode.Select(o => o.entity).ToList());
        }

        /// <summary>
        /// Revisions use the _Release cancel call, while plain abort uses _Design.
        /// </summary>
        protected override void _DoAbortCheckoutRev(IList<BritezaGraphNode> _lstJnode)
        {
            PdmWebDRDrawingLifeStateMgr.DrawingCancelCheckout_Release(_lstJnode.Select(o => o.entity).ToList());
        }

        protected override AbstractDoCheckin_MegerStrategy _GetCheckinMergeStrategy(string _strParentType)
        {
            if (_strParentType.Equals("PdmFolder", System.StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_FolderDrawing(m_frm);
            }
            if (_strParentType.Equals("PlmPart", System.StringComparison.OrdinalIgnoreCase))
            {
                return new DoCheckin_MegerStrategy_PartDrawing(m_frm);
            }
            else
            {
                // For example, a parent type of PdmDrawingRev reaches here and raises a fatal
                // ITMException that names that type.
                throw new ITMException(Base.Global.emErrorCodeLevel.emErrorCode_FatalError, "不支持的父对象类型[" + _strParentType + "]");
            }
        }
    }
}
