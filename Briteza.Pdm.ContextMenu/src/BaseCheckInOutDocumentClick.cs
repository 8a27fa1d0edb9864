/*
 * Shared body for the check-in and check-out menu handlers. It validates every selected document
 * first, then applies the action to each one with a single helper, and rereads the selection even
 * when an action throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Pdm.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>检入、检出文档的基类：选中的文档须都未锁定、处于给定的生命状态，逐个交给 DocContextHelper 处理。完成后重新读取这些文档</summary>
    public abstract class BaseCheckInOutDocumentClick : BaseContextMenuClick
    {
        protected emBritezaContextMenuItemDoneType DoEachDoc(ContextMenuParam _param, string _strLifeState, string _strError,
            Action<DocContextHelper, BritezaObject> _action)
        {
            IList<BritezaGraphNode> lstDoc = _param.GetSelectedDocs();
            // All documents are checked before any action runs, so one locked or wrong-state item
            // rejects the whole selection; GetSelectedDocs already throws when nothing or a
            // non-document is selected.
            if (lstDoc.Any(o => o.entity.GetBoolPropVal("lock") || o.entity.GetPropVal("lifestate") != _strLifeState))
            {
                throw new ITMException(emErrorCodeLevel.Warning, _strError);
            }
            DocContextHelper helper = new DocContextHelper(_param.m_form);
            try
            {
                foreach (BritezaGraphNode node in lstDoc)
                {
                    _action(helper, node.entity);
                }
            }
            finally
            {
                // Placed in finally, so documents handled before a failure are still reread; the
                // exception still propagates.
                _param.RefreshItems();
            }
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
