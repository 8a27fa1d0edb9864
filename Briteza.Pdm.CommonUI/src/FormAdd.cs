/*
 * A dialog that adds a new ribbon button. On Load the tab list is filled from the owning MainForm,
 * and choosing a tab refills the panel list. Add reads the editor into a new item, appends it to
 * the chosen panel and asks the owner to refresh. The owner must be a MainForm, set before the
 * dialog loads, because both the Load handler and the Add click cast Owner to it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// Ribbon 配置界面的“添加项目”：在选定的 tab 和 panel 中加一个按钮，然后刷新配置界面。
    /// </summary>
    public class FormAdd : BritezaForm
    {
        public ComboBox m_cmbTab = new ComboBox { Left = 100, Top = 10, Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox m_cmbPanel = new ComboBox { Left = 100, Top = 40, Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        public RibbonItemEditor m_editor = new RibbonItemEditor { Top = 75 };
        public Button m_btnAdd = new Button { Text = "添加" };

        public FormAdd()
        {
            Text = "添加按钮";
            StartPosition = FormStartPosition.CenterParent;
            // The size follows the editor: 20 px wider and 50 px below its bottom, leaving room
            // for the Add button placed 12 px below the editor and 90 px from the right edge.
            ClientSize = new Size(m_editor.Width + 20, m_editor.Bottom + 50);
            m_btnAdd.Location = new Point(ClientSize.Width - 90, m_editor.Bottom + 12);
            Controls.Add(new Label { Text = "Tab", Left = 10, Top = 13, Width = 80 });
            Controls.Add(new Label { Text = "Panel", Left = 10, Top = 43, Width = 80 });
            Controls.AddRange(new Control[] { m_cmbTab, m_cmbPanel, m_editor, m_btnAdd });
            // 列表项是 RibbonTabData / RibbonPanelData，显示名称是字段而不是属性，DisplayMember 取不到：按字段显示
            m_cmbTab.FormattingEnabled = m_cmbPanel.FormattingEnabled = true;
            // The cast gives null for any item that is not the expected data type, so only
            // RibbonTabData and RibbonPanelData objects may be put in these lists.
            m_cmbTab.Format += (s, e) => e.Value = (e.ListItem as RibbonTabData).m_strDisplayName;
            m_cmbPanel.Format += (s, e) => e.Value = (e.ListItem as RibbonPanelData).m_strDisplayName;
            m_cmbTab.SelectedIndexChanged += (s, e) =>
            {
                // Clearing drops the previously chosen panel whenever the tab changes, so Add
                // warns until a panel is picked again.
                m_cmbPanel.Items.Clear();
                m_cmbPanel.Items.AddRange((m_cmbTab.SelectedItem as RibbonTabData).m_lstRibbonPanel.ToArray());
            };
            Load += (s, e) => m_cmbTab.Items.AddRange((Owner as MainForm).mgr.m_lstRibbonTab.ToArray());
            m_btnAdd.Click += (s, e) =>
            {
                try
                {
                    RibbonPanelData panel = m_cmbPanel.SelectedItem as RibbonPanelData;
                    if (panel == null)
                    {
                        throw new ITMException(emErrorCodeLevel.Warning, "请选择Tab和Panel");
                    }
                    RibbonItemData item = new RibbonItemData();
                    m_editor.GetData(item);
                    if (item.m_strInterName.Length == 0)
                    {
                        throw new ITMException(emErrorCodeLevel.Warning, "真实名称不能为空");
                    }
                    // The item goes into the panel object held in the owner's tab list, so
                    // RefreshData can show it. On any exception the message is shown and the
                    // dialog stays open.
                    panel.m_lstRibbonItem.Add(item);
                    (Owner as MainForm).RefreshData();
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    BritezaFormMessage.Show(this, ex);
                }
            };
        }
    }
}
