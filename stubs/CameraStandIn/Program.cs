// Stands in for the IP camera's LAPI web server: the console program that runs CameraServer.
// Usage: mono CameraStandIn.exe [settings.json] [port]   (defaults: camera.json beside the program, its Port)
using System;
using System.IO;
using System.Threading;

namespace CameraStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "camera.json");
            CameraSettings settings = CameraSettings.Load(file);
            if (args.Length > 1) settings.Port = int.Parse(args[1]);
            using (var server = new CameraServer(settings))
            {
                server.Start();
                Console.WriteLine("Camera stand-in listening on http://{0}/ ({1} login)", server.Address, settings.AuthScheme);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
