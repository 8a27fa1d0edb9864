/*
 * Runs the base upload step, then writes an audit entry for all child nodes of the first root. It
 * then sets each node's FileType_3D property from the node's full path, or from its name when no
 * full path is defined. The graph returned by the base step is passed back unchanged.
 */
using System;
using Briteza.Base.CommonUI;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.DataHandler;

namespace Briteza.Pdm.CommonUI
{
    public class DoUpload_Upload : BaseStepDoUpload_Upload
    {
        MetaClass m_docClass = null;
        string m_docType = null;

        public DoUpload_Upload(string _strDocType, BritezaForm _frm):base(_frm)
        {
            m_docType = _strDocType;
        }

        protected override MetaClass DocClass
        {
            get
            {
                if (m_docClass == null)
                {
                    MetaDictionary.GetInstance().GetMetaClass(m_docType, out m_docClass);
                }
                return this.m_docClass;
            }
        }

        protected override Briteza.Base.Object.BritezaGraph _DoExecute(Briteza.Base.Object.BritezaGraph _jgraph, WaitHelper _waitHelper)
        {
            BritezaGraph jgraphNew = base._DoExecute(_jgraph, _waitHelper);

            // The graph must have at least one root, since roots[0] is read without a check.
            Print.AuditHelper.Audit(_jgraph.roots[0].GetAllChildNodes(), "文档新建", "");

            // Walks the input graph, not jgraphNew, so FileType_3D is set on the nodes that were
            // passed in.
            foreach (BritezaGraphNode jnode in _jgraph.GetAllNodes())
            { 
                // Prefers *fullpath* when the entity defines it and falls back to name otherwise,
                // so every node gets a file type.
                if (jnode.entity.IsPropDefine("*fullpath*"))
                {
                    jnode.entity.SetPropVal("FileType_3D", FileHelper.GetFileType_3D(jnode.entity.GetPropVal("*fullpath*")));
                }
                else
                {
                    jnode.entity.SetPropVal("FileType_3D", FileHelper.GetFileType_3D(jnode.entity.GetPropVal("name")));
                }
            }
            return jgraphNew;
        }
    }
}
