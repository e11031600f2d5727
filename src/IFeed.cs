namespace BkgndImage
{
    /// <summary>
    /// Interface que fazem a integração do Menu Principal e do Feed Back.
    /// </summary>
    public interface IFeed
    {
        /// <summary>
        /// Shared contract between the main menu and the status display.
        /// </summary>
        string Text
        {
            get;
            set;
        }
        int GetSize(int seed);
    }
    
}
