/*
 * Builds the PDM upload pipeline: the import document and folder helpers and four upload steps
 * (merge strategy, structure organizing, removing documents not to be uploaded, and the upload
 * itself). Each piece shares the form and the folder and document types that SetFolderAndDocType
 * records. Merge strategy selection is passed on to Factory_Upload_MegerStrategy.
 */
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    public class Factory_Upload : AbstractFactory_Upload
    {
        public Factory_Upload(BritezaForm _frm, string _strExtend, BritezaGraphNode _jnodeTarFolder, UltraTree _tree) : base(_frm, _strExtend, _jnodeTarFolder, _tree) { }

        protected override BaseImportDoc GetImportDoc()
        {
            return new PdmImportDoc(m_strDocType);
        }

        protected override BaseImportFolder GetImportFolder()
        {
            return new PdmImportFolder(m_strFolderType, m_strDocType);
        }

        /// <summary>
        /// A null or empty document type throws and leaves both stored types as they were.
        /// </summary>
        public override void SetFolderAndDocType(string _docType)
        {
            if (string.IsNullOrEmpty(_docType) == true)
            {
                throw new ITMException(emErrorCodeLevel.UndefinedError, "未指定文档类型，不允许上传！");
            }
            else
            {
                // The folder type comes from the target folder node's entity type, so that node
                // and its entity must be set.
                m_strFolderType = m_jnodeTarFolder.entity.type;
                m_strDocType = _docType;
            }
        }

        override protected IStepDoUpload _GetStep_MegerStrategy()
        {
            // Unsupported pairs of folder type and document type throw from the strategy factory
            // rather than returning null.
            return new Factory_Upload_MegerStrategy(m_frm, m_strFolderType, m_strDocType).GetDoUpload_MegerStrategy();
        }

        override protected IStepDoUpload _GetStep_OrganizeStructure()
        {
            return new DoUpload_OrganizeStructure(m_jnodeTarFolder, m_tree, m_frm);
        }

        override protected IStepDoUpload _GetStep_RemoveNotUploadDoc()
        {
            return new DoUpload_RemoveNotUploadDoc(m_strDocType, m_frm);
        }

        override protected IStepDoUpload _GetStep_Upload()
        {
            return new DoUpload_Upload(m_strDocType, m_frm);
        }
    }
}
