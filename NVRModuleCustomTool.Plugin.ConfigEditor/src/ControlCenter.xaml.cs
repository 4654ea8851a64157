using DevExpress.Mvvm;
using NVRModuleCustomTool.Plugin.ConfigEditor.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

namespace NVRModuleCustomTool.Plugin.ConfigEditor
{
    /// <summary>
    /// ControlCenter.xaml 的交互逻辑
    /// </summary>
    public partial class ControlCenter : UserControl, IUCFControl
    {
        public string MagnetID { get; set; }

        public ControlCenter()
        {
            InitializeComponent();
            // The control is its own DataContext, so bindings resolve against the command
            // properties on this class.
            DataContext = this;
        }

        public void Init(string magnetID, Orientation orientation = Orientation.Horizontal)
        {
            this.MagnetID = magnetID;

            SystemPanel.Orientation = orientation;
            //增加按钮
            Thickness buttonMargin = new Thickness(20, 0, 0, 0);
            PictrueButton btnCreate = new PictrueButton()
            {
                ImagePath = "/NVRModuleCustomTool.Plugin.ConfigEditor;component/Resources/NewFile.png",
                Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.New"),
                Command = CreateFileCommand,
                Margin = buttonMargin,
            };
            SystemPanel.AppendButtons(btnCreate);

            PictrueButton btnOpen = new PictrueButton()
            {
                ImagePath = "/NVRModuleCustomTool.Plugin.ConfigEditor;component/Resources/OpenFile.png",
                Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.Open"),
                Command = OpenFileCommand,
                Margin = buttonMargin,
            };
            SystemPanel.AppendButtons(btnOpen);

            PictrueButton btnSave = new PictrueButton()
            {
                ImagePath = "/NVRModuleCustomTool.Plugin.ConfigEditor;component/Resources/Save.png",
                Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.Save"),
                Command = SaveFileCommand,
                Margin = buttonMargin,
            };
            SystemPanel.AppendButtons(btnSave);

            PictrueButton btnSaveAs = new PictrueButton()
            {
                ImagePath = "/NVRModuleCustomTool.Plugin.ConfigEditor;component/Resources/SaveAs.png",
                Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SaveAs"),
                Command = SaveAsFileCommand,
                Margin = buttonMargin,
            };
            SystemPanel.AppendButtons(btnSaveAs);

            PictrueButton btnManage = new PictrueButton()
            {
                ImagePath = "/NVRModuleCustomTool.Plugin.ConfigEditor;component/Resources/OpenFile.png",
                Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.Manager"),
                Command = ManageFileCommand,
                Margin = buttonMargin,
            };
            SystemPanel.AppendButtons(btnManage);

            SystemPanel.LogButtonVisibility = Visibility.Collapsed;
            // The init command is wired up while its button is hidden, so SystemControl still
            // receives a command.
            SystemPanel.SysInitCommand = this.SysInitCommand;
            SystemPanel.SysInitButtonVisibility = Visibility.Collapsed;
        }

        public DelegateCommand SysInitCommand
        {
            // Each get returns a new DelegateCommand. The buttons in Init keep the instance they
            // received at that time.
            get
            {
                return new DelegateCommand(() =>
                {

                }, () => true);
            }
        }

        public DelegateCommand OpenFileCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    //打开文件
                    //从UserData里找到所有的Device名称
                    string strPath = PathConstants.UserDataPath + "UserSetting\\";

                    if (!Directory.Exists(strPath))
                        Directory.CreateDirectory(strPath);

                    // The list is rebuilt from disk on every open, so folders removed outside the
                    // tool drop out of it.
                    Singleton<Global>.Instance.Devicelist.Clear();
                    Directory.GetDirectories(strPath).ToList().ForEach(x =>
                    {
                        // The "Software" folder under UserSetting is not a profile, so it is kept
                        // out of the device list.
                        if (!x.Equals(strPath + "Software"))
                            Singleton<Global>.Instance.Devicelist.Add(Path.GetFileName(x));
                    });

                    var title = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.OpenSolution");
                    var message = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SelectSolution");
                    var tup = Singleton<FunctionHelper>.Instance.PrototypeNameInputDialog(Singleton<Global>.Instance.Devicelist,title,message);
                    if (tup.Item1 == false)
                        return;

