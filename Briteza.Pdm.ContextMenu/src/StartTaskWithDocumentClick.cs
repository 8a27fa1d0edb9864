/*
 * Starts a workflow with the selected documents as related objects. Before that, each document's
 * folder is copied onto it as *parent_ properties, so the launch page can find the parent. After
 * OK only the list items are reloaded.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Workflow.CommonUI;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 启动流程：以选中的文档为相关对象打开启动流程窗口 FormLaunchFlow；文档带上所在文件夹（*parent_id、*parent_type、
    /// *parent_属性，启动页 FormStartTaskWithObject 据此取上级）。启动后重新读取这些文档。
    /// </summary>
    public class StartTaskWithDocumentClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            IList<BritezaObject> lstObj = new List<BritezaObject>();
            foreach (BritezaGraphNode node in _param.GetSelectedDocs())
            {
                // A new object is built for each document to carry the *parent_ properties.
                BritezaObject obj = new BritezaObject(node.entity);
                BritezaGraphNode nodeParent = _param.GetParentOf(node);
                // Parents with id 0 (the root generic folder) and documents with no parent get no
                // *parent_ properties.
                if (nodeParent != null && nodeParent.entity.id != 0)
                {
                    foreach (KeyValuePair<string, string> prop in nodeParent.entity.properties)
                    {
                        // Example: a parent property "name" with value "Design" becomes
                        // "*parent_name" = "Design" on the document object.
                        obj.SetPropVal("*parent_" + prop.Key, prop.Value);
                    }
                    // These are set after the loop, so they override any parent properties that
                    // were themselves named "id" or "type".
                    obj.SetLongPropVal("*parent_id", nodeParent.entity.id);
                    obj.SetPropVal("*parent_type", nodeParent.entity.type);
                }
                lstObj.Add(obj);
            }
            using (FormLaunchFlow frm = new FormLaunchFlow(lstObj))
            {
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
            }
            _param.RefreshItems();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
