/*
 * Shows the selected documents in a modal preview window built at run time. A file list form and a
 * file area form sit borderless in the two panes of a split container, with a Close button docked
 * below. Selecting a row loads its bound object into the file area, and the first document loads
 * when the window opens. The item view refreshes after the window closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 文件预览：选中的文档列在文件列表窗格（FormFileList）中，列表中选中的文档在文件区（FormFileArea）中预览，其“批注”页可改描述。
    /// </summary>
    public class FilePaneClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaObject> lstDoc = _param.GetSelectedDocs().Select(o => o.entity).ToList();
            using (Form frm = new Form { Text = "文件预览", Size = new Size(1000, 600), StartPosition = FormStartPosition.CenterParent, ShowIcon = false, ShowInTaskbar = false })
            {
                // TopLevel false lets a form be placed inside another control.
                FormFileList frmList = new FormFileList(lstDoc, null) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
                FormFileArea frmArea = new FormFileArea("描述") { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill };
                SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
                split.Panel1.Controls.Add(frmList);
                split.Panel2.Controls.Add(frmArea);
                Button btnClose = new Button { Text = "关闭", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom, Height = 30 };
                frm.Controls.Add(btnClose);
                // The button is added first and the split container is then brought to front, so
                // the fill-docked split takes the space left above the bottom-docked button.
                frm.Controls.Add(split);
                split.BringToFront();
                // CancelButton lets the Escape key close the window as well.
                frm.CancelButton = btnClose;
                frmList.AfterFileSelect += (sender, e) =>
                {
                    SelectedNodesCollection nodes = ((SelectEventArgs)e).NewSelections;
                    // Only rows whose "bound object" cell holds a BritezaObject are loaded; other
                    // selections are ignored.
                    if (nodes.Count > 0 && nodes[0].Cells["绑定对象"].Value is BritezaObject)
                    {
                        frmArea.LoadFile((BritezaObject)nodes[0].Cells["绑定对象"].Value);
                    }
                };
                frm.Load += (sender, e) =>
                {
                    // The splitter distance is set on Load, when the container has its real size.
                    split.SplitterDistance = 420;
                    frmList.Show();
                    frmArea.Show();
                    frmArea.LoadFile(lstDoc[0]);
                };
                frm.ShowDialog(_param.m_form);
            }
            _param.RefreshItems();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
