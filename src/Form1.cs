using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Win32;

namespace BkgndImage {
  public class Form1 : System.Windows.Forms.Form {
		public RGdiGraphics mRenderer;

		Bitmap backgroundImage; 
		public string cacheFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		public string imagefolder;
		public Menu MENU ;
		public Modulos[] modulos;
		public int MenuAtual  = 0;
		public int SubMenuAtual = 0;
		public DrarovikXML neocxml;
		public ButtonArray ABotoes;
		public ButtonArrayFB ABotoesFB;
		public CameraArray ACameras;
		public WebArray AWeb;
		public WiFi wifi ;
		public neocmodulos NModulos ;
		public neocsocket NSocket = new neocsocket();
		public Size NScreen;
		Color kTransparentColor = Color.Transparent;
	  

		private DateTime lastTime;

		public Sound som;
		private SampleTcpUdpServer2 sts;
		RegistryKey registryKey;
		myMessageWindow messageWindow;

		private Timer timerwifi;
		private Panel panel2;
		private Panel panel1;

		private System.Windows.Forms.Timer timerFeedBack;

		private System.Windows.Forms.Timer timerkey;

		private System.Windows.Forms.Timer timeron;
		
		Bitmap MakeBitmap(Color color, int width, int height) {
			Bitmap bmp = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(bmp);
			g.FillRectangle(new SolidBrush(color),0,0,bmp.Width, bmp.Height);
			g.Dispose();
			return bmp;
		}		
		public Form1() {
			
			imagefolder = Path.Combine(cacheFolder, "Images");	
			
			mRenderer = new RGdiGraphics(this);

			NScreen.Height = Screen.PrimaryScreen.Bounds.Height;
			NScreen.Width = Screen.PrimaryScreen.Bounds.Width;
			
			IEventos.Log += new IEventos.LogHandler(Logger);
			IEventos.CenaExec += new IEventos.CenaHandler(ExecutaCena);
			IEventos.TelaExec += new IEventos.TelaHandler(ExecutaTela);
			IEventos.IndividualExec += new IEventos.IndividualHandler(ExecutaIndividual);
			IEventos.WifiExec += new IEventos.WifiHandler(ExecutaWifi);
			IEventos.FuncoesExec += new IEventos.FuncoesHandler(ExecutaFuncoes);
						
			InitializeComponent();
	
			
			neocxml = new BkgndImage.DrarovikXML();
			MENU = neocxml.GetMenu();
			NModulos = new neocmodulos();
			NModulos.modulos = neocxml.GetModulos();
			ABotoes = new ButtonArray(this);			
			ACameras = new CameraArray(this);
			ABotoesFB = new ButtonArrayFB(this);
			AWeb = new WebArray(this);
			

			CriarTela(MENU.Menus[MenuAtual].Telas[SubMenuAtual]);
			SetRegistro("neocdir",cacheFolder);

			som = new Sound("neocsom.wav");


			wifi = new WiFi();
			System.Threading.Thread.Sleep(50);
			sts = new SampleTcpUdpServer2(NModulos);
			MaximizaTela();
			System.Threading.Thread.Sleep(50);

			//Inicializa o Temporizador							

			timerwifi.Enabled = true;
			
		}

		/// Clean up any resources being used.
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.

		private void InitializeComponent() {
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.timerwifi = new System.Windows.Forms.Timer();

			this.timerkey = new System.Windows.Forms.Timer();
			this.timeron = new System.Windows.Forms.Timer();
			this.timerFeedBack = new System.Windows.Forms.Timer();
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.White;
			this.panel2.Controls.Add(panel1);
			this.panel2.Location = new System.Drawing.Point(4, 4);
			this.panel2.Size = new System.Drawing.Size(8, 8);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Red;
			this.panel1.Size = new System.Drawing.Size(8, 8);
			// 
			// timerwifi
			// 
			this.timerwifi.Interval = 450;
			this.timerwifi.Tick += new System.EventHandler(this.timerwifi_Tick);
			// 
			// timerkey
			// 
			this.timerkey.Interval = 3000;
			this.timerkey.Tick += new System.EventHandler(this.timerkey_Tick);
			// 
			// timeron
			// 
			this.timeron.Enabled = true;
			this.timeron.Interval = 2500;
			this.timeron.Tick += new System.EventHandler(this.timeron_Tick);
			this.timerFeedBack.Interval = 2000;
			this.timerFeedBack.Tick += new System.EventHandler(this.timerFeedBack_Tick);

			// 
			// Form1
			// 
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(panel2);
			this.Text = "DrarovikData PDA Plus";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);

		}
		#endregion
		
		
		
