/*
 * Builds one download-file node for each selected document and hands the set to the shared
 * downloader. A document without a file stops the whole action before the downloader opens.
 */
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 下载文档：选中文档的当前文件（历史窗体中为选中迭代的文件）用通用下载器下载，下载后写回属性并签名；
    /// 没有下载权限的列出但不下载。
    /// </summary>
    public class DownloadDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode node in _param.GetSelectedDocs())
            {
                BritezaObject objDoc = new BritezaObject(node.entity);
                // 历史窗体的迭代行为了与版本行共用列，类名写成了文档版本
                if (_param.m_form is FormObjectDocHistory)
                {
                    // Only the new object built from the entity is retyped, so the file lookup
                    // treats the row as an iteration.
                    objDoc.type = "PdmDocumentItr";
                }
                BritezaGraphNode nodeFile = PdmContextMenuHelper.CreateDownloadFileNode(objDoc);
                // A null node means the document has no file. This throws rather than skipping,
                // unlike the folder download.
                if (nodeFile == null)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("文档【{0}】没有文件！", PdmContextMenuHelper.GetLabel(node.entity)));
                }
                graph.roots.Add(nodeFile);
            }
            PdmContextMenuHelper.ShowDownloader(_param.m_form, graph);
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
