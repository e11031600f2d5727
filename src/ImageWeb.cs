namespace BkgndImage
{
    /// <summary>
    /// The web view of a WEB element: Navegar opens its address.
    /// </summary>
    public class ImageWeb : OpenNETCF.Windows.Forms.WebBrowser
    {
        private readonly string endereco;

        public ImageWeb(string Endereco)
        {
            endereco = Endereco;
        }

        public void Navegar()
        {
            Navigate(endereco);
        }
    }
}
