/*
 * Supplies the link type used to attach an imported object under its parent in the tree-based
 * import, matching the parent and child type names without regard to case. A PdmFolder parent
 * accepts folders and four document revision types, while a PlmPart parent accepts only the four
 * document types. Every other pairing raises a warning-level ITMException with one shared message.
 */
using System;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;


namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 升级导入文档
    /// </summary>
    public class DoUpload_OrganizeStructure : BaseStepDoUpload_OrganizeStructure
    {       
        public DoUpload_OrganizeStructure(BritezaGraphNode _jnode, UltraTree _tree, BritezaForm _frm)
            : base(_jnode, _tree, _frm)
        {
        }
        /// <summary>
        /// 获取对应 Pdm/WP 挂载的关联关系
        /// </summary>
        /// <param name="_strTypeParent"></param>
        /// <param name="_strTypeChild"></param>
        /// <returns></returns>
        protected override BritezaLink _GetRelation(string _strTypeParent, string _strTypeChild)
        {
            BritezaLink pRelationShip = null;
            // A null or empty parent type returns null without any exception, before the child
            // type is looked at.
            if (string.IsNullOrEmpty(_strTypeParent)) return pRelationShip;
            if (_strTypeParent.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                // Folder under folder is the only hierarchy link this mapping produces; a PlmPart
                // parent has no folder branch.
                if (_strTypeChild.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmFolderHierarchy" };
                }
                else if (_strTypeChild.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmFolderDocument" };
                }
                else if (_strTypeChild.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmFolder3DDocument" };
                }
                else if (_strTypeChild.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmFolderCappDocument" };
                }
                else if (_strTypeChild.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmFolderDrawing" };
                }
                else
                {
                    throw new ITMException(emErrorCodeLevel.WARNING, "不支持的文档导入关系！");
                }
            }
            else if (_strTypeParent.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                if (_strTypeChild.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmPartDocument" };
                }
                else if (_strTypeChild.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmPart3DDocument" };
                }
                else if (_strTypeChild.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmPartCappDocument" };
                }
                else if (_strTypeChild.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    pRelationShip = new BritezaLink() { lType = "PdmPartDrawing" };
                }
                else
                {
                    // A document type outside the four listed, or a folder under a part, ends
                    // here; for example ("PlmPart", "PdmFolder") throws.
                    throw new ITMException(emErrorCodeLevel.WARNING, "不支持的文档导入关系！");
                }
            }
            else
            {
                // Any parent type other than PdmFolder or PlmPart is rejected, whatever the child
                // type is.
                throw new ITMException(emErrorCodeLevel.WARNING, "不支持的文档导入关系！");
            }
            return pRelationShip;
        }
    }

}
