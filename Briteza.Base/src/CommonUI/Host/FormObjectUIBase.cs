/*
 * Base for object pages hosted as child forms. The host hands in the object with
 * InitDataBeforeShow, which marks the data stale, and ShowMe then loads it through _RefreshShow.
 * Loading calls Virtual_RefreshOnlyData and then runs Virtual_RefreshOnlyUI on the UI thread.
 * m_bRefreshing drops overlapping loads, while m_bNeedRefreshData is set again after a failure or
 * cancel so the next ShowMe retries. Most public methods only forward to virtual hooks, and the
 * protected OnTrigger methods raise events that tell the host about selection, deletion, memory
 * changes and double-clicks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象界面（对象页）的基类：由宿主（FormObjectAssociationTab、FormObjectUIMgr）按 SysObjectUICfg 配置反射创建，
    /// 放在页签里（页签页 → 容器 → 本窗口），交给选中的树节点后显示。
    /// 加载分两步：Virtual_RefreshOnlyData 取数据（用等待者时在等待者的线程上跑，不能碰控件），
    /// 然后 Virtual_RefreshOnlyUI 在界面线程上填控件。
    /// </summary>
    public class FormObjectUIBase : BritezaFormInUltralTab
    {
        #region 成员
        /// <summary>当前显示的对象（树节点或列表中选中的对象）</summary>
        protected BritezaGraphNode m_nodeData;
        /// <summary>对象的父节点（可为 null）</summary>
        protected BritezaGraphNode m_nodeParent;
        /// <summary>BOM 快照（可为 null）</summary>
        protected BritezaObject m_objSnapshot;
        /// <summary>配置行的参数 "k=v;k=v"</summary>
        protected string m_strParam = "";
        /// <summary>界面内当前选中的对象</summary>
        protected IList<BritezaGraphNode> m_lstNodeDataCurSel = new List<BritezaGraphNode>();

        /// <summary>
        /// Starts true so the first ShowMe loads; it is set again whenever loading fails or is
        /// cancelled.
        /// </summary>
        private bool m_bNeedRefreshData = true;
        /// <summary>
        /// Is true while a load runs, and is cleared in _LoadData's finally or in _RefreshShow's
        /// catch.
        /// </summary>
        private bool m_bRefreshing = false;
        /// <summary>
        /// Read only by the default Virtual_SupportContextMenu.
        /// </summary>
        private bool m_bSupportContextMenu = true;
        #endregion

        public FormObjectUIBase()
        {
            // A form must not be top-level to be added to another control, which is how the host
            // nests the page in its tab.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
        }

        #region 宿主调用
        /// <summary>
        /// 显示前交给界面要显示的对象；下次 ShowMe 时重新加载。
        /// </summary>
        public void InitDataBeforeShow(BritezaGraphNode _nodeData, BritezaGraphNode _nodeParent, BritezaObject _objSnapshot, string _strParam)
        {
            m_nodeData = _nodeData;
            m_nodeParent = _nodeParent;
            m_objSnapshot = _objSnapshot;
            m_strParam = _strParam ?? "";
            // The old selection belonged to the previous object, so it is replaced with a fresh
            // empty list.
            m_lstNodeDataCurSel = new List<BritezaGraphNode>();
            m_bNeedRefreshData = true;
        }

        public BritezaGraphNode GetNodeData()
        {
            return m_nodeData;
        }

        /// <summary>页签显示前取页签名（配置的名称作为旧名称）</summary>
        public string InitTabName(string _strOldTabName)
        {
            return Virtual_InitTabNameBeforeShow(_strOldTabName);
        }

        /// <summary>显示；有新数据时先加载</summary>
        public void ShowMe()
        {
            Visible = true;
            if (m_bNeedRefreshData)
            {
                // The flag is cleared before loading starts, and _LoadData sets it again if the
                // data fetch or the UI fill fails.
                m_bNeedRefreshData = false;
                _RefreshShow();
            }
        }

        /// <summary>立即重新加载数据并刷新显示</summary>
        public void RefreshShow()
        {
            // Loads regardless of the flag, but _RefreshShow still drops the request while a load
            // is running.
            m_bNeedRefreshData = false;
            _RefreshShow();
        }

        /// <summary>下次 ShowMe 时重新加载</summary>
        public void RefreshWhenShow()
        {
            m_bNeedRefreshData = true;
        }

        /// <summary>不查询后台，按内存数据刷新显示</summary>
        public void RefreshShow_Memory()
        {
            Virtual_RefreshShow_Memory();
        }

        /// <summary>从后台重新加载界面中指定对象的数据</summary>
        public void RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            Virtual_RefreshData_Reload(_nodeData);
        }

        /// <summary>别处改了对象的内存数据，界面中的同一对象随之刷新</summary>
        public void RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            Virtual_RefreshData_Memory(_nodeData);
        }

        /// <summary>执行界面右键菜单的菜单项（Ribbon 命令、流程调用）</summary>
        public void InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
        {
            Virtual_InvokeContextMenuItem(_strMenuItemName, _lstParam, _lstMenuNameAndItemName);
        }

        /// <summary>界面放在对话框里单独显示时关掉右键菜单</summary>
        public void SetSupportContextMenu(bool _bSupport)
        {
            m_bSupportContextMenu = _bSupport;
        }
        #endregion

        #region 子类重载
        /// <summary>取数据。用等待者时不在界面线程上运行，不能碰控件</summary>
        protected virtual void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
        }

        /// <summary>用取到的数据填控件（界面线程）</summary>
        protected virtual void Virtual_RefreshOnlyUI()
        {
        }

        protected virtual void Virtual_RefreshShow_Memory()
        {
        }

        protected virtual void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }

        protected virtual void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
        }

        /// <summary>是否用等待者（默认不用，在界面线程上加载）以及等待者能否取消</summary>
        protected virtual void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = false;
            _bCanCancelWaiter = false;
        }

        /// <summary>页签名，默认用配置的名称</summary>
        protected virtual string Virtual_InitTabNameBeforeShow(string _strOldTabName)
        {
            return _strOldTabName;
        }

        protected virtual void Virtual_InvokeContextMenuItem(string _strMenuItemName, IList<string> _lstParam, IList<string> _lstMenuNameAndItemName)
        {
            // By default every menu item is rejected with a warning that names the page's Text and
            // the item.
            throw new ITMException(emErrorCodeLevel.Warning, string.Format("界面[{0}]不支持执行菜单项[{1}]！", Text, _strMenuItemName));
        }

        /// <summary>在界面中定位路径（根到叶）的叶子对象，找到返回 true</summary>
        public virtual bool Virtual_DoLocation(IList<BritezaGraphNode> _lstAssociationPathRoot2Leaf)
        {
            return false;
        }

        protected virtual bool Virtual_SupportContextMenu()
        {
            return m_bSupportContextMenu;
        }
        #endregion

        #region 通知宿主
        public delegate void DelegateSelectChanged(FormObjectUIBase _frmPage, IList<BritezaGraphNode> _lstNode, IList<object> _lstParam);
        public delegate void DelegateNodeEvent(FormObjectUIBase _frmPage, BritezaGraphNode _node);

        /// <summary>界面中选中的对象变了（null 表示没有选中）</summary>
        public event DelegateSelectChanged Briteza_EventSelectChanged;
        /// <summary>界面中的对象被删除或移走了</summary>
        public event DelegateNodeEvent Briteza_EventObjectDeleted;
        /// <summary>界面改了对象的内存数据</summary>
        public event DelegateNodeEvent Briteza_EventObjectRefreshMemory;
        /// <summary>双击了界面中的对象</summary>
        public event DelegateNodeEvent Briteza_EventNodeDoubleClick;

        protected void OnTrigger_EventSelectChanged(IList<BritezaGraphNode> _lstNode, IList<object> _lstParam)
        {
            Briteza_EventSelectChanged?.Invoke(this, _lstNode, _lstParam);
        }

        protected void OnTrigger_EventObjectDeleted(BritezaGraphNode _node)
        {
            Briteza_EventObjectDeleted?.Invoke(this, _node);
        }

        protected void OnTrigger_EventObjectRefreshMemory(BritezaGraphNode _node)
        {
            Briteza_EventObjectRefreshMemory?.Invoke(this, _node);
        }

        protected void OnTrigger_EventNodeDoubleClick(BritezaGraphNode _node)
        {
            Briteza_EventNodeDoubleClick?.Invoke(this, _node);
        }
        #endregion

        #region 加载
        /// <summary>
        /// 加载进行中再来的刷新直接丢掉。用等待者时数据在等待者的线程上取，取完经 Invoke 回到界面线程填控件。
        /// </summary>
        private void _RefreshShow()
        {
            // Requests made during a load, with no object or after dispose are dropped, not
            // queued.
            if (m_bRefreshing || m_nodeData == null || IsDisposed)
            {
                return;
            }
            m_bRefreshing = true;
            try
            {
                bool bUseWaiter, bCanCancel;
                Virtual_SetConfigBeforeShow(out bUseWaiter, out bCanCancel);
                if (bUseWaiter)
                {
                    // The waiter is given _LoadData as its data step, and the cancel button
                    // follows the hook's choice.
                    BritezaWaitHelper waitHelper = new BritezaWaitHelper("正在加载...", bCanCancel, 0, 100);
                    waitHelper.SetAttachControl(this);
                    waitHelper.EventInitData += _LoadData;
                    waitHelper.StartAutoFinish();
                    waitHelper.SetBtnCancelVisible(bCanCancel);
                }
                else
                {
                    // Without a waiter, data and UI are loaded synchronously on the calling
                    // thread, and an uncancellable token means the cancel check never fires.
                    _LoadData(null, CancellationToken.None);
                }
            }
            catch
            {
                // The flag is reset here only when starting the load throws; otherwise _LoadData's
                // finally resets it.
                m_bRefreshing = false;
                throw;
            }
        }

        private void _LoadData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            try
            {
                try
                {
                    Virtual_RefreshOnlyData(_waitHelper, _tokenCancel);
                }
                catch (Exception ex)
                {
                    // 取数失败：提示后不填控件，下次显示时重试
                    m_bNeedRefreshData = true;
                    // The message is marshalled to the UI thread, because the fetch may have run
                    // on the waiter's thread.
                    _RunOnUI(() => BritezaFormMessage.Show(this, ex));
                    return;
                }
                // Cancellation is checked only after the fetch returns, so a cancelled load leaves
                // the controls unfilled and marks the data stale.
                if (_tokenCancel.IsCancellationRequested)
                {
                    m_bNeedRefreshData = true;
                    return;
                }
                // Filling the controls is marshalled to the UI thread, so Virtual_RefreshOnlyUI
                // can touch controls even when the fetch ran elsewhere.
                _RunOnUI(() =>
                {
                    try
                    {
                        Virtual_RefreshOnlyUI();
                    }
                    catch (Exception ex)
                    {
                        m_bNeedRefreshData = true;
                        BritezaFormMessage.Show(this, ex);
                    }
                });
            }
            finally
            {
                // The flag is cleared on every exit, including the failure and cancel returns.
                m_bRefreshing = false;
            }
        }

        private void _RunOnUI(Action _action)
        {
            // Once the form is disposed, the action is dropped.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                try
                {
                    // Invoke blocks until the UI thread has run the action, so the loading flag is
                    // cleared only after the controls are filled.
                    Invoke(_action);
                }
                catch (Exception) when (IsDisposed || Disposing)
                {
                    // 加载期间界面已关闭
                }
            }
            else
            {
                _action();
            }
        }
        #endregion
    }
}
