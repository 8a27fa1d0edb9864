/*
 * Collects server metamodel class names as string constants, so callers name folders, document,
 * drawing and 3D revisions, parts, products, classifications, persons, roles and organizations in
 * one place.
 */
namespace Briteza.Base.Global
{
    /// <summary>
    /// 元数据：常用类名，须与元模型（服务器）中的类名一致。
    /// </summary>
    public class MetaDefine
    {
        /// <summary>
        /// 可配置属性面板的对象类（字段名即类名）。
        /// </summary>
        public struct Type
        {
            /// <summary>
            /// Each value repeats its field name character for character.
            /// </summary>
            public const string PdmFolder = "PdmFolder";
            public const string PdmDocumentRev = "PdmDocumentRev";
            public const string PdmDrawingRev = "PdmDrawingRev";
            public const string PdmCappDocumentRev = "PdmCappDocumentRev";
            public const string Pdm3DDocumentRev = "Pdm3DDocumentRev";
            public const string PlmPart = "PlmPart";
            public const string PlmProduct = "PlmProduct";
            public const string PlmProductClassification = "PlmProductClassification";
            public const string SysPerson = "SysPerson";
            public const string SysRole = "SysRole";
            public const string SysOrganization = "SysOrganization";
        }
    }
}
