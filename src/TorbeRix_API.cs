/*
 * Module records: Modulos holds a name and channel bytes; ModulosFB holds only a name.
 */
namespace BkgndImage
{
    #region "Elementos da Interface"
   
    public struct Modulos
    {
        public string Nome;
        public byte[] Canal;
    }

    public struct ModulosFB
    {
        public string Nome;
    }

    #endregion
}
