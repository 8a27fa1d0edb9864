/*
 * Opens person and role detail forms as tabs in one tab form, keeping at most one new tab per tree
 * node entity by reusing any tab whose key contains the entity's key string. OpenTab checks the
 * node, looks for a matching tab, and either activates it or builds a FormUser or FormRole by
 * entity type, embeds it with GenerateTab and calls ShowDetail. When the tab form reports a tab
 * change, the tab's IRoleUser tag gives back a tree node, which is raised again as
 * EventTabChanged. UI updates from hosted forms are raised again as EventUIUpdate, and then the
 * matching tab's caption is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Pdm.FormsEx;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 属性窗口标签处理器
    /// </summary>
    public class TabPersonFormHandler
    {
        #region 成员声明
        /// <summary>
        /// Created once in the constructor and never replaced; every tab lookup, activation and
        /// creation goes through this instance.
        /// </summary>
        private PdmTabFormEx m_TabFormEx;

        /// <summary>
        /// 标签窗体，用来承载人员和角色窗体
        /// </summary>
        public PdmTabFormEx TabFormEx
        {
            get { return m_TabFormEx; }
        }
        #endregion

        #region 自身实现

        /// <summary>
        /// 构造函数
        /// </summary>
        public TabPersonFormHandler()
        {
            _InitControl();
        }

        private void _InitControl()
        {
            this.m_TabFormEx = new PdmTabFormEx();
            this.m_TabFormEx.Visible = true;//TabFromEx可见属性设为True
            // Subscribing here means tab switches are forwarded from construction onward, before
            // any tab is opened.
            this.m_TabFormEx.EventTabChanged += new PdmTabFormEx.DelegateTabChanged(m_TabFormEx_EventTabChanged);
        }
        #endregion
        #region 事件
        /// <summary>
        /// 切换标签事件
        /// </summary>
        /// <param name="_treeNode"></param>
        public delegate void DelegateTabChanged(UltraTreeNode _treeNode);

        /// <summary>
        /// Raised only when the active tab's tag yields a non-null tree node and a handler is
        /// attached.
        /// </summary>
        public event DelegateTabChanged EventTabChanged;

        /// <summary>
        /// 更新界面属性事件
        /// </summary>
        /// <param name="_treeNode"></param>
        public delegate void DelegateUIUpdate(UltraTreeNode _treeNode);

        /// <summary>
        /// Raised when a hosted FormUser or FormRole reports an update.
        /// </summary>
        public event DelegateUIUpdate EventUIUpdate;

        private void m_TabFormEx_EventTabChanged(UltraTab _tab)
        {
            if (_tab == null)
            {
                return;
            }

            if (_tab.Tag == null)
            {
                return;
            }

            // The tag is read as IRoleUser, whose GeTreeNode supplies the node passed on to
            // subscribers.
            IRoleUser iu = _tab.Tag as IRoleUser;
            UltraTreeNode treeNode = iu.GeTreeNode();

            if ((treeNode != null) && (EventTabChanged != null))
            {
                EventTabChanged(treeNode);
            }
        }
        #endregion
        #region 显示标签
        /// <summary>
        /// 验证双击TreeView Node后显示标签必须满足的条件
        /// </summary>
        /// <param name="_treeNode"></param>
        /// <returns></returns>
        private bool _Validition(UltraTreeNode _treeNode)
        {
            // Only nodes tagged with a BritezaGraphNode can be opened, because _GetTab and
            // OpenTab read the entity from that tag without further checks.
            if (_treeNode == null)
            {
                return false;
            }

            if (_treeNode.Tag == null)
            {
                return false;
            }

            if (!(_treeNode.Tag is BritezaGraphNode))
            {
                return false;
            }
            return true;
        }

        private UltraTab _GetTab(UltraTreeNode _treeNode)
        {
            IList<UltraTab> tabs = m_TabFormEx.GetAllTabs();
            string treeNodeKey = (_treeNode.Tag as BritezaGraphNode).entity.GetKeyString();
            // Matching uses Contains rather than equality, so an entity key "AB" matches tab keys
            // "AB" and "xABy" alike, and the first match wins.
            List<UltraTab> findTabs = tabs.Where(t => t.Key.Contains(treeNodeKey)).ToList(); 

            // Returning null tells OpenTab that no tab exists yet and a new one must be created.
            if (this._ListIsNullOrEmpty<UltraTab>(tabs) || this._ListIsNullOrEmpty<UltraTab>(findTabs))
            {
                return null;
            }
            return findTabs[0];
        }
        
        /// <summary>
        /// Treats a null list and a list with zero items the same way.
        /// </summary>
        private bool _ListIsNullOrEmpty<T>(IList<T> _iList)
        { 
            if (_iList == null)
            {
                return true;
            }

            if (_iList.Count == 0)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 打开标签
        /// </summary>
        /// <param name="_treeNode"></param>
        /// <remarks>
        /// 根据不同TreeView Node生成不同的Form（人员、角色）
        /// 1 首先根据TreeView Node获取Key的唯一性
        /// 2 然后检查是否已经作为标签显示在窗体上，是的话直接到标签，不是的话继续生成标签
        /// 3 生成标签
        /// </remarks>
        internal void OpenTab(UltraTreeNode _treeNode)
        {
            //0. 前置校验
            if (!this._Validition(_treeNode))
            {
                return;
            }
            #region 1. 获取标签，如果没有则新建标签
            //1. 针对已经打开的Form， 获取标签
            UltraTab tab = this._GetTab(_treeNode);
            if (tab == null)
            {
                //2.1 打开新标签
                BritezaGraphNode jtn = _treeNode.Tag as BritezaGraphNode;

                // The entity type string selects which form to build.
                switch (jtn.entity.type)
                {   

                    case "SysPerson":
                        this._CreateFormUser(jtn, _treeNode);
                        break;
                    case "SysRole":
                        this._CreateFormRole(jtn, _treeNode);
                        break;
                    // Any other entity type opens nothing and raises no error.
                    default:
                        break;
                }                
            }
            else
            {
                //2.2 切换 打开的标签
                m_TabFormEx.SetTabActive(tab);
            }
            #endregion
        }

        private void _CreateFormRole(BritezaGraphNode _jnodeRole, UltraTreeNode _treeNode)
        {
            // TopLevel is set to false before embedding because Windows Forms does not allow a
            // top-level form to be added as a child control. The update handler is wired before
            // the tab exists, so later updates reach this handler.
            IRoleUser iru = new FormRole(_jnodeRole, _treeNode);

            (iru as FormRole).TopLevel = false;
            (iru as FormRole).EventUIUpdate += new FormRole.DelegateUIUpdate(TabFormHandler_EventUIUpdate);

            UltraTab tab;
            Panel panel;
            // GenerateTab returns the new tab and its host panel through out parameters, and both
            // must be non-null.
            m_TabFormEx.GenerateTab(_treeNode, iru as Form, out tab, out panel);

            if (panel == null || tab == null)
            {
                // The exception goes to the caller of OpenTab, and ShowDetail is skipped.
                throw new Exception("创建标签出错！");
            }

            // Details are loaded only after the form is hosted in a tab.
            iru.ShowDetail();        
        }

        private void _CreateFormUser(BritezaGraphNode _jnodeUser, UltraTreeNode _treeNode)
        {
            // Same steps as the role form, but with FormUser for SysPerson nodes.
            IRoleUser iru = new FormUser(_jnodeUser, _treeNode);

            (iru as FormUser).TopLevel = false;
            (iru as FormUser).EventUIUpdate += new FormUser.DelegateUIUpdate(TabFormHandler_EventUIUpdate);

            UltraTab tab;
            Panel panel;
            m_TabFormEx.GenerateTab(_treeNode, iru as Form, out tab, out panel);

            if (panel == null || tab == null)
            {
                throw new Exception("创建标签出错！");
            }

            iru.ShowDetail();        
        }

        /// <summary>
        /// The caption is refreshed only when EventUIUpdate has subscribers, and only after they
        /// have run.
        /// </summary>
        void TabFormHandler_EventUIUpdate(UltraTreeNode _treeNode)
        {
            if (EventUIUpdate != null)
            {
                EventUIUpdate(_treeNode);

                // The lookup uses the same key-containment rule as OpenTab, so the first tab whose
                // key contains this entity's key is the one renamed.
                UltraTab tab = _GetTab(_treeNode);
                if (tab != null)
                {
                    // The title is rebuilt from the node's entity, so this assumes the node's Tag
                    // is still a BritezaGraphNode.
                    tab.Text = new BritezaObjectRef((_treeNode.Tag as Briteza.Base.Object.BritezaGraphNode).entity).GetLabel();
 
                }
            }
        }
        #endregion
    }

}
