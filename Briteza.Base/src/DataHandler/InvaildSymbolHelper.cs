/*
 * Checks names against a fixed set of nine forbidden characters.
 */
namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 名称中不允许的特殊字符：/ \ " : | * ? &lt; &gt;
    /// </summary>
    public static class InvaildSymbolHelper
    {
        const string m_strInvalid = "/\\\":|*?<>";

        /// <summary>
        /// 不含特殊字符时为真。
        /// </summary>
        public static bool Validate(string _strName)
        {
            // Null fails, while an empty string passes.
            return _strName != null && _strName.IndexOfAny(m_strInvalid.ToCharArray()) < 0;
        }
    }
}
