/*
 * Supplies the merge step that DoCheckIn queues when the parent is a PlmPart. It fills the base
 * strategy's hooks: the revision meta class, the current revision of a document, three right-check
 * delegates and the relation names to match. The relation list adds part relations to the document
 * relations it shares with the folder strategy.
 */
#region using
using System.Collections.Generic;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FunctionAssistant;

using Briteza.Workflow.CommonUI;
using Briteza.Base.Configuration;

using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.Global.GFunction;
using Briteza.Base.CommonUI;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Workflow.Global;
using Briteza.Pdm.Global;
using Briteza.Pdm.Charting;
using Briteza.Pdm.Report;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.DataHandler.Document3d;
using Briteza.Pdm.EngineIntegration.Config;
using Briteza.Pdm.EngineIntegration.PackageGen;
using Briteza.Pdm.Global.Types.PackageGen;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.Print;
using Briteza.Pdm.EngineIntegration;
using Newtonsoft.Json;
using Briteza.Pdm.Assistant.Document3ds;
using Briteza.Pdm.DataHandler.File3d;
#endregion

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Differs from the folder strategy only in the relation list returned by _GetMatchRelation.
    /// </summary>
    public class DoCheckin_MegerStrategy_PartDocument3D : AbstractDoCheckin_MegerStrategy
    {
        public DoCheckin_MegerStrategy_PartDocument3D( BritezaForm _frm )
            : base( _frm )
        {
        }

        protected override MetaClass DocClass
        {
            get
            {
                // Looked up on first read and cached in m_docClass; later reads reuse it.
                if( m_docClass == null )
                {
                    MetaDictionary.GetInstance().GetMetaClass( "Pdm3DDocumentRev", out m_docClass );
                }
                return m_docClass;
            }
        }

        /// <summary>
        /// 获取当前文档版本对象
        /// </summary>
        /// <param name="_jobj"></param>
        /// <returns></returns>
        protected override BritezaObject _GetCurDocRev( BritezaObject _jobj )
        {
            // Resolves the current revision from the document's id alone.
            return PdmWebDRDocument3DMgr.Document3DGetCurRev( _jobj.id );
        }

        /// <summary>
        /// Right check used for revision-level check-in and check-out.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return new delegateCheckRightAction( RightObj3DDocumentHelper.Documentation.CheckCheckOutInRev );
        }

        /// <summary>
        /// Right check used for plain check-in and check-out.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return new delegateCheckRightAction( RightObj3DDocumentHelper.Documentation.CheckCheckOutIn );
        }

        /// <summary>
        /// Right check used for viewing.
        /// </summary>
        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return new delegateCheckRightAction( RightObj3DDocumentHelper.Base.CheckView );
        }


        /// <summary>
        /// 获取相关关系列表
        /// </summary>
        /// <returns></returns>
        protected override IList<string> _GetMatchRelation()
        {
            // Two document relations shared with the folder strategy, plus the part-to-document
            // and part link relations.
            return new List<string> { 
                    "Pdm3DDocumentRevModelDrawing",
                    "Pdm3DDocumentRevHierarchy",
                    "PdmPart3DDocument",
                    "PdmPartPartLink"
            };
        }
    }
}
