/*
 * Post-processes a local document file after it has been viewed, downloaded or printed.
 * SignatureDoc stamps the object's stored e-signatures into the file, and RewriteDoc writes the
 * current iteration, revision and file data into it. Each method first reads a PDM integer
 * parameter chosen by the action, where a value of 1 turns the step off. It then returns early
 * when the file's type does not support that step.
 */
using System.Collections.Generic;
using Briteza.Pdm.EngineIntegration;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 关于文档下载的助手函数
    /// </summary>
    public static class PdmDocumentHelper
    {
        #region 内部变量
        /// <summary>
        /// 下载/说明
        /// </summary>
        public enum emDownloadType
        {
            ///浏览
            浏览,
            ///下载
            下载,
             ///打印
            打印
        }
        #endregion

        /// <summary>
        /// 回签文档
        /// </summary>
        /// <param name="_objDocRevOrItr"></param>
        /// <param name="_strPathFile"></param>
        public static void SignatureDoc(BritezaObject _objDocRevOrItr, string _strPathFile, emDownloadType _emType)
        {
            bool bSignature = false;
            switch (_emType)
            {
                case emDownloadType.浏览:
                    // A parameter value of 1 disables signing when viewing; any other value, such
                    // as 0, enables it. The default branch handles values outside the three
                    // defined members and does nothing.
                    bSignature = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentViewWithoutSignature") == 1 ? false : true;
                    break;
                case emDownloadType.下载:
                    bSignature = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentDownloadWithoutSignature") == 1 ? false : true;
                    break;
                case emDownloadType.打印:
                    bSignature = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentPrintWithoutSignature") == 1 ? false : true;
                    break;
                default:
                    return;
            }

            if (!bSignature)
            {
                return;
            }

            //certificate file
            BritezaFileType fileType = new Briteza.Pdm.EngineIntegration.PdmFileType(_strPathFile);
            if (!fileType.IsSupportSignature)
            {
                return;
            }

            //get signature info
            IList<BritezaObject> lstFilesSignature = PdmWebESignatureMgr.SignatureRead(_objDocRevOrItr.id, _objDocRevOrItr.type);

            //has not signatrue
            if (lstFilesSignature.Count == 0)
            {
                return;
            }


            // Passes a single-entry map from this file path to its signatures.
            DrawingIntegration.Signature_SameExt(new Dictionary<string, IList<BritezaObject>>() { { _strPathFile, lstFilesSignature } });


        }

        /// <summary>
        /// 重写文档
        /// </summary>
        /// <param name="_objDocRevOrItr"></param>
        /// <param name="_strPathFile"></param>
        public static void RewriteDoc(BritezaObject _objDocRevOrItr, string _strPathFile, emDownloadType _emType)
        {
            bool bWrite = false;
            switch (_emType)
            {
                case emDownloadType.浏览:
                    // Follows the same rule as SignatureDoc: a value of 1 turns rewriting off for
                    // this action, and any other value turns it on.
                    bWrite = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentViewWithoutRewrite") == 1 ? false : true;
                    break;
                case emDownloadType.下载:
                    bWrite = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentDownloadWithoutRewrite") == 1 ? false : true;
                    break;
                case emDownloadType.打印:
                    bWrite = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentPrintWithoutRewrite") == 1 ? false : true;
                    break;
                default:
                    return;
            }

            if (!bWrite)
            {
                return;
            }

            //certificate file
            BritezaFileType fileType = new Briteza.Pdm.EngineIntegration.PdmFileType(_strPathFile);
            if (!fileType.IsSupportWrite)
            {
                return;
            }

            //get document info
            PdmDocumentItrRef itrRef = new PdmDocumentItrRef(null, _objDocRevOrItr, null);
            IList<BritezaGraphNode> lstGraphNodes = new List<BritezaGraphNode>();

            BritezaGraphNode nodeIRScope = new BritezaGraphNode();
            BritezaGraphNode nodePRScope = new BritezaGraphNode();
            BritezaGraphNode nodeAttachScope = new BritezaGraphNode();
            // The three scope nodes are listed in the order iteration, revision, file, and
            // Write_SameExt receives them under this file path.
            lstGraphNodes.Add(nodeIRScope);
            lstGraphNodes.Add(nodePRScope);
            lstGraphNodes.Add(nodeAttachScope);

            nodeIRScope.entity = itrRef.currentItr;
            nodePRScope.entity = itrRef.currentRev; ;
            nodeAttachScope.entity = itrRef.currentFile;

            DrawingIntegration.Write_SameExt(new Dictionary<string, IList<BritezaGraphNode>>() { { _strPathFile,lstGraphNodes } });
        }
   }
}
