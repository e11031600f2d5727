/*
 * Names integer key codes for Hardware1 to Hardware5, the two action keys, the four arrows and
 * Enter, so callers compare codes by name.
 */
namespace BkgndImage
{
    
    /// <summary>
    /// Chaves da aplicação
    /// </summary>
    public enum KeysHardware
    {
        Hardware1 = 193,
        Hardware2 = 194,
        Hardware3 = 195,
        Hardware4 = 196,
        Hardware5 = 197,
        Hardware_Action_Left = 112, //F1
        Hardware_Action_Right = 113, //F2

        Hardware_Up = 38,
        Hardware_Down = 40,
        Hardware_Left = 37,
        Hardware_Right = 39,
        Hardware_Enter = 13,


    }
}
