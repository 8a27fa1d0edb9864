/*
 * A tab-hosted form base that loads data and then redraws itself, with subclasses doing the actual
 * work in RefreshOnlyData and RefreshOnlyUI. ShowMe and RefreshShow go through _RefreshShow, which
 * blocks re-entry with m_bRefreshing and runs the data step either through a BritezaWaitHelper
 * (via its EventInitData) or directly. The UI step is then marshalled with Invoke.
 * m_bNeedRefreshData records whether the next ShowMe must reload; failures and hidden forms set it
 * back to true. Hosts supply nodes through SetValue and react to the Briteza_Event* events this
 * form raises.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormObjectUIBaseEx : BritezaFormInUltralTab
    {
        #region "???"
        public FormObjectUIBaseEx()
        {
            InitializeComponent();
            // WinForms refuses to add a top-level form to a control collection, so this lets the
            // form be embedded inside a container.
            TopLevel = false;
        }
        #endregion

        #region "????"
        /// <summary>
        /// Starts true so that the first ShowMe loads data.
        /// </summary>
        private bool m_bNeedRefreshData = true;
        private void _RefreshShow()
        {
            // A call made while a refresh is running returns at once and is not queued, so that
            // request is dropped.
            if (m_bRefreshing)
            {
                return;
            }

            m_bRefreshing = true;
            // A hidden or design-time form skips the reload, clears the busy flag and leaves the
            // reload to the next ShowMe.
            if (!DesignMode && Visible)
            {
                if (m_bUseWaiter)
                {
                    var _waitHelper = new BritezaWaitHelper("正在加载...", true, 0, 100);
                    _waitHelper.SetAttachControl(this);
                    _waitHelper.EventInitData += _InvokeByWaiterThread;
                    _waitHelper.StartAutoFinish();
                    _waitHelper.SetBtnCancelVisible(m_bBtnCancelVisible);
                }
                else
                {
                    // A fresh token that is never cancelled is passed here, and _waitHelper is
                    // null for this path. Both steps run on the caller's thread, where Invoke runs
                    // the delegate directly.
                    CancellationTokenSource _cancelSource = new CancellationTokenSource();
                    _InvokeByWaiterThread(null, _cancelSource.Token);
                }
            }
            else
            {
                m_bRefreshing = false;
                m_bNeedRefreshData = true;
            }
        }

        delegate void FuncRefreshUI();
        /// <summary>
        /// The finally clears m_bRefreshing even if Invoke or the UI step throws, so later
        /// refreshes are not locked out.
        /// </summary>
        private void _InvokeByWaiterThread(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            try
            {
                _RefreshOnlyData(_waitHelper, _tokenCancel);

                var _funcRefreshUI = new FuncRefreshUI(_RefreshOnlyUI);
                Invoke(_funcRefreshUI);
            }
            finally
            {
                m_bRefreshing = false;
            }
        }

        private void _RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            // Exceptions from the subclass are shown and swallowed here. The UI step still runs
            // after a failed data step, so RefreshOnlyUI can check m_bRefreshDataError.
            try
            {
                RefreshOnlyData(_waitHelper, _tokenCancel);
                m_bRefreshDataError = false;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                m_bRefreshDataError = true;
                m_bNeedRefreshData = true;
            }
        }

        private void _RefreshOnlyUI()
        {
            try
            {
                RefreshOnlyUI();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                // Marks the data stale so the next ShowMe retries after a UI failure.
                m_bNeedRefreshData = true;
            }
        }
        #endregion

        #region "????"
        public void ShowMe()
        {
            Visible = true;
            if (m_bNeedRefreshData == true)
            {
                // The flag is cleared before the refresh starts. A failure or a hidden form sets it back.
                m_bNeedRefreshData = false;
                _RefreshShow();
            }
        }

        /// <summary>
        /// Reloads regardless of the flag, but unlike ShowMe it does not make the form visible. On
        /// a hidden form it therefore only re-arms m_bNeedRefreshData.
        /// </summary>
        public void RefreshShow()
        {
            m_bNeedRefreshData = false;
            _RefreshShow();
        }

        public void RefreshWhenShow()
        {
            m_bNeedRefreshData = true;
        }

        public bool NeedRefreshData()
        {
            return m_bNeedRefreshData;
        }

        public void DoLocation(BritezaGraphNode _jnode)
        {
            // A null node is ignored; otherwise GetAllNodes' result is passed to DocLocation
            // handlers.
            if (_jnode != null)
            {
                IList<BritezaGraphNode> _lstJnodeCur2Root = _jnode.GetAllNodes();
                OnBriteza_EventDocLocation(_lstJnodeCur2Root);
            }
        }

        /// <summary>
        /// Raises the current node list as it is, while ReloadOrigin first reloads each entity from
        /// the server.
        /// </summary>
        public void RefreshOrigin()
        {
            m_bNeedRefreshData = false;
            OnBriteza_EventRefreshJnodes(m_lstJnode);
        }

        public void ReloadOrigin()
        {
            m_bNeedRefreshData = false;
            if (m_lstJnode == null)
            {
                OnBriteza_EventRefreshJnodes(null);
            }
            else
            {
                IList<BritezaGraphNode> _lstJnode = new List<BritezaGraphNode>();
                WebPersistenceMgr _webMgr = new WebPersistenceMgr(null);
                // Each node's entity is replaced in place, so the nodes inside m_lstJnode change
                // too; the new list holds the same node instances. If Load throws, earlier nodes
                // stay updated and no event is raised.
                foreach (BritezaGraphNode _jnodeTmp in m_lstJnode)
                {
                    BritezaObject _jobj = _jnodeTmp.entity;
                    _jnodeTmp.entity = _webMgr.Load<BritezaObject>(_jobj);
                    _lstJnode.Add(_jnodeTmp);
                }
                OnBriteza_EventRefreshJnodes(_lstJnode);
            }
        }

        public void RefreshParent()
        {
            m_bNeedRefreshData = false;
            OnBriteza_EventRefreshAll(m_jnodeParent);
        }
        #endregion

        #region "????"
        public delegate void DelegateRefreshJnodes(IList<BritezaGraphNode> _lstJnode);
        public event DelegateRefreshJnodes Briteza_EventRefreshJnodes;
        protected void OnBriteza_EventRefreshJnodes(IList<BritezaGraphNode> _lstJnode)
        {
            Briteza_EventRefreshJnodes?.Invoke(_lstJnode);
        }

        public delegate void DelegateIgnoreFormContextMenuStrip();
        /// <summary>
        /// This is a public delegate field, not an event, so outside code can also assign or invoke
        /// it directly.
        /// </summary>
        public DelegateIgnoreFormContextMenuStrip Briteza_EventIgnoreFormContextMenuStrip;
        protected void OnBriteza_EventIgnoreFormContextMenuStrip()
        {
            Briteza_EventIgnoreFormContextMenuStrip?.Invoke();
        }

        public delegate Form DelegateFatherForm();
        public event DelegateFatherForm Briteza_EventGetFatherForm;
        /// <summary>
        /// Returns null when nothing is subscribed. With several handlers, only the last handler's
        /// return value comes back.
        /// </summary>
        protected Form OnBriteza_EventGetFatherForm()
        {
            if (Briteza_EventGetFatherForm != null)
            {
                return Briteza_EventGetFatherForm();
            }
            return null;
        }
        public delegate void DelegateReturnBack();
        public event DelegateReturnBack Briteza_EventReturnBack;
        protected void OnBriteza_EventReturnBack()
        {
            Briteza_EventReturnBack?.Invoke();
        }
        public delegate void DelegateDocLocation(IList<BritezaGraphNode> _lstJnodeCur2Root);
        public event DelegateDocLocation Briteza_EventDocLocation;
        protected void OnBriteza_EventDocLocation(IList<BritezaGraphNode> _lstJnodeCur2Root)
        {
            Briteza_EventDocLocation?.Invoke(_lstJnodeCur2Root);
        }
        public delegate void DelegateRefreshAll(BritezaGraphNode _jnodeParent);
        public event DelegateRefreshAll Briteza_EventRefreshAll;
        protected void OnBriteza_EventRefreshAll(BritezaGraphNode _jnodeParent)
        {
            Briteza_EventRefreshAll?.Invoke(_jnodeParent);
        }
        #endregion

        #region "????"
        protected BritezaGraphNode m_jnodeParent;
        protected IList<BritezaGraphNode> m_lstJnode;
        protected bool m_bBtnCancelVisible;
        protected BritezaObject m_jobjSnapshot;

        private bool m_bRefreshing;
        protected bool m_bRefreshDataError;
        /// <summary>
        /// Lets subclasses force or cancel a reload on the next ShowMe.
        /// </summary>
        protected void _SetNeedRefreshData(bool _bNeedRefreshData)
        {
            m_bNeedRefreshData = _bNeedRefreshData;
        }

        protected bool m_bUseWaiter;

        /// <summary>
        /// Overrides get the wait helper, which is null when m_bUseWaiter is false, and a
        /// cancellation token.
        /// </summary>
        protected virtual void RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
        }
        protected virtual void RefreshOnlyUI()
        {
        }
        #endregion

        #region "????"
        /// <summary>
        /// Stores references only and starts no refresh, so ShowMe or RefreshShow must follow to
        /// load data.
        /// </summary>
        public virtual void SetValue(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            m_lstJnode = _lstJnode;
            m_jnodeParent = _jnodeParent;
        }

        /// <summary>
        /// The two-argument overload leaves any previous m_jobjSnapshot in place, while this one
        /// replaces it.
        /// </summary>
        public virtual void SetValue(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent, BritezaObject _jobjSnapshot)
        {
            m_lstJnode = _lstJnode;
            m_jnodeParent = _jnodeParent;
            m_jobjSnapshot = _jobjSnapshot;
        }
        #endregion


    }
}
