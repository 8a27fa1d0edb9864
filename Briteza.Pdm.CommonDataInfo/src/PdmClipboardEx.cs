/*
 * Keeps one clipboard state as instance fields of a SingletonBase subclass: a list of graph nodes,
 * the form they came from, the operation and the kind of object. SetClipboard resets the state
 * first, then rejects a null or empty list. The single-node overload wraps its node in a one-item
 * list. The getters return the stored values as given, and GetClipInfo returns null after a clean.
 */
using System;
using System.Collections.Generic;
using Briteza.Base.Object;
using Briteza.Base.Global;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonDataInfo
{
    public class PdmClipboardEx : SingletonBase<PdmClipboardEx>
    {
        //剪贴的节点
        private IList<BritezaGraphNode> m_lstNodeData;
        private Form m_frmHandle;
        private emPdmClipboardHandleTypeEx m_emClipboardHandleType;
        private emPdmClipboardObjectTypeEx m_emClipboardObjectType;

        public IList<BritezaGraphNode> GetClipInfo()
        {
            return m_lstNodeData;
        }

        public Form GetHandleForm()
        {
            return m_frmHandle;
        }

        public emPdmClipboardHandleTypeEx GetHandleType()
        {
            return m_emClipboardHandleType;
        }

        public emPdmClipboardObjectTypeEx GetObjectType()
        {
            return m_emClipboardObjectType;
        }

        public void CleanClip()
        {
            m_lstNodeData = null;
            m_emClipboardHandleType = emPdmClipboardHandleTypeEx.无操作;
            m_emClipboardObjectType = emPdmClipboardObjectTypeEx.无;
        }

        public void SetClipboard(IList<BritezaGraphNode> _lstNodeInfo, Form _frmHandle, emPdmClipboardHandleTypeEx _emHandleType, emPdmClipboardObjectTypeEx _emObjectType)
        {
            // Because the reset runs before the check, a rejected call still leaves the nodes null
            // and both types at zero. CleanClip does not touch m_frmHandle, so it keeps the
            // previous form.
            CleanClip();

            if (_lstNodeInfo == null || _lstNodeInfo.Count == 0)
            {
                throw new Exception("传入剪贴板的信息不能为空(InitClipboard)!请联系技术开发!");
            }

            m_lstNodeData = _lstNodeInfo;
            m_frmHandle = _frmHandle;
            m_emClipboardHandleType = _emHandleType;
            m_emClipboardObjectType = _emObjectType;
        }

        public void SetClipboard(BritezaGraphNode _nodeInfo, Form _frmHandle, emPdmClipboardHandleTypeEx _emHandleType, emPdmClipboardObjectTypeEx _emObjectType)
        {
            // A null node still gives a list of count one, so it passes the emptiness check and is
            // stored.
            SetClipboard(new List<BritezaGraphNode> { _nodeInfo }, _frmHandle, _emHandleType, _emObjectType);
        }
    }
}
