namespace Briteza.Base.Global
{
    /// <summary>比对结果中 left、right 都有时的差异（BritezaGraphDiffResult.change）</summary>
    public enum emDiffResultNodeChange
    {
        /// <summary>对象与关系都相同</summary>
        eDiffNone = 0,
        /// <summary>只有对象属性不同</summary>
        eDiffEntity = 1,
        /// <summary>只有关系属性不同</summary>
        eDiffLink = 2,
        /// <summary>对象与关系都不同</summary>
        eDiffEntityAndLink = 3,
    }

    /// <summary>TryBatchDo 的比对方式（只比对，不保存）</summary>
    public enum emTryBatchDoStrategy
    {
        /// <summary>按给定关系逐层比对上传图与已存数据，给出每个节点的 left/right/change（FormFolderFormExcel 的增量同步）</summary>
        eTryEqual = 1,
        /// <summary>比对全部节点，返回新增（left 为空）与已有的节点（FormDrawingExtractTool 只保存新增的文件夹）</summary>
        CompareAll = 2,
        /// <summary>精确匹配：图外有同一对象时给出 matchedObj（回收站还原前检查）</summary>
        ExactMatch = 3,
        /// <summary>检入合并：按关系比对，给出 left、matchedObj 以及重复上传节点的 matchedNode（BaseStepDoCheckin_MegerStrategy）</summary>
        ImportUpdateMerge = 4,
        /// <summary>上传合并：同 ImportUpdateMerge，用于新建上传（BuildGraphMegerStrategy）</summary>
        POST_WAY = 5,
    }

    /// <summary>由比对结果生成的保存策略（BritezaGraphNode.strategy 的取值，位含义见 Briteza.Base.Object.BritezaStrategyCodes）</summary>
    public static class emBatchDoStrategy
    {
        /// <summary>136：不保存，对象与关系保持原样（只作父节点锚点）</summary>
        public const int eBatchNothing = 0x88;
        /// <summary>17：新建对象并建立与父节点的关系</summary>
        public const int eRefreshAdd = 0x11;
        /// <summary>18：用图外匹配到的已存对象保存，并建立与父节点的新关系</summary>
        public const int eRefreshUpdate = 0x12;
        /// <summary>130：只更新对象属性，关系不动</summary>
        public const int eRefreshUpdateDirect = 0x82;
        /// <summary>40：对象不动，只更新关系属性</summary>
        public const int eRefreshUpdateLink = 0x28;
        /// <summary>34：对象属性与关系属性都更新</summary>
        public const int eRefreshUpdateAll = 0x22;
    }
}
