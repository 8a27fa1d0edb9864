/*
 * Opens the manual code-matching form for every node in a graph, using the part or document match
 * configuration. It returns whether that form completed a write-back of codes.
 */
using System;
using System.Collections.Generic;
using Briteza.Pdm.Configuration;
using Briteza.Base.Object;
using Briteza.Base.Global;

namespace Briteza.Pdm.CommonUI
{
    public class MCSIntegrationHelper
    {
        /// <summary>
        /// 图纸零件类型
        /// </summary>
        public enum emMatchMcsType
        { 
            emPart,
            emDocument,
        }

        /// <summary>
        /// 编码空值匹配(根据编码匹配规则匹配)
        /// </summary>
        /// <param name="_graphPdmNeedMatch"></param>
        /// <returns></returns>
        public static bool MatchMCSCode(BritezaGraph _graphPdmNeedMatch, emMatchMcsType _emType)
        {
            BritezaGraphNode nodeMatchCfg = null;           
            switch (_emType)
            {
                case MCSIntegrationHelper.emMatchMcsType.emPart:
                    {
                        nodeMatchCfg = SingletonBase<SingleIntegrationMcsCfg>.Instance.GetPartMatchCfg();
                        break;
                    }
                case MCSIntegrationHelper.emMatchMcsType.emDocument:
                    {
                        nodeMatchCfg = SingletonBase<SingleIntegrationMcsCfg>.Instance.GetDocumentMatchCfg();
                        break;
                    }
            }

            // An enum value with no case, or a configuration that returns null, stops here before
            // any form is shown.
            if (nodeMatchCfg == null)
            {
                throw new Exception(string.Format("请先定义匹配MCS规则!{0}",_emType.ToString()));
            }

            IList<BritezaGraphNode> lstNode = _graphPdmNeedMatch.GetAllNodes();
            IList<BritezaObject> lstData = new List<BritezaObject>();
            foreach (BritezaGraphNode node in lstNode)
            {
                // The message says matched data with ID 0 could not be updated, so a single such
                // node aborts the call before the form opens.
                if (node.entity.id == 0)
                {
                    throw new Exception("匹配的数据ID不能为0,会导致无法更新数据!");
                }
                lstData.Add(node.entity);
            }
            FormPdmMatchMcs frmMatch = new FormPdmMatchMcs(nodeMatchCfg,lstData);
            frmMatch.ShowDialog();
            // ShowDialog blocks until the form closes, so this reads the final flag: true only
            // after a successful write-back.
            return frmMatch.isMatchCodeUpdated;
        }
    }
}