                    Singleton<Global>.Instance.TargetFileName = tup.Item2;
                    // The profile is expected at UserSetting\<name before first '.'>\<full name>,
                    // the same layout SaveFile writes.
                    string fileName = strPath + Singleton<Global>.Instance.TargetFileName.Split('.')[0] + "\\" + Singleton<Global>.Instance.TargetFileName;



                    var read = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<UserConfigModel>(fileName, true, false);
                    if(read.Item1)
                        Singleton<Global>.Instance.UserConfigModel = read.Item2;
                    else
                    {
                        MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.ConfigNotCompatible"), "提示");
                        return;
                    }


                    var FileKeyList = Singleton<Global>.Instance.FileKeyList;
                    foreach (string key in FileKeyList)
                    {
                        var result = Singleton<Global>.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(key)).FirstOrDefault();
                        // result is taken with FirstOrDefault. A file key that is not in the
                        // loaded profile gives null here.
                        if(result != null && string.IsNullOrEmpty(result.Value) == false && result.IsEnable)
                        {
                            // Stored file values are bare names. They are turned back into full
                            // paths inside the profile folder, so a later save copies them from
                            // there.
                            result.Value = strPath + Singleton<Global>.Instance.TargetFileName.Split('.')[0] + "\\" + result.Value;
                        }
                    }
                    //配置文件打开，重写resultlist
                    Singleton<Global>.Instance.CMMessenger.Send<bool>(true, MagnetID + "UpdateConfigData");

