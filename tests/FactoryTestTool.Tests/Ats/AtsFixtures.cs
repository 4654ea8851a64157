using System.Collections.Generic;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Port;

namespace FactoryTestTool.Tests.Ats
{
    /// <summary>
    /// A platform input that records the sub-items saved, and a mock UUT port.
    /// </summary>
    internal class AtsFixture
    {
        public readonly List<string> SubItems = new List<string>();
        public readonly List<string> Output = new List<string>();
        public readonly PlatformInput Platform;

        public AtsFixture()
        {
            Platform = new PlatformInput
            {
                UUTID = 1,
                SaveSubItem = (name, result, desc, status, flag) => { SubItems.Add(status + ":" + desc); return true; },
                OutputToRun = (s, c) => Output.Add(s),
                OutputToDebug = (s, c) => Output.Add(s),
            };
        }

        public static DeviceCommunicationInput Port(params MockPortData[] data)
        {
            // The mock port answers only the commands scripted in data.
            return new DeviceCommunicationInput { UUTCmdPort = new MockPortWrapper("uut", new List<MockPortData>(data)) };
        }

        /// <summary>
        /// Pairs a sent command with the receive strings the mock port is given for it.
        /// </summary>
        public static MockPortData Reply(string cmd, params string[] receives)
        {
            var d = new MockPortData { SendMessage = cmd };
            d.Receives.AddRange(receives);
            return d;
        }
    }
}
