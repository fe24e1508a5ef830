/*
 * Shows a one-line strip that scrolls text right to left in a loop. SetSettings stores the text,
 * then either sizes the strip to its preferred height, shows it and starts a timer, or stops the
 * timer and collapses it to zero height. Each tick moves a shared offset 2 px left and repaints,
 * and OnPaint wraps that offset and tiles copies of the text so the strip never goes blank.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class QueueTickerOverlayControl : Control
    {
        private const string EmptyQueueText = "No upcoming songs";
        private readonly Timer scrollTimer;
        /// <summary>
        /// X position of the first text copy; starts at the right edge and moves left.
        /// </summary>
        private int scrollOffset = 0;
        private bool tickerEnabled;
        private string tickerText = EmptyQueueText;
        /// <summary>
        /// Height used while enabled; the setter clamps it to at least 24.
        /// </summary>
        private int preferredTickerHeight = 38;

        public QueueTickerOverlayControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            Visible = false;

            scrollTimer = new Timer();
            scrollTimer.Interval = 33;
            scrollTimer.Tick += delegate(object sender, EventArgs args)
            {
                scrollOffset -= 2;
                Invalidate();
            };
        }

        public int PreferredTickerHeight
        {
            get { return preferredTickerHeight; }
            set { preferredTickerHeight = Math.Max(24, value); }
        }

        public void SetSettings(bool enabled, string text)
        {
            tickerEnabled = enabled;
            tickerText = string.IsNullOrWhiteSpace(text) ? EmptyQueueText : text.Trim();

            // A zero offset is taken as not yet placed, so the text starts from the right edge.
            if (scrollOffset == 0)
                scrollOffset = Width;

            if (tickerEnabled)
            {
                if (Height != preferredTickerHeight)
                    Height = preferredTickerHeight;
                Visible = true;
                StartTicker();
            }
            else
            {
                StopTicker();
                Visible = false;
                // Height 0 removes the strip from any layout space as well as hiding it.
                Height = 0;
            }

            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                scrollTimer.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the start point from sitting beyond a narrowed right edge.
            if (scrollOffset == 0 || scrollOffset > Width)
                scrollOffset = Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle bounds = ClientRectangle;
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            using (SolidBrush background = new SolidBrush(Color.FromArgb(225, 0, 0, 0)))
                g.FillRectangle(background, bounds);

            using (Pen border = new Pen(Color.FromArgb(190, 0, 150, 136), Math.Max(2, bounds.Height / 18)))
                g.DrawLine(border, bounds.Left, bounds.Top, bounds.Right, bounds.Top);

            float fontSize = Math.Max(10.0f, Math.Min(22.0f, bounds.Height * 0.46f));
            using (Font font = new Font("Segoe UI Semibold", fontSize, FontStyle.Bold))
            using (SolidBrush textBrush = new SolidBrush(Color.White))
            {
                string textToScroll = tickerText;
                SizeF textSize = g.MeasureString(textToScroll, font);
                // For an 800 px strip and 300 px text, gap = max(60, 100) = 100 and distance =
                // 400.
                int gap = Math.Max(60, bounds.Width / 8);
                int distance = Math.Max(1, (int)Math.Ceiling(textSize.Width) + gap);
                // Once a whole copy plus gap has scrolled off, the offset wraps back by one
                // distance; -400 becomes 0 in that example.
                while (scrollOffset <= -distance)
                    scrollOffset += distance;

                float y = bounds.Top + (bounds.Height - textSize.Height) / 2.0f;
                // Copies repeat every distance until past the right edge; with offset 0 they draw
                // at 0, 400 and 800.
                for (int x = scrollOffset; x < bounds.Width + distance; x += distance)
                    g.DrawString(textToScroll, font, textBrush, x, y);
            }
        }

        private void StartTicker()
        {
            if (!scrollTimer.Enabled)
                scrollTimer.Start();
        }

        private void StopTicker()
        {
            if (scrollTimer.Enabled)
                scrollTimer.Stop();
        }
    }
}
