/*
 * Lets the user pick documents from a folder, part, product, product classification, a list of
 * document revisions or a given graph, filter them, preview the structure to be sent and send it
 * to DRS; each sent revision is then saved with its IsSendDRS flag set to 1. A constructor fixes
 * the mode, and SetSelectFolder or SetSelectDoc must supply the source before Load. Outside graph
 * mode, Load queries the server into m_graphFolderAllData or m_graphDocAllData, fills the source
 * tree, the preview tree and the extension checkboxes, and applies the configured default
 * selection. The filter checkboxes, the selection buttons and user check changes rebuild the
 * source tree from those caches, or rebuild m_graphPreview from the source tree's check states,
 * while m_bTreeIniting mutes AfterCheck during programmatic fills. Container nodes are renamed by
 * configured rules, renumbered and retyped as PdmFolder, and revisions get a display prefix that
 * _RemoveTag strips from a JSON copy before preview and send.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.EngineIntegration.DRS;
using Briteza.Pdm.WebServiceMgr;
using Newtonsoft.Json;
using Briteza.Base.WebService;
using Briteza.Base.FunctionAssistant;
using System.IO;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// The form has three ways in: the directory constructor with a folder or document source set
    /// afterwards, the special mode that prepares a directory chain in m_graphStruct, and graph
    /// mode, where a ready graph is shown and the filter setup in Load is skipped.
    /// </summary>
    public class FormDocToDRS : BritezaForm
    {
        #region 构造函数
        /// <summary>
        /// This constructor leaves m_directoryNode null and cbDirectory empty, so
        /// SelectedIndexChanged never fires and _InitRoot has nothing to select; the source still
        /// has to come from SetSelectFolder or SetSelectDoc before Load.
        /// </summary>
        public FormDocToDRS()
        {
            InitializeComponent();
        }

        public FormDocToDRS(BritezaGraphNode _directoryNode, BritezaForm _frm = null)
        {
            // ExcuteDirectoryRoot only reads the configuration and the passed node, so it can run
            // before the controls exist, whereas InitcbDirectory has to follow InitializeComponent
            // because it fills cbDirectory.
            m_directoryNode = ExcuteDirectoryRoot(_directoryNode);
            m_parentForm = _frm;
            InitializeComponent();
            InitcbDirectory();
        }

        /// <summary>
        /// Choosing this overload turns on the special mode, and the directory node is stored as
        /// passed, without going through ExcuteDirectoryRoot.
        /// </summary>
        public FormDocToDRS(BritezaGraphNode _directoryNode, bool _bMendaleSpecial)
        {
            m_directoryNode = _directoryNode;
            m_bMendaleSpecial = true;
            InitializeComponent();
            if (m_bMendaleSpecial)
            {
                cbDirectory.Visible = false;
                // m_graphStruct holds the directory chain that _SetSendDrs hangs the previewed
                // revisions under when sending in this mode.
                m_graphStruct = new BritezaGraph();
                // directoryNode is the current tail of the chain being built, while
                // directoryGraphNode is the node in the passed tree whose descendants are walked.
                var directoryNode = new BritezaGraphNode(_directoryNode);
                var directoryGraphNode = _directoryNode;
                // A classification or folder root with id 0 is only a container, so its first
                // child becomes the real top of the structure.
                if (directoryNode.entity.id == 0 &&
                    (directoryNode.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase) ||
                    directoryNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)))
                {
                    // This assumes the container root has at least one child.
                    directoryNode = new BritezaGraphNode(_directoryNode.children[0]);
                    directoryGraphNode = _directoryNode.children[0];
                }
                // Creator and creation date are removed from the structure nodes, as they are
                // before sending.
                directoryNode.entity.DelProp("creator");
                directoryNode.entity.DelProp("creationdate");
                m_graphStruct.roots.Add(directoryNode);
                // The directory is walked breadth-first and turned into a single chain: each
                // non-revision node becomes the only child of the previous one.
                Queue<BritezaGraphNode> childNodeQueue = new Queue<BritezaGraphNode>(directoryGraphNode.GetAllChildNodes());

                string uuid;

                // m_lstObjSelDoc is still null here, because SetSelectDoc can only be called after
                // construction. uuid is therefore empty and the first revision node ends the walk.
                if (m_lstObjSelDoc != null && m_lstObjSelDoc.Count != 0)
                {
                    uuid = m_lstObjSelDoc[0].GetKeyString();
                }
                else
                {
                    uuid = "";
                }
                while (childNodeQueue.Count > 0)
                {
                    // Nodes are taken in the order GetAllChildNodes produced them, so a
                    // non-revision node that appears later is chained below one that appears
                    // earlier, even when both are siblings in the passed tree.
                    BritezaGraphNode _node = childNodeQueue.Dequeue();
                    // Revision types are recognised by a case-insensitive "Rev" suffix, so
                    // PdmDocumentRev, PdmDrawingRev and the other revision classes all stop or end
                    // the chain here.
                    if (_node.entity.type.EndsWith("Rev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (string.IsNullOrEmpty(uuid))
                        {
                            // An empty uuid stops the chain at the first revision, so the chain
                            // holds only container nodes.
                            break;
                        }
                        // A revision whose key does not end with the selected document's key is
                        // passed over and the walk goes on.
                        if (_node.entity.GetKeyString().EndsWith(uuid))
                        {
                            // Returning here also skips InitcbDirectory; in this special mode the
                            // combo stays hidden anyway.
                            return;
                        }
                    }
                    else
                    {
                        var newnode = new BritezaGraphNode(_node);
                        newnode.entity.DelProp("creator");
                        newnode.entity.DelProp("creationdate");
                        // Each chained node gets a fresh link as its relation, so no relation data
                        // from the passed tree is carried into m_graphStruct.
                        newnode.relation = new BritezaLink();
                        directoryNode.AddChildNode(newnode);
                        // Moving the tail forward makes the next non-revision node a child of this
                        // one, which is what turns the walk into a single path.
                        directoryNode = newnode;
                    }
                }
                return;
            }
            InitcbDirectory();
        }

        /// <summary>
        /// In graph mode m_directoryNode stays null and cbDirectory is hidden by InitGraph;
        /// ExcuteGraph may first drop the graph's root, depending on a system parameter.
        /// </summary>
        public FormDocToDRS(BritezaGraph _graph, BritezaForm _frm = null)
        {
            m_parentForm = _frm;
            InitializeComponent();
            InitGraph(ExcuteGraph(_graph));
        }
        #endregion

        #region 设置最基本要展示的graph
        /// <summary>
        /// The object's type decides which branch of _GeneralFolderOneSetData queries the data, and
        /// a set folder takes precedence over any document list in _InitTree.
        /// </summary>
        public void SetSelectFolder(BritezaObject _objFolder)
        {
            m_objSelFolder = _objFolder;
        }

        /// <summary>
        /// The documents are copied into a new list, so later changes to the caller's list do not
        /// reach the form, although the objects themselves are shared.
        /// </summary>
        public void SetSelectDoc(IList<BritezaObject> _lstDoc)
        {
            m_lstObjSelDoc = new List<BritezaObject>();
            foreach (var o in _lstDoc)
            {
                m_lstObjSelDoc.Add(o);
            }
        }

        /// <summary>
        /// Only each node's entity is kept; the node structure passed in is not used.
        /// </summary>
        public void SetSelectDoc(IList<BritezaGraphNode> _lstNodeDoc)
        {
            m_lstObjSelDoc = new List<BritezaObject>();
            foreach (var o in _lstNodeDoc)
            {
                m_lstObjSelDoc.Add(o.entity);
            }
        }
        #endregion

        #region 全局变量
        /// <summary>
        /// The selected folder, part, product or classification; when it is null, checkBoxSubFolder
        /// is hidden and the document list is used instead.
        /// </summary>
        BritezaObject m_objSelFolder;
        /// <summary>
        /// The selected revisions; their first entry also decides where
        /// cbDirectory_SelectedIndexChanged grafts the document roots.
        /// </summary>
        IList<BritezaObject> m_lstObjSelDoc;
        /// <summary>
        /// Query result for the selected container, filled once and then only re-filtered; its
        /// entities are renamed, renumbered, retyped and name-prefixed in place.
        /// </summary>
        BritezaGraph m_graphFolderAllData;
        /// <summary>
        /// Query result for the selected revisions, filled once by _GeneralDocOneSetData; its
        /// entities keep their original names and types.
        /// </summary>
        BritezaGraph m_graphDocAllData;
        /// <summary>
        /// The structure that is sent, rebuilt by _InitPreViewTree; it shares entity objects with
        /// the source tree, so the send works on a JSON copy.
        /// </summary>
        BritezaGraph m_graphPreview;
        /// <summary>
        /// Source of the cbDirectory items; the combo indexes follow this node's GetAllNodes order,
        /// which cbDirectory_SelectedIndexChanged relies on to find the selected node.
        /// </summary>
        BritezaGraphNode m_directoryNode;

        bool m_bTreeIniting;
        /// <summary>
        /// One entry per lower-cased extension found in the cached data, filled by _InitFileExtUI;
        /// the value is only the initial check state of its box.
        /// </summary>
        Dictionary<string, bool> m_dicFileExt;
        /// <summary>
        /// Identity-keyed and weak, so an entity is marked without being kept alive; _MarkRenamed
        /// uses it so a naming rule is applied at most once per entity, although _SetToFolder runs
        /// again over the same cached entities.
        /// </summary>
        System.Runtime.CompilerServices.ConditionalWeakTable<BritezaObject, object> m_renamedObjs = new System.Runtime.CompilerServices.ConditionalWeakTable<BritezaObject, object>();
        #endregion

        #region 初始化时加载数据
        /// <summary>
        /// In graph mode the source tree was already filled by InitGraph, so the default setup
        /// steps are skipped.
        /// </summary>
        private void FormDocToDRS_Load(object sender, EventArgs e)
        {
            // The wait indicator is created inside the try so that both the catch and the finally
            // can close it if it was opened.
            WaitHelper wait = null;
            try
            {
                wait = new WaitHelper();
                wait.SetFormAssign(this);
                wait.SetMax(100);
                wait.AutoScroll(100, 100);
                wait.ResetMsg("正在加载数据中...");
                // m_bGraph is set only by InitGraph, whose constructor has already filled and
                // checked the source tree.
                if (!m_bGraph)
                {
                    _InitUIDefault();
                    _InitTree();
                    _InitPreViewTree();
                    _InitFileExtUI();
                    // _InitRoot runs after the trees are built, so that selecting the root index
                    // rebuilds the source tree from the cached data.
                    _InitRoot();
                    // The default check states from the configuration are applied after the root
                    // selection, which re-checks every node.
                    _InitDefaultSel();
                }
                // When the PDM configuration hides the form, the send runs straight away during
                // Load, and the dialog closes afterwards.
                if (this.isPdmHideForm())
                {
                    // With both hide flags set, the first directory entry is selected, which
                    // rebuilds and re-checks the source tree, so the default selection is applied
                    // again before sending.
                    if (this.isDrsHideForm() && this.cbDirectory.Items.Count > 0)
                    {
                        this.cbDirectory.SelectedIndex = 0;
                        _InitDefaultSel();
                    }
                    // The parent form, when given, is passed on to SendToDRS only in the special
                    // mode; in both modes _SendToDrs closes this form on success, here still
                    // inside Load.
                    _SendToDrs(m_parentForm ?? this);
                }

            }
            catch (Exception ex)
            {
                // The indicator is closed before the message is shown, and the finally checks
                // IsFinish again, so Finish runs only once.
                if (wait != null && !wait.IsFinish)
                {
                    wait.Finish();
                }
                BritezaFormMessage.Show(this, ex);
                this.Close();
            }
            finally
            {
                if (wait != null && !wait.IsFinish)
                {
                    wait.Finish();
                }
            }
        }

        private void _InitUIDefault()
        {
            // Setting these to true raises their CheckedChanged handlers, which already build the
            // source and preview trees; the query caches keep the later rebuilds in Load from
            // querying the server again.
            checkBoxSubDoc.Checked = true;
            checkBoxSubFolder.Checked = true;
            if (m_objSelFolder == null)
            {
                // Without a selected folder the source is a document list, and the sub-folder
                // filter is hidden rather than removed.
                checkBoxSubFolder.Visible = false;
            }
        }
        #endregion

        #region 填充原数据Tree
        private void _InitTree()
        {
            // This flag blocks AfterCheck from rebuilding the preview for each node while the tree
            // is being filled. If the fill throws, the flag stays true.
            m_bTreeIniting = true;
            // Only the source tree is cleared; callers rebuild the preview themselves afterwards,
            // as the checkbox handlers do.
            this.ultraTreeSrcData.Nodes.Clear();
            if (m_objSelFolder != null)
            {
                // A selected folder wins when both a folder and documents were set.
                _InitSrcTreeBySelFolder();
            }
            else if (m_lstObjSelDoc != null)
            {
                _InitSrcTreeBySelDoc();
            }
            else
            {
                // A folder or a document list has to be set before the form loads.
                throw new Exception("调用发放发图请先设置要发放哪个文件夹或文档!请反馈给开发!");
            }
            m_bTreeIniting = false;
        }

        private void _InitSrcTreeBySelFolder()
        {
            // The result shares its entities with m_graphFolderAllData, only the node structure is
            // new.
            BritezaGraph allData = _GeneralFolderOneSetData();
            // The cached entities have already been through _SetToFolder, so names are not changed
            // twice, but the container ids are renumbered in the order of this filtered tree, and
            // the shared cache sees the same ids.
            this._SetToFolder(allData);
            foreach (UltraTreeNode node in BritezaUltraTreeHelper.FillTree(allData, this.ultraTreeSrcData, false, false))
            {
                node.ExpandAll();
            }
            // _InitTree has set m_bTreeIniting, so checking every node here does not rebuild the
            // preview once per node.
            foreach (UltraTreeNode node in BritezaUltraTreeHelper.GetAllNode(this.ultraTreeSrcData))
            {
                node.CheckedState = CheckState.Checked;
            }
        }

        private void _InitRoot()
        {
            // Without bSelRoot, InitcbDirectory's choice of the last entry stands. If the combo
            // holds a single item, index 0 is already selected and the event does not fire again.
            if (this.isSelRoot() && this.cbDirectory.Items.Count > 0)
                this.cbDirectory.SelectedIndex = 0;
        }

        private BritezaGraph _GeneralFolderOneSetData()
        {
            BritezaGraph ret = new BritezaGraph();
            #region 初始化目标
            // The query result is cached, so toggling the filter checkboxes only re-filters the
            // data and does not query the server again.
            if (m_graphFolderAllData == null)
            {
                // The query manager is only needed on the first call, when the cache is still
                // empty.
                var webQuery = new WebQueryMgr(null);
                IList<string> lstFolderRelaLinkToQuery = new List<string>();
                #region 选择文件夹
                if (m_objSelFolder.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    lstFolderRelaLinkToQuery.Add("PdmFolderDocument");
                    lstFolderRelaLinkToQuery.Add("PdmFolderCappDocument");
                    lstFolderRelaLinkToQuery.Add("PdmFolder3DDocument");
                    lstFolderRelaLinkToQuery.Add("PdmFolderDrawing");
                    lstFolderRelaLinkToQuery.Add("PdmFolderHierarchy");
                    lstFolderRelaLinkToQuery.Add("PdmDocumentRevHierarchy");
                    // PdmFolderHierarchy brings in subfolders and PdmDocumentRevHierarchy brings
                    // in sub-documents, which the sub-folder and sub-document filters later select
                    // among.
                    m_graphFolderAllData = webQuery.QueryObjectGraph(null, m_objSelFolder, lstFolderRelaLinkToQuery, null, false);
                }
                #endregion
                #region 选择零件
                else if (m_objSelFolder.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    List<string> lstStruct = new List<string>() { "PdmPartPartLink" };
                    // The part structure is read at the part's current snapshot, whose id comes
                    // from its "*currentSN" property.
                    BritezaObject objSN = new BritezaObject() { id = m_objSelFolder.GetLongPropVal("*currentSN"), type = "SysSnapshot" };
                    BritezaGraph structGraph = webQuery.QueryObjectGraph(objSN, m_objSelFolder, lstStruct, null, false);
                    lstFolderRelaLinkToQuery.Add("PdmPartDocument");
                    lstFolderRelaLinkToQuery.Add("PdmPartDrawing");
                    lstFolderRelaLinkToQuery.Add("PdmPartCappDocument");
                    lstFolderRelaLinkToQuery.Add("PdmPart3DDocument");
                    // Each node in the part structure gets its linked documents attached as
                    // children, which costs one server query per node.
                    foreach (var node in structGraph.roots[0].GetAllNodes())
                    {
                        BritezaGraph partRelaData = webQuery.QueryObjectGraph(null, node.entity, lstFolderRelaLinkToQuery, null, false);
                        // Only the children of each query result's root are taken, so the queried
                        // node is not repeated and its documents hang directly under the node in
                        // the part structure.
                        node.children.AddRange(partRelaData.roots[0].children);
                    }
                    m_graphFolderAllData = new BritezaGraph();
                    // The cache shares the root list of the structure query, including the
                    // document children attached above.
                    m_graphFolderAllData.roots = structGraph.roots;
                }
                #endregion
                #region 选择产品
                else if (m_objSelFolder.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                {
                    List<string> lstRelationQuery = new List<string>() { "PdmProductPartLink", "PdmPartPartLink" };
                    WebSnapshotMgr m_webSnap = new WebSnapshotMgr(null);
                    // Products are read at their current snapshot for configuration 11, and the
                    // classification branch uses the same value.
                    BritezaObject activeCfg = m_webSnap.GetCurrentSnapshot(11, m_objSelFolder);
                    BritezaGraph productGraph = webQuery.QueryObjectGraph(activeCfg, m_objSelFolder, lstRelationQuery, null, false);

                    // Products, folders and parts get their linked documents attached; nodes of
                    // any other type are left without extra children.
                    foreach (var node in productGraph.roots[0].GetAllNodes())
                    {
                        IList<string> lstLinkToQuery = null;
                        var nodeRelaData = new BritezaGraph();
                        if (node.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                        {
                            // For a product, PdmProductFolderLink brings in its folders, and the
                            // folder and hierarchy links in the same query fill those folders with
                            // documents.
                            lstLinkToQuery = new List<string>() { "PdmProductFolderLink", "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument", "PdmDocumentRevHierarchy" };
                        }
                        else if (node.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstLinkToQuery = new List<string>() { "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument", "PdmDocumentRevHierarchy" };
                        }
                        else if (node.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstLinkToQuery = new List<string>() { "PdmPartDocument", "PdmPartDrawing", "PdmPartCappDocument", "PdmPart3DDocument", "PdmDocumentRevHierarchy" };
                        }

                        if (lstLinkToQuery != null)
                        {
                            nodeRelaData = webQuery.QueryObjectGraph(null, node.entity, lstLinkToQuery, null, false);
                            node.children.AddRange(nodeRelaData.roots[0].children);
                        }
                    }
                    m_graphFolderAllData = new BritezaGraph();
                    m_graphFolderAllData.roots = productGraph.roots;

                }
                #endregion
                #region 选择产品大类
                else if (m_objSelFolder.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                {
                    List<string> lstRelationQuery = new List<string>() { "PlmProductClassHierarchy", "PlmProductClassProduct" };
                    BritezaGraph productGraph = webQuery.QueryObjectGraph(null, m_objSelFolder, lstRelationQuery, null, false);
                    // Only product nodes of the classification tree are expanded into their
                    // product structure. That structure is appended under the product node, so the
                    // product appears again as its own child.
                    foreach (var node in productGraph.roots[0].GetAllNodes())
                    {
                        // Classification nodes themselves get no documents; they stay only as
                        // containers for the products below them.
                        if (!node.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }

                        List<string> lstRelationQuery2 = new List<string>() { "PdmProductPartLink", "PdmPartPartLink" };
                        WebSnapshotMgr m_webSnap = new WebSnapshotMgr(null);
                        BritezaObject activeCfg = m_webSnap.GetCurrentSnapshot(11, node.entity);
                        // Each product is read at its own current snapshot, with one structure
                        // query per product and one more query per product, folder or part node
                        // inside it.
                        BritezaGraph productGraph2 = webQuery.QueryObjectGraph(activeCfg, node.entity, lstRelationQuery2, null, false);

                        foreach (var node2 in productGraph2.roots[0].GetAllNodes())
                        {
                            IList<string> lstLinkToQuery = null;
                            var nodeRelaData = new BritezaGraph();
                            if (node2.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                            {
                                lstLinkToQuery = new List<string>() { "PdmProductFolderLink", "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument", "PdmDocumentRevHierarchy" };
                            }
                            else if (node2.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                            {
                                lstLinkToQuery = new List<string>() { "PdmFolderDocument", "PdmFolderDrawing", "PdmFolderCappDocument", "PdmFolder3DDocument", "PdmDocumentRevHierarchy" };
                            }
                            else if (node2.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                            {
                                lstLinkToQuery = new List<string>() { "PdmPartDocument", "PdmPartDrawing", "PdmPartCappDocument", "PdmPart3DDocument", "PdmDocumentRevHierarchy" };
                            }

                            if (lstLinkToQuery != null)
                            {
                                nodeRelaData = webQuery.QueryObjectGraph(null, node2.entity, lstLinkToQuery, null, false);
                                node2.children.AddRange(nodeRelaData.roots[0].children);
                            }
                        }
                        // The documents have been attached to the nodes of productGraph2 before
                        // its roots are appended, so the grafted structure arrives complete.
                        node.children.AddRange(productGraph2.roots);
                    }
                    m_graphFolderAllData = new BritezaGraph();
                    m_graphFolderAllData.roots = productGraph.roots;
                }
                #endregion
                // _SetTag runs after _SetToFolder, so the name it saves for restoring is the
                // configured name; _SetToFolder does not change the revision types.
                _SetToFolder(m_graphFolderAllData);
                _SetTag(m_graphFolderAllData);

            }
            #endregion
            #region 基于过滤项初始化目标
            // The root is always kept; filtering by _RecursionGeneralData starts at its children.
            BritezaGraphNode nodeGeneral = new BritezaGraphNode();
            ret.roots.Add(nodeGeneral);
            // The filtered tree shares entity objects with the cached data; only the node
            // structure is rebuilt.
            nodeGeneral.entity = m_graphFolderAllData.roots[0].entity;
            _RecursionGeneralData(nodeGeneral, m_graphFolderAllData.roots[0]);

            #endregion
            return ret;
        }

        /// <summary>
        /// Every node that is not a document revision is given a sequential id starting at 1 and
        /// retyped as PdmFolder. Parts, products and classes therefore all display and filter as
        /// folders. This mutates the graph passed in.
        /// </summary>
        private void _SetToFolder(BritezaGraph _graph)
        {
            // Renaming has to run before the retyping below, because RenameNode selects nodes by
            // their original class.
            this.RenameNode(_graph);
            // For example, in a graph of a folder holding a part and a drawing revision, the
            // folder and the part get ids 1 and 2 in GetAllNodes order and both become PdmFolder,
            // while the drawing revision keeps its id and type.
            var allnodes = _graph.GetAllNodes();
            int count = 1;
            foreach (var node in allnodes)
            {
                if (!node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) &&
                !node.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) &&
                !node.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) &&
                !node.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The ids are overwritten, so callers must not rely on the original ids of
                    // container nodes after this call.
                    node.entity.id = count++;
                    node.entity.type = "PdmFolder";
                }
            }
        }

        /// <summary>
        /// This copies the data tree into a filtered tree. Revisions directly under a folder, or
        /// under a drawing, CAPP or 3D revision, are always kept. Revisions under a PdmDocumentRev
        /// are kept only when "sub-documents" is checked, and subfolders only when "sub-folders" is
        /// checked. Anything skipped also drops its whole subtree.
        /// </summary>
        private void _RecursionGeneralData(BritezaGraphNode _nodeParentReturn, BritezaGraphNode _nodeParentData)
        {
            foreach (var nodeData in _nodeParentData.children)
            {
                BritezaGraphNode nodeReturn = null;

                // Because _SetToFolder retypes every other class to PdmFolder, each node in folder
                // data falls into one of these two branches; in document data, nodes of other
                // classes are dropped.
                if (nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                    nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) ||
                    nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                    nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // This branch depends on _SetToFolder having already retyped the parts and
                    // products to PdmFolder. Otherwise documents under a part would never match.
                    if (_nodeParentData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))//加入是文件夹下的文档
                    {
                        nodeReturn = new BritezaGraphNode();
                        nodeReturn.entity = nodeData.entity;
                    }
                    else if (_nodeParentData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) &&
                             checkBoxSubDoc.Checked)//加入文档样的子文档
                    {
                        nodeReturn = new BritezaGraphNode();
                        nodeReturn.entity = nodeData.entity;
                    }
                    else if ((_nodeParentData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) ||
                              _nodeParentData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
                              _nodeParentData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)))//加入图纸等的下级
                    {
                        nodeReturn = new BritezaGraphNode();
                        nodeReturn.entity = nodeData.entity;
                    }
                }
                else if (nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase)
                    && checkBoxSubFolder.Checked)//加入文件夹下文件夹
                {
                    nodeReturn = new BritezaGraphNode();
                    nodeReturn.entity = nodeData.entity;
                }

                // Only kept nodes are descended into, so a document under a dropped folder is not
                // reached even if its own type would pass.
                if (nodeReturn != null)
                {
                    _nodeParentReturn.AddChildNode(nodeReturn);
                    _RecursionGeneralData(nodeReturn, nodeData);
                }
            }
        }


        /// <summary>
        /// Document data is neither run through _SetToFolder nor _SetTag, so names are shown
        /// without the type prefix and revision ids stay unchanged.
        /// </summary>
        private void _InitSrcTreeBySelDoc()
        {
            foreach (UltraTreeNode node in BritezaUltraTreeHelper.FillTree(_GeneralDocOneSetData(), this.ultraTreeSrcData, false, false))
            {
                node.ExpandAll();
            }

            foreach (UltraTreeNode node in BritezaUltraTreeHelper.GetAllNode(this.ultraTreeSrcData))
            {
                node.CheckedState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Plain PdmDocumentRev selections are queried together with their sub-document hierarchy.
        /// Other revision types are added as single roots without children.
        /// </summary>
        private BritezaGraph _GeneralDocOneSetData()
        {
            BritezaGraph ret = new BritezaGraph();

            #region 初始化目标
            if (m_graphDocAllData == null)
            {
                IList<BritezaObject> docrevs = new List<BritezaObject>();
                IList<BritezaObject> othrevs = new List<BritezaObject>();
                foreach (var o in m_lstObjSelDoc)
                {
                    // Only plain document revisions have a hierarchy to query; drawing, CAPP and
                    // 3D revisions are kept as they were passed.
                    if (o.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        docrevs.Add(o);
                    }
                    else
                    {
                        othrevs.Add(o);
                    }
                }
                if (docrevs.Count > 0)
                {
                    var webQuery = new WebQueryMgr(null);
                    IList<string> lstLinkToQuery = new List<string>();
                    lstLinkToQuery.Add("PdmDocumentRevHierarchy");
                    // All selected document revisions are queried in one call with their
                    // sub-document hierarchy.
                    m_graphDocAllData = webQuery.QueryObjectsGraph(null, docrevs, lstLinkToQuery, null, false);
                }
                if (othrevs.Count > 0)
                {
                    if (m_graphDocAllData == null)
                    {
                        m_graphDocAllData = new BritezaGraph();
                    }
                    foreach (var o in othrevs)
                    {
                        // The other revisions are appended after the query roots, each with a
                        // fresh link and no children.
                        m_graphDocAllData.roots.Add(new BritezaGraphNode() { entity = o, relation = new BritezaLink() });
                    }
                }
            }

            #endregion
            #region 基于过滤项初始化目标
            // This assumes at least one selected document, otherwise m_graphDocAllData is still
            // null here.
            foreach (BritezaGraphNode nodeEachRoot in m_graphDocAllData.roots)
            {
                BritezaGraphNode nodeGeneral = new BritezaGraphNode();
                ret.roots.Add(nodeGeneral);
                nodeGeneral.entity = nodeEachRoot.entity;
                // Each root is copied and filtered on its own, so the sub-document checkbox
                // applies below every selected revision.
                _RecursionGeneralData(nodeGeneral, nodeEachRoot);
            }
            #endregion
            return ret;
        }

        /// <summary>
        /// Builds the tree depth-first under a given tree node, checking each added node on the
        /// way.
        /// </summary>
        private void _RecursionAddChildTreeNode(BritezaGraphNode _nodeDataParent, UltraTreeNode _nodeTreeParent)
        {
            foreach (var childNodeData in _nodeDataParent.children)
            {
                UltraTreeNode childNodeTree = BritezaUltraTreeHelper.AddChildNode(childNodeData, _nodeTreeParent, false, false);
                childNodeTree.CheckedState = CheckState.Checked;
                _RecursionAddChildTreeNode(childNodeData, childNodeTree);
            }
        }

        /// <summary>
        /// The state is set on the node first and then on every descendant, so a whole subtree ends
        /// up uniformly checked or unchecked.
        /// </summary>
        private void _RecursionSetTreeNodeCheckState(UltraTreeNode _nodeTree, bool _bCheck)
        {
            _nodeTree.CheckedState = _bCheck ? CheckState.Checked : CheckState.Unchecked;
            foreach (UltraTreeNode childNodeTree in _nodeTree.Nodes)
            {
                _RecursionSetTreeNodeCheckState(childNodeTree, _bCheck);
            }

        }

        /// <summary>
        /// Each node is inverted on its own, so an indeterminate node becomes Checked.
        /// </summary>
        private void _RecursionSetTreeNodeAntiCheckState(UltraTreeNode _nodeTree)
        {
            _nodeTree.CheckedState = (CheckState.Checked == _nodeTree.CheckedState) ? CheckState.Unchecked : CheckState.Checked;
            foreach (UltraTreeNode childNodeTree in _nodeTree.Nodes)
            {
                _RecursionSetTreeNodeAntiCheckState(childNodeTree);
            }
        }

        #endregion 

        #region 填充预览Tree
        /// <summary>
        /// This rebuilds the preview from the check states of the source tree. A top-level document
        /// and all its checked descendants are flattened into roots and deduplicated by lower-case
        /// name. Checked folders keep their hierarchy through _RecursionGeneralPreviewGraph.
        /// </summary>
        private void _InitPreViewTree()
        {
            this.ultraTreePreView.Nodes.Clear();
            m_graphPreview = new BritezaGraph();
            IList<BritezaGraphNode> allTopNodeGraph = new List<BritezaGraphNode>();
            // The name set is shared across all top-level documents, so a name shows only once
            // among the flattened roots, and the first node in tree order wins. The source tree
            // sorts ascending, which decides that order.
            Dictionary<string, int> dicHasNameForTop = new Dictionary<string, int>();
            foreach (UltraTreeNode nodeTree in this.ultraTreeSrcData.Nodes)
            {
                BritezaGraphNode nodeDataTop = null;

                // Every source tree node carries its graph node in Tag, as set by FillTree and
                // AddChildNode.
                if ((nodeTree.Tag as BritezaGraphNode).entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // At top level an indeterminate check state also counts as selected, whereas
                    // nested levels require Checked.
                    if (nodeTree.CheckedState != CheckState.Unchecked && !dicHasNameForTop.ContainsKey((nodeTree.Tag as BritezaGraphNode).entity.GetPropVal("name").ToLower()))
                    {
                        nodeDataTop = new BritezaGraphNode();
                        nodeDataTop.entity = (nodeTree.Tag as BritezaGraphNode).entity;
                        m_graphPreview.roots.Add(nodeDataTop);
                        allTopNodeGraph.Add(nodeDataTop);
                        dicHasNameForTop.Add((nodeTree.Tag as BritezaGraphNode).entity.GetPropVal("name").ToLower(), 0);
                    }

                    // Descendants are still scanned even when the parent document is unchecked, so
                    // a checked sub-document can be included on its own.
                    var allChildNodeTree = BritezaUltraTreeHelper.GetAllChildNode(nodeTree);
                    foreach (var childNodeTree in allChildNodeTree)
                    {
                        BritezaObject thisObj = (childNodeTree.Tag as BritezaGraphNode).entity;
                        if (childNodeTree.CheckedState != CheckState.Unchecked && !dicHasNameForTop.ContainsKey(thisObj.GetPropVal("name").ToLower()))
                        {
                            dicHasNameForTop.Add(thisObj.GetPropVal("name").ToLower(), 0);
                            BritezaGraphNode thisNodeData = new BritezaGraphNode();
                            thisNodeData.entity = thisObj;
                            m_graphPreview.roots.Add(thisNodeData);
                            allTopNodeGraph.Add(thisNodeData);
                        }
                    }
                }
                else
                {

                    // A top-level folder is kept when checked or indeterminate, and its content is
                    // filtered one level at a time by _RecursionGeneralPreviewGraph.
                    if (nodeTree.CheckedState != CheckState.Unchecked)
                    {
                        nodeDataTop = new BritezaGraphNode();
                        nodeDataTop.entity = (nodeTree.Tag as BritezaGraphNode).entity;
                        m_graphPreview.roots.Add(nodeDataTop);
                        allTopNodeGraph.Add(nodeDataTop);
                        _RecursionGeneralPreviewGraph(nodeDataTop, nodeTree);
                    }
                }

            }
            BritezaGraph graphDataTemp;
            // The preview graph is round-tripped through JSON to get an independent copy, so the
            // name restore does not alter m_graphPreview.
            graphDataTemp = JsonConvert.DeserializeObject<BritezaGraph>(m_graphPreview.ToJson());
            // Names are restored only on the copy, so the prefixed names stay on the shared
            // entities and on the source tree for display.
            _RemoveTag(graphDataTemp);
            foreach (UltraTreeNode node in BritezaUltraTreeHelper.FillTree(graphDataTemp, this.ultraTreePreView, false, false))
            {
                node.ExpandAll();
            }
        }
        #endregion

        #region 过滤的后缀处理方法
        private void _InitFileExtUI()
        {
            this.flowLayoutPanelExt.Controls.Clear();
            // The boxes and the dictionary are rebuilt from scratch, which drops earlier extension
            // choices.
            this.m_dicFileExt = new Dictionary<string, bool>();
            IEnumerable<BritezaGraphNode> lstNodes;


            // The extension list comes from the whole cache rather than the filtered tree, so
            // extensions of nodes hidden by the sub-filters still get a box. Graph mode never
            // calls this method, so it shows no extension boxes.
            if (m_graphDocAllData != null)
            {
                // Only nodes whose type ends in "rev" take part in the extension filter. The
                // document data takes precedence over the folder data when both exist.
                lstNodes = m_graphDocAllData.GetAllNodes().Where(o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase));
            }
            else if (m_graphFolderAllData != null)
            {
                lstNodes = m_graphFolderAllData.GetAllNodes().Where(o => o.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase));
            }
            else
            {
                return;
            }
            foreach (var nodeData in lstNodes)
            {
                // Extensions are lower-cased, and names without one are grouped under a
                // placeholder key that matches the check in _UpdateSrcTree.
                string strExt = Path.GetExtension(nodeData.entity.GetPropVal("name")).ToLower();
                if (string.IsNullOrWhiteSpace(strExt))
                {
                    strExt = "<无后缀文件>";
                }
                // Each extension is registered once and starts out checked.
                m_dicFileExt[strExt] = true;
            }
            foreach (var kvForFileExt in m_dicFileExt)
            {
                CheckBox checkbox = new CheckBox();
                flowLayoutPanelExt.Controls.Add(checkbox);
                // The pair is stored in Tag, but the handler reads the extension from the box
                // text, which holds the same key.
                checkbox.Tag = kvForFileExt;
                checkbox.Text = kvForFileExt.Key;
                checkbox.Checked = kvForFileExt.Value;
                // The handler is attached after the initial check state is set, so creating the
                // boxes does not update the source tree.
                checkbox.CheckedChanged += new EventHandler(this.checkBoxFileExt_CheckedChanged);
            }
        }

        /// <summary>
        /// Returns true if at least one node matched, so the preview is only rebuilt when something
        /// changed. m_bTreeIniting suppresses a rebuild from AfterCheck for every node.
        /// </summary>
        private bool _UpdateSrcTree(string _strFileExt, bool _bChecked)
        {
            bool ret = false;
            try
            {
                // The try/finally ensures the flag is reset even if a node throws.
                this.m_bTreeIniting = true;
                foreach (UltraTreeNode nodeTree in BritezaUltraTreeHelper.GetAllNode(this.ultraTreeSrcData))
                {
                    var node = nodeTree.Tag as BritezaGraphNode;
                    // Folder nodes have no file extension and are never changed by this filter.
                    if (!node.entity.type.EndsWith("rev", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }
                    string strThisExt = Path.GetExtension(node.entity.GetPropVal("name")).ToLower();
                    if (string.IsNullOrWhiteSpace(strThisExt))
                    {
                        strThisExt = "<无后缀文件>";
                    }
                    // The comparison ignores case, although both sides are lower-cased already.
                    if (strThisExt.Equals(_strFileExt, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Nodes are set directly, with no regard to the sub-filters or the
                        // configured default selection.
                        nodeTree.CheckedState = _bChecked ? CheckState.Checked : CheckState.Unchecked;
                        if (!ret)
                        {
                            ret = true;
                        }
                    }
                }
            }
            finally
            {
                this.m_bTreeIniting = false;
            }
            return ret;

        }

        #region 可视态其他事件
        private void checkBoxFileExt_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The box text is the dictionary key, so it matches the extension _UpdateSrcTree
                // computes for each node.
                string strExt = (sender as CheckBox).Text;
                bool bChecked = (sender as CheckBox).Checked;
                // The preview is rebuilt once after all nodes are updated, and only when some node
                // carried that extension.
                if (_UpdateSrcTree(strExt, bChecked))
                {
                    _InitPreViewTree();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }
        #endregion
        #endregion

        #region 填充预览数据
        /// <summary>
        /// Name deduplication is scoped to one parent. The same document name under two different
        /// folders appears in both.
        /// </summary>
        private void _RecursionGeneralPreviewGraph(BritezaGraphNode _nodeDataParent, UltraTreeNode _nodeTreeParent)
        {
            // The name set is created per call, so each parent folder has its own set.
            Dictionary<string, int> dicHasName = new Dictionary<string, int>();
            foreach (UltraTreeNode nodeTree in _nodeTreeParent.Nodes)
            {
                BritezaGraphNode nodeData = null;
                // A checked document and all its checked descendants are flattened into direct
                // children of the current folder node, losing the document hierarchy.
                if ((nodeTree.Tag as BritezaGraphNode).entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // In folder mode names carry their display prefix, so the key is for example
                    // "[图纸]a.dwg", and a drawing and a document sharing a file name are both kept.
                    if (nodeTree.CheckedState == CheckState.Checked && !dicHasName.ContainsKey((nodeTree.Tag as BritezaGraphNode).entity.GetPropVal("name").ToLower()))
                    {
                        nodeData = new BritezaGraphNode();
                        _nodeDataParent.AddChildNode(nodeData);
                        nodeData.entity = (nodeTree.Tag as BritezaGraphNode).entity;
                        dicHasName.Add((nodeTree.Tag as BritezaGraphNode).entity.GetPropVal("name").ToLower(), 0);
                    }

                    var allChildNodeTree = BritezaUltraTreeHelper.GetAllChildNode(nodeTree);
                    foreach (var childNodeTree in allChildNodeTree)
                    {
                        BritezaObject thisObj = (childNodeTree.Tag as BritezaGraphNode).entity;
                        if (childNodeTree.CheckedState == CheckState.Checked && !dicHasName.ContainsKey(thisObj.GetPropVal("name").ToLower()))
                        {
                            dicHasName.Add(thisObj.GetPropVal("name").ToLower(), 0);
                            BritezaGraphNode thisNodeData = new BritezaGraphNode();
                            _nodeDataParent.AddChildNode(thisNodeData);
                            thisNodeData.entity = thisObj;
                        }
                    }
                }
                else
                {

                    // A subfolder whose state is anything but Checked is left out together with
                    // all of its content.
                    if (nodeTree.CheckedState == CheckState.Checked)
                    {
                        nodeData = new BritezaGraphNode();
                        _nodeDataParent.AddChildNode(nodeData);
                        nodeData.entity = (nodeTree.Tag as BritezaGraphNode).entity;
                        // Recursion continues only below kept folders, so the preview mirrors the
                        // checked folder structure.
                        _RecursionGeneralPreviewGraph(nodeData, nodeTree);
                    }
                }
            }
        }

        /// <summary>
        /// The button is disabled for the duration of the send to stop a double submit. _SendToDrs
        /// catches its own errors, so the button is re-enabled.
        /// </summary>
        private void btn发放_Click(object sender, EventArgs e)
        {
            btn发放.Enabled = false;
            _SendToDrs(this);
            btn发放.Enabled = true;
        }

        /// <summary>
        /// The preview is copied and the display names are restored. Each node's system fields are
        /// then mapped to the Pdm_/PDM_ properties the release system expects, and the raw fields
        /// are removed.
        /// </summary>
        private void _StarndardSendDRS()
        {
            if (m_graphPreview == null || m_graphPreview.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "没有要发送的数据!");
            }
            IList<BritezaGraphNode> allDocForDataMartWithFile = new List<BritezaGraphNode>();
            // Working on a copy keeps the property mapping and removals below out of the preview
            // and the cached entities.
            var m_graphForSend = JsonConvert.DeserializeObject<BritezaGraph>(m_graphPreview.ToJson());
            _RemoveTag(m_graphForSend);
            foreach (var node in m_graphForSend.GetAllNodes())
            {
                // Each property is copied before the deletions further down, which rely on these
                // values having been read.
                node.entity.SetPropVal("Pdm_DocRev", node.entity.GetPropVal("revno"));
                node.entity.SetPropVal("Pdm_DocItr", node.entity.GetPropVal("itrno"));
                node.entity.SetPropVal("Pdm_Creator", node.entity.GetPropVal("creator"));
                node.entity.SetPropVal("Pdm_Creationdate", node.entity.GetPropVal("creationdate"));
                node.entity.SetPropVal("Pdm_LastModifier", node.entity.GetPropVal("lastmodifier"));
                node.entity.SetPropVal("Pdm_LastModifydate", node.entity.GetPropVal("lastmodifydate"));
                // The sender is the logged-in user for every node, whatever its type.
                node.entity.SetPropVal("Pdm_Sender", BritezaBaseLoginInfo.m_strUser);

                // Containers were retyped and renumbered by _SetToFolder, so folders, parts and
                // products report PdmFolder and their sequential id here.
                node.entity.SetPropVal("PDM_DocClass", node.entity.type);
                node.entity.SetPropVal("PDM_DocObjID", node.entity.id.ToString());
                // This runs before the raw fields are deleted. For each node it makes one query
                // for the current iteration and one more for its file.
                SetSysFileProperties(node);

                node.entity.DelProp("creator");
                node.entity.DelProp("creationdate");
                node.entity.DelProp("revno");
                node.entity.DelProp("itrno");
                node.entity.DelProp("lastmodifier");
                node.entity.DelProp("lastmodifydate");
                node.entity.DelProp("sourcerev");

                // Only revision nodes are collected to be marked as sent; folders are sent as
                // structure only.
                if (node.entity.type.EndsWith("Rev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The node is taken from the copy, so the saved revision carries the mapped
                    // Pdm_ and PDM_ properties too.
                    allDocForDataMartWithFile.Add(new BritezaGraphNode(node));
                }
            }

            // Documents are marked as sent only after SendToDRS returns, so a failed send leaves
            // them unmarked.
            DRSIntegrationHelper.SendToDRS(m_graphForSend, this, false);


            // Persisting the flag is a separate server call after the send, so a failure here
            // leaves documents sent but not marked.
            WebPersistenceMgr webPersisMgr = new WebPersistenceMgr(null);

            BritezaGraph graphReturn = new BritezaGraph();
            foreach (var nodeDoc in allDocForDataMartWithFile)
            {
                // Only IsSendDRS is set explicitly; the other properties on these nodes are the
                // ones mapped for the send.
                nodeDoc.entity.SetIntPropVal("IsSendDRS", 1);
                // Each revision is saved with strategy 130 and its IsSendDRS flag set to 1.
                nodeDoc.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                graphReturn.roots.Add(nodeDoc);
            }

            webPersisMgr.BatchDo(null, graphReturn, true);
        }

        /// <summary>
        /// Unknown revision types get an empty iteration and file, so the ID fields come out as
        /// "0".
        /// </summary>
        private void SetSysFileProperties(BritezaGraphNode _nodeRev)
        {
            // The file is found through the revision's current iteration, and the revision's id,
            // the iteration's id and the file's id and MD5 are copied onto the revision.
            var nodeItr = this._GetCurrentItr(_nodeRev.entity);
            var nodeFile = this._GetSysFile(nodeItr.entity);
            _nodeRev.entity.SetPropVal("PDM_FileMD5", nodeFile.entity.GetPropVal("md5"));
            // The master id is always sent as an empty string.
            _nodeRev.entity.SetPropVal("PDM_DocMasterID", string.Empty);
            _nodeRev.entity.SetPropVal("PDM_DocRevID", _nodeRev.entity.id.ToString());
            _nodeRev.entity.SetPropVal("PDM_DocItrID", nodeItr.entity.id.ToString());
            _nodeRev.entity.SetPropVal("PDM_FileID", nodeFile.entity.id.ToString());
        }

        private BritezaGraphNode _GetCurrentItr(BritezaObject _docRev)
        {
            // Each revision class has its own manager, and the revision id alone is passed to it.
            if (_docRev.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocument3DMgr.Document3DGetCurrentItr(_docRev.id);
            }
            else if (_docRev.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentCappMgr.DocumentCappGetCurrentItr(_docRev.id);
            }
            else if (_docRev.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDocumentMgr.DocumentGetCurrentItr(_docRev.id);
            }
            else if (_docRev.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return PdmWebDRDrawingMgr.DrawingGetCurrentItr(_docRev.id);
            }
            else
                return new BritezaGraphNode()
                {
                    entity = new BritezaObject()
                };
        }

        /// <summary>
        /// The iteration type picks the relation that links it to its file; the relation name is
        /// the iteration class followed by "File".
        /// </summary>
        private BritezaGraphNode _GetSysFile(BritezaObject _objItr)
        {
            string strRelaLink = string.Empty;
            if (_objItr.type.Equals("PdmDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                strRelaLink = "PdmDocumentItrFile";
            }
            else if (_objItr.type.Equals("PdmDrawingItr", StringComparison.CurrentCultureIgnoreCase))
            {
                strRelaLink = "PdmDrawingItrFile";
            }
            else if (_objItr.type.Equals("PdmCappDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                strRelaLink = "PdmCappDocumentItrFile";
            }
            else if (_objItr.type.Equals("Pdm3DDocumentItr", StringComparison.CurrentCultureIgnoreCase))
            {
                strRelaLink = "Pdm3DDocumentItrFile";
            }
            else
                return new BritezaGraphNode()
                {
                    entity = new BritezaObject()
                };

            WebQueryMgr webQueryMgr = new WebQueryMgr(null);
            // Only SysFile nodes from the result are considered, so the iteration itself and any
            // other linked objects are ignored.
            var nodesFile = webQueryMgr.QueryObjectGraph(null, _objItr, new List<string>() { strRelaLink }, null, false).GetNodesByClass("SysFile");
            // If no file is linked, the node returned has an empty entity.
            if (nodesFile.Count == 0)
            {
                return new BritezaGraphNode()
                {
                    entity = new BritezaObject()
                };
            }
            else
            {
                // When several files are linked, the first one found is used.
                return nodesFile.First();
            }
        }

        #endregion
        #region 
        /// <summary>
        /// Changing the sub-filters rebuilds the source tree from the cached data, which re-checks
        /// every node.
        /// </summary>
        private void checkBoxSubDoc_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The rebuild goes through _InitTree and not through cbDirectory, so a directory
                // path chosen in the combo is replaced by the plain filtered tree, and the default
                // selection from the configuration is lost too.
                this._InitTree();
                this._InitPreViewTree();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void checkBoxSubFolder_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._InitTree();
                this._InitPreViewTree();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 按钮操作
        private void btnSelAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Only top-level nodes are looped over; the recursion reaches every descendant,
                // and the preview is rebuilt once at the end.
                foreach (UltraTreeNode node in this.ultraTreeSrcData.Nodes)
                {
                    this._RecursionSetTreeNodeCheckState(node, true);
                }
                this._InitPreViewTree();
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
                foreach (UltraTreeNode node in this.ultraTreeSrcData.Nodes)
                {
                    // Each subtree is inverted node by node, so a checked parent with an unchecked
                    // child ends with the parent unchecked and the child checked.
                    this._RecursionSetTreeNodeAntiCheckState(node);
                }
                this._InitPreViewTree();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 原数据Tree上面的事件
        /// <summary>
        /// Check changes made by the user rebuild the preview, while programmatic fills are skipped
        /// through m_bTreeIniting.
        /// </summary>
        private void ultraTreeSrcData_AfterCheck(object sender, NodeEventArgs e)
        {
            try
            {
                // The flag is set during _InitTree and _UpdateSrcTree fills; in any other case the
                // whole preview is rebuilt after each check change.
                if (!m_bTreeIniting)
                {
                    this._InitPreViewTree();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 目录树
        /// <summary>
        /// Set by InitGraph; it makes Load skip building the trees, the extension boxes and the
        /// default selection.
        /// </summary>
        private bool m_bGraph = false;
        /// <summary>
        /// Passed on to SendToDRS in the special mode, and only when the form is hidden by
        /// configuration.
        /// </summary>
        private BritezaForm m_parentForm = null;
        private bool m_bMendaleSpecial = false;

        /// <summary>
        /// Built only by the special constructor; its last node receives the revisions from the
        /// preview when sending.
        /// </summary>
        private BritezaGraph m_graphStruct;
        /// <summary>
        /// Items are anonymous objects with key and value properties. The last node in flattened
        /// order is selected, which fires SelectedIndexChanged before the display members are set.
        /// </summary>
        private void InitcbDirectory()
        {
            foreach (var node in m_directoryNode.GetAllNodes())
            {
                // The displayed key is the node's name, which ExcuteDirectoryRoot may already have
                // replaced with the configured root name.
                string strpath = node.entity.GetPropVal("name");

                // The anonymous items are read back through dynamic in cbDirectory_DrawItem, which
                // needs both the key and the node.
                this.cbDirectory.Items.Add(new { key = strpath, value = node });
            }
            if (this.cbDirectory.Items != null && this.cbDirectory.Items.Count > 0)
            {
                // At construction time the caches are still null, so this selection fills the
                // source tree with the bare directory path; _InitTree in Load clears it and builds
                // the filtered tree.
                this.cbDirectory.SelectedIndex = this.cbDirectory.Items.Count - 1;
            }
            this.cbDirectory.DisplayMember = "key";
            this.cbDirectory.ValueMember = "value";
        }

        /// <summary>
        /// When "bRoot" is set, the root is kept and may be renamed from the configuration.
        /// Otherwise the first child becomes the root.
        /// </summary>
        private BritezaGraphNode ExcuteDirectoryRoot(BritezaGraphNode _directoryNode)
        {
            if (this.isSendRoot())
            {
                // Only a folder or a classification root can be renamed; a root of any other type
                // keeps its name.
                if (_directoryNode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                    _directoryNode.entity.SetPropVal("name", this.GetFolderRootName(_directoryNode.entity.GetPropVal("name")));
                if (_directoryNode.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                    _directoryNode.entity.SetPropVal("name", GetProductRootName(_directoryNode.entity.GetPropVal("name")));
                return _directoryNode;
            }

            else
                return _directoryNode.children[0];
        }

        /// <summary>
        /// Unless the system parameter Send2DrsRootVisible is 1, the graph root is dropped and its
        /// children become the roots.
        /// </summary>
        private BritezaGraph ExcuteGraph(BritezaGraph _graph)
        {

            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "Send2DrsRootVisible") == 1)
            {
                return _graph;
            }
            else
            {
                BritezaGraph returnGraph = new BritezaGraph();
                // Only the children of the first root are kept, so any further roots of the passed
                // graph are dropped.
                returnGraph.roots.AddRange(_graph.roots[0].children);
                return returnGraph;
            }
        }
        #endregion

        #region 光选择目录不会直接发送时调用
        private void cbDirectory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This takes the node at the selected combo index in the flattened directory order,
            // copies its subtree twice over, and chains the copies into a single path. Each copy
            // becomes the only child of the one before it.
            List<BritezaGraphNode> lstNodes = m_directoryNode.GetAllNodes().ToList()[this.cbDirectory.SelectedIndex].GetAllNodes().Select(o => new BritezaGraphNode(o)).ToList().Select(o => new BritezaGraphNode(o)).ToList();

            // For example, if the flattened directory is Root, A, B and index 1 is selected,
            // lstNodes holds copies of A and B, and A gets B as its only child.
            for (int i = 0; i < lstNodes.Count - 1; i++)
            {
                lstNodes[i].children = new List<BritezaGraphNode> { lstNodes[i + 1] };
            }
            var graph = new BritezaGraph();
            graph.roots = new List<BritezaGraphNode> { lstNodes.First() };
            // Document data is checked first, so with both caches filled the folder data is not
            // grafted.
            if (m_graphDocAllData != null)
            {
                // When the last path node is the first selected document itself, it is dropped and
                // the document roots are hung under the remaining path. This keeps that document
                // from showing twice.
                if (lstNodes.Last().entity.GetKeyString() == m_graphDocAllData.roots[0].entity.GetKeyString())
                {
                    lstNodes.Remove(lstNodes.Last());
                    // If the path held only that document, the document roots become the tree
                    // roots themselves.
                    if (lstNodes.Count == 0)
                    {
                        lstNodes = m_graphDocAllData.roots;
                        graph.roots = lstNodes.ToList();
                    }
                    else
                    {
                        lstNodes.Last().children = m_graphDocAllData.roots;
                        graph.roots = new List<BritezaGraphNode> { lstNodes.First() };
                    }
                }
            }
            else if (m_graphFolderAllData != null)
            {
                // In folder mode only the children of the queried root are grafted, because the
                // selected path already ends at that root.
                lstNodes.Last().children = m_graphFolderAllData.roots[0].children;
                graph.roots = new List<BritezaGraphNode> { lstNodes.First() };
            }
            // The grafted graph is renumbered and retyped as folders before filling, the same as
            // the initial tree.
            _SetToFolder(graph);

            // The tree is filled and checked here without setting m_bTreeIniting.
            foreach (var node in BritezaUltraTreeHelper.FillTree(graph, this.ultraTreeSrcData, false, false))
            {
                node.ExpandAll();
            }

            foreach (var n in BritezaUltraTreeHelper.GetAllNode(this.ultraTreeSrcData))
            {
                n.CheckedState = CheckState.Checked;
            }


        }


        private void cbDirectory_DrawItem(object sender, DrawItemEventArgs e)
        {
            Rectangle rect = e.Bounds;
            // A new font dialog is created on each draw just to read its default font.
            FontDialog f = new FontDialog();   //选择字体使用的字体控件
            Font font = f.Font; //选择的字体设置为字体选择控件所选的字体
            Brush selectBrush = new SolidBrush(Color.LightBlue);
            Brush notselectBrush = new SolidBrush(Color.White);
            SolidBrush brush = new SolidBrush(Color.Black);
            // An index of -1, which the combo reports when nothing is selected, draws nothing.
            if (e.Index >= 0)
            {
                BritezaGraphNode kv = ((dynamic)cbDirectory.Items[e.Index]).value;
                string strKey = ((dynamic)cbDirectory.Items[e.Index]).key;
                BritezaObjectRef objRef = new BritezaObjectRef(kv.entity);
                // The item's icon is the small image for its object, drawn at 14 by 14 pixels.
                Image image = objRef.GetImage(emImageSize.Small);
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;
                // Each item is indented 9 pixels per index to suggest depth while the list is
                // dropped down. For example, item 2 draws its icon at 18 and its text at 30. The
                // closed box draws without indent.
                float _offset = e.Index * 9;
                float _offset2 = _offset + 12;
                if (this.cbDirectory.DroppedDown.Equals(false))
                {
                    _offset = 0;
                    _offset2 = _offset + 12;
                }
                // Only this exact state combination paints the white background; any other state,
                // such as a selected or focused item, paints light blue.
                if (e.State == (DrawItemState.NoAccelerator | DrawItemState.NoFocusRect))
                {
                    e.Graphics.FillRectangle(notselectBrush, rect);
                    e.Graphics.DrawImage(image, rect.Left + _offset, rect.Top, 14, 14);
                    e.Graphics.DrawString(strKey, font, brush, rect.Left + _offset2, rect.Top);
                    e.DrawFocusRectangle();
                }
                else
                {
                    e.Graphics.FillRectangle(selectBrush, rect);
                    e.Graphics.DrawImage(image, rect.Left + _offset, rect.Top, 14, 14);
                    e.Graphics.DrawString(strKey, font, brush, rect.Left + _offset2, rect.Top);
                    e.DrawFocusRectangle();
                }
            }
        }
        #endregion

        /// <summary>
        /// Graph mode hides the directory picker and the filter options, then shows the given graph
        /// fully checked.
        /// </summary>
        private void InitGraph(BritezaGraph _graph)
        {
            this.cbDirectory.Visible = false;
            this.groupBoxOpition.Visible = false;
            m_bGraph = true;
            // Graph mode gets no _SetTag, so revision names are shown without the type prefix.
            this._SetToFolder(_graph);
            BritezaUltraTreeHelper.FillTree(_graph, this.ultraTreeSrcData, false, false);
            // Every node is checked, so the whole graph is selected until the user changes it.
            foreach (var node in this.ultraTreeSrcData.GetAllNode())
            {
                node.CheckedState = CheckState.Checked;
            }

            this.ultraTreeSrcData.ExpandAll();
        }

        private void _SetTag(BritezaGraph _jgh)
        {
            foreach (var node in _jgh.GetAllNodes())
            {
                // The original name is saved under "*oriname*" so _RemoveTag can restore it after
                // the display prefix is added. For example, "a.dwg" with no category on a
                // PdmDrawingRev shows as "[图纸]a.dwg".
                node.entity.SetPropVal("*oriname*", node.entity.GetPropVal("name"));
                // A non-empty category wins over the type label; for example, category "A" turns
                // "a.dwg" into "[A]a.dwg" whatever the revision type.
                if (!string.IsNullOrEmpty(node.entity.GetPropVal("category")))
                {
                    node.entity.SetPropVal("name", string.Format("[{0}]{1}", node.entity.GetPropVal("category"), node.entity.GetPropVal("name")));
                }
                else if (node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", string.Format("[{0}]{1}", "文档", node.entity.GetPropVal("name")));
                }
                else if (node.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", string.Format("[{0}]{1}", "图纸", node.entity.GetPropVal("name")));
                }
                else if (node.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", string.Format("[{0}]{1}", "工艺", node.entity.GetPropVal("name")));
                }
                else if (node.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", string.Format("[{0}]{1}", "3D", node.entity.GetPropVal("name")));
                }
            }
        }

        /// <summary>
        /// This restores the saved names on a copy, so the prefixed display names never reach the
        /// preview tree or the data that is sent.
        /// </summary>
        private void _RemoveTag(BritezaGraph _jgh)
        {
            foreach (var node in _jgh.GetAllNodes())
            {
                // Nodes without a saved name, such as those in document or graph mode, keep their
                // current name.
                if (!string.IsNullOrEmpty(node.entity.GetPropVal("*oriname*")))
                {
                    node.entity.SetPropVal("name", node.entity.GetPropVal("*oriname*"));
                }
            }
        }
        /// <summary>
        /// In the special mode the flattened revisions from the preview are hung under the last
        /// node of the stored directory chain. Only the IsSendDRS flag is persisted, because every
        /// other property is cleared first.
        /// </summary>
        private void _SendToDrs(BritezaForm _frm)
        {
            try
            {
                if (!m_bMendaleSpecial)
                {
                    _StarndardSendDRS();
                }
                else
                {
                    // Selecting index 0 rebuilds the source tree from the first directory node,
                    // which fires SelectedIndexChanged.
                    if (this.cbDirectory.Items.Count > 0)
                        this.cbDirectory.SelectedIndex = 0;
                    // Without a prepared chain, the send falls back to the standard path, which
                    // also closes the form.
                    if (m_graphStruct == null || m_graphStruct.roots.Count == 0)
                    {
                        _StarndardSendDRS();
                        return;
                    }
                    if (m_graphPreview == null || m_graphPreview.roots.Count == 0)
                    {
                        throw new ITMException(emErrorCodeLevel.Error, "没有要发送的数据!");
                    }
                    // The preview is used as it is; unlike the standard send, no JSON copy is made
                    // and no Pdm_ or PDM_ properties are mapped.
                    var lst = m_graphPreview.GetAllNodes();
                    var lstForUpload = new List<BritezaGraphNode>();
                    foreach (var node in lst)
                    {
                        // These removals change the entities in m_graphPreview itself, not a copy.
                        node.entity.DelProp("sourcerev");
                        node.entity.DelProp("creator");
                        node.entity.DelProp("creationdate");

                        // Only revisions are uploaded; the folders in the preview are dropped,
                        // because the stored chain supplies the structure.
                        if (node.entity.type.EndsWith("Rev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstForUpload.Add(new BritezaGraphNode(node));
                        }
                    }
                    // The last node of the chain loses any earlier children and gets the revisions
                    // as a flat list.
                    m_graphStruct.GetAllNodes().Last().children = lstForUpload;
                    DRSIntegrationHelper.SendToDRS(m_graphStruct, _frm, true);

                    WebPersistenceMgr webPersisMgr = new WebPersistenceMgr(null);

                    BritezaGraph graphReturn = new BritezaGraph();
                    foreach (var nodeDoc in lstForUpload)
                    {
                        var nodeNew = new BritezaGraphNode(nodeDoc);
                        // All properties of the new node are cleared before the flag is set, so
                        // only IsSendDRS is written back.
                        nodeNew.entity.DelAllProp();
                        nodeNew.relation = new BritezaLink();
                        nodeNew.entity.SetIntPropVal("IsSendDRS", 1);
                        nodeNew.strategy = emBatchDoStrategy.eRefreshUpdateDirect;
                        graphReturn.roots.Add(nodeNew);
                    }

                    webPersisMgr.BatchDo(null, graphReturn, true);
                }
                // The form closes only on success. On error the message is shown and the form
                // stays open.
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// Only revision nodes are affected. A node stays checked only if it passes the type,
        /// extension and lifecycle-state filters together.
        /// </summary>
        private void _InitDefaultSel()
        {
            // The configuration is read once and reused for every node.
            var pdmCfg = SingleIntegrationDrsCfg.Instance.GetPdmCfg();
            foreach (UltraTreeNode nodeTree in BritezaUltraTreeHelper.GetAllNode(this.ultraTreeSrcData))
            {
                BritezaGraphNode nodeData = nodeTree.Tag as BritezaGraphNode;
                // Folder nodes keep whatever state they had, since the filters below are only
                // applied to the four revision types.
                if (nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                    || nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                    || nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    // For example, with bDrawing set, every drawing revision is unchecked even if
                    // its extension and state would pass.
                    bool bSel = _FilterWithType(nodeTree, pdmCfg) && _FilterWithEx(nodeTree, pdmCfg) && _FilterWithState(nodeTree, pdmCfg);
                    nodeTree.CheckedState = bSel ? CheckState.Checked : CheckState.Unchecked;
                }
            }
        }

        #region 之类型控制
        private bool _FilterWithType(UltraTreeNode utNode, BritezaGraphNode _pdmCfg)
        {
            BritezaGraphNode nd = utNode.Tag as BritezaGraphNode;
            // A configuration flag set to true excludes that document type by default.
            if (_pdmCfg.entity.GetBoolPropVal("bRev") && nd.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (_pdmCfg.entity.GetBoolPropVal("bDrawing") && nd.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (_pdmCfg.entity.GetBoolPropVal("b3D") && nd.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            if (_pdmCfg.entity.GetBoolPropVal("bCapp") && nd.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }
            return true;

        }
        #endregion


        #region 之后缀过滤控制
        private bool _FilterWithEx(UltraTreeNode utNode, BritezaGraphNode _pdmCfg)
        {
            BritezaGraphNode nd = utNode.Tag as BritezaGraphNode;
            // Extensions are compared as-is, with the leading dot and with case sensitivity. The
            // configured list is separated by ';'.
            if (_pdmCfg.entity.GetPropVal("extension").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Contains(Path.GetExtension(nd.entity.GetPropVal("name"))))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 之状态控制
        private bool _FilterWithState(UltraTreeNode utNode, BritezaGraphNode _pdmCfg)
        {
            BritezaGraphNode nd = utNode.Tag as BritezaGraphNode;
            // When "bRelease" is set, only nodes whose lifestate is "2" are selected by default.
            if (_pdmCfg.entity.GetBoolPropVal("bRelease") && !nd.entity.GetPropVal("lifestate").Equals("2"))
            {
                return false;
            }
            return true;
        }

        #endregion
        /// <summary>
        /// The display name of each folder, part, product and class is rewritten using the
        /// configured rule for that class, keyed by its label. An empty rule leaves the name
        /// unchanged.
        /// </summary>
        private BritezaGraph RenameNode(BritezaGraph _graph)
        {
            var nodePdmCfg = SingleIntegrationDrsCfg.Instance.GetPdmCfg();

            #region Node命名规则
            // Each key is the name of a configuration property holding the rule, and each value is
            // the class whose nodes that rule renames.
            Dictionary<string, string> dic = new Dictionary<string, string>() {
                        {"文件夹","PdmFolder"},
                        { "零件","PlmPart"},
                        { "产品","PlmProduct"},
                        { "产品大类","PlmProductClassification"}};
            dic.ToList().ForEach(o =>
            {
                // Nodes are looked up by their current class, so this has to run before they are
                // retyped to PdmFolder.
                foreach (var node in _graph.GetNodesByClass(o.Value))
                {
                    var strRuler = nodePdmCfg.entity.GetPropVal(o.Key);
                    // The entity is marked even when _ConvertName then leaves its name unchanged;
                    // an empty rule does not mark it.
                    if (!string.IsNullOrEmpty(strRuler) && _MarkRenamed(node.entity))
                    {
                        node.entity.SetPropVal("name", _ConvertName(node.entity, strRuler));
                    }
                }
            });

            #endregion

            return _graph;
        }

        private string _ConvertName(BritezaObject _obj, string _strRuler)
        {
            // Objects with id 0 keep their name unchanged, so the naming rule only applies to
            // persisted objects.
            if (_obj.id == 0)
            {
                return _obj.GetPropVal("name");
            }
            // Odd-indexed pieces of a split on '%' are the placeholder names. For example,
            // "A%code%-%name%" splits into "A", "code", "-", "name", "", so "code" and "name" are
            // replaced by the object's property values. Any '%' left unpaired is then stripped.
            _strRuler.Split('%').Where((c, i) => i % 2 != 0).ToList().ForEach(o =>
              {
                  string strKeyRuler = string.Format("%{0}%", o);
                  // Each placeholder is replaced by the property of that name on the object being
                  // renamed.
                  string strValue = _obj.GetPropVal(o);
                  _strRuler = _strRuler.Replace(strKeyRuler, strValue);
              });
            _strRuler = _strRuler.Replace("%", string.Empty);
            return _strRuler;
        }

        private bool _MarkRenamed(BritezaObject _obj)
        {
            object marker;
            // Lookup is by object reference, so a JSON copy of an entity counts as a new, unmarked
            // object.
            if (m_renamedObjs.TryGetValue(_obj, out marker))
            {
                return false;
            }
            m_renamedObjs.Add(_obj, new object());
            return true;
        }

        private bool isPdmHideForm()
        {
            // The configuration is read again on each call rather than cached by the form.
            return SingleIntegrationDrsCfg.Instance.GetPdmCfg().entity.GetBoolPropVal("hideform");
        }
        private bool isDrsHideForm()
        {
            return SingleIntegrationDrsCfg.Instance.GetDrsCfg().entity.GetBoolPropVal("hideform");
        }

        private bool isSendRoot()
        {
            // bRoot decides in ExcuteDirectoryRoot whether the directory root is kept or replaced
            // by its first child.
            return SingleIntegrationDrsCfg.Instance.GetPdmCfg().entity.GetBoolPropVal("bRoot");
        }

        private bool isSelRoot()
        {
            // bSelRoot decides in _InitRoot whether the first directory entry is selected on load.
            return SingleIntegrationDrsCfg.Instance.GetPdmCfg().entity.GetBoolPropVal("bSelRoot");
        }

        private string GetProductRootName(string _oriName)
        {
            // An empty productRoot setting keeps the classification's own name.
            var strProductRootName = SingleIntegrationDrsCfg.Instance.GetPdmCfg().entity.GetPropVal("productRoot");
            if (string.IsNullOrEmpty(strProductRootName))
            {
                return _oriName;
            }
            return strProductRootName;

        }

        private string GetFolderRootName(string _oriName)
        {
            // An empty folderRoot setting keeps the folder's own name.
            var strProductRootName = SingleIntegrationDrsCfg.Instance.GetPdmCfg().entity.GetPropVal("folderRoot");
            if (string.IsNullOrEmpty(strProductRootName))
            {
                return _oriName;
            }
            return strProductRootName;

        }

        #region 窗体设计器生成的代码
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The source tree uses check-box nodes and both trees sort ascending, so node order on
        /// screen follows the sort rather than graph order; cbDirectory is owner-drawn, so each
        /// item is painted by cbDirectory_DrawItem.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            this.ultraTreeSrcData = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.checkBoxSubDoc = new System.Windows.Forms.CheckBox();
            this.checkBoxSubFolder = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn发放 = new System.Windows.Forms.Button();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.groupBoxSrc = new System.Windows.Forms.GroupBox();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.ultraTreePreView = new Briteza.Base.SecDevControl.BritezaUltraTree();
            this.groupBoxOpition = new System.Windows.Forms.GroupBox();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.btnAntiSel = new System.Windows.Forms.Button();
            this.flowLayoutPanelExt = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxExt = new System.Windows.Forms.GroupBox();
            this.cbDirectory = new System.Windows.Forms.ComboBox();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSrcData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).BeginInit();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.groupBoxSrc.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreePreView)).BeginInit();
            this.groupBoxOpition.SuspendLayout();
            this.groupBoxExt.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTreeSrcData
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreeSrcData.Appearance = appearance1;
            this.ultraTreeSrcData.AutoScrollHorizontal = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTreeSrcData.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreeSrcData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreeSrcData.FullRowSelect = true;
            this.ultraTreeSrcData.HideSelection = false;
            this.ultraTreeSrcData.Location = new System.Drawing.Point(3, 17);
            this.ultraTreeSrcData.Name = "ultraTreeSrcData";
            _override1.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.CheckBox;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.ultraTreeSrcData.Override = _override1;
            this.ultraTreeSrcData.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreeSrcData.Size = new System.Drawing.Size(345, 323);
            this.ultraTreeSrcData.TabIndex = 2;
            this.ultraTreeSrcData.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTreeSrcData_AfterCheck);
            // 
            // checkBoxSubDoc
            // 
            this.checkBoxSubDoc.AutoSize = true;
            this.checkBoxSubDoc.Location = new System.Drawing.Point(19, 22);
            this.checkBoxSubDoc.Name = "checkBoxSubDoc";
            this.checkBoxSubDoc.Size = new System.Drawing.Size(60, 16);
            this.checkBoxSubDoc.TabIndex = 3;
            this.checkBoxSubDoc.Text = "子文档";
            this.checkBoxSubDoc.UseVisualStyleBackColor = true;
            this.checkBoxSubDoc.CheckedChanged += new System.EventHandler(this.checkBoxSubDoc_CheckedChanged);
            // 
            // checkBoxSubFolder
            // 
            this.checkBoxSubFolder.AutoSize = true;
            this.checkBoxSubFolder.Location = new System.Drawing.Point(19, 52);
            this.checkBoxSubFolder.Name = "checkBoxSubFolder";
            this.checkBoxSubFolder.Size = new System.Drawing.Size(72, 16);
            this.checkBoxSubFolder.TabIndex = 4;
            this.checkBoxSubFolder.Text = "子文件夹";
            this.checkBoxSubFolder.UseVisualStyleBackColor = true;
            this.checkBoxSubFolder.CheckedChanged += new System.EventHandler(this.checkBoxSubFolder_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(542, 396);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(179, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "PDM图纸有层次，到发图都是平铺";
            // 
            // btn发放
            // 
            this.btn发放.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btn发放.Location = new System.Drawing.Point(646, 430);
            this.btn发放.Name = "btn发放";
            this.btn发放.Size = new System.Drawing.Size(90, 30);
            this.btn发放.TabIndex = 6;
            this.btn发放.Text = "发放(&R)";
            this.btn发放.UseVisualStyleBackColor = true;
            this.btn发放.Click += new System.EventHandler(this.btn发放_Click);
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Location = new System.Drawing.Point(0, 26);
            this.splitContainerTop.Name = "splitContainerTop";
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.groupBoxSrc);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.splitContainerTop.Panel2.Controls.Add(this.groupBoxPreview);
            this.splitContainerTop.Size = new System.Drawing.Size(748, 343);
            this.splitContainerTop.SplitterDistance = 351;
            this.splitContainerTop.TabIndex = 7;
            // 
            // groupBoxSrc
            // 
            this.groupBoxSrc.Controls.Add(this.ultraTreeSrcData);
            this.groupBoxSrc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSrc.Location = new System.Drawing.Point(0, 0);
            this.groupBoxSrc.Name = "groupBoxSrc";
            this.groupBoxSrc.Size = new System.Drawing.Size(351, 343);
            this.groupBoxSrc.TabIndex = 0;
            this.groupBoxSrc.TabStop = false;
            this.groupBoxSrc.Text = "待发放源文档";
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.ultraTreePreView);
            this.groupBoxPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxPreview.Location = new System.Drawing.Point(0, 0);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.Size = new System.Drawing.Size(393, 343);
            this.groupBoxPreview.TabIndex = 8;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Text = "发放结构预览";
            // 
            // ultraTreePreView
            // 
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraTreePreView.Appearance = appearance2;
            this.ultraTreePreView.AutoScrollHorizontal = Infragistics.Win.DefaultableBoolean.True;
            this.ultraTreePreView.DisplayStyle = Infragistics.Win.UltraWinTree.UltraTreeDisplayStyle.WindowsVista;
            this.ultraTreePreView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTreePreView.FullRowSelect = true;
            this.ultraTreePreView.HideSelection = false;
            this.ultraTreePreView.Location = new System.Drawing.Point(3, 17);
            this.ultraTreePreView.Name = "ultraTreePreView";
            _override2.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.ultraTreePreView.Override = _override2;
            this.ultraTreePreView.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
            this.ultraTreePreView.Size = new System.Drawing.Size(387, 323);
            this.ultraTreePreView.TabIndex = 3;
            // 
            // groupBoxOpition
            // 
            this.groupBoxOpition.Controls.Add(this.checkBoxSubDoc);
            this.groupBoxOpition.Controls.Add(this.checkBoxSubFolder);
            this.groupBoxOpition.Location = new System.Drawing.Point(100, 382);
            this.groupBoxOpition.Name = "groupBoxOpition";
            this.groupBoxOpition.Size = new System.Drawing.Size(126, 87);
            this.groupBoxOpition.TabIndex = 8;
            this.groupBoxOpition.TabStop = false;
            this.groupBoxOpition.Text = "子过滤";
            // 
            // btnSelAll
            // 
            this.btnSelAll.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnSelAll.Location = new System.Drawing.Point(3, 388);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(90, 30);
            this.btnSelAll.TabIndex = 9;
            this.btnSelAll.Text = "全选(&A)";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // btnAntiSel
            // 
            this.btnAntiSel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnAntiSel.Location = new System.Drawing.Point(3, 434);
            this.btnAntiSel.Name = "btnAntiSel";
            this.btnAntiSel.Size = new System.Drawing.Size(90, 30);
            this.btnAntiSel.TabIndex = 10;
            this.btnAntiSel.Text = "反选(&R)";
            this.btnAntiSel.UseVisualStyleBackColor = true;
            this.btnAntiSel.Click += new System.EventHandler(this.btnAntiSel_Click);
            // 
            // flowLayoutPanelExt
            // 
            this.flowLayoutPanelExt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelExt.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelExt.Location = new System.Drawing.Point(3, 17);
            this.flowLayoutPanelExt.Name = "flowLayoutPanelExt";
            this.flowLayoutPanelExt.Size = new System.Drawing.Size(287, 67);
            this.flowLayoutPanelExt.TabIndex = 11;
            // 
            // groupBoxExt
            // 
            this.groupBoxExt.Controls.Add(this.flowLayoutPanelExt);
            this.groupBoxExt.Location = new System.Drawing.Point(232, 382);
            this.groupBoxExt.Name = "groupBoxExt";
            this.groupBoxExt.Size = new System.Drawing.Size(293, 87);
            this.groupBoxExt.TabIndex = 12;
            this.groupBoxExt.TabStop = false;
            this.groupBoxExt.Text = "文件后缀过滤";
            // 
            // cbDirectory
            // 
            this.cbDirectory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbDirectory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDirectory.FormattingEnabled = true;
            this.cbDirectory.ItemHeight = 16;
            this.cbDirectory.Location = new System.Drawing.Point(3, 2);
            this.cbDirectory.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbDirectory.Name = "cbDirectory";
            this.cbDirectory.Size = new System.Drawing.Size(348, 22);
            this.cbDirectory.TabIndex = 13;
            this.cbDirectory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbDirectory_DrawItem);
            this.cbDirectory.SelectedIndexChanged += new System.EventHandler(this.cbDirectory_SelectedIndexChanged);
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(100, 23);
            this.label.TabIndex = 0;
            // 
            // FormDocToDRS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(748, 471);
            this.Controls.Add(this.cbDirectory);
            this.Controls.Add(this.groupBoxExt);
            this.Controls.Add(this.btnAntiSel);
            this.Controls.Add(this.btnSelAll);
            this.Controls.Add(this.groupBoxOpition);
            this.Controls.Add(this.splitContainerTop);
            this.Controls.Add(this.btn发放);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDocToDRS";
            this.ShowInTaskbar = false;
            this.Text = "下发到发图";
            this.Load += new System.EventHandler(this.FormDocToDRS_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreeSrcData)).EndInit();
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTop)).EndInit();
            this.splitContainerTop.ResumeLayout(false);
            this.groupBoxSrc.ResumeLayout(false);
            this.groupBoxPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTreePreView)).EndInit();
            this.groupBoxOpition.ResumeLayout(false);
            this.groupBoxOpition.PerformLayout();
            this.groupBoxExt.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The tree the user checks; every node carries its graph node in Tag.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreeSrcData;
        private System.Windows.Forms.CheckBox checkBoxSubDoc;
        private System.Windows.Forms.CheckBox checkBoxSubFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn发放;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.GroupBox groupBoxSrc;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        /// <summary>
        /// Display-only tree without check boxes, filled from a name-restored copy of
        /// m_graphPreview.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraTree ultraTreePreView;
        private System.Windows.Forms.GroupBox groupBoxOpition;
        private System.Windows.Forms.Button btnSelAll;
        private System.Windows.Forms.Button btnAntiSel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelExt;
        private System.Windows.Forms.GroupBox groupBoxExt;
        /// <summary>
        /// Owner-drawn, read-only list of directory nodes; selecting an entry rebuilds the source
        /// tree along that path.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDirectory;
        private System.Windows.Forms.Label label;
        #endregion
    }
}
