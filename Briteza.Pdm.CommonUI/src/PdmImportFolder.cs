/*
 * Import-folder helper for PDM that resolves both its folder class and its document class from
 * type names given at construction. Each class is looked up in the shared meta dictionary on first
 * read and cached in its own field, so reading one does not load the other.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
namespace Briteza.Pdm.CommonUI
{
    public class PdmImportFolder : BaseImportFolder
    {
        MetaClass m_docClass = null;
        string m_docType = null;
        MetaClass m_folderClass = null;
        string m_folderType = null;

        /// <summary>
        /// Takes the folder type first and the document type second, the order Factory_Upload uses
        /// when it calls this.
        /// </summary>
        public PdmImportFolder(string _strFolderType,string _strDocType)
        {
            m_folderType = _strFolderType;
            m_docType = _strDocType;
        }

        protected override MetaClass FolderClass
        {
            get
            {
                if (m_folderClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_folderType, out m_folderClass);
                }
                return this.m_folderClass;
            }
        }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_docType, out m_docClass);
                }
                return this.m_docClass;
            }
        }
    }
}
