namespace Briteza.Base.WebServiceMgr
{
    /// <summary>快照（BOM 版本）类型，转为 short 传给 WebSnapshotMgr</summary>
    public enum SnapshotType
    {
        /// <summary>产品 BOM</summary>
        ProductBOM = 11,
    }
}
