/*
 * Turns the nodes a user checked for upload into a new graph ready to save, and can replace
 * supported files with the structures returned by DrawingIntegration extraction. _DoExecute
 * handles either one document root or a set of folder roots; _RecursionGetFileInfo walks the
 * folder roots depth-first. At each node, _PreHandleUploadFile groups the document children by
 * application type, extracts them or wraps them as new nodes, and prunes empty ones.
 * _RecursionSetDocBomInfoAndStrategy then assigns save strategies and link types. A progress index
 * passed by reference keeps the wait dialog's counter running across the whole walk, and the
 * folder and document meta classes are looked up on first use and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.EngineIntegration;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 带有提取映像功能的上传入库
    /// </summary>
    /// <param name="_frm"></param>
    /// <param name="_strFolderType"></param>
    /// <param name="_strDocType"></param>
    /// <param name="_controlResult"></param>
    /// <param name="_dctParam"></param>
    public class DoUpload_Prev_Integration : BaseStepDoUpload
    {
        /// <summary>
        /// True only when the control result exposes an Extract member holding true. It gates every
        /// extraction attempt in _PreHandleUploadFile.
        /// </summary>
        private bool m_bExtract;

        private MetaClass m_parentClass;
        /// <summary>
        /// Resolved from m_strFolderType through MetaDictionary on the first read, then served from
        /// the field.
        /// </summary>
        private MetaClass ParentClass
        {
            get
            {
                if (m_parentClass == null)
                    MetaDictionary.GetInstance().GetMetaClass(m_strFolderType, out m_parentClass);

                return m_parentClass;
            }
        }


        private MetaClass m_docClass;
        /// <summary>
        /// The same first-read lookup for m_strDocType. Many type checks and every newly built node
        /// use its internalName.
        /// </summary>
        private MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                    MetaDictionary.GetInstance().GetMetaClass(m_strDocType, out m_docClass);

                return m_docClass;
            }
        }

        public DoUpload_Prev_Integration(BritezaForm _frm, string _strFolderType, string _strDocType, object _controlResult, Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
            : base(_frm, _strFolderType, _strDocType, _controlResult, _dctParam, _strExtendFlag, _strParam)
        {
            // The control result is read through dynamic binding. If it has no Extract member, or
            // the value cannot be assigned to a bool, the binder throws and the empty catch leaves
            // extraction off.
            if (_controlResult != null)
            {
                try
                {
                    dynamic view = _controlResult;
                    m_bExtract = view.Extract;
                }
                catch
                { }
            }
        }
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper = null)
        {
            // A missing graph or one without roots is rejected with an info-level message before
            // any progress UI is set up.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.INFO, "需要勾选上传的对象！");
            }
            BritezaGraph _pTurnUpGrraph = new BritezaGraph();
            // The total counts every node in the graph. It sets the progress maximum and the
            // padding width of the index; for example, 120 nodes pads indices to three characters.
            int nTotle = _jgraph.GetAllNodes().Count();

            bool bCreateWaitHelper = false;
            WaitHelper waitHelper = null;
            // A helper passed in is reused and left open for the caller; only a helper created
            // here is finished at the end.
            if (_waitHelper == null)
            {
                waitHelper = new WaitHelper();
                bCreateWaitHelper = true;
            }
            else
            {
                waitHelper = _waitHelper;
            }

            waitHelper.SetFormAssign(this.m_frm);
            waitHelper.SetMax(nTotle);
            waitHelper.ResetMsg("正在分析、按需提取整理文档...");

            // 上传单个文件
            if (_jgraph.roots[0].entity.type.Equals(DocClass.internalName, StringComparison.CurrentCultureIgnoreCase))
            {
                BritezaGraphNode jgraphnode = _GetFileInfo(_jgraph.roots[0], waitHelper);
                _pTurnUpGrraph.roots.Add(jgraphnode);
            }
            else // 上传目录
            {
                // The index starts at 1 and advances by reference through folders and file groups,
                // so the messages show a running position out of nTotle.
                int nIndex = 1;
                foreach (BritezaGraphNode item in _jgraph.roots)
                {
                    BritezaGraphNode jnode = _RecursionGetFileInfo(item, waitHelper, ref nIndex, nTotle);
                    if (jnode != null)
                        _pTurnUpGrraph.roots.Add(jnode);

                }
            }
            if (bCreateWaitHelper)
            {
                if (!waitHelper.IsFinish)
                    waitHelper.Finish();
            }
            return _pTurnUpGrraph;
        }
        /// <summary>
        /// 递归获取目录下所有文件（加入智能处理）
        /// </summary>
        /// <param name="_jnode"></param>
        /// <returns></returns>
        private BritezaGraphNode _RecursionGetFileInfo(BritezaGraphNode _jnode, WaitHelper _waitHelper, ref int _nIndex, int _nTotal)
        {
            // A folder node moves the progress on by one step before its own files are prepared.
            if (_jnode.entity.type.Equals(ParentClass.internalName, StringComparison.CurrentCultureIgnoreCase))
            {
                _waitHelper.ResetMsg2(string.Format("[({0}-{1})/{2}]正在处理:{3}", _nIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '), _nIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '), _nTotal, _jnode.entity.GetPropVal("name")));
                _waitHelper.StepIt();
                _nIndex++;
            }
            // Files directly under this node are prepared first; results for subfolders are then
            // attached as further children of the same result node.
            BritezaGraphNode pDestGraph = _PreHandleUploadFile(_jnode, _waitHelper, ref _nIndex, _nTotal);
            if (_jnode.entity.type.Equals(ParentClass.internalName, StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (BritezaGraphNode jnode in _jnode.children)
                {
                    BritezaGraphNode _pFileInfo = _RecursionGetFileInfo(jnode, _waitHelper, ref _nIndex, _nTotal);
                    if (_pFileInfo != null) pDestGraph.AddChildNode(_pFileInfo);
                }
                return pDestGraph;
            }
            // A node that is not a folder returns null, so its prepared result is discarded.
            // Documents enter the output only through their parent's _PreHandleUploadFile call.
            return null;

        }
        /// <summary>
        /// 获取单个文件详细情况
        /// </summary>
        /// <param name="_jnode"></param>
        /// <returns></returns>
        private BritezaGraphNode _GetFileInfo(BritezaGraphNode _jnode, WaitHelper _waitHelper)
        {
            // Single-file mode gets its own index, starting at 1, and a total counted from this
            // root's subtree.
            int nIndex = 1;
            int nTotle = _jnode.GetAllNodes().Count;
            return _PreHandleUploadFile(_jnode, _waitHelper, ref nIndex, nTotle);
        }

        private BritezaGraphNode _PreHandleUploadFile(BritezaGraphNode _jnode, WaitHelper _waitHelper, ref int _nIndex, int _nTotal)
        {
            // The result node shares the source entity and relation, but its children are rebuilt
            // from files only; subfolders are attached by the caller.
            BritezaGraphNode pDestGraph = new BritezaGraphNode();
            pDestGraph.entity = _jnode.entity;
            pDestGraph.relation = _jnode.relation;
            Dictionary<emBritezaFileAppType, IList<string>> dctLmgfileTypeAndPath = _VaildCheckedFile(_jnode); // 类型 和 列表 

            // With no document children, the copy is returned at once, without parent links or
            // strategies being set.
            if (dctLmgfileTypeAndPath.Count == 0)
            {
                return pDestGraph;
            }

            foreach (var item in dctLmgfileTypeAndPath)
            {
                // Each application-type group moves the index on by its file count. For example,
                // with _nIndex 3 and four files, the message shows 3-6 and the next group starts
                // at 7.
                int nEndIndex = _nIndex + item.Value.Count - 1;
                _waitHelper.ResetMsg2(string.Format("[({0}-{1})/{2}]正在处理:{3},文件类型:[{4}]", _nIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '), nEndIndex.ToString().PadLeft(_nTotal.ToString().Length, ' '), _nTotal, _jnode.entity.GetPropVal("name"), item.Key));
                _waitHelper.StepItCount(item.Value.Count);
                _nIndex = nEndIndex + 1;

                // Extraction is tried only when it is enabled and at least one file in the group
                // supports the Extract integration; only those files are passed to it.
                bool bExtract = m_bExtract && item.Value.Any(o => IntegrationInfo.IsSupportIntegration(o, "Extract"));
                IList<BritezaGraphNode> lstNodeSaveFile = null;
                IList<string> lstCanExtract = item.Value.Where(o => IntegrationInfo.IsSupportIntegration(o, "Extract")).ToList();
                IList<string> lstCannotExtract = item.Value.Where(o => !IntegrationInfo.IsSupportIntegration(o, "Extract")).ToList();
                if (bExtract)
                {
                    lstNodeSaveFile = DrawingIntegration.Extract_SameExt(lstCanExtract, DocClass.internalName);
                }
                // A null list, whether extraction was skipped or returned nothing, makes every
                // file in the group a plain node, including the extractable ones.
                if (lstNodeSaveFile == null)
                {
                    lstNodeSaveFile = _CreateListNodeFromLocalFiles(item.Value);
                }
                else
                {
                    // After a successful extraction, any non-extractable file already present
                    // somewhere in the extracted structures is dropped so it is not added twice.
                    // The remaining files are appended as plain nodes.
                    lstCannotExtract = _RemoveMountFile(lstNodeSaveFile, lstCannotExtract);
                    if (lstCannotExtract != null && lstCannotExtract.Count > 0)
                    {
                        foreach (BritezaGraphNode node in _CreateListNodeFromLocalFiles(lstCannotExtract))
                        {
                            lstNodeSaveFile.Add(node);
                        }
                    }
                }
                // Walking backwards lets RemoveAt drop nodes left with no properties after empty
                // values are cleared, without skipping the next element. Kept nodes are pruned the
                // same way down their subtrees.
                for (int i = lstNodeSaveFile.Count - 1; i >= 0; i--)
                {
                    BritezaGraphNode node = lstNodeSaveFile[i];
                    node.entity.RemoveEmptyPropVal();
                    if (node.entity.properties.Count == 0)
                    {
                        lstNodeSaveFile.RemoveAt(i);
                    }
                    else
                    {
                        _RecurseRemoveEmptyChild(node);
                    }
                }
                foreach (BritezaGraphNode node in lstNodeSaveFile)
                {
                    pDestGraph.AddChildNode(node);
                }
            }

            // Parent links must be set before the strategy pass, because that pass finds each
            // node's parent through GetParentObjLink.
            pDestGraph.RecurseSetParent();
            _RecursionSetDocBomInfoAndStrategy(pDestGraph);
            return pDestGraph;
        }


        private IList<string> _RemoveMountFile(IList<BritezaGraphNode> _lstNodeSaveFile, IList<string> _lstCannotExtract)
        {
            // Maps each fullpath found at any depth of the extracted structures to its node. The
            // first node with a given path is kept, and the lookup is case-sensitive.
            Dictionary<string, BritezaGraphNode> dctPathFile = new Dictionary<string, BritezaGraphNode>();
            foreach (BritezaGraphNode item in _lstNodeSaveFile)
            {
                foreach (BritezaGraphNode node in item.GetAllNodes())
                {
                    var fullPath = node.entity.GetPropVal("fullpath");
                    if (!dctPathFile.ContainsKey(fullPath)) dctPathFile.Add(fullPath, node);
                }
            }
            // For example, if path P1 appears in an extracted tree and P2 does not, only P2 is
            // returned.
            IList<string> lstLeave = new List<string>();
            foreach (string pathFile in _lstCannotExtract)
            {
                if (!dctPathFile.ContainsKey(pathFile))
                {
                    lstLeave.Add(pathFile);
                }
            }
            return lstLeave;
        }

        private void _RecurseRemoveEmptyChild(BritezaGraphNode _jnode)
        {
            // Each kept node, and through the recursion each kept descendant, is given the
            // document class type, whatever type extraction assigned.
            _jnode.entity.type = DocClass.internalName;
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                var item = _jnode.children[i];
                item.entity.RemoveEmptyPropVal();
                if (item.entity.properties.Count == 0)
                {
                    _jnode.children.RemoveAt(i);
                }
                else
                {
                    _RecurseRemoveEmptyChild(item);
                }
            }
        }
        /// <summary>
        /// 将列表文件解析为节点图（用于保存到PDM）
        /// </summary>
        /// <param name="_lstPathFile">列表文件</param>
        /// <returns></returns>
        private IList<BritezaGraphNode> _CreateListNodeFromLocalFiles(IList<string> _lstPathFile)
        {
            // Each path becomes a document node named after the file name with its extension; for
            // example, D:\parts\a.dwg gives a.dwg. The node also gets fullpath and the *fullpath*
            // marker that later selects the create strategy, and its relation starts empty.
            IList<BritezaGraphNode> pDestGraph = new List<BritezaGraphNode>();
            foreach (string strPathFile in _lstPathFile)
            {
                BritezaGraphNode node = new BritezaGraphNode();
                node.entity = new BritezaObject();
                node.entity.type = DocClass.internalName;
                node.entity.SetPropVal("name", Path.GetFileName(strPathFile));
                node.entity.SetPropVal("fullpath", strPathFile);
                node.entity.SetPropVal("*fullpath*", strPathFile);
                node.relation = new BritezaLink();
                pDestGraph.Add(node);
            }
            return pDestGraph;
        }
        private Dictionary<emBritezaFileAppType, IList<string>> _VaildCheckedFile(BritezaGraphNode _jnode)
        {
            Dictionary<emBritezaFileAppType, IList<string>> dctLmgfileTypeAndPath = new Dictionary<emBritezaFileAppType, IList<string>>();
            // Only direct children of the document type are grouped; folders and other types are
            // skipped here.
            foreach (BritezaGraphNode item in _jnode.children)
            {
                if (!item.entity.type.Equals(DocClass.internalName, StringComparison.CurrentCultureIgnoreCase)) continue;

                string strFullPathFile = (new BritezaGraphNode() { entity = item.entity }).entity.GetPropVal("fullpath");
                // Files are grouped by the application type that PdmFileType derives from the
                // path, and each group keeps the children's order.
                var pFileType = new PdmFileType(strFullPathFile);
                if (dctLmgfileTypeAndPath.ContainsKey(pFileType.AppType))
                {
                    dctLmgfileTypeAndPath[pFileType.AppType].Add(strFullPathFile);
                }
                else
                {
                    IList<string> lstPathFile = new List<string>();
                    lstPathFile.Add(strFullPathFile);
                    dctLmgfileTypeAndPath.Add(pFileType.AppType, lstPathFile);
                }
            }
            return dctLmgfileTypeAndPath;
        }
        /// <summary>
        /// 循环 设置好 上传类型 和 父子关系
        /// </summary>
        /// <param name="_jnode"> 孩子节点 对象</param>
        private void _RecursionSetDocBomInfoAndStrategy(BritezaGraphNode _jnode)
        {
            // The loop runs backwards because a child whose link type cannot be found is removed
            // in place.
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                var item = _jnode.children[i];
                // This mostly uses the backing fields directly. They are only set once the DocClass
                // and ParentClass getters have run; _PreHandleUploadFile runs the DocClass getter
                // before this call, and the folder-parent check below reads ParentClass.
                if (string.Equals(item.entity.type, m_docClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Only nodes carrying the *fullpath* marker get a strategy and relation here.
                    // Other document nodes keep what extraction set, but their children are still
                    // visited.
                    if (item.entity.IsPropDefine("*fullpath*"))
                    {
                        item.strategy = (int)emUploadStrategy.SAVE_NODE_LATERAL_CREATE;//新建并且同类挂载,自动递增

                        // 根据文件名称 找出 关联关系
                        string strDocName = FileHelper.GetFileRealName(item.entity.GetPropVal("*fullpath*"));
                        // The name first set from the plain file name is replaced with
                        // FileHelper.GetFileRealName of the same path.
                        item.entity.SetPropVal("name", strDocName);
                        // The link type depends on the parent. Under a folder it comes from the
                        // folder and document pair; under another document it comes from the
                        // document and document pair, which only yields a value for two
                        // Pdm3DDocumentRev types. An empty result removes the child, and any other
                        // parent raises an exception.
                        if (item.GetParentObjLink() != null && string.Equals(item.GetParentObjLink().entity.type, ParentClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strRelation = _GetRelation(m_parentClass.internalName, m_docClass.internalName);
                            if (!string.IsNullOrEmpty(strRelation))
                            {
                                item.relation.lType = strRelation;
                            }
                            else
                            {
                                _jnode.children.RemoveAt(i);
                            }
                        }
                        else if (item.GetParentObjLink() != null && string.Equals(item.GetParentObjLink().entity.type, m_docClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strRelation = _GetRelation(m_docClass.internalName, m_docClass.internalName);
                            if (!string.IsNullOrEmpty(strRelation))
                            {
                                item.relation.lType = strRelation;
                            }
                            else
                            {
                                _jnode.children.RemoveAt(i);
                            }
                        }
                        else
                        {
                            throw new Exception("不支持的文档挂载处理!");
                        }
                    }
                }
                else if (string.Equals(item.entity.type, m_parentClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Folder nodes are kept but ignored on save; their children are still
                    // processed by the recursion below.
                    item.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; //忽略
                }
                else
                {
                    // A child of any other type aborts the whole preparation with an exception.
                    throw new Exception("不支持的文档挂载处理!");
                }
                _RecursionSetDocBomInfoAndStrategy(item);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="_strTypeParent"></param>
        /// <param name="_strTypeChild"></param>
        /// <returns></returns>
        private string _GetRelation(string _strTypeParent, string _strTypeChild)
        {
            // Unlike the mapping in DoUpload_OrganizeStructure, an unknown pair yields an empty
            // string instead of an exception, and folder under folder is not mapped. Both callers
            // here remove the node when they get an empty string.
            var rel = "";
            if (string.IsNullOrEmpty(_strTypeParent)) return rel;
            if (_strTypeParent.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                if (_strTypeChild.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmFolderDocument";
                }
                else if (_strTypeChild.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmFolder3DDocument";
                }
                else if (_strTypeChild.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmFolderCappDocument";
                }
                else if (_strTypeChild.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmFolderDrawing";
                }
            }
            else if (_strTypeParent.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                if (_strTypeChild.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmPartDocument";
                }
                else if (_strTypeChild.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmPart3DDocument";
                }
                else if (_strTypeChild.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmPartCappDocument";
                }
                else if (_strTypeChild.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    rel = "PdmPartDrawing";
                }
            }
            else if (_strTypeParent.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) && _strTypeChild.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                rel = "Pdm3DDocumentRevHierarchy";
            }
            return rel;
        }
    }
}
