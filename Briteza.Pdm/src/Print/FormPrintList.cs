/*
 * Collects document revisions, either from a folder's graph or from a given list, and checks the
 * print right on each one. Every document is then handed to the base print form, with a refusal
 * reason when the check fails. Both constructors funnel into _AddDocs, and both reject empty input
 * with an info-level exception before anything is added.
 */
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.Print
{
    /// <summary>
    /// 打印文件夹下的文档（含下级文档）或给定的文档：逐个检查打印权限，没有权限的列出但不能打印。
    /// </summary>
    public class FormPrintList : FormPrint
    {
        /// <param name="_objFolder">文件夹：打印其文档（PdmFolderDocument）及下级文档（PdmDocumentRevHierarchy）</param>
        /// <param name="_bInFlow">是否在流程中打印</param>
        public FormPrintList(BritezaObject _objFolder, bool _bInFlow)
            : base(_bInFlow)
        {
            if (_objFolder == null)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文件夹！");
            }
            // Follows folder-to-document and revision-hierarchy links from the folder, so
            // sub-documents of the folder's documents are collected as well.
            BritezaGraph graph = new WebQueryMgr(null).QueryObjectGraph(null, _objFolder, new List<string> { "PdmFolderDocument", "PdmDocumentRevHierarchy" }, null, false);
            BritezaGraphNode root = graph == null ? null : graph.roots.FirstOrDefault();
            List<BritezaObject> lstDoc = new List<BritezaObject>();
            // A null graph or a missing root gives an empty loop, which then hits the no-documents
            // check below.
            foreach (BritezaGraphNode node in root == null ? new List<BritezaGraphNode>() : root.GetAllChildNodes())
            {
                // The same revision can be reached along several links; comparing key strings
                // keeps only its first occurrence.
                if (!lstDoc.Any(o => o.GetKeyString() == node.entity.GetKeyString()))
                {
                    lstDoc.Add(node.entity);
                }
            }
            if (lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "当前文件夹下没有可打印的文档！");
            }
            _AddDocs(lstDoc);
        }

        /// <param name="_lstDoc">要打印的文档版本</param>
        /// <param name="_bInFlow">是否在流程中打印</param>
        public FormPrintList(IList<BritezaObject> _lstDoc, bool _bInFlow)
            : base(_bInFlow)
        {
            // Null entries are ignored, so a list holding only nulls counts as empty.
            if (_lstDoc == null || _lstDoc.Count(o => o != null) == 0)
            {
                throw new ITMException(emErrorCodeLevel.Info, "请选择文档进行操作！");
            }
            _AddDocs(_lstDoc.Where(o => o != null).ToList());
        }

        private void _AddDocs(IList<BritezaObject> _lstDoc)
        {
            foreach (BritezaObject objDoc in _lstDoc)
            {
                string strMsg;
                // Each document is checked on its own, so one refused document does not stop the
                // others from being added.
                bool bRight = CheckRightHelper.CheckRight("PDM", "FolderMgr", "Documentation", "Print", objDoc, null, null, out strMsg);
                // A null reason marks the document as printable.
                _AddDoc(objDoc, bRight ? null : "无打印权限");
            }
        }
    }
}
