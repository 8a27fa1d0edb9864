/*
 * Supplies the drawing details that AbstractDoUpload_MegerStrategy needs when uploads are merged
 * under a folder. These are the PdmDrawingRev metaclass, current revision and iteration lookups by
 * object id through PdmWebDRDrawingMgr, the check-in/out and view right checks from
 * RightObjDrawingHelper, and the relation names to match.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Assistant;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文件夹图纸文档
    /// </summary>
    public class DoUpload_MegerStrategy_FolderDrawing : AbstractDoUpload_MegerStrategy
    {

        /// <summary>
        /// Only hands the owning form to the base class; nothing type-specific is set up here.
        /// </summary>
        public DoUpload_MegerStrategy_FolderDrawing(BritezaForm _frm)
            : base(_frm)
        { 
            
        }

        protected override MetaClass DocClass
        {
            get 
            {
                // The metaclass is resolved lazily into the inherited m_docClass. If the lookup
                // leaves it null, the next access simply tries again.
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass("PdmDrawingRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDrawingMgr.DrawingGetCurRev(_jobj.id);
        }

        protected override BritezaObject _GetCurDocItr(BritezaObject _jobj)
        {
            // The iteration lookup returns a wrapper whose entity is unwrapped here, unlike the
            // revision lookup, which returns the object directly.
            return PdmWebDRDrawingMgr.DrawingGetCurrentItr(_jobj.id).entity;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDrawingHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDrawingHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // A new list is built per call. Only the folder hierarchy and folder-to-drawing
            // relations are matched, with no revision hierarchy relation.
            return new List<string>()
            { 
                "PdmFolderHierarchy", 
                "PdmFolderDrawing"
            };
        }
        
    }
}
