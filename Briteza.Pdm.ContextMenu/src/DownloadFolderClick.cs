/*
 * Downloads a folder tree. After the view right on the chosen folder is checked, its content graph
 * is loaded and rebuilt recursively into a download graph of folder nodes and file nodes. The
 * shared downloader then processes that graph.
 */
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 下载文件夹：文件夹及其子文件夹成为本地目录，各文档下载到所在目录（通用下载器，下载后写回属性并签名）；
    /// 没有查看权限的文件夹连同其内容不下载，没有下载权限的文档列出但不下载。
    /// </summary>
    public class DownloadFolderClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeFolder = _param.GetFolder();
            if (!PdmContextMenuHelper.GetRightBase("PdmFolder").CheckView(nodeFolder.entity, null))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("您没有查看文件夹【{0}】的权限！", PdmContextMenuHelper.GetLabel(nodeFolder.entity)));
            }
            BritezaGraph graphFolder = new WebQueryMgr(null).QueryObjectGraph(null, nodeFolder.entity, PdmContextMenuHelper.FolderContentRelations, null, false);
            BritezaGraph graph = new BritezaGraph();
            // The selected folder is the single root of the download graph.
            graph.roots.Add(_ToDownloadNode(graphFolder.roots[0]));
            PdmContextMenuHelper.ShowDownloader(_param.m_form, graph);
            return emBritezaContextMenuItemDoneType.Done;
        }

        /// <summary>文件夹节点（下载器按名称建子目录）下挂有查看权限的子文件夹与文档文件</summary>
        private BritezaGraphNode _ToDownloadNode(BritezaGraphNode _nodeFolder)
        {
            // The new node wraps only the entity, so no relation or strategy carries over from the
            // query graph.
            BritezaGraphNode node = new BritezaGraphNode { entity = new BritezaObject(_nodeFolder.entity) };
            foreach (BritezaGraphNode nodeChild in _nodeFolder.children)
            {
                // Sub-folders recurse only when viewable, so a hidden folder cuts off its whole
                // branch. Children that are neither folders nor documents are ignored.
                if (PdmContextMenuHelper.IsType(nodeChild.entity, "PdmFolder"))
                {
                    if (PdmContextMenuHelper.GetRightBase("PdmFolder").CheckView(nodeChild.entity, null))
                    {
                        node.AddChildNode(_ToDownloadNode(nodeChild));
                    }
                }
                else if (PdmContextMenuHelper.IsDoc(nodeChild.entity.type))
                {
                    BritezaGraphNode nodeFile = PdmContextMenuHelper.CreateDownloadFileNode(nodeChild.entity);
                    // Documents without a file are skipped silently here, unlike the
                    // single-document download, which stops with a warning.
                    if (nodeFile != null)
                    {
                        node.AddChildNode(nodeFile);
                    }
                }
            }
            return node;
        }
    }
}
