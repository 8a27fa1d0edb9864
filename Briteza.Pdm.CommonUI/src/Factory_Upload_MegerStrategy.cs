/*
 * Maps a pair of parent type and document type to the merge strategy used during upload. Parent
 * types PdmFolder and PlmPart each pair with PdmDocumentRev, Pdm3DDocumentRev, PdmCappDocumentRev
 * and PdmDrawingRev, giving eight strategies, each built with the form. Any other pair throws
 * ITMException with a message that names both types. Every comparison ignores case under the
 * current culture.
 */
using System;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.CommonUI
{
    public class Factory_Upload_MegerStrategy
    {
        string m_parentType;
        string m_docType;
        BritezaForm m_frm;

        /// <summary>
        /// Only stores its arguments, so unsupported types are not detected until
        /// GetDoUpload_MegerStrategy runs.
        /// </summary>
        public Factory_Upload_MegerStrategy(BritezaForm _frm, string _parentType, string _docType)
        {
            m_frm = _frm;
            m_parentType = _parentType;
            m_docType = _docType;
        }

        /// <summary>
        /// For example, parent "plmpart" with document "PDM3DDOCUMENTREV" matches the PlmPart
        /// branch, then the second test, and returns DoUpload_MegerStrategy_PartDocument3D. Parent
        /// "PdmFolder" with document "PlmPart" reaches the inner else and throws.
        /// </summary>
        public AbstractDoUpload_MegerStrategy GetDoUpload_MegerStrategy()
        {
            // m_parentType must not be null, since Equals is called on it. The same holds for
            // m_docType once a parent type matches.
            if (m_parentType.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) == true)
            {
                if (m_docType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_FolderDocument(m_frm);
                }
                else if (m_docType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_FolderDocument3D(m_frm);
                }
                else if (m_docType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_FolderDocumentCapp(m_frm);
                }
                else if (m_docType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_FolderDrawing(m_frm);
                }
                else
                {
                    // Thrown for an unknown document type under PdmFolder. The message has the
                    // same form as for an unknown parent.
                    throw new ITMException(emErrorCodeLevel.UndefinedError, "不支持的父子类型[" + m_parentType + "]，[" + m_docType + "]");
                }
            }
            else if (m_parentType.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase) == true)
            {
                if (m_docType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_PartDocument(m_frm);
                }
                else if (m_docType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_PartDocument3D(m_frm);
                }
                else if (m_docType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_PartDocumentCapp(m_frm);
                }
                else if (m_docType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) == true)
                {
                    return new DoUpload_MegerStrategy_PartDrawing(m_frm);
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.UndefinedError, "不支持的父子类型[" + m_parentType + "]，[" + m_docType + "]");
                }
            }
            else
            {
                // Reached only when the parent type is neither PdmFolder nor PlmPart, whatever the
                // document type is.
                throw new ITMException(emErrorCodeLevel.UndefinedError, "不支持的父子类型[" + m_parentType + "]，[" + m_docType + "]");
            }
        }
    }
}
