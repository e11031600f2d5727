using System;

namespace BkgndImage
{
    /// <summary>
    /// The modules of screen.xml and the channel bytes that the central last reported for each.
    /// </summary>
    public class neocmodulos : INeoInterface
    {
        public Modulos[] modulos;

        public Modulos[] Modulos
        {
            get { return modulos; }
            set { modulos = value; }
        }

        /// <summary>
        /// The module's index in modulos, -1 when screen.xml has no such module.
        /// </summary>
        public int GetModulo(string s)
        {
            for (int i = 0; i < modulos.Length; i++)
                if (modulos[i].Nome == s) return i;
            return -1;
        }

        /// <summary>
        /// The channel's byte, 0 for an unknown module or channel.
        /// </summary>
        public int GetStatus(int mod, int canal)
        {
            if ((mod < 0) || (mod >= modulos.Length) || (canal < 0) || (canal >= modulos[mod].Canal.Length))
                return 0;
            return modulos[mod].Canal[canal];
        }

        /// <summary>
        /// Stores the channel bytes of the module named s (padding spaces aside) and tells the
        /// status buttons through IEventos.ExecutaFB.
        /// </summary>
        public void ProcessaFB(string s, byte[] canais)
        {
            int mod = GetModulo(s.Trim());
            if (mod == -1) return;
            int n = Math.Min(canais.Length, modulos[mod].Canal.Length);
            Array.Copy(canais, modulos[mod].Canal, n);
            for (int canal = 0; canal < n; canal++)
                IEventos.ExecutaFB(mod, canal);
        }

        public void ProcessaFB(char[] s, byte[] canais)
        {
            ProcessaFB(new string(s), canais);
        }

        public void ProcessaFB(string s, char[] canais)
        {
            ProcessaFB(s, Array.ConvertAll(canais, c => (byte)c));
        }
    }
}