		[MTAThread]
		static void Main() {
			Application.Run(new Form1());
		}

		protected override void OnPaint(PaintEventArgs e) {
			if (backgroundImage != null)
				e.Graphics.DrawImage(backgroundImage, ClientRectangle, new Rectangle(0,0,backgroundImage.Width, backgroundImage.Height), GraphicsUnit.Pixel);
		}

		public RGdiGraphics Renderer {
			get
			{
				return mRenderer;
			}
			set
			{
				mRenderer = value;
			}
		}


		public void Logger(string s) {
			try {
				wifi = null;
				MessageBox.Show(s, "Sistema");
				Application.Exit();
				this.Close();
			}
			catch(Exception){
				MessageBox.Show(s, "Sistema");
				Application.Exit();
				this.Close();
			}
		}
		
		public void ExecutaCena(int Cena) {
			bool flag = false;
			while (((NSocket.Send((byte) Cena)) < 4)  && ! flag ){
		        if(NSocket.Send((byte)Cena) >= 4){ 
					flag = true;
				}						
			}			
		}
		
		public void ExecutaTela(int Menu, int SubMenu) {
			if (Menu != -1) {
				if (Menu < MENU.Menus.GetLength(0))
				{
					if (SubMenu != -1) {
						if (SubMenu < MENU.Menus[Menu].Telas.GetLength(0))
						{
							MenuAtual = Menu;
							SubMenuAtual = SubMenu;
							CriarTela(MENU.Menus[Menu].Telas[SubMenu]);
						}
					}
				}
			}
		}
		
		public void ExecutaIndividual(string Modulo, int Funcao, int SubFuncao) {
			if (Funcao != -1) {
				bool flag = false;
				while (((NSocket.Send(Modulo, Funcao ,SubFuncao)) < 13)  && ! flag ){
					if(NSocket.Send(Modulo, Funcao ,SubFuncao) >= 13) {
						flag = true;
					}						
				}								
			}
		}

		public void ExecutaFuncoes(Funcao[] Funcoes) {
			if (Funcoes != null) {
				int Funcoecnt = Funcoes.GetLength(0);
				for (int i1 = 0;i1 < Funcoecnt ; i1++) {
					switch (Funcoes[i1].Acao) {
						case 0 : {ExecutaTela(Funcoes[i1].MFuncao,Funcoes[i1].MSubFuncao); break;}
						case 1 : {ExecutaCena(Funcoes[i1].MFuncao); break;}
						case 2 :
							{
								ExecutaIndividual(Funcoes[i1].MModulo,Funcoes[i1].MFuncao,Funcoes[i1].MSubFuncao); 
								break;
							}
					}			
					if ((Funcoecnt >0) && (i1 != (Funcoecnt -1) )) {
						System.Threading.Thread.Sleep(150);
					}			
				}
				if(Funcoecnt > 0 ) {som.PlayS();}			
			}
		}

		public void ExecutaWifi(int Conectado) {
			try {
				switch (Conectado) {
					case 3: {	
						panel1.BackColor = Color.Green;
						panel1.Refresh();
						break;
					}					
					case 2: {
						panel1.BackColor = Color.LightGreen;
						panel1.Refresh();
						break;
					}					
					case 1: {
						panel1.BackColor = Color.LightGreen;
						panel1.Refresh();
						break;}
					case 0: {
						panel1.BackColor = Color.Red;						
						panel1.Refresh();
						break;}
					}					
				}
				catch (Exception){}
			}		

