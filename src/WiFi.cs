using System;
using OpenNETCF.Net;
using System.Net;
using System.Net.NetworkInformation;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace BkgndImage
{
    public class WiFi
    {
        private ConnectionManager connMgr;
        private Adapter m_wifiAdapter;
        private string Rede;

        private DestinationInfoCollection destColl;
        private IPAddress localIPAddress;
        private IPHostEntry localHost;


        public int conta=0;

        public WiFi()
        {
            localHost = Dns.GetHostByName(Dns.GetHostName());
        }



        /// <summary>
        /// Connected while any of the host's addresses is not a loopback address.
        /// </summary>
        public bool Conectado() {
            return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.GetIPProperties().UnicastAddresses.Any(a => !IPAddress.IsLoopback(a.Address)));
        }

        public void ConectaWiFi(){
            try 
            {
                // Polls up to about 16 times, 200 ms apart, so it gives up after roughly 3
                // seconds.
                for (int i=0; !Conectado() && i <= 15; Thread.Sleep(200) ) { i++; }
                if (Conectado()) 
                    IEventos.ExecutaWifi(3);
                else
                    IEventos.ExecutaWifi(0);

            
            }
            catch (System.Exception) 
            {
                IEventos.Process("Ative a rede Wifi do PDA e reinicie o sistema DrarovikData Plus.");
            }

        }


        public void ConectaWiFiOn()
        {
            
            try
            {
                for (int i = 0; !Conectado() && i <= 15; Thread.Sleep(200)) { i++; }
                if (Conectado())
                    IEventos.ExecutaWifi(3);
                else
                    IEventos.ExecutaWifi(0);
            }
            catch (System.Exception)
            {
                // Retries after an exception by calling itself. After 30 failures in a row it
                // only reports the error; conta starts again when the call ends.
                conta += 1;
                if (conta > 30) IEventos.Process("Ative a rede Wifi do PDA e reinicie o sistema DrarovikData Plus.");
                else ConectaWiFiOn();

               
            }
            conta = 0;

        }


        /// <summary>
        /// Calls itself every 100 ms until connected, for about a minute: conta counts the tries
        /// and also decides when the search message is shown.
        /// </summary>
        public void ConectaWiFiMinuto()
        {
            bool conectado=false;

            try
            {
                if (Conectado()) conectado = true;

                if(!conectado)
                {
                    conta += 1;
                    Thread.Sleep(100);
                    if (Conectado()) conectado = true;
                    else if (conta < 600) ConectaWiFiMinuto();
                }
            }
            catch (System.Exception)
            {
                conta += 1;
                Thread.Sleep(100);
                if (conta < 600) ConectaWiFiMinuto();
                if(conta>10) IEventos.Process("Buscando Conexão...");
            }   
        }
    }
}
