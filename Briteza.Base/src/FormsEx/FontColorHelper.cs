/*
 * Converts a font and a color to and from one text, with a vertical bar between the font part and
 * the color part. When reading, a part that is empty or fails to parse is left unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 字体和颜色与文本互转，文本形如 "宋体, 12pt, style=Bold|#FF0000"（字体|颜色）。
    /// </summary>
    public static class FontColorHelper
    {
        public static void FontColor2String(Font _font, Color _color, ref string _strFontColor)
        {
            // Invariant culture makes the point size read back the same way under any locale; a
            // null font leaves the font part empty.
            string font = _font == null ? "" : TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, _font);
            _strFontColor = font + "|" + ColorTranslator.ToHtml(_color);
        }

        /// <summary>
        /// 文本为空或某部分无法解析时，该部分保持传入的值。
        /// </summary>
        public static void String2FontColor(string _strFontColor, ref Font _font, ref Color _color)
        {
            if (string.IsNullOrWhiteSpace(_strFontColor))
            {
                return;
            }
            // Text without a bar is the font part only.
            string[] arr = _strFontColor.Split('|');
            try
            {
                if (arr[0].Trim().Length > 0)
                {
                    // A null result keeps the old font.
                    _font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, CultureInfo.InvariantCulture, arr[0]) ?? _font;
                }
            }
            catch (Exception)
            {
                // 字体无法解析时保持原字体
            }
            try
            {
                if (arr.Length > 1 && arr[1].Trim().Length > 0)
                {
                    _color = ColorTranslator.FromHtml(arr[1].Trim());
                }
            }
            catch (Exception)
            {
                // 颜色无法解析时保持原颜色
            }
        }
    }
}
