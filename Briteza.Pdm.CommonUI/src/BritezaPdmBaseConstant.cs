/*
 * Constant strings naming PDM metamodel classes, plus one relation role name. Being const, their
 * values are compiled into every assembly that references them, so changing a value needs those
 * assemblies rebuilt.
 */
namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// PDM 类型名常量：元模型中的类名（以及按原始文档查相关文档时用的角色名）。
    /// </summary>
    public static class BritezaPdmBaseConstant
    {
        public const string ITF_Type_PdmFolder = "PdmFolder";
        public const string ITF_Type_PlmProductClassification = "PlmProductClassification";
        public const string ITF_Type_PdmDocumentRev = "PdmDocumentRev";
        public const string ITF_Type_PdmDrawingRev = "PdmDrawingRev";
        public const string ITF_Type_PdmCappDocumentRev = "PdmCappDocumentRev";
        public const string ITF_Type_Pdm3DDocumentRev = "Pdm3DDocumentRev";
        /// <summary>文档的主文档（相关文档关系中主文档一端的角色名）</summary>
        public const string ITF_Type_PdmMainDocumentRev = "PdmMainDocumentRev";
    }
}
