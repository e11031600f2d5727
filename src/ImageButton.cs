/*
 * Draws a custom WinForms button entirely in OnPaint and turns mouse presses into Click events
 * that run IEventos actions. The face is a background, an optional image and centred text,
 * arranged by Layout and shifted down 4 pixels while Pressed. The background is the up image when
 * Transparente is set and that image exists, otherwise a flat colour with a border. OnMouseDown
 * and OnMouseUp set Pressed, which repaints at once; in continuous mode a timer keeps raising
 * Click while the button is held. Every Click is routed to FuncoesClick, which hands the Funcoes
 * array to IEventos.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BkgndImage
{
	/// <summary>
	/// Apart from Pressed, the property setters only store values and don't repaint, so their
	/// changes appear at the next paint.
	/// </summary>
	public class ImageButton : System.Windows.Forms.Control
	{
        #region Constants and Enums

        /// <summary>
        /// Created only when the constructor gets Continuo == 1, otherwise left null; every use is
        /// guarded by MContinuo.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// In Button mode Pressed lasts only while the mouse is held; in ToggleButton mode each
        /// mouse down flips it and mouse up leaves it alone.
        /// </summary>
        public enum ButtonType
        {
            Button,
            ToggleButton
        }
        #endregion

        //
        // Private variables
        private ButtonType mode = ButtonType.Button;
        private bool pressed = false;
        private Image imageButtonUp = null;
        private Bitmap imageButtonDown = null;
        /// <summary>
        /// When true and imageButtonUp is set, OnPaint draws that image as the background in place
        /// of the BckColor fill and border.
        /// </summary>
        private bool transparente = false;
        private Color BckColor = Color.LightGray;
        private Color FFontColor = Color.Black;
        private int FFontSize = 9;
        private string FFontType = "Arial";
        /// <summary>
        /// OnPaint reads 0 as image above text, 1 as text above image, 2 as image left of text and
        /// 3 as text left of image; any other value, including this default of 4, centres image and
        /// text separately on top of each other.
        /// </summary>
        private int BLayout = 4;
        public Funcao[] Funcoes;                 // Armazena as funcoes do botao
        public string MModulo = "";
        public int MFuncao = -1;
        public int MSubFuncao = -1;
        public int MAcao = -1;
        /// <summary>
        /// True only when the constructor gets Continuo == 1; it enables the repeat timer while the
        /// button is held.
        /// </summary>
        public bool MContinuo = false;
        //
        // Methods
        public ImageButton(int Acao, int Continuo)
        {
            // The form takes every key while its buttons can't take the focus.
            SetStyle(ControlStyles.Selectable, false);
            // This style must be on before BackColor is set to Color.Transparent, or WinForms
            // rejects that colour.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            // Mouse clicks and timer repeats both raise Click, so both end in FuncoesClick.
            Click += new EventHandler(FuncoesClick);

            if (Continuo == 1)
            {
                MContinuo = true;
                this.timer1 = new System.Windows.Forms.Timer();
                this.timer1.Enabled = false;
                // With 500 ms, holding the button for 1.2 s gives ticks at 0.5 s and 1.0 s plus
                // the normal Click on release, three actions in all.
                this.timer1.Interval = 500;
                this.timer1.Tick += new System.EventHandler(this.OnTimerEvent);
            }
            else MContinuo = false;
        }
        //
        protected override void OnPaint(PaintEventArgs pea)
        {
            Point pImage = new Point(0, 0), pString = new Point(0, 0);
            base.OnPaint(pea);

            using (SolidBrush pincel = new SolidBrush(Color.Transparent)) pea.Graphics.FillRectangle(pincel, 0, 0, Width, Height);
            if ((imageButtonUp != null) && (Transparente))
            {
                // The up image is drawn at its own size from the top-left corner, not stretched to
                // the control.
                pea.Graphics.DrawImage(imageButtonUp, 0, 0);
            }
            else
            {
                using (SolidBrush pincel = new SolidBrush(BckColor)) pea.Graphics.FillRectangle(pincel, 0, 0, Width, Height);
                // Width - 1 and Height - 1 keep the right and bottom edges of the 1-pixel border
                // inside the control.
                using (Pen caneta = new Pen(Color.Black)) pea.Graphics.DrawRectangle(caneta, 0, 0, Width - 1, Height - 1);
            }
            Font fonte = Fonte;
            SizeF stringSize = pea.Graphics.MeasureString(Text, fonte);
            //
            // Use these offsets to align the string's center
            pString.X = (int)((base.ClientSize.Width - stringSize.Width) / 2);
            pString.Y = (int)((base.ClientSize.Height - stringSize.Height) / 2);
            //
            SizeF imageSize = new SizeF(0, 0);
            // Without a down image, imageSize stays 0 and the layout cases below just centre the
            // text.
            if (imageButtonDown != null)
            {
                imageSize.Width = imageButtonDown.Width;
                imageSize.Height = imageButtonDown.Height;
                pImage.X = (int)((Width - imageSize.Width) / 2);
                pImage.Y = (int)((Height - imageSize.Height) / 2);
            }
            // Use these offsets to align the string's center
            switch (Layout)
            {
                case 0:
                    // Centres image and text as one vertical block: Height 60, image 32 and text
                    // 14 give pImage.Y = 7 and pString.Y = 39.
                    pImage.Y = (int)((Height - imageSize.Height - stringSize.Height) / 2);
                    pString.Y = (int)(pImage.Y + imageSize.Height);
                    break;
                case 1:
                    pString.Y = (int)((Height - imageSize.Height - stringSize.Height) / 2);
                    pImage.Y = (int)(pString.Y + stringSize.Height);
                    break;
                case 2:
                    pImage.X = (int)((Width - imageSize.Width - stringSize.Width) / 2);
                    // The horizontal layouts put a 5-pixel gap between image and text.
                    pString.X = (int)(pImage.X + imageSize.Width + 5);
                    break;
                case 3:
                    pString.X = (int)((Width - imageSize.Width - stringSize.Width) / 2);
                    pImage.X = (int)(pString.X + stringSize.Width + 5);
                    break;
            }
            //
            // Transparent Background Image
            if (imageButtonDown != null)
            {
                // The colour of the top-left pixel becomes the colour key, so every pixel of
                // exactly that colour is left undrawn.
                Color alphabkg = imageButtonDown.GetPixel(0, 0);
                int x = 0;
                int y = 0;
                int width = imageButtonDown.Size.Width;
                int height = imageButtonDown.Size.Height;
                //
                // Image Attributes
                // Determine the transparency
                ImageAttributes imgAttr = new ImageAttributes();
                imgAttr.SetColorKey(alphabkg, alphabkg);
                // Slide moves the image down 4 pixels while pressed; the text gets the same offset
                // below.
                Rectangle destRect = new Rectangle(pImage.X, pImage.Y + Slide(this.Pressed), width, height);
                // Draw the image (with attributes) in the bitmap
                pea.Graphics.DrawImage(imageButtonDown, destRect, x, y, width, height, GraphicsUnit.Pixel, imgAttr);
                imgAttr.Dispose();
            }
            //
            // Render String
            using (SolidBrush pincel = new SolidBrush(FFontColor)) pea.Graphics.DrawString(Text, fonte, pincel, pString.X, pString.Y + Slide(this.Pressed));
            // Fonte returns a new Font on each read, so this copy is disposed here once the text
            // is drawn.
            fonte.Dispose();
        }

        protected override void OnMouseDown(MouseEventArgs me)
        {
            base.OnMouseDown(me);
            // In toggle mode each mouse down flips the state and the timer is never started.
            if (mode == ButtonType.ToggleButton)
                Pressed = !Pressed;

            if (mode == ButtonType.Button)
            {
                Pressed = true;
                // In continuous mode the repeat timer starts with the press; its first tick comes
                // 500 ms later.
                if (MContinuo) this.timer1.Enabled = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (mode == ButtonType.Button)
            {
                Pressed = false;
                // Stopping the timer on release ends the repeats; the base control still raises
                // the ordinary Click.
                if (MContinuo) this.timer1.Enabled = false;
            }
        }
        #region Properties
        public bool Pressed
        {
            get
            {
                return pressed;
            }
            set
            {
                pressed = value;
                // Refresh repaints at once, so the 4-pixel press offset shows immediately.
                Refresh();
            }
        }
        //
        public int Layout
        {
            get
            {
                return BLayout;
            }
            set
            {
                BLayout = value;
            }
        }
        //
        // Sets the buttons font
        private Font Fonte
        {
            get
            {
                // A new Font is built on each read. The paint handler reads this property once
                // and disposes the font when done.
                return new Font(FFontType, FFontSize, FontStyle.Regular);
            }
        }
        //
        // Sets the buttons Transparente
        public bool Transparente
        {
            get
            {
                return transparente;
            }
            set
            {
                transparente = value;
            }
        }
        //
        // Sets the colors for the button
        public Color FundoCor
        {
            get
            {
                return BckColor;
            }
            set
            {
                BckColor = value;
            }
        }
        public Color FonteCor
        {
            get
            {
                return FFontColor;
            }
            set
            {
                FFontColor = value;
            }
        }
        public int FonteTamanho
        {
            get
            {
                return FFontSize;
            }
            set
            {
                FFontSize = value;
            }
        }
        public string FonteTipo
        {
            get
            {
                return FFontType;
            }
            set
            {
                // An empty name falls back to "Arial", so Fonte always gets a font family name to
                // build from.
                if (value != "") FFontType = value;
                else FFontType = "Arial";
            }
        }
        //
        // Image Unpressed
        public Image ImageButtonUp
        {
            get
            {
                return imageButtonUp;
            }
            set
            {
                imageButtonUp = value;
            }
        }
        //
        // Slides the image pressed to the bottom
        private int Slide(bool isPressed)
        {
            // The 4-pixel downward shift used for both the image and the text while the button is
            // pressed.
            if (isPressed) return 4;
            else return 0;
        }
        //
        // Image Pressed
        public Bitmap ImageButtonDown
        {
            get
            {
                return imageButtonDown;
            }
            set
            {
                imageButtonDown = value;
            }
        }
        //
        // Button Type
        public ButtonType Type
        {
            get
            {
                return mode;
            }
            set
            {
                mode = value;
            }
        }
        #endregion


        protected void Finalize()
        {
            try
            {
                imageButtonUp = null;
                imageButtonDown = null;
                timer1 = null;
                GC.SuppressFinalize(this);
                GC.ReRegisterForFinalize(this);
            }
            finally
            {
            }
        }

        private void OnTimerEvent(object sender, System.EventArgs e)
        {
            // Checking Pressed and MContinuo again means a tick after release does nothing;
            // OnClick raises Click, which reaches FuncoesClick.
            if (Pressed && MContinuo) OnClick(e);
        }
        //
        // Click on the button performs action
        void TelasClick(object sender, EventArgs e)
        {
            IEventos.ExecutaTela(MFuncao, MSubFuncao);
        }

        void FuncoesClick(object sender, EventArgs e)
        {
            // The whole Funcoes array is passed on each click, including each timer repeat.
            IEventos.ExecutaFuncoes(Funcoes);
        }

        public void CenasClick(object sender, EventArgs e)
        {
            // Passes only MFuncao; MModulo and MSubFuncao are not used here.
            IEventos.ExecutaCena(MFuncao);
        }

        public void IndividualClick(object sender, EventArgs e)
        {
            // Passes MModulo, MFuncao and MSubFuncao as they are currently stored.
            IEventos.ExecutaIndividual(MModulo, MFuncao, MSubFuncao);
        }
	}
}
