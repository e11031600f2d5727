using System;
using System.Drawing;
using System.Windows.Forms;

namespace BkgndImage
{
    /// <summary>
    /// A status button: an ImageButton that shows the state of one channel of a module, On when
    /// the central reports that channel's byte as not 0.
    /// </summary>
    public class ImageButtonFB : ImageButton
    {
        public enum FeedBackMode
        {
            fbTexto,
            fbImagem
        }

        private readonly INeoInterface NModulos;
        public FeedBackMode FeedBack = FeedBackMode.fbTexto;
        public Bitmap ImageButtonOn = null;
        public Bitmap ImageButtonOff = null;
        public string Modulo = "";
        public int ModuloIdx = -1;
        public int Canal = 0;
        public string FTextoOn = "";
        public string FTextoOff = "";
        public int FTipo = 0;

        public ImageButtonFB(int Acao, int Continuo, INeoInterface Modulos) : base(Acao, Continuo)
        {
            NModulos = Modulos;
        }

        /// <summary>
        /// Shows the current state, and again each time the central reports this button's channel,
        /// until the button is disposed.
        /// </summary>
        public void Ativar()
        {
            IEventos.FBExec += new IEventos.FBHandler(Atualizar);
            Mostrar();
        }

        // fbTexto: the label reads FTextoOn or FTextoOff. fbImagem: the icon is ImageButtonOn or
        // ImageButtonOff, and the label stays the caption.
        private void Mostrar()
        {
            bool ligado = NModulos.GetStatus(ModuloIdx, Canal) != 0;
            if (FeedBack == FeedBackMode.fbTexto)
                Text = ligado ? FTextoOn : FTextoOff;
            else
                ImageButtonDown = ligado ? ImageButtonOn : ImageButtonOff;
            Invalidate();
        }

        // Runs on the thread that hears the central, so the button is redrawn on its own thread.
        private int Atualizar(int mod, int canal)
        {
            if ((mod == ModuloIdx) && (canal == Canal) && IsHandleCreated)
            {
                try { BeginInvoke(new MethodInvoker(Mostrar)); }
                catch (InvalidOperationException) { }
            }
            return NModulos.GetStatus(mod, canal);
        }

        protected override void Dispose(bool disposing)
        {
            IEventos.FBExec -= new IEventos.FBHandler(Atualizar);
            base.Dispose(disposing);
        }
    }
}
