// Stands in for the camera SDK's discovery (DiscoverCLR) and for the cameras answering it: the
// cameras found are the simulated cameras of the cameras file. Nothing is sent on a network.
using System.Linq;
using System.Net;
using DeviceCLR;

namespace DiscoverCLR
{
    /// <summary>
    /// A camera as discovery reports it, or as a camera list file describes it.
    /// </summary>
    public class DeviceItem
    {
        public string _model;
        public string _Mac;
        public string _IP;
        public string _xAddr;
        public int _port;
        public bool _IsHoneywell;
        public bool _IsSameSubnet;
        public bool _IsDhcp;
        public bool _IsFactoryDefault;
    }

    /// <summary>
    /// Finds cameras.
    /// </summary>
    public static class DeviceSearch
    {
        /// <summary>
        /// Every camera that answers a search from the computer address localIp.
        /// </summary>
        public static DeviceItem[] Search(string localIp)
        {
            return CamerasFile.Cameras.Select(c => ToItem(c, localIp)).ToArray();
        }

        /// <summary>
        /// Asks for the camera an item describes, by its MAC (or by its IP when it has no MAC).
        /// Null when no such camera answers.
        /// </summary>
        public static DeviceItem Probe(DeviceItem item, string localIp)
        {
            SimCamera camera = string.IsNullOrEmpty(item._Mac) ? CamerasFile.FindByIp(item._IP) : CamerasFile.FindByMac(item._Mac);
            return camera == null ? null : ToItem(camera, localIp);
        }

        private static DeviceItem ToItem(SimCamera camera, string localIp)
        {
            lock (camera)
            {
                bool https = camera.Https.mode == 1 && camera.Https.onvifMode == 1;
                return new DeviceItem
                {
                    _model = camera.Model,
                    _Mac = camera.Mac,
                    _IP = camera.Ip,
                    _port = https ? camera.Https.port : 80,
                    _xAddr = string.Format("{0}://{1}/onvif/device_service", https ? "https" : "http", camera.Ip),
                    _IsHoneywell = camera.IsHoneywell,
                    _IsSameSubnet = SameSubnet(camera.Ip, localIp, camera.Mask),
                    _IsDhcp = camera.Dhcp,
                    _IsFactoryDefault = camera.IsFactoryDefault
                };
            }
        }

        private static bool SameSubnet(string ip, string localIp, string mask)
        {
            IPAddress a, b, m;
            if (!IPAddress.TryParse(ip, out a) || !IPAddress.TryParse(localIp ?? "", out b) || !IPAddress.TryParse(mask, out m))
            {
                return false;
            }
            byte[] x = a.GetAddressBytes(), y = b.GetAddressBytes(), z = m.GetAddressBytes();
            return x.Length == y.Length && x.Length == z.Length && Enumerable.Range(0, x.Length).All(i => (x[i] & z[i]) == (y[i] & z[i]));
        }
    }
}
