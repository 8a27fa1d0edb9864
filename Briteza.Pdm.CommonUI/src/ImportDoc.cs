/*
 * Turns a list of file paths into checkable tree nodes. The paths are optionally filtered, and
 * each remaining path becomes a checked node whose Tag holds a PdmDocumentRev graph node with the
 * file's name and full path. Null or empty input returns an empty list rather than null.
 */
using System.Collections.Generic;
using Briteza.Pdm.Assistant;
using Infragistics.Win.UltraWinTree;

using Briteza.Base.Configuration;

using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.WebServiceMgr;

using Briteza.Base.Global;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.DataHandler;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FunctionAssistant;



namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 获取树结构
    /// </summary>
    public class ImportDoc : IGetTreeNode
    {
        /// <summary>
        /// 获取树结构
        /// </summary>
        /// <param name="_lstPath">路径</param>
        /// <param name="_filterMgr">FilterManager</param>
        /// <returns>树结构节点Node</returns>
        public IList<UltraTreeNode> GetTreeNode(IList<string> _lstPath, FilterManager _filterMgr)
        {
            if (_lstPath == null || _lstPath.Count == 0)
            {
                return new List<UltraTreeNode>();
            }

            IList<UltraTreeNode> lstUltraTreeNode = new List<UltraTreeNode>();
            // Without a filter manager, every path is used as given.
            IList<string> lstStrFilterPath = _lstPath;
            if (_filterMgr != null)
            {
                lstStrFilterPath = _filterMgr.FilterExecute(_lstPath);
            }

            if (lstStrFilterPath.Count > 0)
            {
                foreach (var strPath in lstStrFilterPath)
                {
                    UltraTreeNode ultraTreeNode = _GetDocTreeNode(strPath);
                    // _GetDocTreeNode as written always returns a node, so each filtered path
                    // yields one entry, in filter order.
                    if (ultraTreeNode != null)
                    {
                        lstUltraTreeNode.Add(ultraTreeNode);
                    }
                }
            }
            return lstUltraTreeNode;
        }
        /// <summary>
        /// 生成文档树节点
        /// </summary>
        /// <param name="_strPathDoc">路径</param>
        /// <returns>生成树节点</returns>
        private UltraTreeNode _GetDocTreeNode(string _strPathDoc)
        {            
            UltraTreeNode nodeSub = new UltraTreeNode()
            {
                Text = _strPathDoc
            };
            BritezaGraphNode jgn = new BritezaGraphNode();
            jgn.entity = new BritezaObject();
            jgn.entity.type = "PdmDocumentRev";
            string strFileRealName = FileHelper.GetFileRealName(_strPathDoc);
            jgn.entity.SetPropVal("name", strFileRealName);
            jgn.entity.SetPropVal("FullPath", _strPathDoc);
            // The Tag carries this file's graph node. The node text is the full path, and the icon
            // is chosen from the path's extension.
            nodeSub.Tag = jgn;
            nodeSub.Override.NodeStyle = NodeStyle.CheckBox;
            nodeSub.LeftImages.Add(SingleIconMgr.GetInstance().GetImageByFileExt(_strPathDoc, true));
            // Nodes start checked, so every listed file is selected by default.
            nodeSub.CheckedState = System.Windows.Forms.CheckState.Checked;

            return nodeSub;
        }


    }
}
