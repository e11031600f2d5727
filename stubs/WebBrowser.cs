// Stand-in for OpenNETCF.Windows.Forms.WebBrowser, the handheld's web browser control, and a
// plain renderer: Navigate fetches the page and shows its text without the tags.
using System;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    public class WebBrowser : Control
    {
        private readonly WebClient cliente = new WebClient();

        public WebBrowser()
        {
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.White;
            cliente.DownloadStringCompleted += new DownloadStringCompletedEventHandler(Recebido);
        }

        public void Navigate(string url)
        {
            try
            {
                cliente.DownloadStringAsync(new Uri(url));
            }
            catch (Exception) { }
        }

        private void Recebido(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null || IsDisposed)
                return;
            // Text between script or style tags is kept and shown in this stub, unlike a browser,
            // which does not show it.
            string texto = Regex.Replace(e.Result, "<[^>]*>", " ");
            Text = Regex.Replace(WebUtility.HtmlDecode(texto), "\\s+", " ").Trim();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pea)
        {
            base.OnPaint(pea);
            using (SolidBrush pincel = new SolidBrush(ForeColor)) pea.Graphics.DrawString(Text, Font, pincel, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                cliente.CancelAsync();
                cliente.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
