/*
 * DWG through PROASM3D take the values 1 to 4 in declaration order.
 */
namespace Briteza.Pdm.Global
{
    /// <summary>按文件类型批量提取时可选的类型（NULL 为不限）</summary>
    public enum emExtractType
    {
        NULL = 0,
        DWG,
        EXB,
        SLD,
        PROASM3D,
    }
}
