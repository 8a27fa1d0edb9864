/*
 * Base form for a detail area that sits inside a tab next to a folder tree. It holds the parent
 * folder and the selected items, and its virtual hooks do nothing or return defaults until a
 * subclass overrides them. Three events let the host react when the selection changes, when the
 * form becomes active, or when another folder must be refreshed. GetContextMenuParam turns the
 * parent folder and the current selection into a graph for context menu commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Pdm.BusinessModule
{
    public class FormFolderDetailArea : Base.FormsEx.BritezaFormInUltralTab
    {
        protected bool m_bFirstLoad = true;
        protected BritezaGraphNode m_nodeParentFolder = null;

        protected bool m_bInitialed;

        protected IList<BritezaGraphNode> m_lstSelectedItem;
        public IList<BritezaGraphNode> LstSelectedItem
        {
            get { return m_lstSelectedItem; }
        }

        private System.ComponentModel.IContainer components;

        #region 事件

        public FormFolderDetailArea()
        {
            InitializeComponent();
            // A Form with TopLevel false can be added to another control as a child. That is how
            // this area is embedded, and it is made visible here so it shows once added.
            base.TopLevel = false;
            base.Visible = true;
        }

        public delegate void DelegateSelectChangeHandler(IList<BritezaGraphNode> _lstGraphNodeDoc, BritezaGraphNode _jnodeParent);

        public event DelegateSelectChangeHandler Briteza_EventSelectChanged;

        /// <summary>
        /// Each raising method checks for subscribers first, so raising an event with no handler
        /// attached does nothing.
        /// </summary>
        protected void OnBriteza_EventSelectChanged(IList<BritezaGraphNode> _lstGraphNodeDoc, BritezaGraphNode _jnodeParent)
        {
            if (Briteza_EventSelectChanged != null)
                Briteza_EventSelectChanged(_lstGraphNodeDoc, _jnodeParent);
        }

        public delegate void DelegateFormActiveChange(BritezaGraphNode _jnode);
        public event DelegateFormActiveChange Briteza_EventFormActiveChange;
        protected void OnBriteza_EventFormActiveChange(BritezaGraphNode _jnode)
        {
            if (Briteza_EventFormActiveChange != null)
                Briteza_EventFormActiveChange(_jnode);
        }

        public delegate void DelegateRefreshOtherFolder(BritezaGraphNode _jnode);
        public event DelegateRefreshOtherFolder Briteza_EventRefreshOtherFolder;

        protected void OnBriteza_EventRefreshOtherFolder(BritezaGraphNode _jnode)
        {
            if (Briteza_EventRefreshOtherFolder != null)
                Briteza_EventRefreshOtherFolder(_jnode);
        }

        //提供给子类重写
        public virtual bool IsShow()
        {
            return true;
        }

        //子类用 重写
        public virtual string GetFormInnerName()
        {
            return "UnKnow";
        }

        public virtual void RefreshShow(BritezaGraphNode _jnodeFolder)
        {

        }

        public virtual void ShowDetail(BritezaGraphNode _jnodeFolder)
        {

        }

        public virtual void RefreshShowItemChanged(IList<BritezaGraphNode> _lstJnodeUpdaste, bool _bReload)
        {

        }

        /// <summary>
        /// Only the event is raised here. The actual reload of the other folder is left to whoever
        /// handles Briteza_EventRefreshOtherFolder.
        /// </summary>
        public void RefreshOtherFolder(BritezaGraphNode _jnode)
        {
            OnBriteza_EventRefreshOtherFolder(_jnode);
        }

        /// <summary>
        /// Sets m_bFirstLoad back to its starting value, which marks the form as needing a fresh
        /// load.
        /// </summary>
        public void SetNeedRefresh()
        {
            m_bFirstLoad = true;
        }

        /// <summary>
        /// The graph has the parent folder as its root, and each selected node is added as a child
        /// copy that keeps its original parent link. For example, if A and B are both under folder
        /// P, the result is P -&gt; [A, B]. If B sits under Q instead, a warning ITMException is
        /// thrown. With no selection, the graph holds only the root.
        /// </summary>
        protected BritezaGraph GetContextMenuParam()
        {
            BritezaGraph jgraphResult = new BritezaGraph();
            BritezaGraphNode jGraphNodeRoot = new BritezaGraphNode(m_nodeParentFolder);
            jgraphResult.roots.Add(jGraphNodeRoot);
            if (m_lstSelectedItem == null || m_lstSelectedItem.Count == 0) return jgraphResult;
            BritezaObject jgrajLinkObj = null;
            bool bFirstFlag = false;
            foreach (BritezaGraphNode jrlinknode in m_lstSelectedItem)
            {
                // The first node sets the reference parent entity, which is null when that node
                // has no parent link.
                if (!bFirstFlag)
                {
                    jgrajLinkObj = jrlinknode.GetParentObjLink() == null ? null : jrlinknode.GetParentObjLink().entity;
                    bFirstFlag = true;
                }
                else
                {
                    // A node fails the check if the reference is null but the node has a link, or
                    // if the reference is non-null and does not Equal this node's parent entity.
                    // Two nodes with no link both pass.
                    if ((jgrajLinkObj == null && jrlinknode.GetParentObjLink() != null) || (jgrajLinkObj != null && !jgrajLinkObj.Equals(jrlinknode.GetParentObjLink() == null ? null : jrlinknode.GetParentObjLink().entity)))
                    {
                        throw new Briteza.Base.Global.ITMException(emErrorCodeLevel.Warning, "请选择同级对象进行操作！");
                    }
                }
                BritezaGraphNode jGraphNodeSelected = new BritezaGraphNode(jrlinknode);
                jGraphNodeSelected.SetParentObjLink(jrlinknode.GetParentObjLink());
                jGraphNodeRoot.children.Add(jGraphNodeSelected);
            }
            return jgraphResult;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "FormAreaUIPage";
        }
    }
}
