/*
 * Keeps the editor's shared state in one object derived from Singleton<Global>. That state covers
 * the manufacturing model, user configuration, device and test unit lists, result lists,
 * connection flags and connection settings, and any code holding the instance can read or change
 * these fields directly. Assigning FileName or Saved rebuilds the window title and raises
 * EditStateChanged. Listeners therefore learn of both renames and save-state changes through one
 * event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.IO;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions
{
    public class Global : Singleton<Global>
    {
        public event EventHandler<string> EditStateChanged;
        public ManuinfoModel ManuinfoModel = new ManuinfoModel();
        public DevExpress.Mvvm.Messenger CMMessenger = new DevExpress.Mvvm.Messenger();
        public bool CheckSuccess { get; set; } = false;
        public bool IsConnected { get; set; } = false;
        public UserConfigModel UserConfigModel = new UserConfigModel();
        public ObservableCollection<string> TestUnitList { get; set; } = new ObservableCollection<string>();
        public TestUnitSource TestUnitSource = new TestUnitSource();
        public List<string> Devicelist = new List<string>();
        public long DevFreeSpace;
        public string IPAddr { get; set; } = "192.168.1.13";
        public string UserName { get; set; } = "admin";
        public string Password { get; set; } = "123456";
        public string PrototypeName { get; set; } = string.Empty;
        public string TargetFileName = string.Empty;
        public string TaskCode = string.Empty;
        /// <summary>
        /// Left null until assigned, unlike the collections above, which start empty.
        /// </summary>
        public List<CommonInputResult> ResultList;
        public List<CommonInputResult> CustomResultList;
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                TriggerEditStateChanged();
            }
        }
        public bool Saved
        {
            get { return _Saved; }
            set
            {
                _Saved = value;
                TriggerEditStateChanged();
            }
        }
        /// <summary>
        /// Uses the file name without folder or extension, or 未命名 when none is set, and appends
        /// (未保存) while Saved is false. For example, cam.zip while unsaved gives the title cam(未保存).
        /// The event is raised with a null sender.
        /// </summary>
        public void TriggerEditStateChanged()
        {
            var text = string.IsNullOrEmpty(_FileName) ? "未命名" : Path.GetFileNameWithoutExtension(_FileName);
            var title = _Saved ? text : text + "(未保存)";
            EditStateChanged?.Invoke(null, title);
        }

        private string _FileName = string.Empty;
        /// <summary>
        /// Starts true, so a new instance reports no unsaved changes until Saved is cleared.
        /// </summary>
        private bool _Saved = true;
        public string LocalTempPath { get; set; } = PathConstants.UserDataPath + "Temp\\";
    }
}
