/*
 * Imports local files into the document owner taken from the selection. The user picks one or more
 * files in a dialog filtered by the configured file types. On object pages the list goes to the
 * upload window, with a document type taken from the host form; elsewhere it goes to the import
 * window. Both get a shared import filter, and cancelling either dialog ends the action without a
 * refresh.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.BusinessModule;
using Briteza.Pdm.CommonUI;
using Briteza.Pdm.Configuration;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 导入文档：选本地文件导入到文件夹（或零件）下（Creo 文件只取最新版本）。文档树、文档结构树用导入窗口 FormInputDoc；
    /// 对象界面的文档/图纸/工艺/3D 列表用上传窗口 FormUploadDocument（文档类型随列表）；完成后刷新。
    /// </summary>
    public class ImportDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraphNode nodeOwner = _param.GetDocOwner();
            IList<string> lstFile;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = SingleFileTypeCfg.GetInstance().GetAllFileFilterChoose();
                dlg.Multiselect = true;
                dlg.Title = string.Format("请选择要导入到[{0}]的文件:", PdmContextMenuHelper.GetLabel(nodeOwner.entity));
                if (dlg.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
                // The file names are copied into a list before the dialog is disposed.
                lstFile = new List<string>(dlg.FileNames);
            }

            FilterManager filterMgr = PdmContextMenuHelper.CreateImportFilter();
            // The cast gives both branches of the conditional the common type Form.
            using (Form frm = _param.IsObjectPage()
                    ? (Form)new FormUploadDocument(nodeOwner, _GetDocType(_param.m_form), lstFile, filterMgr)
                    : new FormInputDoc(nodeOwner, lstFile, filterMgr))
            {
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }

        /// <summary>对象界面列表的文档类型</summary>
        private static string _GetDocType(Form _form)
        {
            // Example: a FormObjectUIDrawingList host yields PdmDrawingRev. Any form not matched
            // here falls through to PdmDocumentRev.
            if (_form is FormObjectUIDrawingList)
            {
                return "PdmDrawingRev";
            }
            if (_form is FormObjectUICappDocList)
            {
                return "PdmCappDocumentRev";
            }
            if (_form is FormObjectUI3DDocList)
            {
                return "Pdm3DDocumentRev";
            }
            return "PdmDocumentRev";
        }
    }
}
