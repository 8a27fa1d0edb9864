/*
 * Hosts a document preview form inside another form. FormObjectDocView, whose nodes come from
 * SetValue, builds nothing while loading data; in RefreshOnlyUI it removes any previously embedded
 * view and asks AutoViewHelper for a view of the first node's entity, keyed by the view mode.
 * FormPreview does the same once, in its constructor, for a single document object. Both embed the
 * returned form as a borderless, docked child control.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>文档预览页的显示方式</summary>
    public enum emViewMode
    {
        /// <summary>预览：只显示文件内容</summary>
        vmPreview = 1,
    }

    /// <summary>
    /// 文档预览（对象页“预览”，也嵌在流程任务的文档窗格中）：SetValue 给出文档节点，RefreshShow 后显示第一个文档当前版次文件的预览（AutoViewHelper）
    /// </summary>
    public class FormObjectDocView : FormObjectUIBaseEx
    {
        /// <summary>
        /// The mode's integer value is appended to the view key passed to AutoViewHelper.
        /// </summary>
        readonly emViewMode m_viewMode;
        /// <summary>
        /// This holds the currently embedded view, or null, so the next refresh can remove it
        /// before adding a new one.
        /// </summary>
        Form m_frmView;

        public FormObjectDocView()
            : this(emViewMode.vmPreview)
        {
        }

        /// <summary>
        /// The integer is cast to emViewMode without any range check.
        /// </summary>
        public FormObjectDocView(int _nViewMode)
            : this((emViewMode)_nViewMode)
        {
        }

        public FormObjectDocView(emViewMode _viewMode)
        {
            m_viewMode = _viewMode;
            FormBorderStyle = FormBorderStyle.None;
        }

        public void SetValue(IList<BritezaGraphNode> _lstJnode)
        {
            // This forwards to the base overload with null as the second argument.
            SetValue(_lstJnode, null);
        }

        /// <summary>
        /// Left empty: the only work, fetching the preview view, happens in RefreshOnlyUI.
        /// </summary>
        protected override void RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
        }

        protected override void RefreshOnlyUI()
        {
            if (m_frmView != null)
            {
                Controls.Remove(m_frmView);
                m_frmView = null;
            }
            // With no nodes, or a first node without an entity, the form is left blank after the
            // old view was removed.
            if (m_lstJnode == null || m_lstJnode.Count == 0 || m_lstJnode[0].entity == null)
            {
                return;
            }
            // Only the first node is previewed. In vmPreview mode the key is "FormObjectDocView1".
            m_frmView = AutoViewHelper.GetInstance().GetFormAutoView(m_lstJnode[0].entity, "FormObjectDocView" + (int)m_viewMode);
            // A Form can only be added to another control's Controls once it is no longer
            // top-level.
            m_frmView.TopLevel = false;
            m_frmView.FormBorderStyle = FormBorderStyle.None;
            m_frmView.Dock = DockStyle.Fill;
            m_frmView.Visible = true;
            Controls.Add(m_frmView);
        }
    }

    /// <summary>文档预览窗：显示一个文档当前版次文件的预览（AutoViewHelper）</summary>
    public class FormPreview : BritezaForm
    {
        public FormPreview(BritezaObject _objDoc)
        {
            Text = "预览";
            // This uses its own view key, "FormPreview", separate from the keys FormObjectDocView
            // uses.
            Form frmView = AutoViewHelper.GetInstance().GetFormAutoView(_objDoc, "FormPreview");
            frmView.TopLevel = false;
            frmView.FormBorderStyle = FormBorderStyle.None;
            frmView.Dock = DockStyle.Fill;
            frmView.Visible = true;
            Controls.Add(frmView);
        }
    }
}
