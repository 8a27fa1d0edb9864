/*
 * Supplies the plain-document details that AbstractDoUpload_MegerStrategy needs when uploads are
 * merged under a part. These are the PdmDocumentRev metaclass, current revision and iteration
 * lookups by object id through PdmWebDRDocumentMgr, the check-in/out and view right checks from
 * RightObjDocumentHelper, and the relation names to match.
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
    /// 部件文档
    /// </summary>
    public class DoUpload_MegerStrategy_PartDocument : AbstractDoUpload_MegerStrategy
    {

        /// <summary>
        /// Only hands the owning form to the base class; nothing type-specific is set up here.
        /// </summary>
        public DoUpload_MegerStrategy_PartDocument(BritezaForm _frm)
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
                    MetaDictionary.GetInstance().GetMetaClass("PdmDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocumentMgr.DocumentGetCurRev(_jobj.id);
        }

        protected override BritezaObject _GetCurDocItr(BritezaObject _jobj)
        {
            // The iteration lookup returns a wrapper, so its entity is unwrapped here, while the
            // revision lookup above returns the object directly.
            return PdmWebDRDocumentMgr.DocumentGetCurrentItr(_jobj.id).entity;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObjDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObjDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // A new list is built per call. This list matches part links where the folder variants
            // use PdmFolderHierarchy, and like the folder document variant it adds
            // PdmDocumentRevHierarchy.
            return new List<string>()
            { 
                "PdmPartPartLink", 
                "PdmPartDocument", 
                "PdmDocumentRevHierarchy" 
            };
        }
        
    }
}
