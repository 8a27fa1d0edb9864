using System.Drawing;
using System.Drawing.Drawing2D;

namespace Briteza.Pdm.BusinessModule.Properties
{
    /// <summary>
    /// 本模块窗口用到的图片资源（设计器以 Properties.Resources.X 引用）。图片由代码画出，首次取用时生成。
    /// </summary>
    internal static class Resources
    {
        private static Bitmap s_bmpQuestion;

        /// <summary>问号提示图标（20×20：蓝色圆底白色问号），放在说明提示的位置上</summary>
        internal static Bitmap 问号提示
        {
            get
            {
                if (s_bmpQuestion == null)
                {
                    Bitmap bmp = new Bitmap(20, 20);
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (Brush brushBack = new SolidBrush(Color.FromArgb(61, 149, 255)))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.Clear(Color.Transparent);
                        g.FillEllipse(brushBack, 1, 1, 17, 17);
                        g.DrawString("?", font, Brushes.White, new RectangleF(0, 0, 20, 20), format);
                    }
                    s_bmpQuestion = bmp;
                }
                return s_bmpQuestion;
            }
        }
    }
}
