/*
 * Helpers shared by the tests: they write a screen.xml from small element builders, open Form1 on
 * it, and drive it by calling its protected handlers through reflection. They also pump its
 * messages until a condition holds, and stand in for the central on the loopback command port.
 * Each Abre must be paired with a Fecha, since Abre records the private fields that Fecha uses to
 * stop the form's timers and status listener. Parallel tests are off because each form binds the
 * one status port and hooks the same static IEventos events.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using BkgndImage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrarovikData.Tests
{
    /// <summary>
    /// Writes screen.xml next to the program, opens Form1 on it, plays the user and the central.
    /// </summary>
    public static class Apoio
    {
        /// <summary>
        /// The folder of the assembly holding Form1; Escreve puts screen.xml there.
        /// </summary>
        public static readonly string Pasta = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
        public static readonly int PortaCentral = Int32.Parse(ConfigurationManager.AppSettings["CentralPorta"]);
        public static readonly int PortaStatus = Int32.Parse(ConfigurationManager.AppSettings["StatusPorta"]);

        /// <summary>
        /// The defaults in padrao are read first, and a pair in atributos with the same name
        /// replaces one, so padrao "a=1 b=2" with atributos "b=5" gives a="1" b="5". Pairs are
        /// split on spaces and on '=', so a value may hold neither.
        /// </summary>
        static string Elemento(string nome, string padrao, string atributos, string filhos)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            foreach (string par in (padrao + " " + atributos).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                a[par.Split('=')[0]] = par.Split('=')[1];
            return "<" + nome + string.Concat(a.Select(p => " " + p.Key + "=\"" + p.Value + "\"")) + ">" + filhos + "</" + nome + ">";
        }

        public static string Botao(string atributos, params string[] acoes)
        {
            return Elemento("BOTAO", "b_caption=B b_acao=0 b_continuo=0 b_tipo=0 b_style=0 b_layout=4 b_left=0 b_top=0 b_width=80 b_height=40 b_colorr=200 b_colorg=200 b_colorb=200 b_fontcolorr=0 b_fontcolorg=0 b_fontcolorb=0 b_fontsize=9 b_funcao=0 b_subfuncao=0 b_modulo=x", atributos, string.Concat(acoes));
        }

        public static string BotaoFB(string atributos)
        {
            return Elemento("BOTAOFB", "bfb_caption=Luz bfb_textoon=Ligado bfb_textoff=Desligado bfb_fbstyle=0 bfb_modulo=SALA bfb_canal=0 bfb_continuo=0 bfb_tipo=0 bfb_style=0 bfb_layout=4 bfb_left=0 bfb_top=50 bfb_width=80 bfb_height=40 bfb_colorr=255 bfb_colorg=255 bfb_colorb=255 bfb_fontcolorr=0 bfb_fontcolorg=0 bfb_fontcolorb=0 bfb_fontsize=9", atributos, "");
        }

        public static string Acao(int acao, int funcao, int subfuncao, string modulo = "x")
        {
            return Elemento("ACOES", "a_tipo=0", "a_acao=" + acao + " a_funcao=" + funcao + " a_subfuncao=" + subfuncao + " a_modulo=" + modulo, "");
        }

        public static string Camera(string url, int intervalo)
        {
            return Elemento("CAMERA", "c_left=100 c_top=0 c_width=40 c_height=30", "c_imagem=" + url + " c_intervalo=" + intervalo, "");
        }

        public static string Web(string url)
        {
            return Elemento("WEB", "w_left=100 w_top=40 w_width=120 w_height=60", "w_endereco=" + url, "");
        }

        public static string Tela(string atributos, params string[] filhos)
        {
            return Elemento("TELA", "j_nome=T j_corr=10 j_corg=20 j_corb=30", atributos, string.Concat(filhos));
        }

        /// <summary>
        /// modulos is a space-separated list of names, each giving one MODULO element; an empty
        /// string gives an empty MODULOS element.
        /// </summary>
        public static void Escreve(string modulos, params string[] telas)
        {
            File.WriteAllText(Path.Combine(Pasta, "screen.xml"), "<INTERFACE><MENU menu_nome=\"M\">" + string.Concat(telas) + "</MENU><MODULOS>"
                + string.Concat(modulos.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(m => "<MODULO modulo_nome=\"" + m + "\"/>")) + "</MODULOS></INTERFACE>");
        }

        /// <summary>
        /// Each open form's private instance fields, read right after its constructor; Fecha sees
        /// only the values the constructor left there.
        /// </summary>
        static readonly Dictionary<Form1, List<object>> campos = new Dictionary<Form1, List<object>>();

        public static Form1 Abre(string modulos, params string[] telas)
        {
            Escreve(modulos, telas);
            Form1 form = new Form1();
            campos[form] = typeof(Form1).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(f => f.GetValue(form)).ToList();
            // Lets the messages queued by the constructor run for 100 ms before the test goes on.
            Espera(100);
            return form;
        }

        /// <summary>
        /// Leaves nothing of the form that could answer another test: its static event handlers,
        /// its timers and its status port.
        /// </summary>
        public static void Fecha(Form1 form)
        {
            // These events are static, so without this the disposed form would stay reachable and
            // would still handle events raised by a later test.
            IEventos.Log -= form.Logger;
            IEventos.CenaExec -= form.ExecutaCena;
            IEventos.TelaExec -= form.ExecutaTela;
            IEventos.IndividualExec -= form.ExecutaIndividual;
            IEventos.WifiExec -= form.ExecutaWifi;
            IEventos.FuncoesExec -= form.ExecutaFuncoes;
            foreach (object valor in campos[form])
            {
                if (valor is Timer) ((Timer)valor).Dispose();
                // Closing the status server frees the status port for the next form.
                if (valor is SampleTcpUdpServer2) ((SampleTcpUdpServer2)valor).Monitorar = false;
            }
            campos.Remove(form);
            form.Dispose();
        }

        /// <summary>
        /// Pumps the form's messages for ms milliseconds, or until ate holds.
        /// </summary>
        public static bool Espera(int ms, Func<bool> ate = null)
        {
            // Returns true once ate holds after a round of messages, false when ms has passed; an
            // ms of 0 or less returns false without pumping.
            DateTime fim = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fim)
            {
                Application.DoEvents();
                if ((ate != null) && ate()) return true;
                System.Threading.Thread.Sleep(20);
            }
            return false;
        }

        public static void Chama(object alvo, string metodo, params object[] argumentos)
        {
            // The runtime type is searched, which also finds protected methods of base classes
            // such as Control.OnClick; an exception thrown by the method arrives wrapped in
            // TargetInvocationException.
            alvo.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(alvo, argumentos);
        }

        public static void Clique(Control botao)
        {
            Chama(botao, "OnClick", EventArgs.Empty);
        }

        public static void Tecla(Form1 form, Keys tecla, bool solta = true)
        {
            Chama(form, "OnKeyDown", new KeyEventArgs(tecla));
            // With solta false the key stays held, with no OnKeyUp.
            if (solta) Chama(form, "OnKeyUp", new KeyEventArgs(tecla));
        }

        public static List<T> Controles<T>(Form1 form)
        {
            return form.Controls.OfType<T>().ToList();
        }

        public static Color Pixel(Control c)
        {
            using (Bitmap bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
                // The centre pixel, (20, 15) for a 40 by 30 camera, tells the tests which picture
                // is shown.
                return bmp.GetPixel(c.Width / 2, c.Height / 2);
            }
        }

        public static UdpClient Central()
        {
            // A test bound here receives what the form sends to the command port; the 3 s timeout
            // makes Recebe throw SocketException instead of waiting for ever.
            UdpClient central = new UdpClient(new IPEndPoint(IPAddress.Loopback, PortaCentral));
            central.Client.ReceiveTimeout = 3000;
            return central;
        }

        public static byte[] Recebe(UdpClient central)
        {
            IPEndPoint remoto = null;
            return central.Receive(ref remoto);
        }
    }
}
