/*
 * Compares the part trees of a folder under two of its snapshots, side by side. On Load, both
 * combo boxes are filled with the folder's snapshots in id order and a default pair is picked. The
 * Compare button fetches each side's parts, fills the trees and walks them level by level with
 * _Match, which colours the differences and records matched nodes in m_dictPair. Selecting,
 * expanding or collapsing a node in one tree is then mirrored onto its paired node in the other,
 * and m_bSyncing stops the mirrored change from echoing back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.WebServiceMgr;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 文件夹 BOM 版本对比：左右各选一个 BOM 版本（快照），对比后两边的零件树按父子路径配对。
    /// 只在左边的零件粉色，只在右边的浅绿色，两边都有但关系属性（数量等）不同的黄色；选中一边的节点时另一边跟着选中。
    /// </summary>
    public class FormBomVerCompare : BritezaForm
    {
        private BritezaObject m_objFolder;
        private ComboBox m_cbLeft;
        private ComboBox m_cbRight;
        private BritezaUltraTree m_treeLeft;
        private BritezaUltraTree m_treeRight;
        /// <summary>
        /// Holds each matched pair twice, left to right and right to left, so one lookup works from
        /// either tree. Unmatched nodes have no entry and are never mirrored.
        /// </summary>
        private Dictionary<UltraTreeNode, UltraTreeNode> m_dictPair = new Dictionary<UltraTreeNode, UltraTreeNode>();
        /// <summary>
        /// Set while a mirrored change is being applied, so the events it raises on the other tree
        /// are ignored.
        /// </summary>
        private bool m_bSyncing;

        public FormBomVerCompare(BritezaObject _objFolder)
        {
            m_objFolder = _objFolder;
            Text = "BOM版本对比 - " + new BritezaObjectRef(_objFolder).GetLabel();
            Width = 1000;
            Height = 640;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            FlowLayoutPanel panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
            m_cbLeft = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            m_cbRight = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            Button btnCompare = new Button { Text = "对比", Width = 80 };
            btnCompare.Click += (s, e) => _Compare();
            panelTop.Controls.Add(new Label { Text = "版本：", Width = 44, Height = 24, TextAlign = ContentAlignment.MiddleLeft });
            panelTop.Controls.Add(m_cbLeft);
            panelTop.Controls.Add(new Label { Text = "对比版本：", Width = 70, Height = 24, TextAlign = ContentAlignment.MiddleLeft });
            panelTop.Controls.Add(m_cbRight);
            panelTop.Controls.Add(btnCompare);
            panelTop.Controls.Add(new Label { Text = "粉色：只在左边  浅绿：只在右边  黄色：关系属性不同", AutoSize = true, Padding = new Padding(8, 6, 0, 0) });

            m_treeLeft = new BritezaUltraTree { Dock = DockStyle.Fill, HideSelection = false };
            m_treeRight = new BritezaUltraTree { Dock = DockStyle.Fill, HideSelection = false };
            // Only a single new selection is mirrored; anything else passes null and is ignored.
            m_treeLeft.AfterSelect += (s, e) => _SyncSelect(e.NewSelections.Count == 1 ? e.NewSelections[0] : null);
            m_treeRight.AfterSelect += (s, e) => _SyncSelect(e.NewSelections.Count == 1 ? e.NewSelections[0] : null);
            m_treeLeft.AfterExpand += (s, e) => _SyncExpand(e.TreeNode, true);
            m_treeRight.AfterExpand += (s, e) => _SyncExpand(e.TreeNode, true);
            m_treeLeft.AfterCollapse += (s, e) => _SyncExpand(e.TreeNode, false);
            m_treeRight.AfterCollapse += (s, e) => _SyncExpand(e.TreeNode, false);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50));
            table.Controls.Add(m_treeLeft, 0, 0);
            table.Controls.Add(m_treeRight, 1, 0);
            Controls.Add(table);
            Controls.Add(panelTop);

            // Versions are read on Load; any error there is caught and shown by _InitVersions.
            Load += (s, e) => _InitVersions();
        }

        private class SnapshotItem
        {
            public BritezaObject m_objSnapshot;
            public override string ToString()
            {
                string strName = new BritezaObjectRef(m_objSnapshot).GetLabel();
                // The current snapshot gets "(当前)" appended to its label.
                return m_objSnapshot.GetBoolPropVal("CURRENTSN") ? strName + "(当前)" : strName;
            }
        }

        private void _InitVersions()
        {
            try
            {
                List<SnapshotItem> lstItem = PdmWebDRFolderMgr.FolderGetAllSnapshot(m_objFolder)
                    .OrderBy(o => o.id).Select(o => new SnapshotItem { m_objSnapshot = o }).ToList();
                // Fewer than two snapshots raises a warning that the catch below shows. The combo
                // boxes then stay empty, and Compare asks for two versions.
                if (lstItem.Count < 2)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "文件夹的BOM版本少于两个，无法对比！");
                }
                m_cbLeft.Items.AddRange(lstItem.ToArray());
                m_cbRight.Items.AddRange(lstItem.ToArray());
                // 默认：当前版本对比它之前的一个版本
                int nCur = Math.Max(0, lstItem.FindIndex(o => o.m_objSnapshot.GetBoolPropVal("CURRENTSN")));
                // FindIndex gives -1 when no snapshot is current, which is clamped to 0. Example
                // with 4 snapshots: current at index 2 gives left 1 and right 2; current at index
                // 0, or none current, gives left 0 and right 1.
                m_cbLeft.SelectedIndex = nCur > 0 ? nCur - 1 : 0;
                m_cbRight.SelectedIndex = nCur > 0 ? nCur : 1;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Compare()
        {
            try
            {
                SnapshotItem itemLeft = m_cbLeft.SelectedItem as SnapshotItem;
                SnapshotItem itemRight = m_cbRight.SelectedItem as SnapshotItem;
                if (itemLeft == null || itemRight == null)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "请选择要对比的两个版本！");
                }
                Cursor = Cursors.WaitCursor;
                // Both sides are fetched before any tree is touched, so if either fetch fails the
                // previous result stays on screen.
                IList<BritezaGraphNode> lstLeft = PdmWebDRPartMgr.PartGet(m_objFolder, itemLeft.m_objSnapshot, true, false).ToList();
                IList<BritezaGraphNode> lstRight = PdmWebDRPartMgr.PartGet(m_objFolder, itemRight.m_objSnapshot, true, false).ToList();
                // Pairs from the previous comparison refer to the old nodes, so they are cleared
                // before the trees are refilled.
                m_dictPair.Clear();
                _FillTree(m_treeLeft, lstLeft);
                _FillTree(m_treeRight, lstRight);
                // Matching starts from the top-level nodes of both trees, and the trees are
                // expanded only after colours and pairs are set.
                _Match(m_treeLeft.Nodes.Cast<UltraTreeNode>().ToList(), m_treeRight.Nodes.Cast<UltraTreeNode>().ToList());
                m_treeLeft.ExpandAll();
                m_treeRight.ExpandAll();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Wraps the top-level parts in a graph so the tree's own FillData builds the nodes; _Match
        /// later reads each node's Tag as a BritezaGraphNode.
        /// </summary>
        private static void _FillTree(BritezaUltraTree _tree, IList<BritezaGraphNode> _lstTop)
        {
            BritezaGraph graph = new BritezaGraph();
            graph.roots.AddRange(_lstTop);
            _tree.FillData(graph);
        }

        /// <summary>同一层按对象键配对，配上的再比关系属性并向下配对子节点</summary>
        private void _Match(IList<UltraTreeNode> _lstLeft, IList<UltraTreeNode> _lstRight)
        {
            // Right-hand nodes not yet matched. Each match removes one, so with duplicate keys the
            // first left node of a key pairs with the first right node of that key, the second
            // with the second, and so on.
            List<UltraTreeNode> lstRightFree = _lstRight.ToList();
            foreach (UltraTreeNode nodeLeft in _lstLeft)
            {
                BritezaGraphNode dataLeft = nodeLeft.Tag as BritezaGraphNode;
                // Keys come from GetKeyString and are compared ignoring case.
                UltraTreeNode nodeRight = lstRightFree.FirstOrDefault(n => string.Equals((n.Tag as BritezaGraphNode)?.GetKeyString(), dataLeft?.GetKeyString(), StringComparison.OrdinalIgnoreCase));
                if (nodeRight == null)
                {
                    // Left-only: the node and its whole subtree turn pink, and its children are
                    // not matched any further.
                    _SetColor(nodeLeft, Color.Pink, true);
                    continue;
                }
                lstRightFree.Remove(nodeRight);
                m_dictPair[nodeLeft] = nodeRight;
                m_dictPair[nodeRight] = nodeLeft;
                // A matched pair with different relation properties is yellow on those two nodes
                // only; their children are still matched and coloured on their own result.
                if (!_SameRelation(dataLeft.relation, (nodeRight.Tag as BritezaGraphNode).relation))
                {
                    _SetColor(nodeLeft, Color.Yellow, false);
                    _SetColor(nodeRight, Color.Yellow, false);
                }
                _Match(nodeLeft.Nodes.Cast<UltraTreeNode>().ToList(), nodeRight.Nodes.Cast<UltraTreeNode>().ToList());
            }
            // Right nodes still free after every left node was tried are right-only, and turn
            // light green along with their subtrees.
            foreach (UltraTreeNode nodeRight in lstRightFree)
            {
                _SetColor(nodeRight, Color.LightGreen, true);
            }
        }

        private static bool _SameRelation(BritezaLink _linkLeft, BritezaLink _linkRight)
        {
            // A missing link counts as having no properties, and as reading "" for any key.
            Dictionary<string, string> propLeft = _linkLeft == null ? new Dictionary<string, string>() : _linkLeft.properties;
            Dictionary<string, string> propRight = _linkRight == null ? new Dictionary<string, string>() : _linkRight.properties;
            // Keys from both sides are merged ignoring case, and keys starting with "*" are not
            // compared. Values are compared exactly. Example: left {Qty=2} and right {Qty=3}
            // differ; left {Qty=2, *X=1} and right {Qty=2} count as the same.
            IEnumerable<string> keys = propLeft.Keys.Union(propRight.Keys, StringComparer.OrdinalIgnoreCase).Where(k => !k.StartsWith("*"));
            return keys.All(k => (_linkLeft == null ? "" : _linkLeft.GetPropVal(k)) == (_linkRight == null ? "" : _linkRight.GetPropVal(k)));
        }

        /// <summary>
        /// With _bWithChildren the whole subtree is painted; otherwise only this node, leaving its
        /// children to their own result.
        /// </summary>
        private static void _SetColor(UltraTreeNode _node, Color _color, bool _bWithChildren)
        {
            _node.Override.NodeAppearance.BackColor = _color;
            if (_bWithChildren)
            {
                foreach (UltraTreeNode child in _node.Nodes)
                {
                    _SetColor(child, _color, true);
                }
            }
        }

        private void _SyncSelect(UltraTreeNode _node)
        {
            UltraTreeNode nodePair;
            // Unpaired nodes, and events raised by this class's own mirroring, are ignored.
            if (m_bSyncing || _node == null || !m_dictPair.TryGetValue(_node, out nodePair))
            {
                return;
            }
            m_bSyncing = true;
            try
            {
                // The other tree's selection is cleared first, so the paired node becomes its only
                // selection. The AfterSelect this raises returns early because m_bSyncing is set,
                // and BringIntoView scrolls to the node.
                nodePair.Control.SelectedNodes.Clear();
                nodePair.Selected = true;
                nodePair.BringIntoView();
            }
            finally
            {
                m_bSyncing = false;
            }
        }

        private void _SyncExpand(UltraTreeNode _node, bool _bExpand)
        {
            UltraTreeNode nodePair;
            if (m_bSyncing || _node == null || !m_dictPair.TryGetValue(_node, out nodePair))
            {
                return;
            }
            m_bSyncing = true;
            try
            {
                // The paired tree's AfterExpand or AfterCollapse raised here returns early while
                // m_bSyncing is set.
                nodePair.Expanded = _bExpand;
            }
            finally
            {
                m_bSyncing = false;
            }
        }
    }
}
