/*
 * Two-grid membership editor: the host fills the non-member and member grids. Selecting rows and
 * pressing > or <, or double-clicking a row, sends the chosen nodes through _Move to
 * EventUpdateRelation. Only the nodes the host reports as saved move: their rows are deleted from
 * the source grid and the nodes are added to the other grid. Both grids therefore follow what was
 * stored. Without a handler, or when it returns null, nothing moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinGrid;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 成员维护：左边为不是成员的对象，右边为成员；选中后用 &gt; 加入、&lt; 移出。
    /// 加入、移出由宿主保存（EventUpdateRelation），宿主返回实际保存的节点后两边的列表随之移动。
    /// </summary>
    public class FormMemberMgr : BritezaForm
    {
        /// <summary>保存成员关系：返回已保存的节点（null 为没有保存）</summary>
        public delegate IList<BritezaGraphNode> DelegateUpdateRelation(IList<BritezaGraphNode> _lstJnodeChanged, BritezaGraphNode _jnodeOwner, bool _bIsAdd);
        /// <summary>
        /// Raised synchronously inside _Move. An exception from a handler is caught there and shown
        /// as a message.
        /// </summary>
        public event DelegateUpdateRelation EventUpdateRelation;

        private BritezaGraphNode m_jnodeOwner;
        private BritezaUltraGrid m_gridLeft;
        private BritezaUltraGrid m_gridRight;

        public FormMemberMgr(BritezaGraphNode _jnodeOwner, string _strGridXml, string _strGridLayout)
        {
            m_jnodeOwner = _jnodeOwner;
            Text = "成员";
            m_gridLeft = new BritezaUltraGrid { Dock = DockStyle.Fill };
            m_gridRight = new BritezaUltraGrid { Dock = DockStyle.Fill };
            // Both grids use the same grid XML and layout, so a moved node shows the same columns
            // on the other side. Extended selection allows several rows per move.
            foreach (BritezaUltraGrid grid in new[] { m_gridLeft, m_gridRight })
            {
                grid.InitialGrid(_strGridXml, "", _strGridLayout, true, true);
                grid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            }
            m_gridLeft.DoubleClickRow += (s, e) => _Move(true);
            m_gridRight.DoubleClickRow += (s, e) => _Move(false);

            Button btnAdd = new Button { Text = ">", Width = 40, Height = 30 };
            Button btnRemove = new Button { Text = "<", Width = 40, Height = 30 };
            btnAdd.Click += (s, e) => _Move(true);
            btnRemove.Click += (s, e) => _Move(false);
            FlowLayoutPanel panelBtn = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(4, 60, 4, 4) };
            panelBtn.Controls.Add(btnAdd);
            panelBtn.Controls.Add(btnRemove);

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 56));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "非成员", Dock = DockStyle.Fill }, 0, 0);
            table.Controls.Add(new Label { Text = "成员", Dock = DockStyle.Fill }, 2, 0);
            table.Controls.Add(m_gridLeft, 0, 1);
            table.Controls.Add(panelBtn, 1, 1);
            table.Controls.Add(m_gridRight, 2, 1);
            Controls.Add(table);
        }

        /// <summary>左边（非成员）列表</summary>
        public void FillDataLeftGrid(IList<BritezaGraphNode> _lstJnode)
        {
            m_gridLeft.FillDataTable(_lstJnode, true);
        }

        /// <summary>右边（成员）列表</summary>
        public void FillDataRightGrid(IList<BritezaGraphNode> _lstJnode)
        {
            m_gridRight.FillDataTable(_lstJnode, true);
        }

        /// <summary>
        /// _bAdd true moves from the left (non-member) grid to the right; false does the reverse.
        /// </summary>
        private void _Move(bool _bAdd)
        {
            try
            {
                BritezaUltraGrid gridFrom = _bAdd ? m_gridLeft : m_gridRight;
                BritezaUltraGrid gridTo = _bAdd ? m_gridRight : m_gridLeft;
                List<UltraGridRow> lstRow = gridFrom.GetSelectedRows();
                // Rows whose bound object is not a BritezaGraphNode are dropped here. A selection
                // made only of such rows counts as empty and raises the warning.
                List<BritezaGraphNode> lstNode = lstRow.Select(r => gridFrom.GetRowBindObj(r) as BritezaGraphNode).Where(n => n != null).ToList();
                if (lstNode.Count == 0)
                {
                    BritezaFormMessage.Show(this, _bAdd ? "请选择要加入的对象！" : "请选择要移出的成员！", Briteza.Base.Global.emMessageType.Warning);
                    return;
                }
                if (EventUpdateRelation == null)
                {
                    return;
                }
                IList<BritezaGraphNode> lstSaved = EventUpdateRelation(lstNode, m_jnodeOwner, _bAdd);
                if (lstSaved == null)
                {
                    return;
                }
                // 按对象移动：从来源列表去掉，加到另一边（移出的成员不再带关系）
                HashSet<string> setKey = new HashSet<string>(lstSaved.Select(n => n.GetKeyString()), StringComparer.OrdinalIgnoreCase);
                foreach (UltraGridRow row in lstRow.Where(r => setKey.Contains((gridFrom.GetRowBindObj(r) as BritezaGraphNode)?.GetKeyString() ?? "")))
                {
                    row.Delete(false);
                }
                // When adding, the saved nodes go in as returned. When removing, each is rebuilt
                // as a new node holding only its entity.
                gridTo.FillDataTable(_bAdd ? lstSaved : lstSaved.Select(n => new BritezaGraphNode { entity = n.entity }).ToList(), false);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
