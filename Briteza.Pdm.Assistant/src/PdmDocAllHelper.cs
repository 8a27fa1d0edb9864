/*
 * Downloads into a folder the user picks every document of one revision class linked under a part.
 * The class decides both the link class to query and the local-cache key that remembers the last
 * folder used. The part's object graph is fetched, and each document node is checked for download
 * rights along the given path to the product. Denied documents are flagged and, with the user's
 * consent, skipped. _RecursionDownloadFiles then walks the graph from its roots, turning parts
 * into folders and downloading document revisions into them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using System.Windows.Forms;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Pdm.DataHandler;
using RightObjDocumentHelper = Briteza.Pdm.Assistant.RightObjDocumentHelper;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 关于一次下载多个附件的助手类
    /// </summary>
    public class PdmDocAllHelper
    {
        /// <summary>
        /// 从零组件下载所有彩图(附表设计图等等)
        /// </summary>
        /// <param name="_objPart">零组件对象更类的对应关系</param>
        /// <param name="_lstPathRightPart2Product">从零组件到关联产品的结构树路径</param>
        /// <param name="_strDocClassType">下载文档的类型</param>
        /// <param name="_frmParent"></param>
        /// <returns></returns>
        public static bool DownloadMultiFileByPart(BritezaObject _objPart, IList<BritezaObject> _lstPathRightPart2Product, string _strDocClassType, Form _frmParent)
        {
            //根据彩图/附表的缓存路径key 值得到下载文档所在的组件名称  
            //"1.根据Part 路径得到对应产品的权限 下载权限与下载路径同时判断 
            string strDocName = "";
            string strDocPartName = "";
            // Each supported class maps to a link class and a cache key; for example,
            // PdmDrawingRev gives PdmPartDrawing and DownloadPathDrawing. Any other class throws
            // before any dialog opens.
            if (_strDocClassType.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strDocName = "PdmPartDocument";
                strDocPartName = "DownloadPathDoc";
            }
            else if (_strDocClassType.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strDocName = "PdmPartDrawing";
                strDocPartName = "DownloadPathDrawing";
            }
            else if (_strDocClassType.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strDocName = "PdmPartCappDocument";
                strDocPartName = "DownloadPathCapp";
            }
            else if (_strDocClassType.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strDocName = "PdmPart3DDocument";
                strDocPartName = "DownloadPath3D";
            }
            else
            {
                throw new Exception("不支持得文档下载类型:" + _strDocClassType);
            }

            //2.得到路径

            WaitHelper waitHelper  = null;
            try
            {
                var strSavePath = string.Empty;
                // The dialog starts at the folder last chosen for this document class.
                var OpenFd = new FolderBrowserDialog() { SelectedPath = LocalCacheHelper.GetLocalCache(strDocPartName), ShowNewFolderButton = true };

                // Cancelling the dialog skips all work, and the method still returns true.
                if (OpenFd.ShowDialog() == DialogResult.OK)
                {
                    strSavePath = OpenFd.SelectedPath;
                    LocalCacheHelper.AddLocalCache(strDocPartName, OpenFd.SelectedPath, true);


                    WebQueryMgr webQueryMgr = new WebQueryMgr(null);

                    IList<string> lstClassName = new List<string>() { strDocName };

                    // The query starts at the part and is limited to the single link class;
                    // RecurseSetParent then links each node to its parents.
                    BritezaGraph graph = webQueryMgr.QueryObjectGraph(null, _objPart, lstClassName, null, true);
                    graph.RecurseSetParent();

                    IList<BritezaGraphNode> lstNodes = graph.GetNodesByClass(_strDocClassType);

                    string strNoRight = "";
                    bool bRight = true;

                    int nDocCount = 0;
                    IList<BritezaObject> lstPath2Product = _lstPathRightPart2Product;
                    // A null path is replaced by an empty list. A list passed by the caller is
                    // changed in place: each document is inserted at the front for its check and
                    // removed again afterwards.
                    if (lstPath2Product == null)
                    {
                        lstPath2Product = new List<BritezaObject>();
                    }

                    foreach (BritezaGraphNode node in lstNodes)
                    {
                        //当需要单个的权限路径时,可以直接变为lstPath2Product += node.entity
                        //当需要具体的权限路径时,可以直接变为lstPath2Product += node.Parents.GetAllRecursiveParents() += node.entity
                        lstPath2Product.Insert(0, node.entity);
                        //检查下载权限
                        if (!RightObjDocumentHelper.Documentation.CheckDownload(node.entity, lstPath2Product))
                        {
                            // The index is the number of permitted documents counted so far, not
                            // the node's position. If the first node is denied it is listed as
                            // [0]; a third node denied after one permitted node is listed as [1].
                            // Entries are joined with no separator.
                            strNoRight += string.Format("[{0}].{1}", nDocCount, new BritezaObjectRef(node.entity).GetLabel());

                            // This flag makes _RecursionDownloadFiles skip the document and
                            // everything below it.
                            node.entity.SetPropVal("*NoRight", "1");
                            bRight = false;
                        }
                        else
                        {
                            nDocCount++;
                        }
                        lstPath2Product.RemoveAt(0);
                    }

                    //没有文档
                    if (nDocCount == 0)
                    {
                        // Reached both when the part has no document of this class and when every
                        // document was denied; nothing is downloaded.
                        BritezaFormMessage.Show(_frmParent, "没有可下载的文件", emMessageType.Information);
                        return false;
                    }

                    //当发现无权限/下载路径下载时,询问是否忽略无权限文档下载
                    if (!bRight)
                    {
                        // Any answer other than Yes cancels the whole download.
                        if (BritezaFormMessage.Show(_frmParent, string.Format("以下文档无下载权限，是否忽略无权限文件并继续下载？\r\n{0}", strNoRight), emMessageType.Question) != DialogResult.Yes)
                        {
                            BritezaFormMessage.Show(_frmParent, "取消下载", emMessageType.Information);
                            return false;
                        }
                    }

                    waitHelper = new WaitHelper();
                    waitHelper.ResetMsg("请稍候，正在下载...");
                    waitHelper.SetFormAssign(_frmParent);

                    // The maximum counts every node in the graph, while StepIt runs only for
                    // visited nodes, so skipped subtrees leave the bar short of full.
                    waitHelper.SetMax(graph.GetAllNodes().Count);
                    waitHelper.SetPos(0);
                    foreach (BritezaGraphNode rootNode in graph.roots)
                    {
                        _RecursionDownloadFiles(rootNode, strSavePath, waitHelper);
                    }

                    waitHelper.Finish();

                    //check 是否打开文件夹
                    if (DialogResult.Yes == BritezaFormMessage.Show(_frmParent, "下载完成！是否打开下载文件夹？", emMessageType.Question))
                    {
                        // Opens the subfolder named after the part's label inside the chosen
                        // folder.
                        FileHelper.OpenFolder(Path.Combine(strSavePath, new BritezaObjectRef(_objPart).GetLabel()));
                    }
                }
            }
            finally
            {
                // Also ends the wait dialog when an exception, such as one thrown by
                // _RecursionDownloadFiles, leaves the method early.
                if (waitHelper != null && !waitHelper.IsFinish)
                {
                    waitHelper.Finish();
                }
            }
            return true;
        }
        /// <summary>
        /// 递归的方式下载附件
        /// </summary>
        /// <param name="_graphNode"></param>
        /// <param name="_path"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        private static void _RecursionDownloadFiles(BritezaGraphNode _graphNode, string _path, WaitHelper _waitHelper)
        {
            // Steps before the rights check, so a denied node still advances the bar while its
            // children do not.
            _waitHelper.StepIt();
            if (_graphNode.entity.IsPropDefine("*NoRight"))
            {
                return;
            }

            // A part becomes a folder named by its label, with characters invalid in file names
            // replaced. An existing folder is reused, and the part's children are handled inside
            // it.
            if (_graphNode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                string strLabel = new BritezaObjectRef(_graphNode.entity).GetLabel();
                strLabel = FileHelper.ReplaceInvaildCharOfFileName(strLabel);

                _waitHelper.ResetMsg(string.Format("创建目录-> {0}...", strLabel));
                string strDownloadPath = Path.Combine(_path, strLabel);
                if (!Directory.Exists(strDownloadPath))
                {
                    Directory.CreateDirectory(strDownloadPath);
                }
                //递归open the part and its brother
                foreach (BritezaGraphNode childen in _graphNode.children)
                {
                    _RecursionDownloadFiles(childen, strDownloadPath, _waitHelper);
                }
            }
            else if (_graphNode.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || _graphNode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || _graphNode.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                || _graphNode.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // A document revision is downloaded into the current folder, and its child nodes
                // are handled in that same folder rather than in a subfolder.
                PdmDocumentRevRef paRef = new PdmDocumentRevRef(_graphNode.entity, null, null);
                _waitHelper.ResetMsg(string.Format("下载 -> {0}...", _graphNode.entity.GetPropVal("name")));
                paRef.DownLoadFileForDownload(_path, _waitHelper);

                //download  other 下载来自工艺的其他文档
                foreach (BritezaGraphNode childen in _graphNode.children)
                {
                    _RecursionDownloadFiles(childen, _path, _waitHelper);
                }
            }
            else
            {
                // Any node type besides parts and the document revision classes accepted above
                // aborts the whole download.
                throw new Exception("异常的下载类对象:" + _graphNode.entity.type);
            }

        }
    }
}
