/*
 * Loads the chosen folder's content graph and opens the BOM extraction tool on it. The action
 * reports Done or Cancel according to the dialog result.
 */
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 提取 BOM：把文件夹（连同子文件夹）下的文档交给提取工具 FormDrawingExtractTool，从图纸/3D 模型提取 BOM 并导入
    /// 文件夹（产品文件夹时导入到所属产品）。
    /// </summary>
    public class ExtractFolderClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeFolder = _param.GetFolder();
            BritezaGraph graph = new WebQueryMgr(null).QueryObjectGraph(null, nodeFolder.entity, PdmContextMenuHelper.FolderContentRelations, null, false);
            // The flag is true only when the FolderType property equals "1"; any other value,
            // empty included, passes false.
            using (FormDrawingExtractTool frm = new FormDrawingExtractTool(graph, nodeFolder.entity.GetPropVal("FolderType") == "1"))
            {
                return frm.ShowDialog(_param.m_form) == DialogResult.OK ? emBritezaContextMenuItemDoneType.Done : emBritezaContextMenuItemDoneType.Cancel;
            }
        }
    }
}
