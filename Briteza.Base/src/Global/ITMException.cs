/*
 * Defines an error level enum with many alias names per level and an exception carrying a level, a
 * numeric code and a source. Every constructor ends in the level-and-message one, which sets the
 * code to the level's number; the integer-code overload then replaces it.
 */
using System;

namespace Briteza.Base.Global
{
    /// <summary>
    /// 错误级别。The parts spell the same levels in several ways; every spelling they use is here.
    /// </summary>
    public enum emErrorCodeLevel
    {
        /// <summary>
        /// Aliases share one value, so comparisons by value work across spellings, but ToString of
        /// a level may return any of its names.
        /// </summary>
        None = 0, DEFAULT = 0, Normal = 0, Usual = 0, EM_ERROR_CODE_NORMAL = 0, SUCCESS = 0, EMPT = 0,
        Info = 1, INFO = 1, Information = 1, PopMessage = 1, Debug = 1, DeveloperDefineCodeMsg = 1, BASE_ERROR_RUN_INFO = 1,
        Warning = 2, WARNING = 2, Warn = 2, WanningAlert = 2, ERROR_LEVEL_WARNING = 2, 警告 = 2, LogicValidateError = 2, User = 2, UserDefine = 2, EMNOTFIND = 2,
        Error = 3, ERROR = 3, 错误 = 3, Fail = 3, FAILURE = 3, Exception = 3, EXCEPTION = 3, emCommnon = 3, Workflow = 3, ERROR_LEVEL_PINALTY = 3, EMROID = 3,
        System = 4, SystemError = 4, SYSTEEM_ERROR = 4, SysDefError = 4, Bug = 4, severe = 4, emErrorCode_FatalError = 4,
        Unknown = 5, UndefinedError = 5, cnUndefinedError = 5, err_Unkonwn = 5,
    }

    /// <summary>
    /// 业务异常：带错误级别的消息，界面直接显示其 Message。
    /// </summary>
    public class ITMException : Exception
    {
        public emErrorCodeLevel m_emLevel;
        // 调用方给的错误码（按级别构造时为级别的值）
        public int m_nErrorCode;
        // 出错的位置（方法名等），可为空
        public string m_strSource = "";

        public ITMException(emErrorCodeLevel level, string msg) : base(msg)
        {
            m_emLevel = level;
            m_nErrorCode = (int)level;
        }

        /// <summary>
        /// A message alone means level Error, code 3.
        /// </summary>
        public ITMException(string msg) : this(emErrorCodeLevel.Error, msg)
        {
        }

        public ITMException(emErrorCodeLevel _level, string _msg, string _strSource) : this(_level, _msg)
        {
            m_strSource = _strSource ?? "";
        }

        /// <summary>
        /// 按错误码构造（如 -1），级别为错误。
        /// </summary>
        public ITMException(int _nErrorCode, string _msg, string _strSource) : this(emErrorCodeLevel.Error, _msg, _strSource)
        {
            // Example: (-1, "x", "Save") gives level Error, code -1 and source Save.
            m_nErrorCode = _nErrorCode;
        }
    }
}
