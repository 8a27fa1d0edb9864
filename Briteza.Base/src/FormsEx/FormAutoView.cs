// Stand-in for the embedded external document viewer (the real product hosts a CAD/office viewer here): shows the file name, an image or the text content.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 文档预览窗口（外部查看器的替代）：OpenFile 在 PanelShow 中显示文件名，图片显示图片，文本文件显示其内容，其他文件只显示文件信息。
    /// </summary>
    public class FormAutoView : Form
    {
        /// <summary>
        /// The one panel all preview content goes into; PanelShow exposes it.
        /// </summary>
        Panel m_panelShow;

        // 显示预览内容的面板
        public Control PanelShow
        {
            get { return m_panelShow; }
        }

        public FormAutoView()
        {
            Text = "预览";
            m_panelShow = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
            Controls.Add(m_panelShow);
        }

        public void OpenFile(string _strPathFile)
        {
            // A copy is enumerated because disposing a control removes it from the Controls
            // collection.
            foreach (Control c in m_panelShow.Controls.Cast<Control>().ToList())
            {
                c.Dispose();
            }
            // A null path shows an empty name.
            Label lblName = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft, Text = Path.GetFileName(_strPathFile ?? ""), AutoEllipsis = true };
            Control content;
            if (string.IsNullOrEmpty(_strPathFile) || !File.Exists(_strPathFile))
            {
                content = new Label { Text = "文件不存在：" + _strPathFile, TextAlign = ContentAlignment.MiddleCenter };
            }
            else
            {
                string ext = Path.GetExtension(_strPathFile).ToLowerInvariant();
                FileInfo info = new FileInfo(_strPathFile);
                if (new[] { ".bmp", ".jpg", ".jpeg", ".png", ".gif", ".tif", ".tiff" }.Contains(ext))
                {
                    // Copying into a new Bitmap and disposing the loaded image releases the file,
                    // which Image.FromFile keeps locked while that image is alive.
                    using (Image img = Image.FromFile(_strPathFile))
                    {
                        content = new PictureBox { Image = new Bitmap(img), SizeMode = PictureBoxSizeMode.Zoom };
                    }
                }
                else if (info.Length <= 2 * 1024 * 1024 && _IsText(_strPathFile))
                {
                    // Reached only for files up to 2 MB with no zero byte near the start; larger
                    // or binary files fall to the information label.
                    content = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, BackColor = Color.White, Text = File.ReadAllText(_strPathFile, Encoding.Default) };
                }
                else
                {
                    content = new Label { Text = string.Format("{0}\r\n{1:N0} 字节，修改于 {2}\r\n（此类文件不能在此预览）", info.Name, info.Length, info.LastWriteTime), TextAlign = ContentAlignment.MiddleCenter };
                }
            }
            // The fill control is added before the top label, so the label is laid out first and
            // the content takes the remaining space.
            content.Dock = DockStyle.Fill;
            m_panelShow.Controls.Add(content);
            m_panelShow.Controls.Add(lblName);
        }

        // 前 8KB 中没有 0 字节即视为文本
        static bool _IsText(string _strPathFile)
        {
            // One read of up to 8192 bytes; only the n bytes actually read are searched, so an
            // empty file counts as text.
            byte[] buffer = new byte[8192];
            int n;
            using (FileStream fs = File.OpenRead(_strPathFile))
            {
                n = fs.Read(buffer, 0, buffer.Length);
            }
            return Array.IndexOf(buffer, (byte)0, 0, n) < 0;
        }
    }
}
