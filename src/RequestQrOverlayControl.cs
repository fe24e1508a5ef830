/*
 * Shows a dark rounded panel with a QR code for a request URL, a "Song Requests" title and a
 * footer showing the host name or a default prompt. The panel is hidden whenever no bitmap exists.
 * SetSettings is the entry point: it trims its input, regenerates the bitmap only when the URL
 * changed or none exists, and then sets visibility. OnPaint lays out the title, a centered QR
 * square and the footer from the current size. The control owns the bitmap and releases it through
 * ClearQrImage, which also forgets the stored URL and host, both when the overlay is disabled and
 * on disposal.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DorraBex
{
    internal sealed class RequestQrOverlayControl : Control
    {
        private Bitmap qrImage;
        private string requestUrl = String.Empty;
        private string hostName = String.Empty;
        private string statusText = "Scan to request";

        public RequestQrOverlayControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            ForeColor = Color.White;
        }

        public void SetSettings(bool enabled, string requestUrl, string hostName)
        {
            // These assignments overwrite the parameters, which shadow the fields of the same
            // names. The fields themselves are written only further down, after the early exit.
            requestUrl = String.IsNullOrWhiteSpace(requestUrl) ? String.Empty : requestUrl.Trim();
            hostName = String.IsNullOrWhiteSpace(hostName) ? String.Empty : hostName.Trim();

            // Disabling, or passing a blank URL, frees the bitmap and forgets the stored URL. A
            // later call with that same URL therefore counts as changed and builds a new image.
            if (!enabled || String.IsNullOrWhiteSpace(requestUrl))
            {
                ClearQrImage();
                Visible = false;
                return;
            }

            // The URL comparison is case-sensitive, since a path or token that differs only in
            // letter case is another URL and needs a new bitmap.
            bool changed = !String.Equals(this.requestUrl, requestUrl, StringComparison.Ordinal);
            this.requestUrl = requestUrl;
            this.hostName = hostName;
            statusText = String.IsNullOrWhiteSpace(hostName) ? "Scan to request" : hostName;

            // ClearQrImage empties the URL and host fields, so they are assigned again right after
            // it. Without that, the next call would compare against an empty stored URL and
            // rebuild the bitmap every time.
            if (changed || qrImage == null)
            {
                ClearQrImage();
                this.requestUrl = requestUrl;
                this.hostName = hostName;
                try
                {
                    // Any exception from the generator leaves qrImage null, so the visibility
                    // check below hides the overlay instead of painting a panel without a code.
                    qrImage = QrCodeBitmapGenerator.CreateBitmap(requestUrl, 120);
                }
                catch
                {
                    statusText = "QR unavailable";
                }
            }

            Visible = qrImage != null;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearQrImage();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (qrImage == null)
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

            // The corner radius is width / 18 with a floor of 6, so small overlays still show
            // rounded corners.
            using (GraphicsPath path = RoundedRectangle(bounds, Math.Max(6, bounds.Width / 18)))
            using (SolidBrush bgBrush = new SolidBrush(Color.FromArgb(210, 0, 0, 0)))
            using (Pen borderPen = new Pen(Color.FromArgb(190, 255, 255, 255), 1.0f))
            {
                g.FillPath(bgBrush, path);
                g.DrawPath(borderPen, path);
            }

            // Layout example for a 180x240 control: padding is 7, and the title and footer are
            // each 24 high. The title spans y 7 to 31 and the footer starts at y 209. That leaves
            // a 166x172 slot, so the QR square is 166 px at (7, 37). The Math.Max(1, …) guards
            // keep sizes positive on very small controls.
            int padding = Math.Max(3, bounds.Width / 24);
            int titleHeight = Math.Max(12, bounds.Height / 10);
            int footerHeight = Math.Max(12, bounds.Height / 10);
            Rectangle titleRect = new Rectangle(bounds.Left + padding, bounds.Top + padding, bounds.Width - padding * 2, titleHeight);
            Rectangle footerRect = new Rectangle(bounds.Left + padding, bounds.Bottom - padding - footerHeight, bounds.Width - padding * 2, footerHeight);
            Rectangle qrSlot = new Rectangle(bounds.Left + padding, titleRect.Bottom + 3, bounds.Width - padding * 2, Math.Max(1, footerRect.Top - titleRect.Bottom - 6));
            int qrSize = Math.Max(1, Math.Min(qrSlot.Width, qrSlot.Height));
            Rectangle qrRect = new Rectangle(
                qrSlot.Left + (qrSlot.Width - qrSize) / 2,
                qrSlot.Top + (qrSlot.Height - qrSize) / 2,
                qrSize,
                qrSize);

            // The white square under the bitmap gives the code a light field that stands out
            // against the dark panel.
            using (SolidBrush whiteBrush = new SolidBrush(Color.White))
            {
                g.FillRectangle(whiteBrush, qrRect);
            }

            // Nearest-neighbour scaling keeps QR modules hard-edged when the bitmap is stretched,
            // and the half-pixel offset keeps them aligned to pixel boundaries.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.DrawImage(qrImage, qrRect);

            // Font sizes follow the width so the text scales with the overlay, with floors so very
            // small overlays still get usable sizes. Ellipsis trimming shortens long host names
            // instead of wrapping them.
            using (Font titleFont = new Font("Segoe UI Semibold", Math.Max(6.0f, bounds.Width / 16.0f), FontStyle.Bold))
            using (Font bodyFont = new Font("Segoe UI", Math.Max(5.5f, bounds.Width / 18.0f), FontStyle.Regular))
            using (SolidBrush titleBrush = new SolidBrush(Color.White))
            using (SolidBrush bodyBrush = new SolidBrush(Color.FromArgb(230, 230, 236, 245)))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString("Song Requests", titleFont, titleBrush, titleRect, format);
                g.DrawString(statusText, bodyFont, bodyBrush, footerRect, format);
            }
        }

        /// <summary>
        /// The bitmap is disposed and nulled only if present, so repeated calls do no further work.
        /// Emptying requestUrl makes SetSettings treat the next URL as changed.
        /// </summary>
        private void ClearQrImage()
        {
            requestUrl = String.Empty;
            hostName = String.Empty;
            if (qrImage != null)
            {
                qrImage.Dispose();
                qrImage = null;
            }
        }

        private static GraphicsPath RoundedRectangle(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(bounds.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180, 90);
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
