/*
 * Base forms for the application. BritezaForm keeps an embedded form visible when TopLevel is
 * cleared, and it holds back a Shown that arrives before Load, replaying it through the message
 * queue once Load has run. BritezaFormInUltralTab is a form hosted inside another window. It
 * subscribes to that outer form's FormClosing and raises Briteza_EventFormClosing once, whether it
 * closes itself, the outer form closes or it is disposed.
 */
using System;
using System.Windows.Forms;
using Briteza.Base.Object;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 所有窗口的基类。
    /// </summary>
    public class BritezaForm : Form
    {
        /// <summary>
        /// Ribbon 打开此窗口前询问：返回 false 时不打开（例如没有权限）。
        /// </summary>
        public virtual bool IsRibbonItemShow()
        {
            return true;
        }

        /// <summary>
        /// 是否顶层窗口。先设 Visible = true 再设 TopLevel = false（嵌入页签的写法）时窗口仍应显示；
        /// Mono 改为非顶层时会把窗口隐藏，这里按改之前的显示状态恢复。
        /// </summary>
        public new bool TopLevel
        {
            get { return base.TopLevel; }
            set
            {
                // Visibility before the change decides the restore: only a visible form that
                // clearing TopLevel hid is shown again.
                bool bVisible = Visible;
                base.TopLevel = value;
                if (!value && bVisible && !Visible)
                {
                    Visible = true;
                }
            }
        }

        /// <summary>
        /// m_bLoaded is set once OnLoad runs; m_bShownPending records a Shown that came before it.
        /// </summary>
        bool m_bLoaded, m_bShownPending;

        /// <summary>
        /// Shown 在 Load 之后。Mono 中还没有句柄的窗口（先设 Visible = true 再加入父控件）设 Visible 时立即触发 Shown，
        /// 早于加入父控件后才触发的 Load；这里把它推迟到 Load 之后。
        /// 显示后重绘一次：Mono 只为露出的部分发出绘制，子控件盖满的窗口收不到首次的 Paint（FormLocationInfo 在 Paint 中加载数据）。
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            if (!m_bLoaded)
            {
                m_bShownPending = true;
                // The base is skipped, so Shown handlers do not run until OnLoad replays this
                // call.
                return;
            }
            base.OnShown(e);
            // Repaints the whole form, so content fully covered by child controls still gets a
            // first Paint.
            Invalidate();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_bLoaded = true;
            // BeginInvoke needs a window handle; without one the pending flag stays set.
            if (m_bShownPending && IsHandleCreated)
            {
                // 与 Windows 一样在 Load 之后由消息队列触发
                m_bShownPending = false;
                // Runs after the current Load handlers finish; by then m_bLoaded is true, so the
                // call reaches the base.
                BeginInvoke((Action)(() => OnShown(EventArgs.Empty)));
            }
        }
    }

    public delegate void BritezaTabFormEvent(BritezaFormInUltralTab _formThis);

    /// <summary>
    /// 内嵌在主窗口页签中的窗口；再次点击其 Ribbon 按钮时调用 RibbonClick。
    /// 自身关闭、所在的主窗口关闭或被释放时（只一次）触发 Briteza_EventFormClosing。
    /// </summary>
    public class BritezaFormInUltralTab : BritezaForm
    {
        // 当前显示的对象节点
        protected BritezaGraphNode m_nodeTag;

        /// <summary>
        /// Raised at most once per instance; m_bClosingRaised guards every path.
        /// </summary>
        public event BritezaTabFormEvent Briteza_EventFormClosing;

        bool m_bClosingRaised;
        /// <summary>
        /// The outer form whose FormClosing is subscribed, kept so the handler can be removed on a
        /// move or on dispose.
        /// </summary>
        Form m_frmTopHooked;

        public virtual void RibbonClick()
        {
        }

        public virtual void Query()
        {
        }

        /// <summary>
        /// 刷新界面数据（如进入界面时）。不同于 Control.Refresh（只重画）：Mono 在 Enabled 改变时（弹出、关闭对话框）调用
        /// Control.Refresh，界面重写的刷新若占了它的位置，每个对话框都会重新加载（对象已删除时一个提示接一个）。
        /// </summary>
        public new virtual void Refresh()
        {
            // Declared new virtual, so framework calls through Control get only this repaint,
            // while callers holding this type reach subclass overrides.
            base.Refresh();
        }

        void _RaiseClosing()
        {
            if (!m_bClosingRaised)
            {
                m_bClosingRaised = true;
                Briteza_EventFormClosing?.Invoke(this);
            }
        }

        void _TopFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                _RaiseClosing();
            }
        }

        // 内嵌时挂到所在主窗口的关闭事件上
        void _HookTopForm()
        {
            // Only an embedded form looks for an outer form; comparing with m_frmTopHooked stops a
            // second subscription when parent or visibility change again.
            Form top = TopLevel ? null : TopLevelControl as Form;
            if (top != null && top != m_frmTopHooked)
            {
                if (m_frmTopHooked != null)
                {
                    m_frmTopHooked.FormClosing -= _TopFormClosing;
                }
                m_frmTopHooked = top;
                top.FormClosing += _TopFormClosing;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            _HookTopForm();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            _HookTopForm();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base runs first so FormClosing handlers can cancel; a cancelled close raises
            // nothing.
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                _RaiseClosing();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposal without a close still notifies listeners once, then the outer form
                // drops its handler so it stops holding this form.
                _RaiseClosing();
                if (m_frmTopHooked != null)
                {
                    m_frmTopHooked.FormClosing -= _TopFormClosing;
                    m_frmTopHooked = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
