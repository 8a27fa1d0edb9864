/*
 * Edits the Excel-to-property mapping used by batch document query, one configuration per document
 * type chosen in the combo box. Choosing a type loads its saved configuration through
 * MultiQueryDocExcelConfigHelper into the start-row box and the grid, building the property
 * choices from the metadata of that type's classes. Edits set m_bChanged, except while m_bLoading
 * is set during a load. Switching type or closing the form asks whether to save; cancelling, or a
 * failed save, keeps the current type or keeps the form open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 批量查询的 Excel 映射配置（FormMultiQueryDoc 的“配置Excel映射”）：按文档类型（文档 / 图纸·工艺文档·3D文档共用一份）
    /// 设从第几行开始读，以及每一列 {ExcelColName Excel列名, MatchProp 匹配属性, OP 运算符, AllowEmpty 允许为空}。
    /// 读写经 MultiQueryDocExcelConfigHelper（JSON 文件），保存时由它校验。
    /// </summary>
    public class FormMultiQueryDocExcelConfigSetting : BritezaForm
    {
        /// <summary>运算符：值即 emCONDITIONOP 的成员名，服务器按名称解析</summary>
        private static readonly string[] s_arrOP = { "等于", "包含", "开头包含", "结尾包含", "不等于", "不包含" };

        private ComboBox m_cbDocType;
        private NumericUpDown m_numBeginRow;
        private DataGridView m_grid;
        private DataGridViewComboBoxColumn m_colProp;
        /// <summary>属性内部名 → 显示名（匹配属性后面一列显示）</summary>
        private Dictionary<string, string> m_dicPropDisplay = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The type whose configuration the grid currently holds, and the one _Save writes under.
        /// </summary>
        private MultiQueryDocExcelConfigHelper.emDocType m_docTypeCur;
        /// <summary>
        /// Set when the user changes the start row or a cell, or deletes a row. Cleared by a load,
        /// a save, or choosing not to save.
        /// </summary>
        private bool m_bChanged;
        /// <summary>
        /// True only inside _LoadConfig, so filling the controls programmatically does not count as
        /// an edit.
        /// </summary>
        private bool m_bLoading;

        /// <summary>
        /// One entry of the type combo box: the helper's type, the shown text and the classes whose
        /// properties are offered. The drawing entry lists three classes that share one
        /// configuration.
        /// </summary>
        private class DocTypeItem
        {
            public MultiQueryDocExcelConfigHelper.emDocType m_docType;
            public string m_strText;
            public string[] m_arrClass;
            public override string ToString() { return m_strText; }
        }

        public FormMultiQueryDocExcelConfigSetting()
        {
            Text = "批量查询Excel映射配置";
            Width = 720;
            Height = 460;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            m_cbDocType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            m_cbDocType.Items.Add(new DocTypeItem { m_docType = MultiQueryDocExcelConfigHelper.emDocType.emType_Doc, m_strText = "文档", m_arrClass = new[] { "PdmDocumentRev" } });
            m_cbDocType.Items.Add(new DocTypeItem { m_docType = MultiQueryDocExcelConfigHelper.emDocType.emType_Drawing, m_strText = "图纸/工艺文档/3D文档", m_arrClass = new[] { "PdmDrawingRev", "PdmCappDocumentRev", "Pdm3DDocumentRev" } });
            // Range 1 to 100; _LoadConfig clamps the stored start row into it.
            m_numBeginRow = new NumericUpDown { Minimum = 1, Maximum = 100, Value = 1, Width = 60 };
            m_numBeginRow.ValueChanged += (s, e) => m_bChanged |= !m_bLoading;
            panelTop.Controls.Add(new Label { Text = "文档类型：", AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            panelTop.Controls.Add(m_cbDocType);
            panelTop.Controls.Add(new Label { Text = "数据开始行：", AutoSize = true, Padding = new Padding(12, 6, 0, 0) });
            panelTop.Controls.Add(m_numBeginRow);
            panelTop.Controls.Add(new Label { Text = "（Excel 第一行为列名）", AutoSize = true, Padding = new Padding(4, 6, 0, 0) });

            m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, RowHeadersWidth = 30, BackgroundColor = Color.White };
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "ExcelColName", HeaderText = "Excel列名", Width = 180 });
            m_colProp = new DataGridViewComboBoxColumn { Name = "MatchProp", HeaderText = "匹配属性", Width = 150, FlatStyle = FlatStyle.Flat };
            m_grid.Columns.Add(m_colProp);
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "PropDisplay", HeaderText = "属性名称", Width = 110, ReadOnly = true });
            DataGridViewComboBoxColumn colOP = new DataGridViewComboBoxColumn { Name = "OP", HeaderText = "运算符", Width = 110, FlatStyle = FlatStyle.Flat };
            colOP.Items.AddRange(s_arrOP);
            m_grid.Columns.Add(colOP);
            m_grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "AllowEmpty", HeaderText = "允许为空", Width = 70 });
            m_grid.CellValueChanged += _Grid_CellValueChanged;
            m_grid.UserDeletedRow += (s, e) => m_bChanged = true;
            // New rows start with the first operator and AllowEmpty unchecked.
            m_grid.DefaultValuesNeeded += (s, e) => { e.Row.Cells["OP"].Value = s_arrOP[0]; e.Row.Cells["AllowEmpty"].Value = false; };
            // Grid data errors, such as a cell value missing from its combo items, are swallowed
            // instead of being raised.
            m_grid.DataError += (s, e) => e.ThrowException = false;

            FlowLayoutPanel panelBottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            Button btnClose = new Button { Text = "关闭", Width = 80 };
            Button btnSave = new Button { Text = "保存", Width = 80 };
            btnClose.Click += (s, e) => Close();
            btnSave.Click += (s, e) => _Save();
            panelBottom.Controls.Add(btnClose);
            panelBottom.Controls.Add(btnSave);

            Controls.Add(m_grid);
            Controls.Add(panelTop);
            Controls.Add(panelBottom);

            Load += (s, e) =>
            {
                // The handler is attached only on Load, and index 0 is set right after, so the
                // first configuration loads through the handler. m_grid.Tag is still null at that
                // point, so nothing is asked.
                m_cbDocType.SelectedIndexChanged += _CbDocType_SelectedIndexChanged;
                m_cbDocType.SelectedIndex = 0;
            };
            FormClosing += _FormClosing;
        }

        private void _CbDocType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                DocTypeItem item = m_cbDocType.SelectedItem as DocTypeItem;
                // m_grid.Tag stays null until the first load and marks that no configuration is
                // shown yet. Reselecting the type already shown does nothing.
                if (item == null || (m_grid.Tag != null && item.m_docType == m_docTypeCur))
                {
                    return;
                }
                if (m_grid.Tag != null && !_AskSave())
                {
                    // The handler is detached while the selection is put back to the current type,
                    // so restoring it neither asks again nor reloads.
                    m_cbDocType.SelectedIndexChanged -= _CbDocType_SelectedIndexChanged;
                    m_cbDocType.SelectedIndex = m_cbDocType.Items.Cast<DocTypeItem>().ToList().FindIndex(o => o.m_docType == m_docTypeCur);
                    m_cbDocType.SelectedIndexChanged += _CbDocType_SelectedIndexChanged;
                    return;
                }
                _LoadConfig(item);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>读该类型的配置填到界面；没有配置时从第 1 行开始、没有列</summary>
        private void _LoadConfig(DocTypeItem _item)
        {
            m_bLoading = true;
            try
            {
                m_docTypeCur = _item.m_docType;
                // Tag now records that a configuration is shown, which turns on the save prompts.
                m_grid.Tag = _item;
                // With no saved configuration, the start row is 1 and there are no rows.
                MultiQueryDocExcelConfigHelper.ExcelConfigData data = MultiQueryDocExcelConfigHelper.LoadConfig(_item.m_docType)
                    ?? new MultiQueryDocExcelConfigHelper.ExcelConfigData { nBeginRow = 1 };

                // 匹配属性的候选：这些类的属性（同名的只列一次），再加上配置里已有但元模型里没有的
                m_dicPropDisplay.Clear();
                // Candidates come from each class in order. A property name already present
                // (ignoring case) keeps the display name from the first class, and classes unknown
                // to the metadata are skipped.
                foreach (string strClass in _item.m_arrClass)
                {
                    MetaClass metaClass;
                    if (!MetaDictionary.GetInstance().GetMetaClass(strClass, out metaClass))
                    {
                        continue;
                    }
                    foreach (MetaProperty prop in metaClass.properties.Where(o => !m_dicPropDisplay.ContainsKey(o.internalName)))
                    {
                        m_dicPropDisplay.Add(prop.internalName, prop.displayName ?? "");
                    }
                }
                // Properties used in saved rows but missing from the metadata are added with an
                // empty display name, so the combo column can still hold them.
                foreach (BritezaObject cfg in (data.lstItem ?? new List<BritezaObject>()).Where(o => o.GetPropVal("MatchProp") != "" && !m_dicPropDisplay.ContainsKey(o.GetPropVal("MatchProp"))))
                {
                    m_dicPropDisplay.Add(cfg.GetPropVal("MatchProp"), "");
                }

                // Rows are cleared before the combo items are replaced, so no existing cell refers
                // to a removed item.
                m_grid.Rows.Clear();
                m_colProp.Items.Clear();
                m_colProp.Items.AddRange(m_dicPropDisplay.Keys.ToArray());
                // Clamped into the NumericUpDown range, which would otherwise throw; for example,
                // 0 becomes 1 and 250 becomes 100.
                m_numBeginRow.Value = Math.Min(100, Math.Max(1, data.nBeginRow));
                foreach (BritezaObject cfg in data.lstItem ?? new List<BritezaObject>())
                {
                    string strProp = cfg.GetPropVal("MatchProp");
                    string strOP = cfg.GetPropVal("OP");
                    if (strOP != "" && !s_arrOP.Contains(strOP))
                    {
                        // 手工改过的文件里的其他写法（如 EQ）：保留原值
                        (m_grid.Columns["OP"] as DataGridViewComboBoxColumn).Items.Add(strOP);
                    }
                    // The saved MatchProp is replaced by the candidate key with the same letters
                    // ignoring case, so the cell value matches a combo item. For example, saved
                    // "partno" with candidate "PartNo" shows "PartNo". When none matches, the cell
                    // and its display stay empty. An empty operator is shown as the first
                    // operator.
                    string strPropKey = m_dicPropDisplay.Keys.FirstOrDefault(o => o.Equals(strProp, StringComparison.OrdinalIgnoreCase));
                    m_grid.Rows.Add(cfg.GetPropVal("ExcelColName"), strPropKey, strPropKey == null ? "" : m_dicPropDisplay[strPropKey],
                        strOP == "" ? s_arrOP[0] : strOP, cfg.GetBoolPropVal("AllowEmpty"));
                }
                // A freshly loaded configuration starts out unchanged.
                m_bChanged = false;
            }
            finally
            {
                m_bLoading = false;
            }
        }

        private void _Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Picking a match property fills the read-only display column from m_dicPropDisplay,
            // blank for a name it does not hold.
            if (e.RowIndex >= 0 && e.ColumnIndex == m_colProp.Index)
            {
                string strDisplay;
                m_dicPropDisplay.TryGetValue(Convert.ToString(m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value), out strDisplay);
                m_grid.Rows[e.RowIndex].Cells["PropDisplay"].Value = strDisplay ?? "";
            }
            // Writing PropDisplay itself is not an edit; any other cell change is, unless a load
            // is running.
            m_bChanged |= !m_bLoading && (e.ColumnIndex < 0 || m_grid.Columns[e.ColumnIndex].Name != "PropDisplay");
        }

        /// <summary>界面上的配置（跳过整行为空的行）</summary>
        private MultiQueryDocExcelConfigHelper.ExcelConfigData _GetData()
        {
            // Commits the cell still being edited, so its value is read.
            m_grid.EndEdit();
            MultiQueryDocExcelConfigHelper.ExcelConfigData data = new MultiQueryDocExcelConfigHelper.ExcelConfigData { nBeginRow = (int)m_numBeginRow.Value };
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                // The placeholder row for adding new rows holds no data.
                if (row.IsNewRow)
                {
                    continue;
                }
                string strCol = Convert.ToString(row.Cells["ExcelColName"].Value).Trim();
                string strProp = Convert.ToString(row.Cells["MatchProp"].Value).Trim();
                // Rows with both Excel column and property blank are dropped. A row with only one
                // of them is kept and passed on to the helper.
                if (strCol == "" && strProp == "")
                {
                    continue;
                }
                BritezaObject cfg = new BritezaObject();
                cfg.SetPropVal("ExcelColName", strCol);
                cfg.SetPropVal("MatchProp", strProp);
                cfg.SetPropVal("OP", Convert.ToString(row.Cells["OP"].Value));
                // An unset checkbox cell is not a bool and counts as false.
                cfg.SetBoolPropVal("AllowEmpty", row.Cells["AllowEmpty"].Value is bool && (bool)row.Cells["AllowEmpty"].Value);
                data.lstItem.Add(cfg);
            }
            return data;
        }

        private bool _Save()
        {
            try
            {
                // Saves under m_docTypeCur. An exception from the helper is shown and leaves
                // m_bChanged set.
                MultiQueryDocExcelConfigHelper.SaveConfig(m_docTypeCur, _GetData());
                m_bChanged = false;
                BritezaFormMessage.Show(this, "保存成功！");
                return true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return false;
            }
        }

        /// <summary>有改动时问是否保存；返回 false 表示留在当前配置（取消，或保存失败）</summary>
        private bool _AskSave()
        {
            // Commits any pending cell edit first, so an unfinished edit counts as a change.
            m_grid.EndEdit();
            if (!m_bChanged)
            {
                return true;
            }
            DialogResult result = MessageBox.Show(this, "配置已修改，是否保存？", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return false;
            }
            if (result == DialogResult.Yes)
            {
                // Yes: proceed only if the save succeeds.
                return _Save();
            }
            // No: the edits are discarded and the switch or close goes ahead.
            m_bChanged = false;
            return true;
        }

        private void _FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled when the user cancels or the save fails; before any
            // configuration is loaded, nothing is asked.
            if (m_grid.Tag != null && !_AskSave())
            {
                e.Cancel = true;
            }
        }
    }
}
