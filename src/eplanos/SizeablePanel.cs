/*
 * Lets the user resize the panel by dragging a GRIP_SIZE-pixel band along its right edge, its
 * bottom edge, or the corner where the two meet. While no drag is active, OnMouseMove only sets
 * the cursor. OnMouseDown chooses the axes to resize and records the pointer's screen position and
 * the panel's size at that moment. Each later move adds the pointer's screen offset to that
 * recorded size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ePlanos
{
    // Panel que el usuario redimensiona arrastrando su borde derecho o inferior.
    public class SizeablePanel : Panel
    {
        private const int GRIP_SIZE = 6;

        private bool m_bSizeX;
        private bool m_bSizeY;
        private bool m_bDragging;
        private Point m_DragStart;
        private Size m_DragSize;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The flags are set even for a non-left button or a press outside the band, but they
            // are read only while dragging.
            GetGrips(e.Location, out m_bSizeX, out m_bSizeY);
            if (e.Button != MouseButtons.Left || (!m_bSizeX && !m_bSizeY))
                return;

            m_bDragging = true;
            // Screen coordinates stay the same while the panel changes size under the pointer.
            m_DragStart = PointToScreen(e.Location);
            m_DragSize = Size;
            // Capturing the mouse keeps move and up events arriving after the pointer leaves the
            // panel.
            Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_bDragging)
            {
                bool bX, bY;
                GetGrips(e.Location, out bX, out bY);
                Cursor = (bX && bY) ? Cursors.SizeNWSE : bX ? Cursors.SizeWE : bY ? Cursors.SizeNS : Cursors.Default;
                return;
            }

            Point pt = PointToScreen(e.Location);
            // If the drag started at width 200 and the pointer has moved 30 px to the right, the
            // new width is 230.
            Size = new Size(m_bSizeX ? m_DragSize.Width + pt.X - m_DragStart.X : Width,
                            m_bSizeY ? m_DragSize.Height + pt.Y - m_DragStart.Y : Height);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_bDragging = false;
            Capture = false;
        }

        private void GetGrips(Point Pt, out bool SizeX, out bool SizeY)
        {
            SizeX = Pt.X >= ClientSize.Width - GRIP_SIZE;
            SizeY = Pt.Y >= ClientSize.Height - GRIP_SIZE;
        }
    }
}
