/*
 * A grid column whose cells parse their value as a percentage and draw it as a filled bar with the
 * percentage centred on it. The base text-box painting still provides the background and border,
 * but its text is suppressed. The value is clamped to the range 0 to 100 before drawing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Briteza.Base.SecDevControl
{
    /// <summary>
    /// 进度列：单元格值为百分数（如 "45%"、"45" 或 45），画成进度条并在中间写百分比
    /// </summary>
    public class DataGridViewProgressColumn : DataGridViewColumn
    {
        public DataGridViewProgressColumn() : base(new DataGridViewProgressCell())
        {
        }
    }

    /// <summary>进度单元格</summary>
    public class DataGridViewProgressCell : DataGridViewTextBoxCell
    {
        /// <summary>值对应的百分数（0-100）</summary>
        public static double GetPercent(object _val)
        {
            // The value is converted with the invariant culture, trimmed, and has trailing '%'
            // removed. For example, " 45% " becomes "45" and then 45. Null becomes "".
            string str = Convert.ToString(_val, CultureInfo.InvariantCulture)?.Trim().TrimEnd('%') ?? "";
            double d;
            if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                // Text that cannot be parsed, such as "abc", draws as 0%.
                return 0;
            }
            // Out-of-range values are clamped, so 150 becomes 100 and -5 becomes 0.
            return Math.Max(0, Math.Min(100, d));
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The empty formatted value and the removal of ContentForeground stop the base cell
            // from drawing its own text under the bar.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);
            double dPercent = GetPercent(value);
            // The bar is inset 3 pixels on each side. A 100×22 cell gives a 93×15 bar, and a cell
            // too small for that draws nothing.
            Rectangle rc = new Rectangle(cellBounds.X + 3, cellBounds.Y + 3, cellBounds.Width - 7, cellBounds.Height - 7);
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return;
            }
            using (Brush brush = new SolidBrush(Color.FromArgb(120, 200, 120)))
            {
                // The fill width is truncated to an integer. At 45% of a 93-pixel bar, 41.85
                // becomes 41 pixels.
                graphics.FillRectangle(brush, rc.X, rc.Y, (int)(rc.Width * dPercent / 100), rc.Height);
            }
            graphics.DrawRectangle(Pens.Gray, rc);
            TextRenderer.DrawText(graphics, dPercent.ToString("0.##", CultureInfo.InvariantCulture) + "%", cellStyle.Font, rc, cellStyle.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
