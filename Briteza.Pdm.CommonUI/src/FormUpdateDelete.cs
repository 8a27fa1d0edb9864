/*
 * Edits or deletes one ribbon button configuration. The target item is the RibbonItemData in the
 * Tag of the owning MainForm's ribbonBtn, so Owner must be a MainForm with that Tag set before the
 * form loads. On Load, RibbonItemEditor is filled from that item. Update writes the editor's
 * fields back into the same object, while Delete removes it from the first ribbon panel that holds
 * it. Either way, the main form is refreshed and the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Ribbon 配置界面中点击按钮后弹出：修改或删除该按钮的配置，然后刷新配置界面。
    /// </summary>
    public class FormUpdateDelete : BritezaForm
    {
        /// <summary>
        /// The editor sits 10 px from the top-left. Its size decides the client size and button
        /// positions below.
        /// </summary>
        public RibbonItemEditor m_editor = new RibbonItemEditor { Top = 10 };
        public Button m_btnUpdate = new Button { Text = "修改" };
        public Button m_btnDelete = new Button { Text = "删除" };

        public FormUpdateDelete()
        {
            Text = "修改/删除按钮";
            StartPosition = FormStartPosition.CenterParent;
            // The editor is 400 wide and 180 high, so its Bottom is 190. This gives a client area
            // of 420×240, with buttons at x 240 and 330, y 202.
            ClientSize = new Size(m_editor.Width + 20, m_editor.Bottom + 50);
            m_btnUpdate.Location = new Point(ClientSize.Width - 180, m_editor.Bottom + 12);
            m_btnDelete.Location = new Point(ClientSize.Width - 90, m_editor.Bottom + 12);
            Controls.AddRange(new Control[] { m_editor, m_btnUpdate, m_btnDelete });
            m_btnUpdate.Click += (s, e) => _Do(true);
            m_btnDelete.Click += (s, e) => _Do(false);
            Load += (s, e) => m_editor.SetData(_Item());
        }

        RibbonItemData _Item()
        {
            // The item is looked up again on every call rather than cached, so Load and the
            // buttons all act on the current Tag.
            return (Owner as MainForm).ribbonBtn.Tag as RibbonItemData;
        }

        void _Do(bool _bUpdate)
        {
            try
            {
                MainForm main = Owner as MainForm;
                RibbonItemData item = _Item();
                if (_bUpdate)
                {
                    // The existing object is changed in place, so no list needs updating.
                    m_editor.GetData(item);
                }
                else
                {
                    // This searches all tabs' panels. First throws if no panel contains the item,
                    // and the catch shows that error without closing.
                    main.mgr.m_lstRibbonTab.SelectMany(t => t.m_lstRibbonPanel).First(p => p.m_lstRibbonItem.Contains(item)).m_lstRibbonItem.Remove(item);
                }
                main.RefreshData();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }

    /// <summary>
    /// 一个 Ribbon 按钮的各项配置的编辑框。
    /// </summary>
    public class RibbonItemEditor : Panel
    {
        /// <summary>
        /// The label order matches the value order in SetData and the text box indices 0–4 in
        /// GetData.
        /// </summary>
        static readonly string[] m_names = { "显示名称", "真实名称", "程序集", "类", "方法" };
        public TextBox[] m_txts = new TextBox[m_names.Length];
        public CheckBox m_chkEmbed = new CheckBox { Text = "内嵌页签" };
        public CheckBox m_chkInitShow = new CheckBox { Text = "启动时显示" };
        public CheckBox m_chkMustShow = new CheckBox { Text = "必需显示" };

        public RibbonItemEditor()
        {
            Left = 10;
            Width = 400;
            // Row i sits at top i*30, with each label nudged down 3 px to line up with its text
            // box.
            for (int i = 0; i < m_names.Length; i++)
            {
                Controls.Add(new Label { Text = m_names[i], Left = 0, Top = i * 30 + 3, Width = 80 });
                Controls.Add(m_txts[i] = new TextBox { Left = 90, Top = i * 30, Width = 300 });
            }
            // The check boxes share one row below the five text rows, at top 150, and the panel
            // height becomes 180.
            int top = m_names.Length * 30;
            m_chkEmbed.SetBounds(90, top, 100, 24);
            m_chkInitShow.SetBounds(190, top, 100, 24);
            m_chkMustShow.SetBounds(290, top, 100, 24);
            Controls.AddRange(new Control[] { m_chkEmbed, m_chkInitShow, m_chkMustShow });
            Height = top + 30;
        }

        public void SetData(RibbonItemData _item)
        {
            string[] vals = { _item.m_strDisplayName, _item.m_strInterName, _item.m_strAssemblyName, _item.m_strClass, _item.m_strMethod };
            for (int i = 0; i < vals.Length; i++)
            {
                m_txts[i].Text = vals[i];
            }
            m_chkEmbed.Checked = _item.m_bIsEmbedTab;
            m_chkInitShow.Checked = _item.m_bInitShow;
            m_chkMustShow.Checked = _item._debug_bMustShow;
        }

        public void GetData(RibbonItemData _item)
        {
            // Text values are trimmed before they are stored; check box states are copied as they
            // are.
            _item.m_strDisplayName = m_txts[0].Text.Trim();
            _item.m_strInterName = m_txts[1].Text.Trim();
            _item.m_strAssemblyName = m_txts[2].Text.Trim();
            _item.m_strClass = m_txts[3].Text.Trim();
            _item.m_strMethod = m_txts[4].Text.Trim();
            _item.m_bIsEmbedTab = m_chkEmbed.Checked;
            _item.m_bInitShow = m_chkInitShow.Checked;
            _item._debug_bMustShow = m_chkMustShow.Checked;
        }
    }
}
