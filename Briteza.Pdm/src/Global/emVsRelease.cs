/*
 * Values are explicit, so reordering members leaves stored codes unchanged.
 */
namespace Briteza.Pdm.Global
{
    /// <summary>文档生命周期状态（LifeState 的值，与属性面板的 "0:设计;1:出库;2:发布;3:作废;" 一致）；已完成即已发布</summary>
    public enum emVsRelease
    {
        设计 = 0,
        出库 = 1,
        已完成 = 2,
        作废 = 3,
    }
}
