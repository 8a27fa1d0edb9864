/*
 * Decides whether an import should ignore, upgrade or revise an existing document, for one
 * compared pair of the server-side object (left) and the local file (right). It writes the chosen
 * strategy onto the output node and adds a label, or the left node, to the matching notice list.
 * Subclasses supply two permission delegates: one is checked before an upgrade in state "0" and
 * the other before a revision in state "2". The checks run in a fixed order (lock, release with
 * the parameter on, unchanged MD5, then the LifeState switch), so the first match decides the
 * node. _bCheckChild is cleared only when a permission fails, the revision flag blocks, or the
 * state is unhandled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.ObjectRef.Defines;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.WebService;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr.CRUD;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文档入库混合策略
    /// </summary>
    public abstract class AbstractDoUpload_MegerStrategy : BaseStepDoUpload_MegerStrategy
    {
        /// <summary>
        /// The returned delegate is called with the merged node entity and null; a false result
        /// puts the node's label in the rights notice, ignores the node and stops checking its
        /// children.
        /// </summary>
        protected abstract delegateCheckRightAction _GetDocCheckCheckinoutRight();
        /// <summary>
        /// This is the revision counterpart, consulted only for LifeState "2"; it has the same call
        /// shape and the same effect on failure.
        /// </summary>
        protected abstract delegateCheckRightAction _GetDocCheckCheckinoutRevRight();

        protected MetaClass m_docClass;
        public AbstractDoUpload_MegerStrategy(BritezaForm _frm) :base(_frm)
        { 
        }
        /// <summary>
        /// 处理模式更新
        /// </summary>
        /// <param name="_node">生成的节点</param>
        /// <param name="_lstStrSameNotice">相同的文件提示</param>
        /// <param name="_lstStrUnNormalStateNotice">更新状态非法的文件提示</param>
        /// <param name="_lstStrUpGradeNotice">升版的文件提示</param>
        /// <param name="_lstStrLockNotice">锁定的文件提示</param>
        /// <param name="_lstStrReferenctErrNotice">被引用的文件提示</param>
        /// <param name="_lstStrRightNotice">权限问题</param>
        /// <param name="_bCheckChild">是否检查孩子</param>
        /// <param name="_pDiffResult">比较结果</param>
        protected override void _DoUpGrade(ref BritezaGraphNode _node, ref IList<string> _lstStrSameNotice, ref IList<BritezaGraphNode> _lstStrUnNormalStateNotice, ref IList<string> _lstStrUpGradeNotice, ref IList<string> _lstStrLockNotice, ref IList<string> _lstStrReleaseNotice, ref IList<string> _lstStrReferenctErrNotice, ref IList<string> _lstStrRightNotice, ref IList<string> _lstStrUnEnaleUpRevNotice, ref bool _bCheckChild, BritezaGraphDiffResult _pDiffResult)
        {
            // Only a server object of the document class gets a decision; every other type goes to
            // the else branch at the end and is ignored.
            if (_pDiffResult.left.entity.type.Equals(DocClass.internalName, StringComparison.CurrentCultureIgnoreCase))
            {
                // The output node takes the local side's node id and entity, but the entity is
                // given the server object's id. The relation is rebuilt with only its link type
                // copied from the local side.
                _node.nodeId = _pDiffResult.right.nodeId;
                _node.entity = _pDiffResult.right.entity;
                _node.entity.id = _pDiffResult.left.entity.id;
                _node.relation = new BritezaLink() { lType = _pDiffResult.right.relation.lType };

                // Lock is tested before anything else, so a locked document is ignored even when
                // its content has changed.
                if (_pDiffResult.left.entity.GetBoolPropVal("Lock") == true)
                {
                    //判断为已锁定
                    _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                    _lstStrLockNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                    return;
                }
                // LifeState "2" is the released state. A released document is skipped here only
                // when the SYS parameter FileInputWithoutRelease is "1"; otherwise it continues to
                // the MD5 check and, if changed, reaches case "2" below.
                bool bReleased = _pDiffResult.left.entity.GetPropVal("LifeState").Equals("2"); //发布状态
                if (SysSystemParameterHelper.GetAppStringParameter("SYS", "FileInputWithoutRelease").Equals("1")
                    && bReleased)//判断为已发布，直接忽略
                {
                    _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                    _lstStrReleaseNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                    return;
                }
                string lifeState = _pDiffResult.left.entity.GetPropVal("LifeState");
                PdmDocumentRevRef doc = new PdmDocumentRevRef(_pDiffResult.left.entity);
                // Equal MD5 values, compared without regard to case, mean the local file is
                // unchanged. Nothing is uploaded, and the label goes to the same-file notice.
                if (_pDiffResult.right.entity.GetPropVal("Md5").Equals(doc.MD5, StringComparison.CurrentCultureIgnoreCase))  //无更改自动忽略
                {
                    _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                    _lstStrSameNotice.Add(new BritezaObjectRef(_pDiffResult.right.entity).GetLabel());
                    return;
                }
                // DocInputUnAllowRevChange blocks changes by state. "2" blocks upgrading in state
                // "0", "1" blocks revising in state "2", and "3" blocks both; for example, with
                // "3" every changed document is ignored and listed as not allowed. Any other value
                // blocks neither.
                string strUnEnableRevUpload = SysSystemParameterHelper.GetAppStringParameter("PDM", "DocInputUnAllowRevChange");
                switch (lifeState)
                {
                    case "0": //直接升版
                        if (!_GetDocCheckCheckinoutRight()(_node.entity, null))
                        {
                            _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; //权限忽略
                            _bCheckChild = false;
                        }
                        else
                        {
                            if (strUnEnableRevUpload.Equals("2") || strUnEnableRevUpload.Equals("3"))
                            {
                                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; //无权升版，直接忽略
                                _lstStrUnEnaleUpRevNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            }
                            else
                            {
                                _node.strategy = (int)emUploadStrategy.COINTRAST_STRATEGY_UPGRADE; //升版
                                _lstStrUpGradeNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            }
                        }
                        break;
                    case "2" : //直接修订：修订标记为“0”时不允许修订
                        if (!_GetDocCheckCheckinoutRevRight()(_node.entity, null))
                        {
                            _lstStrRightNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                            _bCheckChild = false;
                        }
                        else
                        {
                            if (strUnEnableRevUpload.Equals("1") || strUnEnableRevUpload.Equals("3"))
                            {
                                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; //无权修订，直接忽略
                                _lstStrUnEnaleUpRevNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                            }
                            else
                            {
                                // With DocumentEnableRevChangeFlag set to 1, a document whose
                                // RevChangeFlag is "0" is reported as being in an abnormal state
                                // instead of revised. With that parameter at any other value, the
                                // flag is not consulted.
                                int bEnableRevChange = SysSystemParameterHelper.GetAppIntParameter("PDM", "DocumentEnableRevChangeFlag");
                                bool bRevChangeFlag = _pDiffResult.left.entity.GetPropVal("RevChangeFlag").Equals("0");
                                if(bEnableRevChange == 1 && bRevChangeFlag == true)
                                {
                                    _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; //直接修订状态为“0”不允许直接修订
                                    _lstStrUnNormalStateNotice.Add(_pDiffResult.left);
                                    _bCheckChild = false;
                                }else
                                {
                                    _node.strategy = (int)emUploadStrategy.COINTRAST_STRATEGY_REVER; //修订
                                    _lstStrUpGradeNotice.Add(new BritezaObjectRef(_node.entity).GetLabel());
                                }
                            }
                        }
                        break;
                    // Any LifeState other than "0" or "2" is treated as abnormal: the server node
                    // is added to the state notice and its children are not checked.
                    default:
                    _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE; 
                        _lstStrUnNormalStateNotice.Add(_pDiffResult.left);
                        _bCheckChild = false;
                        break;
                }
            }
            else
            {
                // A node that is not a document keeps the server entity and relation and is
                // ignored. _bCheckChild is left as passed in, so its children can still be
                // examined.
                _node.nodeId = _pDiffResult.right.nodeId;
                _node.entity = _pDiffResult.left.entity;
                _node.strategy = (int)emUploadStrategy.ENSURE_NODE_STRATEGY_IGNORE;
                _node.relation = _pDiffResult.left.relation;
                
            }
        }
    }
}
