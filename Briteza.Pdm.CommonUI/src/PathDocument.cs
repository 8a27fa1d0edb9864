/*
 * Locates a document object through PdmLocationHelper and splits the located nodes into one
 * original and its references. The split uses the *reference flag: the first node with it set
 * becomes the original, and every node without it is a reference. Paths are lower-cased, so
 * lookups by path ignore case. The constructor throws an ITMException when location returns
 * nothing or no original is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Pdm.DataHandler;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PathDocument:两件/位置排版
    /// </summary>
    public class PathDocument
    {
        /// <summary>
        /// 目录路径
        /// </summary>
        private string m_path;

        /// <summary>
        /// 原件结点
        /// </summary>
        private BritezaGraphNode m_jnodeOri;
        /// <summary>
        /// 全部引用
        /// </summary>
        private IList<BritezaGraphNode> m_lstJnodeRef;
        /// <summary>
        /// References keyed by lower-cased *path; ToDictionary throws an ArgumentException if two
        /// references share a path differing only in case.
        /// </summary>
        private Dictionary<string, BritezaGraphNode> m_dctJnodeRef;

        /// <summary>
        /// 目录路径
        /// </summary>
        public string Path
        {
            get
            {
                return m_path;
            }
        }

        /// <summary>
        /// 原件结点
        /// </summary>
        public BritezaGraphNode JnodeOri
        {
            get
            {
                return m_jnodeOri;
            }
        }

        /// <summary>
        /// 全部引用
        /// </summary>
        public IList<BritezaGraphNode> ListJnodeRef
        {
            get
            {
                return m_lstJnodeRef;
            }
        }

        /// <summary>
        /// 构造函数：根据具体对像 定位路径 形成两件/位置排版
        /// </summary>
        /// <param name="_jobjOri"></param>
        public PathDocument(BritezaObject _jobjOri)
        {
            _Init(_jobjOri);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_jobjOri"></param>
        private void _Init(BritezaObject _jobjOri)
        {
            string strOutMax;
            string strOutCur;
            string strOutMsg;
            // Locates a single object. Only the returned node list is used; the three out strings
            // are discarded.
            IList<BritezaGraphNode> lstJnodeLocation = PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { _jobjOri }, false, true, out strOutMax, out strOutCur, out strOutMsg);
            if (lstJnodeLocation == null || lstJnodeLocation.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("当前文档对象[{0}]定位异常！", _jobjOri.GetKeyString()));
            }

            // If several nodes carry the reference flag, only the first one in location order
            // becomes the original.
            m_jnodeOri = lstJnodeLocation.Where(o => CommonFunction.ConvertToBool(o.entity.GetPropVal("*reference"))).FirstOrDefault();
            if (m_jnodeOri == null)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("当前文档对象[{0}]原件异常！", _jobjOri.GetKeyString()));
            }

            // Requires the original to have a *path value, since ToLower is called on it directly.
            m_path = m_jnodeOri.entity.GetPropVal("*path").ToLower();
            // Every node whose *reference flag is not true counts as a reference, including nodes
            // where the flag is missing.
            m_lstJnodeRef = (from o in lstJnodeLocation where !CommonFunction.ConvertToBool(o.entity.GetPropVal("*reference")) select o).ToList();
            // Each reference also needs a *path value, because it is lower-cased to build the key.
            m_dctJnodeRef = m_lstJnodeRef.ToDictionary(o => o.entity.GetPropVal("*path").ToLower(), o => o);
        }

        /// <summary>
        /// 设置原件
        /// </summary>
        /// <param name="_jnode"></param>
        public void SetOri(BritezaGraphNode _jnode)
        {
            // The node's *path is lower-cased before the emptiness test, so a node with no *path
            // value fails at ToLower.
            if (string.IsNullOrEmpty(_jnode.entity.GetPropVal("*path").ToLower()))
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("当前选择的对象为孤立对象或定位路径异常！"));
            }
        }

        /// <summary>
        /// 删除所有引用
        /// </summary>
        public void DeleteAllRef()
        { 
            
        }
    }
}
