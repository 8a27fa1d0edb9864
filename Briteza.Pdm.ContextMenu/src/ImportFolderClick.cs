/*
 * Imports a local directory into the selected folder. The chosen path is passed as a one-item list
 * with the shared import filter. On object pages it goes to the upload window, always with the
 * PdmDocumentRev type; elsewhere it goes to the import window. The whole view refreshes only when
 * that window returns OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 导入文件夹：选本地文件夹，连同其下的子文件夹与文件导入到选中的文件夹（Creo 文件只取最新版本）。
    /// 文档结构树用导入窗口 FormInputDoc，文件夹结构树用上传窗口 FormUploadDocument；完成后刷新。
    /// </summary>
    public class ImportFolderClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeFolder = _param.GetFolder();
            string strPath;
            using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = string.Format("请选择要导入到[{0}]的文件夹:", PdmContextMenuHelper.GetLabel(nodeFolder.entity)) })
            {
                if (dlg.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
                // Only the directory path is passed on; no files are listed here.
                strPath = dlg.SelectedPath;
            }

            FilterManager filterMgr = PdmContextMenuHelper.CreateImportFilter();
            using (Form frm = _param.IsObjectPage()
                    ? (Form)new FormUploadDocument(nodeFolder, "PdmDocumentRev", new List<string> { strPath }, filterMgr)
                    : new FormInputDoc(nodeFolder, new List<string> { strPath }, filterMgr))
            {
                // A cancel in either window skips the refresh.
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
