/*
 * A document picker for a flow task. After OK, m_lstSelectDoc keeps only the chosen documents
 * whose key string is not among the existing nodes' entities, compared ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 给流程任务添加关联文档：用文档选择窗（FormPdmDocumentSelect）选文档，确定后 m_lstSelectDoc 为选中的、且不在已有节点中的文档
    /// </summary>
    public class FormAddDoc : FormPdmDocumentSelect
    {
        readonly HashSet<string> m_hsExist;
        public IList<BritezaObject> m_lstSelectDoc = new List<BritezaObject>();

        public FormAddDoc(IList<BritezaGraphNode> _lstJnodeExist)
            : base(null)
        {
            // A null list, null nodes and nodes without an entity are allowed and add no keys.
            m_hsExist = new HashSet<string>((_lstJnodeExist ?? new List<BritezaGraphNode>()).Where(o => o != null && o.entity != null)
                .Select(o => o.entity.GetKeyString()), System.StringComparer.OrdinalIgnoreCase);
            Text = "添加文档";
            FormClosed += (s, e) =>
            {
                // On cancel or any other result, m_lstSelectDoc stays the empty list it started
                // as.
                if (DialogResult == DialogResult.OK && m_lstSelDoc != null)
                {
                    m_lstSelectDoc = m_lstSelDoc.Where(o => !m_hsExist.Contains(o.GetKeyString())).ToList();
                }
            };
        }
    }
}
