// Stands in for a product's test program (TPS): its station (see SystemInit.cs). It holds one UUTControler per
// UUT, names each UUT's address from the settings, hands the LAPI login to 040's Global at station init, and
// before a parallel start checks that every UUT answers a ping.
using System.Xml.Serialization;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement;

namespace ParallelTestProgram
{
    /// <summary>
    /// UserConfig\ParallelTestProgram.xml
    /// </summary>
    [XmlRoot("ParallelTestProgram")]
    public class ProgramSettings
    {
        /// <summary>
        /// A UUT's address; {0} is its id.
        /// </summary>
        public string UUTIPFormat { get; set; }

        public int LapiPort { get; set; } = 80;

        public string UserName { get; set; }

        public string Password { get; set; }

        public static ProgramSettings Load() => XmlSerializer<ProgramSettings>.Read(PathConstants.UserConfigPath + "ParallelTestProgram.xml");
    }

    public class GlobalUnit : GlobalFunction<UUTControler>
    {
        /// <summary>
        /// Read when the station is made and again at each station init, so an edited file applies from the next init.
        /// </summary>
        public ProgramSettings Settings { get; private set; } = ProgramSettings.Load();

        public GlobalUnit(string magnetId)
            : base(magnetId)
        {
        }

        /// <summary>
        /// This machine has no network adapter per UUT, so the host's adapter check is skipped (Ignore).
        /// </summary>
        public TestBoardIPData GetUUTIPData(int uutId) => new TestBoardIPData { IP = string.Format(Settings.UUTIPFormat, uutId), Ignore = true };

        /// <summary>
        /// The UUT's LAPI address, "ip" or "ip:port".
        /// </summary>
        public string LapiAddress(int uutId) => GetUUTIPData(uutId).IP + (Settings.LapiPort == 80 ? string.Empty : ":" + Settings.LapiPort);

        protected override bool SysInitFunc()
        {
            Settings = ProgramSettings.Load();
            Global global = InjectHelper.GetInstance<Global>(MagnetID);
            global.LoginUsername = Settings.UserName;
            global.LoginPassword = Settings.Password;
            return true;
        }

        protected override bool SysExitFunc() => true;

        protected override bool ParrarellTestInit()
        {
            foreach (var controler in UUTControlers)
            {
                string ip = GetUUTIPData(controler.UUTId).IP;
                if (!PingHelper.PingTest(ip, 500))
                {
                    PlatFunctions.OutputToRun($"UUT{controler.UUTId}（{ip}）Ping不通", OutputColorType.Red);
                    return false;
                }
            }
            return true;
        }
    }
}
