/*
 * Keeps shared editor state in a singleton: the current file name and saved flag, the target file
 * name, the device list, the user config, a messenger and lists of key labels read from resources.
 * Setting FileName or Saved raises EditStateChanged with a caption built from both values, so
 * subscribers receive a new caption on every change.
 */
using NVRModuleCustomTool.Plugin.ConfigEditor.Controls;
using System;
using System.Collections.Generic;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.Utility;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Runtime.CompilerServices;

namespace NVRModuleCustomTool.Plugin.ConfigEditor.Functions
{
    public class Global : Singleton<Global>
    {
        public bool CheckSuccess { get; set; }

        public List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputResult> ResultList;

        public List<string> Devicelist = new List<string>();

        /// <summary>
        /// Every assignment raises EditStateChanged, even when the new value equals the old one.
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                TriggerEditStateChanged();
            }
        }

        public bool Saved
        {
            get
            {
                return _Saved;
            }
            set
            {
                _Saved = value;
                TriggerEditStateChanged();
            }
        }

        /// <summary>
        /// FunctionHelper's prototype-name dialog sets this to the uppercased ".utd" name.
        /// </summary>
        public string TargetFileName = string.Empty;

        /// <summary>
        /// The labels are read from resources once, when the singleton instance is constructed.
        /// </summary>
        public List<string> FileKeyList { get; set; } = new List<string>()
        {
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"),ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"),ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"),ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa")
        };

        public List<string> DefaultFileKeyList { get; set; } = new List<string>()
        {
             ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo"),ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo"),ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo")
        };

        public string TaskCode = string.Empty;

        public bool Load最近一次定制信息 = true;

        public UserConfigModel UserConfigModel = new UserConfigModel();

        public Messenger CMMessenger = new Messenger();

        public TestUnitSource TestUnitSource = new TestUnitSource();

        private string _FileName = string.Empty;

        /// <summary>
        /// Starts as true, so a fresh instance reports the document as saved.
        /// </summary>
        private bool _Saved = true;

        /// <summary>
        /// The caption uses the text before the first dot, or the NotNamed resource when no name is
        /// set, and appends the NotSaved resource when unsaved. For example, "A1.B.utd" in an
        /// unsaved state gives "A1" plus that suffix. The event is raised with a null sender.
        /// </summary>
        public void TriggerEditStateChanged()
        {
            var tempFileName = string.IsNullOrEmpty(_FileName) ? ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.NotNamed") : _FileName.Split('.')[0];
            var tempFileString = _Saved ? tempFileName : tempFileName + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.NotSaved");
            EditStateChanged?.Invoke(null, tempFileString);
        }

        public event EventHandler<string> EditStateChanged;
    }
}
