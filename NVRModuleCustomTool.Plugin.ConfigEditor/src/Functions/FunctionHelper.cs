/*
 * Reads and writes JSON lists of config and input-window models, returning null or doing nothing
 * when a file or parse error occurs. It also shows two input dialogs that turn a typed scheme name
 * into an uppercase ".utd" file name. The prototype dialog offers an editable drop-down filled
 * from the caller's device list and also stores the name in Global's TargetFileName. The save-as
 * dialog uses a pattern-checked short text box and only returns the name. Both return a
 * (confirmed, name) tuple whose name is null when the dialog is not confirmed.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using NVRModuleCustomTool.Plugin.ConfigEditor.Controls;
using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.ConfigEditor.Functions
{
    public class FunctionHelper : Singleton<FunctionHelper>
    {
        /// <summary>
        /// Returns null when the file cannot be read or its JSON does not deserialize, so callers
        /// must test for null rather than catch an exception.
        /// </summary>
        public List<ConfigModel> LoadCorrectedConfigModel(string path)
        {
            try
            {
                return File.ReadAllText(path).JsonDeserializeObject<List<ConfigModel>>();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same null-on-failure contract as LoadCorrectedConfigModel, but for the input-window
        /// model list.
        /// </summary>
        public List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> LoadCorrectedCommonInputWindowModel(string path)
        {
            try
            {
                return File.ReadAllText(path).JsonDeserializeObject<List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>>();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes any existing file, creates an empty one and closes the handle, then writes the
        /// models serialized with ToJson. Any exception in these steps is discarded and nothing is
        /// returned, so the caller cannot tell whether the write happened.
        /// </summary>
        public void SaveCorrectedModels(string path, Object models)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                stream.Close();
                File.WriteAllText(path, models.ToJson());
            }
            catch { }
        }

        public Tuple<bool, string> PrototypeNameInputDialog(List<string> deviceList, string title = "", string info = "")
        {
            Torrolor.LANVATRA.Frame.PluginControls.CommonInputDialog dialog = new Torrolor.LANVATRA.Frame.PluginControls.CommonInputDialog(title, info);
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> modelsource = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SchemeName"), Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowControlType.可编辑的下拉列表,string.Empty,deviceList,true)
            };
            dialog.InitSource(modelsource, false);
            if (dialog.ShowDialog() == true)
            {
                // Takes the first result whose key equals the scheme-name label, trims and
                // uppercases it and appends ".utd"; for the input " ab1 " this yields "AB1.utd".
                // The name is stored in the shared Global instance before it is returned.
                Global.Instance.TargetFileName = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SchemeName"))).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string>(true, Global.Instance.TargetFileName);
            }
            return new Tuple<bool, string>(false, null);
        }

        public Tuple<bool, string> SaveAsNameInputDialog()
        {
            Torrolor.LANVATRA.Frame.PluginControls.CommonInputDialog dialog = new Torrolor.LANVATRA.Frame.PluginControls.CommonInputDialog(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SaveAs"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.InputSchemeName"));
            List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel> modelsource = new List<Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel>()
            {
                new Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SchemeName"), Torrolor.LANVATRA.Frame.PluginModels.CommonInputWindowControlType.短文本框,string.Empty, @"^[^\\/:\*\?\""<>|]{1,120}$",true)
            };
            dialog.InitSource(modelsource, false);
            if (dialog.ShowDialog() == true)
            {
                string outputpath = string.Empty;
                // Uses the same trim, uppercase and ".utd" derivation as the prototype dialog, but
                // Global's TargetFileName is left unchanged.
                outputpath = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SchemeName"))).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string>(true, outputpath);
            }
            return new Tuple<bool, string>(false, null);
        }

    }
}
