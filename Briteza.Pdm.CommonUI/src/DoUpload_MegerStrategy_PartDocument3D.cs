/*
 * Supplies the 3D-document details that AbstractDoUpload_MegerStrategy needs when uploads are
 * merged under a part. These are the Pdm3DDocumentRev metaclass, current revision and iteration
 * lookups by object id through PdmWebDRDocument3DMgr, the check-in/out and view right checks from
 * RightObj3DDocumentHelper, and the relation names to match.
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
    /// 部件3D文档
    /// </summary>
    public class DoUpload_MegerStrategy_PartDocument3D : AbstractDoUpload_MegerStrategy
    {

        /// <summary>
        /// Only hands the owning form to the base class; nothing type-specific is set up here.
        /// </summary>
        public DoUpload_MegerStrategy_PartDocument3D(BritezaForm _frm)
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
                    MetaDictionary.GetInstance().GetMetaClass("Pdm3DDocumentRev", out m_docClass);
                }
                return m_docClass;
            }
        }

        protected override BritezaObject _GetCurDocRev(BritezaObject _jobj)
        {
            return PdmWebDRDocument3DMgr.Document3DGetCurRev(_jobj.id);
        }

        protected override BritezaObject _GetCurDocItr(BritezaObject _jobj)
        {
            // The iteration lookup returns a wrapper whose entity is unwrapped here, unlike the
            // revision lookup, which returns the object directly.
            return PdmWebDRDocument3DMgr.Document3DGetCurrentItr(_jobj.id).entity;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRevRight()
        {
            return RightObj3DDocumentHelper.Documentation.CheckCheckOutInRev;
        }

        protected override delegateCheckRightAction _GetDocCheckCheckinoutRight()
        {
            return RightObj3DDocumentHelper.Documentation.CheckCheckOutIn;
        }

        protected override delegateCheckRightAction _GetDocCheckViewRight()
        {
            return RightObj3DDocumentHelper.Base.CheckView;
        }

        protected override IList<string> _GetMatchRelation()
        {
            // A new list is built per call. Only part links and part-to-3D-document relations are
            // matched; unlike the plain document variant, no revision hierarchy relation is
            // listed.
            return new List<string>()
            { 
                "PdmPartPartLink", 
                "PdmPart3DDocument" 
            };
        }
        
    }
}
