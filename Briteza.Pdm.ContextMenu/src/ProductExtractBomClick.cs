/*
 * Gathers the documents filed under a product's folders and opens FormPdmExtractBOM on them. The
 * product's folders are followed through PdmProductFolderLink and the folder content relations.
 * Extraction and import happen inside the dialog; this class only refreshes the view after OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.BusinessModule;

namespace Briteza.Pdm.ContextMenu
{
    /// <summary>
    /// 提取BOM：产品结构树中选中产品的文件夹（连同子文件夹）下的文档交给 FormPdmExtractBOM，勾选后提取 BOM 并导入产品的当前 BOM。
    /// </summary>
    public class ProductExtractBomClick : BaseContextMenuClick
    {
        protected override emBritezaContextMenuItemDoneType _DoAction(ContextMenuParam _param)
        {
            BritezaObject objProduct = _param.GetOwner("PlmProduct", "请选择产品进行操作！").entity;
            List<string> lstRel = new List<string> { "PdmProductFolderLink" };
            lstRel.AddRange(PdmContextMenuHelper.FolderContentRelations);
            // One graph query follows the product-folder link and all folder content relations,
            // which take in subfolders and every document relation.
            BritezaGraph graph = new WebQueryMgr(null).QueryObjectGraph(null, objProduct, lstRel, null, false);
            // A document filed in two folders appears twice in the graph. Grouping by the
            // lower-cased key keeps only its first copy, so the dialog lists it once.
            IList<BritezaObject> lstDoc = graph.GetAllNodes().Where(o => PdmContextMenuHelper.IsDoc(o.entity.type))
                .GroupBy(o => o.entity.GetKeyString().ToLower()).Select(g => g.First().entity).ToList();
            if (lstDoc.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "产品的文件夹下没有文档，无法提取BOM！");
            }
            // "PdmProductPartLink" is the relation that the dialog uses to put the extracted parts
            // under the product.
            using (FormPdmExtractBOM frm = new FormPdmExtractBOM(lstDoc, objProduct, "PdmProductPartLink"))
            {
                if (frm.ShowDialog(_param.m_form) != DialogResult.OK)
                {
                    return emBritezaContextMenuItemDoneType.Cancel;
                }
            }
            _param.RefreshAll();
            return emBritezaContextMenuItemDoneType.Done;
        }
    }
}
