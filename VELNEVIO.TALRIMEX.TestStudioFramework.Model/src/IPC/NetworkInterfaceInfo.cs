/*
 * Groups one interface's link-level fields with nested IPv4 and IPv6 configuration objects and an
 * integer enable flag.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class NetworkInterfaceInfo
    {
        public int ID { set; get; }

        public string Name { set; get; }

        public int MTU { set; get; }
        public string MAC { set; get; }
        public int NegotiationMode { set; get; }
        public IPv4 IPv4 { set; get; }
        public IPv6 IPv6 { set; get; }
        public int Enable { set; get; }
    }
}
