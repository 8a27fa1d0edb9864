/*
 * Natural-order comparison: both strings are walked in step as runs of digits and runs of other
 * characters, and the first pair of runs that differs decides.
 */
using System;
using System.Globalization;

namespace Briteza.Base.DataHandler
{
    /// <summary>
    /// 排序比较：字符串中的数字段按数值比较（"A.10" 排在 "A.9" 之后），其余按文本比较。
    /// </summary>
    public static class SortHelper
    {
        public static int Compare(string _str1, string _str2)
        {
            _str1 = _str1 ?? "";
            _str2 = _str2 ?? "";
            int i = 0, j = 0;
            while (i < _str1.Length && j < _str2.Length)
            {
                if (char.IsDigit(_str1[i]) && char.IsDigit(_str2[j]))
                {
                    int si = i, sj = j;
                    while (i < _str1.Length && char.IsDigit(_str1[i])) i++;
                    while (j < _str2.Length && char.IsDigit(_str2[j])) j++;
                    // Leading zeros are dropped and a longer run is larger, so digit runs of any
                    // length compare without overflow: 10 against 9 is length 2 against 1,
                    // positive, and 007 equals 7.
                    string n1 = _str1.Substring(si, i - si).TrimStart('0');
                    string n2 = _str2.Substring(sj, j - sj).TrimStart('0');
                    int c = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                    if (c != 0)
                    {
                        return c;
                    }
                }
                else
                {
                    // Also taken when only one side is at a digit; that side's run is empty, so 1
                    // sorts before x.
                    int si = i, sj = j;
                    while (i < _str1.Length && !char.IsDigit(_str1[i])) i++;
                    while (j < _str2.Length && !char.IsDigit(_str2[j])) j++;
                    int c = string.Compare(_str1.Substring(si, i - si), _str2.Substring(sj, j - sj), CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
                    if (c != 0)
                    {
                        return c;
                    }
                }
            }
            // If no run differed, the string with characters left sorts later, so A1 precedes A1b
            // and A07 equals A7.
            return (_str1.Length - i).CompareTo(_str2.Length - j);
        }
    }
}
