/*
 * Creates a folder under the selected folder, or at the top level when the tree root is chosen.
 * The create right is checked first. The property dialog then collects the new object, whose
 * trimmed name must be non-empty, free of reserved characters, and unique among the parent's
 * sub-folders regardless of case. The object is stored through one batch persistence call, and the
 * whole view is refreshed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 新建文件夹：在选中的文件夹下（未选中或树根时为顶层）按文件夹属性界面（FormCreateWithProperty）新建，
    /// 同一文件夹下不能重名；完成后刷新文件夹树。
    /// </summary>
    public class CreateFolderClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            // A null parent means top level, and every later branch keys off this null.
            BritezaGraphNode nodeParent = _param.IsTopFolder() ? null : _param.GetFolder();
            if (!PdmContextMenuHelper.GetRightBase("PdmFolder").CheckCreate(nodeParent == null ? null : nodeParent.entity, null))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "您没有新建文件夹的权限！");
            }

            FormCreateWithProperty frm = new FormCreateWithProperty("新建文件夹", "PdmFolder");
            if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
            {
                return emBritezaContextMenuItemDoneType.Cancel;
            }
            BritezaObject objFolder = frm.JobjProp;
            string strName = objFolder.GetPropVal("name").Trim();
            if (strName.Length == 0)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "文件夹名称不能为空！");
            }
            if (!InvaildSymbolHelper.Validate(strName))
            {
                throw new ITMException(emErrorCodeLevel.Warning, "名称不允许含有特殊字符/ \\ \" : | * ? < >");
            }
            // When there is no parent, 0 is the id queried for existing sibling folders.
            long lParentId = nodeParent == null ? 0 : nodeParent.entity.id;
            // Stored names are trimmed and compared ignoring case, so "Specs" collides with an
            // existing " specs ".
            if (PdmWebDRFolderMgr.FolderGetSubFolder(lParentId).Any(o => string.Equals(o.entity.GetPropVal("name").Trim(), strName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("同一文件夹下已有同名文件夹：{0}", strName));
            }
            // The trimmed name is written back so that spaces typed around it in the dialog are
            // not saved.
            objFolder.SetPropVal("name", strName);

            // 顶层文件夹只建对象；子文件夹挂在上级下（上级 136 不动，新文件夹 17 新建并建关系）
            BritezaGraph graph = new BritezaGraph();
            BritezaGraphNode nodeNew = new BritezaGraphNode { entity = objFolder };
            if (nodeParent == null)
            {
                nodeNew.strategy = BritezaStrategyCodes.EntityStore;
                graph.roots.Add(nodeNew);
            }
            else
            {
                // The parent is wrapped in a new anchor node with the attach strategy. The new
                // folder hangs below it with a PdmFolderHierarchy link and the create strategy, so
                // one batch carries both the object and the relation.
                BritezaGraphNode nodeAnchor = new BritezaGraphNode { entity = new BritezaObject(nodeParent.entity), strategy = InterfaceOperation.attach };
                nodeNew.relation = new BritezaLink { lType = "PdmFolderHierarchy" };
                nodeNew.strategy = InterfaceOperation.create;
                nodeAnchor.AddChildNode(nodeNew);
                graph.roots.Add(nodeAnchor);
            }
            new WebPersistenceMgr(null).BatchDo(null, graph, true);

            // The refresh runs only after the batch call returns, so the tree reloads with the new
            // folder.
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
