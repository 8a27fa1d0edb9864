/*
 * A ListView with double buffering enabled, so it repaints without flicker when many rows change.
 */
using System.Windows.Forms;

namespace Briteza.Pdm.FormsEx
{
    /// <summary>
    /// 双缓冲的列表视图：大量行刷新时不闪烁。
    /// </summary>
    public class DoubleBufferListView : ListView
    {
        public DoubleBufferListView()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
