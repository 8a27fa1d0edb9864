namespace Briteza.Base.Object.Sys
{
    /// <summary>快照所属对象的类别（转为 short 传给 WebSnapshotMgr）</summary>
    public enum XDObjType
    {
        /// <summary>产品 BOM 快照，与文件里直接写的快照类型 11 相同</summary>
        product = 11,
    }
}
