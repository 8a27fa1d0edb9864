/*
 * Turns a list of folder paths into checkbox tree nodes for an import tree by reading each folder
 * from disk. GetTreeNode walks the list. _GetFolderTreeNode recurses into every subdirectory, then
 * adds a node built by _GetDocTreeNode for each file that passes the optional filter. Every node
 * carries a new BritezaGraphNode in its Tag and starts checked.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.Configuration;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Pdm.Assistant;
using Briteza.Base.Global;
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Builds checkbox tree nodes for folders chosen for import, each tagged with an unsaved
    /// BritezaGraphNode describing the item.
    /// </summary>
    public class ImportFolder : IGetTreeNode
    {
        /// <summary>
        /// A null list yields an empty list rather than null, so callers can iterate the result
        /// directly; each path becomes one root node, in input order.
        /// </summary>
        public IList<UltraTreeNode> GetTreeNode(IList<string> _lstPath, FilterManager _filterMgr)
        {
            if (_lstPath == null)
            {
                return new List<UltraTreeNode>();
            }

            IList<UltraTreeNode> lstTreeNode = new List<UltraTreeNode>();
            foreach (string strPath in _lstPath)
            {
                UltraTreeNode tnFolder = _GetFolderTreeNode(strPath, _filterMgr);
                if (tnFolder == null)
                {
                    continue;
                }
                lstTreeNode.Add(tnFolder);
            }
            return lstTreeNode;
        }
        /// <summary>
        /// Subfolder nodes are added before file nodes, so for C:\Proj holding folder A and file
        /// x.dwg the node reads C:\Proj, is named Proj, and has children A then x.dwg. Only files
        /// pass through the filter; every subdirectory is included, even one left with no files.
        /// </summary>
        private UltraTreeNode _GetFolderTreeNode(string _strPath, FilterManager _filterMgr)
        {
            UltraTreeNode tnFolder = new UltraTreeNode();
            BritezaGraphNode jnodeFolder = new BritezaGraphNode();
            jnodeFolder.entity = new BritezaObject();
            jnodeFolder.entity.type = "PdmFolder";
            jnodeFolder.entity.SetPropVal("name", Path.GetFileName(_strPath));
            jnodeFolder.entity.SetPropVal("fullpath", _strPath);
            tnFolder.Text = _strPath;
            tnFolder.Tag = jnodeFolder;
            tnFolder.Override.NodeStyle = NodeStyle.CheckBox;
            Image imgFolder = (new BritezaObjectRef(jnodeFolder.entity)).GetImage(emImageSize.Icon16x16);
            tnFolder.LeftImages.Add(imgFolder);

            // GetDirectories and GetFiles read the disk here, and any exception they raise, such
            // as for a path that is not an existing directory, propagates to the caller.
            DirectoryInfo diFolder = new DirectoryInfo(_strPath);
            foreach (DirectoryInfo diSub in diFolder.GetDirectories())
            {
                UltraTreeNode tnSub = _GetFolderTreeNode(diSub.FullName.ToString(), _filterMgr);
                if (tnSub == null)
                {
                    continue;
                }

                tnFolder.Nodes.Add(tnSub);
            }

            IList<string> lstDoc = diFolder.GetFiles().Select(o=>o.FullName).ToList();
            if (_filterMgr != null)
            {
                // The filter receives full file paths and its returned list replaces the original,
                // so its order becomes the order of the document nodes.
                lstDoc = _filterMgr.FilterExecute(lstDoc);
            }
            foreach (string strPathDoc in lstDoc)
            {
                UltraTreeNode tnSub = _GetDocTreeNode(strPathDoc);
                if (tnSub == null)
                {
                    continue;
                }

                tnFolder.Nodes.Add(tnSub);
            }

            // Folders and documents both start checked, so a fresh tree imports everything until
            // the user clears boxes, which InputDocHelper then honours.
            tnFolder.CheckedState = CheckState.Checked;
            return tnFolder;
        }

        UltraTreeNode _GetDocTreeNode(string _strPathDoc)
        {
            UltraTreeNode tnDoc = new UltraTreeNode() { Text = _strPathDoc };
            BritezaGraphNode jnodeDoc = new BritezaGraphNode();
            jnodeDoc.entity = new BritezaObject();
            jnodeDoc.entity.type = "PdmDocumentRev";
            string strFileName = Path.GetFileName(_strPathDoc);
            jnodeDoc.entity.SetPropVal("name", strFileName);
            // Document entities store the path under the key FullPath, while folder entities use
            // fullpath.
            jnodeDoc.entity.SetPropVal("FullPath", _strPathDoc);

            tnDoc.Tag = jnodeDoc;
            tnDoc.Override.NodeStyle = NodeStyle.CheckBox;
            // The icon is chosen from the file's extension through the shared icon manager rather
            // than from the entity, as folders do.
            tnDoc.LeftImages.Add(SingleIconMgr.GetInstance().GetImageByFileExt(_strPathDoc, true));
            tnDoc.CheckedState = CheckState.Checked;
            return tnDoc;
        }
    }
}
