/*
 * Runs the toolbar of a device-customization editor and carries out its New, Open, Save, Save As
 * and Manage actions on scheme folders under PathConstants.UserDataPath +
 * "UserSetting\CustomConfig\". Each scheme folder holds a JSON UserConfigModel plus the custom
 * files it names. Opening asks for device login data, loads the JSON, turns stored device IDs back
 * into display names by querying the device through the capability classes, and broadcasts an
 * update. Saving gates on a "CheckList" message, fills the model from Global.Instance.ResultList
 * and CustomResultList, checks names, copies files, turns display names into device IDs, verifies
 * the image-parameter package and free device space, and then writes the JSON. All state is shared
 * through Global.Instance, and the MagnetID given to Init prefixes every message token this
 * control sends.
 */
namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Torrolor.LANVATRA.Frame.BusinessLogic;
    using Torrolor.LANVATRA.Frame.Models;
    using Torrolor.LANVATRA.Frame.PluginModels;
    using Torrolor.LANVATRA.Frame.UserControls;
    using Torrolor.LANVATRA.Frame.Utility;
    using Torrolor.LANVATRA.Frame.Utility.Helper;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
    using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
    using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
    using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;

    public partial class ControlCenter : UserControl, IUCFControl, IComponentConnector
    {
        /// <summary>
        /// Read each time a command runs, not when the command is built: it prefixes every
        /// messenger token (e.g. MagnetID + "CheckList") and routes Output2Log. If Init is never
        /// called it stays null, and since string concatenation treats null as empty the tokens
        /// shrink to bare suffixes such as "CheckList".
        /// </summary>
        public string MagnetID { get; set; }

        #region 初始化

        /// <summary>
        /// Keys whose values are file paths rather than settings. Open prefixes their stored file
        /// names with the scheme folder. Both save paths copy them in this order, looking up
        /// "Logo文件" in ResultList and the other four in CustomResultList; the first copy that fails
        /// stops the save.
        /// </summary>
        private List<string> CustomFiles = new List<string>
        {
            "Logo文件", "音频文件", "音频文件2", "图像参数文件", "多语言包"
        };

        /// <summary>
        /// 初始化一个 <see cref="ControlCenter"/> 类的新实例。
        /// </summary>
        public ControlCenter()
        {
            InitializeComponent();
            // Bindings on this control resolve against the control itself, which is where the
            // command properties below live.
            this.DataContext = this;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="orientation">排列方式</param>
        public void Init(string magnetID, Orientation orientation = Orientation.Horizontal)
        {
            // Shared left margin of 20 for each appended button. The panel's own log and
            // system-init buttons are hidden, so the buttons added here are the ones the panel
            // shows besides its remaining defaults.
            var margin = new Thickness(20, 0, 0, 0);
            //左侧控件加载
            SystemPanel.LogButtonVisibility = Visibility.Collapsed;
            SystemPanel.SysInitButtonVisibility = Visibility.Collapsed;
            SystemPanel.Orientation = orientation;
            this.MagnetID = magnetID;
            //新建
            var btn1 = new PictrueButton();
            // Pack URI into this plugin assembly's Resources folder; the image must be compiled as
            // a resource under exactly this path for the icon to appear.
            btn1.ImagePath = "/CommonModuleCustomTool.Plugin.IPCConfigEditor;component/Resources/NewFile.png";
            btn1.Content = "新建";
            // Reading CreateFileCommand builds a new DelegateCommand, and the button keeps the
            // instance created at this moment.
            btn1.Command = this.CreateFileCommand;
            btn1.Margin = margin;
            // Buttons appear in the order they are appended: New, Open, Save, Save As, Manage.
            SystemPanel.AppendButtons(btn1);
            //打开
            var btn2 = new PictrueButton();
            btn2.ImagePath = "/CommonModuleCustomTool.Plugin.IPCConfigEditor;component/Resources/OpenFile.png";
            btn2.Content = "打开";
            btn2.Command = this.OpenFileCommand;
            btn2.Margin = margin;
            SystemPanel.AppendButtons(btn2);

            //保存
            var btn3 = new PictrueButton();
            btn3.ImagePath = "/CommonModuleCustomTool.Plugin.IPCConfigEditor;component/Resources/Save.png";
            btn3.Content = "保存";
            btn3.Command = this.SaveFileCommand;
            btn3.Margin = margin;
            SystemPanel.AppendButtons(btn3);
            //另存为
            var btn4 = new PictrueButton();
            btn4.ImagePath = "/CommonModuleCustomTool.Plugin.IPCConfigEditor;component/Resources/SaveAs.png";
            btn4.Content = "另存为";
            btn4.Command = this.SaveAsFileCommand;
            btn4.Margin = margin;
            SystemPanel.AppendButtons(btn4);

            var btn5 = new PictrueButton
            {
                ImagePath = "/CommonModuleCustomTool.Plugin.IPCConfigEditor;component/Resources/Folder.png",
                Content = "管理",
                Command = this.ManageFileCommand,
                Margin = margin
            };
            SystemPanel.AppendButtons(btn5);
        }
        #endregion

        #region 菜单项
        /// <summary>
        /// 打开文件命令
        /// </summary>
        public DelegateCommand OpenFileCommand
        {
            // Each read of the property creates a fresh command whose can-execute delegate returns
            // true, so the command itself never disables the Open button.
            get
            {
                return new DelegateCommand
                       (
                           () =>
                           {
                               // The connection flag is cleared before the dialog, so it stays
                               // false even when the user cancels.
                               Global.Instance.IsConnected = false;
                               // The dialog result is a tuple: Item1 tells whether the user
                               // confirmed, and Item2 to Item4 carry IP address, user name and
                               // password. On cancel the command returns before touching any other
                               // global state.
                               var infoRes = FunctionHelper.Instance.DeviceConnectInfoInputDialog();
                               if (!infoRes.Item1)
                               {
                                   return;
                               }
                               var ip = infoRes.Item2;
                               // These globals are what PingTest, IspImageCheck and every
                               // capability lookup read, so they must be set before TransIdToName
                               // runs below.
                               Global.Instance.IPAddr = ip;
                               Global.Instance.UserName = infoRes.Item3;
                               Global.Instance.Password = infoRes.Item4;

                               //枚举出本地方案文件                              
                               var localDirectory = PathConstants.UserDataPath + "UserSetting\\CustomConfig\\";
                               // Devicelist is refilled with the name of each subfolder of
                               // CustomConfig, one per saved scheme, for the selection dialog that
                               // follows. Directory.GetDirectories throws
                               // DirectoryNotFoundException if the CustomConfig folder does not
                               // exist.
                               Global.Instance.Devicelist.Clear();
                               var schemefileslist = Directory.GetDirectories(localDirectory).ToList();
                               schemefileslist.ForEach(x => { Global.Instance.Devicelist.Add(System.IO.Path.GetFileName(x)); });


                               // The chosen scheme is read back from
                               // Global.Instance.TargetFileName after the dialog; Item1 false
                               // means the user backed out and nothing is loaded.
                               var dialogRes = FunctionHelper.Instance.PrototypeNameInputDialog("打开方案", "选择要打开的方案");
                               if (dialogRes.Item1)
                               {
                                   // Scheme files live in a folder named after the file without
                                   // its extension. For example a TargetFileName of "Demo.json"
                                   // resolves to ...\CustomConfig\Demo\Demo.json.
                                   var filePath = localDirectory + Path.GetFileNameWithoutExtension(Global.Instance.TargetFileName) + "\\" + Global.Instance.TargetFileName;

                                   // Item1 reports whether the file loaded and passed the helper's
                                   // validation. Any failure is shown as an incompatible-file
                                   // error, and the current global model is left as it was.
                                   var userConfigModelRes = JsonFileHelper.Instance.LoadModelFromFileWithValidation<UserConfigModel>(filePath);
                                   if (userConfigModelRes.Item1)
                                   {
                                       // Stored IDs are turned back into display names by querying
                                       // the device. A null result means a ping failed and its
                                       // error dialog was already shown, so the open stops with
                                       // the previous global model untouched.
                                       var resultModel = TransIdToName(userConfigModelRes.Item2);
                                       if (resultModel == null)
                                       {
                                           return;
                                       }
                                       // The global model is replaced only after the conversion
                                       // succeeded.
                                       Global.Instance.UserConfigModel = resultModel;
                                   }
                                   else
                                   {
                                       MessageLightDialog.ShowError("配置文件不兼容！", "提示");
                                       return;
                                   }

                                   // CheckLocalFile returns the items the license cache does not
                                   // accept; an empty list means there is nothing to report.
                                   var checkRes = LicenseCache.Instance.CheckLocalFile(Global.Instance.UserConfigModel.ConfigModelList);

                                   if (checkRes.Count != 0)
                                   {
                                       // Each rejected item is followed by a semicolon, e.g. items
                                       // A and B appear as "A;B;". Here the message is only shown;
                                       // the open continues afterwards.
                                       var strBuilder = new StringBuilder();
                                       strBuilder.Append("---发现授权文件不支持的定制项目---\n");
                                       strBuilder.Append("---以下项目被禁用---\n");
                                       foreach (var unauthorized in checkRes)
                                       {
                                           strBuilder.Append(unauthorized + ";");
                                       }
                                       MessageLightDialog.ShowError(strBuilder.ToString(), "提示");
                                   }

                                   // The JSON stores custom files as bare file names. For each
                                   // enabled entry the scheme folder is prefixed, e.g. "logo.png"
                                   // in scheme Demo becomes ...\CustomConfig\Demo\logo.png. Save
                                   // later strips such paths back to the file name with
                                   // Path.GetFileName.
                                   foreach (string key in CustomFiles)
                                   {
                                       ConfigModel targetFile = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(key)).FirstOrDefault();
                                       if (targetFile != null && targetFile.IsEnable == true)
                                       {
                                           targetFile.Value = localDirectory + Path.GetFileNameWithoutExtension(Global.Instance.TargetFileName) + "\\" + targetFile.Value;
                                       }
                                   }

                                   FunctionHelper.Instance.GetDeviceInfo();

                                   // Receivers of MagnetID + "UpdateConfigData" are notified only
                                   // after the global model holds display names and full file
                                   // paths.
                                   Global.Instance.CMMessenger.Send(true, MagnetID + "UpdateConfigData");
                                   // FileName makes the next Save write back into this scheme's
                                   // folder without asking for a name, and Saved marks the loaded
                                   // state as unchanged.
                                   Global.Instance.FileName = Global.Instance.TargetFileName;
                                   Global.Instance.Saved = true;
                                   Output2Log(Global.Instance.TargetFileName + "文件打开成功！");
                               }
                           },
                           () => true
                       );
            }
        }

        /// <summary>
        /// 新建方案命令
        /// </summary>
        public DelegateCommand CreateFileCommand
        {
            get
            {
                return new DelegateCommand
                       (
                           () =>
                           {
                               Global.Instance.IsConnected = false;
                               // An empty FileName routes the next Save through SaveAsFile, so the
                               // new scheme is named before it is written.
                               Global.Instance.FileName = string.Empty;
                               // Asks receivers registered for MagnetID + "CreateBlankConfig" to
                               // start a blank scheme; this command changes no model data itself.
                               Global.Instance.CMMessenger.Send(true, MagnetID + "CreateBlankConfig");
                           },
                           () => true
                       );
            }
        }

        /// <summary>
        /// 保存文件命令
        /// </summary>
        public DelegateCommand SaveFileCommand
        {
            get
            {
                return new DelegateCommand
                       (
                           () =>
                           {
                               // Listeners are asked to validate, and the outcome is read from
                               // Global.Instance.CheckSuccess right after Send returns. When it is
                               // false nothing is saved and this handler shows no message.
                               Global.Instance.CMMessenger.Send(true, MagnetID + "CheckList");
                               if (Global.Instance.CheckSuccess)
                               {
                                   // Reset at once so a true left over from this check cannot let
                                   // a later save skip validation.
                                   Global.Instance.CheckSuccess = false;
                                   // A scheme that was never named is handed to SaveAsFile, which
                                   // performs the whole save on its own. Its result is not needed
                                   // because the command ends either way.
                                   if (string.IsNullOrEmpty(Global.Instance.FileName))
                                   {
                                       SaveAsFile();
                                       return;
                                   }
                                   // Folder of the current scheme, e.g. FileName "Demo.json" gives
                                   // ...\CustomConfig\Demo. If the folder is gone, SaveAsFile
                                   // saves under a name the user picks. When that succeeds, the
                                   // rest of this handler still runs, using the FileName that
                                   // SaveAsFile set.
                                   var deviceSchemeFilePath = PathConstants.UserDataPath + @"\UserSetting\CustomConfig\" + Path.GetFileNameWithoutExtension(Global.Instance.FileName);

                                   if (!Directory.Exists(deviceSchemeFilePath))
                                   {                                      
                                       if (!SaveAsFile())
                                           return;
                                   }
                                    
                                   // Existing ConfigModel entries are updated in place, matched by
                                   // Key, instead of the list being rebuilt as SaveAsFile does.
                                   // Each key in ResultList is therefore looked up in the model
                                   // loaded or built earlier.
                                   foreach (CommonInputResult item in Global.Instance.ResultList)
                                   {
                                       if (item.IsEnable)
                                       {
                                           ConfigModel targetParam = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(item.Key)).FirstOrDefault();
                                           targetParam.IsEnable = item.IsEnable;
                                           // The logo is stored by file name only because the file
                                           // itself is copied into the scheme folder; other values
                                           // are trimmed.
                                           if (item.Key.Equals("Logo文件"))
                                           {
                                               targetParam.Value = Path.GetFileName(item.Value);
                                           }
                                           else
                                           {
                                               targetParam.Value = item.Value.Trim();
                                           }
                                           // Name checks run after the value has been written into
                                           // the model. A rejected name therefore returns with the
                                           // model already holding it and every entry processed
                                           // before it, while nothing is written to disk.
                                           if (item.Key.Equals("设备名称"))
                                           {
                                               string tValue = item.Value.ToUpper();
                                               // Rejects any of the five characters that XML
                                               // reserves and lengths over 24; for example a
                                               // 24-character name passes while 25 characters are
                                               // refused. ToUpper changes only letter case, so the
                                               // length test sees the entered count.
                                               if (tValue.Contains("<") || tValue.Contains(">") || tValue.Contains("&") ||
                                                   tValue.Contains("\"") || tValue.Contains("'"))
                                               {
                                                   MessageLightDialog.ShowError("设备名称格式错误！", "提示");
                                                   return;
                                               }
                                               else if (tValue.Length > 24)
                                               {
                                                   MessageLightDialog.ShowError("设备名称不能超过24个字符！", "提示");
                                                   return;
                                               }
                                           }
                                           else if (item.Key.Equals("制造商名称"))
                                           {
                                               string tValue = item.Value.ToUpper();
                                               // Besides the device-name rules, the upper-cased
                                               // manufacturer name may not equal either of two
                                               // reserved words or contain a third anywhere.
                                               // Comparing upper-case forms makes these tests
                                               // ignore letter case.
                                               if (tValue.Equals("TORROLOR") || tValue.Equals("SYVATIA") || tValue.Contains("SYDATOR") || tValue.Contains("<") || tValue.Contains(">") || tValue.Contains("&") ||
                                                   tValue.Contains("\"") || tValue.Contains("'"))
                                               {
                                                   MessageLightDialog.ShowError("制造商名称格式错误！", "提示");
                                                   return;
                                               }
                                               else if (tValue.Length > 24)
                                               {
                                                   MessageLightDialog.ShowError("制造商名称不能超过24个字符！", "提示");
                                                   return;
                                               }
                                           }
                                           // Enabled entries are finished here; the lines below
                                           // handle only disabled ones.
                                           continue;
                                       }
                                       // A disabled entry keeps its slot in the model but loses
                                       // its value, so the saved JSON records it as switched off
                                       // with an empty value.
                                       ConfigModel targetParam2 = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(item.Key)).FirstOrDefault();
                                       targetParam2.Value = string.Empty;
                                       targetParam2.IsEnable = item.IsEnable;                                      
                                   }
                                   // Custom entries are matched by key and skipped when the model
                                   // has no such key. Enabled file entries store only the file
                                   // name, "OSD字体" and "WiFi提示音" store "true" or "false" from
                                   // their switch, and all other keys store the trimmed value, or
                                   // an empty string when disabled.
                                   foreach (CommonInputResult resultItem in Global.Instance.CustomResultList)
                                   {
                                       if (resultItem.IsEnable)
                                       {
                                           // A disabled file entry falls through to the final else
                                           // branch below and ends up with an empty value.
                                           if (resultItem.Key.Equals("音频文件") || resultItem.Key.Equals("音频文件2") || resultItem.Key.Equals("图像参数文件") || resultItem.Key.Equals("多语言包"))
                                           {
                                               ConfigModel targetConfigItem = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(resultItem.Key)).FirstOrDefault();
                                               if (targetConfigItem == null)
                                               {
                                                   continue;
                                               }
                                               targetConfigItem.IsEnable = resultItem.IsEnable;
                                               targetConfigItem.Value = resultItem.IsEnable ? Path.GetFileName(resultItem.Value) : string.Empty;
                                               continue;
                                           }
                                       }
                                       if (resultItem.Key.Equals("OSD字体") || resultItem.Key.Equals("WiFi提示音"))
                                       {
                                           ConfigModel targetConfigItem = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(resultItem.Key)).FirstOrDefault();

                                           if (targetConfigItem != null)
                                           {
                                               targetConfigItem.IsEnable = resultItem.IsEnable;
                                               targetConfigItem.Value = resultItem.IsEnable ? "true" : "false";
                                           }
                                       }
                                       else
                                       {
                                           ConfigModel targetConfigItem = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(resultItem.Key)).FirstOrDefault();
                                           if (targetConfigItem != null)
                                           {
                                               targetConfigItem.IsEnable = resultItem.IsEnable;
                                               targetConfigItem.Value = resultItem.IsEnable ? resultItem.Value.Trim() : string.Empty;
                                           }
                                       }
                                   }
                                   #region 音频文件名称相同检测
                                   // Both audio files are copied into the same scheme folder, so
                                   // their stored names must differ whenever at least one is
                                   // enabled. For example "tone.mp3" picked from two different
                                   // folders would map to the same target name and is refused.
                                   ConfigModel mp3Param = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("音频文件")).FirstOrDefault();
                                   ConfigModel mp3Param2 = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("音频文件2")).FirstOrDefault();
                                   if (mp3Param != null && mp3Param2 != null)
                                   {
                                       if (mp3Param.IsEnable || mp3Param2.IsEnable)
                                       {
                                           if (mp3Param.Value.Equals(mp3Param2.Value))
                                           {
                                               MessageLightDialog.ShowError("两个音频文件名不能相同，请确认！", "提示");
                                               return;
                                           }
                                       }
                                   }
                                   #endregion
                                   // Target folder with a trailing backslash, e.g.
                                   // ...\CustomConfig\Demo\, built from the current FileName. File
                                   // copies, generated files and the JSON all go here.
                                   var targetPath = PathConstants.UserDataPath + @"UserSetting\CustomConfig\" + Path.GetFileNameWithoutExtension(Global.Instance.FileName) + "\\";                                  

                                   Global.Instance.CMMessenger.Send(true, MagnetID + "CheckList");
                                   #region 文件复制
                                   // Files are copied before names become IDs and before the JSON
                                   // is written, so a failed copy stops the save with the previous
                                   // JSON on disk left as it was.
                                   foreach (string key in CustomFiles)
                                   {
                                       // Only the logo comes from ResultList; the flag tells
                                       // FileCheckAndCopy which list to search.
                                       bool flag = (key.Equals("Logo文件") == true) ? true : false;

                                       if (!FileCheckAndCopy(targetPath, key, flag))
                                           return;
                                   }
                                   #endregion

                                   #region 名称转ID                                  
                                    // Converts display names to device IDs in place. It returns
                                    // false after showing its dialog when a ping fails, and
                                    // entries converted up to that point stay as IDs in memory.
                                    if (!TransNameToId())
                                       return;
                                   #endregion
                                   // The check uses the full source path from CustomResultList,
                                   // because the model now holds only the file name.
                                   CommonInputResult ispConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("图像参数文件")).FirstOrDefault();
                                   if (ispConfig != null && ispConfig.IsEnable)
                                   {
                                       var checkRes = IspImageCheck(ispConfig.Value);
                                       if (!checkRes.Item1)
                                       {
                                           MessageLightDialog.ShowError(checkRes.Item2, "提示");
                                           return;
                                       }
                                   }
                                   // A scene capability file is generated only when the "车牌模式"
                                   // entry is enabled, while the device info file below is written
                                   // on every save that gets this far.
                                   CommonInputResult vinModeConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                                   if (vinModeConfig != null && vinModeConfig.IsEnable)
                                   { 
                                       FunctionHelper.Instance.CreateSceneCapFile(targetPath);
                                   }
                                   FunctionHelper.Instance.CreateDeviceInfoFile(targetPath);
                                   // The free-space check runs only when this folder exists and
                                   // the device reports a non-empty LanguageVer from
                                   // GetODMVersionInfo.
                                   if (Directory.Exists(deviceSchemeFilePath))
                                   {
                                       var resFwVer = new ODMVersionCaps().GetODMVersionInfo(Global.Instance.IPAddr);
                                       if (!string.IsNullOrEmpty(resFwVer.LanguageVer))
                                           {
                                               // A failed free-space query throws, which ends the
                                               // command without writing the JSON.
                                               ResultModel<string> spaceRes = new IPCLapiHelper(Global.Instance.IPAddr, Global.Instance.UserName, Global.Instance.Password).GetDevFreeSpace();
                                               if (!spaceRes.Result)
                                               {
                                                   throw new Exception(spaceRes.Message);
                                               }
                                               Output2Log("当前设备清除定制文件后剩余容量：" + spaceRes.Data + " 字节");
                                               // Convert.ToInt64 throws FormatException if Data is
                                               // not a whole number.
                                               Global.Instance.DevFreeSpace = Convert.ToInt64(spaceRes.Data);

                                               // Item1 tells whether the files fit. Item2 carries
                                               // the reason on failure and is logged as the custom
                                               // file size on success.
                                               Tuple<bool, string> spaceCheckRes = FunctionHelper.Instance.CheckFreeSpace(Global.Instance.DevFreeSpace);
                                               MessageBoxResult dialogRes = MessageBoxResult.None;
                                               if (!spaceCheckRes.Item1)
                                               {
                                                   Output2Log(spaceCheckRes.Item2 ?? "");
                                                   // The confirmation runs through the UI dispatcher
                                                   // and writes dialogRes from inside the lambda. The
                                                   // value is read right after, and anything but OK,
                                                   // including the starting None, cancels the save.
                                                   this.WPFDispatcherInvoke(() => { dialogRes = MessageLightDialog.ShowConfirm(spaceCheckRes.Item2 + "，如需继续保存测试方案继续请点击【确定】，否则点击【取消】！", "提示", System.Windows.MessageBoxButton.OKCancel); });
                                                   if (dialogRes != MessageBoxResult.OK)
                                                   {
                                                       // When the user cancels, the scheme folder is
                                                       // deleted only if it holds no saved copy of this
                                                       // scheme.
                                                       if (Directory.Exists(targetPath) && !File.Exists(targetPath + Global.Instance.FileName))
                                                       {
                                                           Directory.Delete(targetPath, true);
                                                       }
                                                       return;
                                                   }

                                               }

                                               Output2Log("当前定制文件大小：" + spaceCheckRes.Item2 + " 字节");
                                           }

                                   }
                                   // The JSON is written last, after copies, generated files and
                                   // checks, to the scheme folder under FileName, e.g.
                                   // ...\CustomConfig\Demo\Demo.json.
                                   JsonFileHelper.Instance.SaveModelToFileWithValidation(targetPath + Global.Instance.FileName, Global.Instance.UserConfigModel);
                                   Output2Log(Global.Instance.FileName + "文件保存成功！");
                                   Global.Instance.Saved = true;
                               }
                               return;
                           },
                           () => true
                       );
            }
        }

        /// <summary>
        /// 另存为命令
        /// </summary>
        public DelegateCommand SaveAsFileCommand
        {
            get
            {
                return new DelegateCommand
                       (
                           () =>
                           {
                               // Same validation gate as Save. SaveAsFile's result is discarded
                               // because nothing follows it.
                               Global.Instance.CMMessenger.Send(true, MagnetID + "CheckList");                              
                               if (Global.Instance.CheckSuccess)
                               {     
                                   SaveAsFile();
                               }
                           },
                           () => true
                       );
            }
        }

        public DelegateCommand ManageFileCommand
        {
            get
            {
                return new DelegateCommand
                    (
                    () =>
                    {
                         // Opens the scheme root folder through the shell so schemes can be
                         // managed by hand; no state in this control changes.
                         Process.Start(PathConstants.UserDataPath + @"\UserSetting\CustomConfig\");
                    },
                    () => true
                    );
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 输出到Output-Log
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="isError">是否输出为错误提示</param>
        private void Output2Log(string msg, bool isError = false)
        {
            AtsOutputModel model = new AtsOutputModel();
            // Prefixes the message with the local time, so a message msg at 14:05:09 becomes
            // "14:05:09:msg". Every call in this control uses the default isError, so all its
            // lines are logged with the info color.
            model.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            model.OutputColor = isError ? OutputColorType.Error : OutputColorType.Info;
            // Routed by MagnetID through MessengerHelper.
            MessengerHelper.Instance.OutputToRun(MagnetID, model);
        }

        /// <summary>
        /// Puts a snapshot back into the existing list instance instead of assigning a new list, so
        /// any reference to ConfigModelList held elsewhere sees the restored entries.
        /// </summary>
        private void RestoreConfigModels(List<ConfigModel> models)
        {
            Global.Instance.UserConfigModel.ConfigModelList.Clear();
            foreach (ConfigModel model in models)
            {
                Global.Instance.UserConfigModel.ConfigModelList.Add(model);
            }
        }

        /// <summary>
        /// 另存为文件
        /// </summary>
        private bool SaveAsFile()
        {
            // Cleared first so the validation result that led here cannot be reused by a later
            // save.
            Global.Instance.CheckSuccess = false;

            // Item1 tells whether a name was confirmed, and Item2 holds the scheme file name. A
            // cancel falls through to the final return false without changing anything.
            var res = FunctionHelper.Instance.SaveAsNameInputDialog();
            if (res.Item1)
            {
                // Names whose stem starts or ends with a dot are refused before the model is
                // touched. For example ".demo.json" has stem ".demo" and "demo..json" has stem
                // "demo.", so both are rejected.
                if (Path.GetFileNameWithoutExtension(res.Item2).StartsWith(".") || Path.GetFileNameWithoutExtension(res.Item2).EndsWith("."))
                {
                    MessageLightDialog.ShowError("方案名称【" + Path.GetFileNameWithoutExtension(res.Item2) + "】格式不正确，请重新保存！", "提示");
                    return false;
                }
                // ToList copies the entry references so the model can be rebuilt from scratch and
                // put back by RestoreConfigModels if a name check fails. The entries themselves
                // are the same objects.
                var previousConfigModels = Global.Instance.UserConfigModel.ConfigModelList.ToList();
                // The list is rebuilt rather than updated. After this method the model holds
                // exactly the keys of ResultList followed by those of CustomResultList, in that
                // order.
                Global.Instance.UserConfigModel.ConfigModelList.Clear();
                foreach (CommonInputResult item in Global.Instance.ResultList)
                {
                    if (item.IsEnable)
                    {
                        // Only the logo's file name is stored because the file is copied into the
                        // scheme folder. Other values are stored as entered, without the trimming
                        // that Save applies.
                        if (item.Key.Equals("Logo文件"))
                        {
                            Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(item.Key, Path.GetFileName(item.Value), item.IsEnable));
                        }
                        else
                        {
                            Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(item.Key, item.Value, item.IsEnable));
                        }

                        // Same device-name and manufacturer-name rules as in Save, but each
                        // rejection restores the previous entries before returning false.
                        if (item.Key.Equals("设备名称"))
                        {
                            string str = item.Value.ToUpper();
                            if (str.Contains("<") || str.Contains(">") || str.Contains("&") ||
                                str.Contains("\"") || str.Contains("'"))
                            {
                                MessageLightDialog.ShowError("设备名称格式错误！", "提示");
                                RestoreConfigModels(previousConfigModels);
                                
                                return false;
                            }
                            else if (str.Length > 24)
                            {
                                MessageLightDialog.ShowError("设备名称不能超过24个字符！", "提示");
                                RestoreConfigModels(previousConfigModels);
                                
                                return false;
                            }
                        }
                        else if (item.Key.Equals("制造商名称"))
                        {
                            string str = item.Value.ToUpper();
                            if (str.Equals("TORROLOR") || str.Equals("SYVATIA") || str.Contains("SYDATOR") || str.Contains("<") || str.Contains(">") || str.Contains("&") ||
                                str.Contains("\"") || str.Contains("'"))
                            {
                                MessageLightDialog.ShowError("制造商名称格式错误！", "提示");
                                RestoreConfigModels(previousConfigModels);
                                
                                return false;
                            }
                            else if (str.Length > 24)
                            {
                                MessageLightDialog.ShowError("制造商名称不能超过24个字符！", "提示");
                                RestoreConfigModels(previousConfigModels);
                                
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Disabled basic entries are kept with an empty value so the key stays in
                        // the saved list.
                        Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(item.Key, string.Empty, item.IsEnable));
                    }
                }
                foreach (CommonInputResult resultItem in Global.Instance.CustomResultList)
                {
                    // Value used by the generic branch below: the entered text when enabled,
                    // otherwise empty.
                    string resultItemValue = resultItem.IsEnable ? resultItem.Value : string.Empty;

                    if (resultItem.IsEnable)
                    {
                        // Enabled file entries keep only their file name. A disabled one falls to
                        // the generic branch and is stored empty.
                        if (resultItem.Key.Equals("音频文件") || resultItem.Key.Equals("音频文件2") || resultItem.Key.Equals("图像参数文件") || resultItem.Key.Equals("多语言包"))
                        {
                            Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(resultItem.Key, Path.GetFileName(resultItem.Value), resultItem.IsEnable));
                            continue;
                        }
                    }
                    // These two switches store "true" or "false" as their value, matching how
                    // TransIdToName sets them on open.
                    if (resultItem.Key.Equals("OSD字体") || resultItem.Key.Equals("WiFi提示音"))
                    {
                        Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(resultItem.Key, resultItem.IsEnable ? "true" : "false", resultItem.IsEnable));
                    }
                    else
                    {
                        Global.Instance.UserConfigModel.ConfigModelList.Add(new ConfigModel(resultItem.Key, resultItemValue, resultItem.IsEnable));
                    }
                }

                #region 音频文件目标名称相同检测
                // Duplicate audio names are refused as in Save. This return leaves the rebuilt
                // list in place and FileName unchanged.
                ConfigModel mp3Param = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("音频文件")).FirstOrDefault();
                ConfigModel mp3Param2 = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("音频文件2")).FirstOrDefault();
                if (mp3Param != null && mp3Param2 != null)
                {
                    if (mp3Param.IsEnable || mp3Param2.IsEnable)
                    {
                        if (mp3Param.Value.Equals(mp3Param2.Value))
                        {
                            MessageLightDialog.ShowError("两个音频文件名不能相同，请确认！", "提示");
                            return false;
                        }
                    }
                }
                #endregion

                // FileName changes only after every in-memory check has passed.
                Global.Instance.FileName = res.Item2;
                Global.Instance.CMMessenger.Send(true, MagnetID + "CheckList");                
                // Folder named after the new file's stem with a trailing backslash, e.g.
                // "Demo.json" gives ...\CustomConfig\Demo\. It is created if missing so the copies
                // below have a target.
                var deviceSchemeFilePath = PathConstants.UserDataPath + @"UserSetting\CustomConfig\" + Path.GetFileNameWithoutExtension(Global.Instance.FileName) + "\\";

                if (!Directory.Exists(deviceSchemeFilePath))
                {
                    Directory.CreateDirectory(deviceSchemeFilePath);
                }

                #region 文件复制
                // Copies the logo and the four custom files. A missing source file or a failed
                // copy ends Save As with the folder left as it is.
                foreach (string key in CustomFiles)
                {
                    bool flag = (key.Equals("Logo文件") == true) ? true : false;
                    if (!FileCheckAndCopy(deviceSchemeFilePath, key, flag))
                    {
                        return false;
                    }
                }
                #endregion

                #region 名称转ID
                // From here on the model values are device IDs, which is the form written to the
                // JSON.
                if (!TransNameToId())
                    return false;
                #endregion

                // The image-parameter package must match the connected device before the scheme is
                // written.
                CommonInputResult ispConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("图像参数文件")).FirstOrDefault();
                if (ispConfig != null && ispConfig.IsEnable)
                {
                    var checkRes = IspImageCheck(ispConfig.Value);
                    if (!checkRes.Item1)
                    {
                        MessageLightDialog.ShowError(checkRes.Item2, "提示");
                        return false;
                    }
                }

                CommonInputResult vinModeConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                if (vinModeConfig != null && vinModeConfig.IsEnable)
                {
                    FunctionHelper.Instance.CreateSceneCapFile(deviceSchemeFilePath);
                }
                FunctionHelper.Instance.CreateDeviceInfoFile(deviceSchemeFilePath);
                // Unlike Save, the JSON is written before the free-space check, so cancelling that
                // check below deletes the whole folder including this file.
                JsonFileHelper.Instance.SaveModelToFileWithValidation(deviceSchemeFilePath + Global.Instance.FileName, Global.Instance.UserConfigModel);

                // The free-space check runs only when the device reports a non-empty LanguageVer;
                // a failed query throws out of the method.
                if (!string.IsNullOrEmpty(new ODMVersionCaps().GetODMVersionInfo(Global.Instance.IPAddr).LanguageVer))
                {
                    ResultModel<string> spaceRes = new IPCLapiHelper(Global.Instance.IPAddr, Global.Instance.UserName, Global.Instance.Password).GetDevFreeSpace();
                    if (!spaceRes.Result)
                    {
                        throw new Exception(spaceRes.Message);
                    }

                    Output2Log("当前设备清除定制文件后剩余容量：" + spaceRes.Data + " 字节");
                    Global.Instance.DevFreeSpace = Convert.ToInt64(spaceRes.Data);

                    Tuple<bool, string> spaceCheckRes = FunctionHelper.Instance.CheckFreeSpace(Global.Instance.DevFreeSpace);
                    MessageBoxResult dialogRes = MessageBoxResult.None;
                    if (!spaceCheckRes.Item1)
                    {
                        Output2Log(spaceCheckRes.Item2 ?? "");
                        this.WPFDispatcherInvoke(() => { dialogRes = MessageLightDialog.ShowConfirm(spaceCheckRes.Item2 + "，如需继续保存测试方案继续请点击【确定】，否则点击【取消】！", "提示", System.Windows.MessageBoxButton.OKCancel); });
                        if (dialogRes != MessageBoxResult.OK)
                        {
                            // Cancelling removes the entire scheme folder recursively, including
                            // copied files and anything already in it, while FileName keeps the
                            // new name.
                            if (Directory.Exists(deviceSchemeFilePath))
                            {
                                Directory.Delete(deviceSchemeFilePath, true);
                            }
                            return false;
                        }

                    }
                    Output2Log("当前定制文件大小：" + spaceCheckRes.Item2 + " 字节");
                }

                // Success is logged and Saved is set only on this path.
                Output2Log(Global.Instance.FileName + "文件保存成功！");
                Global.Instance.Saved = true;
                return true;
            }
            // Reached when the name dialog was cancelled.
            return false;
        }

        /// <summary>
        /// 文件检测并拷贝
        /// </summary>
        /// <param name="targetPath">目标文件夹</param>
        /// <param name="key">输入参数Key</param>
        /// <param name="isBasicCustom">是否为基础定制项</param>
        private bool FileCheckAndCopy(string targetPath, string key, bool isBasicCustom)
        {
            // isBasicCustom picks ResultList, used for the logo, or CustomResultList, used for
            // every other key.
            CommonInputResult currentItem;
            if (isBasicCustom)
            {
                currentItem = Global.Instance.ResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();
            }
            else
            {
                currentItem = Global.Instance.CustomResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();
            }
            // Returns true when there is nothing to copy, that is when the key is absent from the
            // chosen list or the entry is disabled.
            if (currentItem != null && currentItem.IsEnable)
            {
                var sourceFilePath = currentItem.Value;
                // The entry's value must be a path to an existing file. A bare name, as stored in
                // the JSON, passes only if it resolves relative to the current working directory.
                if (!File.Exists(sourceFilePath))
                {
                    MessageLightDialog.ShowTip("文件\"" + sourceFilePath + "\"不存在，请重新选择" + key + "！", "提示");
                    return false;
                }
                // FileCopy copies into targetPath; when it fails, the method returns false without
                // adding a message of its own.
                if (!FunctionHelper.Instance.FileCopy(sourceFilePath, targetPath))
                {
                    return false;
                }
                else
                {
                    Output2Log(Path.GetFileName(sourceFilePath) + "文件拷贝成功！");
                }
            }
            return true;
        }

        /// <summary>
        /// Checks an encrypted, zipped image-parameter package against the connected device. Item1
        /// is the verdict and Item2 the message to show when it is false. Each failing step returns
        /// at once with its own message.
        /// </summary>
        private Tuple<bool, string> IspImageCheck(string path)
        {
            IspImageCheckInfo localPara = new IspImageCheckInfo();
            IspImageCheckInfo devPara = new IspImageCheckInfo();

            // 获取设备前端类型
            ResultModel<IspImageCheckInfo> res = new IPCLapiHelper(Global.Instance.IPAddr, Global.Instance.UserName, Global.Instance.Password).GetIspCheckInfo();
            // Device-side values are fetched first; if that fails nothing local is unpacked.
            if (!res.Result)
            {
                return new Tuple<bool, string>(false, res.Message);

            }
            devPara = res.Data;

            // Unpacking happens in Global.Instance.LocalTempPath, which is created if missing. The
            // path is concatenated with file names directly, so it must end with a separator.
            var tempPath = Global.Instance.LocalTempPath;
            DirectoryInfo tempFolder = new DirectoryInfo(tempPath);
            if (!tempFolder.Exists)
            {
                tempFolder.Create();
            }

            ZipSecurityHelper.AlgoZipBase algo;

            // The helper class is chosen by the bitness of the running process.
            if (System.Environment.Is64BitProcess)
            {
                algo = new ZipSecurityHelper.AlgoZipFunc64();
            }
            else
            {
                algo = new ZipSecurityHelper.AlgoZipFunc32();
            }
            algo.Init();
            // The decrypted copy keeps the original file name inside the temp folder, and the zip
            // is then expanded into that same folder. Any exception during unzip becomes the
            // decompression-failed message.
            algo.DecryptFile(path, tempPath + Path.GetFileName(path));
            try
            {
                ZipHelper.Instance.UnZip(tempPath + Path.GetFileName(path), tempPath);
            }
            catch
            {
                return new Tuple<bool, string>(false, "图像参数文件解压失败，请检查！");
            }

            // The package must contain ODMCheckFile.xml at the root of its contents.
            if (!File.Exists(tempPath + "ODMCheckFile.xml"))
            {
                return new Tuple<bool, string>(false, "找不到ISP参数校验文件");

            }
            var doc = new System.Xml.XmlDocument();
            // Setting XmlResolver to null keeps Load from fetching external entities or DTDs
            // referenced by the file.
            doc.XmlResolver = null;
            doc.Load(tempPath + "ODMCheckFile.xml");
            // All three nodes under /ODM/IspImageImport must exist, and each missing one has its
            // own message.
            System.Xml.XmlNode prototypeNameNode = doc.SelectSingleNode("/ODM/IspImageImport/PrototypeName");
            System.Xml.XmlNode currentLightModeNode = doc.SelectSingleNode("/ODM/IspImageImport/CurrentLightMode");
            System.Xml.XmlNode presetLightModeNode = doc.SelectSingleNode("/ODM/IspImageImport/PresetLightMode");
            if (prototypeNameNode == null)
            {
                return new Tuple<bool, string>(false, "参数校验文件中找不到PrototypeName节点");

            }
            if (currentLightModeNode == null)
            {
                return new Tuple<bool, string>(false, "参数校验文件中找不到CurrentLightMode节点");

            }
            if (presetLightModeNode == null)
            {
                return new Tuple<bool, string>(false, "参数校验文件中找不到PresetLightMode节点");

            }

            localPara.PrototypeName = prototypeNameNode.InnerText;
            localPara.CurrentLightMode = currentLightModeNode.InnerText;
            localPara.PresetLightMode = presetLightModeNode.InnerText;
            // The model name in the package must equal the device's exactly; String.Equals here is
            // case-sensitive.
            if (!localPara.PrototypeName.Equals(devPara.PrototypeName))
            {
                return new Tuple<bool, string>(false, "图像参数文件型号校验失败，请检查！");
            }
            // In both save paths this check runs after TransNameToId, so an enabled "灯板类型" entry
            // already holds its device ID string, and the package's CurrentLightMode is compared
            // with that. When the entry is disabled, the device's own PresetLightMode is used
            // instead.
            ConfigModel ledType = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("灯板类型")).FirstOrDefault();

            if (ledType.IsEnable)
            {
                if (!localPara.CurrentLightMode.Equals(ledType.Value))
                {
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            else
            {
                if (!localPara.CurrentLightMode.Equals(devPara.PresetLightMode))
                {
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            // Success carries an empty message.
            return new Tuple<bool, string>(true, string.Empty);
        }
        /// <summary>
        /// 参数名称转ID
        /// </summary>
        /// <returns></returns>
        private bool TransNameToId()
        {

            // Rewrites each enabled entry of a fixed set of keys from display name to device ID
            // string, in place in Global.Instance.UserConfigModel. Each lookup pings the device
            // first and builds a fresh capability object initialised from Global.Instance.IPAddr.
            // The first failed ping returns false, and conversions done before it are kept.
            CommonInputResult vinModeConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
            ConfigModel sceneConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
            SceneCaps scene = new SceneCaps();
            if (sceneConfig != null && sceneConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                // Plate mode is read from CustomResultList and counts only when enabled with the
                // exact value "开启". In that case the license-plate scene source is used instead of
                // the plain one.
                if (vinModeConfig != null && vinModeConfig.IsEnable && vinModeConfig.Value.Equals("开启"))
                {
                    //车牌场景ID
                    scene.InitWithLicensePlateSource(Global.Instance.IPAddr);
                    // The returned ID is stored as text; for example an ID of 3 becomes "3", which
                    // TransIdToName parses back with Convert.ToInt32.
                    sceneConfig.Value = scene.GetSceneWithLicensePlateIdByName(sceneConfig.Value).ToString();
                }
                else
                {
                    //场景ID
                    scene.InitSource(Global.Instance.IPAddr);
                    sceneConfig.Value = scene.GetSceneIdByName(sceneConfig.Value).ToString();
                }

            }

            // Each remaining block follows the same pattern of ping, init, lookup and overwrite,
            // with one capability class per key.
            ConfigModel meteringConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("测光控制")).FirstOrDefault();
            if (meteringConfig != null && meteringConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                MeteringCaps metering = new MeteringCaps();
                metering.InitSource(Global.Instance.IPAddr);
                meteringConfig.Value = metering.GetMeteringCapsIdByName(meteringConfig.Value).ToString();
            }

            // Main-stream and sub-stream encodings share the same lookup against EncodeFormatCaps.
            ConfigModel mstreamConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(主码流)")).FirstOrDefault();
            if (mstreamConfig != null && mstreamConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
               
                EncodeFormatCaps encodeFormat = new EncodeFormatCaps();
                encodeFormat.InitSource(Global.Instance.IPAddr);
                mstreamConfig.Value = encodeFormat.GetEncFmtCapsIdByName(mstreamConfig.Value).ToString();
            }

            ConfigModel astreamConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(辅码流)")).FirstOrDefault();
            if (astreamConfig != null && astreamConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }            
                EncodeFormatCaps encodeFormat = new EncodeFormatCaps();
                encodeFormat.InitSource(Global.Instance.IPAddr);
                astreamConfig.Value = encodeFormat.GetEncFmtCapsIdByName(astreamConfig.Value).ToString();
            }

            ConfigModel wholeNetConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("全网通设置")).FirstOrDefault();
            if (wholeNetConfig != null && wholeNetConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                WholeNetCaps wholeNetCaps = new WholeNetCaps();
                wholeNetCaps.InitSource(Global.Instance.IPAddr);
                wholeNetConfig.Value = wholeNetCaps.GetWholeNetCapsIdByName(wholeNetConfig.Value).ToString();
            }

            // The image-parameter entry is not converted; it only requires the device to answer,
            // since IspImageCheck queries the device later.
            ConfigModel ispConfig = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像参数文件")).FirstOrDefault();
            if (ispConfig != null && ispConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
            }
            #region 叠加
            // Overlay regions 1 to 4 use keys built from the index; for example i = 2 gives "区域2",
            // "区域2_信息类型" and "区域2_对齐".
            for (int i = 1; i <= 4; i++)
            {
                ConfigModel enable = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}", i))).FirstOrDefault();
                if (enable != null && enable.IsEnable)
                {
                    if (!PingTest())
                    {
                        return false;
                    }
                    OSDInfoCaps enableCaps = new OSDInfoCaps();
                    enableCaps.InitSource(Global.Instance.IPAddr);
                    enable.Value = enableCaps.GetOSDEnableCapsIdByName(enable.Value).ToString();
                }

                ConfigModel type = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_信息类型", i))).FirstOrDefault();
                if (type != null && type.IsEnable)
                {
                    if (!PingTest())
                    {
                        return false;
                    }
                    OSDInfoCaps enableCaps = new OSDInfoCaps();
                    enableCaps.InitSource(Global.Instance.IPAddr);
                    type.Value = enableCaps.GetOSDInfoTypeCapsIdByName(type.Value).ToString();
                }

                ConfigModel align = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_对齐", i))).FirstOrDefault();
                if (align != null && align.IsEnable)
                {
                    if (!PingTest())
                    {
                        return false;
                    }
                    OSDInfoCaps enableCaps = new OSDInfoCaps();
                    enableCaps.InitSource(Global.Instance.IPAddr);
                    align.Value = enableCaps.GetOSDAlginCapsIdByName(align.Value).ToString();
                }
            }
            // Font effect, size, margin, date format and time format each get their own
            // OSDStyleCaps lookup.
            ConfigModel osdStyleStyle = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体效果")).FirstOrDefault();
            if (osdStyleStyle != null && osdStyleStyle.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                osdStyleStyle.Value = osdCaps.GetOSDFontStyleCapsIdByName(osdStyleStyle.Value).ToString();
            }
            ConfigModel osdStyleSize = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体大小")).FirstOrDefault();
            if (osdStyleSize != null && osdStyleSize.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                osdStyleSize.Value = osdCaps.GetOSDFontSizeCapsIdByName(osdStyleSize.Value).ToString();
            }
            ConfigModel osdStyleMargin = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最小边距")).FirstOrDefault();
            if (osdStyleMargin != null && osdStyleMargin.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                osdStyleMargin.Value = osdCaps.GetOSDMarginCapsIdByName(osdStyleMargin.Value).ToString();
            }
            ConfigModel osdStyleDateFormat = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("日期格式")).FirstOrDefault();
            if (osdStyleDateFormat != null && osdStyleDateFormat.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                osdStyleDateFormat.Value = osdCaps.GetOSDDateFormatCapsIdByName(osdStyleDateFormat.Value).ToString();
            }
            ConfigModel osdStyleTimeFormat = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("时间格式")).FirstOrDefault();
            if (osdStyleTimeFormat != null && osdStyleTimeFormat.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                osdStyleTimeFormat.Value = osdCaps.GetOSDTimeFormatCapsIdByName(osdStyleTimeFormat.Value).ToString();
            }
            #endregion 叠加
            ConfigModel ledType = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("灯板类型")).FirstOrDefault();
            if (ledType != null && ledType.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                LedTypeCaps ledCaps = new LedTypeCaps();
                ledCaps.InitSource(Global.Instance.IPAddr);
                ledType.Value = ledCaps.GetLedTypeIdByName(ledType.Value).ToString();
            }
            ConfigModel defaultLedMode = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("默认补光灯模式")).FirstOrDefault();
            if (defaultLedMode != null && defaultLedMode.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                LedTypeCaps ledCaps = new LedTypeCaps();
                ledCaps.InitSource(Global.Instance.IPAddr);
                defaultLedMode.Value = ledCaps.GetDefaultLedModeIdByName(defaultLedMode.Value).ToString();
            }
            ConfigModel photosensitiveType = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("光敏类型")).FirstOrDefault();
            if (photosensitiveType != null && photosensitiveType.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                PhotosensitiveCaps photosensitiveCaps = new PhotosensitiveCaps();
                photosensitiveCaps.InitSource(Global.Instance.IPAddr);
                photosensitiveType.Value = photosensitiveCaps.GetPhotosensitiveIdByName(photosensitiveType.Value).ToString();
            }
            // The "最大编码能力" entry is mapped through VinModeCaps from key to value rather than from
            // name to ID; TransIdToName maps it back by value.
            ConfigModel encExemption = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最大编码能力")).FirstOrDefault();
            if (encExemption != null && encExemption.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                VinModeCaps vinModeCaps = new VinModeCaps();
                vinModeCaps.InitSource(Global.Instance.IPAddr);
                encExemption.Value = vinModeCaps.GetDefaultVinModeValueByKey(encExemption.Value).ToString();
            }
            ConfigModel timeZox = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("时区")).FirstOrDefault();
            if (timeZox != null && timeZox.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                TimeZoneCaps timeZoneCaps = new TimeZoneCaps();
                // The time-zone table is initialised without the device address, but the ping
                // still runs first.
                timeZoneCaps.InitSource();
                string value = timeZoneCaps.GetTimeZoneSetValueByKey(timeZox.Value);
                timeZox.Value = value;
            }
            ConfigModel language = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("语言")).FirstOrDefault();
            if(language != null && language.IsEnable)
            {
                if (!PingTest())
                {
                    return false;
                }
                IPCLanguageCaps lanCaps = new IPCLanguageCaps();
                lanCaps.InitSource(Global.Instance.IPAddr);
                string value1 = lanCaps.GetLanguageEnumByKey(language.Value).ToString();
                string value2 = lanCaps.GetLanguageValueByKey(language.Value).ToString();
                // Language is stored as two parts joined by a comma: the result of
                // GetLanguageEnumByKey first and GetLanguageValueByKey second, so results 5 and 9
                // give "5,9". TransIdToName reads back only the part before the comma.
                language.Value = value1 + "," + value2;
            }

            // Reached only when every needed ping succeeded.
            return true;
        }

        /// <summary>
        /// Inverse of TransNameToId for a model just loaded from disk, working on that model rather
        /// than the global one. Each enabled entry is pinged, parsed with Convert.ToInt32 and
        /// replaced by the name found on the device, or left as the stored ID when no name comes
        /// back. Returns null when a ping fails, and a non-numeric stored value makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        private UserConfigModel TransIdToName(UserConfigModel userConfigModel)
        {
            // Plate mode is read from the loaded model here, not from CustomResultList as in
            // TransNameToId.
            ConfigModel plateRecog = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
            ConfigModel sceneConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
            SceneCaps scene = new SceneCaps();
            if (sceneConfig != null && sceneConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                if (plateRecog != null && plateRecog.IsEnable && plateRecog.Value.Equals("开启"))
                {
                    //车牌场景ID
                    scene.InitWithLicensePlateSource(Global.Instance.IPAddr);
                    string tempName = scene.GetSceneWithLicensePlateNameById(Convert.ToInt32(sceneConfig.Value));
                    // Unknown IDs are kept as they are; for example a stored "7" with no matching
                    // scene stays "7" instead of being blanked.
                    sceneConfig.Value = string.IsNullOrEmpty(tempName) ? sceneConfig.Value : tempName;
                }
                else
                {
                    //场景ID
                    scene.InitSource(Global.Instance.IPAddr);
                    string tempName = scene.GetSceneNameById(Convert.ToInt32(sceneConfig.Value));
                    sceneConfig.Value = string.IsNullOrEmpty(tempName) ? sceneConfig.Value : tempName;
                }
            }


            ConfigModel meteringConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("测光控制")).FirstOrDefault();
            if (meteringConfig != null && meteringConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                MeteringCaps metering = new MeteringCaps();
                metering.InitSource(Global.Instance.IPAddr);
                string tempName = metering.GetMeteringCapsNameById(Convert.ToInt32(meteringConfig.Value));
                meteringConfig.Value = string.IsNullOrEmpty(tempName) ? meteringConfig.Value : tempName;
            }

            ConfigModel mstreamConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(主码流)")).FirstOrDefault();
            if (mstreamConfig != null && mstreamConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                EncodeFormatCaps encodeFormat = new EncodeFormatCaps();
                encodeFormat.InitSource(Global.Instance.IPAddr);
                string tempName = encodeFormat.GetEncFmtCapsNameById(Convert.ToInt32(mstreamConfig.Value));
                mstreamConfig.Value = string.IsNullOrEmpty(tempName) ? mstreamConfig.Value : tempName;
            }

            ConfigModel astreamConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(辅码流)")).FirstOrDefault();
            if (astreamConfig != null && astreamConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                EncodeFormatCaps encodeFormat = new EncodeFormatCaps();
                encodeFormat.InitSource(Global.Instance.IPAddr);
                string tempName = encodeFormat.GetEncFmtCapsNameById(Convert.ToInt32(astreamConfig.Value));
                astreamConfig.Value = string.IsNullOrEmpty(tempName) ? astreamConfig.Value : tempName;
            }

            ConfigModel wholeNetConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("全网通设置")).FirstOrDefault();
            if (wholeNetConfig != null && wholeNetConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                WholeNetCaps wholeNetCaps = new WholeNetCaps();
                wholeNetCaps.InitSource(Global.Instance.IPAddr);
                string tempName = wholeNetCaps.GetWholeNetCapsNameById(Convert.ToInt32(wholeNetConfig.Value));
                wholeNetConfig.Value = string.IsNullOrEmpty(tempName) ? wholeNetConfig.Value : tempName;
            }

            // Only a connectivity check, as in TransNameToId.
            ConfigModel ispConfig = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像参数文件")).FirstOrDefault();
            if (ispConfig != null && ispConfig.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
            }

            #region 叠加

            // Same four overlay regions and key pattern as in TransNameToId.
            for (int i = 1; i <= 4; i++)
            {
                ConfigModel enable = userConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}", i))).FirstOrDefault();
                if (enable != null && enable.IsEnable)
                {
                    if (!PingTest())
                    {
                        return null;
                    }
                    OSDInfoCaps Caps = new OSDInfoCaps();
                    Caps.InitSource(Global.Instance.IPAddr);
                    var tempName = Caps.GetOSDEnableCapsNameById(Convert.ToInt32(enable.Value));
                    enable.Value = string.IsNullOrEmpty(tempName) ? enable.Value : tempName;
                }

                ConfigModel type = userConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_信息类型", i))).FirstOrDefault();
                if (type != null && type.IsEnable)
                {
                    if (!PingTest())
                    {
                        return null;
                    }
                    OSDInfoCaps Caps = new OSDInfoCaps();
                    Caps.InitSource(Global.Instance.IPAddr);
                    var tempName = Caps.GetOSDInfoTypeCapsNameById(Convert.ToInt32(type.Value));
                    type.Value = string.IsNullOrEmpty(tempName) ? type.Value : tempName;
                }

                ConfigModel align = userConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_对齐", i))).FirstOrDefault();
                if (align != null && align.IsEnable)
                {
                    if (!PingTest())
                    {
                        return null;
                    }
                    OSDInfoCaps Caps = new OSDInfoCaps();
                    Caps.InitSource(Global.Instance.IPAddr);
                    var tempName = Caps.GetOSDAlginCapsNameById(Convert.ToInt32(align.Value));
                    align.Value = string.IsNullOrEmpty(tempName) ? align.Value : tempName;
                }
            }

            ConfigModel osdStyleStyle = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体效果")).FirstOrDefault();
            if (osdStyleStyle != null && osdStyleStyle.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                string tempName = osdCaps.GetOSDFontStyleCapsNameById(Convert.ToInt32(osdStyleStyle.Value));
                osdStyleStyle.Value = string.IsNullOrEmpty(tempName) ? osdStyleStyle.Value : tempName;
            }
            ConfigModel osdStyleSize = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体大小")).FirstOrDefault();
            if (osdStyleSize != null && osdStyleSize.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                string tempName = osdCaps.GetOSDFontSizeCapsNameById(Convert.ToInt32(osdStyleSize.Value));
                osdStyleSize.Value = string.IsNullOrEmpty(tempName) ? osdStyleSize.Value : tempName;
            }
            ConfigModel osdStyleMargin = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("最小边距")).FirstOrDefault();
            if (osdStyleMargin != null && osdStyleMargin.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                string tempName = osdCaps.GetOSDMarginCapsNameById(Convert.ToInt32(osdStyleMargin.Value));
                osdStyleMargin.Value = string.IsNullOrEmpty(tempName) ? osdStyleMargin.Value : tempName;
            }
            ConfigModel osdStyleDateFormat = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("日期格式")).FirstOrDefault();
            if (osdStyleDateFormat != null && osdStyleDateFormat.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                string tempName = osdCaps.GetOSDDateFormatCapsNameById(Convert.ToInt32(osdStyleDateFormat.Value));
                osdStyleDateFormat.Value = string.IsNullOrEmpty(tempName) ? osdStyleDateFormat.Value : tempName;
            }
            ConfigModel osdStyleTimeFormat = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("时间格式")).FirstOrDefault();
            if (osdStyleTimeFormat != null && osdStyleTimeFormat.IsEnable)
            {
                OSDStyleCaps osdCaps = new OSDStyleCaps();
                osdCaps.InitSource(Global.Instance.IPAddr);
                string tempName = osdCaps.GetOSDTimeFormatCapsNameById(Convert.ToInt32(osdStyleTimeFormat.Value));
                osdStyleTimeFormat.Value = string.IsNullOrEmpty(tempName) ? osdStyleTimeFormat.Value : tempName;
            }

            #endregion 叠加

            ConfigModel ledType = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("灯板类型")).FirstOrDefault();
            if (ledType != null && ledType.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                LedTypeCaps ledCaps = new LedTypeCaps();
                ledCaps.InitSource(Global.Instance.IPAddr);
                string tempName = ledCaps.GetLedTypeNameById(Convert.ToInt32(ledType.Value));
                ledType.Value = string.IsNullOrEmpty(tempName) ? ledType.Value : tempName;
            }
            ConfigModel defaultLedMode = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("默认补光灯模式")).FirstOrDefault();
            if (defaultLedMode != null && defaultLedMode.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                LedTypeCaps ledCaps = new LedTypeCaps();
                ledCaps.InitSource(Global.Instance.IPAddr);
                string tempName = ledCaps.GetDefaultLedModeNameById(Convert.ToInt32(defaultLedMode.Value));
                defaultLedMode.Value = string.IsNullOrEmpty(tempName) ? defaultLedMode.Value : tempName;
            }
            ConfigModel photosensitiveType = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("光敏类型")).FirstOrDefault();
            if (photosensitiveType != null && photosensitiveType.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                PhotosensitiveCaps photosensitiveCaps = new PhotosensitiveCaps();
                photosensitiveCaps.InitSource(Global.Instance.IPAddr);
                string tempName = photosensitiveCaps.GetPhotosensitiveNameById(Convert.ToInt32(photosensitiveType.Value));
                photosensitiveType.Value = string.IsNullOrEmpty(tempName) ? photosensitiveType.Value : tempName;
            }
            ConfigModel encExemption = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("最大编码能力")).FirstOrDefault();
            if (encExemption != null && encExemption.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                VinModeCaps vinModeCaps = new VinModeCaps();
                vinModeCaps.InitSource(Global.Instance.IPAddr);
                string tempName = vinModeCaps.GetDefaultVinModeKeyByValue(encExemption.Value);
                // Unlike the ID lookups above, a "最大编码能力" value with no matching key is cleared to
                // an empty string.
                encExemption.Value = string.IsNullOrEmpty(tempName) ? string.Empty : tempName;
            }
            ConfigModel timeZox = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("时区")).FirstOrDefault();
            if (timeZox != null && timeZox.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                TimeZoneCaps timeZoneCaps = new TimeZoneCaps();
                timeZoneCaps.InitSource();
                string tempName = timeZoneCaps.GetTimeZoneKeyBySetValue(timeZox.Value);
                // The time zone follows the same rule: no match leaves an empty value.
                timeZox.Value = string.IsNullOrEmpty(tempName) ? string.Empty : tempName;
            }
            ConfigModel language = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("语言")).FirstOrDefault();
            if(language != null && language.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                IPCLanguageCaps lanCaps = new IPCLanguageCaps();
                lanCaps.InitSource(Global.Instance.IPAddr);
                // Only the part before the first comma is parsed as Int64, and the second part
                // written by TransNameToId is ignored. A value without a comma is parsed whole,
                // and a non-numeric first part throws FormatException.
                string tempName = lanCaps.GetLanguageKeyByEnum(Convert.ToInt64(language.Value.Split(',')[0])).ToString();
                language.Value = tempName;
            }
            // The two switches are set to "true" or "false" from IsEnable, whatever the file held.
            // Only the enabled case needs the device to answer a ping.
            ConfigModel osdTag = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("OSD字体")).FirstOrDefault();
            if (osdTag != null && osdTag.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                osdTag.Value = "true";
            }
            else if (osdTag != null && !osdTag.IsEnable)
            {
                osdTag.Value = "false";
            }

            ConfigModel wifiTag = userConfigModel.ConfigModelList.Where(x => x.Key.Equals("WiFi提示音")).FirstOrDefault();
            if (wifiTag != null && wifiTag.IsEnable)
            {
                if (!PingTest())
                {
                    return null;
                }
                wifiTag.Value = "true";
            }
            else if (wifiTag != null && !wifiTag.IsEnable)
            {
                wifiTag.Value = "false";
            }
            // The same instance that was passed in is returned, now holding display names.
            return userConfigModel;
        }

        /// <summary>
        /// Pings Global.Instance.IPAddr through PingHelper and on failure shows the connection
        /// error through the UI dispatcher before returning false. Callers ping once per converted
        /// entry, so a scheme with ten enabled device entries pings ten times.
        /// </summary>
        private bool PingTest()
        {
            if (!PingHelper.PingTest(Global.Instance.IPAddr, 500))
            {
                this.WPFDispatcherInvoke(() =>
                                         MessageLightDialog.ShowError("设备连接失败！\n请先点击<连接设备>按钮确认配置的设备IP是否正确。", "提示"));
                return false;
            }
            return true;
        }
        #endregion
    }
}
