using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace BkgndImage
{
	/// <summary>
	/// Shows the picture at URL (http or file), stretched to the control, and fetches it again
	/// every Intervalo milliseconds while the control is on screen. The fetch runs in the
	/// background; one that fails leaves the last picture in place.
	/// </summary>
	public class ImageCamera : System.Windows.Forms.Control
	{
		private System.Windows.Forms.Timer timer1;
		private WebClient cliente = new WebClient();
		private Image imagem = null;
		private string url;

		public ImageCamera(string URL, int Intervalo, int Modo)
		{
			SetStyle(ControlStyles.Selectable, false);
			url = URL;
			cliente.DownloadDataCompleted += new DownloadDataCompletedEventHandler(Recebido);
			this.timer1 = new System.Windows.Forms.Timer();
			this.timer1.Interval = Intervalo;
			this.timer1.Tick += new System.EventHandler(this.Buscar);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Buscar(this, e);
			timer1.Enabled = true;
		}

		private void Buscar(object sender, EventArgs e)
		{
			try
			{
				if (!cliente.IsBusy) cliente.DownloadDataAsync(new Uri(url));
			}
			catch (Exception) { }
		}

		private void Recebido(object sender, DownloadDataCompletedEventArgs e)
		{
			if (e.Cancelled || (e.Error != null) || IsDisposed)
				return;
			try
			{
				Image nova = new Bitmap(new MemoryStream(e.Result));
				if (imagem != null) imagem.Dispose();
				imagem = nova;
				Invalidate();
			}
			catch (ArgumentException) { }
		}

		protected override void OnPaint(PaintEventArgs pea)
		{
			base.OnPaint(pea);
			if (imagem != null)
				pea.Graphics.DrawImage(imagem, ClientRectangle);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer1.Dispose();
				cliente.CancelAsync();
				cliente.Dispose();
				if (imagem != null) imagem.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
