using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.EngineIntegration;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.SecDevControl; namespace Briteza.Pdm.BusinessModule
{
    public partial class FormPdmExtractBOM : BritezaForm
    {
        /// <summary>
        /// Only stores its arguments; nothing is read until the Load event runs _InitData and
        /// _InitUI. With _bIs3D true, _jgraph must be supplied, because _InitData and
        /// _InitTree_SrcDoc then walk that graph instead of the document list. With it false, the
        /// list is used and the graph may stay null.
        /// </summary>
        public FormPdmExtractBOM(IList<BritezaObject> _lstDocAll, BritezaObject _objBomEntity, string _strRelEntityPart, BritezaGraph _jgraph = null, bool _bIs3D = false)
        {
            InitializeComponent();
            this.m_lstDocAll = _lstDocAll;
            this.m_objBomEntity = _objBomEntity;
            this.m_strRelEntityPart = _strRelEntityPart;
            this.m_bIs3D = _bIs3D;
            this.m_jGraphAll = _jgraph;
        }
        #region Private Members

        /// <summary>
        /// When true, FormClosing asks the user to confirm and cancels the close unless Yes is
        /// chosen.
        /// </summary>
        private bool m_bPromptWhenClose = false;
        /// <summary>
        /// Running count of checked source nodes, raised and lowered in the AfterCheck handler and
        /// shown in labelCheckCount; _InitData resets it to 0.
        /// </summary>
        private int m_nCurSelDocNum = 0;
        private IList<BritezaObject> m_lstDocAll;
        /// <summary>
        /// Maps lower-cased document keys to documents, so the *docKey*N values stored on result
        /// nodes can be turned back into document nodes when the with-document graph is built.
        /// </summary>
        private Dictionary<string, BritezaObject> m_dicKeyDoc;
        private BritezaObject m_objBomEntity;
        private string m_strRelEntityPart;
        private bool m_bIs3D;
        private BritezaGraph m_jGraphAll;
        /// <summary>
        /// Last extraction result: one root holding m_objBomEntity, with the assembled part nodes
        /// as its children. It is null until an extraction succeeds and is set back to null at the
        /// start of every extraction, which _ValidInputEBOM checks before preview or import.
        /// </summary>
        private BritezaGraph m_graphExtractResult;

        /// <summary>
        /// Copy of m_graphExtractResult in which each node whose *docKey*N values are found in
        /// m_dicKeyDoc also gets those documents as extra children; it is shown when the
        /// attach-drawing box is checked.
        /// </summary>
        private BritezaGraph m_graphExtractResultWithDoc;

        #endregion Private Members
        #region UI Method

        /// <summary>
        /// Builds m_dicKeyDoc. In 3D it walks every node of m_jGraphAll, keeps only entities whose
        /// name is a 3D file, and checks for a key already present before adding. In 2D it adds
        /// each document from the list with Dictionary.Add, which throws ArgumentException on a
        /// repeated key; the Load handler then shows the error and closes the form.
        /// </summary>
        private void _InitData()
        {
            m_nCurSelDocNum = 0;
            // 将文档字典化
            m_dicKeyDoc = new Dictionary<string, BritezaObject>();
            if (m_bIs3D)
            {
                foreach (BritezaGraphNode node in m_jGraphAll.GetAllNodes())
                {
                    if (PdmFileHelper.Is3DFile(node.entity.GetPropVal("name")) && !m_dicKeyDoc.ContainsKey(node.entity.GetKeyString().ToLower()))
                    {
                        m_dicKeyDoc.Add(node.GetKeyString().ToLower(), node.entity);
                    }
                }
            }
            else
            {
                foreach (BritezaObject doc in m_lstDocAll)
                {
                    // Keys are lower-cased here and again at every lookup, so key matching ignores
                    // case.
                    m_dicKeyDoc.Add(doc.GetKeyString().ToLower(), doc);
                }
            }
        }

        /// <summary>
        /// Clears both trees and turns off the source tree's ascending sort, so documents stay in
        /// the order they are added. It also replaces the result tree's comparer with
        /// BritezaUltraTreeSort_Result. It then fills the source tree and restores the five radio
        /// buttons from the cache values written by FormClosing.
        /// </summary>
        private void _InitUI()
        {
            britezaUltraTreeSrcDoc.SetCheckLink(false);

            // Tree初始化
            this.britezaUltraTreeSrcDoc.Nodes.Clear();
            this.britezaUltraTreeBomResult.Nodes.Clear();
            britezaUltraTreeSrcDoc.Override.Sort = SortType.None;
            britezaUltraTreeBomResult.Override.SortComparer = new BritezaUltraTreeSort_Result();

            // Tree Src
            _InitTree_SrcDoc();
            // 初始化存储的按钮
            this.rbEBomMeger.Checked = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(Base.Configuration.LocalCacheHelper.GetLocalCache("FormPdmExtractBom_EBomMeger"));
            // The three import buttons share one group box, so setting one to true unchecks the
            // others. If the cache holds more than one true, the later assignment wins. If none
            // converts to true, none is checked and _ValidInputEBOM will refuse to preview or
            // import.
            this.rbEBomOverride.Checked = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(Base.Configuration.LocalCacheHelper.GetLocalCache("FormPdmExtractBom_EBomOverride"));

            // The two borrowing buttons share their own group box and follow the same rule: a
            // later true assignment unchecks the earlier one.
            this.rbRefUpdate.Checked = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(Base.Configuration.LocalCacheHelper.GetLocalCache("FormPdmExtractBom_RefUpdate"));
            this.rbRefOnly.Checked = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(Base.Configuration.LocalCacheHelper.GetLocalCache("FormPdmExtractBom_RefOnly"));
            this.rbMegerNoDwg.Checked = Briteza.Base.DataHandler.CommonFunction.ConvertToBool(Base.Configuration.LocalCacheHelper.GetLocalCache("FormPdmExtractBom_MegerNoDwg"));
        }

        /// <summary>
        /// Builds a flat graph for the source tree. In 3D, each child of the first root of
        /// m_jGraphAll becomes a root and brings its subtree with it, which is why _VaildSel3DDoc
        /// recurses. In 2D, each document becomes a root with no children.
        /// </summary>
        private void _InitTree_SrcDoc()
        {
            BritezaGraph graph = new BritezaGraph();
            if (m_bIs3D)
            {
                // Needs m_jGraphAll to have at least one root. An empty roots list makes this
                // index throw, and the Load handler turns that into a message and a closed form.
                foreach (BritezaGraphNode nodeThird in m_jGraphAll.roots[0].children)
                {
                    BritezaGraphNode node = new BritezaGraphNode();
                    // The existing nodes are added as they are rather than rebuilt, so the source
                    // tree works on the same node objects as m_jGraphAll.
                    graph.roots.Add(nodeThird);
                }
            }
            else
            {
                foreach (BritezaObject obj in m_lstDocAll)
                {
                    BritezaGraphNode node = new BritezaGraphNode();
                    node.entity = obj;
                    graph.roots.Add(node);
                }
            }

            BritezaUltraTreeHelper.FillTree(graph, britezaUltraTreeSrcDoc, false,true);
        }

        /// <summary>
        /// Rebuilds the subtree under _nodeSrcParent beneath nodeNewParent, depth first. For each
        /// source child it adds a new node built from that child, then appends one document node
        /// for each *docKey*1..*docKey*N (N being *docCount*) found in m_dicKeyDoc, and then
        /// recurses. Example: a part with *docCount* 2 whose two keys are both known gets its two
        /// document children before the recursion adds its part children.
        /// </summary>
        private void _RecursionHandleGraphAttachDoc(BritezaGraphNode nodeNewParent, BritezaGraphNode _nodeSrcParent)
        {
            foreach (BritezaGraphNode nodeSrc in _nodeSrcParent.children)
            {
                BritezaGraphNode nodeNew = new BritezaGraphNode(nodeSrc);
                nodeNewParent.AddChildNode(nodeNew);

                // 属性：挂着的图纸信息 *docCount*,*docID*1,*docType*1, *docCode*,*docVersion*,*docPageNo*,
                // 新增文件提取时使用：文件路径 *fileName*1, *fullpath* 
                int nAttachDoc = nodeSrc.entity.GetIntPropVal("*docCount*");
                for (int i = 1; i <= nAttachDoc; i++)
                {
                    // A key that is not in m_dicKeyDoc simply adds no document node; the part
                    // still appears, just without that attachment.
                    string strKey = nodeSrc.entity.GetPropVal("*docKey*" + i.ToString()).ToLower();
                    if (m_dicKeyDoc.ContainsKey(strKey))
                    {
                        BritezaGraphNode nodeDoc = new BritezaGraphNode();
                        nodeDoc.entity = m_dicKeyDoc[strKey];
                        nodeNew.AddChildNode(nodeDoc);
                    }
                }

                _RecursionHandleGraphAttachDoc(nodeNew, nodeSrc);
            }
        }

        /// <summary>
        /// Does nothing until both result graphs exist, so toggling the check box before an
        /// extraction leaves the empty tree alone. Otherwise it fills the tree from the graph
        /// chosen by the check box and expands every node.
        /// </summary>
        private void _InitTree_BomResult()
        {
            if (m_graphExtractResultWithDoc == null || m_graphExtractResult == null)
            {
                return;
            }

            if (this.checkBoxAttachDrawing.Checked)
            {
                this.britezaUltraTreeBomResult.FillData(m_graphExtractResultWithDoc);
            }
            else
            {
                this.britezaUltraTreeBomResult.FillData(m_graphExtractResult);
            }
            this.britezaUltraTreeBomResult.ExpandAll();
        }

        #endregion UI Method

        #region Help Method
        /// <summary>
        /// 全部选中文档树
        /// </summary>
        private void _SelAll_SrcDoc()
        {
            // Only top-level nodes are visited; children in the 3D tree keep their state. A
            // PdmDrawingRev whose LifeState is 4 is left out, and every other root that is not
            // already checked becomes checked.
            foreach (UltraTreeNode node in this.britezaUltraTreeSrcDoc.Nodes)
            {
                BritezaObject m_objTemp = ((BritezaGraphNode)node.Tag).entity;
                if ((!m_objTemp.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)) || (m_objTemp.GetIntPropVal("LifeState") != 4))
                {
                    if (node.CheckedState != CheckState.Checked)
                    {
                        node.CheckedState = CheckState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// 反选文档树
        /// </summary>
        private void _AntiSel_SrcDoc()
        {
            // Flips each root: Checked becomes Unchecked, and any other state becomes Checked.
            // Children are not touched. Unlike _SelAll, no document is excluded here, so a drawing
            // passed over by select-all can still be checked this way.
            foreach (UltraTreeNode rootNode in this.britezaUltraTreeSrcDoc.Nodes)
            {
                if (rootNode.CheckedState == CheckState.Checked)
                {
                    rootNode.CheckedState = CheckState.Unchecked;
                }
                else
                {
                    rootNode.CheckedState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// 反取选中文档，并验证
        /// </summary>
        /// <returns></returns>
        private IList<BritezaObject> _VaildSelDoc()
        {
            // Collects the checked root documents for a 2D extraction. Names are compared
            // lower-cased, so two checked files whose names differ only in case count as
            // duplicates and stop the extraction with an exception.
            Dictionary<string, bool> dicName = new Dictionary<string, bool>();

            IList<BritezaObject> m_lstSelDoc = new List<BritezaObject>();
            foreach (UltraTreeNode node in this.britezaUltraTreeSrcDoc.Nodes)
            {
                if (node.CheckedState == CheckState.Checked)
                {
                    BritezaObject tempobj = ((BritezaGraphNode)node.Tag).entity;
                    string strName = tempobj.GetPropVal("name").ToLower();
                    // Types that cannot be extracted are unchecked in the tree and skipped rather
                    // than reported, so the tree shows which files were dropped.
                    if (!new PdmFileType(strName).IsSupportExtract)
                    {
                        node.CheckedState = CheckState.Unchecked;
                        continue;
                    }
                    if (!dicName.ContainsKey(strName))
                    {
                        dicName.Add(strName, true);
                    }
                    else
                    {
                        throw new Exception("存在勾选同名文件!文件名:" + tempobj.GetPropVal("name"));
                    }
                    m_lstSelDoc.Add(tempobj);
                }
            }
            // Tested after the loop, so a selection made only of unsupported files also ends here.
            if (m_lstSelDoc.Count == 0)
            {
                throw new Exception("请至少选择一个图纸进行提取!");
            }
            return m_lstSelDoc;
        }

        /// <summary>
        /// 反取选中Tree选中文档，并验证
        /// </summary>
        /// <returns></returns>
        private void _VaildSel3DDoc(TreeNodesCollection _lstTreeNode, IList<BritezaObject> _lstSelDoc)
        {
            // 3D counterpart that walks the tree depth first. It takes a checked node without
            // looking below it, and descends only into unchecked nodes that have children.
            // Example: if an assembly root is checked, checked parts beneath it are not added on
            // their own; if the root is unchecked, each checked part beneath it is added. The name
            // dictionary is created per call, so the duplicate check compares names within one
            // level. An empty result does not throw here; it fails later in _ExtractFileInfo, when
            // no node is left.
            Dictionary<string, bool> dicName = new Dictionary<string, bool>();

            foreach (UltraTreeNode node in _lstTreeNode)
            {
                if (node.CheckedState == CheckState.Checked)
                {
                    object obj = node.Tag;
                    BritezaObject tempobj = ((BritezaGraphNode)node.Tag).entity;
                    string strName = tempobj.GetPropVal("name").ToLower();
                    if (!new PdmFileType(strName).IsSupportExtract)
                    {
                        node.CheckedState = CheckState.Unchecked;
                        continue;
                    }
                    if (!dicName.ContainsKey(strName))
                    {
                        dicName.Add(strName, true);
                    }
                    else
                    {
                        throw new Exception("存在勾选同名文件!文件名:" + tempobj.GetPropVal("name"));
                    }
                    _lstSelDoc.Add(tempobj);
                }
                else if (node.Nodes.Count > 0)
                {
                    _VaildSel3DDoc(node.Nodes, _lstSelDoc);
                }
            }
        }
        #endregion

        #region 3D文件下载

        /// <summary>
        /// 下载选中的文档到本地
        /// </summary>
        /// <param name="_lstDoc"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        private Dictionary<string, BritezaObject> _Download3DFile(IList<BritezaObject> _lstDoc, WaitHelper _waitHelper, out Dictionary<string, BritezaObject> _dicPathDocNeedExtract)
        {
            Dictionary<string, BritezaObject> dicPathFileDocObj = new Dictionary<string, BritezaObject>();
            Dictionary<string, BritezaObject> dicPathFileNeedExtractDocObj = new Dictionary<string, BritezaObject>();
            int nCur = 0;
            List<string> lstAllLocalFile = new List<string>();
            // 创建一个文件夹来存放图档
            string temPath = Path.GetFullPath(Path.Combine(Base.Configuration.SinglePathMgr.GetInstance().GetCacheRetrievePath_App(), m_objBomEntity.GetKeyString2()));
            if (!Directory.Exists(temPath))
            {
                Directory.CreateDirectory(temPath);
            }
            // Progress runs from 0 to the document count, one step per document, before each
            // download starts.
            _waitHelper.SetPos(0);
            _waitHelper.SetMax(_lstDoc.Count);
            foreach (BritezaObject doc in _lstDoc)
            {
                _waitHelper.StepIt();
                nCur++;
                _waitHelper.ResetMsg(String.Format("正在下载文件[{0}/{1}]:{2}", nCur, _lstDoc.Count, doc.GetPropVal("name")));
                PdmDocumentRevRef refDocRev = new PdmDocumentRevRef(doc, null, null);
                refDocRev.SetFormAssign(this);
                string strLocalFileFullPath = refDocRev.DownloadFileForExtract(temPath, _waitHelper);
                // Uses indexer assignment rather than Add, so if two documents download to the
                // same path, the later one stays in the map instead of an exception.
                dicPathFileNeedExtractDocObj[strLocalFileFullPath.ToLower()] = doc;

                // 记录3D相关零件、图纸的本地路径
                BritezaGraphNode ownNode = PdmWebDRDocument3DMgr.Document3DGetDocForDownload(doc.id);
                // Every node of the returned graph gets a path entry, not just the selected
                // document, so parts referenced inside a model can be matched by path when
                // _ExtractFileInfo reaches them. No separate download call is made for these paths
                // here.
                foreach (var objDoc3dForDownload in ownNode.GetAllNodes())
                {
                    PdmDocumentRevRef refDocRev3d = new PdmDocumentRevRef(objDoc3dForDownload.entity, null, null);
                    string strPath3D = Path.Combine(temPath, objDoc3dForDownload.entity.GetPropVal("name"));
                    if (!dicPathFileDocObj.ContainsKey(strPath3D.ToLower()))
                    {
                        dicPathFileDocObj.Add(strPath3D.ToLower(), objDoc3dForDownload.entity);
                    }
                }
            }
            _dicPathDocNeedExtract = dicPathFileNeedExtractDocObj;
            return dicPathFileDocObj;
        }

        #endregion

        #region 文件下载

        /// <summary>
        /// 取出和文件rev相关的图纸 或 返回自己
        /// </summary>
        /// <param name="_jobjFile"></param>
        /// <returns></returns>
        private IList<BritezaObject> _GetAttatch(BritezaObject _jobjFile)
        {
            // Returns the document alone unless its type is Pdm3DDocumentRev. In that case the
            // drawing entities from Document3DGetDrwByModel are appended after it, passed through
            // Distinct, which drops only entries that the entity type's own equality treats as
            // equal.
            IList<BritezaObject> lstData = new List<BritezaObject>() { _jobjFile };
            if (!_jobjFile.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return lstData;
            }

            (lstData as List<BritezaObject>).AddRange(PdmWebDRDocument3DMgr.Document3DGetDrwByModel(_jobjFile.id)
                 .Select(o => o.entity).Distinct().ToList());
            return lstData;
        }

        /// <summary>
        /// 下载选中的文档到本地
        /// </summary>
        /// <param name="_lstDoc"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        private Dictionary<string, BritezaObject> _DownloadFile(IList<BritezaObject> _lstDoc, WaitHelper _waitHelper)
        {
            // 2D download: every selected document goes into the same cache folder. The result
            // maps each lower-cased local path to its document, and that one map both chooses the
            // files to parse and lets _ExtractFileInfo find each part's own drawing.
            Dictionary<string, BritezaObject> dicPathFileDocObj = new Dictionary<string, BritezaObject>();
            int nCur = 0;
            List<string> lstAllLocalFile = new List<string>();
            // 创建一个文件夹来存放图档
            string temPath = Path.GetFullPath(Path.Combine(Base.Configuration.SinglePathMgr.GetInstance().GetCacheRetrievePath_App(), m_objBomEntity.GetKeyString2()));
            if (!Directory.Exists(temPath))
            {
                Directory.CreateDirectory(temPath);
            }
            _waitHelper.SetPos(0);
            _waitHelper.SetMax(_lstDoc.Count);
            foreach (BritezaObject doc in _lstDoc)
            {
                _waitHelper.StepIt();
                nCur++;
                _waitHelper.ResetMsg(String.Format("正在下载文件[{0}/{1}]:{2}", nCur, _lstDoc.Count, doc.GetPropVal("name")));
                PdmDocumentRevRef refDocRev = new PdmDocumentRevRef(doc, null, null);
                string strLocalFileFullPath = refDocRev.DownloadFileForExtract(temPath, _waitHelper);
                dicPathFileDocObj[strLocalFileFullPath.ToLower()] = doc;
            }
            return dicPathFileDocObj;
        }

        #endregion

        /// <summary>
        /// Buckets paths by the application type that PdmFileType derives from the file name alone,
        /// keeping input order inside each bucket, so each bucket can go to one Extract_SameExt
        /// call. Example: three paths where the first and third share a type give two buckets, the
        /// first holding those two in their original order.
        /// </summary>
        private Dictionary<emBritezaFileAppType, IList<string>> _GroupFileByFileAppType(IList<string> _lstPathFile)
        {
            Dictionary<emBritezaFileAppType, IList<string>> dicFileAppType_ListFilePath = new Dictionary<emBritezaFileAppType, IList<string>>();
            foreach (string strPathFile in _lstPathFile)
            {
                PdmFileType ft = new PdmFileType(Path.GetFileName(strPathFile));
                if (dicFileAppType_ListFilePath.ContainsKey(ft.AppType))
                {
                    (dicFileAppType_ListFilePath[ft.AppType]).Add(strPathFile);
                }
                else
                {
                    dicFileAppType_ListFilePath.Add(ft.AppType, new List<string>() { strPathFile });
                }
            }
            return dicFileAppType_ListFilePath;
        }

        /// <summary>
        /// 解析出所有文件的BOM信息
        /// </summary>
        /// <param name="_dicTypePathFiles"></param>
        /// <param name="_dicPathFileDocObj"></param>
        /// <param name="_waitHelper"></param>
        /// <returns></returns>
        private IList<BritezaGraphNode> _ExtractFileInfo(Dictionary<emBritezaFileAppType, IList<string>> _dicTypePathFiles,Dictionary<string, BritezaObject> _dicPathFileDocObj, WaitHelper _waitHelper)
        {
            _waitHelper.ResetMsg(string.Format(String.Format("开始解析结构[共{0}类图纸]，生成BOM...", _dicTypePathFiles.Count)));
            IList<BritezaGraphNode> lstOneBomInfo = new List<BritezaGraphNode>();
            // 单线程处理
            foreach (var typePathFiles in _dicTypePathFiles)
            {
                IList<BritezaGraphNode> lstOneBomInfoInsert = DrawingIntegration.Extract_SameExt(typePathFiles.Value, "PlmPart");

                if (lstOneBomInfoInsert == null)
                {
                    textBoxInfo.Text = string.Format("没有提取任何信息!(类型:" + typePathFiles.Key.ToString());
                    throw new Exception(textBoxInfo.Text);
                }
                if (lstOneBomInfoInsert.Count != typePathFiles.Value.Count)
                {
                    // The count check ties results to files: one node per input file is required,
                    // so a bucket of 3 files that yields 2 nodes stops the extraction.
                    textBoxInfo.Text = string.Format(String.Format("提取文件(类型:{0})的数量[{1}]和结果数量[{2}]不等!请反馈给技术开发人员!", typePathFiles.Key.ToString(), typePathFiles.Value.Count, lstOneBomInfoInsert.Count));
                    throw new Exception(textBoxInfo.Text);
                }
                (lstOneBomInfo as List<BritezaGraphNode>).AddRange(lstOneBomInfoInsert);
            }
            // 关联文档属性
            IList<BritezaGraphNode> lstOneBomUseful = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode node in lstOneBomInfo)
            {
                if (Briteza.Base.DataHandler.CommonFunction.ConvertToBool(node.entity.GetPropVal("*isIgnore")))
                {
                    continue; // 忽略掉的文件
                }
                // *fullpath* is lower-cased before the path is rebuilt, so the key built next is
                // lower-case like the keys of _dicPathFileDocObj.
                string strPathFileFullLower = node.entity.GetPropVal("*fullpath*").ToLower();
                if (string.IsNullOrEmpty(strPathFileFullLower))
                {
                    continue;
                }
                // The lookup key is the directory joined with FileHelper.GetFileRealName of the
                // path, not *fullpath* as it stands, so a dictionary key must equal this rebuilt
                // form to match.
                string strPathFileFullNameLower = Path.Combine(Path.GetDirectoryName(strPathFileFullLower), FileHelper.GetFileRealName(strPathFileFullLower)).ToLower(); ;
                if (string.IsNullOrEmpty(strPathFileFullNameLower))
                {
                    continue;
                }

                // 零件自己的图纸信息
                if (_dicPathFileDocObj.ContainsKey(strPathFileFullNameLower))
                {
                    // 不存缓存，过Info形式传至服务器
                    node.entity.SetPropVal("*docID*1", _dicPathFileDocObj[strPathFileFullNameLower].id.ToString());
                    node.entity.SetPropVal("*docType*1", _dicPathFileDocObj[strPathFileFullNameLower].type);
                    node.entity.SetPropVal("*docKey*1", _dicPathFileDocObj[strPathFileFullNameLower].GetKeyString());
                    // Setting *docCount* to 1 replaces any earlier value, so only the entries
                    // written in this block are counted when documents are attached later.
                    node.entity.SetPropVal("*docCount*", "1");

                    // 3D：填充模型相关的图纸关系
                    if (m_bIs3D)
                    {
                        // For 3D, the model's drawings are written as entries 2, 3, … after the
                        // model's own document in entry 1, and *docCount* is raised with each one.
                        // Example: a model with two drawings ends with *docCount* 3, entry 1 its
                        // document and entries 2 and 3 the drawings; these are the indexes
                        // _RecursionHandleGraphAttachDoc and _AssmeblyBOM read back.
                        IList<BritezaGraphNode> lst = PdmWebDRDocument3DMgr.Document3DGetDrwByModel(_dicPathFileDocObj[strPathFileFullNameLower].id);
                        int i = 2;
                        foreach (var nodeDocFor3d in lst)
                        {
                            node.entity.SetPropVal("*docID*" + i, nodeDocFor3d.entity.id.ToString());
                            node.entity.SetPropVal("*docType*" + i, nodeDocFor3d.entity.type);
                            node.entity.SetPropVal("*docKey*" + i, nodeDocFor3d.entity.GetKeyString());
                            node.entity.SetPropVal("*docCount*", i.ToString());
                            i = i + 1;
                        }
                    }
                }
                // Nodes with no matching document are still kept; they simply carry no document
                // properties.
                lstOneBomUseful.Add(node);
                // 递归处理图纸
                if (node.children.Count > 0)
                {
                    // _RecursionAttachDoc applies the same tagging at every depth. Children it
                    // skips stay in the graph, but nothing below them is visited.
                    _RecursionAttachDoc(node, _dicTypePathFiles, _dicPathFileDocObj);
                }
            }
            // Reached when every top-level node was ignored or had no path; the message goes to
            // the log box and aborts the extraction.
            if (lstOneBomUseful.Count == 0)
            {
                textBoxInfo.Text = string.Format("没有要提取的信息，都忽略或路径不存在!(3D会出现这种情况，属于异常)");
                throw new Exception(textBoxInfo.Text);
            }
            else
            {
                return lstOneBomUseful;
            }
        } 

        /// <summary>
        /// 处理每一个Node的Attach属性 递归处理
        /// </summary>
        /// <param name="_dicTypePathFiles"></param>
        /// <param name="_dicPathFileDocObj"></param>
        private void _RecursionAttachDoc(BritezaGraphNode nodeParent, Dictionary<emBritezaFileAppType, IList<string>> _dicTypePathFiles, Dictionary<string, BritezaObject> _dicPathFileDocObj)
        {
            foreach (BritezaGraphNode node in nodeParent.children)
            {
                if (Briteza.Base.DataHandler.CommonFunction.ConvertToBool(node.entity.GetPropVal("*isIgnore")))
                {
                    continue; // 忽略掉的文件
                }
                string strPathFileFullLower = node.entity.GetPropVal("*fullpath*").ToLower();
                if (string.IsNullOrEmpty(strPathFileFullLower))
                {
                    continue;
                }
                string strPathFileFullNameLower = Path.Combine(Path.GetDirectoryName(strPathFileFullLower), FileHelper.GetFileRealName(strPathFileFullLower)).ToLower(); ;
                if (string.IsNullOrEmpty(strPathFileFullNameLower))
                {
                    continue;
                }
                // *drawing_3d nodes are passed over before tagging, so they never receive *docID*
                // entries.
                if (node.entity.GetBoolPropVal("*drawing_3d"))
                {
                    continue;
                }

                // 零件自己的图纸信息
                if (_dicPathFileDocObj.ContainsKey(strPathFileFullNameLower))
                {
                    // 不存缓存，过Info形式传至服务器
                    node.entity.SetPropVal("*docID*1", _dicPathFileDocObj[strPathFileFullNameLower].id.ToString());
                    node.entity.SetPropVal("*docType*1", _dicPathFileDocObj[strPathFileFullNameLower].type);
                    node.entity.SetPropVal("*docKey*1", _dicPathFileDocObj[strPathFileFullNameLower].GetKeyString());
                    node.entity.SetPropVal("*docCount*", "1");

                    // 3D：填充模型相关的图纸关系
                    if (m_bIs3D)
                    {
                        IList<BritezaGraphNode> lst = PdmWebDRDocument3DMgr.Document3DGetDrwByModel(_dicPathFileDocObj[strPathFileFullNameLower].id);
                        int i = 2;
                        foreach (var nodeDocFor3d in lst)
                        {
                            node.entity.SetPropVal("*docID*" + i, nodeDocFor3d.entity.id.ToString());
                            node.entity.SetPropVal("*docType*" + i, nodeDocFor3d.entity.type);
                            node.entity.SetPropVal("*docKey*" + i, nodeDocFor3d.entity.GetKeyString());
                            node.entity.SetPropVal("*docCount*", i.ToString());
                            i = i + 1;
                        }
                    }
                }
                if (node.children.Count > 0)
                {
                    _RecursionAttachDoc(node, _dicTypePathFiles, _dicPathFileDocObj);
                }
            }
        }

        /// <summary>
        /// 合并BOM 对结果提取出来的Graph进行合并处理 _lstOneBomInfo根节点可不统一类型
        /// </summary>
        private void _AssmeblyBOM(IList<BritezaGraphNode> _lstOneBomInfo)
        {
            Dictionary<string, IList<BritezaGraphNode>> dicBomCount = null;
            string strSameBom = "";

            // 合并BOM，并获取提取合并信息
            BritezaGraph jGraph = BomIntegration.GeneralPartBomFromExtractInfo(_lstOneBomInfo, out dicBomCount, out strSameBom);
            if (dicBomCount.Count > 0)
            {
                int nConNum = 0;
                // Appended with +=, so these notes follow whatever text the log box already holds.
                textBoxInfo.Text += string.Format("提醒:存在{0}类重复的图纸（标题栏重复）,系统进行明细表数量合并，请确认图纸属性是否正确\r\n", dicBomCount.Count); ;
                foreach (KeyValuePair<string, IList<BritezaGraphNode>> item in dicBomCount)
                {
                    textBoxInfo.Text += "提取匹配属性值:【" + item.Key + "】,对应图纸如下\r\n";
                    nConNum = 0;
                    foreach (BritezaGraphNode britezaNode in item.Value)
                    {
                        nConNum += 1;
                        textBoxInfo.Text += string.Format("{0}：{1}\r\n", nConNum, Path.GetFileName(britezaNode.entity.GetPropVal("*fullpath*")));
                    }
                }
                textBoxInfo.ForeColor = System.Drawing.Color.Black;
            }
            if (strSameBom.Length > 0)
            {
                textBoxInfo.Text +="\r\n\r\n【存在以下重复明细表(同一张图纸)合并的情况】\r\n";
                textBoxInfo.Text += strSameBom;
                textBoxInfo.ForeColor = System.Drawing.Color.Black;
            }

            // Replaced rather than merged, so each extraction discards the previous result.
            m_graphExtractResult = new BritezaGraph();
            #region 加上自己
            BritezaGraphNode node = new BritezaGraphNode();
            node.entity = m_objBomEntity;
            m_graphExtractResult.roots.Add(node);
            #endregion
            // 添加至结果的树
            foreach (BritezaGraphNode nodeThird in jGraph.roots)
            {
                // The merged roots are attached by reference, so m_graphExtractResult shares its
                // nodes with the graph the merge returned.
                node.AddChildNode(nodeThird);
            }

            // 增加结果树的图纸关联
            m_graphExtractResultWithDoc = new BritezaGraph();
            // There is only one root, so this loop runs once. It rebuilds the BOM entity node,
            // attaches that node's own documents from *docKey*1..N, and lets
            // _RecursionHandleGraphAttachDoc rebuild the rest of the tree with documents.
            foreach (BritezaGraphNode root in m_graphExtractResult.roots)
            {
                BritezaGraphNode nodeNewRoot = new BritezaGraphNode(root);
                m_graphExtractResultWithDoc.roots.Add(nodeNewRoot);
                // 属性：挂着的图纸信息 *docCount*,*docID*1,*docType*1, *docCode*,*docVersion*,*docPageNo*,
                // 新增文件提取时使用：文件路径 *fileName*1, *fullpath* 
                int nAttachDoc = nodeNewRoot.entity.GetIntPropVal("*docCount*");
                for (int i = 1; i <= nAttachDoc; i++)
                {
                    string strKey = nodeNewRoot.entity.GetPropVal("*docKey*" + i.ToString()).ToLower();
                    if (m_dicKeyDoc.ContainsKey(strKey))
                    {
                        BritezaGraphNode nodeDoc = new BritezaGraphNode();
                        nodeDoc.entity = m_dicKeyDoc[strKey];
                        nodeNewRoot.AddChildNode(nodeDoc);
                    }
                }

                _RecursionHandleGraphAttachDoc(nodeNewRoot, root);
            }
        }

        /// <summary>
        /// 合并3DBOM 对结果提取出来的Graph进行合并处理 并生成一个通用BOMgraph
        /// </summary>
        private void _Assmebly3DBOM(IList<BritezaGraphNode> _lstOneBomInfo)
        {

            // 3D assembly. GeneralPartBomFromExtractInfo_3D builds the part graph without
            // duplicate reports, and its roots go under a BOM entity root as in _AssmeblyBOM.
            // Every document-typed child is then removed from every node, so m_graphExtractResult
            // holds no document nodes when the with-document copy is built.
            BritezaGraph jGraph = BomIntegration.GeneralPartBomFromExtractInfo_3D(_lstOneBomInfo);

            m_graphExtractResult = new BritezaGraph();
            #region 加上自己
            BritezaGraphNode node = new BritezaGraphNode();
            node.entity = m_objBomEntity;
            m_graphExtractResult.roots.Add(node);
            #endregion
            // 添加至结果的树
            foreach (BritezaGraphNode nodeThird in jGraph.roots)
            {
                node.AddChildNode(nodeThird);
            }


            #region 剔除结果中的图纸节点
            // 如果结果中的节点为图(具有子节点 并且当前节点非图) 则删除此节点 但去掉的节点的子节点全部忽略   



            foreach (BritezaGraphNode nodeThird in m_graphExtractResult.GetAllNodes())
            {
                //原节点子节点集合
                List<BritezaGraphNode> templst = nodeThird.children;

                //新节点子节点 
                IList<BritezaGraphNode> tmpNodelst = new List<BritezaGraphNode>();

                //复制子节点
                foreach (BritezaGraphNode n in templst)
                {
                    // The snapshot is needed because the live children list is cleared next and
                    // then refilled from this copy.
                    tmpNodelst.Add(n);
                }

                //删除子节点（3D当前图纸）
                nodeThird.children.Clear();

                //重新遍历子节点
                foreach (BritezaGraphNode n in tmpNodelst)
                {
                    //只有非图纸的节点才加入 
                    if (!n.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        && !n.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                        && !n.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                        && !n.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Any type other than the four document types, including PlmPart and
                        // unlisted types, is added back in its original order.
                        nodeThird.AddChildNode(n);
                    }
                }
            }
            #endregion

            // 增加结果树的图纸关联
            m_graphExtractResultWithDoc = new BritezaGraph();
            // Same attachment pass as in _AssmeblyBOM. Documents come only from *docKey* values
            // found in m_dicKeyDoc, since the document children removed above are not reused.
            foreach (BritezaGraphNode root in m_graphExtractResult.roots)
            {
                BritezaGraphNode nodeNewRoot = new BritezaGraphNode(root);
                m_graphExtractResultWithDoc.roots.Add(nodeNewRoot);
                // 属性：挂着的图纸信息 *docCount*,*docID*1,*docType*1, *docCode*,*docVersion*,*docPageNo*,
                // 新增文件提取时使用：文件路径 *fileName*1, *fullpath* 
                int nAttachDoc = nodeNewRoot.entity.GetIntPropVal("*docCount*");
                for (int i = 1; i <= nAttachDoc; i++)
                {
                    string strKey = nodeNewRoot.entity.GetPropVal("*docKey*" + i.ToString()).ToLower();
                    if (m_dicKeyDoc.ContainsKey(strKey))
                    {
                        BritezaGraphNode nodeDoc = new BritezaGraphNode();
                        nodeDoc.entity = m_dicKeyDoc[strKey];
                        nodeNewRoot.AddChildNode(nodeDoc);
                    }
                }

                _RecursionHandleGraphAttachDoc(nodeNewRoot, root);
            }
        }

        #region 导入Bom策略验证
        /// <summary>
        /// Guards preview and import: each radio group needs a choice, and an extraction must have
        /// set m_graphExtractResult. The radio checks run first, so with no strategy and no
        /// extraction, the strategy message is the one shown.
        /// </summary>
        private void _ValidInputEBOM()
        {
            if ((!rbEBomMeger.Checked) && (!rbEBomOverride.Checked) && (!rbMegerNoDwg.Checked))
            {
                throw new Exception("请选择导入策略(合并或覆盖或无图合并)!");
            }
            if ((!rbRefUpdate.Checked) && (!rbRefOnly.Checked))
            {
                throw new Exception("请选择借用策略(更新或仅借用)!");
            }
            if (m_graphExtractResult == null)
            {
                throw new Exception("提取数据为空或未进行提取！");
            }
        }

        /// <summary>
        /// Maps the import radio buttons to a merge mode, testing MERGE_NO_DRW, then MERGE, then
        /// OVERRIDE. The final throw covers the case where none is checked, repeating the
        /// _ValidInputEBOM message.
        /// </summary>
        private emGraphMergeMode _GetInputMode()
        {
            if (rbMegerNoDwg.Checked)
            {
                return emGraphMergeMode.MERGE_NO_DRW;
            }
            if (this.rbEBomMeger.Checked)
            {
                return emGraphMergeMode.MERGE;
            }
            if (this.rbEBomOverride.Checked)
            {
                return emGraphMergeMode.OVERRIDE;
            }
            throw new Exception("请选择导入策略(合并或覆盖或无图合并)!");
        }

        private BritezaGraph _PreviewInputEBOM()
        {
            // Sends the children of the BOM root, not the root itself, along with the entity id,
            // whether drawings are attached, the merge mode, and UPDATE when the update radio is
            // checked or REF_ONLY otherwise; the returned graph is the preview.
            return PdmWebDRProductMgr.ProductInputEBomPreview(this.m_objBomEntity.id, this.m_graphExtractResult.roots[0].children,
                this.checkBoxAttachDrawing.Checked, _GetInputMode(), this.rbRefUpdate.Checked ? emInputReferenceMode.UPDATE : emInputReferenceMode.REF_ONLY);
        }

        private void _InputEBOM()
        {
            // Takes the same arguments as the preview, passed to ProductInputEBomEx; nothing is
            // read back from the call.
            PdmWebDRProductMgr.ProductInputEBomEx(this.m_objBomEntity.id, this.m_graphExtractResult.roots[0].children,
                this.checkBoxAttachDrawing.Checked, _GetInputMode(), this.rbRefUpdate.Checked ? emInputReferenceMode.UPDATE : emInputReferenceMode.REF_ONLY);
        }
        #endregion

        #region Event Function

        private void FormPdmExtractBOM_Load(object sender, EventArgs e)
        {
            // Any failure during data or UI setup is shown and the form is closed, so it does not
            // stay open with a half-built dictionary or tree.
            try
            {
                _InitData();
                _InitUI();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                Close();
            }
        }

        private void FormPdmExtractBOM_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The choices are saved before the optional confirmation, so they are stored even when
            // that close is then cancelled.
            Base.Configuration.LocalCacheHelper.AddLocalCache("FormPdmExtractBom_EBomMeger", this.rbEBomMeger.Checked ? "True" : "False", true);
            Base.Configuration.LocalCacheHelper.AddLocalCache("FormPdmExtractBom_EBomOverride", this.rbEBomOverride.Checked ? "True" : "False", true);
            Base.Configuration.LocalCacheHelper.AddLocalCache("FormPdmExtractBom_MegerNoDwg", this.rbMegerNoDwg.Checked ? "True" : "False", true);

            Base.Configuration.LocalCacheHelper.AddLocalCache("FormPdmExtractBom_RefUpdate", this.rbRefUpdate.Checked ? "True" : "False", true);
            Base.Configuration.LocalCacheHelper.AddLocalCache("FormPdmExtractBom_RefOnly", this.rbRefOnly.Checked ? "True" : "False", true);

            // The prompt is shown only when m_bPromptWhenClose is true; any answer other than Yes
            // cancels the close.
            if (m_bPromptWhenClose && (DialogResult.Yes != MessageBox.Show("是否确定关闭提取界面?", "提取BOM", MessageBoxButtons.YesNo, MessageBoxIcon.Question)))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Event:显示图纸 CheckedChanged
        /// </summary>
        private void checkBoxShowDrawing_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Switches the result tree between the parts-only graph and the with-document
                // graph; nothing is extracted again.
                _InitTree_BomResult();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Select A Node To Selct All Subnodes
        /// </summary>
        private void britezaUltraTreeSrcDoc_AfterSelect(object sender, SelectEventArgs e)
        {
            // Selecting nodes checks them; only newly selected nodes are affected, so a node that
            // loses selection stays checked.
            foreach (UltraTreeNode node in e.NewSelections)
            {
                if (node.CheckedState != CheckState.Checked)
                {
                    node.CheckedState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Event:CheckBox Change
        /// </summary>
        private void britezaUltraTreeSrcDoc_AfterCheck(object sender, NodeEventArgs e)
        {
            // 图档选中数量加减
            if (e.TreeNode.CheckedState == CheckState.Checked)
            {
                // Checked adds one and any other state subtracts one, and the label is refreshed
                // each time. Example: three checks and one uncheck show a count of 2.
                m_nCurSelDocNum++;
            }
            else
            {
                m_nCurSelDocNum--;
            }
            this.labelCheckCount.Text = string.Format(String.Format("已选 ({0})", m_nCurSelDocNum));
        }

        /// <summary>
        /// 提取BOM
        /// </summary>
        private void btnExtract_Click(object sender, EventArgs e)
        {
            // Runs the whole extraction: validate the checked documents, clear the previous
            // result, download, group by application type, parse, assemble, and refresh the result
            // tree. Clearing happens after validation, so a selection error leaves the previous
            // result visible and importable. The catch closes the progress window before showing
            // the message, and the finally closes it if it is still open after success.
            WaitHelper waitHelper = null;
            try
            {
                // 1.选中的文档
                IList<BritezaObject> lstSelDoc = null;
                // 3D并且点提取 先下载3d
                Dictionary<string, BritezaObject> dicPathFileNeedExtractDocObj = new Dictionary<string, BritezaObject>();
                if (m_bIs3D)
                {
                    lstSelDoc = new List<BritezaObject>();
                    _VaildSel3DDoc(britezaUltraTreeSrcDoc.Nodes, lstSelDoc);
                }
                else
                {
                    lstSelDoc = _VaildSelDoc();
                }
                // 2.已提取的Tree清空
                britezaUltraTreeBomResult.Nodes.Clear();
                // Reset before downloading, so a failure at any later step leaves both graphs null
                // and _ValidInputEBOM blocks preview and import.
                m_graphExtractResult = null;
                m_graphExtractResultWithDoc = null;

                waitHelper = new WaitHelper();
                waitHelper.ResetMsg("请稍候，正在解析数据...");
                waitHelper.SetFormAssign(this);

                // 2.构建文件暂存地址，并下载文件
                Dictionary<string, BritezaObject> dicPathFileDocObj = new Dictionary<string, BritezaObject>();
                if (m_bIs3D)
                {
                    dicPathFileDocObj = _Download3DFile(lstSelDoc, waitHelper, out dicPathFileNeedExtractDocObj);
                }
                else
                {
                    // 选中的所有drw文件
                    dicPathFileDocObj = _DownloadFile(lstSelDoc, waitHelper);
                }

                #region 提取BOM
                // 这个wait是明细提取的wait
                if (waitHelper == null || waitHelper.IsFinish)
                {
                    // A new progress window is created only if the download one has already
                    // finished; otherwise that one is reused and reset for parsing.
                    waitHelper = new WaitHelper();
                }
                waitHelper.ResetMsg("请稍候，正在解析数据...");
                waitHelper.SetFormAssign(this);
                waitHelper.SetPos(0);
                waitHelper.AutoScroll(100,100);

                // 准备解析数据 

                // 分类存储
                Dictionary<emBritezaFileAppType, IList<string>> dicTypePathFiles = null;
                // 3D parses only the files downloaded for the selected documents, while the wider
                // map of related paths serves only to attach documents; 2D uses one map for both
                // jobs.
                if (m_bIs3D)
                {
                    // 只处理选中需提取的3D文件
                    dicTypePathFiles = _GroupFileByFileAppType(dicPathFileNeedExtractDocObj.Keys.ToList());
                }
                else
                {
                    // 只处理所有 CAD 和 WPS 
                    dicTypePathFiles = _GroupFileByFileAppType(dicPathFileDocObj.Keys.ToList());
                }
                // 开始解析
                IList<BritezaGraphNode> lstOneBomInfo = _ExtractFileInfo(dicTypePathFiles, dicPathFileDocObj, waitHelper);

                // 合并BOM信息
                if (!m_bIs3D)
                {
                    _AssmeblyBOM(lstOneBomInfo);
                }
                else
                {
                    _Assmebly3DBOM(lstOneBomInfo);
                }

                #endregion
                // Shows whichever result graph the attach-drawing box currently selects.
                _InitTree_BomResult();

            }
            catch (Exception ex)
            {
                if (waitHelper != null && !waitHelper.IsFinish)
                {
                    waitHelper.Finish();
                }
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                if (waitHelper != null && !waitHelper.IsFinish)
                {
                    waitHelper.Finish();
                }
            }
        }

        private void btnSelAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the tree update are shown instead of being raised to the message
                // loop.
                _SelAll_SrcDoc();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnAntiSel_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors from the tree update are shown instead of being raised to the message
                // loop.
                _AntiSel_SrcDoc();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnImportBOMPreview_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation comes first, so a preview is requested only after an extraction; the
                // returned graph is shown in a modal dialog.
                this._ValidInputEBOM();
                FormPdmExtractBOM_InputPreview form = new FormPdmExtractBOM_InputPreview(this._PreviewInputEBOM());
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnImportBOM_Click(object sender, EventArgs e)
        {
            try
            {
                // After a successful import the user may close the form with DialogResult.OK.
                // Answering No keeps it open with the same result, so the import button can be
                // pressed again.
                _ValidInputEBOM();
                _InputEBOM();
                if (MessageBox.Show("导入BOM完成!是否退出?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void britezaUltraTreeBomResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Clicks on empty space give a null node and open nothing; otherwise the clicked
                // node's subtree is shown in a modal FormShowGraph.
                UltraTreeNode node = this.britezaUltraTreeBomResult.GetNodeFromPoint(e.Location);
                if (node != null)
                {
                    BritezaGraphNode nodeTag = node.Tag as BritezaGraphNode;
                    BritezaGraph jg = new BritezaGraph();
                    jg.roots.Add(nodeTag);
                    FormShowGraph form = new FormShowGraph(jg, null);
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
        #region BOM only result Tree Sort

        /// <summary>
        /// 代码页 文档 - 图纸 - 零部件区分开来
        /// </summary>
        private class BritezaUltraTreeSort_Result : IComparer
        {
            /// <summary>
            /// Rank used to group the result tree by entity type: PdmDocumentRev 1, PdmDrawingRev
            /// 2, PdmCappDocumentRev 3, Pdm3DDocumentRev 4, PlmPart 5, and any other type 6;
            /// lookups ignore case.
            /// </summary>
            private Dictionary<string, int> dctTypeMap =
                                            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
                                            { { "PdmDocumentRev", 1 }, { "PdmDrawingRev", 2 }, { "PdmCappDocumentRev", 3 }, { "Pdm3DDocumentRev", 4 }, { "PlmPart", 5 } };

            /// <summary>
            /// Orders by type rank first, then by node text through SortHelper.Compare. Example: a
            /// PdmDrawingRev (rank 2) against a PlmPart (rank 5) returns −3 whatever their text,
            /// while two PlmPart nodes fall through to the text comparison. Arguments that are not
            /// tree nodes compare equal, and nodes without a graph-node tag skip the rank step.
            /// </summary>
            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode node1 = obj1 as UltraTreeNode;
                UltraTreeNode node2 = obj2 as UltraTreeNode;
                if (node1 == null || node2 == null)
                {
                    return 0;
                }

                BritezaGraphNode jnode1 = node1.Tag as BritezaGraphNode;
                BritezaGraphNode jnode2 = node2.Tag as BritezaGraphNode;
                if (jnode1 != null && jnode2 != null)
                {
                    int nTypeVal1 = dctTypeMap.ContainsKey(jnode1.entity.type) ? dctTypeMap[jnode1.entity.type] : 6;
                    int nTypeVal2 = dctTypeMap.ContainsKey(jnode2.entity.type) ? dctTypeMap[jnode2.entity.type] : 6;
                    if (nTypeVal1 != nTypeVal2)
                    {
                        // Ranks range from 1 to 6, so this difference stays between −5 and 5.
                        return nTypeVal1 - nTypeVal2;
                    }
                }

                string s1 = node1.Text;
                string s2 = node2.Text;
                return SortHelper.Compare(s1, s2);
            }
        }
        #endregion
    }
}
