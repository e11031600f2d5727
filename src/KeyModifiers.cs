namespace BkgndImage
{
    /// <summary>
    /// A bit mask that represents keyboard modifiers for key messages
    /// </summary>
    public enum KeyModifiers
    {
        /// <summary>
        /// Flag values can be combined with bitwise OR.
        /// </summary>
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Windows = 8,
        /// <summary>
        /// On KeyUp events, the key has been released remove it from the modifiers
        /// </summary>
        Modkeyup = 1 << 12
    }
}
