using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CameraStandIn;
using Newtonsoft.Json.Linq;

namespace FactoryTestTool.Tests
{
    /// <summary>
    /// Local servers for the tests: a free port on 127.0.0.1 and the camera stand-in started there or on port 80.
    /// </summary>
    internal static class Loopback
    {
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// The camera stand-in on 127.0.0.1 (a free port unless one is named), taking this login with this scheme,
        /// reporting this identity and answering these LAPI paths.
        /// </summary>
        public static CameraServer StartCamera(string user, string password, JObject device, IEnumerable<string> paths, string authScheme = "Digest", int port = 0)
        {
            var server = new CameraServer(new CameraSettings
            {
                Port = port == 0 ? FreePort() : port,
                UserName = user,
                Password = password,
                AuthScheme = authScheme,
                Device = device,
                Paths = new List<string>(paths),
            });
            server.Start();
            return server;
        }

        /// <summary>
        /// The camera stand-in from its shipped settings (camera.json beside it, loaded as its program loads it) on
        /// 127.0.0.1:80, where the units reach it: they ping the bare address, then use LAPI on port 80 (needs root).
        /// A test may first change what this camera reports.
        /// </summary>
        public static CameraServer StartShippedCamera(Action<CameraSettings> change = null)
        {
            var settings = CameraSettings.Load(Path.Combine(Path.GetDirectoryName(typeof(CameraServer).Assembly.Location), "camera.json"));
            settings.Port = 80;
            change?.Invoke(settings);
            var server = new CameraServer(settings);
            server.Start();
            return server;
        }
    }
}
