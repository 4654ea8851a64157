/*
 * Prepares one magnet's test unit before a run, and does no cleanup on exit. SysInitFunc picks and
 * loads the test sequence into the shared Global instance, turns on result recording, and clears
 * the video player and the known devices on the UI thread. When a custom package is selected, it
 * loads that package's settings, checks them against the license, copies its logo, audio and ISP
 * image files into the local temp folder, and records which customizations apply. It then copies
 * the selected software package. The helpers and the Global state are fetched from InjectHelper by
 * MagnetID, and a failed step ends initialization with false.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using System.Windows;

using FunctionHelper = CommonModuleCustomTool.Plugin.MergeTest.Functions.FunctionHelper;
namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public class GlobalUnit : LocalGlobalFunction<UUTControler>
    {
        /// <summary>
        /// Each helper property does a fresh InjectHelper lookup keyed by MagnetID on every access,
        /// so it returns whatever is registered for this magnet at that moment.
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        public CustomHelper CustomHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<CustomHelper>(MagnetID);
            }
        }

        public DeviceHelper DeviceHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<DeviceHelper>(MagnetID);
            }
        }

        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// MagnetID is assigned before PlatFunctions is built because the platform functions take
        /// the same ID, and all helper properties depend on it too.
        /// </summary>
        public GlobalUnit(String magnetId) : base(magnetId)
        {
            MagnetID = magnetId;
            PlatFunctions = new LocalPlatUIFunctions(MagnetID);
        }

        /// <summary>
        /// Parallel testing needs no setup here, so it reports success at once.
        /// </summary>
        protected override Boolean ParrarellTestInit()
        {
            return true;
        }

        /// <summary>
        /// Exit has no cleanup and always reports success.
        /// </summary>
        protected override Boolean SysExitFunc()
        {
            return true;
        }

        /// <summary>
        /// The steps run in order and stop at the first failure with false. Later steps read what
        /// earlier ones stored in GlobalInstance, such as UserConfigModel and ManuinfoModel. When
        /// LogoCopy or FileCopy fails for a package file, this method returns without showing a
        /// dialog of its own.
        /// </summary>
        protected override Boolean SysInitFunc()
        {
            string sequencePath = string.Empty;
            // With no sequence name configured, the device-type default is used: for device type D
            // the path is UserConfigPath + TestUnitSource\D.utd. Paths are joined by plain
            // concatenation, so UserConfigPath and TestConfigPath must end with a separator.
            if (string.IsNullOrEmpty(GlobalInstance.CurrentCfgSequenceName))
            {
                sequencePath = PathConstants.UserConfigPath + @"TestUnitSource\" + GlobalInstance.CurrentDeviceType + ".utd";
            }
            else
            {
                sequencePath = GlobalInstance.TestConfigPath + GlobalInstance.CurrentCfgSequenceName;
            }
            //加载sequence
            var _TestSolution = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<TestSolution>(
            sequencePath, true);
            // Item1 is the load-and-validate result and Item2 the model. TestSequence is replaced
            // only after a successful load, so a failed load leaves the previous sequence in
            // Global.
            if (!_TestSolution.Item1)
            {
                MessageLightDialog.ShowError("配置文件不兼容！", "提示");
                return false;
            }

            GlobalInstance.TestSequence = _TestSolution.Item2.TestList;

            //是否创建测试结果记录
            Singleton<DataCenterContext>.Instance.IsUploadTestRecord = true;

            // Both DataCenterContext flags are set on every init, before any custom-package check
            // can fail.
            Singleton<DataCenterContext>.Instance.IsCreateResult3 = true;

            // Runs synchronously on the WPF UI thread. The device IPs are first copied into
            // removeList, so every DeleteDevice message is sent after the enumeration of
            // UUTControlerList has finished. The two worker threads are aborted only when
            // UUTControlerList is not null.
            this.WPFDispatcherInvoke(() => {
                if (GlobalInstance.VideoPictureBox != null)
                {
                    GlobalInstance.CMMessenger.Send(System.Drawing.Color.Black, "ClearVideoPlayerControl_" + MagnetID);
                }

                GlobalInstance.FileName = "视频播放器";


                if (GlobalInstance.UUTControlerList != null)
                {
                    var removeList = new List<string>();
                    foreach (UUTControler device in GlobalInstance.UUTControlerList)
                    {
                        removeList.Add(device.IP);
                    }

                    foreach (var ip in removeList)
                    {
                        GlobalInstance.CMMessenger.Send(ip, "DeleteDevice_" + MagnetID);
                    }

                    //结束线程
                    GlobalInstance.findDeviceThread?.Abort();
                    // Each thread field is set to null after Abort, so on the next init the ?.
                    // calls skip it.
                    GlobalInstance.findDeviceThread = null;

                    GlobalInstance.AutoVideoPlayerThread?.Abort();
                    GlobalInstance.AutoVideoPlayerThread = null;
                }
            });

            //获取订制路径
            if (!string.IsNullOrEmpty(GlobalInstance.CurrentCustomFile))
            {
                //订制路径,解析定制方案
                String customPath = GlobalInstance.CustomConfigPath + GlobalInstance.CurrentCustomFile;
                // Each custom package is a folder and a .utd file of the same name under
                // UserSetting\CustomConfig.
                if (!System.IO.Directory.Exists(customPath))
                {
                    MessageLightDialog.ShowTip("定制方案文件夹" + GlobalInstance.CurrentCustomFile + "不存在！", "提示");
                    return false;
                }

                // For CurrentCustomFile A this is CustomConfigPath + A\A.utd, inside the folder
                // checked above.
                String sourcePath = customPath + "\\" + GlobalInstance.CurrentCustomFile + ".utd";
                if (!System.IO.File.Exists(sourcePath))
                {
                    MessageLightDialog.ShowTip("定制方案配置文件" + GlobalInstance.CurrentCustomFile + "不存在！", "提示");
                    return false;
                }

                //解析订制文件
                var utdConfigModel = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation
                    <VELNEVIO.TALRIMEX.TestStudioFramework.Model.UserConfigModel>(sourcePath, true);
                // The parsed model becomes GlobalInstance.UserConfigModel, and the steps below
                // read their settings from it.
                if (utdConfigModel.Item1)
                {
                    GlobalInstance.UserConfigModel = utdConfigModel.Item2;
                }
                else
                {
                    MessageLightDialog.ShowError("配置文件不兼容！-" + _TestSolution.Item3 + "-" + sourcePath, "提示");
                    return false;
                }

                // Every key/value pair of the package is written into ManuinfoModel before the
                // license check, so the model holds these values even when the check below rejects
                // the package.
                foreach (var item in GlobalInstance.UserConfigModel.ConfigModelList)
                {
                    GlobalInstance.ManuinfoModel.SetString(item.Key, item.Value);
                }

                //检查定制方案
                var result =  Singleton<LicenseCache>.Instance.CheckLocalFile(GlobalInstance.UserConfigModel.ConfigModelList);

                // CheckLocalFile returns the items the license does not allow. A non-empty result
                // aborts init and lists each item on its own line under the three header lines.
                if (result.Count > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append("---请重新配置定制方案---\n");
                    sb.Append("---发现授权文件不支持的定制项目---\n");
                    sb.Append("---以下项目被禁用---\n");
                    foreach (var item in result)
                    {
                        sb.Append(item + "\n");
                    }
                    MessageLightDialog.ShowError(sb.ToString(), "提示");
                    return false;
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LogoFileName))
                {
                    // Whatever the logo's source name, after a successful copy its path is set to
                    // LocalTempPath + logo.png.
                    string logoPath = customPath + "\\" + GlobalInstance.ManuinfoModel.LogoFileName;
                    if (!FunctionHelperInstance.LogoCopy(logoPath))
                    {
                        return false;
                    }
                    else
                    {
                        GlobalInstance.ManuinfoModel.LogoPath = GlobalInstance.LocalTempPath + "logo.png";
                    }
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName))
                {
                    // Unlike the logo, audio files and the ISP image keep their own names in
                    // LocalTempPath. Each is skipped when its name is empty, and a failed copy
                    // fails the whole init.
                    string audioFilePath = customPath + "\\" + GlobalInstance.ManuinfoModel.AudioFileName;
                    if (!FunctionHelperInstance.FileCopy(audioFilePath))
                    {
                        return false;
                    }

                    else
                    {
                        GlobalInstance.ManuinfoModel.AudioFilePath = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.AudioFileName;
                    }
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                {
                    string audioFilePath = customPath + "\\" + GlobalInstance.ManuinfoModel.AudioFile2Name;
                    if (!FunctionHelperInstance.FileCopy(audioFilePath))
                    {
                        return false;
                    }

                    else
                    {
                        GlobalInstance.ManuinfoModel.AudioFile2Path = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.AudioFile2Name;
                    }
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                {
                    string sourceFile = customPath + "\\" + GlobalInstance.ManuinfoModel.IspImageFileName;


                    if (!FunctionHelperInstance.FileCopy(sourceFile))//2020-09-09 更改为拷贝精确文件名
                    {
                        return false;//2020-09-09 影响操作，直接返回失败 
                    }
                    else
                    {
                        GlobalInstance.ManuinfoModel.IspImageFilePath = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.IspImageFileName;

                        //IspImage文件解析 获取IspImage的校验信息
                        var checkInfo = CustomHelperInstance.GetIspImageInfoFromFile(sourceFile);

                        // The ISP check info is parsed from the file in the package folder, not
                        // from the temp copy. Item1 is success, Item2 the error text and Item3 the
                        // info kept in Global.
                        if (!checkInfo.Item1)
                        {
                            MessageLightDialog.ShowError(checkInfo.Item2, "提示");
                            return false;
                        }

                        GlobalInstance.IspImageCheckInfo = checkInfo.Item3;
                    }
                }

                //根据定制方案选项判断是否创建定制表模板
                GlobalInstance.IsCustomBasicInfo = GlobalInstance.IsCustomFuntionInfo = false;

                // Only primary keys with a non-empty value count. The two keys named in the check
                // mark basic-info customization, and any other key marks function-info
                // customization. Both flags were reset just above, so values from an earlier init
                // do not carry over.
                foreach (var item in GlobalInstance.ManuinfoModel.PrimaryKeyList)
                {
                    if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.GetString(item)))
                    {
                        if (item.Equals("设备名称") || item.Equals("制造商名称"))
                        {
                            GlobalInstance.IsCustomBasicInfo = true;
                        }
                        else
                        {
                            GlobalInstance.IsCustomFuntionInfo = true;
                        }
                    }
                }

                GlobalInstance.IsImportCustomFile = GlobalInstance.IsCustomBasicInfo || GlobalInstance.IsCustomFuntionInfo;

                // The custom file is created only when at least one of the two flags is set.
                if (GlobalInstance.IsImportCustomFile)
                {
                    if (!CustomHelperInstance.CreateCustomFile())
                    {
                        return false;
                    }
                }


                if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                {
                    // DeviceInfo.utd is read only when function info is customized or an ISP image
                    // is named. PrototypeName is taken from the first entry whose key is
                    // PrototypeName.
                    string deviceInfoPath = customPath + "\\DeviceInfo.utd";
                    //设备原型机获取
                    var deviceInfo = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation
                    <List<VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel>>(deviceInfoPath, true);
                    if (!deviceInfo.Item1)
                    {
                        MessageLightDialog.ShowError("设备原型机获取失败~", "提示");
                        return false;
                    }

                    GlobalInstance.PrototypeName = deviceInfo.Item2.Where(x => x.Key.Equals("PrototypeName")).FirstOrDefault().Value;
                }
            }


            // This runs whether or not a custom package was chosen; only a non-empty
            // CurrentSoftwarePath starts the copy.
            if (!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
            {

                //软件压缩包拷贝
                if (!FunctionHelperInstance.FileCopy(GlobalInstance.CurrentSoftwarePath))
                {
                    MessageLightDialog.ShowError("软件压缩包拷贝失败", "提示");
                    return false;
                }
            }


            // Reached only when every applicable step above succeeded.
            return true;
        }

    }
}
