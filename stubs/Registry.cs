// Stand-in for OpenNETCF.Win32.Registry and RegistryKey, the handheld's registry library. It
// hands on to Microsoft.Win32.Registry, which Mono keeps on disk.
namespace OpenNETCF.Win32
{
    public static class Registry
    {
        public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
    }

    public class RegistryKey
    {
        private readonly Microsoft.Win32.RegistryKey chave;

        internal RegistryKey(Microsoft.Win32.RegistryKey chave)
        {
            this.chave = chave;
        }

        public int ValueCount
        {
            get { return chave.ValueCount; }
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            return new RegistryKey(chave.CreateSubKey(subkey));
        }

        public object GetValue(string name)
        {
            return chave.GetValue(name);
        }

        public void SetValue(string name, object value)
        {
            chave.SetValue(name, value);
        }

        public void Close()
        {
            chave.Close();
        }
    }
}
