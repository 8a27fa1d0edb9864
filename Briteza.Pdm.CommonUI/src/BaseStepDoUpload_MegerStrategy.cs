/*
 * Works out a save strategy for each node of a graph about to be uploaded. _DoExecute numbers the
 * nodes, asks the server for a merge diff and indexes the uploaded document nodes. It then
 * rebuilds a result tree with _RecurseMeger, which hands matches under the same parent to the
 * subclass through _DoUpGrade and matches elsewhere to _MatchedObj. Every skipped or affected file
 * goes into one Notices object, which drives the confirmation question and the final message.
 * Subclasses supply the document class, version lookups, view-right check and matching relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传合并策略步骤基类：把待上传的图与服务器上的数据比对（TryBatchDo，按 _GetMatchRelation 的关系），
    /// 按比对结果给每个节点定保存策略：
    ///   服务器没有的：新建；与本次另一个上传文档相同的：参照那个节点；与库中其他位置的文档相同（内容也相同）的：借用；
    ///   父对象下已有的：由 _DoUpGrade 决定（升版、修订或忽略）；服务器有、本次没有上传的：不进结果图（保持不变）。
    /// 忽略、借用、升版的文件列出来请用户确认，确认后返回只有一个根节点的结果图。
    /// </summary>
    public abstract class BaseStepDoUpload_MegerStrategy : BaseStepDoUpload
    {
        /// <summary>文档类</summary>
        protected abstract MetaClass DocClass { get; }
        /// <summary>文档的当前版本</summary>
        protected abstract BritezaObject _GetCurDocRev(BritezaObject _jobj);
        /// <summary>文档版本的当前版次</summary>
        protected abstract BritezaObject _GetCurDocItr(BritezaObject _jobj);
        /// <summary>查看文档的权限检查</summary>
        protected abstract delegateCheckRightAction _GetDocCheckViewRight();
        /// <summary>比对时沿用的关系</summary>
        protected abstract IList<string> _GetMatchRelation();

        /// <summary>
        /// Only the form is passed on: folder type, document type, flag and param become empty
        /// strings, the control result null and the parameter table empty.
        /// </summary>
        public BaseStepDoUpload_MegerStrategy(BritezaForm _frm)
            : base(_frm, "", "", null, null, "", "")
        {
        }

        /// <summary>
        /// 父对象下已有同名文档（left 为库中的，right 为上传的）时给节点定策略，并把节点记入相应的提示列表；
        /// _bCheckChild 置为 false 时不再处理其子节点。
        /// </summary>
        protected abstract void _DoUpGrade(ref BritezaGraphNode _node, ref IList<string> _lstStrSameNotice, ref IList<BritezaGraphNode> _lstStrUnNormalStateNotice,
            ref IList<string> _lstStrUpGradeNotice, ref IList<string> _lstStrLockNotice, ref IList<string> _lstStrReleaseNotice, ref IList<string> _lstStrReferenctErrNotice,
            ref IList<string> _lstStrRightNotice, ref IList<string> _lstStrUnEnaleUpRevNotice, ref bool _bCheckChild, BritezaGraphDiffResult _pDiffResult);

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "上传文件异常");
            }
            if (DocClass == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "未找到上传的文档类！");
            }

            // 节点从 1 开始编号，比对结果中的 matchedNode 指向这些编号
            long lNodeId = 1;
            // Ids start at 1 because 0 means no node: _ReadNodeId ignores id 0 and _RecurseMeger
            // treats a matchedNode of 0 as no match. Numbering follows GetAllNodes order, so three
            // nodes get 1, 2 and 3.
            foreach (BritezaGraphNode jnode in _jgraph.GetAllNodes())
            {
                jnode.nodeId = lNodeId++;
                // Ext is the real extension with dots removed, e.g. ".step" becomes "step"; every
                // node gets it, folders included.
                jnode.entity.SetPropVal("Ext", FileHelper.GetFileRealExtention(jnode.entity.GetPropVal("name")).Replace(".", ""));
            }

            // The returned diff tree pairs server-side (left) and uploaded (right) nodes by the
            // subclass's relations, and may name a matched upload node or a matched server object.
            BritezaGraphDiffResult diffResult = new WebPersistenceMgr(null).TryBatchDo(null, _jgraph, emTryBatchDoStrategy.ImportUpdateMerge, _GetMatchRelation());

            Dictionary<long, BritezaGraphNode> dctRightDoc = new Dictionary<long, BritezaGraphNode>();
            // Built before the recursion because _RecurseMeger accepts a matchedNode only when it
            // is in this table, that is, an uploaded document.
            _ReadNodeId(diffResult, dctRightDoc);

            Notices notices = new Notices();
            // The result root starts empty and the recursion fills it from the diff root.
            BritezaGraphNode jnodeResult = new BritezaGraphNode();
            _RecurseMeger(jnodeResult, diffResult, dctRightDoc, notices);

            // Confirmation comes before the empty check, so the user may be asked even when every
            // file ends up ignored; declining throws first.
            _Confirm(notices);

            // A node counts only if it is a document, isn't ignored and has a non-empty *fullpath*
            // value. If every file lands in Same or Right, nothing counts and the message lists
            // them without the borrow and upgrade sections.
            bool bAnyToSave = new BritezaGraph { roots = { jnodeResult } }.GetAllNodes().Any(o =>
                o.entity != null && o.entity.type.Equals(DocClass.internalName, StringComparison.OrdinalIgnoreCase)
                && o.strategy != (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE && !string.IsNullOrEmpty(o.entity.GetPropVal("*fullpath*")));
            if (!bAnyToSave)
            {
                throw new ITMException(emErrorCodeLevel.Information, "没有需要上传的文件！" + (notices.HasAny ? "\r\n" + notices.Describe(false) : ""));
            }
            return new BritezaGraph { roots = { jnodeResult } };
        }

        /// <summary>比对过程中收集的提示</summary>
        protected class Notices
        {
            public IList<string> Same = new List<string>();
            public IList<BritezaGraphNode> UnNormalState = new List<BritezaGraphNode>();
            public IList<string> UpGrade = new List<string>();
            public IList<string> Lock = new List<string>();
            public IList<string> Release = new List<string>();
            public IList<string> Reference = new List<string>();
            public IList<string> Right = new List<string>();
            public IList<string> UnEnableUpRev = new List<string>();
            public IList<string> NameConflict = new List<string>();

            public bool HasAny
            {
                // True as soon as any list has an entry, borrow and upgrade lists included.
                get { return Same.Count + UnNormalState.Count + UpGrade.Count + Lock.Count + Release.Count + Reference.Count + Right.Count + UnEnableUpRev.Count + NameConflict.Count > 0; }
            }

            /// <summary>提示文本；_bWithAction 为 true 时包括将要升版、借用的文件</summary>
            public string Describe(bool _bWithAction)
            {
                string str = "";
                // Ignore sections come first in a fixed order; an empty list adds nothing.
                str += _Part("以下文件与系统内文件相同（无更改），将被忽略：", Same);
                str += _Part("以下文件在系统内为锁定状态，将被忽略：", Lock);
                str += _Part("以下文件在系统内已发布，按设置不允许导入，将被忽略：", Release);
                str += _Part("以下文件的状态不适合升版（出库中或不允许修订），将被忽略：", UnNormalState.Select(o => new BritezaObjectRef(o.entity).GetLabel()).ToList());
                str += _Part("以下文件没有权限（查看或出入库），将被忽略：", Right);
                str += _Part("以下文件按设置不允许升版/修订，将被忽略：", UnEnableUpRev);
                str += _Part("以下文件与系统内其他位置的文件重名但内容不同，将被忽略：", NameConflict);
                if (_bWithAction)
                {
                    str += _Part("以下文件与系统内其他位置的文件相同，将借用：", Reference);
                    str += _Part("以下文件在系统内已存在，将升版/修订：", UpGrade);
                }
                return str;
            }

            static string _Part(string _strTitle, IList<string> _lst)
            {
                // Entries are numbered from 1, one per line: two names give "[1]. a" and "[2]. b"
                // under the title.
                if (_lst.Count == 0) return "";
                string str = _strTitle + "\r\n";
                for (int i = 0; i < _lst.Count; i++)
                {
                    str += string.Format("[{0}]. {1}\r\n", i + 1, _lst[i]);
                }
                return str;
            }
        }

        private void _Confirm(Notices _notices)
        {
            if (!_notices.HasAny)
            {
                return;
            }
            // Any notice, even one that only lists ignored files, triggers the question; any
            // answer but Yes ends the upload with an information-level exception.
            string strMsg = _notices.Describe(true) + "是否继续？（是：继续上传  否：终止）";
            if (BritezaFormMessage.Show(m_frm, strMsg, emMessageType.Question) != DialogResult.Yes)
            {
                throw new ITMException(emErrorCodeLevel.Information, "操作已终止！");
            }
        }

        /// <summary>比对结果中上传的（right）文档节点，按节点编号</summary>
        private void _ReadNodeId(BritezaGraphDiffResult _diffResult, Dictionary<long, BritezaGraphNode> _dctRightDoc)
        {
            // Breadth-first walk over the whole diff tree, so a match to any uploaded document can
            // be resolved. Only uploaded nodes with a nonzero id and the document type are kept;
            // for a repeated id the first one wins.
            Queue<BritezaGraphDiffResult> queue = new Queue<BritezaGraphDiffResult>();
            queue.Enqueue(_diffResult);
            while (queue.Count > 0)
            {
                BritezaGraphDiffResult diff = queue.Dequeue();
                if (diff.right != null && diff.right.nodeId != 0 && diff.right.entity.type.Equals(DocClass.internalName, StringComparison.OrdinalIgnoreCase)
                    && !_dctRightDoc.ContainsKey(diff.right.nodeId))
                {
                    _dctRightDoc.Add(diff.right.nodeId, diff.right);
                }
                foreach (BritezaGraphDiffResult next in diff.nextDiffResult ?? new List<BritezaGraphDiffResult>())
                {
                    queue.Enqueue(next);
                }
            }
        }

        private void _RecurseMeger(BritezaGraphNode _node, BritezaGraphDiffResult _diff, Dictionary<long, BritezaGraphNode> _dctRightDoc, Notices _notices)
        {
            // If the diff has neither side, no branch below runs and the node keeps no entity, so
            // its caller drops it with any children built under it.
            bool bCheckChild = true;
            if (_diff.left == null && _diff.right != null)
            {
                _node.nodeId = _diff.right.nodeId;
                _node.entity = _diff.right.entity;
                _node.relation = _diff.right.relation;
                if (_diff.right.entity.type.Equals(DocClass.internalName, StringComparison.OrdinalIgnoreCase))
                {
                    // The match counts only if it names an uploaded document: with matchedNode 4
                    // this node becomes a reference to uploaded node 4 and takes strategy NONE.
                    if (_diff.matchedNode != 0 && _dctRightDoc.ContainsKey(_diff.matchedNode))
                    {
                        // 与本次上传的另一个文档相同：只挂到那个文档上
                        _node.matchedNodeId = _diff.matchedNode;
                        _SetReference(_node, 0);
                        _node.strategy = emPersistentStrategy.NONE;
                    }
                    else if (_diff.matchedObj != null)
                    {
                        bCheckChild = _MatchedObj(_node, _diff.matchedObj, _notices);
                    }
                    else
                    {
                        // No match anywhere: the id is reset to 0 and the document is created;
                        // non-document nodes such as folders are always created here.
                        _node.entity.id = 0;
                        _node.strategy = emPersistentStrategy.GCREATE;
                    }
                }
                else
                {
                    _node.entity.id = 0;
                    _node.strategy = emPersistentStrategy.GCREATE;
                }
            }
            else if (_diff.left != null && _diff.right == null)
            {
                // 服务器上有、本次没有上传的：不放进结果图（保持不变）
                return;
            }
            else if (_diff.left != null && _diff.right != null)
            {
                // Locals are needed for the ref arguments; they hold the same list objects, so
                // entries _DoUpGrade adds land in the notices, but a list it replaces through ref
                // does not.
                IList<string> lstSame = _notices.Same, lstUpGrade = _notices.UpGrade, lstLock = _notices.Lock, lstRelease = _notices.Release,
                    lstReference = _notices.Reference, lstRight = _notices.Right, lstUnEnableUpRev = _notices.UnEnableUpRev;
                IList<BritezaGraphNode> lstUnNormal = _notices.UnNormalState;
                _DoUpGrade(ref _node, ref lstSame, ref lstUnNormal, ref lstUpGrade, ref lstLock, ref lstRelease, ref lstReference, ref lstRight, ref lstUnEnableUpRev,
                    ref bCheckChild, _diff);
            }
            if (!bCheckChild)
            {
                return;
            }
            // Each child diff gets a fresh node, attached only if it ends up with an entity.
            foreach (BritezaGraphDiffResult next in _diff.nextDiffResult ?? new List<BritezaGraphDiffResult>())
            {
                BritezaGraphNode jchild = new BritezaGraphNode();
                _RecurseMeger(jchild, next, _dctRightDoc, _notices);
                if (jchild.entity != null)
                {
                    _node.AddChildNode(jchild);
                }
            }
        }

        /// <summary>
        /// 上传的文档与库中其他位置的文档（同名）匹配：内容相同的借用库中的当前版本，否则忽略并提示；返回是否继续处理子节点
        /// </summary>
        private bool _MatchedObj(BritezaGraphNode _node, BritezaObject _objMatched, Notices _notices)
        {
            // Falls back to the matched object itself when no current version is found.
            BritezaObject objCurRev = _GetCurDocRev(_objMatched) ?? _objMatched;
            string strLabel = new BritezaObjectRef(_node.entity).GetLabel();
            // Checks run in order: view right, then content, then life state. The first to fail
            // ignores the node, records it in one list and stops its children.
            if (!_GetDocCheckViewRight()(objCurRev, null))
            {
                _notices.Right.Add(strLabel);
                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                return false;
            }
            // Hashes compare case-insensitively, so "AB12" matches "ab12"; a different hash is a
            // name conflict listed with both labels.
            if (!string.Equals(_node.entity.GetPropVal("md5"), _GetCurMd5(objCurRev), StringComparison.OrdinalIgnoreCase))
            {
                _notices.NameConflict.Add(strLabel + " ⇔ " + new BritezaObjectRef(objCurRev).GetLabel());
                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                return false;
            }
            string strLifeState = objCurRev.GetPropVal("LifeState");
            // Only LifeState "0" or "2" passes; any other value, empty included, ignores the node
            // and records the current version itself.
            if (strLifeState != "0" && strLifeState != "2")
            {
                _notices.UnNormalState.Add(new BritezaGraphNode { entity = objCurRev });
                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                return false;
            }
            // Borrowing: the node takes the current version's id and its relation records that id
            // as the reference.
            _node.entity.id = objCurRev.id;
            _SetReference(_node, objCurRev.id);
            _node.strategy = emPersistentStrategy.NONE;
            _notices.Reference.Add(strLabel);
            return true;
        }

        /// <summary>节点只作参照：关系上记 reference=1 与参照对象 id（为 0 时参照 matchedNodeId 指向的上传节点）</summary>
        private static void _SetReference(BritezaGraphNode _node, long _lRefId)
        {
            // A relation is created when the node has none, so the reference flags always have a
            // place to go.
            if (_node.relation == null)
            {
                _node.relation = new BritezaLink();
            }
            _node.relation.SetPropVal("reference", "1");
            if (_lRefId != 0)
            {
                _node.relation.SetLongPropVal("reference_objid", _lRefId);
            }
        }

        /// <summary>文档当前版次文件的 MD5</summary>
        protected virtual string _GetCurMd5(BritezaObject _objRev)
        {
            // The current iteration's md5 is preferred; with no iteration or an empty md5 the
            // value comes from PdmDocumentRevRef.
            BritezaObject objItr = _GetCurDocItr(_objRev);
            if (objItr != null && !string.IsNullOrEmpty(objItr.GetPropVal("md5")))
            {
                return objItr.GetPropVal("md5");
            }
            return new PdmDocumentRevRef(_objRev).MD5;
        }
    }
}
