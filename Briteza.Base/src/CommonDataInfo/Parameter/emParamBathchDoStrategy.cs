using Briteza.Base.Object;

namespace Briteza.Base.CommonDataInfo.Parameter
{
    /// <summary>
    /// 批量保存（BatchDo）时节点的策略码。
    /// </summary>
    public static class emParamBathchDoStrategy
    {
        // 新建对象，并建立与父节点的关系（0x011）
        public const int emBathchDoStrategy_AsNewAndBuildRelation = BritezaStrategyCodes.EntityStore | BritezaStrategyCodes.RelationCreate;
    }
}
