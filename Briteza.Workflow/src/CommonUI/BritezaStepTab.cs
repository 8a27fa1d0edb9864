/*
 * Hosts step forms in a wizard, either as one TabPage per step or one step at a time in a panel
 * with a caption. Prev, Next, Finish and tab clicks all go through _Move and _Show, which track
 * the current index in m_nCur. Forward moves go one step at a time and only after the current
 * step's ValidateData and Save pass. Backward moves call TempSave and may skip several steps.
 * Steps must be added with AddStepForm before the control loads, since only then is the first step
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>步骤的显示方式：TabControl 每步一个页签；TypeStep 一次只显示一步</summary>
    public enum emStepTabType
    {
        TabControl,
        TypeStep,
    }

    /// <summary>
    /// 向导：按加入的顺序逐步显示步骤窗口（须实现 IStepControl）。下一步前检查并保存当前步，
    /// 退回时暂存；在最后一步按“完成”时检查并保存，然后以各步的 Result（按步骤顺序）触发 Event_Save。
    /// </summary>
    public class BritezaStepTab : UserControl
    {
        public delegate void delegateSave(IList<object> _listResult);

        public event delegateSave Event_Save;

        /// <summary>
        /// m_nCur is -1 until a step has been shown.
        /// </summary>
        readonly emStepTabType m_emType;
        readonly List<Form> m_listStep = new List<Form>();
        int m_nCur = -1;
        /// <summary>
        /// m_bSwitching is true only while _Show sets SelectedIndex itself, so m_tab_Selecting lets
        /// that change through instead of cancelling it.
        /// </summary>
        bool m_bSwitching;

        readonly TabControl m_tab = new TabControl { Dock = DockStyle.Fill };
        readonly Panel m_panelBody = new Panel { Dock = DockStyle.Fill };
        readonly Label m_labelStep = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        readonly Button m_btnPrev = new Button { Text = "上一步(&P)", Width = 90 };
        readonly Button m_btnNext = new Button { Text = "下一步(&N)", Width = 90 };
        readonly Button m_btnFinish = new Button { Text = "完成(&F)", Width = 90 };

        public BritezaStepTab(emStepTabType _emType)
        {
            m_emType = _emType;
            Dock = DockStyle.Fill;
            FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft };
            // With RightToLeft flow the first added button sits rightmost, giving Prev, Next,
            // Finish from left to right.
            panelButtons.Controls.AddRange(new Control[] { m_btnFinish, m_btnNext, m_btnPrev });
            if (m_emType == emStepTabType.TabControl)
            {
                m_tab.Selecting += m_tab_Selecting;
                Controls.Add(m_tab);
            }
            else
            {
                Controls.Add(m_panelBody);
                Controls.Add(m_labelStep);
            }
            Controls.Add(panelButtons);
            // The target is relative to m_nCur at click time, so with no step shown yet (-1) Prev
            // targets -2 and is rejected by the range check in _Move.
            m_btnPrev.Click += (s, e) => _Move(m_nCur - 1);
            m_btnNext.Click += (s, e) => _Move(m_nCur + 1);
            m_btnFinish.Click += m_btnFinish_Click;
        }

        public void AddStepForm(Form _form)
        {
            // Every step is later cast to IStepControl without a null check, so non-conforming
            // forms are rejected here.
            if (!(_form is IStepControl))
            {
                throw new ITMException(emErrorCodeLevel.Error, "步骤窗口必须实现 IStepControl：" + _form.GetType().FullName);
            }
            // TopLevel must be false for a Form to be placed inside another control.
            _form.TopLevel = false;
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.Dock = DockStyle.Fill;
            m_listStep.Add(_form);
            // In TypeStep mode the form is parented only when _Show puts it into m_panelBody.
            if (m_emType == emStepTabType.TabControl)
            {
                // The tab title uses the form's Text as it is at the time of adding.
                TabPage page = new TabPage(_Title(m_listStep.Count - 1));
                page.Controls.Add(_form);
                _form.Visible = true;
                m_tab.TabPages.Add(page);
            }
        }

        IStepControl _Step(int _nIndex)
        {
            return m_listStep[_nIndex] as IStepControl;
        }

        string _Title(int _nIndex)
        {
            string strText = m_listStep[_nIndex].Text;
            return string.Format("第{0}步 {1}", _nIndex + 1, strText);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The m_nCur check keeps a second OnLoad from resetting to the first step. With no
            // steps, nothing is shown and all three buttons stay enabled.
            if (m_listStep.Count > 0 && m_nCur < 0)
            {
                try
                {
                    _Show(0, false);
                }
                catch (Exception ex)
                {
                    BritezaFormMessage.Show(this, ex);
                }
            }
        }

        /// <summary>显示第几步：先 RefreshData(该步上次的结果)，从上一步来时再 RefreshFromPrev(上一步的结果)</summary>
        void _Show(int _nIndex, bool _bFromPrev)
        {
            m_nCur = _nIndex;
            IStepControl step = _Step(_nIndex);
            // Passing the step its own Result lets a revisited step re-fill from its last Save.
            // Before the first Save this is whatever Result already holds.
            step.RefreshData(step.Result);
            if (_bFromPrev)
            {
                // _nIndex - 1 is valid because _Move passes true only when advancing exactly one
                // step.
                step.RefreshFromPrev(_Step(_nIndex - 1).Result);
            }
            if (m_emType == emStepTabType.TypeStep)
            {
                // Clearing removes the previous step form from the panel without disposing it, so
                // it can be shown again later.
                m_panelBody.Controls.Clear();
                m_panelBody.Controls.Add(m_listStep[_nIndex]);
                m_listStep[_nIndex].Visible = true;
                m_labelStep.Text = string.Format("{0}（共{1}步）", _Title(_nIndex), m_listStep.Count);
            }
            else if (m_tab.SelectedIndex != _nIndex)
            {
                m_bSwitching = true;
                try
                {
                    m_tab.SelectedIndex = _nIndex;
                }
                finally
                {
                    m_bSwitching = false;
                }
            }
            // With a single step, Prev and Next are disabled and Finish is enabled at once.
            m_btnPrev.Enabled = _nIndex > 0;
            m_btnNext.Enabled = _nIndex < m_listStep.Count - 1;
            m_btnFinish.Enabled = _nIndex == m_listStep.Count - 1;
        }

        /// <summary>转到目标步：向前只能一步（当前步检查通过并保存后），向后可任意（当前步暂存）</summary>
        bool _Move(int _nTarget)
        {
            try
            {
                // The target equal to current counts as success with no work. A target outside
                // 0..Count-1 fails.
                if (_nTarget == m_nCur || _nTarget < 0 || _nTarget >= m_listStep.Count)
                {
                    return _nTarget == m_nCur;
                }
                // Going back skips validation: the current step only TempSaves, and the target is
                // shown without RefreshFromPrev.
                if (_nTarget < m_nCur)
                {
                    _Step(m_nCur).TempSave();
                    _Show(_nTarget, false);
                    return true;
                }
                // A forward jump of more than one is refused. For example, clicking tab 3 while on
                // tab 1 returns false and nothing changes.
                if (_nTarget != m_nCur + 1 || !_SaveCurrent())
                {
                    return false;
                }
                _Show(_nTarget, true);
                return true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return false;
            }
        }

        bool _SaveCurrent()
        {
            string strMsg;
            if (!_Step(m_nCur).ValidateData(out strMsg))
            {
                // An empty message from the step is replaced by a generic incomplete-data warning.
                BritezaFormMessage.Show(this, string.IsNullOrEmpty(strMsg) ? "当前步骤的数据不完整！" : strMsg, emMessageType.Warning);
                return false;
            }
            _Step(m_nCur).Save();
            return true;
        }

        void m_tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (m_bSwitching || e.TabPageIndex < 0)
            {
                return;
            }
            e.Cancel = true;
            // The index is captured before BeginInvoke, and _Move runs after the Selecting event
            // has finished. A failed move simply leaves the cancelled selection on the current
            // tab.
            int nTarget = e.TabPageIndex;
            // 选页签时先取消，检查通过后再由 _Show 切过去
            BeginInvoke(new Action(() => _Move(nTarget)));
        }

        void m_btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                // To reach the last step, each earlier step had to pass _SaveCurrent going
                // forward. So every Result in the list comes from that step's latest Save.
                if (m_nCur != m_listStep.Count - 1 || !_SaveCurrent())
                {
                    return;
                }
                if (Event_Save != null)
                {
                    Event_Save(m_listStep.Select(f => (f as IStepControl).Result).ToList());
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
