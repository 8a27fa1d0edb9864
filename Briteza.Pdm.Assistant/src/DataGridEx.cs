/*
 * Shows the properties of one node's entity as name/value rows and writes each edit straight back
 * into that entity, so the caller reads changes from ResultGraphNode without any save step.
 * Assigning ResultGraphNode reloads the grid. Cell edits rename, set or remove properties, and the
 * first edit on an empty control creates the node and entity to hold them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Briteza.Base.Object;

namespace Briteza.Pdm.Assistant
{
    /// <summary>
    /// 以"属性 / 值"两列编辑一个图节点对象(ResultGraphNode.entity)的属性：赋值时列出其属性，
    /// 改动（含新添的行）直接写回该对象；未赋值时第一次编辑会新建一个节点作为结果。
    /// </summary>
    public class DataGridEx : UserControl
    {
        private DataGridView m_grid;
        /// <summary>
        /// Shared with the caller: edits change this same object, not a copy.
        /// </summary>
        private BritezaGraphNode m_nodeResult;
        /// <summary>
        /// True while _Fill loads rows, so value-change events raised then do not write back into
        /// the entity.
        /// </summary>
        private bool m_bFilling;

        public DataGridEx()
        {
            m_grid = new DataGridView();
            m_grid.Dock = DockStyle.Fill;
            // The grid's new-row is where a property the entity lacks gets typed in.
            m_grid.AllowUserToAddRows = true;
            m_grid.AllowUserToDeleteRows = true;
            m_grid.RowHeadersVisible = false;
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_grid.Columns.Add("propName", "属性");
            m_grid.Columns.Add("propValue", "值");
            m_grid.CellValueChanged += _CellValueChanged;
            m_grid.UserDeletingRow += _UserDeletingRow;
            this.Controls.Add(m_grid);
        }

        /// <summary>编辑结果：其 entity 的属性即表中各行</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BritezaGraphNode ResultGraphNode
        {
            get { return m_nodeResult; }
            set
            {
                m_nodeResult = value;
                // Setting null clears the grid; the next edit then creates a fresh node.
                _Fill();
            }
        }

        private void _Fill()
        {
            m_bFilling = true;
            try
            {
                m_grid.Rows.Clear();
                if (m_nodeResult != null && m_nodeResult.entity != null)
                {
                    foreach (KeyValuePair<string, string> kv in m_nodeResult.entity.properties)
                    {
                        // The row's Tag keeps the name the row was loaded under, which
                        // _CellValueChanged uses to detect a rename.
                        m_grid.Rows[m_grid.Rows.Add(kv.Key, kv.Value)].Tag = kv.Key;
                    }
                }
            }
            finally
            {
                m_bFilling = false;
            }
        }

        /// <summary>
        /// Creates the node and entity on demand, so edits made before any assignment still have
        /// somewhere to go, and ResultGraphNode then returns that new node.
        /// </summary>
        private BritezaObject _Entity()
        {
            if (m_nodeResult == null)
            {
                m_nodeResult = new BritezaGraphNode();
            }
            if (m_nodeResult.entity == null)
            {
                m_nodeResult.entity = new BritezaObject();
            }
            return m_nodeResult.entity;
        }

        /// <summary>
        /// 属性名改了时去掉旧名，再按新名写入值；属性名为空的行不写
        /// </summary>
        private void _CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is the header row.
            if (m_bFilling || e.RowIndex < 0)
            {
                return;
            }
            DataGridViewRow row = m_grid.Rows[e.RowIndex];
            BritezaObject entity = _Entity();
            // Convert.ToString turns an empty cell into "", so the name is never null.
            string strName = Convert.ToString(row.Cells[0].Value).Trim();
            string strOld = row.Tag as string;
            // Example: renaming a row tagged "code" to "partno" removes "code" and then stores the
            // value under "partno". A change of case alone removes nothing.
            if (!string.IsNullOrEmpty(strOld) && !string.Equals(strOld, strName, StringComparison.OrdinalIgnoreCase))
            {
                entity.DelProp(strOld);
            }
            // Updated even when the name is empty, so a row that is cleared and then retyped does
            // not delete the cleared name a second time.
            row.Tag = strName;
            if (strName != "")
            {
                entity.SetPropVal(strName, Convert.ToString(row.Cells[1].Value));
            }
        }

        private void _UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Uses the name shown in the cell, and does not create an entity if none exists.
            string strName = Convert.ToString(e.Row.Cells[0].Value).Trim();
            if (strName != "" && m_nodeResult != null && m_nodeResult.entity != null)
            {
                m_nodeResult.entity.DelProp(strName);
            }
        }
    }
}
