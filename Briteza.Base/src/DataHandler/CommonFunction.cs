/*
 * Holds helpers for loose boolean parsing, Excel-style column letters, file MD5 and custom
 * revision numbering. The revision methods split a system iteration such as B.3 into a letter
 * version and an iteration number. They turn the version into an index with ExcelColToNum, add a
 * version offset and an iteration offset, then format the result as letters or digits, optionally
 * renamed through a map. CalculateDeltaRevNo works in reverse, deriving the dr_di offset from a
 * hand-entered custom iteration, and ReCalculateDeltaRev applies such an offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Briteza.Base.Global;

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
            // Convert.ToString turns null into an empty string, so null gives false; surrounding
            // spaces are ignored.
            string str = Convert.ToString(_val)?.Trim() ?? "";
            return str.Equals("true", StringComparison.OrdinalIgnoreCase) || str == "1"
                || str.Equals("yes", StringComparison.OrdinalIgnoreCase) || str == "是";
        }

        #region Excel 列号
        /// <summary>
        /// Excel 列字母转序号，从 0 起：A=0，Z=25，AA=26。不是字母时抛出异常。
        /// </summary>
        public static int ExcelColToNum(this string _strCol)
        {
            string str = (_strCol ?? "").Trim().ToUpperInvariant();
            // Lower case is accepted because of the upper-casing; digits, inner spaces or an empty
            // string throw.
            if (str.Length == 0 || str.Any(c => c < 'A' || c > 'Z'))
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("[{0}]不是字母序号", _strCol));
            }
            int n = 0;
            foreach (char c in str)
            {
                // Bijective base 26, where A to Z count as 1 to 26: AB = 1*26 + 2 = 28, and
                // subtracting 1 gives 27.
                n = n * 26 + (c - 'A' + 1);
            }
            return n - 1;
        }

        /// <summary>
        /// 序号转 Excel 列字母，从 0 起：0=A，25=Z，26=AA。
        /// </summary>
        public static string NumToExcelCol(this int _nNum)
        {
            if (_nNum < 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("[{0}]不能转为字母序号", _nNum));
            }
            string str = "";
            // Works 1-based: 27 becomes 28; (28-1)%26=1 gives B, then n=(28-1)/26=1 gives A,
            // producing AB.
            for (int n = _nNum + 1; n > 0; n = (n - 1) / 26)
            {
                str = (char)('A' + (n - 1) % 26) + str;
            }
            return str;
        }
        #endregion

        /// <summary>
        /// 文件内容的 MD5（32 位小写十六进制）。
        /// </summary>
        public static string GetMD5HashFromFile(string _strFile)
        {
            // FileShare.ReadWrite lets the hash be computed while another process holds the file
            // open for writing.
            using (FileStream fs = new FileStream(_strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(fs).Select(b => b.ToString("x2")));
            }
        }

        #region 自定义版本/迭代号
        // 系统迭代号形如 "B.3"：版本 B（字母序号，A 起）、迭代 3。
        // 自定义版本按起始版本 startRev 的样式编号：startRev 为数字时版本为数字（startRev + 版本序号），
        // 为字母时为字母（A 起的序号相加），为空时与系统版本相同；得到的版本若在映射 mapRev 中则换成映射值。
        // mapRev 写作 "原版本:新版本;原版本:新版本"（分隔符也可用 ","、"="），如 "I:J;O:P" 跳过字母 I、O。
        // 自定义迭代号 = 系统迭代 - 1 + startItr；extendRevFlag 为真（"1"/"true"/"是"）时迭代号带版本前缀（"版本.迭代"）。
        // 差值（delta）"dr_di" 记录自定义号与系统号的差：版本序号差 dr、迭代差 di；有差值时按差值计算。

        static IDictionary<string, string> _ParseMapRev(string _strMapRev)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in (_strMapRev ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits only at the first : or =, so in A:B=C the new version is B=C.
                string[] arr = pair.Split(new[] { ':', '=' }, 2);
                if (arr.Length == 2 && arr[0].Trim().Length > 0)
                {
                    dic[arr[0].Trim()] = arr[1].Trim();
                }
            }
            return dic;
        }

        static void _SplitItr(string _strItr, out string _strRev, out int _nItr)
        {
            string str = (_strItr ?? "").Trim();
            int index = str.LastIndexOf('.');
            // The text after the last dot is the iteration: B.3 gives version B and 3, and a plain
            // 7 gives an empty version and 7. Any non-numeric iteration throws.
            if (!int.TryParse(index < 0 ? str : str.Substring(index + 1), out _nItr))
            {
                throw new ITMException(emErrorCodeLevel.Error, "迭代号格式不正确:" + _strItr);
            }
            _strRev = index < 0 ? "" : str.Substring(0, index);
        }

        static bool _IsDigit(string _str)
        {
            return !string.IsNullOrEmpty(_str) && _str.All(char.IsDigit);
        }

        // 版本号的序号：数字即其值，字母按 A=0 计
        static int _RevIndex(string _strRev)
        {
            // Example: 12 gives 12 and C gives 2; an empty string throws through ExcelColToNum.
            return _IsDigit(_strRev) ? int.Parse(_strRev) : ExcelColToNum(_strRev);
        }

        static string _RevLabel(int _nIndex, bool _bDigit, IDictionary<string, string> _mapRev)
        {
            string label = _bDigit ? _nIndex.ToString() : NumToExcelCol(_nIndex);
            string mapped;
            // Only the computed label is looked up, once; an empty mapped value keeps the original
            // label.
            return _mapRev != null && _mapRev.TryGetValue(label, out mapped) && !string.IsNullOrEmpty(mapped) ? mapped : label;
        }

        static string _ItrLabel(string _strRev, int _nItr, bool _bExtendRev)
        {
            return _bExtendRev ? _strRev + "." + _nItr : _nItr.ToString();
        }

        /// <summary>
        /// 按系统迭代号计算自定义版本和迭代号。
        /// </summary>
        public static void CalculateCustemRevItr(string _strSysItr, string _strStartRev, int _nStartItr, string _strMapRev,
            string _strExtendRevFlag, out string _strCustomRev, out string _strCustomItr)
        {
            ReCalculateDeltaRev(_strSysItr, null, _strStartRev, _nStartItr, _strMapRev, _strExtendRevFlag, false,
                out _strCustomRev, out _strCustomItr, out _);
        }

        /// <summary>
        /// 按系统迭代号和差值重新计算自定义版本、迭代号；差值为空时与 CalculateCustemRevItr 相同。
        /// _bUpdateDelta 为真时返回按结果重算的差值，否则原样返回 _strDelta。
        /// </summary>
        public static void ReCalculateDeltaRev(string _strSysItr, string _strDelta, string _strStartRev, int _nStartItr, string _strMapRev,
            string _strExtendRevFlag, bool _bUpdateDelta, out string _strCustomRev, out string _strCustomItr, out string _strNewDelta)
        {
            IDictionary<string, string> _mapRev = _ParseMapRev(_strMapRev);
            bool _bExtendRevFlag = ConvertToBool(_strExtendRevFlag);
            string sysRev;
            int nItr;
            _SplitItr(_strSysItr, out sysRev, out nItr);
            // The system version must be letters, so a system number without a version, such as 7,
            // throws here.
            int nRev = ExcelColToNum(sysRev);
            // The label style depends only on the start version: digits give numeric versions, and
            // anything else gives letters.
            bool bDigit = _IsDigit(_strStartRev);
            int dr, di;
            string[] arr = (_strDelta ?? "").Split('_');
            // A missing or malformed delta (not two integers joined by _) falls back to the start
            // settings. With start version 1 and start iteration 1, dr=1 and di=0, so B.3 becomes
            // version 2, iteration 3.
            if (arr.Length != 2 || !int.TryParse(arr[0], out dr) || !int.TryParse(arr[1], out di))
            {
                // An empty start version means no shift, so the custom versions equal the system
                // letters.
                dr = string.IsNullOrEmpty(_strStartRev) ? 0 : _RevIndex(_strStartRev);
                di = _nStartItr - 1;
            }
            // Example with delta 1_2 in letter style: B.3 gives version C and iteration 5, or C.5
            // when extendRevFlag is set.
            _strCustomRev = _RevLabel(nRev + dr, bDigit, _mapRev);
            _strCustomItr = _ItrLabel(_strCustomRev, nItr + di, _bExtendRevFlag);
            // Without _bUpdateDelta the input delta is returned unchanged, even when it could not
            // be parsed and the fallback was used.
            _strNewDelta = _bUpdateDelta ? dr + "_" + di : _strDelta;
        }

        /// <summary>
        /// 手工给定自定义迭代号时，计算它与系统迭代号的差值（返回 "dr_di"），_strNewRev 得到其自定义版本。
        /// extendRevFlag 为假（迭代号不带版本）时版本差为 0，_strNewRev 为空时取系统版本。
        /// </summary>
        public static string CalculateDeltaRevNo(string _strNewCustomItr, string _strSysItr, string _strMapRev,
            string _strExtendRevFlag, ref string _strNewRev)
        {
            IDictionary<string, string> _mapRev = _ParseMapRev(_strMapRev);
            bool _bExtendRevFlag = ConvertToBool(_strExtendRevFlag);
            string sysRev, customRev;
            int nSysItr, nCustomItr;
            _SplitItr(_strSysItr, out sysRev, out nSysItr);
            _SplitItr(_strNewCustomItr, out customRev, out nCustomItr);
            int dr = 0;
            // The version offset is taken only when iterations carry a version; otherwise dr stays
            // 0 and only the iterations differ, e.g. custom 7 against B.3 gives 0_4.
            if (_bExtendRevFlag && customRev.Length > 0)
            {
                // 映射后的版本先还原为映射前的版本再取序号
                string raw = _mapRev?.FirstOrDefault(kv => string.Equals(kv.Value, customRev, StringComparison.OrdinalIgnoreCase)).Key ?? customRev;
                // When no map value matches, FirstOrDefault yields a pair whose Key is null, so
                // the custom version is used as it stands; with I:J, a custom J counts as I.
                // Example: custom C.5 against B.3 gives dr = 2 - 1 = 1 and returns 1_2, which
                // ReCalculateDeltaRev in letter style turns back into C.5.
                dr = _RevIndex(raw) - ExcelColToNum(sysRev);
                _strNewRev = customRev;
            }
            else if (string.IsNullOrEmpty(_strNewRev))
            {
                // Fills _strNewRev only when the caller passed none; a value that was given is
                // kept.
                _strNewRev = sysRev;
            }
            return dr + "_" + (nCustomItr - nSysItr);
        }
        #endregion
    }
}
