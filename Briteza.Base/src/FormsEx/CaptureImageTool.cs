/*
 * Captures a screen region by dragging a rectangle. The constructor snapshots the whole virtual
 * screen into m_bmpScreen and covers the same area with a borderless topmost form, so mouse
 * positions in the form are pixel positions in the snapshot. Mouse down starts a drag, moves
 * update m_rcSel and repaint, and mouse up crops the snapshot into Image; setting DialogResult
 * ends a ShowDialog call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Briteza.Base.FormsEx
{
    /// <summary>
    /// 截图：全屏显示当前屏幕，按住鼠标拖出一个区域，松开即截取该区域（Image），结果为 OK；Esc 或右键取消。
    /// </summary>
    public class CaptureImageTool : Form
    {
        Bitmap m_bmpScreen;
        Point m_ptStart;
        Rectangle m_rcSel;
        bool m_bDragging;

        // 截取的图片
        public Image Image { get; private set; }

        public CaptureImageTool()
        {
            Rectangle bounds = SystemInformation.VirtualScreen;
            // Max(1, ...) keeps the Bitmap constructor from getting a zero size.
            m_bmpScreen = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            using (Graphics g = Graphics.FromImage(m_bmpScreen))
            {
                // The virtual screen may start at negative coordinates; copying it to the bitmap
                // origin lines it up with the form's client area.
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = bounds;
            ShowInTaskbar = false;
            TopMost = true;
            DoubleBuffered = true;
            Cursor = Cursors.Cross;
            KeyPreview = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(m_bmpScreen, 0, 0);
            using (Brush shade = new SolidBrush(Color.FromArgb(90, Color.Black)))
            using (Region region = new Region(ClientRectangle))
            {
                // An empty selection excludes nothing, so the whole screen is shaded until a drag
                // starts.
                region.Exclude(m_rcSel);
                e.Graphics.FillRegion(shade, region);
            }
            if (m_rcSel.Width > 0 && m_rcSel.Height > 0)
            {
                e.Graphics.DrawRectangle(Pens.Red, m_rcSel);
                // The size label sits 16 pixels above the selection, clamped to the top edge.
                e.Graphics.DrawString(m_rcSel.Width + " x " + m_rcSel.Height, Font, Brushes.Yellow, m_rcSel.Left, Math.Max(0, m_rcSel.Top - 16));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            m_bDragging = true;
            m_ptStart = e.Location;
            m_rcSel = Rectangle.Empty;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_bDragging)
            {
                // Min and max give a positive-size rectangle whichever way the mouse is dragged.
                m_rcSel = Rectangle.FromLTRB(Math.Min(m_ptStart.X, e.X), Math.Min(m_ptStart.Y, e.Y), Math.Max(m_ptStart.X, e.X), Math.Max(m_ptStart.Y, e.Y));
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!m_bDragging)
            {
                return;
            }
            m_bDragging = false;
            // Clipping to the snapshot drops any part dragged past the form's edges.
            m_rcSel.Intersect(new Rectangle(Point.Empty, m_bmpScreen.Size));
            // Under 2 pixels either way counts as a click: the selection is cleared and the form
            // stays open.
            if (m_rcSel.Width < 2 || m_rcSel.Height < 2)
            {
                m_rcSel = Rectangle.Empty;
                Invalidate();
                return;
            }
            Image = m_bmpScreen.Clone(m_rcSel, m_bmpScreen.PixelFormat);
            DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_bmpScreen?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
