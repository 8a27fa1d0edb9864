/*
 * Turns an upload graph into a persistence plan. Every node is numbered, the graph is sent to the
 * web service's TryBatchDo, and the resulting diff tree is walked recursively into a new tree
 * whose nodes each carry a persistence strategy (create, ignore, reference, revise or save-as).
 * How an already stored document revision is treated depends on the emInputStrategy given to the
 * constructor. Execute first indexes right-side document revisions with _ReadNodeId, because the
 * recursive merge looks up matched node ids in that index. Problems found during the walk go into
 * four shared notice lists, and any entry makes Execute throw one warning instead of returning a
 * result.
 */
using Infragistics.Shared;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 导入策略类
    /// </summary>
    public class BuildGraphMegerStrategy : IStepExecuteUpload
    {
        /// <summary>
        /// 重复时输入策略
        /// </summary>
        public enum emInputStrategy
        {
            /// <summary>
            /// 忽略
            /// </summary>
            忽略,
            /// <summary>
            /// 重复对象时报错
            /// </summary>
            报错,
            /// <summary>
            /// 直接使用
            /// </summary>
            借用,
            /// <summary>
            /// 重复对象时升版
            /// </summary>
            升版,
        }

        /// <summary>
        /// Fixed at construction, and every duplicate-document decision in
        /// _RecurseMegerGraphNodeStrategy switches on it. 忽略 has no case of its own, so it falls
        /// into the default branches, which mark the node GIGNORE.
        /// </summary>
        private emInputStrategy m_inputStrategy;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_emInputStrategy"></param>
        public BuildGraphMegerStrategy(emInputStrategy _emInputStrategy)
        {
            this.m_inputStrategy = _emInputStrategy;
        }

        /// <summary>
        /// 按导入策略生成新的JrjGraph
        /// </summary>
        public BritezaGraph Execute( BritezaGraph _jgraph)
        {
            // A graph without roots is rejected up front, because the relation-type choice below
            // reads roots[0].
            if(_jgraph == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_PINALTY, "上传文件异常");
            }

            var web1 = new Briteza.Base.WebServiceMgr.WebPersistenceMgr(null);
            System.Collections.Generic.IList<string> lstStrRelTypes = null;
            
            // The relation types passed to TryBatchDo depend only on the first root's entity type,
            // compared ignoring case. A root of any other type leaves lstStrRelTypes null, and
            // that null is passed on as is.
            if (_jgraph.roots[0].entity.type.Equals("PdmFolder", System.StringComparison.CurrentCultureIgnoreCase))
            {
                lstStrRelTypes = new List<string>() { 
                    "PdmFolderDocument",
                    "PdmDocumentRevHierarchy",
                    "PdmFolderHierarchy",
                };
            }
            else if (_jgraph.roots[0].entity.type.Equals("PdmDocumentRev", System.StringComparison.CurrentCultureIgnoreCase))
            {
                lstStrRelTypes = new List<string>() { 
                    "PdmDocumentRevHierarchy",
                };
            }
            else if (_jgraph.roots[0].entity.type.Equals("PlmPart", System.StringComparison.CurrentCultureIgnoreCase))
            {
                lstStrRelTypes = new List<string>() { 
                    "PdmPartDocument",
                };
            }

            // Nodes are numbered from 1 in GetAllNodes order, so three nodes get 1, 2 and 3.
            // _ReadNodeId keys on these non-zero ids, and a node whose id is 0 is never indexed.
            var lstNoede = _jgraph.GetAllNodes();
            int nIndex = 1;
            foreach (var nodeTemp in lstNoede)
            {
                nodeTemp.nodeId = nIndex++;
                // Ext holds the extension of the name property with every dot removed, so an
                // extension returned as ".dwg" is stored as "dwg".
                string strExt = Briteza.Base.DataHandler.FileHelper.GetFileRealExtention(nodeTemp.entity.GetPropVal("name")).Replace(".","");
                nodeTemp.entity.SetPropVal("Ext", strExt);
            }

            // The diff tree returned here is the only input to the rest of Execute; its right
            // sides carry the nodeIds assigned above.
            var diffresult = web1.TryBatchDo(null, _jgraph, emTryBatchDoStrategy.POST_WAY, lstStrRelTypes);

            Dictionary<long, BritezaGraphNode> dctDiffRightNode = new Dictionary<long, BritezaGraphNode>();
            // This must run before the recursive merge, which treats a matchedNode found in this
            // dictionary as a duplicate inside the upload itself.
            _ReadNodeId(diffresult, dctDiffRightNode);

            // The merge fills this empty node in place through ref and appends children to it, so
            // it becomes the single root of the returned graph.
            BritezaGraphNode jgnRoot = new BritezaGraphNode();
            IList<string> lstStrRightNotice = new List<string>();
            IList<string> lstStrSameNotice = new List<string>();
            IList<string> lstStrLockNotice = new List<string>();
            IList<string> lstStrUnNormalStateNotice = new List<string>();
            string strUnNormalStateNotice = "";

            // All recursion levels share the four lists. A node that fails a check is added to one
            // of them and its subtree is skipped.
            _RecurseMegerGraphNodeStrategy(ref jgnRoot, diffresult, ref lstStrSameNotice, ref lstStrUnNormalStateNotice, ref lstStrRightNotice, ref lstStrLockNotice, dctDiffRightNode);

            // Sections are appended in a fixed order: duplicates, unsuitable lifecycle state,
            // missing rights, then locked. A heading is written only when its list has entries,
            // and each entry ends with its own CRLF.
            if (lstStrSameNotice.Count > 0)
            {
                strUnNormalStateNotice += "本次以下导入文件与系统内文件重复，请验证：\r\n";
                foreach (var str in lstStrSameNotice)
                {
                    strUnNormalStateNotice += str + "\r\n";
                }
            }
            if (lstStrUnNormalStateNotice.Count > 0)
            {
                strUnNormalStateNotice += "本次以下导入文件的状态不适合升版，请验证：\r\n";
                foreach (var str in lstStrUnNormalStateNotice)
                {
                    strUnNormalStateNotice += str + "\r\n";
                }
            }
            if (lstStrRightNotice.Count > 0)
            {
                strUnNormalStateNotice += "本次以下导入文件无操作权限，请验证：\r\n";
                foreach (var str in lstStrRightNotice)
                {
                    strUnNormalStateNotice += str + "\r\n";
                }
            }
            if (lstStrLockNotice.Count > 0)
            {
                strUnNormalStateNotice += "本次以下导入文件为锁定状态，不可升版，请验证：\r\n";
                foreach (var str in lstStrLockNotice)
                {
                    strUnNormalStateNotice += str + "\r\n";
                }
            }
            // Any collected notice aborts the whole import with a single warning, so no partial
            // plan is returned.
            if (!string.IsNullOrEmpty(strUnNormalStateNotice))
            {
                throw new ITMException(emErrorCodeLevel.ERROR_LEVEL_WARNING, strUnNormalStateNotice);
            }

            // This is reached only when all four notice lists are empty.
            return new BritezaGraph() { roots = { jgnRoot } };
        }
        /// <summary>
        /// 记录Diff后右边文档的nodeid
        /// </summary>
        /// <param name="_diffresult"></param>
        /// <param name="_dctDiffRightNode"></param>
        private void _ReadNodeId(BritezaGraphDiffResult _diffresult, Dictionary<long, BritezaGraphNode> _dctDiffRightNode)
        {
            // Walks the whole diff tree breadth-first using a queue. Only right-side
            // PdmDocumentRev nodes with a non-zero nodeId are recorded. When two entries share a
            // nodeId, the ContainsKey check keeps the first one met in breadth-first order.
            Queue<BritezaGraphDiffResult> queueDiffResultDetect = new Queue<BritezaGraphDiffResult>();
            queueDiffResultDetect.Enqueue(_diffresult);
            while (queueDiffResultDetect.Count != 0)
            {
                //处理当前结点
                var node = queueDiffResultDetect.Dequeue();
                if (node.right != null)
                {
                    if (node.right.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                            && node.right.nodeId != 0
                            && !_dctDiffRightNode.ContainsKey(node.right.nodeId))
                    {
                        _dctDiffRightNode.Add(node.right.nodeId, node.right);
                    }
                }

                //将当前结点所有孩子压入队列
                foreach (BritezaGraphDiffResult diffResult in node.nextDiffResult)
                {
                    // Children are queued whether or not the current entry had a right node, so
                    // documents below a left-only entry are still indexed.
                    queueDiffResultDetect.Enqueue(diffResult);
                }
            }
        }

        /// <summary>
        /// 递归_diffresult构建新的JrjGraph
        /// </summary>
        /// <param name="_node"></param>
        /// <param name="_pDiffResult"></param>
        private void _RecurseMegerGraphNodeStrategy(ref BritezaGraphNode _node, BritezaGraphDiffResult _pDiffResult, ref IList<string> _lstStrSameNotice, ref IList<string> _lstStrUnNormalStateNotice, ref IList<string> _lstStrRightNotice, ref IList<string> _lstStrLockNotice, Dictionary<long, BritezaGraphNode> _dctDiffRightNode)
        {
            // Cleared whenever the node is rejected into a notice list. The node is then returned
            // without any children, because its subtree is not visited.
            bool bIsHandleChild = true;
            // Right-only entry. Document revisions get the special handling below, and any other
            // type is simply created with GCREATE.
            if (_pDiffResult.left == null && _pDiffResult.right != null)
            {
                if (_pDiffResult.right.entity.type.Equals("PdmDocumentRev", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    // The matched node is itself one of the uploaded documents, so several uploads
                    // resolve to the same document. This one becomes a reference to it: the
                    // relation gets reference=1 and the right entity's id, and the strategy is
                    // NONE.
                    if (_dctDiffRightNode.ContainsKey(_pDiffResult.matchedNode))
                    {
                        //多个右边文档找到相同的同一个左边文档进行融合
                        _node.entity = _pDiffResult.right.entity;
                        _node.matchedNodeId = _pDiffResult.matchedNode;
                        _node.nodeId = _pDiffResult.right.nodeId;
                        _node.relation = _pDiffResult.right.relation;
                        _node.relation.SetPropVal("reference", "1");
                        _node.relation.SetPropVal("reference_objid", _pDiffResult.right.entity.id.ToString());
                        _node.strategy = emPersistentStrategy.NONE;
                    }
                    else
                    {
                        // A non-null matchedObj means the file matched a stored document. Its
                        // current revision (obj) is fetched and the constructor's strategy decides
                        // the outcome. With no match, the else branch creates the node new, with
                        // id 0.
                        if (_pDiffResult.matchedObj != null)
                        {
                            var obj = PdmWebDRDocumentMgr.DocumentGetCurRev(_pDiffResult.matchedObj.id);
                            switch (m_inputStrategy)
                            {
                                case emInputStrategy.报错:
                                    // Each duplicate line is numbered with the list count plus
                                    // one, so the third duplicate starts with "3.". It pairs the
                                    // uploaded label with the stored label and key. Nothing is
                                    // assigned to _node in this case.
                                    string strDiff1 = (_lstStrSameNotice.Count() + 1).ToString() + ".[导入文档]:"
                                        + new BritezaObjectRef(_pDiffResult.right.entity).GetLabel()
                                        + "\r\n  [重复对象]:"
                                        + new BritezaObjectRef(obj).GetLabel()
                                        + "(key:" + obj.GetKeyString() + ")";
                                    _lstStrSameNotice.Add(strDiff1);
                                    bIsHandleChild = false;
                                    break;

                                // Reuses the stored document: the uploaded entity takes the stored
                                // id. The view right is checked first, then LifeState. Only state
                                // 0 or 2 turns the node into a NONE reference. Any other state, or
                                // a failed right check, marks it GIGNORE and records a notice.
                                case emInputStrategy.借用:
                                    _node.nodeId = _pDiffResult.right.nodeId;
                                    _node.entity = _pDiffResult.right.entity;
                                    _node.entity.id = obj.id;
                                    _node.relation = _pDiffResult.right.relation;
                                    //检测权限
                                    if (RightObjDocumentHelper.Base.CheckView(_node.entity, null))
                                    {
                                        //检测状态
                                        var state = obj.GetPropVal("LifeState");
                                        if (state.Equals("0", System.StringComparison.CurrentCultureIgnoreCase)
                                            || state.Equals("2", System.StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            _node.relation.SetPropVal("reference", "1");
                                            _node.relation.SetPropVal("reference_objid", _pDiffResult.right.entity.id.ToString());
                                            _node.strategy = emPersistentStrategy.NONE;
                                        }
                                        else
                                        {
                                            _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                            _node.strategy = emPersistentStrategy.GIGNORE;
                                            bIsHandleChild = false;
                                        }
                                    }
                                    else
                                    {
                                        _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                                        _node.strategy = emPersistentStrategy.GIGNORE;
                                        bIsHandleChild = false;
                                    }
                                    break;

                                // Creates a new revision of the stored document. The check-out/in
                                // right must pass first, and then the lock flag and LifeState of
                                // the stored current revision decide the strategy.
                                case emInputStrategy.升版:
                                    _node.nodeId = _pDiffResult.right.nodeId;
                                    _node.entity = _pDiffResult.right.entity;
                                    _node.entity.id = obj.id;
                                    _node.relation = _pDiffResult.right.relation;
                                    //检测权限
                                    if (RightObjDocumentHelper.Documentation.CheckCheckOutIn(_node.entity, null))
                                    {
                                        //检测是否为锁定状态
                                        if (obj.GetBoolPropVal("Lock"))
                                        {
                                            // A locked document is added to the lock list, and
                                            // that entry alone makes Execute throw afterwards.
                                            _node.strategy = emPersistentStrategy.GIGNORE;
                                            _lstStrLockNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                        }
                                   
                                        //检测状态
                                        var strLifeState = obj.GetPropVal("LifeState");
                                        if (strLifeState.Equals("0", System.StringComparison.CurrentCultureIgnoreCase))//从编制中状态升版
                                        {
                                            // For state 0, the strategy depends on the
                                            // CUSTOM_MODEL system parameter. When it equals the
                                            // value tested here, the node is revised in place and
                                            // keeps a reference relation. Otherwise it is saved as
                                            // a copy without relation. Both paths set
                                            // *CustomLifeState to 1.
                                            if (SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL").Equals("jalvilin"))
                                            {
                                                _node.relation.SetPropVal("reference", "1");
                                                _node.relation.SetPropVal("reference_objid", _pDiffResult.right.entity.id.ToString());
                                                _node.strategy = emPersistentStrategy.ENGARDE_REVISE;
                                                _node.entity.SetIntPropVal("*CustomLifeState", 1);
                                            }
                                            else
                                            {
                                                _node.strategy = emPersistentStrategy.ENGARDE_SAVEAS_WO_RELATION;
                                                _node.entity.SetIntPropVal("*CustomLifeState", 1);
                                            }
                                       
                                        }

                                        else if (strLifeState.Equals("2", System.StringComparison.CurrentCultureIgnoreCase))//从发布状态升版
                                        {
                                            // State 2 follows the same CUSTOM_MODEL split, using
                                            // RELEASED_REVISE with reference flags and
                                            // *CustomLifeState 2.
                                            if (SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL").Equals("jalvilin"))
                                            {
                                                _node.relation.SetPropVal("reference", "1");
                                                _node.relation.SetPropVal("reference_objid", _pDiffResult.right.entity.id.ToString());
                                                _node.strategy = emPersistentStrategy.RELEASED_REVISE;
                                                _node.entity.SetIntPropVal("*CustomLifeState", 2);
                                            }
                                            else
                                            {
                                                // When DocumentEnableRevChangeFlag is 1, a released
                                                // document whose RevChangeFlag is "0" is rejected
                                                // into the state list. The break leaves the switch
                                                // at once, skipping the rest of this case.
                                                if (SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentEnableRevChangeFlag") == 1)
                                                {
                                                    //修改或废弃才可升版
                                                    if (obj.GetPropVal("RevChangeFlag").Equals("0"))
                                                    {
                                                        _node.strategy = emPersistentStrategy.GIGNORE;
                                                        _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                                        bIsHandleChild = false;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        // The save-as path drops the relation by setting it
                                                        // to null, while the revise path keeps it with
                                                        // reference flags.
                                                        _node.relation = null;
                                                        _node.strategy = emPersistentStrategy.RELEASED_SAVEAS_WO_RELATION;
                                                        _node.entity.SetIntPropVal("*CustomLifeState", 2);
                                                    }
                                                }
                                                else
                                                {
                                                    _node.relation = null;
                                                    _node.strategy = emPersistentStrategy.RELEASED_SAVEAS_WO_RELATION;
                                                    _node.entity.SetIntPropVal("*CustomLifeState", 2);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A LifeState other than 0 or 2 cannot be revised, so
                                            // the node is rejected and its children are skipped.
                                            _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                            _node.strategy = emPersistentStrategy.GIGNORE;
                                            bIsHandleChild = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                                        _node.strategy = emPersistentStrategy.GIGNORE;
                                        bIsHandleChild = false;
                                    }
                                    break;

                                default:
                                    // The default case, which includes 忽略, keeps the stored id and
                                    // ignores the node, but its children are still walked.
                                    _node.nodeId = _pDiffResult.right.nodeId;
                                    _node.entity = _pDiffResult.right.entity;
                                    _node.entity.id = obj.id;
                                    _node.strategy = emPersistentStrategy.GIGNORE;
                                    _node.relation = _pDiffResult.right.relation;
                                    break;
                            }
                        }
                        else
                        {
                            _node.nodeId = _pDiffResult.right.nodeId;
                            _node.entity = _pDiffResult.right.entity;
                            _node.entity.id = 0;
                            _node.strategy = emPersistentStrategy.GCREATE;
                            _node.relation = _pDiffResult.right.relation;
                        }
                    }

                }
                else//不是文档特殊处理
                {
                    _node.nodeId = _pDiffResult.right.nodeId;
                    _node.entity = _pDiffResult.right.entity;
                    _node.strategy = emPersistentStrategy.GCREATE;
                    _node.relation = _pDiffResult.right.relation;
                }
            }
            else if (_pDiffResult.left != null && _pDiffResult.right == null)
            {
                // Left-only entry, present only on the stored side. It stays in the tree as
                // GIGNORE with its stored entity and relation.
                _node.nodeId = _pDiffResult.left.nodeId;
                _node.entity = _pDiffResult.left.entity;
                _node.strategy = emPersistentStrategy.GIGNORE;
                _node.relation = _pDiffResult.left.relation;
            }
            else if (_pDiffResult.left != null && _pDiffResult.right != null)
            {
                // Both sides are present. A document revision whose right node is already GIGNORE
                // passes through unchanged; otherwise the strategy decides. Any other type is
                // ignored, taking the stored entity and relation but the uploaded nodeId.
                if (_pDiffResult.left.entity.type.Equals("PdmDocumentRev", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_pDiffResult.right.strategy == emPersistentStrategy.GIGNORE)
                    {
                        _node.nodeId = _pDiffResult.right.nodeId;
                        _node.entity = _pDiffResult.right.entity;
                        _node.strategy = emPersistentStrategy.GIGNORE;
                        _node.relation = _pDiffResult.right.relation;
                    }
                    else
                    {
                        switch (m_inputStrategy)
                        {
                            case emInputStrategy.报错:
                                // This case records only the uploaded label, without the numbered
                                // prefix and stored key used for right-only duplicates.
                                _lstStrSameNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                bIsHandleChild = false;
                                break;

                            case emInputStrategy.升版:
                                // For a matched pair, Lock, LifeState and RevChangeFlag are read
                                // from the left (stored) entity. The new relation carries only the
                                // uploaded relation's link type. State 0 always saves as copy and
                                // state 2 uses RELEASED_REVISE, with no CUSTOM_MODEL check here.
                                _node.nodeId = _pDiffResult.right.nodeId;
                                _node.entity = _pDiffResult.right.entity;
                                _node.entity.id = _pDiffResult.left.entity.id;
                                _node.relation = new BritezaLink()
                                {
                                     lType  = _pDiffResult.right.relation.lType
                                };
                                //检测是否为锁定状态
                                if (_pDiffResult.left.entity.GetBoolPropVal("Lock"))
                                {
                                    _node.strategy = emPersistentStrategy.GIGNORE;
                                    _lstStrLockNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                }

                                var str = _pDiffResult.left.entity.GetPropVal("LifeState");
                                if (RightObjDocumentHelper.Documentation.CheckCheckOutIn(_node.entity, null))
                                {
                                    if (str.Equals("0", System.StringComparison.CurrentCultureIgnoreCase))
                                    {
                                         _node.strategy = emPersistentStrategy.ENGARDE_SAVEAS_WO_RELATION;
                                        _node.entity.SetIntPropVal("*CustomLifeState", 1);
                                    }
                                    else if (str.Equals("2", System.StringComparison.CurrentCultureIgnoreCase))
                                    {

                                        if (SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentEnableRevChangeFlag") == 1)
                                        {
                                            //修改或废弃才可升版
                                            if (_pDiffResult.left.entity.GetPropVal("RevChangeFlag").Equals("0"))
                                            {
                                                _node.strategy = emPersistentStrategy.GIGNORE;
                                                _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                                bIsHandleChild = false;
                                                break;
                                            }
                                            else
                                            {
                                                 _node.strategy = emPersistentStrategy.RELEASED_REVISE;
                                                _node.entity.SetIntPropVal("*CustomLifeState", 2);
                                            }
                                        }
                                        else
                                        {
                                          _node.strategy = emPersistentStrategy.RELEASED_REVISE;
                                            _node.entity.SetIntPropVal("*CustomLifeState", 2);
                                        }
                                    }
                                    else
                                    {
                                        _node.strategy = emPersistentStrategy.GIGNORE;
                                        _lstStrUnNormalStateNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                                        bIsHandleChild = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                                    _node.strategy = emPersistentStrategy.GIGNORE;
                                    bIsHandleChild = false;
                                }
                                break;

                            default:
                                // The default case, which includes 忽略, keeps the uploaded entity
                                // and relation and marks the node GIGNORE.
                                _node.nodeId = _pDiffResult.right.nodeId;
                                _node.entity = _pDiffResult.right.entity;
                                _node.strategy = emPersistentStrategy.GIGNORE;
                                _node.relation = _pDiffResult.right.relation;

                                break;
                        }
                    }
                }
                else
                {
                    _node.nodeId = _pDiffResult.right.nodeId;
                    _node.entity = _pDiffResult.left.entity;
                    _node.strategy = emPersistentStrategy.GIGNORE;
                    _node.relation = _pDiffResult.left.relation;
                }
            }

            if (bIsHandleChild)
            {
                // Children are merged depth-first, each into a fresh node that the recursive call
                // fills before it is appended, so child order follows nextDiffResult.
                foreach (BritezaGraphDiffResult childDiffResult in _pDiffResult.nextDiffResult)
                {
                    BritezaGraphNode childNode = new BritezaGraphNode();
                    _RecurseMegerGraphNodeStrategy(ref childNode, childDiffResult, ref _lstStrSameNotice, ref _lstStrUnNormalStateNotice, ref _lstStrRightNotice, ref _lstStrLockNotice, _dctDiffRightNode);
                    _node.children.Add(childNode);
                }
            }
        }
    }
}
