/*
 * Reads screen.xml from the executable's folder into a tree of value structs: menus hold screens
 * (Tela), and each screen holds buttons, status buttons, cameras and web views, with each button
 * holding its ACOES list. AtualizaArquivo does the whole load; the constructor calls it once, and
 * a later call rebuilds MENU and MODULOS with new arrays. Each screen's children are walked twice,
 * first to count each element kind so the arrays are sized exactly, then to fill them. Module
 * names come from the MODULO elements. A missing file or any parse failure is reported through
 * IEventos.Process instead of thrown.
 */
using System;
using System.Xml;

namespace BkgndImage
{
    /// <summary>
    /// Top-level result of DrarovikXML: one NMenus entry per MENU element in screen.xml.
    /// </summary>
    public struct Menu
    {
        /// <summary>
        /// One entry per MENU element, in document order; an empty array when the file is missing
        /// or holds no MENU elements.
        /// </summary>
        public NMenus[] Menus;
    }

    /// <summary>
    /// One screen, built from one child element of a MENU; its four arrays are sized to the counts
    /// of its BOTAO, BOTAOFB, CAMERA and WEB children.
    /// </summary>
    public struct Tela
    {
        /// <summary>
        /// Set from j_imagem only when that attribute is present, otherwise left null.
        /// </summary>
        public string Imagem;
        public string Nome;
        /// <summary>
        /// Built from j_corr, j_corg and j_corb, each of which must be 0 to 255.
        /// </summary>
        public System.Drawing.Color Cor;
        public Botao[] Botoes;
        public Camera[] Cameras;
        public BotaoFB[] BotoesFB;
        public Web[] Webs;
    }

    /// <summary>
    /// Filled from a WEB element's w_endereco, w_left, w_top, w_height and w_width attributes.
    /// </summary>
    public struct Web
    {
        public int X;
        public int Y;
        public int Height;
        public int Width;
        public string Endereco;
    }
	
    /// <summary>
    /// Filled from a CAMERA element; URL comes from c_imagem and Intervalo from c_intervalo.
    /// </summary>
    public struct Camera
    {
        public string URL;
        public int X;
        public int Y;
        public int Height;
        public int Width;
        public int Intervalo;
    }

    /// <summary>
    /// One ACOES child of a button, kept in document order; the parser sets Acao, MFuncao,
    /// MSubFuncao, MModulo and Tipo from the a_ attributes, and Continuo stays 0.
    /// </summary>
    public struct Funcao
    {
        public int MFuncao;
        public int MSubFuncao;
        public string MModulo;
        public int Continuo;
        public int Tipo;
        public int Acao;
    }

    /// <summary>
    /// Status button. Its Funcoes array holds its ACOES children in order.
    /// </summary>
    public struct BotaoFB
    {
        //Datafeed
        public string Modulo;
        public int Canal;
        public int Continuo;
        public int ModuloIdx;

        /// <summary>
        /// ImagemOn and ImagemOff come from the optional bfb_imagemon and bfb_imagemoff and stay
        /// null when absent; the two texts are required.
        /// </summary>
        public string ImagemOn;
        public string ImagemOff;
        public string TextoOn;
        public string TextoOff;
        public int FBStyle;


        //Funções básicas do Botão da Interface.
        public string Caption;
        public int Tipo;
        public int Acao;
        public int X;
        public int Y;
        public int Height;
        public int Width;
        public int Style;
        public int Layout;
        public System.Drawing.Color Cor;
        public System.Drawing.Color FontColor;
        public int FontSize;
        public String Fonte;
        public Funcao[] Funcoes;
    }

    /// <summary>
    /// Plain button. MFuncao, MSubFuncao and MModulo hold the button's own action; Funcoes holds
    /// any extra ACOES children, in order, as in BotaoFB.
    /// </summary>
    public struct Botao
    {
        //Modulos_Funcoes
        public int MFuncao;
        public int MSubFuncao;
        public string MModulo;

        /// <summary>
        /// Read from the required b_continuo attribute.
        /// </summary>
        public int Continuo;


        //Funções básicas do Botão da Interface.
        public string Caption;
        public int Tipo;
        public int Acao;
        public int X;
        public int Y;
        public int Height;
        public int Width;
        public int Style;
        public int Layout;
        public System.Drawing.Color Cor;
        public System.Drawing.Color FontColor;
        public int FontSize;
        /// <summary>
        /// Optional b_imagem; null when the attribute is absent.
        /// </summary>
        public string Imagem;
        public string Fonte;
        public Funcao[] Funcoes;
    }

