using Briteza.Base.Object;

namespace BRITEZA.Base.Configuration
{
    /// <summary>
    /// 还原（回收站）时节点的保存策略，转 int 后作为 BritezaGraphNode.strategy（见 BritezaStrategyCodes）。
    /// </summary>
    public enum SaveEntityStrategy
    {
        // 0x012：按给出的对象保存（id 存在则更新，否则新建），不按比对规则找相同的对象；建立与父节点的关系
        DontCareAndForceCreateEvenSame = BritezaStrategyCodes.EntitySave | BritezaStrategyCodes.RelationCreate,
        // 0x10011：已有（同 id，或父节点下按比对规则相同）则沿用，否则新建；建立与父节点的关系
        DontCareAndCreateIfNoSame = 0x10000 | BritezaStrategyCodes.EntityStore | BritezaStrategyCodes.RelationCreate,
        // 0x018：对象须已存在（按 id），不改动；只建立与父节点的关系
        ExactMatch = BritezaStrategyCodes.EntityIgnore | BritezaStrategyCodes.RelationCreate,
    }
}
