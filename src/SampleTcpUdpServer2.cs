using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BkgndImage
{
    /// <summary>
    /// Hears the central's status reports on the status port, on a background thread. A report is
    /// one or more 16-byte records: the module name in 8 bytes (padded with spaces) and its 8
    /// channel bytes. A datagram whose length is not a whole number of records is ignored.
    /// </summary>
    public class SampleTcpUdpServer2
    {
        private readonly UdpClient servidor;
        private readonly INeoInterface modulos;
        private bool monitorar = true;

        public SampleTcpUdpServer2(INeoInterface Modulos)
        {
            modulos = Modulos;
            servidor = new UdpClient(new IPEndPoint(IPAddress.Any, Int32.Parse(ConfigurationManager.AppSettings["StatusPorta"])));
            Thread thread = new Thread(new ThreadStart(Receber));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Set to false, it stops hearing and frees the port.
        /// </summary>
        public bool Monitorar
        {
            get { return monitorar; }
            set
            {
                monitorar = value;
                if (!monitorar) servidor.Close();
            }
        }

        private void Receber()
        {
            IPEndPoint remoto = null;
            try
            {
                while (monitorar)
                {
                    byte[] dados = servidor.Receive(ref remoto);
                    if (dados.Length % 16 != 0) continue;
                    for (int i = 0; i < dados.Length; i += 16)
                    {
                        byte[] canais = new byte[8];
                        Array.Copy(dados, i + 8, canais, 0, 8);
                        modulos.ProcessaFB(Encoding.ASCII.GetChars(dados, i, 8), canais);
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }
    }
}
