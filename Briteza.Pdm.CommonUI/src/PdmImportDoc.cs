/*
 * Import-document helper for PDM. Its document class is looked up from the given type name on
 * first read and then cached.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
namespace Briteza.Pdm.CommonUI
{
    public class PdmImportDoc : BaseImportDoc
    {
        MetaClass m_docClass = null;
        string m_docType = null;

        public PdmImportDoc(string _strDocType)
        {
            m_docType = _strDocType;
        }

        protected override MetaClass DocClass
        {
            get 
            {
                // If no class was found, the field stays null and the next read looks it up again.
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_docType, out m_docClass);
                }
                return this.m_docClass;
            }            
        }
    }
}
