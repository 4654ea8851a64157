using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// One 015 station as MainPanel.InitSource injects it. Global's constructor cannot run under Mono: its
    /// TestBusinessList (List of TestBusiness, which holds a WPF Button) needs PresentationFramework. So the
    /// station's Global is made without it and given the members its initialisers set that the code under
    /// test reads; TestBusinessList stays null (no WPF buttons here).
    /// </summary>
    internal static class MergeStation
    {
        public static Global Create(string magnetId)
        {
            // This skips the constructor and every field initialiser. Only the members set below
            // have values; all the rest stay null or zero.
            var g = (Global)FormatterServices.GetUninitializedObject(typeof(Global));
            g.MagnetID = magnetId;
            g.UUTControlerList = new ObservableCollection<UUTControler>();
            g.SearchLock = new Mutex();
            g.SystemConfigModel = new SystemConfigModel();
            g.UUTIdAndMacDic = new Dictionary<int, string>();
            // Empty lists rather than null, since the code under test reads them before anything
            // is added.
            g.TestSequence = new List<LocalTestUnitModel>();
            g.LabelModelTemp = new List<LabelModel>();
            g.LocalMachineList = new List<LocalMachine>();
            g.CMMessenger = new Messenger();
            g.UserConfigModel = new UserConfigModel();
            g.Username = "admin";
            g.Password = "cam-pass";
            g.PCIP = "127.0.0.1";
            g.CurrentNetworkCard = "全网段";
            g.LocalTempPath = PathConstants.UserDataPath + "Temp\\";
            g.UserSettingPath = PathConstants.UserDataPath + "UserSetting\\";
            g.CustomConfigPath = PathConstants.UserDataPath + "UserSetting\\CustomConfig\\";
            g.TestConfigPath = PathConstants.UserDataPath + "UserSetting\\TestConfig\\";
            g.CacheDataPath = PathConstants.AppdataPath + "CommonModuleCustomTool\\";
            g.iLoopTestNum = 3;
            g.CustomBeforeUpdate = true;
            // These two have no setter to call from here, so their auto-property backing fields
            // are written directly.
            typeof(Global).GetField("<ManuinfoModel>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, new ManuinfoModel());
            typeof(Global).GetField("<TPSName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(g, "CommonModuleCustomTool.Plugin.MergeTest");

            // Everything is injected under the station's id. Global goes in before any helper that
            // is handed the same id is built.
            InjectHelper.InjectInstance<Global>(magnetId, g);
            InjectHelper.InjectInstance<GlobalUnit>(magnetId, new GlobalUnit(magnetId));
            InjectHelper.InjectInstance<FunctionHelper>(magnetId, new FunctionHelper(magnetId));
            InjectHelper.InjectInstance<CustomHelper>(magnetId, new CustomHelper(magnetId));
            InjectHelper.InjectInstance<DeviceHelper>(magnetId, new DeviceHelper(magnetId));
            InjectHelper.InjectInstance<LabelHelper>(magnetId, new LabelHelper(magnetId));
            return g;
        }
    }
}
