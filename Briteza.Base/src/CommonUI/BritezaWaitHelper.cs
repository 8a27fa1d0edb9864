/*
 * Shows a wait window over an attached control while a subscriber's loading handler runs on a
 * background thread, then closes the window on the window's UI thread. The Cancel button and
 * IsCancel share one CancellationTokenSource, whose token is handed to the handler. Cancelling
 * only sets the flag, so the handler must check the token itself. Call SetAttachControl and
 * subscribe EventInitData before StartAutoFinish, because the position and the handler are both
 * read when it starts. Errors from the handler, other than OperationCanceledException, are shown
 * after the window is finished.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.FormsEx;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// The handler runs on the background thread and receives the helper itself and the token that
    /// becomes cancelled when the user clicks Cancel.
    /// </summary>
    public delegate void DelegateWaitHelperInitData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel);

    /// <summary>
    /// 对象页加载数据时的等待提示：StartAutoFinish 在后台线程执行 EventInitData（可取消），执行完自动关闭。
    /// 等待窗口显示在所附着控件（SetAttachControl）或指定窗口（SetFormAssign）的中间。
    /// </summary>
    public class BritezaWaitHelper : WaitHelper
    {
        public event DelegateWaitHelperInitData EventInitData;

        Button m_btnCancel;
        Control m_ctrlAttach;
        /// <summary>
        /// One source serves the whole helper and is never reset, so once cancelled, IsCancel and
        /// the token stay cancelled for this instance.
        /// </summary>
        CancellationTokenSource m_cancelSource = new CancellationTokenSource();

        /// <param name="_strMsg">提示消息</param>
        /// <param name="_bCanCancel">显示取消按钮（可再由 SetBtnCancelVisible 改变）</param>
        /// <param name="_nMin">进度下限</param>
        /// <param name="_nMax">进度上限</param>
        public BritezaWaitHelper(string _strMsg, bool _bCanCancel, int _nMin, int _nMax)
        {
            m_btnCancel = new Button { Text = "取消", Dock = DockStyle.Right, Width = 70, Visible = _bCanCancel };
            // Clicking only requests cancellation and disables the button. The running handler has
            // to observe the token to actually stop.
            m_btnCancel.Click += (s, e) =>
            {
                m_cancelSource.Cancel();
                m_btnCancel.Enabled = false;
                ResetMsg1("正在取消...");
            };
            m_frm.Controls.Add(m_btnCancel);
            m_btnCancel.BringToFront();
            // Minimum is clamped to at most _nMax so it never exceeds Maximum.
            m_bar.Minimum = Math.Min(_nMin, _nMax);
            m_bar.Maximum = _nMax;
            m_label.Text = _strMsg;
        }

        /// <summary>
        /// 等待窗口显示在该控件的中间。
        /// </summary>
        public void SetAttachControl(Control _ctrl)
        {
            m_ctrlAttach = _ctrl;
        }

        public void SetBtnCancelVisible(bool _bVisible)
        {
            _UI(() => m_btnCancel.Visible = _bVisible);
        }

        /// <summary>
        /// 是否已点了取消。
        /// </summary>
        public bool IsCancel
        {
            get { return m_cancelSource.IsCancellationRequested; }
        }

        /// <summary>
        /// 显示等待窗口，在后台线程执行 EventInitData，执行完（或出错）后自动关闭；本方法立即返回。
        /// 出错时在界面线程显示错误。
        /// </summary>
        public void StartAutoFinish()
        {
            Control owner = m_ctrlAttach;
            // 执行完后要在所附着控件的线程上显示结果（如 AutoViewHelper 的预览窗口，此时还未放进界面）：先建好它的句柄
            if (owner != null && !owner.IsHandleCreated)
            {
                owner.CreateControl();
            }
            // The window is centred only when the attached control is shown; otherwise it keeps
            // its default start position. Math.Max(0, ...) keeps the window's corner inside the
            // control when the window is larger: a control 200 wide and a window 300 wide give an
            // offset of 0, not -50.
            if (owner != null && owner.IsHandleCreated && owner.Visible)
            {
                Rectangle rc = owner.RectangleToScreen(owner.ClientRectangle);
                m_frm.StartPosition = FormStartPosition.Manual;
                m_frm.Location = new Point(rc.Left + Math.Max(0, (rc.Width - m_frm.Width) / 2), rc.Top + Math.Max(0, (rc.Height - m_frm.Height) / 2));
            }
            m_frm.Show();
            // The handler and token are copied before the thread starts, so subscribers added
            // after this call are not run.
            DelegateWaitHelperInitData handler = EventInitData;
            CancellationToken token = m_cancelSource.Token;
            Thread thread = new Thread(() =>
            {
                Exception error = null;
                try
                {
                    // Handler exceptions are caught here so they do not escape the thread, where
                    // an unhandled exception would end the process.
                    handler?.Invoke(this, token);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                try
                {
                    // BeginInvoke queues the close and the error message onto the wait window's UI
                    // thread, because both touch controls; the background thread does not wait for
                    // them.
                    m_frm.BeginInvoke(new Action(() =>
                    {
                        Finish();
                        // Cancellation thrown by the handler, such as from
                        // token.ThrowIfCancellationRequested, closes the window without a message.
                        if (error != null && !(error is OperationCanceledException))
                        {
                            // With no attached control the owner form passed here is null.
                            BritezaFormMessage.Show(m_ctrlAttach?.FindForm(), error);
                        }
                    }));
                }
                catch (InvalidOperationException)
                {
                    // 等待窗口已被关闭（程序退出）
                }
            });
            // A background thread does not keep the process alive at exit, and the apartment state
            // has to be set before Start.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
