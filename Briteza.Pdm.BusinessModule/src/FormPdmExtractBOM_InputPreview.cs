using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 导入预览：显示服务器演算的导入结果图（根为导入到的对象）。节点 entity 的 *InputAction 为 新增/借用/更新/删除，
    /// 节点文本前加【动作】并按动作着色，关系上的数量跟在后面；底部统计各动作的个数。双击节点查看其数据。
    /// 也被 FormTemplateFolder_InputPreview 嵌在面板里使用（TopLevel=false）。
    /// </summary>
    public class FormPdmExtractBOM_InputPreview : BritezaForm
    {
        private static readonly Dictionary<string, Color> s_dicActionColor = new Dictionary<string, Color>
        {
            { "新增", Color.FromArgb(198, 239, 206) },
            { "更新", Color.FromArgb(255, 235, 156) },
            { "借用", Color.FromArgb(221, 235, 247) },
            { "删除", Color.FromArgb(255, 199, 206) },
        };

        private BritezaGraph m_graphPreview;
        private BritezaUltraTree m_tree;
        private Label m_lbSummary;

        public FormPdmExtractBOM_InputPreview(BritezaGraph _graphPreview)
        {
            m_graphPreview = _graphPreview ?? new BritezaGraph();
            Text = "导入预览";
            Width = 760;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            m_tree = new BritezaUltraTree { Dock = DockStyle.Fill, HideSelection = false };
            m_tree.MouseDoubleClick += _Tree_MouseDoubleClick;
            m_lbSummary = new Label { Dock = DockStyle.Bottom, Height = 28, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(6, 0, 0, 0) };
            Controls.Add(m_tree);
            Controls.Add(m_lbSummary);

            Load += (s, e) => _FillData();
        }

        private void _FillData()
        {
            try
            {
                m_graphPreview.RecurseSetParent();
                m_tree.FillData(m_graphPreview);
                Dictionary<string, int> dicCount = s_dicActionColor.Keys.ToDictionary(o => o, o => 0);
                foreach (UltraTreeNode node in m_tree.GetAllNode())
                {
                    BritezaGraphNode nodeData = node.Tag as BritezaGraphNode;
                    if (nodeData == null || nodeData.entity == null)
                    {
                        continue;
                    }
                    string strAction = nodeData.entity.GetPropVal("*InputAction");
                    string strCount = nodeData.relation == null ? "" : nodeData.relation.GetPropVal("count");
                    if (strAction != "")
                    {
                        node.Text = "【" + strAction + "】" + node.Text;
                    }
                    if (strCount != "")
                    {
                        node.Text += "  ×" + strCount;
                    }
                    Color color;
                    if (s_dicActionColor.TryGetValue(strAction, out color))
                    {
                        node.Override.NodeAppearance.BackColor = color;
                        dicCount[strAction]++;
                    }
                }
                foreach (UltraTreeNode node in m_tree.Nodes)
                {
                    node.ExpandAll();
                }
                // 没有 *InputAction 的图（如文件夹模板预览）只给出节点数
                m_lbSummary.Text = (dicCount.Values.Sum() == 0 ? "共 " + m_tree.GetAllNode().Count + " 项"
                    : string.Join("    ", dicCount.Select(o => o.Key + "：" + o.Value))) + "    （双击节点查看数据）";
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = m_tree.GetNodeFromPoint(e.Location);
                BritezaGraphNode nodeData = node == null ? null : node.Tag as BritezaGraphNode;
                if (nodeData == null)
                {
                    return;
                }
                BritezaGraph graph = new BritezaGraph();
                graph.roots.Add(nodeData);
                new FormShowGraph(graph, null).ShowDialog(this);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