    /// <summary>
    /// Nome comes from menu_nome; Telas holds one entry per child element of the MENU.
    /// </summary>
    public struct NMenus
    {
        public string Nome;
        public Tela[] Telas;
    }

    public class DrarovikXML{
        
        /// <summary>
        /// Node lists used as scratch space while AtualizaArquivo walks the document; each is
        /// overwritten on every pass of its loop, so only the data copied into MENU and MODULOS
        /// lasts.
        /// </summary>
        private XmlNodeList XMenu;
        private XmlNodeList XTelas;
        private XmlNodeList XBotoes;
        private XmlNodeList XFuncoes;
        private XmlNodeList XModulos;
        
        /// <summary>
        /// MENU holds the parsed screens and MODULOS the module list; each AtualizaArquivo assigns
        /// both fresh arrays.
        /// </summary>
        private Menu MENU;
        private Modulos[] MODULOS;

        private string startUpLocation;

        /// <summary>
        /// Menu is a struct, so the caller gets a copy, but its Menus array is shared; a later
        /// AtualizaArquivo assigns a new array and leaves copies taken earlier pointing at the old
        /// one.
        /// </summary>
        public Menu GetMenu(){
            return MENU;
        }

        /// <summary>
        /// Returns the array itself, so changes a caller makes to its elements, such as Canal
        /// bytes, are seen by every later caller until the next AtualizaArquivo replaces it; null
        /// if the first load failed before the module section.
        /// </summary>
        public Modulos[] GetModulos()
        {
            return MODULOS;
        }

        /// <summary>
        /// Location gives the folder of the running assembly, so screen.xml must sit next to the
        /// executable.
        /// </summary>
        public DrarovikXML()
        {
            startUpLocation = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Loads at once, so GetMenu and GetModulos hold data as soon as the object exists.
            AtualizaArquivo();
        }

