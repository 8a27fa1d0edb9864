/*
 * Builds the object graph that a document import sends to the server, as a chain of steps where
 * each step takes the previous step's graph and returns a new or updated one.
 * BuildGraphForUploadMgr queues steps and runs them first in, first out, handing the first step
 * null. BuildGraphFromTree ignores its input and builds a graph from the checked nodes of a tree
 * control under a given folder node. BuildGraphByStruct regroups document children by file
 * application type, optionally runs extraction and BOM generation, and assigns link types and CRUD
 * strategies. BuildGraphWithUpload uploads every file that carries a local path and copies the MD5
 * values back onto document revisions; both of these reject a null or rootless graph, so each must
 * follow a step that produces one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.DataHandler;
using Briteza.Pdm.EngineIntegration;
using Briteza.Base.Global;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Report;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 导入文档，Win界面和web界面统一方式，编辑导入文档的全文路径，上传文件.
    /// </summary>
    public class BuildGraphWithUpload : IStepExecuteUpload
    {
        /// <summary>
        /// Returns the same graph instance it was given, changed in place. Every node whose entity
        /// defines "*fullpath*" has its name reset to the real file name and is offered to the
        /// upload dialog. Afterwards the MD5 values are stamped onto the document revisions.
        /// </summary>
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.FAILURE, "上传对象为空，请联系开发人员检查提取操作结果！");
            }

            /*先生成文档实体，设置FileName,fullpath到实体*/
            IList<BritezaObject> lstUpload = new List<BritezaObject>();
            foreach (BritezaGraphNode gnode in _jgraph.GetAllNodes())
            {
                // Any entity type that carries a path is collected here, not only document
                // revisions.
                if (gnode.entity.IsPropDefine("*fullpath*"))
                {
                    gnode.entity.SetPropVal("name", FileHelper.GetFileRealName(gnode.entity.GetPropVal("*fullpath*")));
                    lstUpload.Add(gnode.entity);
                }
            }

            if (lstUpload.Count == 0)
            {
                throw new Exception("请至少上传一个文档!");
            }

            // The list is passed by ref, so the dialog may replace it. MD5 is read afterwards from
            // whatever entities the list then holds.
            FormUploadFiles fUploadFiles = new FormUploadFiles(ref lstUpload, "*fullpath*");
            // Any result other than OK throws. The exception leaves the manager's Execute loop, so
            // no later queued step runs.
            if (DialogResult.OK != fUploadFiles.ShowDialog())
            {
                throw new Exception("取消上传文件!");
            }

            /*然后处理图纸的MD5*/
            _SetMd5ToGrpahAllNode(lstUpload, _jgraph);

            return _jgraph;
        }
        /// <summary>
        /// Builds a map from lower-cased path to MD5 out of the uploaded entities. Each
        /// PdmDocumentRev node with a path then takes its MD5 from that map, and a document whose
        /// path is missing from the map aborts the import.
        /// </summary>
        private void _SetMd5ToGrpahAllNode(IList<BritezaObject> lstUpload,BritezaGraph _graphNeedSave)
        {
            Dictionary<string, string> lstUploadMap = new Dictionary<string, string>();
            foreach (BritezaObject item in lstUpload)
            {
                // Lower-casing makes the lookup case-insensitive: "C:\A\B.DWG" and "c:\a\b.dwg"
                // share one key.
                string fullpath = item.GetPropVal("*fullpath*").ToLower();
                string md5 = item.GetPropVal("MD5");
                // For duplicate paths the first entity's MD5 wins and later ones are ignored.
                if (!lstUploadMap.ContainsKey(fullpath))
                {
                    lstUploadMap.Add(fullpath, md5);
                }
            }

            //设置所有文档修订版的MD5
            foreach (BritezaGraphNode node in _graphNeedSave.GetAllNodes())
            {
                // Only document revisions receive an MD5. Other types that had a path were
                // uploaded but are not stamped.
                if (string.Equals(node.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    && node.entity.IsPropDefine("*fullpath*"))
                {
                    string fullpath = node.entity.GetPropVal("*fullpath*").ToLower();
                    if(!lstUploadMap.ContainsKey(fullpath))
                    {
                        throw new Exception(string.Format("文档没有上传!文档:{0}",fullpath));
                    }
                    node.entity.SetPropVal("MD5", lstUploadMap[fullpath]);
                }
            }
        }
    }

    /// <summary>
    /// 导入文档，Win界面和web界面统一方式，使用文档结构树状导入文档.
    /// </summary>
    public class BuildGraphByStruct : IStepExecuteUpload
    {
        /// <summary>
        /// Owner form for the progress display.
        /// </summary>
        private BritezaForm m_frm;
        /// <summary>
        /// When set, file groups that contain at least one file supporting "Extract" are sent to
        /// the drawing integration.
        /// </summary>
        private bool m_bExtract;
        /// <summary>
        /// When set together with extraction, extracted non-3D results go through BOM generation
        /// instead of being attached flat.
        /// </summary>
        private bool m_bExtractBom;
        public BuildGraphByStruct(BritezaForm _frm, bool _bExtract, bool _bExtractBom)
        {
            this.m_frm = _frm;
            this.m_bExtract = _bExtract;
            this.m_bExtractBom = _bExtractBom;
        }
        /// <summary>
        /// 创建文档结构，此处对客户端性能影响较大.
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <returns></returns>
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            // An empty selection is reported with the SUCCESS level, unlike the FAILURE level used
            // by the upload step.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.SUCCESS, "需要勾选上传的对象！");
            }

            // The result is a new graph; the input graph's node tree is only read.
            BritezaGraph graphNew = new BritezaGraph();
            // The node count sizes the progress bar and sets the padding width of the progress
            // counters.
            int nTotal = _jgraph.GetAllNodes().Count();
            WaitHelper waitHelper = null;
            // The finally block finishes the wait display even when extraction or validation
            // throws.
            try
            {
                waitHelper = new WaitHelper();
                waitHelper.SetFormAssign(m_frm);
                waitHelper.SetMax(nTotal);
                waitHelper.ResetMsg("正在分析、按需提取整理文档...");

                /*情况1：根节点为文档，一般情况为"提取Bom"方式或单个文档手工导入.*/
                if (_jgraph.roots[0].entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A document root is handled on its own: only roots[0] is processed, and its
                    // document children are expanded.
                    BritezaGraphNode jnodedocRev = _GetFileInfo(_jgraph.roots[0], waitHelper);
                    graphNew.roots.Add(jnodedocRev);
                }
                else
                { /*情况2：节点文档节点为PdmFolder或PlmPart*/
                    // One counter shared by reference across the whole recursion, so the progress
                    // numbers keep rising across folders.
                    int _nIndex = 1;
                    foreach (BritezaGraphNode node in _jgraph.roots)
                    {
                        // Roots that are neither PdmFolder nor PlmPart come back null and are left
                        // out.
                        var nodeNew = _RecursionGetFileInfo(node, waitHelper, ref _nIndex, nTotal);
                        if (nodeNew != null)
                        {
                            graphNew.roots.Add(nodeNew);
                        }
                    }
                }
            }
            finally
            { 
                if (waitHelper != null && !waitHelper.IsFinish ) 
                    waitHelper.Finish(); 
            }

            return graphNew;
        }

        /// <summary>
        /// For a folder or part, this advances progress by one and builds the node with its
        /// regrouped document children. It then recurses into all children and keeps only the
        /// non-null results, that is, nested folders and parts. Any other type yields null, because
        /// its parent's _PreHandleUploadFile already produced its document nodes.
        /// </summary>
        private BritezaGraphNode _RecursionGetFileInfo(BritezaGraphNode _jnode,WaitHelper _waitHelper,ref int _nIndex,int _nTotal)
        {
            if (_jnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) ||
                _jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                // The padding matches the width of the total: with _nTotal 120 the width is 3, so
                // index 7 shows as "  7".
                _waitHelper.ResetMsg2(string.Format("[({0}-{1})/{2}]正在处理:{3}", _nIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '),_nIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '), _nTotal, _jnode.entity.GetPropVal("name")));
                _waitHelper.StepIt();
                _nIndex++;
            }

            var jnodeNew = _PreHandleUploadFile(_jnode,_waitHelper,ref _nIndex,_nTotal);
            if (_jnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) ||
                _jnode.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaGraphNode node in _jnode.children)
                {
                    var nodeNew = _RecursionGetFileInfo(node, _waitHelper, ref _nIndex, _nTotal);
                    if (nodeNew != null)
                    {
                        jnodeNew.AddChildNode(nodeNew);
                    }
                }

                return jnodeNew;
            }
            else
            {
                return null;
            }
        }
 
        /// <summary>
        /// Restarts the counter at 1 and uses the size of this root's subgraph as the total.
        /// </summary>
        private BritezaGraphNode _GetFileInfo(BritezaGraphNode _jnode, WaitHelper _waitHelper)
        {
            int _nIndex = 1;
            int _nTotal = _jnode.GetAllNodes().Count;
            return _PreHandleUploadFile(_jnode, _waitHelper, ref _nIndex, _nTotal);
        }

        /// <summary>
        /// Creates a copy node holding the same entity and relation. It turns each file-type group
        /// of document children into PdmDocumentRev nodes, attaches them, then sets parents, link
        /// types and strategies over the result. A node with no document children returns at once,
        /// before parents and strategies are set.
        /// </summary>
        private BritezaGraphNode _PreHandleUploadFile(BritezaGraphNode _jnode, WaitHelper _waitHelper, ref int _nIndex, int _nTotal)
        {
            BritezaGraphNode gnode = new BritezaGraphNode();
            gnode.entity = _jnode.entity;
            gnode.relation = _jnode.relation;
            var dicFile = _VaildCheckedFile(_jnode);
            if (dicFile.Count == 0)
            {
                return gnode;
            }

            var keys = dicFile.Keys;
            foreach (var key in keys)
            {
                // The group covers a range of indices. With _nIndex 5 and 3 files, the message
                // shows "5-7", progress steps by 3, and _nIndex becomes 8.
                int nIndexTemp = _nIndex + dicFile[key].Count - 1;
                _waitHelper.ResetMsg2(string.Format("[({0}-{1})/{2}]正在处理:{3},文件类型:[{4}]", _nIndex.ToString().PadLeft(_nTotal.ToString().Length,' '), nIndexTemp.ToString().PadLeft(_nTotal.ToString().Length, ' '), _nTotal, _jnode.entity.GetPropVal("name"), key));
                _waitHelper.StepItCount(dicFile[key].Count);
                _nIndex = nIndexTemp + 1;

                // Extraction runs for the whole group as soon as any one file supports it.
                bool bNeedExtract = m_bExtract && dicFile[key].Any(o=>IntegrationInfo.IsSupportIntegration(o, "Extract"));
                IList<BritezaGraphNode> lstGnode = null;
                if (bNeedExtract)
                {
                    lstGnode = DrawingIntegration.Extract_SameExt(dicFile[key], "PdmDocumentRev");

                    string strExtTemp = FileHelper.GetFileRealExtention(dicFile[key].First());
                } 
                
                // This fallback covers extraction being off or returning nothing: one plain node
                // per file path.
                if (lstGnode == null || lstGnode.Count == 0) //大部分情况是这里
                {
                    lstGnode = _CreateListNodeFromLocalFiles(dicFile[key]);
                }

                foreach (var t in lstGnode) //提取后确保全部为PdmDocumentRev类型
                { t.entity.type = "PdmDocumentRev"; }

                // In the BOM case, 3D drawings are attached directly with their structure. The
                // remaining extracted nodes feed BOM generation, and the roots of the generated
                // graph are attached.
                if (bNeedExtract&&m_bExtractBom)
                {
                    //处理提取的.prt图档的Bom，并且将图档和Bom关系添加到节点上来.
                    _waitHelper.ResetMsg3(string.Format("正在合并生成BOM[文件类型:{0}]", key));
                    IList<BritezaGraphNode> lstGraphNodeAssembly = lstGnode.Where(o => PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).Select(o => o).ToList();
                    var graphBom = BomIntegration.GeneralDocBomFromExtractInfo(lstGnode.Where(o => !PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).Select(o => o).ToList());
                    foreach (var nodeBom in graphBom.roots)
                    { gnode.AddChildNode(nodeBom); }
                    foreach (var node in lstGraphNodeAssembly)
                    { gnode.AddChildNode(node); }

                    _waitHelper.ResetMsg3("");
                }
                else if (bNeedExtract && !m_bExtractBom)
                {
                    //处理提取的PRT为图档.
                    IList<BritezaGraphNode> lstGraphNodeAssembly = lstGnode.Where(o => PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).Select(o => o).ToList();
                    // Without BOM, non-3D nodes lose their children and are attached flat, while
                    // 3D drawings keep their assembly children.
                    var lstGraphNodeParts = lstGnode.Where(o => !PdmFileHelper.Is3DDrawing(o.entity.GetPropVal("*fullpath*"))).Select(o => o).ToList();
                    foreach (var node in lstGraphNodeParts)
                    {
                        node.children.Clear();
                        gnode.AddChildNode(node);
                    }

                    foreach (var node in lstGraphNodeAssembly)
                    {
                        gnode.AddChildNode(node);
                    }
                }
                else
                {
                    foreach (var node in lstGnode)
                    {
                        node.children.Clear();
                        gnode.AddChildNode(node);
                    }
                }

            }
            // Parents must be linked first, because the strategy pass chooses each link type from
            // GetParentObjLink.
            gnode.RecurseSetParent();

            //所有节点全部指定类型,执行结束后只有文档及底下的文档和装配结构.
            _RecursionSetDocBomInfoAndStrategy(gnode);

            return gnode;
        }

        /// <summary>
        /// Each node gets a file name with extension as its name, the path as "*fullpath*", and an
        /// empty link whose lType the strategy pass fills in later.
        /// </summary>
        private IList<BritezaGraphNode> _CreateListNodeFromLocalFiles(IList<string> _lstPathFile)
        {
            IList<BritezaGraphNode> lstGNode = new List<BritezaGraphNode>();
            foreach (var item in _lstPathFile)
            {
                BritezaGraphNode grphNew = new BritezaGraphNode();
                grphNew.entity = new BritezaObject();
                grphNew.entity.type = "PdmDocumentRev";
                grphNew.entity.SetPropVal("name", System.IO.Path.GetFileName(item));
                grphNew.entity.SetPropVal("*fullpath*", item);

                grphNew.relation = new BritezaLink();

                lstGNode.Add(grphNew);
            }

            return lstGNode;
        }

        /// <summary>
        /// Groups the "fullpath" value of each direct PdmDocumentRev child under the app type
        /// PdmFileType derives from it. Other children are ignored. The first path of a type
        /// creates that type's list, and later paths are appended in child order.
        /// </summary>
        private Dictionary<emBritezaFileAppType, IList<string>> _VaildCheckedFile(BritezaGraphNode _jnode)
        {
            Dictionary<emBritezaFileAppType, IList<string>> mapRes = new Dictionary<emBritezaFileAppType, IList<string>>();
            foreach (var node in _jnode.children)
            {
                if (node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaGraphNode jnode = new BritezaGraphNode();
                    jnode.entity = node.entity;
                    string strFile = jnode.entity.GetPropVal("fullpath");

                    var fileType = new Briteza.Pdm.EngineIntegration.PdmFileType(strFile);
                    if (mapRes.ContainsKey(fileType.AppType))
                    { mapRes[fileType.AppType].Add(strFile); }
                    else
                    {
                        var lstTemp = new List<string>();
                        lstTemp.Add(strFile);
                        mapRes.Add(fileType.AppType, lstTemp);
                    }
                }
            }

            return mapRes;
        }

        /// <summary>
        /// Walks the tree depth-first. A document with a path gets Create and a link type chosen
        /// from its parent's type; a document without a path gets CreateOrReuse. Folders and parts
        /// get CreateOrReuse, and any other type throws.
        /// </summary>
        private void _RecursionSetDocBomInfoAndStrategy(BritezaGraphNode _node)
        {
            if (string.Equals(_node.entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                _node.strategy = emBritezaCRUDStrategy.Create;
                if (_node.entity.IsPropDefine("*fullpath*"))
                {
                    string strFileName = FileHelper.GetFileRealName(_node.entity.GetPropVal("*fullpath*"));
                    _node.entity.SetPropVal("name", strFileName);
                    if (_node.GetParentObjLink() != null && string.Equals(_node.GetParentObjLink().entity.type, "PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _node.relation.lType = "PdmFolderDocument";
                    }
                    else if (_node.GetParentObjLink() != null && string.Equals(_node.GetParentObjLink().entity.type, "PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _node.relation.lType = "PdmDocumentRevHierarchy";
                    }
                    else if (_node.GetParentObjLink() != null && string.Equals(_node.GetParentObjLink().entity.type, "PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _node.relation.lType = "PdmPartDocument";
                    }
                    else
                    {
                        // This is reached by a document with a path that has no parent, such as
                        // the root document node, or whose parent is another type.
                        throw new Exception("不支持的文档挂载处理!");
                    }
                }
                else
                {
                    _node.strategy = emBritezaCRUDStrategy.CreateOrReuse;
                }
            }
            else if ((string.Equals(_node.entity.type, "PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(_node.entity.type, "PlmPart", StringComparison.CurrentCultureIgnoreCase))) //文件夹或零件
            {
                _node.strategy = emBritezaCRUDStrategy.CreateOrReuse;
            }
            else
            {
                throw new Exception(string.Format("导入文档生成了不识别的类名:{0}", _node.entity.type));
            }

            foreach (var node in _node.children)
            {
                _RecursionSetDocBomInfoAndStrategy(node);
            }
        }
    }

    //文档导入管理器
    public class BuildGraphForUploadMgr
    {
        /// <summary>
        /// Created lazily on the first Add.
        /// </summary>
        private Queue<IStepExecuteUpload> m_queue = null;
        public void Add(IStepExecuteUpload _iStep)
        {
            if (m_queue == null)
                m_queue = new Queue<IStepExecuteUpload>();

            m_queue.Enqueue(_iStep);
        }
        /// <summary>
        /// Runs the steps in insertion order, each receiving the previous result, with null for the
        /// first. Dequeue empties the queue, so a second call on the emptied queue returns null
        /// without running any step.
        /// </summary>
        public BritezaGraph Execute()
        {
            BritezaGraph graph = null;
            while (m_queue.Count != 0)
            {
                graph = m_queue.Dequeue().Execute(graph);
            }
            return graph;
        }
    }

    /// <summary>
    /// 导入文档的功能，和web改造无关，由JrjUltraTree控件添加勾选的节点集合到服务器
    /// </summary>
    public class BuildGraphFromTree : IStepExecuteUpload
    {
        /// <summary>
        /// The target folder node; its entity becomes the root and the parent used to type the
        /// top-level links.
        /// </summary>
        private BritezaGraphNode m_jnodeInputFolder;
        private Briteza.Base.SecDevControl.BritezaUltraTree m_ultraTree;
        public BuildGraphFromTree(BritezaGraphNode _jnode, Briteza.Base.SecDevControl.BritezaUltraTree _tree)
        {
            this.m_jnodeInputFolder = _jnode;
            this.m_ultraTree = _tree;
        }
        /// <summary>
        /// The incoming graph is discarded. The root reuses the folder's entity with CreateOrReuse,
        /// and its children are the checked tree nodes.
        /// </summary>
        public BritezaGraph Execute(BritezaGraph _jgraph)
        {
            _jgraph = new BritezaGraph();
            BritezaGraphNode node = new BritezaGraphNode();
            node.entity = this.m_jnodeInputFolder.entity;
            node.strategy = emBritezaCRUDStrategy.CreateOrReuse;
            _jgraph.roots.Add(node);

            IList<BritezaGraphNode> lstNode = _GetUploadGraphNodes();
            // The cast succeeds because _GetUploadGraphNodes always builds a List.
            node.children = lstNode as List<BritezaGraphNode>;
            return _jgraph;
        }
        /// <summary>
        /// 如果对象被勾选了，就会被导入至服务器，自己挂接上.
        /// </summary>
        /// <returns></returns>
        public IList<BritezaGraphNode> _GetUploadGraphNodes()
        {
            IList<BritezaGraphNode> lstGnode = new List<BritezaGraphNode>();
            // Partially checked nodes count as selected, so checked descendants under them are
            // still reached.
            foreach (UltraTreeNode node in m_ultraTree.Nodes)
            {
                if (node.CheckedState != CheckState.Unchecked)
                {
                    var gnodeTemp = _RecursionTreeNode2GraphNode(node, this.m_jnodeInputFolder);
                    if (gnodeTemp != null)
                    {
                        lstGnode.Add(gnodeTemp);
                    }
                }
            }
            return lstGnode;
        }
        /// <summary>
        /// Returns null for an unchecked node, a missing tree node, or a Tag that is not a graph
        /// node, and the whole subtree is dropped with it. The link type follows the parent and
        /// child types, and any unsupported pair aborts the import.
        /// </summary>
        private BritezaGraphNode _RecursionTreeNode2GraphNode(UltraTreeNode _treeNode, BritezaGraphNode _jnodeParent)
        {
            BritezaGraphNode jnode = new BritezaGraphNode();
            //未勾选的节点不需要上传
            if (_treeNode == null || _treeNode.CheckedState == CheckState.Unchecked || _treeNode.Tag == null || !(_treeNode.Tag is BritezaGraphNode))
            { return null; }

            jnode.entity = (_treeNode.Tag as BritezaGraphNode).entity;
            if (_jnodeParent == null)
            { jnode.relation = null; }
            else if (_jnodeParent.entity.type.Equals("PdmFolder",StringComparison.CurrentCultureIgnoreCase) && jnode.entity.type.Equals("PdmFolder",StringComparison.CurrentCultureIgnoreCase))
            { jnode.relation = new BritezaLink() { lType = "PdmFolderHierarchy" }; }
            else if (_jnodeParent.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) && jnode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            { jnode.relation = new BritezaLink() { lType = "PdmFolderDocument" }; }
            else if (_jnodeParent.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) && jnode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            { jnode.relation = new BritezaLink() { lType = "PdmDocumentRevHierarchy" }; }
            else if (_jnodeParent.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase) && jnode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            { jnode.relation = new BritezaLink() { lType = "PdmPartDocument" }; }
            else
            {
                throw new Exception("不支持的文档导入关系!");
            }

            // Each child is converted with the new node as its parent, so nested links are typed
            // against the converted entity.
            foreach (UltraTreeNode child in _treeNode.Nodes)
            {
                BritezaGraphNode jchild = _RecursionTreeNode2GraphNode(child, jnode);
                if (jchild != null)
                {
                    jnode.AddChildNode(jchild);
                }
            }
            return jnode;
        }
    }
}
