/*
 * A download dialog that lists the file nodes of a graph with checkboxes. It rebuilds the folder
 * nodes above each file as subdirectories under a chosen target directory. The constructor walks
 * every root recursively to fill the list. Each list item's Tag keeps the node and its
 * subdirectory until the download runs. Downloading validates the inputs, remembers the directory
 * in the local cache, and runs the shared DoEachItem loop. That loop fetches each checked file by
 * its file-object id and raises the after-download event. It then reports success and failure
 * counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 通用下载器：图中类名为 "file" 的节点是要下载的文件（sysfile_objid 为文件对象 id，downloadfile_name 为文件名，
    /// right_flag 为 "1" 才有下载权限，*RawType 为原来的类名），其他节点为文件夹（按名称建子目录）。
    /// 每个文件下载完后交给 Briteza_EventAfterDownload（带原来的对象）做后处理。
    /// </summary>
    public class FormCommonDownloader : BritezaForm
    {
        /// <summary>下载完一个文件：参数为文件路径和原来的对象，返回处理后的文件路径</summary>
        public delegate string delegateAfterDownload(string _strPathFile, BritezaObject _objRaw);
        /// <summary>
        /// A handler's return value becomes the file path; a null return keeps the downloaded path.
        /// </summary>
        public event delegateAfterDownload Briteza_EventAfterDownload;

        /// <summary>
        /// Local cache key under which the last download directory is stored and read back at
        /// construction.
        /// </summary>
        private const string LocalCacheKey = "DownloadPath";
        private BritezaGraph m_graph;
        private TextBox m_tbDir;
        private ListView m_lvFile;
        private Button m_btnDownload;

        public FormCommonDownloader(BritezaGraph _graph)
        {
            // A null graph becomes an empty one, so the list simply starts empty.
            m_graph = _graph ?? new BritezaGraph();
            Text = "下载";
            Width = 720;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            panelTop.Controls.Add(new Label { Text = "下载到：", Width = 60, Height = 24, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
            m_tbDir = new TextBox { Width = 480, Text = LocalCacheHelper.GetLocalCache(LocalCacheKey) };
            Button btnBrowse = new Button { Text = "浏览...", Width = 80 };
            btnBrowse.Click += (s, e) => _Browse();
            panelTop.Controls.AddRange(new Control[] { m_tbDir, btnBrowse });

            m_lvFile = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, CheckBoxes = true };
            m_lvFile.Columns.Add("文件", 300);
            m_lvFile.Columns.Add("目录", 200);
            m_lvFile.Columns.Add("状态", 160);

            FlowLayoutPanel panelBtn = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            Button btnClose = new Button { Text = "关闭", Width = 80, DialogResult = DialogResult.Cancel };
            m_btnDownload = new Button { Text = "下载", Width = 80 };
            m_btnDownload.Click += (s, e) => _Download();
            panelBtn.Controls.AddRange(new Control[] { btnClose, m_btnDownload });

            // The Fill list view is added before the docked panels, so WinForms lays out the top
            // and bottom panels first and the list takes the remaining space.
            Controls.Add(m_lvFile);
            Controls.Add(panelBtn);
            Controls.Add(panelTop);
            CancelButton = btnClose;

            foreach (BritezaGraphNode root in m_graph.roots)
            {
                // Each root starts with an empty subdirectory, so its folder name becomes the
                // first directory level.
                _AddFileItems(root, "");
            }
        }

        /// <summary>列出文件：子目录为上级文件夹节点的名称</summary>
        private void _AddFileItems(BritezaGraphNode _node, string _strSubDir)
        {
            if (_node == null || _node.entity == null)
            {
                return;
            }
            if (string.Equals(_node.entity.type, "file", StringComparison.OrdinalIgnoreCase))
            {
                // Only the exact value "1" grants download rights; items without it start
                // unchecked and show a status message.
                bool bRight = _node.entity.GetPropVal("right_flag") == "1";
                ListViewItem item = new ListViewItem(new[] { _node.entity.GetPropVal("downloadfile_name"), _strSubDir, bRight ? "" : "无下载权限" })
                {
                    // Node and subdirectory are kept together so the download step can rebuild the
                    // target path without walking the graph again.
                    Tag = new object[] { _node, _strSubDir },
                    Checked = bRight,
                };
                m_lvFile.Items.Add(item);
            }
            else
            {
                // Only non-file nodes add a directory level, with invalid filename characters
                // replaced; for folder "A" containing folder "B" containing a file, the file goes
                // to "A\B".
                _strSubDir = Path.Combine(_strSubDir, FileHelper.ReplaceInvaildCharOfFileName(_node.entity.GetPropVal("name")));
            }
            // Null children are treated as none, which ends the recursion.
            foreach (BritezaGraphNode child in _node.children ?? new List<BritezaGraphNode>())
            {
                _AddFileItems(child, _strSubDir);
            }
        }

        private void _Browse()
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // A saved directory that no longer exists is not preselected, so the dialog opens
                // at its default location.
                if (Directory.Exists(m_tbDir.Text))
                {
                    dlg.SelectedPath = m_tbDir.Text;
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_tbDir.Text = dlg.SelectedPath;
                }
            }
        }

        private void _Download()
        {
            try
            {
                string strDir = m_tbDir.Text.Trim();
                if (strDir.Length == 0)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请选择下载目录！");
                }
                // Only checked rows are processed; after a run, successful rows are unchecked, so
                // running again retries only the failures.
                List<ListViewItem> lstItem = m_lvFile.Items.Cast<ListViewItem>().Where(i => i.Checked).ToList();
                if (lstItem.Count == 0)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请勾选要下载的文件！");
                }
                Directory.CreateDirectory(strDir);
                // The directory is saved to the cache only after validation passes and the
                // directory has been created.
                LocalCacheHelper.AddLocalCache(LocalCacheKey, strDir, true);
                int nOK = DoEachItem(this, m_btnDownload, lstItem, item =>
                {
                    BritezaGraphNode node = (BritezaGraphNode)((object[])item.Tag)[0];
                    string strSubDir = (string)((object[])item.Tag)[1];
                    // Rights are checked again because the user can tick a row that started
                    // unchecked for lack of rights; the row then fails with this message.
                    if (node.entity.GetPropVal("right_flag") != "1")
                    {
                        throw new ITMException(emErrorCodeLevel.Warning, "无下载权限");
                    }
                    string strFileDir = Path.Combine(strDir, strSubDir);
                    Directory.CreateDirectory(strFileDir);
                    // The file name is cleaned here, while the subdirectory was already cleaned
                    // when the list was built.
                    string strPathFile = Path.Combine(strFileDir, FileHelper.ReplaceInvaildCharOfFileName(node.entity.GetPropVal("downloadfile_name")));
                    new WebFileUpDownMgr().DownLoadFileBySysFileID(strPathFile, node.entity.GetLongPropVal("sysfile_objid"));
                    if (Briteza_EventAfterDownload != null)
                    {
                        BritezaObject objRaw = new BritezaObject(node.entity);
                        // The handler receives the object with its type replaced by *RawType when
                        // that property is non-empty.
                        if (objRaw.GetPropVal("*RawType").Length > 0)
                        {
                            objRaw.type = objRaw.GetPropVal("*RawType");
                        }
                        strPathFile = Briteza_EventAfterDownload(strPathFile, objRaw) ?? strPathFile;
                    }
                    return "完成";
                });
                // Failures are counted as checked rows minus successes, e.g. 5 checked and 3 done
                // gives 3 completed and 2 failed.
                if (BritezaFormMessage.Show(this, string.Format("下载完成 {0} 个，失败 {1} 个。是否打开下载目录？", nOK, lstItem.Count - nOK), emMessageType.Question) == DialogResult.Yes)
                {
                    FileHelper.OpenFolder(strDir);
                }
            }
            catch (Exception ex)
            {
                // Validation warnings and any other errors from the whole step are shown in a
                // message box instead of propagating.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>逐个处理列表项（_action 返回状态列即第 3 列的文字），其间等待光标、_btn 不可用；成功的取消勾选，失败的在状态列显示原因。返回成功的个数</summary>
        public static int DoEachItem(Form _form, Button _btn, IList<ListViewItem> _lstItem, Func<ListViewItem, string> _action)
        {
            // The wait cursor and disabled button are restored in finally, even if something
            // outside the per-item catch throws.
            _form.Cursor = Cursors.WaitCursor;
            _btn.Enabled = false;
            try
            {
                int nOK = 0;
                foreach (ListViewItem item in _lstItem)
                {
                    try
                    {
                        // The action's return text goes into the third column, so each item needs
                        // at least three subitems.
                        item.SubItems[2].Text = _action(item);
                        item.Checked = false;
                        nOK++;
                    }
                    catch (Exception ex)
                    {
                        // A failed item stays checked and shows the exception message, and the
                        // loop continues with the next item.
                        item.SubItems[2].Text = "失败：" + ex.Message;
                    }
                    // Lets the UI repaint the status column between items, because the loop runs
                    // on the UI thread.
                    Application.DoEvents();
                }
                return nOK;
            }
            finally
            {
                _form.Cursor = Cursors.Default;
                _btn.Enabled = true;
            }
        }
    }
}
