// Stand-in for the house's central controller (a server that commands other machines), for its
// IP camera and for its web page; it commands nothing. On the loopback address it hears the
// program's UDP commands, prints those it understands, keeps 8 channel bytes for each module it
// is sent, and answers status records to the sender at the status port. Its HTTP side serves
// /camera, a picture drawn anew on each request, and at any other path a page listing the
// modules. Command line: [command port] [status port] [HTTP port].
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Central
{
    public static class Program
    {
        static readonly Dictionary<string, byte[]> modulos = new Dictionary<string, byte[]>();

        public static void Main(string[] args)
        {
            int portaComandos = args.Length > 0 ? int.Parse(args[0]) : 4100;
            int portaStatus = args.Length > 1 ? int.Parse(args[1]) : 4101;
            int portaHttp = args.Length > 2 ? int.Parse(args[2]) : 4180;

            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + portaHttp + "/");
            http.Start();
            new Thread(() => { while (true) Responder(http.GetContext()); }) { IsBackground = true }.Start();

            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, portaComandos));
            Console.WriteLine("central: comandos na porta " + portaComandos + ", status para a porta " + portaStatus + ", HTTP na porta " + portaHttp);
            while (true)
            {
                IPEndPoint remoto = null;
                byte[] d = udp.Receive(ref remoto);
                byte[] resposta = Comando(d);
                if (resposta != null)
                    udp.Send(resposta, resposta.Length, new IPEndPoint(remoto.Address, portaStatus));
            }
        }

        // Prints the command and answers the status records it calls for, or null.
        static byte[] Comando(byte[] d)
        {
            lock (modulos)
            {
                if (d.Length == 4 && d[0] == 2 && d[1] == 'C' && d[3] == 3)
                {
                    Console.WriteLine("cena " + d[2]);
                }
                else if (d.Length == 13 && d[0] == 2 && d[1] == 'I' && d[12] == 3)
                {
                    string nome = Encoding.ASCII.GetString(d, 2, 8).TrimEnd();
                    Console.WriteLine("modulo " + nome + " funcao " + d[10] + " subfuncao " + d[11]);
                    if (!modulos.ContainsKey(nome)) modulos[nome] = new byte[8];
                    if (d[10] < 8) modulos[nome][d[10]] = d[11];
                    return Registro(nome);
                }
                else if (d.Length == 3 && d[0] == 2 && d[1] == 'F' && d[2] == 3)
                {
                    return modulos.Keys.SelectMany(Registro).ToArray();
                }
                return null;
            }
        }

        // A status record: the name in 8 bytes, padded with spaces, then its 8 channel bytes.
        static byte[] Registro(string nome)
        {
            return Encoding.ASCII.GetBytes(nome.PadRight(8).Substring(0, 8)).Concat(modulos[nome]).ToArray();
        }

        static void Responder(HttpListenerContext c)
        {
            byte[] corpo;
            if (c.Request.Url.AbsolutePath == "/camera")
            {
                c.Response.ContentType = "image/png";
                using (Bitmap bmp = new Bitmap(220, 120))
                using (Graphics g = Graphics.FromImage(bmp))
                using (MemoryStream m = new MemoryStream())
                using (Font fonte = new Font("Arial", 14))
                {
                    g.Clear(Color.FromArgb(40, 40, 40 + DateTime.Now.Second * 3));
                    g.DrawString("Camera " + DateTime.Now.ToString("HH:mm:ss"), fonte, Brushes.White, 10, 45);
                    bmp.Save(m, ImageFormat.Png);
                    corpo = m.ToArray();
                }
            }
            else
            {
                c.Response.ContentType = "text/html; charset=utf-8";
                StringBuilder html = new StringBuilder("<html><body><h1>Central</h1><ul>");
                lock (modulos)
                    foreach (KeyValuePair<string, byte[]> m in modulos)
                        html.Append("<li>" + WebUtility.HtmlEncode(m.Key) + ": " + string.Join(" ", m.Value) + "</li>");
                corpo = Encoding.UTF8.GetBytes(html.Append("</ul></body></html>").ToString());
            }
            c.Response.OutputStream.Write(corpo, 0, corpo.Length);
            c.Response.Close();
        }
    }
}
