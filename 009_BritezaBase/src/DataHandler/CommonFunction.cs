using System;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 通用函数。
    /// </summary>
    public static class CommonFunction
    {
        /// <summary>
        /// "True"/"1"/"YES"/"是"（不分大小写）为真，其余（含空）为假。
        /// </summary>
        public static bool ConvertToBool(this object _val)
        {
            string str = Convert.ToString(_val)?.Trim() ?? "";
            return str.Equals("true", StringComparison.OrdinalIgnoreCase) || str == "1"
                || str.Equals("yes", StringComparison.OrdinalIgnoreCase) || str == "是";
        }
    }
}
