namespace BkgndImage
{
    /// <summary>
    /// A collection of the camera pictures shown on a form. ClearAll disposes each camera, which
    /// stops its fetching.
    /// </summary>
    public class CameraArray : ButtonArray
    {
        public CameraArray(System.Windows.Forms.Form Cont) : base(Cont) { }

        public void AddCamera(ImageCamera Camera)
        {
            AddControl(Camera);
        }
    }
}
