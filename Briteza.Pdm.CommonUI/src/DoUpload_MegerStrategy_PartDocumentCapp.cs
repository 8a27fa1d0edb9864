/*
 * Supplies the process-document details that AbstractDoUpload_MegerStrategy needs when uploads are
 * merged under a part. These are the PdmCappDocumentRev metaclass, current revision and iteration
 * lookups by object id through PdmWebDRDocumentCappMgr, the check-in/out and view right checks
 * from RightObjCappDocumentHelper, and the relation names to match.
 */
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 部件工艺文档
    /// </summary>
    public class DoUpload_MegerStrategy_PartDocumentCapp : AbstractDoUpload_MegerStrategy
    {

        /// <summary>
        /// Only hands the owning form to the base class; nothing type-specific is set up here.
        /// </summary>
        public DoUpload_MegerStrategy_PartDocumentCapp(BritezaForm _frm)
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
                    MetaDictionary.GetInstance().GetMetaClass("PdmCappDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(_jobj.id);
        }

        protected override BritezaObject _GetCurDocItr(BritezaObject _jobj)
        {
            // The iteration lookup returns a wrapper whose entity is unwrapped here, unlike the
            // revision lookup, which returns the object directly.
            return PdmWebDRDocumentCappMgr.DocumentCappGetCurrentItr(_jobj.id).entity;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjCappDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjCappDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // A new list is built per call. Only part links and part-to-process-document relations
            // are matched; unlike the plain document variant, no revision hierarchy relation is
            // listed.
            return new List<string>()
            { 
                "PdmPartPartLink", 
                "PdmPartCappDocument" 
            };
        }
        
    }
}
