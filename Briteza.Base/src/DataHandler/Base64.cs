/*
 * Encodes text as UTF-8 bytes in Base64; null becomes an empty string, and "a" gives "YQ==".
 */
using System;
using System.Text;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// Base64 编码（文本按 UTF-8）。
    /// </summary>
    public static class Base64
    {
        public static string EncodeBase64(string _str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(_str ?? ""));
        }
    }
}
