// Stand-ins for OpenNETCF.Net's ConnectionManager, Adapter and DestinationInfoCollection, the
// handheld's network library. WiFi.cs only declares fields of these types.
namespace OpenNETCF.Net
{
    public class ConnectionManager
    {
    }

    public class Adapter
    {
    }

    public class DestinationInfoCollection
    {
    }
}
