/*
 * Shows a graph as a fully expanded tree on the left. On the right, a two-group list shows the
 * entity and relation fields of the single selected tree node. The tree is filled once in the
 * constructor, and each selection change rebuilds the property list from the BritezaGraphNode in
 * the tree node's Tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 查看对象图：左边为图的树，右边为选中节点的对象属性和关系属性。
    /// </summary>
    public class FormShowGraph : BritezaForm
    {
        private BritezaUltraTree m_tree;
        private ListView m_lvProp;

        /// <param name="_graph">要查看的图</param>
        /// <param name="_strTitle">窗口标题（null 用默认标题）</param>
        public FormShowGraph(BritezaGraph _graph, string _strTitle = null)
        {
            // A null or empty title both fall back to the default text.
            Text = string.IsNullOrEmpty(_strTitle) ? "查看数据" : _strTitle;
            Width = 900;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
            // The splitter position is applied when the form loads rather than in the constructor.
            Load += (s, e) => FormObjectTreeMain.SetSplitterDistance(split, 360);
            m_tree = new BritezaUltraTree { Dock = DockStyle.Fill, HideSelection = false };
            // No selection, or several selected nodes, pass null, which leaves the list empty.
            m_tree.AfterSelect += (s, e) => _ShowProp(e.NewSelections.Count == 1 ? e.NewSelections[0].Tag as BritezaGraphNode : null);
            m_lvProp = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
            m_lvProp.Columns.Add("属性", 180);
            m_lvProp.Columns.Add("值", 300);
            m_lvProp.Groups.Add("entity", "对象");
            m_lvProp.Groups.Add("relation", "关系");
            split.Panel1.Controls.Add(m_tree);
            split.Panel2.Controls.Add(m_lvProp);
            Controls.Add(split);

            m_tree.FillData(_graph);
            // Every root subtree is expanded and the first root selected, so the form opens with
            // the whole structure visible.
            foreach (UltraTreeNode node in m_tree.Nodes)
            {
                node.ExpandAll();
            }
            if (m_tree.Nodes.Count > 0)
            {
                m_tree.Nodes[0].Selected = true;
            }
        }

        private void _ShowProp(BritezaGraphNode _node)
        {
            m_lvProp.BeginUpdate();
            try
            {
                m_lvProp.Items.Clear();
                // The list is cleared before the null check, so a null node leaves it empty.
                if (_node == null)
                {
                    return;
                }
                if (_node.entity != null)
                {
                    // Type and id come first, then properties sorted by key so the order is the
                    // same for every node.
                    _AddItem("entity", "类", _node.entity.type);
                    _AddItem("entity", "ID", _node.entity.id.ToString());
                    foreach (KeyValuePair<string, string> kv in _node.entity.properties.OrderBy(o => o.Key))
                    {
                        _AddItem("entity", kv.Key, kv.Value);
                    }
                }
                if (_node.relation != null)
                {
                    // Relation rows go into their own group below the entity rows.
                    _AddItem("relation", "关系", _node.relation.lType);
                    _AddItem("relation", "ID", _node.relation.lId.ToString());
                    foreach (KeyValuePair<string, string> kv in _node.relation.properties.OrderBy(o => o.Key))
                    {
                        _AddItem("relation", kv.Key, kv.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                m_lvProp.EndUpdate();
            }
        }

        private void _AddItem(string _strGroup, string _strName, string _strValue)
        {
            // The group is found by the key given in Groups.Add; a null value shows as an empty
            // cell.
            m_lvProp.Items.Add(new ListViewItem(new[] { _strName, _strValue ?? "" }, m_lvProp.Groups[_strGroup]));
        }
    }
}
