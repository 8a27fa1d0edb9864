using System.Collections.Generic;
using System.Runtime.Serialization;
using Briteza.Base.Global;

namespace Briteza.Base.Object
{
    /// <summary>
    /// TryBatchDo 的比对结果树，与上传图逐节点对应。
    /// left = 服务器上已存的节点（null 表示服务器没有），right = 上传的节点（null 表示上传图中没有），
    /// matchedObj = 图外按匹配规则找到的已存对象，matchedNode = 与 right 相同的另一个上传节点的 nodeId，
    /// change = left、right 都有时的差异，nextDiffResult = 子节点的比对结果。
    /// JSON: {"left": node|null, "right": node|null, "matchedObj": obj|null, "matchedNode": long, "change": int, "nextDiffResult": [...]}
    /// </summary>
    public class BritezaGraphDiffResult
    {
        public BritezaGraphNode left;
        public BritezaGraphNode right;
        public BritezaObject matchedObj;
        public long matchedNode;
        public emDiffResultNodeChange change;
        public List<BritezaGraphDiffResult> nextDiffResult = new List<BritezaGraphDiffResult>();

        [OnDeserialized]
        private void _OnDeserialized(StreamingContext _context)
        {
            if (nextDiffResult == null) nextDiffResult = new List<BritezaGraphDiffResult>();
        }
    }
}
