/*
 * Checks the camera and web elements end to end. Each test serves pictures or a page from a local
 * HTTP server, opens Form1 on a screen.xml naming that server, and checks the centre pixel, the
 * text shown, or how often the server is asked. Servidor picks its answer by request number, so
 * one server can succeed first and fail later.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BkgndImage;
using Xunit;
using static DrarovikData.Tests.Apoio;

namespace DrarovikData.Tests
{
    public class CamerasTests
    {
        /// <summary>
        /// Serves on loopback what resposta gives for the n-th request; null answers 404.
        /// </summary>
        class Servidor : IDisposable
        {
            readonly HttpListener http = new HttpListener();
            public int Pedidos;
            public readonly string Url;

            public Servidor(Func<int, byte[]> resposta)
            {
                // Port 0 makes the system pick a free port; the listener is stopped at once so the
                // HttpListener can take it.
                TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
                livre.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)livre.LocalEndpoint).Port + "/";
                livre.Stop();
                http.Prefixes.Add(Url);
                http.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            HttpListenerContext c = http.GetContext();
                            // Pedidos counts from 1, so the first request gets resposta(1).
                            byte[] corpo = resposta(Interlocked.Increment(ref Pedidos));
                            if (corpo == null) c.Response.StatusCode = 404;
                            else c.Response.OutputStream.Write(corpo, 0, corpo.Length);
                            c.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Closing the listener makes GetContext throw, which ends the serving thread.
            /// </summary>
            public void Dispose() { http.Close(); }
        }

        static byte[] Png(Color cor)
        {
            // One colour over 4 by 4 pixels, so the stretched picture's centre pixel is that
            // colour.
            using (Bitmap bmp = new Bitmap(4, 4))
            using (MemoryStream m = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(cor);
                bmp.Save(m, ImageFormat.Png);
                return m.ToArray();
            }
        }

        [Fact]
        public void CameraMostraAImagemEAtualizaNoIntervalo()
        {
            // Request 1 gets red and each later one blue, so the picture must turn red, then blue.
            using (var camera = new Servidor(n => Png(n == 1 ? Color.Red : Color.Blue)))
            {
                Form1 form = Abre("", Tela("", Camera(camera.Url + "camera", 300)));
                try
                {
                    ImageCamera imagem = Controles<ImageCamera>(form)[0];
                    Assert.True(Espera(3000, () => Pixel(imagem).ToArgb() == Color.Red.ToArgb()));
                    Assert.True(Espera(3000, () => Pixel(imagem).ToArgb() == Color.Blue.ToArgb()));
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void CameraQueFalhaGuardaAUltimaImagemEATelaContinua()
        {
            // Started but never accepting, so a request to it gets no answer and that camera's
            // fetch stays pending.
            TcpListener muda = new TcpListener(IPAddress.Loopback, 0);
            muda.Start();
            using (var camera = new Servidor(n => n == 1 ? Png(Color.Red) : null))
            {
                Form1 form = Abre("", Tela("", Camera(camera.Url, 200), Camera("http://127.0.0.1:" + ((IPEndPoint)muda.LocalEndpoint).Port + "/", 200), Camera("http://127.0.0.1:1/", 200)), Tela(""));
                try
                {
                    ImageCamera imagem = Controles<ImageCamera>(form)[0];
                    // Three requests mean at least two answers of 404, after which the picture
                    // must still be red.
                    Assert.True(Espera(3000, () => camera.Pedidos >= 3));
                    Assert.Equal(Color.Red.ToArgb(), Pixel(imagem).ToArgb());
                    DateTime antes = DateTime.Now;
                    // Changing screen disposes the cameras, one with a fetch still pending, and
                    // must take under a second.
                    Tecla(form, Keys.Down);
                    Assert.Equal(1, form.SubMenuAtual);
                    Assert.Empty(Controles<ImageCamera>(form));
                    Assert.True(DateTime.Now - antes < TimeSpan.FromSeconds(1));
                }
                finally { Fecha(form); muda.Stop(); }
            }
        }

        [Fact]
        public void SairDaTelaParaAsCameras()
        {
            using (var camera = new Servidor(n => Png(Color.Red)))
            {
                Form1 form = Abre("", Tela("", Camera(camera.Url, 100)), Tela(""));
                try
                {
                    Assert.True(Espera(3000, () => camera.Pedidos >= 2));
                    form.ExecutaTela(0, 1);
                    // A fetch started just before leaving may still arrive, so the count is read
                    // after 300 ms and must then hold for 700 ms.
                    Espera(300);
                    int pedidos = camera.Pedidos;
                    Espera(700);
                    Assert.Equal(pedidos, camera.Pedidos);
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void WebMostraOTextoDaPagina()
        {
            using (var pagina = new Servidor(n => Encoding.UTF8.GetBytes("<html><body><h1>Central</h1><ul><li>SALA: 1 0</li></ul></body></html>")))
            {
                Form1 form = Abre("", Tela("", Web(pagina.Url)));
                try
                {
                    ImageWeb web = Controles<ImageWeb>(form)[0];
                    Assert.True(Espera(3000, () => web.Text != ""));
                    // Tags become spaces, runs of white space one space, and the ends are trimmed:
                    // "<h1>Central</h1><ul><li>SALA: 1 0</li>" gives "Central SALA: 1 0".
                    Assert.Equal("Central SALA: 1 0", web.Text);
                }
                finally { Fecha(form); }
            }
        }
    }
}
