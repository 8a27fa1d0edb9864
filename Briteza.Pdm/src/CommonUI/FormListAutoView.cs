/*
 * A dialog with a document list on the left and an embedded preview on the right. Picking a
 * document downloads its current file into an application cache folder named after the document's
 * key and opens that file in the embedded FormAutoView. The first document is selected when the
 * dialog is shown, so a preview appears at once. Any error while loading is shown in a message
 * box, and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.ObjectRef;

// 在 Briteza.Pdm 程序集中（需要下载文档的 PdmDocumentRevRef），命名空间与调用方一致
namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 文档列表与预览：左边列出文档，选中一个时下载其当前文件（只读，缓存目录 ListAutoView 下）并在右边预览。
    /// </summary>
    public class FormListAutoView : BritezaForm
    {
        ListView m_lvDoc;
        FormAutoView m_frmView;
        /// <summary>
        /// 32-bit colour keeps icon transparency; the list's icons are added here in the same order
        /// as the items.
        /// </summary>
        ImageList m_imageList = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };

        public FormListAutoView(IList<BritezaObject> _lstDoc)
        {
            Text = "相关文档";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 600);
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 260 };
            m_lvDoc = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, SmallImageList = m_imageList };
            m_lvDoc.Columns.Add("文档", 240);
            // Embedding a form inside a panel needs TopLevel false; Visible is set so the form
            // shows without a separate Show call.
            m_frmView = new FormAutoView { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true };
            split.Panel1.Controls.Add(m_lvDoc);
            split.Panel2.Controls.Add(m_frmView);
            Controls.Add(split);
            // A null list is treated as empty, which gives an empty dialog.
            foreach (BritezaObject obj in _lstDoc ?? new List<BritezaObject>())
            {
                BritezaObjectRef objRef = new BritezaObjectRef(obj);
                m_imageList.Images.Add(objRef.GetImage(emImageSize.Small));
                // The icon was just appended, so Count - 1 is its index; each item's icon index
                // matches its own image.
                m_lvDoc.Items.Add(new ListViewItem(objRef.GetLabel(), m_imageList.Images.Count - 1) { Tag = obj });
            }
            // SelectedIndexChanged also fires when the old item is deselected. _ShowSelected
            // returns at once when nothing is selected.
            m_lvDoc.SelectedIndexChanged += (s, e) => _ShowSelected();
            Shown += (s, e) =>
            {
                // Selecting the first item fires SelectedIndexChanged, which previews the first
                // document without a click.
                if (m_lvDoc.Items.Count > 0)
                {
                    m_lvDoc.Items[0].Selected = true;
                }
            };
        }

        void _ShowSelected()
        {
            if (m_lvDoc.SelectedItems.Count == 0)
            {
                return;
            }
            BritezaObject obj = (BritezaObject)m_lvDoc.SelectedItems[0].Tag;
            try
            {
                Cursor = Cursors.WaitCursor;
                PdmDocumentRevRef revRef = new PdmDocumentRevRef(obj, null, null);
                revRef.SetFormAssign(this);
                // Each document gets its own folder under the cache path, ListAutoView plus the
                // document's key, so files with the same name from different documents do not
                // collide.
                string dir = Path.Combine(SinglePathMgr.GetInstance().GetCachePath_App(), "ListAutoView", obj.GetKeyString2());
                // CreateDirectory does nothing when the folder already exists, so a document can
                // be previewed again.
                Directory.CreateDirectory(dir);
                m_frmView.OpenFile(revRef.DownloadFileForView(dir, null));
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // The cursor is restored in finally, after both success and a failed download.
                Cursor = Cursors.Default;
            }
        }
    }
}
