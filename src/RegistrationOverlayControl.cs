/*
 * Draws a rounded, semi-transparent red banner reading "Product Unregistered" across the control's
 * whole client area. SetSettings only switches visibility and asks for a repaint. OnPaint rebuilds
 * the outline path, brushes, pen and font from the current size on every paint and disposes them
 * straight after.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class RegistrationOverlayControl : Control
    {
        public RegistrationOverlayControl()
        {
            // Double buffering with all painting done in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the whole banner on resize, which matters because every size-dependent
            // value is computed inside OnPaint.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            ForeColor = Color.White;
        }

        public void SetSettings(bool showUnregistered, string registeredName)
        {
            // Only the first argument has any effect, and it drives visibility alone. Invalidate
            // queues a redraw for whenever the control is shown.
            Visible = showUnregistered;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!Visible)
            {
                return;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle bounds = ClientRectangle;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            // The corner radius is a quarter of the height but at least 8, and the font size is
            // height / 3.2 but at least 10. For a 200x40 control that gives a radius of 10 and a
            // 12.5 point font.
            using (GraphicsPath path = RoundedRectangle(bounds, Math.Max(8, bounds.Height / 4)))
            using (SolidBrush fill = new SolidBrush(Color.FromArgb(218, 150, 32, 24)))
            using (Pen pen = new Pen(Color.FromArgb(230, 255, 238, 220), 1.0f))
            using (Font font = new Font("Segoe UI Semibold", Math.Max(10.0f, bounds.Height / 3.2f), FontStyle.Bold))
            using (SolidBrush text = new SolidBrush(Color.White))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                g.FillPath(fill, path);
                g.DrawPath(pen, path);
                g.DrawString("Product Unregistered", font, text, bounds, format);
            }
        }

        private static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(bounds.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180, 90);
            // The -1 keeps the right and bottom arcs inside the last pixel column and row. With
            // Width 200 and diameter 20, the arc starts at x = 179 and ends at 199, so the 1 px
            // outline is not clipped.
            arc.X = bounds.Right - diameter - 1;
            path.AddArc(arc, 270, 90);
            arc.Y = bounds.Bottom - diameter - 1;
            path.AddArc(arc, 0, 90);
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
