/*
 * Adds nothing to ITMException; its constructor forwards the level and message to the base.
 */
namespace Briteza.Base.Global
{
    /// <summary>
    /// 导入数据校验时抛出的业务异常，与 ITMException 相同（界面按级别显示其消息）。
    /// </summary>
    public class QUALEFENException : ITMException
    {
        public QUALEFENException(emErrorCodeLevel _level, string _msg) : base(_level, _msg)
        {
        }
    }
}
