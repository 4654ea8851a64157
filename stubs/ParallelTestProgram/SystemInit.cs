// Stands in for a product's test program (TPS): the DLL that the parallel test host (041 ParellelMainPanel,
// BaseMainWindowsVM) loads from PathConstants.UserPluginsPath by the name in its menu entry's Params. The host
// creates this class (the first ISystemInit in the DLL), calls Init with its MagnetID, builds one panel per UUT
// from GlobalFunction and GetUUTIPData, and runs each UUT's units: a ping of the address GetUUTIPData names, then
// the serial number read over LAPI. The addresses and the LAPI login come from UserConfig\ParallelTestProgram.xml.
using System.Collections.Generic;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace ParallelTestProgram
{
    public class SystemInit : IParellelSystemInit
    {
        private GlobalUnit globalUnit;

        public IGlobalFunction GlobalFunction => globalUnit;

        public int MaxUUTCount => 4;

        /// <summary>
        /// The station is kept under the MagnetID, where the units look it up.
        /// </summary>
        public void Init(string magnetID)
        {
            globalUnit = new GlobalUnit(magnetID);
            InjectHelper.InjectInstance(magnetID, globalUnit);
        }

        public bool IsShowSnDialog => false;

        public TestBoardIPData GetUUTIPData(int uutId) => globalUnit.GetUUTIPData(uutId);

        public Visibility AddUUTButtonVisibility => Visibility.Visible;

        public Visibility FunctionConfigButtonVisibility => Visibility.Visible;

        public List<PictrueButton> InitTPSControlPanelButtons() => new List<PictrueButton>();

        public int ParellelListColumn => 2;

        public int InitUUTCount => 1;

        public bool DefaultParallelTestFlag => false;

        public bool IsHorizontal => true;

        public bool UsePictureControl => false;

        /// <summary>
        /// The host reads this once and adds each UUT panel's picture box; this program shows no video, so it keeps
        /// no list (and no WPF-typed field).
        /// </summary>
        public List<WinformPictureBox> WinformPictureBoxs => new List<WinformPictureBox>();
    }
}
