/*
 * Supplies the document class for the base step that removes documents not to be uploaded. The
 * class is looked up from the type name given with the form on first read, then cached.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;


namespace Briteza.Pdm.CommonUI
{
    public class DoUpload_RemoveNotUploadDoc : BaseStepDoUpload_RemoveNotUploadDoc
    {
        MetaClass m_docClass = null;
        string m_docType = null;

        public DoUpload_RemoveNotUploadDoc(string _strDocType, BritezaForm _frm)
            : base(_frm)
        {
            m_docType = _strDocType;
        }

        protected override MetaClass DocClass
        {
            get
            {
                // The lookup runs only while the cached class is null, so a type that resolves to
                // no class is looked up again on every read.
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_docType, out m_docClass);
                }
                return this.m_docClass;
            }
        }
    }
}
