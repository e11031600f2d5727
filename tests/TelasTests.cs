/*
 * Tests how Form1 builds and navigates screens from the definition written by the Apoio helpers.
 * They cover button colors, fonts and layout, backgrounds painted behind transparent buttons, and
 * moving between screens by action, by ExecutaTela and by the arrow and Enter keys. They also
 * cover repeating actions while a button is held, closing the program by holding Left, and the
 * network indicator. Other tests check DrarovikXML's parsing and its log messages, and WiFi's
 * retry behavior. Many tests write into the shared Pasta folder and subscribe to the static
 * IEventos handlers, so each one removes its handler in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using BkgndImage;
using Xunit;
using static DrarovikData.Tests.Apoio;

namespace DrarovikData.Tests
{
    public class TelasTests
    {
        [Fact]
        public void InicioMostraAPrimeiraTelaComSeusBotoesEGuardaAPasta()
        {
            // The first screen sets the background color 10,20,30. The second screen's button must
            // not appear until that screen is opened.
            Form1 form = Abre("", Tela("j_corr=10 j_corg=20 j_corb=30",
                Botao("b_caption=Sala b_colorr=1 b_colorg=2 b_colorb=3 b_fontsize=14 b_layout=2"),
                Botao("b_caption=Fundo b_style=1 b_left=100 b_top=100")), Tela("", Botao("b_caption=Outra")));
            try
            {
                ImageButton sala = Controles<ImageButton>(form).Single(b => b.Text == "Sala");
                // The b_colorr, b_colorg and b_colorb values together become the button's
                // FundoCor.
                Assert.Equal(Color.FromArgb(1, 2, 3), sala.FundoCor);
                Assert.Equal(14, sala.FonteTamanho);
                Assert.Equal(2, sala.Layout);
                ImageButton fundo = Controles<ImageButton>(form).Single(b => b.Text == "Fundo");
                Assert.True(fundo.Transparente);
                // A style-1 button is transparent. Its up image is painted from the screen
                // background, so an inner pixel has the screen color 10,20,30.
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Bitmap)fundo.ImageButtonUp).GetPixel(5, 5).ToArgb());
                // Only the buttons of the first screen are created at start.
                Assert.Equal(2, Controles<ImageButton>(form).Count);
                // Opening the form stores the Pasta folder in the registry value neocdir read
                // here.
                Assert.Equal(Pasta, Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Privoro").GetValue("neocdir"));
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void FundoDaTelaVemDeImagesQuandoAImagemExiste()
        {
            // A 300x300 image filled with one color is saved as the first screen's background.
            Directory.CreateDirectory(Path.Combine(Pasta, "Images"));
            using (Bitmap bmp = new Bitmap(300, 300))
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(200, 100, 50));
                bmp.Save(Path.Combine(Pasta, "Images", "fundo.png"));
            }
            Form1 form = Abre("", Tela("j_imagem=fundo.png", Botao("b_style=1 b_caption=Com")), Tela("j_imagem=falta.png", Botao("b_style=1 b_caption=Sem")));
            try
            {
                // The transparent button on the first screen copies its pixels from that image.
                Assert.Equal(Color.FromArgb(200, 100, 50).ToArgb(), ((Bitmap)Controles<ImageButton>(form)[0].ImageButtonUp).GetPixel(5, 5).ToArgb());
                // The second screen names an image that does not exist. It falls back to a plain
                // color, which this test expects to be 10,20,30 when no j_cor attributes are
                // given.
                form.ExecutaTela(0, 1);
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Bitmap)Controles<ImageButton>(form)[0].ImageButtonUp).GetPixel(5, 5).ToArgb());
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void DrarovikXMLLeTelasComponentesEModulos()
        {
            // XML comments are placed before the screens and inside a button, and the parser must
            // skip both.
            Escreve("SALA COZINHA", "<!-- telas -->", Tela("j_nome=Inicio",
                Botao("b_caption=B1 b_funcao=4 b_modulo=SALA", "<!-- nota -->", Acao(2, 3, 1, "SALA")),
                BotaoFB("bfb_canal=5"), Camera("http://127.0.0.1:1/c", 700), Web("http://127.0.0.1:1/w")));
            DrarovikXML xml = new DrarovikXML();
            Tela tela = Assert.Single(xml.GetMenu().Menus[0].Telas);
            Assert.Equal("Inicio", tela.Nome);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { tela.Botoes.Length, tela.BotoesFB.Length, tela.Cameras.Length, tela.Webs.Length });
            Assert.Equal(4, tela.Botoes[0].MFuncao);
            Funcao acao = Assert.Single(tela.Botoes[0].Funcoes);
            // Acao fills the fields in this order: the action kind, MFuncao, MSubFuncao and
            // MModulo.
            Assert.Equal(new object[] { 2, 3, 1, "SALA" }, new object[] { acao.Acao, acao.MFuncao, acao.MSubFuncao, acao.MModulo });
            Assert.Equal(5, tela.BotoesFB[0].Canal);
            Assert.Equal(700, tela.Cameras[0].Intervalo);
            Assert.Equal("http://127.0.0.1:1/w", tela.Webs[0].Endereco);
            Assert.Equal(new[] { "SALA", "COZINHA" }, xml.GetModulos().Select(m => m.Nome));
            // Each module listed in the definition starts with eight zero channels.
            Assert.All(xml.GetModulos(), m => Assert.Equal(new byte[8], m.Canal));
        }

        [Fact]
        public void DrarovikXMLAvisaDoArquivoQueFaltaEDoQueTemErro()
        {
            string recebida = null;
            // This handler keeps only the most recent log message.
            IEventos.LogHandler aviso = m => recebida = m;
            IEventos.Log += aviso;
            try
            {
                // With screen.xml deleted, the menu list comes back empty and a warning is logged.
                File.Delete(Path.Combine(Pasta, "screen.xml"));
                Assert.Empty(new DrarovikXML().GetMenu().Menus);
                Assert.Equal("Arquivo da interface não encontrado", recebida);
                // A non-numeric color value makes loading fail. The failure is reported through
                // the log, not thrown.
                Escreve("", Tela("j_corr=abc"));
                new DrarovikXML();
                Assert.Equal("Erro processando as informações das telas.", recebida);
            }
            finally { IEventos.Log -= aviso; }
        }

        [Fact]
        public void BotaoDeTelaAbreATelaEOsNumerosForaDoLimiteSaoIgnorados()
        {
            // Action kind 0 with values 0 and 1 opens screen 1 of menu 0.
            Form1 form = Abre("", Tela("", Botao("b_caption=Ir", Acao(0, 0, 1))), Tela("", Botao("b_caption=Segunda")));
            try
            {
                Clique(Controles<ImageButton>(form)[0]);
                Assert.Equal(new[] { 0, 1 }, new[] { form.MenuAtual, form.SubMenuAtual });
                Assert.Equal("Segunda", Controles<ImageButton>(form).Single().Text);
                // There is no menu 1, no screen 2, and negative numbers are out of range. Each of
                // these calls must leave the current screen as it is.
                form.ExecutaTela(1, 0);
                form.ExecutaTela(0, 2);
                form.ExecutaTela(-1, 0);
                form.ExecutaTela(0, -1);
                Assert.Equal(new[] { 0, 1 }, new[] { form.MenuAtual, form.SubMenuAtual });
                Assert.Equal("Segunda", Controles<ImageButton>(form).Single().Text);
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void BotaoComVariasAcoesAsExecutaEmOrdem()
        {
            using (var central = Central())
            {
                // Three actions are sent in the order given. Byte 2 of each frame is either the
                // first letter of the module name or the scene number.
                Form1 form = Abre("", Tela("", Botao("", Acao(2, 1, 1, "A"), Acao(1, 9, 0), Acao(2, 2, 2, "B"))));
                try
                {
                    Clique(Controles<ImageButton>(form)[0]);
                    Assert.Equal((byte)'A', Recebe(central)[2]);
                    Assert.Equal(9, Recebe(central)[2]);
                    Assert.Equal((byte)'B', Recebe(central)[2]);
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void BotaoContinuoRepeteAsAcoesEnquantoPressionado()
        {
            using (var central = Central())
            {
                Form1 form = Abre("", Tela("", Botao("b_continuo=1", Acao(1, 7, 0))));
                try
                {
                    ImageButton botao = Controles<ImageButton>(form)[0];
                    // The mouse handlers are called directly, so the button stays pressed between
                    // the down and up events.
                    Chama(botao, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Espera(1300);
                    Chama(botao, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    int enviados = 0;
                    while (central.Available > 0) { Recebe(central); enviados++; }
                    // A press held for 1.3 s should give two or three frames. The range allows for
                    // differences in timer timing.
                    Assert.InRange(enviados, 2, 3);
                    Espera(700);
                    // Once the button is released, no further frame may arrive.
                    Assert.Equal(0, central.Available);
                }
                finally { Fecha(form); }
            }
        }

        [Fact]
        public void TeclasVoltamAoInicioEPassamPelasTelasDoMenu()
        {
            // Three screens: the second holds one control of each kind, and the third is empty.
            Form1 form = Abre("SALA", Tela("", Botao("")), Tela("", BotaoFB(""), Camera("http://127.0.0.1:1/c", 500), Web("http://127.0.0.1:1/")), Tela(""));
            try
            {
                Tecla(form, Keys.Down);
                Assert.Equal(1, form.SubMenuAtual);
                // On the second screen, no control can be selected even though it holds several.
                Assert.False(form.SelectNextControl(null, true, true, true, true));
                Tecla(form, Keys.Down);
                // Down from the last screen wraps back to screen 0.
                Tecla(form, Keys.Down);
                Assert.Equal(0, form.SubMenuAtual);
                Assert.False(form.SelectNextControl(null, true, true, true, true));
                // Up from screen 0 wraps to the last screen.
                Tecla(form, Keys.Up);
                Assert.Equal(2, form.SubMenuAtual);
                // Enter always returns to the first screen, whose single button is created again.
                Tecla(form, Keys.Enter);
                Assert.Equal(0, form.SubMenuAtual);
                Assert.Single(Controles<ImageButton>(form));
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void EsquerdaPresaPorTresSegundosFechaOPrograma()
        {
            Form1 form = Abre("", Tela("", Botao("")));
            try
            {
                // Left is pressed without being released. Holding it for 1.5 s and then releasing
                // must not close the form.
                Tecla(form, Keys.Left, false);
                Espera(1500);
                Tecla(form, Keys.Left);
                Espera(2000);
                Assert.False(form.IsDisposed);
                Tecla(form, Keys.Left, false);
                // A second hold with no release closes the form within 4 s.
                Assert.True(Espera(4000, () => form.IsDisposed));
                // Closing the form must also free the status port, or this bind would fail.
                new System.Net.Sockets.UdpClient(PortaStatus).Close();
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void QuadradoDaRedeFicaVerdeComEnderecoForaDoLoopback()
        {
            // The expected result is true when any interface has a unicast address outside
            // loopback.
            bool rede = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Any(a => !IPAddress.IsLoopback(a.Address));
            Form1 form = Abre("", Tela(""));
            try
            {
                Panel quadrado = (Panel)Controles<Panel>(form).Single().Controls[0];
                // Espera reports whether the square left red within 5 s, and that must match
                // whether such an address exists.
                Assert.True(Espera(5000, () => quadrado.BackColor != Color.Red) == rede);
                Assert.Equal(rede ? Color.Green : Color.Red, quadrado.BackColor);
            }
            finally { Fecha(form); }
        }

        [Fact]
        public void LigacaoDaRedeTentaDeNovoEmCadaChamadaDepoisDeFalhas()
        {
            WiFi wifi = new WiFi();
            // The first call meets 31 failures in a row. Afterwards falhas and chamadas are reset,
            // so the second call fails once and then succeeds.
            int falhas = 31, chamadas = 0, avisos = 0;
            IEventos.WifiHandler falha = c => { chamadas++; if (falhas-- > 0) throw new InvalidOperationException(); };
            IEventos.LogHandler aviso = m => avisos++;
            IEventos.WifiExec += falha;
            IEventos.Log += aviso;
            try
            {
                wifi.ConectaWiFiOn();
                falhas = 1; chamadas = 0;
                wifi.ConectaWiFiOn();
                // Across both calls exactly one warning is logged, and the second call is
                // attempted twice. Earlier failures therefore do not stop later calls from trying
                // again.
                Assert.Equal(new[] { 1, 2 }, new[] { avisos, chamadas });
            }
            finally { IEventos.WifiExec -= falha; IEventos.Log -= aviso; }
        }
    }
}