                    //保存filename,用作自动保存
                    Singleton<Global>.Instance.FileName = Singleton<Global>.Instance.TargetFileName;
                    Singleton<Global>.Instance.Saved = true;
                    Output2Log(Singleton<Global>.Instance.TargetFileName + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FileOpenSuccess"));
                }, () => true);

            }
        }

        public DelegateCommand CreateFileCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Clearing FileName makes the next Save behave as Save As and ask for a name.
                    Singleton<Global>.Instance.FileName = string.Empty;
                    Singleton<Global>.Instance.CMMessenger.Send<bool>(true, MagnetID + "CreateBlankConfig");
                }, () => true);
            }
        }

        public DelegateCommand SaveFileCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Sending "CheckList" first lets the receiver set Global.CheckSuccess before
                    // SaveFile reads it. If this send is skipped, SaveFile sees a stale flag and
                    // may skip saving or save unchecked input.
                    Singleton<Global>.Instance.CMMessenger.Send<bool>(true, this.MagnetID + "CheckList");
                    //首要之初，检测filename是否为空，为空认为从未执行过保存另存为，要检测结果，否则不需要
                    var lastSettingName = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.LastCustomaziedInfo") + ".utd";
                    // bVal is true, meaning the name dialog is shown, when no file name is set yet
                    // or the current name equals the localized last-customized-info name plus
                    // ".utd". Any other name is saved in place under the same name without asking.
                    bool bVal = (!string.IsNullOrEmpty(Singleton<Global>.Instance.FileName) && !Singleton<Global>.Instance.FileName.Equals(lastSettingName)) ? false : true;
                    SaveFile(bVal);

                }, () => true);
            }
        }

        public DelegateCommand SaveAsFileCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Singleton<Global>.Instance.CMMessenger.Send<bool>(true, this.MagnetID + "CheckList");
                    SaveFile();
                }, () => true);
            }
        }

        public DelegateCommand ManageFileCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    //处理管理：打开管理界面
                    Process.Start(PathConstants.UserDataPath + "\\UserSetting\\");
                }, () => true);
            }
        }

        private void Output2Log(string msg, bool isError = false)
        {
            AtsOutputModel outputModel = new AtsOutputModel();
            // The log line is prefixed with the time, for example "14:03:07:" followed by the
            // message.
            outputModel.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            outputModel.OutputColor = isError ? OutputColorType.Error : OutputColorType.Information;
            Singleton<MessengerHelper>.Instance.OutputToRun(this.MagnetID, outputModel);
        }

        private bool SaveFile(bool isSaveAsFile = true)
        {
            //如果输入结果check通过，则开始进行保存的里面的功能
            if (Singleton<Global>.Instance.CheckSuccess)
            {
                //重置输入的结果检测状态
                Singleton<Global>.Instance.CheckSuccess = false;
                string DeviceEditorPath;
                if (isSaveAsFile)
                {
                    //保存为，触发一个inputform来输入文件名和设备名称
                    var tup = Singleton<FunctionHelper>.Instance.SaveAsNameInputDialog();
                    if (tup.Item1 == false)
                        return false;
                    Singleton<Global>.Instance.FileName = tup.Item2;
                    
                    
                }
                //从resultlist里拿结果，重新改造成configlist，进行保存,复制文件
                Singleton<Global>.Instance.UserConfigModel.ConfigModelList.Clear();


                foreach (CommonInputResult result in Singleton<Global>.Instance.ResultList)
                {

                    ConfigModel configModel = new ConfigModel(result.Key, string.Empty, false, false);
                    // Disabled items are saved with an empty value, even if the form still holds
                    // text.
                    string value = result.IsEnable ? result.Value : string.Empty;
                    if (result.IsEnable)
                    {
                        if (Singleton<Global>.Instance.FileKeyList.Contains(result.Key))
                        {
                            // File entries keep only the file name. For example, "D:\img\logo.png"
                            // is stored as "logo.png", because the file itself is copied into the
                            // profile folder further down.
                            configModel.Value = Path.GetFileName(value);
                        }
                        else
                        {
                            if (result.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName")))
                            {
                                var vendorName = result.Value.ToUpper();
                                // vendorName is already upper-cased, so every comparison here
                                // ignores case. Equals rejects only exact matches, while Contains
                                // rejects any name that includes the text.
                                if (vendorName.Equals("EXAMPLECORP") || vendorName.Equals("EXC") || vendorName.Contains("示例科技") || vendorName.ToUpper().Contains("EXAMPLEBRAND"))
                                {
                                    MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorNameError"), "提示");
                                    return false;
                                }
                            }
                            configModel.Value = value;
                            if (result.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password")) && string.IsNullOrEmpty(configModel.Value))
                            {
                                // An empty password is stored as the fixed marker "ZBBEMPTY"
                                // rather than as an empty value. Whatever reads the profile has to
                                // treat that marker as "no password".
                                configModel.Value = "ZBBEMPTY";
                            }
                            if (result.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User")))
                            {
                                // The user value "default" is rejected. The comparison is
                                // case-sensitive, so "Default" passes.
                                if (result.Value.Equals("default"))
                                {
                                    MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UserNotSet"), "提示");
                                    return false;
                                }
                                // The same character set is also appended to the error message so
                                // the user sees which characters are not allowed.
                                string invalidStr = "/\\:*?'\"<>|%";
                                foreach (char word in invalidStr.ToList())
                                {
                                    if (result.Value.Contains(word))
                                    {
                                        MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UserNotContain") + invalidStr, "提示");
                                        return false;
                                    }
                                }
                            }
                            if (result.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password")))
                            {
                                string invalidStr = "/\\:*?'\"<>|%";
                                foreach (char word in invalidStr.ToList())
                                {
                                    if (result.Value.Contains(word))
                                    {
                                        MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.PwdNotContain") + invalidStr, "提示");
                                        return false;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        configModel.Value = value;
                    }
                    configModel.IsEnable = result.IsEnable;
                    Singleton<Global>.Instance.UserConfigModel.ConfigModelList.Add(configModel);
                }
                //所有信息更新完成后，重置initmodel，在对所有enable的configitem进行一个拷贝，将源文件名作为key取出来，复制文件（判断文件存在性，处理异常）
                Singleton<Global>.Instance.CMMessenger.Send<bool>(true, this.MagnetID + "CheckList");

                // The profile folder name is the part of FileName before the first '.'. For
                // example, "abc.v2.utd" maps to UserSetting\abc\, while the JSON file keeps the
                // full name "abc.v2.utd".
                DeviceEditorPath = PathConstants.UserDataPath + @"UserSetting\" + Singleton<Global>.Instance.FileName.Split('.')[0] + "\\";
                if (!Directory.Exists(DeviceEditorPath))
                {
                    Directory.CreateDirectory(DeviceEditorPath);
                }
                //检测并复制存在的文件
                foreach (string key in Singleton<Global>.Instance.FileKeyList)
                {
                    //查看对应key的value是否存在，存在则拷贝
                    if (!FileCheckAndCopy(key, DeviceEditorPath))
                    {
                        return false;
                    }
                }
                //有默认路径的内容也进行检测,不存在则在路径找一个存在的放进去
                foreach (string key in Singleton<Global>.Instance.DefaultFileKeyList)
                {
                    //查看对应key的value是否存在，存在则拷贝
                    if (!DefaultFileCheckAndCopy(key, DeviceEditorPath))
                    {
                        return false;
                    }
                }

                //保存成功后，清除未保存标识
                Singleton<Global>.Instance.Saved = true;


                Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation<UserConfigModel>(DeviceEditorPath + Singleton<Global>.Instance.FileName, Singleton<Global>.Instance.UserConfigModel, false);
                Output2Log(Singleton<Global>.Instance.FileName + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FileSaveSuccess"));


            }
            return true;
        }

        private bool FileCheckAndCopy(string key, string path)
        {
            // A file key missing from ResultList aborts the whole save and only writes to the log.
            // A disabled key is skipped and counts as success.
            var configitem = Singleton<Global>.Instance.ResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();
            if (configitem == null)
            {
                Output2Log(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.NotFind") + key + "！");
                return false;
            }
            if (configitem.IsEnable)
            {
                string value = configitem.Value;
                // A missing source file stops the save. Files copied for earlier keys stay in the
                // profile folder.
                if (!File.Exists(value))
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.NotFindFile") + "\"" + value + "\"，" +
                                               ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SelectRetry") + key + "！", "提示");
                    return false;
                }
                else
                {
                    if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(value, path))
                    {
                        return false;
                    }
                    Output2Log(Path.GetFileName(value) + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FileCopySuccess"));
                }

            }
            return true;
        }

        private bool DefaultFileCheckAndCopy(string key, string path)
        {
            string rootPath;
            // configitem is not null-checked here. Each branch below dereferences it when the key
            // matches one of the three factory keys.
            CommonInputResult configitem = Singleton<Global>.Instance.ResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();

            //工厂默认logo,工厂默认web,工厂通道logo都采用Resources\Logo下的默认文件
            rootPath = "";
            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo"))
            {
                rootPath = PathConstants.UserConfigPath + @"\Resources\Logo\" + @"bootlogo_non.gz";
                //查找文件是否存在，不存在则报异常
                if (configitem.IsEnable)
                {
                    if (!File.Exists(rootPath))
                    {
                        // "?? \"\"" keeps the dialog from receiving null when the resource string
                        // is missing.
                        MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotBootLogoFile") ?? "", "提示");
                        return false;
                    }
                    if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(rootPath, path))
                    {
                        return false;
                    }
                    Output2Log(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogoFile") ?? "");
                }


            }
            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo"))
            {
                rootPath = PathConstants.UserConfigPath + @"\Resources\Logo\" + @"res.zip";
                //查找文件是否存在，不存在则报异常
                if (configitem.IsEnable)
                {
                    if (!File.Exists(rootPath))
                    {
                        MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryWebFile") ?? "", "提示");
                        return false;
                    }
                    if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(rootPath, path))
                    {
                        return false;
                    }
                    Output2Log(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogoFile") ?? "");
                }


            }
            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo"))
            {
                rootPath = PathConstants.UserConfigPath + @"\Resources\Logo\" + @"previewlogo.zip";
                //查找文件是否存在，不存在则报异常
                if (configitem.IsEnable)
                {
                    if (!File.Exists(rootPath))
                    {
                        MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryChannelFile") ?? "", "提示");
                        return false;
                    }
                    if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(rootPath, path))
                    {
                        return false;
                    }
                    Output2Log(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryChannelLogoFile") ?? "");
                }


            }

            return true;
        }


    }
}
