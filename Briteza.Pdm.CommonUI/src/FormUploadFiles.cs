/*
 * Uploads each object's local file in turn and records the result back on the object. When the
 * form is shown, an async handler walks the list. It checks that the path stored in m_strPathProp
 * exists and runs FileUploadHelper.RawUpload on a worker task, forwarding progress to the per-file
 * bar. It then sets md5, *SysFileID* and *size* on the object. Cancel only sets a flag checked
 * before each file, so the file in progress finishes first. Any error aborts the rest, and objects
 * already done keep their new values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传文件对话框：打开后逐个把对象属性 _strPathProp 指向的本地文件传到服务器，显示进度；
    /// 每个对象得到 md5（服务器按它找到文件）与 *SysFileID*、*size*。全部成功后 DialogResult.OK，
    /// 取消或出错时 DialogResult.Cancel（出错信息已提示）。
    /// </summary>
    public class FormUploadFiles : BritezaForm
    {
        readonly IList<BritezaObject> m_lstObj;
        readonly string m_strPathProp;
        readonly Label m_lblFile = new Label { Dock = DockStyle.Top, Height = 36, AutoEllipsis = true };
        /// <summary>
        /// The per-file bar counts in thousandths of the file.
        /// </summary>
        readonly ProgressBar m_barFile = new ProgressBar { Dock = DockStyle.Top, Height = 18, Maximum = 1000 };
        /// <summary>
        /// This bar counts finished files. Its maximum is set to the list size in the constructor.
        /// </summary>
        readonly ProgressBar m_barAll = new ProgressBar { Dock = DockStyle.Top, Height = 18 };
        readonly Button m_btnCancel = new Button { Text = "取消", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Size = new Size(80, 26) };
        /// <summary>
        /// This is set by the Cancel button and read at the top of each loop pass.
        /// </summary>
        volatile bool m_bCancel;

        public FormUploadFiles(ref IList<BritezaObject> _lstObj, string _strPathProp)
        {
            m_lstObj = _lstObj ?? new List<BritezaObject>();
            m_strPathProp = _strPathProp;
            Text = "上传文件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 120);
            Padding = new Padding(10);
            m_btnCancel.Location = new Point(ClientSize.Width - 90, ClientSize.Height - 34);
            m_btnCancel.Click += (s, e) => { m_bCancel = true; m_btnCancel.Enabled = false; };
            Controls.Add(m_btnCancel);
            Controls.Add(m_barAll);
            Controls.Add(new Label { Dock = DockStyle.Top, Height = 6 });
            Controls.Add(m_barFile);
            Controls.Add(m_lblFile);
            // The maximum is kept at 1 or more, so an empty list still gets a range; that list
            // then finishes at once with OK.
            m_barAll.Maximum = Math.Max(1, m_lstObj.Count);
            Shown += _FormUploadFiles_Shown;
        }

        /// <summary>
        /// Runs once, after the form is shown. Every exception is caught inside, which matters
        /// because this handler is async void.
        /// </summary>
        async void _FormUploadFiles_Shown(object sender, EventArgs e)
        {
            try
            {
                int nIndex = 0;
                foreach (BritezaObject obj in m_lstObj)
                {
                    if (m_bCancel)
                    {
                        break;
                    }
                    string strPath = obj.GetPropVal(m_strPathProp);
                    nIndex++;
                    m_lblFile.Text = string.Format("[{0}/{1}] {2}", nIndex, m_lstObj.Count, strPath);
                    m_barFile.Value = 0;
                    // A missing file throws, stopping the run with Cancel after the error is
                    // shown.
                    if (!File.Exists(strPath))
                    {
                        throw new FileNotFoundException("上传的文件不存在：" + strPath, strPath);
                    }
                    // The upload runs off the UI thread, and its progress callback posts bar
                    // updates back through BeginInvoke.
                    BritezaObject objFile = await Task.Run(() => FileUploadHelper.RawUpload(strPath, (long _lDone, long _lTotal) =>
                    {
                        // Example: 512 of 2048 bytes gives 250. A total of zero or less shows the
                        // bar as full.
                        int nVal = _lTotal <= 0 ? 1000 : (int)Math.Min(1000, _lDone * 1000 / _lTotal);
                        BeginInvoke(new Action(() => m_barFile.Value = nVal));
                    }));
                    // The server's md5 is used when present. Otherwise it is computed from the
                    // local file on a worker task.
                    string strMd5 = objFile == null ? "" : objFile.GetPropVal("md5");
                    if (string.IsNullOrEmpty(strMd5))
                    {
                        strMd5 = await Task.Run(() => CommonFunction.GetMD5HashFromFile(strPath));
                    }
                    obj.SetPropVal("md5", strMd5);
                    // If the upload returned no object, the file ID is stored as an empty string.
                    obj.SetPropVal("*SysFileID*", objFile == null ? "" : objFile.id.ToString());
                    // This is the local file's length in bytes, stored as text.
                    obj.SetPropVal("*size*", new FileInfo(strPath).Length.ToString());
                    m_barFile.Value = 1000;
                    m_barAll.Value = nIndex;
                }
                // After the loop, the result is Cancel if the flag was set, even if every file was
                // sent, and OK otherwise.
                DialogResult = m_bCancel ? DialogResult.Cancel : DialogResult.OK;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }
    }
}
