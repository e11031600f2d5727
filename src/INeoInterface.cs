/*
 * Declares a module array property, status and module lookups, and three ProcessaFB overloads.
 */
namespace BkgndImage
{
    public interface INeoInterface
    {
        Modulos[] Modulos { get; set; }

        int GetStatus(int mod, int canal);
        int GetModulo(string s);

        void ProcessaFB(string s, byte[] canais);
        void ProcessaFB(char[] s, byte[] canais);
        void ProcessaFB(string s, char[] canais);
    }
}
