namespace BkgndImage
{
    /// <summary>
    /// A collection of the status buttons shown on a form.
    /// </summary>
    public class ButtonArrayFB : ButtonArray
    {
        public ButtonArrayFB(System.Windows.Forms.Form Cont) : base(Cont) { }

        public void AddButtonFB(ImageButtonFB Botao)
        {
            AddControl(Botao);
        }
    }
}
