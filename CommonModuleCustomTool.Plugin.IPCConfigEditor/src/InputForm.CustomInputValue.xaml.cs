/*
 * Reacts to an edit in one row of the software-config input grid by clearing that row's earlier
 * check result and then, only while a device is connected, running the rule tied to the row's Key.
 * Some rules check a chosen file's size and empty the row if it is too large. Others rebuild or
 * reset related rows, such as 采集制式, 图像场景, 默认补光灯模式, 车牌模式, the image parameter rows and OSD字体.
 * Related rows are found by Key in softwareCfgInputGroupGrid.ResultList and changed in place.
 * Option lists are loaded fresh from the device through capability classes set up with the Global
 * singleton's IPAddr, and current settings are read through SWFuncSet or IPCLapiHelper.
 */
namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Torrolor.LANVATRA.Frame.BusinessLogic;
    using Torrolor.LANVATRA.Frame.Models;
    using Torrolor.LANVATRA.Frame.PluginModels;
    using Torrolor.LANVATRA.Frame.UserControls;
    using Torrolor.LANVATRA.Frame.Utility;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
    using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
    using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

    /// <summary>
    /// 输入框视图
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// 自定义输入框里的值发生改变业务
        /// </summary>
        /// <param name="sender">传入的对象</param>
        /// <param name="e">传入的参数</param>
        private void CustomInputValueChanged(object sender, GenericEventArgs<Tuple<string, string>> e)
        {
            // 获取输出结果列表
            List<CommonInputResult> inputResultList = this.softwareCfgInputGroupGrid.ResultList;

            // 获取发生改变的输入框
            CommonInputResult changedInput = sender as CommonInputResult;

            // 若输出结果不为空，则将检测的结果值设置为空
            if (changedInput.Result != null)
            {
                // Any earlier check result no longer matches the new value, so it is cleared
                // before the connection test; this happens even when the device is offline.
                changedInput.Result = null;
            }

            // 已连接
            if (Singleton<Functions.Global>.Instance.IsConnected)
            {
                // 如果输入框的值为空 则退出执行
                if (string.IsNullOrEmpty(changedInput.Value))
                {
                    // With no device connected, or with an emptied value, nothing past the cleared
                    // result runs, because every rule below needs a value and device data.
                    return;
                }

                // At most one branch runs per edit, chosen by the row's Key; both audio keys share
                // the same size limit.
                if (changedInput.Key.Equals("音频文件") || changedInput.Key.Equals("音频文件2"))
                {
                    // 验证音频文件不大于50kb
                    if (changedInput.IsEnable && !string.IsNullOrEmpty(changedInput.Value))
                    {
                        // The size check runs only when Item1 is true, so a failed lookup lets the
                        // value through.
                        Tuple<bool, double, string> previewImgFile = Singleton<CommonFunctionHelper>.Instance.GetFileSize(changedInput.Value);
                        // The row is rejected when Item2 is above 50, and the tip text states that
                        // unit as kb. For example, 51 is rejected and 50 is kept.
                        if (previewImgFile.Item1 && previewImgFile.Item2 > 50)
                        {
                            // The value is emptied before the tip is shown so that an oversized
                            // file does not stay selected in the row.
                            changedInput.Value = string.Empty;
                            MessageLightDialog.ShowTip("音频文件大小不能超过50kb！", "提示", MessageBoxButton.OK, false);
                            return;
                        }
                    }
                }
                else if (changedInput.Key.Equals("图像参数文件"))
                {
                    // 验证图像参数文件不大于100kb
                    if (changedInput.IsEnable && !string.IsNullOrEmpty(changedInput.Value))
                    {
                        // This is the same size lookup as the audio branch, with a limit of 100
                        // instead of 50.
                        Tuple<bool, double, string> previewImgFile = Singleton<CommonFunctionHelper>.Instance.GetFileSize(changedInput.Value);
                        if (previewImgFile.Item1 && previewImgFile.Item2 > 100)
                        {
                            changedInput.Value = string.Empty;
                            MessageLightDialog.ShowTip("图像参数文件大小不能超过100kb！", "提示", MessageBoxButton.OK, false);
                            return;
                        }
                    }
                }
                else if (changedInput.Key.Equals("最大编码能力"))
                {
                    // The client is created at this point so that the device's current video mode
                    // can be read after the option list is rebuilt.
                    SWFuncSet bIpcSoftwareBusiness = new SWFuncSet(Singleton<Functions.Global>.Instance.IPAddr);

                    // 最大编码能力与采集制式相关联，只有当最大编码能力改变时，采集制式才需要清除重设
                    VinModeCaps vinModeCaps = new VinModeCaps();
                    // The capture-mode capability list is loaded fresh from the connected device
                    // on each change of this row.
                    vinModeCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);

                    // The capability entry whose Key equals the chosen value holds a
                    // comma-separated list, and each part of it becomes one 采集制式 option. For
                    // example, "a,b" gives two options.
                    List<string> reslutionList = vinModeCaps.DefaultVinModeCapability.Where(x => x.Key.Equals(changedInput.Value)).FirstOrDefault().Value.Split(',').ToList();
                    // The 采集制式 row may not exist in this grid; without it, the fetched list is
                    // simply dropped.
                    var videoMode = inputResultList.Where(x => x.Key.Equals("采集制式")).FirstOrDefault();
                    if (videoMode != null)
                    {
                        // 移除改变的采集制式里的项
                        videoMode.Items.Clear();

                        // 重新导入新的采集制式选项
                        reslutionList.ForEach(x => videoMode.Items.Add(x));
                        // The device's current mode is read here so that the existing setting can
                        // be kept if the new list still offers it.
                        VideoModeInfo viewModeInfo = bIpcSoftwareBusiness.GetVideoModeInfo().Data;
                        // The mode text is built as width*height*frame rate to match the option
                        // format. For example, 1920, 1080 and 25 give "1920*1080*25".
                        string resultion = viewModeInfo.Resolution.Width.ToString() + "*" + viewModeInfo.Resolution.Height.ToString() + "*" + viewModeInfo.FrameRate.ToString();
                        // The device's current mode is kept if it is among the new options;
                        // otherwise the first new option is chosen.
                        videoMode.Value = videoMode.Items.Contains(resultion) ? resultion : videoMode.Items[0];
                    }
                }
                else if (changedInput.Key.Equals("车牌模式"))
                {
                    // This client is used only in the non-plate branch to read scene 0's current
                    // scene type.
                    SWFuncSet bIpcSoftwareBusiness = new SWFuncSet(Singleton<Functions.Global>.Instance.IPAddr);

                    // 获取图像场景输入框
                    var scene = inputResultList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                    if (scene != null)
                    {
                        // 移除所有图像场景选项
                        scene.Items.Clear();
                        // The scene capability object is filled by different Init calls below,
                        // depending on whether plate mode is on.
                        SceneCaps sceneCaps = new SceneCaps();

                        // Any of these six parameter rows may be absent, so each one is
                        // null-checked before use.
                        CommonInputResult bright = inputResultList.Where(x => x.Key.Equals("亮度")).FirstOrDefault();
                        CommonInputResult saturation = inputResultList.Where(x => x.Key.Equals("饱和度")).FirstOrDefault();
                        CommonInputResult contrast = inputResultList.Where(x => x.Key.Equals("对比度")).FirstOrDefault();
                        CommonInputResult sharpen = inputResultList.Where(x => x.Key.Equals("锐度")).FirstOrDefault();
                        CommonInputResult noiseReduction2D = inputResultList.Where(x => x.Key.Equals("2D降噪")).FirstOrDefault();
                        CommonInputResult noiseReduction3D = inputResultList.Where(x => x.Key.Equals("3D降噪")).FirstOrDefault();

                        List<CommonInputResult> previewImgParms = new List<CommonInputResult>();
                        previewImgParms.Add(bright);
                        previewImgParms.Add(saturation);
                        previewImgParms.Add(contrast);
                        previewImgParms.Add(sharpen);
                        previewImgParms.Add(noiseReduction2D);
                        previewImgParms.Add(noiseReduction3D);
                        // Plate mode counts as on only when the row is enabled and its value is
                        // "开启"; every other case takes the standard-scene path.
                        if (changedInput.IsEnable && changedInput.Value.Equals("开启"))
                        {
                            // With plate mode on, the scene row loses its enable checkbox and is
                            // forced enabled, so a scene always gets applied.
                            scene.EnableCheckBoxVisibility = Visibility.Hidden;
                            scene.IsEnable = true;

                            // 导入车牌模式下的图像场景选项
                            sceneCaps.InitWithLicensePlateSource(Singleton<Functions.Global>.Instance.IPAddr);
                            // Options come from the scene-with-plate capability list, added by
                            // name in list order.
                            sceneCaps.SceneWithLicensePlateCapability.ForEach(x => scene.Items.Add(x.Name));
                            // A value that already exists is kept; only an empty scene gets a
                            // default.
                            if (scene.Value == null)
                            {
                                // The default is the capability entry with Id 3, or an empty
                                // string when the list has no such entry.
                                scene.Value = sceneCaps.SceneWithLicensePlateCapability.Where(x => x.Id == 3).FirstOrDefault()?.Name ?? string.Empty;
                            }

                            // 图像预览参数显示
                            previewImgParms.ForEach(x =>
                            {
                                // Parameter rows that are missing from the grid are skipped.
                                if (x != null)
                                {
                                    // Plate mode makes the image parameter rows visible and
                                    // enabled.
                                    x.ColumnVisibility = Visibility.Visible;
                                    x.IsEnable = true;
                                }
                            });
                        }
                        else
                        {
                            // Both sources are loaded because the standard scene list is filtered
                            // against the plate capability list.
                            scene.EnableCheckBoxVisibility = Visibility.Visible;
                            sceneCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                            sceneCaps.InitWithLicensePlateSource(Singleton<Functions.Global>.Instance.IPAddr);
                            // Standard ids are gathered first, and then any standard scene whose
                            // id also appears in the plate list is removed. For example, standard
                            // ids {1,2,3} and plate ids {3} leave {1,2}.
                            List<int> sceneIds = new List<int>();
                            sceneCaps.SceneCapability.ForEach(x => sceneIds.Add(x.Id));
                            foreach (var licensePlate in sceneCaps.LicensePlateCapability)
                            {
                                if (sceneIds.Contains(licensePlate.Id))
                                {
                                    var temp = sceneCaps.SceneCapability.Where(x => x.Id == licensePlate.Id).FirstOrDefault();
                                    sceneCaps.SceneCapability.Remove(temp);
                                }
                            }

                            sceneCaps.SceneCapability.ForEach(x => scene.Items.Add(x.Name));
                            // The device's current scene type for scene 0 is used to pick the
                            // default when the row is empty.
                            var imageScenceInfo = bIpcSoftwareBusiness.GetImageScence(0).Data;
                            if (scene.Value == null)
                            {
                                // The default is the standard scene whose Id equals the device's
                                // SceneType, or an empty string if it was filtered out or does not
                                // exist.
                                scene.Value = sceneCaps.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ?? string.Empty;
                            }
                        }
                    }
                }

                else if (changedInput.Key.Equals("灯板类型"))
                {
                    // The capability helper decides below whether plate mode can be offered at all
                    // with the chosen board.
                    CapabilityFunctionHelper capabilityFunction = new CapabilityFunctionHelper(Singleton<Functions.Global>.Instance.IPAddr);
                    SWFuncSet bIpcSoftwareBusiness = new SWFuncSet(Singleton<Functions.Global>.Instance.IPAddr);
                    // These three related rows are looked up once and may each be null.
                    CommonInputResult licensePlateInput = inputResultList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                    CommonInputResult sceneInput = inputResultList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                    CommonInputResult defaultLedMode = inputResultList.Where(x => x.Key.Equals("默认补光灯模式")).FirstOrDefault();

                    // Only an enabled "双光源灯板" choice brings in the default fill-light mode row;
                    // every other board type hides and disables it.
                    if (changedInput.IsEnable && changedInput.Value.Equals("双光源灯板"))
                    {
                        // 初始化双光灯下的补光模式能力集
                        LedTypeCaps ledTypeCaps = new LedTypeCaps();
                        ledTypeCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                        if (defaultLedMode != null)
                        {
                            defaultLedMode.ColumnVisibility = Visibility.Visible;
                            defaultLedMode.IsEnable = true;
                            // The mode options are replaced with the device's list and preset to
                            // "双光模式".
                            defaultLedMode.Items.Clear();
                            ledTypeCaps.DefaultLedModeCapability.ForEach(x => defaultLedMode.Items.Add(x.Name));
                            defaultLedMode.Value = "双光模式";
                        }
                    }
                    else
                    {
                        if (defaultLedMode != null)
                        {
                            defaultLedMode.ColumnVisibility = Visibility.Collapsed;
                            defaultLedMode.IsEnable = false;
                        }
                    }

                    if (sceneInput != null)
                    {
                        // The plate mode row is changed only when the 图像场景 row exists.
                        if (capabilityFunction.IsSupportLicencePlateMode())
                        {
                            SceneCaps sceneCaps = new SceneCaps();
                            // An enabled "暖光灯板" lets the user turn plate mode on through its
                            // checkbox.
                            if (changedInput.IsEnable && changedInput.Value.Equals("暖光灯板"))
                            {
                                if (licensePlateInput != null)
                                {
                                    licensePlateInput.EnableCheckBoxVisibility = Visibility.Visible;
                                }

                                // Only the standard source is initialised here, while the default
                                // is looked up in SceneWithLicensePlateCapability.
                                sceneCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                                var imageScenceInfo = bIpcSoftwareBusiness.GetImageScence(0).Data;
                                if (sceneInput.Value == null)
                                {
                                    sceneInput.Value = sceneCaps.SceneWithLicensePlateCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ?? string.Empty;
                                }
                            }
                            else
                            {
                                // Any other board turns plate mode off: the plate row is set to
                                // "关闭" and disabled, with its checkbox hidden.
                                if (licensePlateInput != null)
                                {
                                    licensePlateInput.EnableCheckBoxVisibility = Visibility.Hidden;
                                    licensePlateInput.Value = "关闭";
                                    licensePlateInput.IsEnable = false;
                                }

                                sceneCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                                sceneCaps.InitWithLicensePlateSource(Singleton<Functions.Global>.Instance.IPAddr);
                                // This is the same id filter as in the 车牌模式 branch, which leaves
                                // only scenes that are not plate scenes.
                                List<int> sceneIds = new List<int>();
                                sceneCaps.SceneCapability.ForEach(x => sceneIds.Add(x.Id));
                                foreach (var licensePlate in sceneCaps.LicensePlateCapability)
                                {
                                    if (sceneIds.Contains(licensePlate.Id))
                                    {
                                        var temp = sceneCaps.SceneCapability.Where(x => x.Id == licensePlate.Id).FirstOrDefault();
                                        sceneCaps.SceneCapability.Remove(temp);
                                    }
                                }

                                var imageScenceInfo = bIpcSoftwareBusiness.GetImageScence(0).Data;
                                if (sceneInput.Value == null)
                                {
                                    // An empty scene row defaults to the standard scene matching
                                    // the device's current SceneType.
                                    sceneInput.Value = sceneCaps.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ?? string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // If the device does not support plate mode, the plate row is switched
                            // off whatever board was chosen.
                            if (licensePlateInput != null)
                            {
                                licensePlateInput.EnableCheckBoxVisibility = Visibility.Hidden;
                                licensePlateInput.Value = "关闭";
                                licensePlateInput.IsEnable = false;
                            }
                        }
                    }

                    // A changed board type may not suit the photosensitive setting, so a reminder
                    // is shown if the device reports any photosensitive capability.
                    if (changedInput.IsEnable)
                    {
                        PhotosensitiveCaps photosensitiveCaps = new PhotosensitiveCaps();
                        photosensitiveCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                        if (photosensitiveCaps.PhotosensitiveCapability.Count != 0)
                        {
                            // The tip is passed to WPFDispatcherBeginInvoke instead of being shown
                            // directly like the size tips.
                            this.WPFDispatcherBeginInvoke(new Action(() => { MessageLightDialog.ShowTip("请确认光敏类型是否符合预期。", "提示", MessageBoxButton.OK, false); }));
                        }
                    }
                }
                else if (changedInput.Key.Equals("光敏类型"))
                {
                    // 当光敏类型改变时，只做弹窗提示
                    if (changedInput.IsEnable)
                    {
                        // This branch only changes the LED type capability object and shows a
                        // reminder; it changes no other row.
                        LedTypeCaps capability = new LedTypeCaps();
                        capability.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                        if (capability.LedTypeCapability.Count != 0)
                        {
                            this.WPFDispatcherBeginInvoke(new Action(() => { MessageLightDialog.ShowTip("请确认补光灯类型是否符合预期。", "提示", MessageBoxButton.OK, false); }));
                        }
                    }
                }
                else if (changedInput.Key.Contains("图像场景"))
                {
                    // Any Key that contains "图像场景", not only one equal to it, reaches this branch.
                    // The device's current scene 0 is read first.
                    ImageScenceInfo imageScenceInfo = new SWFuncSet(Singleton<Functions.Global>.Instance.IPAddr).GetImageScence(0).Data;
                    CapabilityFunctionHelper capabilityFunction = new CapabilityFunctionHelper(Singleton<Functions.Global>.Instance.IPAddr);
                    string sceneName = string.Empty;
                    SceneCaps sceneCaps = new SceneCaps();

                    // 如果支持车牌模式
                    if (capabilityFunction.IsSupportLicencePlateMode())
                    {
                        sceneCaps.InitWithLicensePlateSource(Singleton<Functions.Global>.Instance.IPAddr);
                        sceneName = sceneCaps.GetSceneWithLicensePlateNameById(Convert.ToInt32(imageScenceInfo.SceneType));
                    }
                    else
                    {
                        sceneCaps.InitSource(Singleton<Functions.Global>.Instance.IPAddr);
                        sceneName = sceneCaps.GetSceneNameById(Convert.ToInt32(imageScenceInfo.SceneType));
                    }

                    CommonInputResult bright = inputResultList.Where(x => x.Key.Equals("亮度")).FirstOrDefault();
                    CommonInputResult saturation = inputResultList.Where(x => x.Key.Equals("饱和度")).FirstOrDefault();
                    CommonInputResult contrast = inputResultList.Where(x => x.Key.Equals("对比度")).FirstOrDefault();
                    CommonInputResult sharpen = inputResultList.Where(x => x.Key.Equals("锐度")).FirstOrDefault();
                    CommonInputResult noiseReduction2D = inputResultList.Where(x => x.Key.Equals("2D降噪")).FirstOrDefault();
                    CommonInputResult noiseReduction3D = inputResultList.Where(x => x.Key.Equals("3D降噪")).FirstOrDefault();
                    // Choosing the device's current scene fills empty rows with the device's live
                    // colour values; any other scene falls back to 128.
                    if (changedInput.Value.Equals(sceneName))
                    {
                        // The colour query needs the stored user name and password as well as the
                        // address.
                        IPCLapiHelper iPCLapiHelper = new IPCLapiHelper(Singleton<Functions.Global>.Instance.IPAddr, Singleton<Functions.Global>.Instance.UserName, Singleton<Functions.Global>.Instance.Password);

                        ColorInfo colorInfo = new ColorInfo();
                        ResultModel<ColorInfo> result = iPCLapiHelper.GetColorInfo();
                        if (!result.Result)
                        {
                            // A failed colour read throws with the device's message instead of
                            // filling the rows.
                            throw new Exception(result.Message);
                        }
                        else
                        {
                            colorInfo = result.Data;
                        }

                        // Only empty rows are filled, so values the user already typed are kept.
                        if (bright != null && bright.Value.Equals(string.Empty))
                        {
                            bright.Value = colorInfo.Brightness.ToString();
                        }

                        if (saturation != null && saturation.Value.Equals(string.Empty))
                        {
                            saturation.Value = colorInfo.Saturation.ToString();
                        }

                        if (contrast != null && contrast.Value.Equals(string.Empty))
                        {
                            contrast.Value = colorInfo.Contrast.ToString();
                        }

                        if (sharpen != null && sharpen.Value.Equals(string.Empty))
                        {
                            sharpen.Value = colorInfo.Sharpness.ToString();
                        }
                    }
                    else
                    {
                        // When the chosen scene is not the device's current one, empty brightness,
                        // saturation, contrast and sharpness rows all get 128.
                        if (bright != null && bright.Value.Equals(string.Empty))
                        {
                            bright.Value = "128";
                        }

                        if (saturation != null && saturation.Value.Equals(string.Empty))
                        {
                            saturation.Value = "128";
                        }

                        if (contrast != null && contrast.Value.Equals(string.Empty))
                        {
                            contrast.Value = "128";
                        }

                        if (sharpen != null && sharpen.Value.Equals(string.Empty))
                        {
                            sharpen.Value = "128";
                        }
                    }

                    // The 2D and 3D noise rows have no device value to copy, so they default to
                    // 128 on both paths when empty.
                    if (noiseReduction2D != null && noiseReduction2D.Value.Equals(string.Empty))
                    {
                        noiseReduction2D.Value = "128";
                    }

                    if (noiseReduction3D != null && noiseReduction3D.Value.Equals(string.Empty))
                    {
                        noiseReduction3D.Value = "128";
                        // This return is the branch's last step, so skipping it would not change
                        // the result.
                        return;
                    }
                }
                else if (changedInput.Key.Equals("语言"))
                {
                    // An enabled "英语" choice hides the OSD字体 row and its checkbox.
                    if (changedInput.IsEnable && changedInput.Value.Equals("英语"))
                    {
                        // Select(x => x) leaves the list unchanged, so this is a plain lookup of
                        // the OSD字体 row.
                        CommonInputResult ledType = inputResultList.Select(x => x).Where(x => x.Key.Equals("OSD字体")).FirstOrDefault();
                        if (ledType != null)
                        {
                            ledType.EnableCheckBoxVisibility = Visibility.Hidden;
                            ledType.ColumnVisibility = Visibility.Collapsed;
                            ledType.IsEnable = false;
                        }
                    }
                    else
                    {
                        // Any other language shows the OSD字体 row and its checkbox again.
                        CommonInputResult ledType = inputResultList.Select(x => x).Where(x => x.Key.Equals("OSD字体")).FirstOrDefault();
                        if (ledType != null)
                        {
                            ledType.EnableCheckBoxVisibility = Visibility.Visible;
                            ledType.ColumnVisibility = Visibility.Visible;
                            // The row becomes visible but stays disabled until the user ticks its
                            // checkbox.
                            ledType.IsEnable = false;
                        }
                    }
                }
            }
        }
    }
}
