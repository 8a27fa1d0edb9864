/*
 * Removes, from the subtree under every root, each document-class node that lacks the client-only
 * "*fullpath*" property, together with all its descendants. The same graph object is changed in
 * place and returned. Non-document nodes are kept and their children are searched further.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 去掉不上传的文档：合并策略步骤的结果中带着服务器上已有、本次没有上传的文档节点（没有上传步骤写上的本地路径 *fullpath*，
    /// 只在客户端的属性，服务器返回的对象不带），
    /// 它们（连同子节点）从图中去掉，之后的步骤和保存只处理本次上传的文档。
    /// </summary>
    public abstract class BaseStepDoUpload_RemoveNotUploadDoc : BaseStepDoUpload
    {
        /// <summary>文档类</summary>
        protected abstract MetaClass DocClass { get; }

        public BaseStepDoUpload_RemoveNotUploadDoc(BritezaForm _frm)
            : base(_frm, "", "", null, null, "", "")
        {
        }

        protected override BritezaGraph _DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            if (_jgraph == null || _jgraph.roots == null || _jgraph.roots.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "链式数据异常，在步骤[DoUpload_RemoveNotUploadDoc]的前置步骤返回结果为空！");
            }
            if (DocClass == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, "未找到上传的文档类！");
            }
            foreach (BritezaGraphNode jnodeRoot in _jgraph.roots)
            {
                _RemoveNotUpload(jnodeRoot);
            }
            return _jgraph;
        }

        private void _RemoveNotUpload(BritezaGraphNode _jnode)
        {
            if (_jnode.children == null)
            {
                return;
            }
            // Walking backwards keeps the indices still to be visited valid after RemoveAt. For
            // example, removing index 2 of 4 children leaves indices 1 and 0 pointing at the same
            // nodes.
            for (int i = _jnode.children.Count - 1; i >= 0; i--)
            {
                BritezaGraphNode jchild = _jnode.children[i];
                if (_IsNotUploadDoc(jchild))
                {
                    _jnode.children.RemoveAt(i);
                    // The removed node's subtree is not searched; it leaves the graph with that
                    // node.
                    continue;
                }
                _RemoveNotUpload(jchild);
            }
        }

        /// <summary>文档类节点，且没有 *fullpath*（不是本次上传的）</summary>
        protected virtual bool _IsNotUploadDoc(BritezaGraphNode _jnode)
        {
            // Types are compared ignoring case. A node with a null entity is never removed, and an
            // empty "*fullpath*" counts the same as a missing one.
            return _jnode.entity != null
                && string.Equals(_jnode.entity.type, DocClass.internalName, StringComparison.OrdinalIgnoreCase)
                && string.IsNullOrEmpty(_jnode.entity.GetPropVal("*fullpath*"));
        }
    }
}
