using System;
using System.Configuration;
using System.Net.Sockets;
using System.Text;

namespace BkgndImage
{
    /// <summary>
    /// Sends the commands to the central controller as UDP datagrams, framed by 0x02 and 0x03.
    /// Each Send returns the number of bytes sent, 0 when sending failed.
    /// </summary>
    public class neocsocket
    {
        private UdpClient cliente;
        private readonly string endereco = ConfigurationManager.AppSettings["CentralEndereco"];
        private readonly int porta = Int32.Parse(ConfigurationManager.AppSettings["CentralPorta"]);

        /// <summary>
        /// Scene: 0x02 'C' cena 0x03.
        /// </summary>
        public int Send(byte cena)
        {
            return Enviar(new byte[] { 0x02, (byte)'C', cena, 0x03 });
        }

        /// <summary>
        /// Module command: 0x02 'I', the module name in 8 bytes (padded with spaces, cut at 8),
        /// funcao, subfuncao, 0x03.
        /// </summary>
        public int Send(string modulo, int funcao, int subfuncao)
        {
            byte[] dados = new byte[13];
            dados[0] = 0x02;
            dados[1] = (byte)'I';
            Encoding.ASCII.GetBytes(modulo.PadRight(8).Substring(0, 8), 0, 8, dados, 2);
            dados[10] = (byte)funcao;
            dados[11] = (byte)subfuncao;
            dados[12] = 0x03;
            return Enviar(dados);
        }

        /// <summary>
        /// Status request: 0x02 'F' 0x03.
        /// </summary>
        public int FeedBack()
        {
            return Enviar(new byte[] { 0x02, (byte)'F', 0x03 });
        }

        /// <summary>
        /// Closes the socket; the next send opens a new one.
        /// </summary>
        public void FeedBackInit()
        {
            if (cliente != null) cliente.Close();
            cliente = null;
        }

        private int Enviar(byte[] dados)
        {
            try
            {
                if (cliente == null) cliente = new UdpClient();
                return cliente.Send(dados, dados.Length, endereco, porta);
            }
            catch (SocketException)
            {
                FeedBackInit();
                return 0;
            }
        }
    }
}
