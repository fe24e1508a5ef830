/*
 * Draws an animated idle screen: a dark gradient, two drifting glows and rotating arcs behind
 * either a loaded logo image or a drawn play mark, with a caption below. SetSettings stores the
 * caption and logo path and repaints, and StartAnimation runs a timer only when the overlay is
 * enabled. Each timer tick advances a shared frame counter and invalidates, so OnPaint derives
 * every moving position from that counter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class IdleOverlayControl : Control
    {
        private const string DefaultOverlayText = "KaraokeDJ Pro";
        /// <summary>
        /// Fires about every 33 ms; each tick bumps animationTick and forces a repaint.
        /// </summary>
        private readonly Timer animationTimer;
        /// <summary>
        /// Owned copy of the logo, or null when no usable image is set, which makes the play mark
        /// draw instead.
        /// </summary>
        private Image logoImage;
        /// <summary>
        /// Frame counter read by every drawing step; time = animationTick / 30, so tick 30 gives
        /// time 1.0.
        /// </summary>
        private int animationTick = 0;
        /// <summary>
        /// Last path given, trimmed or empty, kept to skip reloading when the same path comes in
        /// again.
        /// </summary>
        private string logoImagePath = string.Empty;

        public IdleOverlayControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            OverlayEnabled = false;
            OverlayText = DefaultOverlayText;

            animationTimer = new Timer();
            animationTimer.Interval = 33;
            animationTimer.Tick += delegate(object sender, EventArgs args)
            {
                animationTick++;
                Invalidate();
            };
        }

        public bool OverlayEnabled { get; private set; }
        public string OverlayText { get; private set; }

        public void SetSettings(bool enabled, string overlayText, string imagePath)
        {
            OverlayEnabled = enabled;
            // A null or blank caption falls back to the default text; anything else is trimmed.
            OverlayText = string.IsNullOrWhiteSpace(overlayText) ? DefaultOverlayText : overlayText.Trim();
            SetLogoImage(imagePath);
            Invalidate();
        }

        public void StartAnimation()
        {
            // Starts only for an enabled overlay and never starts a running timer a second time.
            if (OverlayEnabled && !animationTimer.Enabled)
                animationTimer.Start();
        }

        public void StopAnimation()
        {
            if (animationTimer.Enabled)
                animationTimer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                animationTimer.Dispose();
                if (logoImage != null)
                {
                    logoImage.Dispose();
                    logoImage = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Clears to black before the size check, so a zero-sized control still gets a defined
            // fill.
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.Black);

            Rectangle bounds = ClientRectangle;
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            DrawAnimatedBackground(g, bounds);
            DrawLogoAndText(g, bounds);
        }

        private void SetLogoImage(string imagePath)
        {
            imagePath = string.IsNullOrWhiteSpace(imagePath) ? string.Empty : imagePath.Trim();
            // The path is compared case-insensitively, so the same path in other casing, or
            // unchanged content at the same path, does not reload the file.
            if (string.Equals(logoImagePath, imagePath, StringComparison.OrdinalIgnoreCase))
                return;

            // The new path is recorded before loading, so a path that fails to load is not retried
            // until a different path arrives.
            logoImagePath = imagePath;
            // The old image is released before any new load, so an empty or missing path leaves no
            // logo.
            if (logoImage != null)
            {
                logoImage.Dispose();
                logoImage = null;
            }

            if (string.IsNullOrWhiteSpace(imagePath) || !File.Exists(imagePath))
                return;

            try
            {
                // Copying into a new Bitmap lets the source image, and with it the file, be
                // released at once.
                using (Image source = Image.FromFile(imagePath))
                    logoImage = new Bitmap(source);
            }
            catch
            {
                // Any load failure leaves no logo, so painting falls back to the play mark.
                logoImage = null;
            }
        }

        private void DrawAnimatedBackground(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush gradient = new LinearGradientBrush(
                bounds,
                Color.FromArgb(12, 18, 34),
                Color.FromArgb(2, 5, 12),
                LinearGradientMode.Vertical))
            {
                g.FillRectangle(gradient, bounds);
            }

            float time = animationTick / 30.0f;
            DrawGlow(g, bounds, time, Color.FromArgb(95, 72, 114, 205), 0.18f, 0.24f, 0.42f);
            // The second glow is offset 2.1 in time so the two drift out of step.
            DrawGlow(g, bounds, time + 2.1f, Color.FromArgb(85, 0, 150, 136), 0.78f, 0.70f, 0.36f);

            int ringCount = 5;
            int centerX = bounds.Left + bounds.Width / 2;
            int centerY = bounds.Top + bounds.Height / 2;
            // For 1280x720, min/3 = 240, so rings get radii 240, 200, 160, 120, 80; the floor of
            // 70 keeps them visible in tiny controls.
            int maxRadius = Math.Max(70, Math.Min(bounds.Width, bounds.Height) / 3);
            for (int i = 0; i < ringCount; i++)
            {
                int radius = maxRadius - (i * maxRadius / (ringCount + 1));
                // Alpha swings 60 ± 35, staying within 25 to 95; width is bounds.Width / 250 but
                // at least 2, e.g. 5 at 1280 wide.
                using (Pen pen = new Pen(Color.FromArgb(60 + (int)(35 * Math.Sin(time + i)), 112, 161, 237), Math.Max(2, bounds.Width / 250)))
                {
                    // Each arc turns 25 degrees per time unit, rings staggered by 23 degrees, and
                    // sweeps 150 degrees.
                    float start = ((time * 25.0f) + i * 23) % 360.0f;
                    g.DrawArc(pen, centerX - radius, centerY - radius, radius * 2, radius * 2, start, 150);
                }
            }
        }

        private void DrawGlow(Graphics g, Rectangle bounds, float time, Color color, float xFactor, float yFactor, float sizeFactor)
        {
            // Glow diameter is sizeFactor of the shorter side, at least 120; 720 × 0.42 gives 302.
            int size = Math.Max(120, (int)(Math.Min(bounds.Width, bounds.Height) * sizeFactor));
            // The centre sits at xFactor/yFactor of the bounds and wobbles by up to 5% of width or
            // height.
            int x = bounds.Left + (int)(bounds.Width * xFactor + Math.Sin(time * 0.8f) * bounds.Width * 0.05f) - size / 2;
            int y = bounds.Top + (int)(bounds.Height * yFactor + Math.Cos(time * 0.7f) * bounds.Height * 0.05f) - size / 2;

            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(x, y, size, size);
                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    brush.CenterColor = color;
                    // A fully transparent edge colour makes the glow fade out from its centre.
                    brush.SurroundColors = new Color[] { Color.FromArgb(0, color) };
                    g.FillEllipse(brush, x, y, size, size);
                }
            }
        }

        private void DrawLogoAndText(Graphics g, Rectangle bounds)
        {
            // Slow pulse between 0.965 and 1.035 that scales both the logo and the play mark.
            float pulse = 1.0f + (float)Math.Sin(animationTick / 18.0f) * 0.035f;
            int centerX = bounds.Left + bounds.Width / 2;
            int middleY = bounds.Top + bounds.Height / 2;
            int centerY = middleY - 16;

            if (logoImage != null)
            {
                Size logoSize = GetLogoSize(bounds, pulse);
                // The logo's bottom edge sits at centerY, 16 px above the middle, so it stays
                // clear of the caption.
                Rectangle logoRect = new Rectangle(centerX - logoSize.Width / 2, centerY - logoSize.Height, logoSize.Width, logoSize.Height);
                g.DrawImage(logoImage, logoRect);
            }
            else
            {
                // For 1280x720 the mark is centred 102 px above centerY with radius 80, never
                // below 44.
                DrawDefaultMark(g, centerX, centerY - Math.Min(bounds.Width, bounds.Height) / 7, Math.Max(44, Math.Min(bounds.Width, bounds.Height) / 9), pulse);
            }

            // Font size is width / 19 clamped to 20..54; at 1280 wide 67.4 caps to 54.
            using (Font font = new Font("Segoe UI Semibold", Math.Max(20.0f, Math.Min(54.0f, bounds.Width / 19.0f)), FontStyle.Bold))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Near;

                RectangleF textRect = new RectangleF(
                    bounds.Left + bounds.Width * 0.08f,
                    middleY + bounds.Height * 0.08f,
                    bounds.Width * 0.84f,
                    bounds.Height * 0.24f);

                using (Brush shadow = new SolidBrush(Color.FromArgb(155, 0, 0, 0)))
                using (Brush brush = new SolidBrush(Color.White))
                {
                    RectangleF shadowRect = textRect;
                    // The shadow copy is drawn first, 2 px right and 3 px down, so the white text
                    // lands on top.
                    shadowRect.Offset(2, 3);
                    g.DrawString(OverlayText, font, shadow, shadowRect, format);
                    g.DrawString(OverlayText, font, brush, textRect, format);
                }
            }
        }

        private Size GetLogoSize(Rectangle bounds, float pulse)
        {
            int maxWidth = (int)(bounds.Width * 0.36f * pulse);
            int maxHeight = (int)(bounds.Height * 0.34f * pulse);
            // Fits the image into 36% × 34% of the bounds; 1280x720 with an 800x400 logo gives
            // min(0.575, 0.61) = 0.575, so 460x230.
            double scale = Math.Min((double)maxWidth / logoImage.Width, (double)maxHeight / logoImage.Height);
            // Scale never exceeds 1, so small logos keep their native size, and never drops below
            // 0.05, so very large ones can overflow the box.
            scale = Math.Min(1.0, Math.Max(0.05, scale));
            return new Size(Math.Max(1, (int)(logoImage.Width * scale)), Math.Max(1, (int)(logoImage.Height * scale)));
        }

        private void DrawDefaultMark(Graphics g, int centerX, int centerY, int radius, float pulse)
        {
            radius = (int)(radius * pulse);
            using (Pen pen = new Pen(Color.FromArgb(210, 112, 161, 237), Math.Max(3, radius / 12)))
            using (SolidBrush fill = new SolidBrush(Color.FromArgb(60, 112, 161, 237)))
            using (SolidBrush white = new SolidBrush(Color.White))
            {
                g.FillEllipse(fill, centerX - radius, centerY - radius, radius * 2, radius * 2);
                g.DrawEllipse(pen, centerX - radius, centerY - radius, radius * 2, radius * 2);
                // Triangle pointing right, slightly offset to the right of the circle's centre.
                Point[] play = new Point[]
                {
                    new Point(centerX - radius / 4, centerY - radius / 2),
                    new Point(centerX - radius / 4, centerY + radius / 2),
                    new Point(centerX + radius / 2, centerY)
                };
                g.FillPolygon(white, play);
            }
        }
    }
}