        /// <summary>
        /// Rebuilds MENU and MODULOS from screen.xml. A failure part-way keeps the partial result:
        /// a bad number in a button of the second screen leaves the first screen filled, the second
        /// partly filled, later screens as default entries with null names and arrays, and MODULOS
        /// as it was before the call.
        /// </summary>
        public void AtualizaArquivo()
        {
            try
            {
                // The existence check and the load both refer to screen.xml in startUpLocation;
                // the load goes through a file URI.
                string url = "file://" + this.startUpLocation + "/screen.xml";
                XmlDocument xdoc = new XmlDocument();

                // When the file is missing, xdoc stays empty and the load goes on with no MENU or
                // MODULO elements, so Menus and MODULOS become empty arrays.
                if (System.IO.File.Exists(System.IO.Path.Combine(startUpLocation, "screen.xml")))
                    xdoc.Load(url);
                else

                    IEventos.Process("Arquivo da interface não encontrado");
                // GetElementsByTagName finds MENU elements at any depth, in document order.
                this.XMenu = xdoc.GetElementsByTagName("MENU");

                //Carregando informações
                #region "Carregando informações"

                #region "MENUS"

                this.MENU.Menus = new NMenus[this.XMenu.Count];
                // Attributes are read by name, so their order in the XML does not matter; a
                // missing required attribute makes GetNamedItem return null, reading Value then
                // throws, and the load ends in the catch below.
                for (int i = 0; i < XMenu.Count; i++)
                {
                    // menu_nome is required on every MENU.
                    this.MENU.Menus[i].Nome = XMenu[i].Attributes.GetNamedItem("menu_nome").Value;
                    // Every child element is read as a screen; comments are skipped.
                    this.XTelas = this.XMenu[i].SelectNodes("*");
                    this.MENU.Menus[i].Telas = new Tela[XTelas.Count];
                    for (int j = 0; j < this.XTelas.Count; j++)
                    {
                        // j_nome and the three colour attributes are required; j_imagem is
                        // optional.
                        this.MENU.Menus[i].Telas[j].Nome = this.XTelas[j].Attributes.GetNamedItem("j_nome").Value;
                        if (this.XTelas[j].Attributes.GetNamedItem("j_imagem") != null)
                            this.MENU.Menus[i].Telas[j].Imagem = this.XTelas[j].Attributes.GetNamedItem("j_imagem").Value;
                        // Color.FromArgb with three ints takes red, green and blue in 0 to 255; a
                        // value such as 300 throws ArgumentException and ends the load.
                        this.MENU.Menus[i].Telas[j].Cor = System.Drawing.Color.FromArgb(Int32.Parse(this.XTelas[j].Attributes.GetNamedItem("j_corr").Value), Int32.Parse(this.XTelas[j].Attributes.GetNamedItem("j_corg").Value), Int32.Parse(this.XTelas[j].Attributes.GetNamedItem("j_corb").Value));
                        // ChildNodes also returns text and comment nodes; their names match none
                        // of the four element names, so the count and fill loops skip them, as
                        // they skip any other element name.
                        this.XBotoes = this.XTelas[j].ChildNodes;
                        int cBotoes = 0;
                        int cBotoesFB = 0;
                        int cCameras = 0;
                        int cWeb = 0;

                        //CARREGANDO BOTÕES E COMPONENTES DA TELA
                        #region "CARREGANDO BOTÕES E COMPONENTES DA TELA"
                        //Conta a quantidade de botões e botões FB para poder redimensionar o Array no XML.
                        for (int k = 0; k < XBotoes.Count; k++)
                            if (XBotoes[k].Name == "BOTAO") cBotoes++;
                            else if (XBotoes[k].Name == "CAMERA") cCameras++;
                            else if (XBotoes[k].Name == "BOTAOFB") cBotoesFB++;
                            else if (XBotoes[k].Name == "WEB") cWeb++;

                        // Example: children BOTAO, WEB, BOTAO give Botoes length 2 and Webs length
                        // 1; the fill pass then writes Botoes[0], Webs[0], Botoes[1].
                        this.MENU.Menus[i].Telas[j].Botoes = new Botao[cBotoes];
                        this.MENU.Menus[i].Telas[j].Cameras = new Camera[cCameras];
                        this.MENU.Menus[i].Telas[j].BotoesFB = new BotaoFB[cBotoesFB];
                        this.MENU.Menus[i].Telas[j].Webs = new Web[cWeb];


                        // The counters now become write indices for the fill pass; without this
                        // reset the first write would land past the end of each array.
                        cBotoes = 0; cCameras = 0; cBotoesFB = 0; cWeb = 0;

                        for (int k = 0; k < XBotoes.Count; k++)
                            if (XBotoes[k].Name == "BOTAO")
                            {//Se for botão, resgata informações.
                                // Every b_ attribute here is required except b_imagem.
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Acao = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_acao").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Caption = XBotoes[k].Attributes.GetNamedItem("b_caption").Value;
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Continuo = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_continuo").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Cor = System.Drawing.Color.FromArgb(Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_colorr").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_colorg").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_colorb").Value));
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].FontColor = System.Drawing.Color.FromArgb(Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_fontcolorr").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_fontcolorg").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_fontcolorb").Value));
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].FontSize = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_fontsize").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Height = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_height").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Layout = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_layout").Value);
                                // MFuncao, MModulo and MSubFuncao hold the button's own action
                                // from b_funcao, b_modulo and b_subfuncao; the ACOES children go
                                // to Funcoes.
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].MFuncao = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_funcao").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].MModulo = XBotoes[k].Attributes.GetNamedItem("b_modulo").Value;
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].MSubFuncao = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_subfuncao").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Style = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_style").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Tipo = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_tipo").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Width = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_width").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].X = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_left").Value);
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Y = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("b_top").Value);
                                if (XBotoes[k].Attributes.GetNamedItem("b_imagem") != null)
                                    this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Imagem = XBotoes[k].Attributes.GetNamedItem("b_imagem").Value;

                                // SelectNodes("ACOES") takes only direct ACOES children, in
                                // document order; a button with none gets an empty Funcoes array,
                                // not null.
                                this.XFuncoes = XBotoes[k].SelectNodes("ACOES");
                                this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes = new Funcao[XFuncoes.Count];
                                for (int l = 0; l < XFuncoes.Count; l++)
                                    {
                                        // Each ACOES needs a_acao, a_funcao, a_subfuncao, a_modulo
                                        // and a_tipo.
                                        this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes[l].Acao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_acao").Value);
                                        this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes[l].MFuncao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_funcao").Value);
                                        this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes[l].MSubFuncao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_subfuncao").Value);
                                        this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes[l].MModulo = XFuncoes[l].Attributes.GetNamedItem("a_modulo").Value;
                                        this.MENU.Menus[i].Telas[j].Botoes[cBotoes].Funcoes[l].Tipo = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_tipo").Value);
                                    }

                                // Advanced only after the button is fully read, so the write index
                                // stays within the size counted in the first pass.
                                cBotoes++;
                            }
                            else if (XBotoes[k].Name == "CAMERA")
                            {
                                // The camera's URL is taken from the c_imagem attribute; all six
                                // c_ attributes are required.
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].URL = XBotoes[k].Attributes.GetNamedItem("c_imagem").Value;
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].X = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("c_left").Value);
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].Y = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("c_top").Value);
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].Height = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("c_height").Value);
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].Width = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("c_width").Value);
                                this.MENU.Menus[i].Telas[j].Cameras[cCameras].Intervalo = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("c_intervalo").Value);
                                cCameras++;
                            }
                            else if (XBotoes[k].Name == "BOTAOFB")
                            {
                                // All bfb_ attributes except bfb_imagemon and bfb_imagemoff are
                                // required.
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Caption = XBotoes[k].Attributes.GetNamedItem("bfb_caption").Value;
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].TextoOn = XBotoes[k].Attributes.GetNamedItem("bfb_textoon").Value;
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].TextoOff = XBotoes[k].Attributes.GetNamedItem("bfb_textoff").Value;
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].FBStyle = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_fbstyle").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Modulo = XBotoes[k].Attributes.GetNamedItem("bfb_modulo").Value;
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Canal = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_canal").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Continuo = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_continuo").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Cor = System.Drawing.Color.FromArgb(Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_colorr").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_colorg").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_colorb").Value));
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].FontColor = System.Drawing.Color.FromArgb(Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_fontcolorr").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_fontcolorg").Value), Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_fontcolorb").Value));
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].FontSize = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_fontsize").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Height = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_height").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Layout = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_layout").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Style = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_style").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Tipo = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_tipo").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Width = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_width").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].X = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_left").Value);
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Y = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("bfb_top").Value);
                                if (XBotoes[k].Attributes.GetNamedItem("bfb_imagemon") != null)
                                    this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].ImagemOn = XBotoes[k].Attributes.GetNamedItem("bfb_imagemon").Value;
                                if (XBotoes[k].Attributes.GetNamedItem("bfb_imagemoff") != null)
                                    this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].ImagemOff = XBotoes[k].Attributes.GetNamedItem("bfb_imagemoff").Value;

                                // Same ACOES handling as for BOTAO, with the same required a_
                                // attributes.
                                this.XFuncoes = XBotoes[k].SelectNodes("ACOES");
                                this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes = new Funcao[XFuncoes.Count];
                                for (int l = 0; l < XFuncoes.Count; l++)
                                    {
                                        this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes[l].Acao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_acao").Value);
                                        this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes[l].MFuncao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_funcao").Value);
                                        this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes[l].MSubFuncao = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_subfuncao").Value);
                                        this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes[l].MModulo = XFuncoes[l].Attributes.GetNamedItem("a_modulo").Value;
                                        this.MENU.Menus[i].Telas[j].BotoesFB[cBotoesFB].Funcoes[l].Tipo = Int32.Parse(XFuncoes[l].Attributes.GetNamedItem("a_tipo").Value);
                                    }

                                cBotoesFB++;
                            }
                            else if (XBotoes[k].Name == "WEB")
                            {
                                // All five w_ attributes are required; w_endereco is kept as text.
                                this.MENU.Menus[i].Telas[j].Webs[cWeb].Endereco = XBotoes[k].Attributes.GetNamedItem("w_endereco").Value;
                                this.MENU.Menus[i].Telas[j].Webs[cWeb].X = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("w_left").Value);
                                this.MENU.Menus[i].Telas[j].Webs[cWeb].Y = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("w_top").Value);
                                this.MENU.Menus[i].Telas[j].Webs[cWeb].Height = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("w_height").Value);
                                this.MENU.Menus[i].Telas[j].Webs[cWeb].Width = Int32.Parse(XBotoes[k].Attributes.GetNamedItem("w_width").Value);
                                cWeb++;
                            }
                        #endregion


                    }
                }
                #endregion

                #region "MODULOS"
                // MODULO elements are collected from anywhere in the document, not only from
                // inside a MENU; each gives one Modulos entry in document order.
                this.XModulos = xdoc.GetElementsByTagName("MODULO");
                this.MODULOS = new Modulos[this.XModulos.Count];
                for (int i = 0; i < this.XModulos.Count; i++)
                {
                    this.MODULOS[i].Nome = this.XModulos[i].Attributes.GetNamedItem("modulo_nome").Value;
                    // Each module gets eight zeroed channel bytes; the XML supplies only the name.
                    this.MODULOS[i].Canal = new byte[8];
                }
                #endregion

                #endregion

            }
            catch (Exception)
            {
               
                    // Catches every failure above, from an XML load error to a missing attribute
                    // or a bad number, reports one message and returns without rethrowing.
                    IEventos.Process("Erro processando as informações das telas.");
                
            }

        }
    }
}
