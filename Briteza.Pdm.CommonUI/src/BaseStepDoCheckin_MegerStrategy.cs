/*
 * Turns a graph of files picked for upload into a merged import graph by comparing it with what
 * the server already holds, and decides per node whether to add, reference, skip or leave it.
 * _DoExecute numbers the nodes and fills their Ext property, may run the ValidDoc naming checks,
 * and asks the server for a merge diff. _ReadNodeId indexes the diff's incoming document nodes,
 * and _RecurseMegerGraphNodeStrategy then walks the diff to build the result tree while filling
 * notice lists. Those lists either drive Yes/No prompts or abort the step with one combined
 * message. Subclasses supply the match relations, the document class, the current-revision lookup
 * and the view-right check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Briteza.Base.CommonUI;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传步骤框架基类（合并策略）
    /// </summary>
    public abstract class BaseStepDoCheckin_MegerStrategy : BaseStepDoUpload
    {
        //获取匹配关系的方式
        protected abstract IList<string> _GetMatchRelation();

        /// <summary>
        /// 文件类
        /// </summary>
        protected abstract MetaClass DocClass { get; }

        /// <summary>
        /// 获取当前版本要查看的实例
        /// </summary>
        /// <param name="_jobj"></param>
        /// <returns></returns>
        protected abstract BritezaObject _GetCurDocRev(BritezaObject _jobj);

        /// <summary>
        /// 获取查看文件权限
        /// </summary>
        protected abstract delegateCheckRightAction _GetDocCheckViewRight();

        /// <summary>
        /// Only the form reaches this class's own logic; the other base arguments are empty strings
        /// or null. The confirmation dialogs in _DoExecute are shown on m_frm.
        /// </summary>
        public BaseStepDoCheckin_MegerStrategy(BritezaForm _frm)
            : base(_frm, "", "", null, null, "", "")
        {
        }

        #region BaseStepDoCheckin -  DoExecute
        /// <summary>
        /// Returns a new graph whose single root is the tree built by
        /// _RecurseMegerGraphNodeStrategy. The user cancelling a prompt or any blocking notice ends
        /// the step with an Information-level ITMException; failed file checks end it with a
        /// Warning-level one.
        /// </summary>
        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            // A null graph, or one with no roots, is rejected before any server call.
            if (_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "上传文件异常");
            }

            #region 2获取导入文件图
            WebPersistenceMgr _wpm = new WebPersistenceMgr(null);

            //获取创建关系时依据的关系
            IList<string> _lstMatchRelation = _GetMatchRelation();
            //给NodeID赋值
            IList<BritezaGraphNode> _lstBritezaGraphNode = _jgraph.GetAllNodes();
            // Ids start at 1 and follow the order of GetAllNodes, so three nodes get 1, 2 and 3.
            // _ReadNodeId skips nodes whose nodeId is 0, so starting at 1 keeps every node
            // eligible for its index.
            long _lnodeid = 1;
            foreach (BritezaGraphNode _jgraphnode in _lstBritezaGraphNode)
            {
                _jgraphnode.nodeId = _lnodeid++;
                // Every dot is removed from the extension that is returned, so ".abc" is stored as
                // "abc".
                string ext = FileHelper.GetFileRealExtention(_jgraphnode.entity.GetPropVal("name")).Replace(".", "");
                _jgraphnode.entity.SetPropVal("Ext", ext);
            }
            #region 文件校验
            // Naming and part-number checks run only when the CUSTOM_MODEL parameter is "draneza".
            // Any finding aborts with a warning before the graph is compared.
            if (SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL").Equals("draneza"))
            {
                // ValidDoc returns an empty string when it finds nothing; any text is its complete
                // report.
                string lscheck = ValidDoc(_jgraph);
                if (!string.IsNullOrEmpty(lscheck))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, lscheck);
                }
            }
            #endregion
            //依据图的比较
            BritezaGraphDiffResult _jgraphddiffmergeresult = _wpm.TryBatchDo(null, _jgraph, emTryBatchDoStrategy.ImportUpdateMerge, _lstMatchRelation);

            // Maps the nodeId of each incoming document-class node in the diff to that node. The
            // recursion looks up a diff result's matchedNode here to tell a duplicate inside this
            // same upload from a match against an object already in the system.
            Dictionary<long, BritezaGraphNode> _dctidrightnode = new Dictionary<long, BritezaGraphNode>();
            _ReadNodeId(_jgraphddiffmergeresult, _dctidrightnode);
            // The empty root is passed by ref and filled in place; children are appended to it as
            // the recursion descends.
            BritezaGraphNode _jgraphresultnode = new BritezaGraphNode();

            // The recursion appends node labels to these lists; each non-empty list becomes one
            // numbered section of the blocking message.
            IList<string> _lstStrLockNotice = new List<string>();
            IList<string> _lstStrUnNormalStateNotice = new List<string>();
            IList<string> _lstStrRightNotice = new List<string>();
            IList<string> _lstStrSameNotice = new List<string>();

            IList<string> lssameupgrade = new List<string>();//升版
            // Passed to the recursion as its reference-notice list. It receives the label of every
            // node matched to an existing system object, whatever the later state or right checks
            // decide.
            IList<string> lssamevisual = new List<string>();//重复借用

            // Gathers every blocking section so the user sees all problems in one message rather
            // than one at a time.
            string strNotice = "";
            //递归判断是否要添加进来
            _RecurseMegerGraphNodeStrategy(ref _jgraphresultnode, _jgraphddiffmergeresult, ref _lstStrSameNotice, ref _lstStrUnNormalStateNotice, ref _lstStrRightNotice, ref _lstStrLockNotice, _dctidrightnode, ref lssamevisual, ref lssameupgrade);

            //重复检验
            if (lssamevisual.Count > 0)
            {
                // Each entry gets a 1-based index, so two labels produce "[1]. a" and "[2]. b".
                // Any answer other than Yes aborts the whole step.
                string lnotice = "本次以下导入文件与系统内文件重复，重复文件将会借用，是否继续？\r\n（是：借用  否：终止）：\r\n";
                for (int i = 0; i < lssamevisual.Count; i++)
                {
                    lnotice += string.Format("[{0}]. {1}\r\n", i + 1, lssamevisual[i]);
                }
                if (BritezaFormMessage.Show(m_frm, lnotice, emMessageType.Question) != DialogResult.Yes)
                {
                    throw new ITMException(emErrorCodeLevel.Information, "操作已终止！");
                }
            }
            // This second prompt is shown only after the borrowing prompt above was accepted or
            // had nothing to list.
            if (lssameupgrade.Count > 0)
            {
                string lnotice = "本次以下导入文件与系统内文件重复，重复文件将会升版，是否继续？\r\n（是：升版  否：终止）：\r\n";
                for (int i = 0; i < lssameupgrade.Count; i++)
                {
                    lnotice += string.Format("[{0}]. {1}\r\n", i + 1, lssameupgrade[i]);
                }
                if (BritezaFormMessage.Show(m_frm, lnotice, emMessageType.Question) != DialogResult.Yes)
                {
                    throw new ITMException(emErrorCodeLevel.Information, "操作已终止！");
                }
            }
            // Sections are appended in a fixed order: duplicates, unsuitable state, locked, then
            // missing view right. Each section restarts its numbering at 1.
            if (_lstStrSameNotice.Count > 0)
            {
                strNotice += "本次以下导入文件与系统内文件重复，请验证：\r\n";
                for (int i = 0; i < _lstStrSameNotice.Count; i++)
                {
                    strNotice += string.Format("[{0}]. {1}\r\n", i + 1, _lstStrSameNotice[i]);
                }
            }
            if (_lstStrUnNormalStateNotice.Count > 0)
            {
                strNotice += "本次以下导入文件的状态不适合升版，请验证：\r\n";
                for (int i = 0; i < _lstStrUnNormalStateNotice.Count; i++)
                {
                    strNotice += string.Format("[{0}]. {1}\r\n", i + 1, _lstStrUnNormalStateNotice[i]);
                }
            }
            if (_lstStrLockNotice.Count > 0)
            {
                strNotice += "本次以下导入文件为锁定状态，不可升版，请验证：\r\n";
                for (int i = 0; i < _lstStrLockNotice.Count; i++)
                {
                    strNotice += string.Format("[{0}]. {1}\r\n", i + 1, _lstStrLockNotice[i]);
                }
            }
            if (_lstStrRightNotice.Count > 0)
            {
                strNotice += "本次以下导入文件没有查看权限，请验证：\r\n";
                for (int i = 0; i < _lstStrRightNotice.Count; i++)
                {
                    strNotice += string.Format("[{0}]. {1}\r\n", i + 1, _lstStrRightNotice[i]);
                }
            }
            // This check comes after the prompts, so a user who agreed to borrow files can still
            // be stopped here by a state or right notice.
            if (!string.IsNullOrEmpty(strNotice))
            {
                throw new ITMException(emErrorCodeLevel.Information, strNotice);
            }
            #endregion
            BritezaGraph jret = new BritezaGraph
            {
                roots = { _jgraphresultnode }
            };
            return jret;
        }
        /// <summary>
        /// Fills _node from one diff result and recurses into its children. A result with only an
        /// incoming side is either a new file or a match: it becomes a reference to a duplicate in
        /// the upload, a reference to or skip of an existing revision, or an add. A result with
        /// only a system side is kept as DONOTHING or IGNOREIMPORT. A result with both sides keeps
        /// the system id and relation and is ignored for import.
        /// </summary>
        private void _RecurseMegerGraphNodeStrategy(ref BritezaGraphNode _node, BritezaGraphDiffResult _pDiffResult
            , ref IList<string> _lstStrSameNotice, ref IList<string> _lstStrUnNormalStateNotice, ref IList<string> _lstStrRightNotice
            , ref IList<string> _lstStrLockNotice, Dictionary<long, BritezaGraphNode> _dctDiffRightNode
            , ref IList<string> _lstStrReferenctNotice, ref IList<string> _lstStrUpGradeNotice)
        {
            // When this becomes false, the node's children are not visited, so the result tree is
            // cut below any blocked node.
            bool _iscontinue = true;

            #region 对数据进行赋值
            //剔除右侧有，左方没有
            if (_pDiffResult.left == null && _pDiffResult.right != null)
            {
                // Only nodes of the subclass's document class get duplicate and match handling;
                // every other type falls through to the add branch below.
                if (_pDiffResult.right.entity.type.Equals(DocClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    //判断处理
                    if (_dctDiffRightNode.ContainsKey(_pDiffResult.matchedNode))
                    {
                        // matchedNode points at another document node of this upload, so this node
                        // becomes a reference to that entity. The relation is flagged reference=1
                        // with the entity id, and EXPORTCHILDONLY is set.
                        _node.entity = _pDiffResult.right.entity;
                        _node.matchedNodeId = _pDiffResult.matchedNode;
                        _node.nodeId = _pDiffResult.right.nodeId;//本步骤把排重的计算要素进行了重新赋值
                        _node.relation = _pDiffResult.right.relation;
                        _node.relation.SetPropVal("reference", "1");
                        _node.relation.SetLongPropVal("reference_objid", _pDiffResult.right.entity.id);
                        _node.strategy = emImportStrategy.EXPORTCHILDONLY;
                    }
                    else if (_pDiffResult.matchedObj != null)
                    {
                        // The matched system object is mapped to its current revision through the
                        // subclass. The incoming entity is kept but given that revision's id, so
                        // the checks below run against the stored revision.
                        BritezaObject _jobjCurVersionRevNode = _GetCurDocRev(_pDiffResult.matchedObj);
                        _node.nodeId = _pDiffResult.right.nodeId;
                        _node.entity = _pDiffResult.right.entity;
                        _node.entity.id = _jobjCurVersionRevNode.id;
                        _node.relation = _pDiffResult.right.relation;
                        // Without view right on the entity, the node is listed in the right notice
                        // and its subtree is skipped.
                        if (_GetDocCheckViewRight()(_node.entity, null))
                        {
                            string _strLifestate = _jobjCurVersionRevNode.GetPropVal("LifeState");
                            // LifeState "0" or "2" makes the node a reference with
                            // EXPORTCHILDONLY, the same outcome as a duplicate inside the upload.
                            // Here reference_objid is written as a string, not through
                            // SetLongPropVal.
                            if (_strLifestate.Equals("0", StringComparison.CurrentCultureIgnoreCase)
                                || _strLifestate.Equals("2", StringComparison.CurrentCultureIgnoreCase))
                            {
                                _node.relation.SetPropVal("reference", "1");
                                _node.relation.SetPropVal("reference_objid", _pDiffResult.right.entity.id.ToString());
                                _node.strategy = emImportStrategy.EXPORTCHILDONLY;
                            }
                            else if (_strLifestate.Equals("1", StringComparison.CurrentCultureIgnoreCase)
                                || _strLifestate.Equals("3", StringComparison.CurrentCultureIgnoreCase))
                            {
                                //下载中的文件，判断是否是同一文件路径
                                string _strPath_Data = _GetCheckoutFilePath(_jobjCurVersionRevNode);
                                // Both paths are normalised with Path.GetFullPath and compared
                                // case-insensitively. A match means the incoming file is the
                                // checked-out copy: the node is skipped, but its children are
                                // still visited.
                                string _strPath_Import = Path.GetFullPath(_node.entity.GetPropVal("fullpath"));
                                if (!string.IsNullOrEmpty(_strPath_Import) && _strPath_Data.Equals(_strPath_Import, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    _node.strategy = emImportStrategy.IGNOREIMPORT;
                                }
                                else
                                {
                                    // A checked-out revision whose path differs from the incoming
                                    // file is reported as an unsuitable state and its subtree is
                                    // cut.
                                    _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                    _node.strategy = emImportStrategy.IGNOREIMPORT;
                                    _iscontinue = false;
                                }
                            }
                            else
                            {
                                // Any LifeState other than "0" to "3" is handled the same way as a
                                // path mismatch.
                                _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                _node.strategy = emImportStrategy.IGNOREIMPORT;
                                _iscontinue = false;
                            }

                        }
                        else
                        {
                            _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            _node.strategy = emImportStrategy.IGNOREIMPORT;
                            _iscontinue = false;
                        }
                        // Runs for every matched node, even one that just failed a check, so its
                        // label also appears in the borrowing prompt.
                        _lstStrReferenctNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                    }
                    else
                    {
                        //当成Add文件来处理
                        _node.nodeId = _pDiffResult.right.nodeId;
                        _node.entity = _pDiffResult.right.entity;
                        // A document with no match of any kind is added, and its id is cleared to
                        // 0 alongside IMPORTADD.
                        _node.entity.id = 0;
                        _node.strategy = emImportStrategy.IMPORTADD;
                        _node.relation = _pDiffResult.right.relation;
                    }
                }
                else
                {
                    //当成Add文件来处理
                    _node.nodeId = _pDiffResult.right.nodeId;
                    // Non-document nodes are added with the id they came with.
                    _node.entity = _pDiffResult.right.entity;
                    _node.strategy = emImportStrategy.IMPORTADD;
                    _node.relation = _pDiffResult.right.relation;
                }
            }
            else if (_pDiffResult.left != null && _pDiffResult.right == null)
            {
                // The node exists only in the system. Under a relation accepted by _IsDocRelation
                // it is kept as DONOTHING. Under any other relation, or with no relation at all,
                // it is ignored and its children are not visited.
                _node.nodeId = _pDiffResult.left.nodeId;
                _node.entity = _pDiffResult.left.entity;
                _node.relation = _pDiffResult.left.relation;
                //文件类
                if (_node.relation != null && _IsDocRelation(_node.relation.lType))
                {
                    _node.strategy = emImportStrategy.DONOTHING;
                }
                else
                {
                    _node.strategy = emImportStrategy.IGNOREIMPORT;
                    _iscontinue = false;
                }
            }
            else if (_pDiffResult.left != null && _pDiffResult.right != null)
            {
                // The node exists on both sides: it keeps the incoming entity data under the
                // system id. It also keeps the system relation, carrying the incoming relation's
                // properties when both relations exist. The node itself is IGNOREIMPORT, but its
                // children are still processed.
                _node.nodeId = _pDiffResult.right.nodeId;
                _node.entity = _pDiffResult.right.entity;
                _node.entity.id = _pDiffResult.left.entity.id;
                _node.relation = _pDiffResult.left.relation;
                if (_pDiffResult.left.relation != null && _pDiffResult.right.relation != null)
                {
                    _node.relation.properties = _pDiffResult.right.relation.properties;
                }
                _node.strategy = emImportStrategy.IGNOREIMPORT;
            }
            #endregion
            if (_iscontinue)
            {
                //递归子图
                foreach (BritezaGraphDiffResult _pNextDiffResult in _pDiffResult.nextDiffResult)
                {
                    // Each child diff result gets a fresh node, filled by the same rules and
                    // appended in diff order, so the result tree mirrors the diff tree except
                    // where a subtree was cut.
                    BritezaGraphNode _jgraphNode = new BritezaGraphNode();
                    _RecurseMegerGraphNodeStrategy(ref _jgraphNode, _pNextDiffResult, ref _lstStrSameNotice, ref _lstStrUnNormalStateNotice
                        , ref _lstStrRightNotice, ref _lstStrLockNotice, _dctDiffRightNode, ref _lstStrReferenctNotice, ref _lstStrUpGradeNotice);
                    _node.children.Add(_jgraphNode);
                }
            }
        }
        /// <summary>
        /// 读取NODEID
        /// </summary>
        /// <param name="_diffresult"></param>
        /// <param name="_dctDiffRightNode"></param>
        private void _ReadNodeId(BritezaGraphDiffResult _diffresult
            , Dictionary<long, BritezaGraphNode> _dctDiffRightNode)
        {
            // Breadth-first walk over the whole diff tree using a queue. It records every incoming
            // node of the document class whose nodeId is non-zero. When two nodes share an id, the
            // first one reached stays in the dictionary.
            Queue<BritezaGraphDiffResult> _queue = new Queue<BritezaGraphDiffResult>();
            _queue.Enqueue(_diffresult);
            while (_queue.Count > 0)
            {
                BritezaGraphDiffResult _pdiffResult = _queue.Dequeue();
                //剔除右侧有，左方没有
                if (_pdiffResult.right != null)
                {
                    if (_pdiffResult.right.entity.type.Equals(DocClass.internalName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (_pdiffResult.right.nodeId != 0 && !_dctDiffRightNode.ContainsKey(_pdiffResult.right.nodeId))
                        {
                            _dctDiffRightNode.Add(_pdiffResult.right.nodeId, _pdiffResult.right);
                        }
                    }
                }
                //递归子图
                foreach (BritezaGraphDiffResult _pNextDiffResult in _pdiffResult.nextDiffResult)
                {
                    _queue.Enqueue(_pNextDiffResult);
                }
            }
        }
        /// <summary>
        /// 判断是否是文件文件夹关系
        /// </summary>
        /// <param name="_strRelationType"></param>
        /// <returns></returns>
        protected virtual bool _IsDocRelation(string _strRelationType)
        {
            // Case-insensitive match against two relation type names. The method is virtual, so a
            // subclass can accept other relation types.
            return _strRelationType.Equals("Pdm3DDocumentRevHierarchy",StringComparison.CurrentCultureIgnoreCase)
                || _strRelationType.Equals("Pdm3DDocumentRevModelDrawing", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// 读取检出文件路径
        /// </summary>
        /// <param name="_jobj"></param>
        /// <returns></returns>
        protected virtual string _GetCheckoutFilePath(BritezaObject _jobj)
        {
            // Reads the object's check-out relation. Zero or several relations give "", which
            // never equals a non-empty import path, so such nodes end up in the state notice.
            WebQueryMgr _wqm = new WebQueryMgr(null);
            IList<BritezaGraphNode> _listnode = _wqm.QueryRelatedGraphNode(null, _jobj, "Pdm3DDocumentCheckedout");
            if (_listnode == null || _listnode.Count != 1)
            {
                return "";
            }
            else
            {
                // The relation's "path" is combined with the object's name and normalised so it
                // can be compared with the incoming fullpath. For example, a folder path and the
                // name "a.x" give that folder followed by "a.x".
                return Path.GetFullPath(Path.Combine(_listnode[0].relation.GetPropVal("path"), _jobj.GetPropVal("name")));
            }
        }
        #endregion
        #region 校验文件

        /// <summary>
        /// 校验文件
        /// </summary>
        /// <param name="_jgraph"></param>
        /// <returns></returns>
        private string ValidDoc(BritezaGraph _jgraph)
        {
            // Findings are keyed by file name including extension, so each file is reported at
            // most once per category and its first message wins. C holds CS/QS/QL/LS numbers, B
            // holds numbers starting with 06, and G holds every other non-empty material number.
            Dictionary<string, string> _dctCnotice = new Dictionary<string, string>();
            Dictionary<string, string> _dctGnotice = new Dictionary<string, string>();
            Dictionary<string, string> _dctBnotice = new Dictionary<string, string>();
            Dictionary<string, string> _dctNoMaterialNoNotice = new Dictionary<string, string>();
            string strfilter = "";

            // False only until the first SELECT is written; each later SELECT is then prefixed
            // with "UNION all", so all nodes are checked in one query.
            bool isFirst = false;
            // Only nodes of class Pdm3DDocumentRev are checked here, whatever DocClass the
            // subclass returns.
            foreach (BritezaGraphNode graphNode in _jgraph.GetNodesByClass("Pdm3DDocumentRev"))
            {
                string filename = Path.GetFileNameWithoutExtension(graphNode.entity.GetPropVal("name"));
                string materialno = graphNode.entity.GetPropVal("materialno");
                string material = graphNode.entity.GetPropVal("Material");
                // FileType_3D is written onto the entity itself. It narrows the SQL lookup below
                // and stays on the graph that is later sent for comparison.
                graphNode.entity.SetPropVal("FileType_3D", FileHelper.GetFileType_3D(graphNode.entity.GetPropVal("name")));
                // An empty material number yields only the "empty" finding; the naming and length
                // checks are skipped for that node.
                if (materialno.Length == 0)
                {
                    if (!_dctNoMaterialNoNotice.ContainsKey(graphNode.entity.GetPropVal("name")))
                    {
                        string strnotice = string.Format("{0}；料号为空", graphNode);
                        _dctNoMaterialNoNotice.Add(graphNode.entity.GetPropVal("name"), strnotice);
                    }
                }
                else if (materialno.Length >= 2)
                {
                    // Prefixes are compared case-insensitively on the first two characters, so
                    // "06" and "qs" are matched like their upper-case forms.
                    if (materialno.Substring(0, 2).Equals("06", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string strnotice = "";
                        // A material number must be exactly 10 characters long; "06123" has 5 and
                        // is flagged.
                        if (graphNode.entity.GetPropVal("materialno").Length != 10)
                        {
                            strnotice += "料号长度不为10；";
                        }
                        if (graphNode.entity.GetPropVal("IsPhonTom").Equals("1"))
                        {
                            strnotice += "是虚拟件";
                        }
                        if (material.Contains("<") || material.Contains(">"))
                        {
                            strnotice += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(strnotice) && !_dctBnotice.ContainsKey(graphNode.entity.GetPropVal("name")))
                        {
                            strnotice = String.Format("{0}；", graphNode) + strnotice;
                            _dctBnotice.Add(graphNode.entity.GetPropVal("name"), strnotice);
                        }
                    }
                    else if (materialno.Substring(0, 2).Equals("QS", StringComparison.CurrentCultureIgnoreCase)|| materialno.Substring(0, 2).Equals("CS", StringComparison.CurrentCultureIgnoreCase)
                        || materialno.Substring(0, 2).Equals("QL", StringComparison.CurrentCultureIgnoreCase)|| materialno.Substring(0, 2).Equals("LS", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string strnotice = "";
                        string lsnotice = graphNode.entity.GetPropVal("materialno") + "_" + graphNode.entity.GetPropVal("itemname");
                        // The file name without extension must equal the material number, an
                        // underscore and the item name. Material number "QS01" with item name
                        // "Bracket" expects "QS01_Bracket".
                        if (!filename.Equals(lsnotice, StringComparison.CurrentCultureIgnoreCase))
                        {
                            strnotice += "提取为：" + graphNode.entity.GetPropVal("materialno") + "_" + graphNode.entity.GetPropVal("itemname");
                        }
                        if (material.Contains("<") || material.Contains(">"))
                        {
                            strnotice += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(strnotice) && !_dctCnotice.ContainsKey(graphNode.entity.GetPropVal("name")))
                        {
                            strnotice = string.Format("{0}；", graphNode) + strnotice;
                            _dctCnotice.Add(graphNode.entity.GetPropVal("name"), strnotice);
                        }
                    }
                    else
                    {
                        string strnotice = "";
                        // The expected name joins item name and Specification with no separator:
                        // "Bolt" and "M6" expect "BoltM6".
                        string lsnotice = graphNode.entity.GetPropVal("itemname") + graphNode.entity.GetPropVal("Specification");
                        if (!filename.Equals(lsnotice, StringComparison.CurrentCultureIgnoreCase))
                        {
                            strnotice += "提取为：" + graphNode.entity.GetPropVal("itemname") + graphNode.entity.GetPropVal("Specification") + "；";
                        }
                        if (graphNode.entity.GetPropVal("materialno").Length != 10)
                        {
                            strnotice += "料号长度不为10；";
                        }
                        if (string.IsNullOrWhiteSpace(graphNode.entity.GetPropVal("pingpai")))
                        {
                            strnotice += "外购件品牌为空；";
                        }
                        if (graphNode.entity.GetPropVal("IsPhonTom").Equals("1"))
                        {
                            strnotice += "是虚拟件";
                        }
                        if (material.Contains("<") || material.Contains(">"))
                        {
                            strnotice += "材料(Material)中不能包含特殊符号<>";
                        }
                        if (!string.IsNullOrWhiteSpace(strnotice) && !_dctGnotice.ContainsKey(graphNode.entity.GetPropVal("name")))
                        {
                            strnotice = string.Format("{0}；", graphNode) + strnotice;
                            _dctGnotice.Add(graphNode.entity.GetPropVal("name"), strnotice);
                        }
                    }
                }
                else
                {
                    // A one-character material number gets the same checks as the general branch
                    // and goes into the same dictionary. Its length is never 10, so it is always
                    // flagged.
                    string strnotice = "";
                    string lsnotice = graphNode.entity.GetPropVal("itemname") + graphNode.entity.GetPropVal("Specification");
                    if (!filename.Equals(lsnotice, StringComparison.CurrentCultureIgnoreCase))
                    {
                        strnotice += "提取为：" + graphNode.entity.GetPropVal("itemname") + graphNode.entity.GetPropVal("Specification") + "；";
                    }
                    if (graphNode.entity.GetPropVal("materialno").Length != 10)
                    {
                        strnotice += "料号长度不为10；";
                    }
                    if (string.IsNullOrWhiteSpace(graphNode.entity.GetPropVal("pingpai")))
                    {
                        strnotice += "外购件品牌为空；";
                    }
                    if (graphNode.entity.GetPropVal("IsPhonTom").Equals("1"))
                    {
                        strnotice += "是虚拟件";
                    }
                    if (material.Contains("<") || material.Contains(">"))
                    {
                        strnotice += "材料(Material)中不能包含特殊符号<>";
                    }
                    if (!string.IsNullOrWhiteSpace(strnotice) && !_dctGnotice.ContainsKey(graphNode.entity.GetPropVal("name")))
                    {
                        strnotice = string.Format("{0}；", graphNode) + strnotice;
                        _dctGnotice.Add(graphNode.entity.GetPropVal("name"), strnotice);
                    }
                }

                if (isFirst)
                {
                    strfilter += "UNION all ";
                }
                // One SELECT per node over system revisions with the same material number and
                // FileType_3D. A row with the same name yields an empty notice; a row with a
                // different name yields the original and borrowed names. All values pass through
                // _SqlEscape inside N'' literals.
                strfilter += "select ( case when name = N'" + _SqlEscape(graphNode.entity.GetPropVal("name")) + "' \r\nand materialno=N'" + _SqlEscape(graphNode.entity.GetPropVal("materialno"))
                + "' then ''\r\nwhen materialno=N'" + _SqlEscape(graphNode.entity.GetPropVal("materialno"))
                + "' then '原文件：" + _SqlEscape(graphNode.entity.GetPropVal("name")) + "；借用文件：'+name end)notice \r\nfrom Pdm_3DDocumentRev where materialno=N'" + _SqlEscape(graphNode.entity.GetPropVal("materialno")) + "' and FileType_3D=N'" + _SqlEscape(graphNode.entity.GetPropVal("FileType_3D")) + "'";
                isFirst = true;

            }

            //系统内相同料号不同名文件的检验
            string strallnotice = "";

            WebExecuteSqlMgr _web = new WebExecuteSqlMgr(null);
            IList<BritezaObject> _listb = _web.ExecuteSql("PDM", strfilter);
            // Rows with a blank notice are dropped, so only system files that share the number and
            // type but have another name remain.
            _listb = _listb.Where(o => !string.IsNullOrWhiteSpace(o.GetPropVal("notice"))).ToList();
            if (_listb.Count > 0)
            {
                strallnotice += "检测到原文件与借用件名称不一致。文件如下：\r\n";
                int _nIndex = 1;
                foreach (BritezaObject item in _listb)
                {
                    if(!string.IsNullOrWhiteSpace(item.GetPropVal("notice")))
                    {
                        strallnotice += string.Format("[{0}]. {1}\r\n", _nIndex, item.GetPropVal("notice"));
                        _nIndex += 1;
                    }
                }
            }

            // Sections follow a fixed order: database name conflicts, then CS/QS/QL/LS, other
            // numbers, 06, and empty numbers. Each section restarts its numbering at 1.
            if (_dctCnotice.Count > 0)
            {
                strallnotice += "检测到料号CS/QS/QL/LS开头的文件，无后缀文件名和料号_名称不一致。文件如下:\r\n";
                int _nIndex = 1;
                foreach (string filename in _dctCnotice.Keys)
                {
                    strallnotice += string.Format("[{0}]. {1}\r\n", _nIndex, _dctCnotice[filename]);
                    _nIndex += 1;
                }
            }
            if (_dctGnotice.Count > 0)
            {
                strallnotice += "检测到外购件文件名（名称规格）问题、料号长度不为10、外购件品牌为空或是虚拟件问题。\r\n文件如下:\r\n";
                int _nIndex = 1;
                foreach (string filename in _dctGnotice.Keys)
                {
                    strallnotice += string.Format("[{0}]. {1}\r\n", _nIndex, _dctGnotice[filename]);
                    _nIndex += 1;
                }
            }
            if (_dctBnotice.Count > 0)
            {
                strallnotice += "检测到06开头标准件不符合，料号长度为10或是虚拟件问题。\r\n文件如下:\r\n";
                int _nIndex = 1;
                foreach (string filename in _dctBnotice.Keys)
                {
                    strallnotice += string.Format("[{0}]. {1}\r\n", _nIndex, _dctBnotice[filename]);
                    _nIndex += 1;
                }
            }
            if (_dctNoMaterialNoNotice.Count > 0)
            {
                strallnotice += "检测料号为空的文件。\r\n文件如下:\r\n";
                int _nIndex = 1;
                foreach (string filename in _dctNoMaterialNoNotice.Keys)
                {
                    strallnotice += string.Format("[{0}]. {1}\r\n", _nIndex, _dctNoMaterialNoNotice[filename]);
                    _nIndex += 1;
                }
            }

            // An empty result means no findings. Any text makes _DoExecute abort with a Warning
            // before the graph is compared.
            return strallnotice;
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="_strValue"></param>
        /// <returns></returns>
        private static string _SqlEscape(string _strValue)
        {
            // Null becomes empty and each single quote is doubled, so "a'b" becomes "a''b" inside
            // the literal.
            return (_strValue ?? "").Replace("'", "''");
        }
        #endregion
    }
}
