/*
 * Browses and deletes the annotations attached to one object. The list box holds wrapped
 * annotation objects. Selecting one makes ScreenShotHelper download its file, which is loaded into
 * the picture box after the previous image is disposed. Delete asks for confirmation, removes the
 * annotation on the server through the same helper with the owning object, drops it from the list
 * and raises EventUpdateInfo. When the form is shown, the first entry is selected so an image
 * appears at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI.BritezaDrawForm
{
    /// <summary>
    /// 批注查看：左边列出文档版次的批注（截图文件），右边显示选中的批注图片；可删除批注，删除后触发 EventUpdateInfo。
    /// </summary>
    public class FormPostilView : BritezaForm
    {
        public delegate void DelegateUpdateInfo();
        /// <summary>批注有变化（删除）时触发</summary>
        public event DelegateUpdateInfo EventUpdateInfo;

        /// <summary>
        /// This is the owner of the annotations, used only when deleting.
        /// </summary>
        readonly BritezaObject m_objItr;
        readonly ListBox m_lb = new ListBox { Dock = DockStyle.Left, Width = 200 };
        readonly PictureBox m_pb = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
        /// <summary>
        /// One helper instance serves both downloads and deletes for the form's lifetime.
        /// </summary>
        readonly ScreenShotHelper m_helper = new ScreenShotHelper();

        public FormPostilView(BritezaObject _objItr, IList<BritezaObject> _lstPostil)
        {
            m_objItr = _objItr;
            Text = "批注查看";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 600);
            // A null annotation list opens the form with an empty list.
            foreach (BritezaObject obj in _lstPostil ?? new List<BritezaObject>())
            {
                m_lb.Items.Add(new PostilItem(obj));
            }
            m_lb.SelectedIndexChanged += (s, e) => _ShowSelected();
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnClose = new Button { Text = "关闭", Width = 80, DialogResult = DialogResult.Cancel };
            Button btnDelete = new Button { Text = "删除批注", Width = 90 };
            btnDelete.Click += _BtnDelete_Click;
            panel.Controls.Add(btnClose);
            panel.Controls.Add(btnDelete);
            Controls.Add(m_pb);
            Controls.Add(m_lb);
            Controls.Add(panel);
            CancelButton = btnClose;
            // Selecting the first item here raises SelectedIndexChanged, which loads its image. An
            // empty list leaves the picture blank.
            Shown += (s, e) => { if (m_lb.Items.Count > 0) m_lb.SelectedIndex = 0; };
        }

        /// <summary>
        /// Wraps an annotation so the list box text comes from ToString. Example: name "A1" with a
        /// creation date D shows as "A1 (D)", and with no date it shows just "A1".
        /// </summary>
        class PostilItem
        {
            public readonly BritezaObject Postil;
            public PostilItem(BritezaObject _obj) { Postil = _obj; }
            public override string ToString()
            {
                string str = Postil.GetPropVal("name");
                string strDate = Postil.GetPropVal("creationdate");
                return string.IsNullOrEmpty(strDate) ? str : str + " (" + strDate + ")";
            }
        }

        private void _ShowSelected()
        {
            try
            {
                PostilItem item = m_lb.SelectedItem as PostilItem;
                // The old image is detached and disposed before loading the next one, including
                // when nothing is selected.
                Image old = m_pb.Image;
                m_pb.Image = null;
                if (old != null) old.Dispose();
                if (item == null)
                {
                    return;
                }
                // The downloaded file's path is opened read-only to build the image. A download or
                // decode error is shown and the picture stays empty.
                string strFile = m_helper.DownloadPostil(item.Postil);
                using (FileStream fs = File.OpenRead(strFile))
                {
                    m_pb.Image = Image.FromStream(fs);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                PostilItem item = m_lb.SelectedItem as PostilItem;
                if (item == null)
                {
                    BritezaFormMessage.Show(this, "请选择批注！", emMessageType.Warning);
                    return;
                }
                // Anything but Yes cancels before anything is deleted.
                if (BritezaFormMessage.Show(this, "是否删除选中的批注？", emMessageType.Question) != DialogResult.Yes)
                {
                    return;
                }
                // The list entry is removed only after the server delete returns. If it throws,
                // the entry stays and the error is shown.
                m_helper.DeletePostil(m_objItr, item.Postil);
                m_lb.Items.Remove(item);
                // Subscribers are told only after a successful delete.
                if (EventUpdateInfo != null)
                {
                    EventUpdateInfo();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