		void CriarTela(Tela tela) {
			ABotoes.ClearAll();
			ABotoesFB.ClearAll();
			ACameras.ClearAll();
			AWeb.ClearAll();
			timerFeedBack.Enabled = false;
			string imagefile;
			if ((tela.Imagem != null) && (tela.Imagem.Length > 4)) {
				imagefile = Path.Combine(imagefolder,tela.Imagem);
				if	(File.Exists(imagefile)) {
					backgroundImage = new Bitmap(imagefile);
				} else {					
					backgroundImage = MakeBitmap(tela.Cor,NScreen.Width,NScreen.Height);
				}
			} else {
					backgroundImage = MakeBitmap(tela.Cor,NScreen.Width,NScreen.Height);
				}
			for (int i = 0;i <  tela.Botoes.GetLength(0) ; i++ ) {
				ImageButton imgBttn = new ImageButton(tela.Botoes[i].Acao,tela.Botoes[i].Continuo);
				imgBttn.Location = new Point(tela.Botoes[i].X,tela.Botoes[i].Y);
				imgBttn.Size = new Size(tela.Botoes[i].Width,tela.Botoes[i].Height);
				if (tela.Botoes[i].Style == 1) {
					imgBttn.Transparente = true;
					imgBttn.ImageButtonUp = mRenderer.CreateNativeBitmap(backgroundImage,new Rectangle(imgBttn.Location.X,imgBttn.Location.Y,imgBttn.Size.Width,imgBttn.Size.Height),false);
				} else {
					imgBttn.Transparente = false;
				}
				if ((tela.Botoes[i].Imagem != null)  && (tela.Botoes[i].Imagem.Length > 4) ) {				
					imagefile = Path.Combine(imagefolder,tela.Botoes[i].Imagem);
					if	(File.Exists(imagefile)) {
						Bitmap imgButtonDown1 = new Bitmap(imagefile);
						imgBttn.ImageButtonDown =
							mRenderer.CreateNativeBitmap(imgButtonDown1, new Rectangle(0,0,imgButtonDown1.Width, imgButtonDown1.Height),true);
					}	
				}					
				imgBttn.Layout = tela.Botoes[i].Layout;
				imgBttn.FonteTamanho = tela.Botoes[i].FontSize;
				imgBttn.MFuncao = tela.Botoes[i].MFuncao;
				imgBttn.MSubFuncao = tela.Botoes[i].MSubFuncao;
				imgBttn.MModulo = tela.Botoes[i].MModulo;
				imgBttn.FonteCor = tela.Botoes[i].FontColor;
				imgBttn.FundoCor = tela.Botoes[i].Cor;
				imgBttn.Text = tela.Botoes[i].Caption;
				imgBttn.Funcoes = tela.Botoes[i].Funcoes;
				ABotoes.AddButton(imgBttn);
			}
			for (int i = 0;i <  tela.Cameras.GetLength(0) ; i++ ) {
				ImageCamera imgcam = new ImageCamera(tela.Cameras[i].URL,tela.Cameras[i].Intervalo,1);
				imgcam.Left = tela.Cameras[i].X;
				imgcam.Top = tela.Cameras[i].Y;
				imgcam.Width = tela.Cameras[i].Width;
				imgcam.Height = tela.Cameras[i].Height;
				ACameras.AddCamera(imgcam);				
			}

			for (int i = 0;i <  tela.Webs.GetLength(0) ; i++ ){
				ImageWeb imgWeb = new ImageWeb(tela.Webs[i].Endereco);
				imgWeb.Left = tela.Webs[i].X;
				imgWeb.Top = tela.Webs[i].Y;
				imgWeb.Width = tela.Webs[i].Width;
				imgWeb.Height = tela.Webs[i].Height;
				imgWeb.Navegar();				
				AWeb.AddWeb(imgWeb);
			}			


			for (int i = 0;i <  tela.BotoesFB.GetLength(0) ; i++ ) {
				ImageButtonFB imgBttnFB = new ImageButtonFB(tela.BotoesFB[i].Acao,tela.BotoesFB[i].Continuo,NModulos);
				imgBttnFB.Location = new Point(tela.BotoesFB[i].X,tela.BotoesFB[i].Y);
				imgBttnFB.Size = new Size(tela.BotoesFB[i].Width,tela.BotoesFB[i].Height);
				if (tela.BotoesFB[i].Style == 1) {
					imgBttnFB.Transparente = true;
					imgBttnFB.ImageButtonUp = mRenderer.CreateNativeBitmap(backgroundImage,new Rectangle(imgBttnFB.Location.X,imgBttnFB.Location.Y,imgBttnFB.Size.Width,imgBttnFB.Size.Height),false);
				} else {
					imgBttnFB.Transparente = false;
				}
				
				
				if ((tela.BotoesFB[i].ImagemOn != null)  && (tela.BotoesFB[i].ImagemOn.Length > 4) ) {				
					imagefile = Path.Combine(imagefolder,tela.BotoesFB[i].ImagemOn);
					if	(File.Exists(imagefile)) {
						Bitmap imgButtonOn = new Bitmap(imagefile);
						imgBttnFB.ImageButtonOn =
							mRenderer.CreateNativeBitmap(imgButtonOn, new Rectangle(0,0,imgButtonOn.Width, imgButtonOn.Height),true);
					}	
				}
					
				if ((tela.BotoesFB[i].ImagemOff != null)  && (tela.BotoesFB[i].ImagemOff.Length > 4) ) {				
					imagefile = Path.Combine(imagefolder,tela.BotoesFB[i].ImagemOff);
					if	(File.Exists(imagefile)) {
						Bitmap imgButtonOff = new Bitmap(imagefile);
						imgBttnFB.ImageButtonOff =
							mRenderer.CreateNativeBitmap(imgButtonOff, new Rectangle(0,0,imgButtonOff.Width, imgButtonOff.Height),true);
					}	
				}
					
				if (tela.BotoesFB[i].FBStyle == 0)				
					imgBttnFB.FeedBack = ImageButtonFB.FeedBackMode.fbTexto;
				else
					if (tela.BotoesFB[i].FBStyle == 1)				
					imgBttnFB.FeedBack = ImageButtonFB.FeedBackMode.fbImagem;
					
				imgBttnFB.Layout = tela.BotoesFB[i].Layout;
				imgBttnFB.FonteTamanho = tela.BotoesFB[i].FontSize;
				imgBttnFB.Modulo = tela.BotoesFB[i].Modulo;
				imgBttnFB.ModuloIdx = NModulos.GetModulo(tela.BotoesFB[i].Modulo); 
				imgBttnFB.Canal = tela.BotoesFB[i].Canal;
				imgBttnFB.FTextoOn = tela.BotoesFB[i].TextoOn;
				imgBttnFB.FTextoOff = tela.BotoesFB[i].TextoOff;
				imgBttnFB.FTipo = tela.BotoesFB[i].Tipo;
				imgBttnFB.FonteCor = tela.BotoesFB[i].FontColor;
				imgBttnFB.FundoCor = tela.BotoesFB[i].Cor;
				imgBttnFB.Text = tela.BotoesFB[i].Caption;				
				imgBttnFB.Funcoes = tela.BotoesFB[i].Funcoes;
				imgBttnFB.Ativar();
				ABotoesFB.AddButtonFB(imgBttnFB);
				timerFeedBack.Enabled = true;
			}
			
			this.Refresh();
		}

		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// checa se o botão "centro" foi pressionado
			if (e.KeyCode == System.Windows.Forms.Keys.Enter) {
				if ((MenuAtual != 0) || (SubMenuAtual != 0 ))
				{
					CriarTela(MENU.Menus[0].Telas[0]);
					MenuAtual = 0;
					SubMenuAtual = 0;
				}
			}
			// checa se o botão "cima" foi pressionado
			else if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				if (SubMenuAtual > 0 )
				{
					SubMenuAtual--;
				}
				else
				{
					SubMenuAtual = MENU.Menus[MenuAtual].Telas.GetLength(0) - 1;
				}
				if (MENU.Menus[MenuAtual].Telas.GetLength(0) > 1 ){ CriarTela(MENU.Menus[MenuAtual].Telas[SubMenuAtual]);	}
			}
				// checa se o botão "baixo" foi pressionado
			else if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				if (SubMenuAtual < MENU.Menus[MenuAtual].Telas.GetLength(0) - 1 )
				{
					SubMenuAtual++;
				}
				else
				{
					SubMenuAtual = 0;
				}
				if (MENU.Menus[MenuAtual].Telas.GetLength(0) > 1 ){ CriarTela(MENU.Menus[MenuAtual].Telas[SubMenuAtual]);	}				
			}
			else if(e.KeyCode == System.Windows.Forms.Keys.Left) {
				timerkey.Enabled = true;
			}
		}

		private void timerwifi_Tick(object sender, System.EventArgs e) {
			TimeSpan decorrido =  System.DateTime.Now.Subtract(lastTime);
			if (decorrido.TotalSeconds > 3) {
				try {
					timerwifi.Enabled = false;
					timeron.Enabled = false;
					wifi.conta = 1;
					panel1.BackColor = Color.Red;
					panel1.Refresh();					
					System.Threading.Thread.Sleep(300);
					wifi.ConectaWiFiOn();
					lastTime = System.DateTime.Now;
					MaximizaTela();
				}
				catch(Exception)
				{
					MessageBox.Show(" ");
				}		
			}
			if (!timerwifi.Enabled) 
			{
				timerwifi.Enabled = true;				
				timeron.Enabled = true;
			}
			lastTime = System.DateTime.Now;			
		}
			
		private void timerkey_Tick(object sender, System.EventArgs e) {
			try {
				timerkey.Enabled		= false;
				timerFeedBack.Enabled	= false;
				timerFeedBack			= null;
				NModulos				= null;
				sts.Monitorar			= false;
				sts						= null;
//Desconections			
				NSocket.FeedBackInit();

//Delete All Objects
				ABotoes.ClearAll();
				ACameras.ClearAll();
				AWeb.ClearAll();
				ABotoesFB.ClearAll();				

				wifi                 = null;
				mRenderer			 = null;
				backgroundImage      = null;
				NSocket				 = null;
				neocxml				 = null;
				ABotoes				 = null;
				ABotoesFB			 = null;
				registryKey			 = null;
				messageWindow		 = null;
				timerwifi			 = null;
				
//Exits
				this.Close();
				Application.Exit();
				this.Dispose(true);
				GC.SuppressFinalize(this);
				GC.ReRegisterForFinalize(this);
			}
			catch(Exception) {
				Application.Exit();
			}
			
		}

		private void Form1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Left) {
				timerkey.Enabled = false;
			}
		}		

		void MaximizaTela() {
			ControlBox = false;
			WindowState = FormWindowState.Maximized;
			Show();
		}

		string GetRegistro(string valueName) {
			registryKey = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey("Software\\Privoro");
			string result;
			if (registryKey.ValueCount == 0) {
				result = "";
			} else {
				result = registryKey.GetValue(valueName).ToString();
			}
			registryKey.Close();
			return result;
		}
		
		void SetRegistro(string valueName, string valueStr) {
			registryKey = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey("Software\\Privoro");
			registryKey.SetValue(valueName,valueStr);
			registryKey.Close();
		}
		
		public void ButtonPressed(int button) {
		}
		private void timeron_Tick(object sender, System.EventArgs e)
		{
			wifi.ConectaWiFiOn();
		}

		private void Form1_Load(object sender, System.EventArgs e)									 
		{

		}

		private void timerFeedBack_Tick(object sender, System.EventArgs e)
		{
			NSocket.FeedBack();			
		}

		public Menu Menus { 
			get => MENU;
		}
	}


	public class myMessageWindow : MessageWindow
	{
		public myMessageWindow(Form1 example)
		{}

		public static void RegisterRecordKey(IntPtr hWnd)
		{}

		public const int WM_HOTKEY = 0x0312;
	}

	public class IEventos{
		public delegate void LogHandler ( string message );
		public delegate int FBHandler(int Modulo,int Canal);
		public delegate void TelaHandler(int Menu,int SubMenu);
		public delegate void CenaHandler(int Cena);
		public delegate void IndividualHandler(string Modulo,int Funcao, int SubFuncao);
		public delegate void WifiHandler(int Conectado);
		public delegate void FuncoesHandler(Funcao[] Funcoes);
		
		public static event FBHandler FBExec;
		
		public static event LogHandler Log;
		
		public static event CenaHandler CenaExec;

		public static event TelaHandler TelaExec;

		public static event IndividualHandler IndividualExec;

		public static event WifiHandler WifiExec;

		public static event FuncoesHandler FuncoesExec;

		
		public static void ExecutaFB(int Modulo,int Canal)
		{
			OnFBExec(Modulo,Canal);
		}
		public static void Process ( string message )
		{
			OnLog(message);
		}
		public static void ExecutaCena(int Cena)
		{
			OnCenaExec(Cena);
		}
		public static void ExecutaTela(int Menu,int SubMenu)
		{
			OnTelaExec(Menu,SubMenu);
		}
		public static void ExecutaIndividual(string Modulo,int Funcao, int SubFuncao)
		{
			OnIndividualExec(Modulo,Funcao,SubFuncao);
		}
		public static void ExecutaWifi(int Conectado)
		{
			OnWifiExec(Conectado);
		}
		public static void ExecutaFuncoes(Funcao[] Funcoes)
		{
			OnFuncoesExec(Funcoes);
		}
		
		
		protected static void OnFBExec( int Modulo,int Canal )
		{
			if ( FBExec != null ) FBExec( Modulo,Canal );
		}
		
		protected static void OnLog ( string message )
		{
			if ( Log != null ) Log ( message );
		}

		protected static void OnWifiExec(int Conectado)
		{
			if ( WifiExec != null ) WifiExec ( Conectado );
		}
		
		protected static void OnFuncoesExec(Funcao[] Funcoes)
		{
			if ( FuncoesExec != null ) FuncoesExec ( Funcoes );
		}		
		
		protected static void OnCenaExec( int Cena )
		{
			if ( CenaExec != null ) CenaExec( Cena );
		}
		protected static void OnTelaExec( int Menu,int SubMenu )
		{
			if ( TelaExec != null ) TelaExec( Menu,SubMenu );
		}
		protected static void OnIndividualExec (string Modulo, int Funcao, int SubFuncao)
		{
			if ( IndividualExec != null ) IndividualExec( Modulo,Funcao,SubFuncao );
		}
	}
}
