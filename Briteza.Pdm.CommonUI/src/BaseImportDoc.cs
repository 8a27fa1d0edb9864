/*
 * Turns chosen local paths into checked tree nodes for the upload dialog, each tagged with a new
 * graph node whose entity has id 0, the object type, a name and the full path. The document
 * importer makes one node per filtered path. The folder importer walks directories recursively and
 * reuses the document node builder for each folder's files, so both produce identical file nodes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Assistant;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 把本地路径变成上传对话框树中的勾选节点；节点的 Tag 是 BritezaGraphNode（entity: 类型、name、fullpath）
    /// </summary>
    public interface IGetTreeNode
    {
        IList<UltraTreeNode> GetTreeNode(IList<string> _lstPath, FilterManager _filterMgr);
    }

    /// <summary>
    /// 导入文档：本地文件（经过滤器）各成一个勾选的节点，对象类型为 DocClass
    /// </summary>
    public abstract class BaseImportDoc : IGetTreeNode
    {
        protected abstract MetaClass DocClass { get; }

        public IList<UltraTreeNode> GetTreeNode(IList<string> _lstPath, FilterManager _filterMgr)
        {
            IList<UltraTreeNode> lstNode = new List<UltraTreeNode>();
            if (_lstPath == null || _lstPath.Count == 0)
            {
                return lstNode;
            }
            // Without a filter manager the paths are used unchanged; they are not checked to
            // exist.
            IList<string> lstPath = _filterMgr == null ? _lstPath : _filterMgr.FilterExecute(_lstPath);
            foreach (string strPath in lstPath)
            {
                lstNode.Add(CreateDocTreeNode(DocClass.internalName, strPath));
            }
            return lstNode;
        }

        internal static UltraTreeNode CreateDocTreeNode(string _strDocType, string _strPath)
        {
            BritezaGraphNode jnode = new BritezaGraphNode { entity = new BritezaObject(0, _strDocType) };
            jnode.entity.SetPropVal("name", FileHelper.GetFileRealName(_strPath));
            jnode.entity.SetPropVal("fullpath", _strPath);
            // The tree text is Path.GetFileName of the path, while the entity name comes from
            // FileHelper.GetFileRealName.
            UltraTreeNode tnode = new UltraTreeNode { Text = Path.GetFileName(_strPath), Tag = jnode };
            tnode.Override.NodeStyle = NodeStyle.CheckBox;
            tnode.LeftImages.Add(SingleIconMgr.GetInstance().GetImageByFileExt(_strPath, true));
            tnode.CheckedState = CheckState.Checked;
            return tnode;
        }
    }

    /// <summary>
    /// 导入文件夹：本地文件夹及其下的子文件夹、文件（文件经过滤器）组成勾选的节点树，
    /// 文件夹的对象类型为 FolderClass，文件为 DocClass
    /// </summary>
    public abstract class BaseImportFolder : IGetTreeNode
    {
        protected abstract MetaClass FolderClass { get; }
        protected abstract MetaClass DocClass { get; }

        public IList<UltraTreeNode> GetTreeNode(IList<string> _lstPath, FilterManager _filterMgr)
        {
            IList<UltraTreeNode> lstNode = new List<UltraTreeNode>();
            // Paths that are not existing directories, plain files included, are skipped, so a
            // null or file-only list gives no nodes.
            foreach (string strPath in _lstPath ?? new List<string>())
            {
                if (Directory.Exists(strPath))
                {
                    lstNode.Add(_GetFolderTreeNode(strPath, _filterMgr));
                }
            }
            return lstNode;
        }

        UltraTreeNode _GetFolderTreeNode(string _strPath, FilterManager _filterMgr)
        {
            BritezaGraphNode jnode = new BritezaGraphNode { entity = new BritezaObject(0, FolderClass.internalName) };
            // Trailing separators are trimmed so the last folder is taken: "D:\Work\Parts\" gives
            // "Parts", where GetFileName on the untrimmed path would give an empty string.
            jnode.entity.SetPropVal("name", Path.GetFileName(_strPath.TrimEnd('\\', '/')));
            jnode.entity.SetPropVal("fullpath", _strPath);
            UltraTreeNode tnode = new UltraTreeNode { Text = jnode.entity.GetPropVal("name"), Tag = jnode };
            tnode.Override.NodeStyle = NodeStyle.CheckBox;
            // Folder icons come from the object reference for the folder type, unlike file nodes,
            // which use an icon by extension.
            tnode.LeftImages.Add(new BritezaObjectRef(jnode.entity).GetImage(emImageSize.Icon16x16));

            DirectoryInfo di = new DirectoryInfo(_strPath);
            // Subfolders come first, then files, each sorted by name; recursion goes to any depth,
            // and a subfolder is added even when none of its files pass the filter.
            foreach (DirectoryInfo diSub in di.GetDirectories().OrderBy(o => o.Name))
            {
                tnode.Nodes.Add(_GetFolderTreeNode(diSub.FullName, _filterMgr));
            }
            IList<string> lstFile = di.GetFiles().OrderBy(o => o.Name).Select(o => o.FullName).ToList();
            if (_filterMgr != null)
            {
                // The filter sees only this folder's own files.
                lstFile = _filterMgr.FilterExecute(lstFile);
            }
            foreach (string strFile in lstFile)
            {
                tnode.Nodes.Add(BaseImportDoc.CreateDocTreeNode(DocClass.internalName, strFile));
            }
            tnode.CheckedState = CheckState.Checked;
            return tnode;
        }
    }
}
