/*
 * Tests the bytes the interface sends to a central listener and how status datagrams sent back
 * change the buttons and module channels. Most tests open a Form1 through the Apoio helpers, press
 * a button or wait, and then compare what the listener from Central() received with an expected
 * frame. Every expected frame starts with 2 and ends with 3. Other tests drive neocsocket,
 * neocmodulos and SampleTcpUdpServer2 directly. The tests share the Pasta folder and the
 * PortaStatus port, so a test that leaves that port bound can break the ones that follow.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BkgndImage;
using Xunit;
using static DrarovikData.Tests.Apoio;

namespace DrarovikData.Tests
{
    public class CentralTests
    {
        [Fact]
        public void BotaoDeCenaEnviaACena()
        {
            using (var central = Central())
            {
                // An action of kind 1 with value 5 must arrive as four bytes: 2, 'C', the raw
                // value 5, then 3.
                Form1 form = Abre("", Tela("", Botao("", Acao(1, 5, 0))));
                try
                {
                    Clique(Controles<ImageButton>(form)[0]);
                    Assert.Equal(new byte[] { 2, (byte)'C', 5, 3 }, Recebe(central));
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void BotaoDeModuloEnviaModuloFuncaoESubfuncao()
        {
            using (var central = Central())
            {
                Form1 form = Abre("SALA", Tela("", Botao("", Acao(2, 3, 1, "SALA"))));
                try
                {
                    Clique(Controles<ImageButton>(form)[0]);
                    // The module name goes out padded with spaces to eight characters, followed by
                    // function 3, subfunction 1 and the closing 3.
                    Assert.Equal(new byte[] { 2, (byte)'I' }.Concat(Encoding.ASCII.GetBytes("SALA    ")).Concat(new byte[] { 3, 1, 3 }), Recebe(central));
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void BotaoDeStatusMostraOEstadoQueACentralInforma()
        {
            // The on and off images must exist under Pasta/Images before the form opens, so the
            // style-1 button has files to load.
            Directory.CreateDirectory(Path.Combine(Pasta, "Images"));
            foreach (var nome in new[] { "on.png", "off.png" })
                using (Bitmap bmp = new Bitmap(8, 8)) bmp.Save(Path.Combine(Pasta, "Images", nome));
            using (var central = Central())
            {
                // In this test the two buttons that name no module follow channel 2 of SALA. The
                // third button names a module that is not in the list.
                Form1 form = Abre("SALA COZINHA", Tela("", BotaoFB("bfb_canal=2"), BotaoFB("bfb_fbstyle=1 bfb_canal=2 bfb_imagemon=on.png bfb_imagemoff=off.png"), BotaoFB("bfb_modulo=NADA")));
                try
                {
                    var botoes = Controles<ImageButtonFB>(form);
                    // Before any status arrives, the plain buttons read "Desligado". The style-1
                    // button keeps its own text and shows its state through its down image.
                    Assert.Equal(new[] { "Desligado", "Luz", "Desligado" }, botoes.Select(b => b.Text));
                    Assert.Same(botoes[1].ImageButtonOff, botoes[1].ImageButtonDown);
                    // Soon after opening, the form asks the central for status with the frame 2,
                    // 'F', 3. The test waits up to 3 s for it.
                    Assert.True(Espera(3000, () => central.Available > 0));
                    Assert.Equal(new byte[] { 2, (byte)'F', 3 }, Recebe(central));
                    // A status record is 16 bytes: the module name padded to eight characters,
                    // then eight channel bytes. Here only channel 2 is 1.
                    byte[] registro = Encoding.ASCII.GetBytes("SALA    ").Concat(new byte[] { 0, 0, 1, 0, 0, 0, 0, 0 }).ToArray();
                    central.Send(registro, registro.Length, new IPEndPoint(IPAddress.Loopback, PortaStatus));
                    Assert.True(Espera(3000, () => botoes[0].Text == "Ligado"));
                    // For the style-1 button, the on state shows as the down image switching to
                    // the on image, while its text stays "Luz".
                    Assert.True(Espera(1000, () => botoes[1].ImageButtonDown == botoes[1].ImageButtonOn));
                    Assert.Equal("Luz", botoes[1].Text);
                    // The button tied to the unknown module NADA is not touched by the SALA
                    // record.
                    Assert.Equal("Desligado", botoes[2].Text);
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void DatagramasLevamONomeComOitoBytes()
        {
            neocsocket socket = new neocsocket();
            using (var central = Central())
            {
                // The name is cut to eight characters. The frame is 1 + 1 + 8 + function +
                // subfunction + 1 = 13 bytes, which is what Send returns.
                Assert.Equal(13, socket.Send("SALAJANTAR", 1, 2));
                Assert.Equal("SALAJANT", Encoding.ASCII.GetString(Recebe(central), 2, 8));
                // A name shorter than eight characters is padded with spaces on the right.
                socket.Send("AB", 1, 2);
                Assert.Equal("AB      ", Encoding.ASCII.GetString(Recebe(central), 2, 8));
                Assert.Equal(3, socket.FeedBack());
                Assert.Equal(new byte[] { 2, (byte)'F', 3 }, Recebe(central));
                socket.FeedBackInit();
                // Sending a single byte produces the four-byte scene frame, and the return value
                // is that length.
                Assert.Equal(4, socket.Send((byte)200));
                Assert.Equal(new byte[] { 2, (byte)'C', 200, 3 }, Recebe(central));
            }
        }

        [Fact]
        public void ModulosGuardamOsCanaisPeloNome()
        {
            neocmodulos modulos = new neocmodulos();
            modulos.modulos = new[] { new Modulos { Nome = "SALA", Canal = new byte[8] }, new Modulos { Nome = "QUARTO", Canal = new byte[8] } };
            // The string name with trailing spaces matches QUARTO, and its eight bytes are copied
            // into that module's channels.
            modulos.ProcessaFB("QUARTO  ", new byte[] { 0, 9, 0, 0, 0, 0, 0, 4 });
            // The char-array overload is used here. Module 0 receives 5 on channel 0.
            modulos.ProcessaFB("SALA    ".ToCharArray(), new byte[] { 5, 0, 0, 0, 0, 0, 0, 0 });
            // An unknown name is ignored without throwing, even with a two-element array.
            modulos.ProcessaFB("NADA", new[] { (char)1, (char)1 });
            // GetStatus takes the module index first and then the channel index.
            Assert.Equal(new[] { 9, 4, 5 }, new[] { modulos.GetStatus(1, 1), modulos.GetStatus(1, 7), modulos.GetStatus(0, 0) });
            // GetModulo returns the module's position in the array, or -1 when the name is not
            // found.
            Assert.Equal(new[] { 1, -1 }, new[] { modulos.GetModulo("QUARTO"), modulos.GetModulo("NADA") });
            // An out-of-range module index or channel index gives 0 instead of throwing.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { modulos.GetStatus(-1, 0), modulos.GetStatus(2, 0), modulos.GetStatus(0, 8) });
        }

        [Fact]
        public void StatusComTamanhoErradoEIgnoradoEMonitorarFalseLiberaAPorta()
        {
            neocmodulos modulos = new neocmodulos();
            modulos.modulos = new[] { new Modulos { Nome = "SALA", Canal = new byte[8] }, new Modulos { Nome = "QUARTO", Canal = new byte[8] } };
            // Building the server is enough to start it listening on PortaStatus and writing into
            // modulos.
            SampleTcpUdpServer2 servidor = new SampleTcpUdpServer2(modulos);
            using (UdpClient central = new UdpClient())
            {
                // Two 16-byte records, 32 bytes in all: SALA with every channel set to 1, and
                // QUARTO with every channel set to 2.
                byte[] dois = Encoding.ASCII.GetBytes("SALA    ").Concat(Enumerable.Repeat((byte)1, 8)).Concat(Encoding.ASCII.GetBytes("QUARTO  ")).Concat(Enumerable.Repeat((byte)2, 8)).ToArray();
                // A 20-byte datagram is not a whole number of records and is expected to be
                // dropped.
                central.Send(dois, 20, new IPEndPoint(IPAddress.Loopback, PortaStatus));
                central.Send(dois.Skip(16).ToArray(), 16, new IPEndPoint(IPAddress.Loopback, PortaStatus));
                Assert.True(Espera(2000, () => modulos.GetStatus(1, 7) == 2));
                // By the time the later QUARTO record has been applied, SALA is still 0, which
                // shows the 20-byte datagram changed nothing.
                Assert.Equal(0, modulos.GetStatus(0, 7));
                // The full 32-byte datagram carries both records, so SALA is now updated too.
                central.Send(dois, 32, new IPEndPoint(IPAddress.Loopback, PortaStatus));
                Assert.True(Espera(2000, () => modulos.GetStatus(0, 7) == 1));
                servidor.Monitorar = false;
                // Binding a new client to PortaStatus fails if the port is still held, so this
                // line checks that setting Monitorar to false released it.
                new UdpClient(PortaStatus).Close();
            }
        }
    }
}
