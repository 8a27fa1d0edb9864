/*
 * Matches MCS codes for the selected nodes, or for the owner node when nothing is selected. It
 * wraps each of them as a root of a new graph and hands the graph to
 * MCSIntegrationHelper.MatchMCSCode. The view is refreshed only when the match reports success.
 */
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// MCS 编码匹配：选中的文档（对象界面的文档列表）或选中的零件（产品结构树）按 MCS 匹配规则取编码，
    /// 在 FormPdmMatchMcs 中反写（MCSIntegrationHelper.MatchMCSCode）；反写后刷新界面。
    /// </summary>
    public class MatchMcsCodeClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaGraph graph = new BritezaGraph();
            // Only the entities are carried over; the new roots get no relations from the view.
            graph.roots.AddRange((_param.m_lstSelected.Count > 0 ? _param.m_lstSelected : new[] { _param.m_nodeOwner }).Select(o => new BritezaGraphNode { entity = o.entity }));
            // The mode is decided by the first root alone, so a mixed selection is treated wholly
            // as parts or wholly as documents.
            bool bPart = PdmContextMenuHelper.IsType(graph.roots[0].entity, "PlmPart");
            if (!MCSIntegrationHelper.MatchMCSCode(graph, bPart ? MCSIntegrationHelper.emMatchMcsType.emPart : MCSIntegrationHelper.emMatchMcsType.emDocument))
            {
                // A false result from the match leaves the view unrefreshed and reports Cancel.
                return emBritezaContextMenuItemDoneType.Cancel;
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
