/*
 * Reacts to a change in one input row's enable state or value by reworking the dependent rows of
 * the software configuration grid, reading capabilities and current settings from the device at
 * Global.IPAddr. The rows are found in the grid's ResultList by exact Key, and any row absent from
 * the list is skipped. Control first clears the changed row's Result. It then stops if no device
 * is connected or if the value is empty (with two exceptions), and otherwise branches on the
 * changed row's Key. Each branch creates its own capability and SWFuncSet helpers for the device,
 * so no state is kept between calls apart from the rows themselves.
 */
namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
    using Torrolor.LANVATRA.Frame.Models;
    using Torrolor.LANVATRA.Frame.PluginControls;
    using Torrolor.LANVATRA.Frame.PluginModels;
    using Torrolor.LANVATRA.Frame.UserControls;
    using Torrolor.LANVATRA.Frame.Utility;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
    using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
    using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;

    /// <summary>
    /// Interaction logic for InputForm.xaml
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// 自定义输入项的启用状态或值变化，联动更新相关输入项
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void CustomInputIsEnableChanged(object sender, GenericEventArgs<Tuple<string, string, bool>> e)
        {
            // ResultList holds every input row of the grid. Each dependent row below is looked up
            // in it by exact Key, and a missing row comes back as null.
            var results = this.softwareCfgInputGroupGrid.ResultList;
            var source = sender as CommonInputResult;
            // Any result held by the changed row is cleared before the dependent rows are
            // reworked, and this happens even when the handler returns early below.
            if (source.Result != null)
            {
                source.Result = null;
            }

            // Every branch below reads capabilities or current settings from the device, so
            // nothing else changes while no connection exists.
            if (!Singleton<Global>.Instance.IsConnected)
            {
                return;
            }

            // An empty value ends the handler for every key except "语言" and "OSD字体", so the
            // language branch still runs when its value is empty.
            if (string.IsNullOrEmpty(source.Value) && !source.Key.Equals("语言") && !source.Key.Equals("OSD字体"))
            {
                return;
            }

            // The "车牌模式" branch rebuilds the "图像场景" choices. The on case applies when the row is
            // enabled and set to "开启", and only that case also shows the six tuning rows.
            if (source.Key.Equals("车牌模式"))
            {
                var brightness = results.Where(x => x.Key.Equals("亮度")).FirstOrDefault();
                var saturation = results.Where(x => x.Key.Equals("饱和度")).FirstOrDefault();
                var contrast = results.Where(x => x.Key.Equals("对比度")).FirstOrDefault();
                var sharpness = results.Where(x => x.Key.Equals("锐度")).FirstOrDefault();
                var denoise = results.Where(x => x.Key.Equals("2D降噪")).FirstOrDefault();
                var denoise3d = results.Where(x => x.Key.Equals("3D降噪")).FirstOrDefault();

                // These are the six tuning rows. Any of them may be null when absent from the
                // grid, which is why each one is checked before use.
                var list = new List<CommonInputResult>
                {
                    brightness,
                    saturation,
                    contrast,
                    sharpness,
                    denoise,
                    denoise3d
                };

                var scene = results.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();

                // Without a scene row there is nothing to rebuild, so the handler stops here and
                // the tuning rows are left as they are.
                if (scene == null)
                {
                    return;
                }

                // The items are cleared first, so both branches below refill the scene list from
                // scratch rather than appending to the earlier choices.
                scene.Items.Clear();
                var sceneCap = new SceneCaps();

                // With plate mode on, the scene row is locked on: its checkbox is hidden, it is
                // enabled, and only the scenes from the plate-mode capability list are offered.
                if (source.IsEnable && source.Value.Equals("开启"))
                {
                    scene.EnableCheckBoxVisibility = Visibility.Hidden;
                    scene.IsEnable = true;
                    sceneCap.InitWithLicensePlateSource(Singleton<Global>.Instance.IPAddr);
                    sceneCap.SceneWithLicensePlateCapability.ForEach(x => scene.Items.Add(x.Name));

                    // An existing scene value is kept. An unset value defaults to the plate-mode
                    // scene with Id 3, or to an empty string when no entry has that Id.
                    if (scene.Value == null)
                    {
                        scene.Value = sceneCap.SceneWithLicensePlateCapability.Where(x => x.Id == 3).FirstOrDefault()?.Name ?? string.Empty;
                    }

                    // The tuning rows are shown and enabled only here; the off branch below leaves
                    // their visibility and enable state unchanged.
                    list.ForEach(x =>
                    {
                        if (x != null)
                        {
                            x.ColumnVisibility = Visibility.Visible;
                            x.IsEnable = true;
                        }
                    });
                }
                else
                {
                    // With plate mode off, the scene checkbox is shown again, and the choices
                    // become the general scene list minus every Id that also appears in the
                    // license-plate list.
                    scene.EnableCheckBoxVisibility = Visibility.Visible;
                    sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                    sceneCap.InitWithLicensePlateSource(Singleton<Global>.Instance.IPAddr);
                    var sceneIds = new List<int>();

                    sceneCap.SceneCapability.ForEach(x => sceneIds.Add(x.Id));
                    // sceneIds is taken before any removal. For example, scene Ids 1,2,3,4 and
                    // plate Ids 3,5 remove only Id 3, leaving 1,2,4, while Id 5 is ignored.
                    foreach (var licensePlate in sceneCap.LicensePlateCapability)
                    {
                        if (sceneIds.Contains(licensePlate.Id))
                        {
                            var removeModel = sceneCap.SceneCapability.Where(x => x.Id == licensePlate.Id).FirstOrDefault();

                            sceneCap.SceneCapability.Remove(removeModel);
                        }
                    }

                    sceneCap.SceneCapability.ForEach(x => scene.Items.Add(x.Name));

                    // GetImageScence(0) gives the device's current scene. Its SceneType is
                    // converted to int and matched by Id to fill an unset value, which yields an
                    // empty string if that scene was filtered out or is not listed.
                    var getImageScence = new SWFuncSet(Singleton<Global>.Instance.IPAddr);
                    var imageScenceInfo = getImageScence.GetImageScence(0).Data;

                    if (scene.Value == null)
                    {
                        scene.Value = sceneCap.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ?? string.Empty;
                    }
                }
            }
            else if (source.Key.Equals("灯板类型"))
            {
                // The "灯板类型" branch first decides whether plate mode may be offered and which
                // scenes apply, then shows or hides the "默认补光灯模式" row.
                var capabilityFunctions = new CapabilityFunctionHelper(Singleton<Global>.Instance.IPAddr);
                var getImageScence = new SWFuncSet(Singleton<Global>.Instance.IPAddr);

                var licensePlate = results.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                var scene = results.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                var defaultLedMode = results.Where(x => x.Key.Equals("默认补光灯模式")).FirstOrDefault();

                // The scene and plate adjustments run only when a scene row exists, whereas the
                // fill-light handling further down runs either way.
                if (scene != null)
                {
                    // When the device reports no plate-mode support, the else case at the end
                    // hides the plate row, sets it to "关闭" and disables it.
                    if (capabilityFunctions.IsSupportLicencePlateMode())
                    {
                        var sceneCap = new SceneCaps();

                        // When the board row is enabled, its chosen value decides the outcome.
                        // When it is disabled, the device's current light mode decides instead.
                        if (source.IsEnable)
                        {
                            // "暖光灯板" only re-offers the plate-mode checkbox. The scene row's items
                            // and value are left as they are in this case.
                            if (source.Value.Equals("暖光灯板"))
                            {
                                if (licensePlate != null)
                                {
                                    licensePlate.EnableCheckBoxVisibility = Visibility.Visible;
                                }

                                sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                                var image = getImageScence.GetImageScence(0).Data;
                            }
                            else
                            {
                                // Any other board forces plate mode to "关闭" and hides its
                                // checkbox. The scene list is filtered as in the plate-mode-off
                                // case, but here only an unset scene value is derived from it and
                                // the items are not refilled.
                                if (licensePlate != null)
                                {
                                    licensePlate.EnableCheckBoxVisibility = Visibility.Hidden;
                                    licensePlate.Value = "关闭";
                                    licensePlate.IsEnable = false;
                                }

                                sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                                sceneCap.InitWithLicensePlateSource(Singleton<Global>.Instance.IPAddr);
                                var sceneIds = new List<int>();

                                sceneCap.SceneCapability.ForEach(x => sceneIds.Add(x.Id));
                                foreach (var licensePlateModel in sceneCap.LicensePlateCapability)
                                {
                                    if (sceneIds.Contains(licensePlateModel.Id))
                                    {
                                        var removeModel = sceneCap.SceneCapability.Where(x => x.Id == licensePlateModel.Id).FirstOrDefault();

                                        sceneCap.SceneCapability.Remove(removeModel);
                                    }
                                }

                                var imageScenceInfo = getImageScence.GetImageScence(0).Data;

                                if (scene.Value == null)
                                {
                                    scene.Value =
                                        sceneCap.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType))
                                            .FirstOrDefault()?.Name ?? string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // The device's light mode is converted to int and matched by Id
                            // against LedTypeCapability. If no Id matches, the name is an empty
                            // string and control falls into the non-warm case.
                            var  ledTypeGet = new LedTypeCaps();
                            ledTypeGet.InitSource(Singleton<Global>.Instance.IPAddr);
                            var defaultLedType = ledTypeGet.GetLightMode();
                            var deftaultLedTypeModel =
                                ledTypeGet.LedTypeCapability.Where(x => x.Id == Convert.ToInt32(defaultLedType))
                                    .FirstOrDefault()?.Name ?? string.Empty;
                            // Unlike the enabled path, this case overwrites the scene value even
                            // when it is already set, using the general-list scene with Id 3 or an
                            // empty string.
                            if (deftaultLedTypeModel.Equals("暖光灯板"))
                            {
                                if (licensePlate != null)
                                {
                                    licensePlate.EnableCheckBoxVisibility = Visibility.Visible;
                                }

                                sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                                scene.Value =
                                    sceneCap.SceneCapability.Where(x => x.Id == 3).FirstOrDefault()?.Name ??
                                    string.Empty;
                            }
                            else
                            {
                                // This mirrors the enabled non-warm case, with two differences:
                                // the filtered names are added to the scene items, and the
                                // device's current scene is written to the value unconditionally.
                                if (licensePlate != null)
                                {
                                    licensePlate.EnableCheckBoxVisibility = Visibility.Hidden;
                                    licensePlate.Value = "关闭";
                                    licensePlate.IsEnable = false;
                                }

                                sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                                sceneCap.InitWithLicensePlateSource(Singleton<Global>.Instance.IPAddr);
                                var sceneIds = new List<int>();
                                sceneCap.SceneCapability.ForEach(x => sceneIds.Add(x.Id));
                                foreach (var licensePlateModel in sceneCap.LicensePlateCapability)
                                {
                                    if (sceneIds.Contains(licensePlateModel.Id))
                                    {
                                        var removeModel = sceneCap.SceneCapability.Where(x => x.Id == licensePlateModel.Id).FirstOrDefault();

                                        sceneCap.SceneCapability.Remove(removeModel);
                                    }
                                }

                                sceneCap.SceneCapability.ForEach(x => scene.Items.Add(x.Name));

                                var imageScenceInfo = getImageScence.GetImageScence(0).Data;
                                scene.Value =
                                    sceneCap.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ??
                                    string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (licensePlate != null)
                        {
                            licensePlate.EnableCheckBoxVisibility = Visibility.Hidden;
                            licensePlate.Value = "关闭";
                            licensePlate.IsEnable = false;
                        }
                    }
                }

                // Only an enabled "双光源灯板" shows the default fill-light row. The row's items are
                // refilled from DefaultLedModeCapability and its value is reset to "双光模式" each
                // time.
                if (source.IsEnable && source.Value.Equals("双光源灯板"))
                {
                    var ledModeCap = new LedTypeCaps();
                    ledModeCap.InitSource(Singleton<Global>.Instance.IPAddr);
                    if (defaultLedMode != null)
                    {
                        defaultLedMode.ColumnVisibility = Visibility.Visible;
                        defaultLedMode.Items.Clear();

                        ledModeCap.DefaultLedModeCapability.ForEach(x => defaultLedMode.Items.Add(x.Name));

                        defaultLedMode.IsEnable = true;
                        defaultLedMode.Value = "双光模式";
                    }
                }
                else
                {
                    // For any other board, or when the board row is disabled, the fill-light row
                    // is collapsed and disabled while its items and value are kept.
                    if (defaultLedMode != null)
                    {
                        defaultLedMode.ColumnVisibility = Visibility.Collapsed;
                        defaultLedMode.IsEnable = false;
                    }
                }
            }
            else if (source.Key.Contains("图像场景"))
            {
                // This branch is entered for any key that contains "图像场景", but it always works on
                // the row keyed exactly "图像场景".
                var scene = results.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                // An unset scene is filled with the name of the device's current scene. The name
                // comes from the plate-mode list when plate mode is supported and from the general
                // list otherwise.
                if (scene.Value == null)
                {
                    var getImageScence = new SWFuncSet(Singleton<Global>.Instance.IPAddr);
                    var imageScenceInfo = getImageScence.GetImageScence(0).Data;
                    var capabilityFunctions = new CapabilityFunctionHelper(Singleton<Global>.Instance.IPAddr);

                    string sceneName = string.Empty;
                    var sceneCap = new SceneCaps();

                    if (capabilityFunctions.IsSupportLicencePlateMode())
                    {
                        sceneCap.InitWithLicensePlateSource(Singleton<Global>.Instance.IPAddr);
                        sceneName = sceneCap.GetSceneWithLicensePlateNameById(Convert.ToInt32(imageScenceInfo.SceneType));
                    }
                    else
                    {
                        sceneCap.InitSource(Singleton<Global>.Instance.IPAddr);
                        sceneName = sceneCap.GetSceneNameById(Convert.ToInt32(imageScenceInfo.SceneType));
                    }

                    scene.Value = sceneName;
                }

                var brightness = results.Where(x => x.Key.Equals("亮度")).FirstOrDefault();
                var saturation = results.Where(x => x.Key.Equals("饱和度")).FirstOrDefault();
                var contrast = results.Where(x => x.Key.Equals("对比度")).FirstOrDefault();
                var sharpness = results.Where(x => x.Key.Equals("锐度")).FirstOrDefault();
                var denoise = results.Where(x => x.Key.Equals("2D降噪")).FirstOrDefault();
                var denoise3d = results.Where(x => x.Key.Equals("3D降噪")).FirstOrDefault();

                var list = new List<CommonInputResult>
                {
                    brightness,
                    saturation,
                    contrast,
                    sharpness,
                    denoise,
                    denoise3d
                };
                // The tuning rows are hidden and disabled only when the changed row is disabled
                // and its value is not "车牌". For example, a disabled row holding "车牌" still shows
                // them, as does any enabled row.
                if (!source.IsEnable && !source.Value.Equals("车牌"))
                {
                    list.ForEach(x =>
                    {
                        if (x != null)
                        {
                            x.ColumnVisibility = Visibility.Collapsed;
                            x.IsEnable = false;
                        }
                    });
                }
                else
                {
                    list.ForEach(x =>
                    {
                        if (x != null)
                        {
                            x.ColumnVisibility = Visibility.Visible;
                            x.IsEnable = true;
                        }
                    });
                }
            }
            else if (source.Key.Equals("最大编码能力"))
            {
                // The "最大编码能力" branch rebuilds the "采集制式" choices from the capability the changed
                // row selects.
                var vinMode = results.Where(x => x.Key.Equals("采集制式")).FirstOrDefault();
                if (vinMode != null)
                {
                    var getVideoModeInfo = new SWFuncSet(Singleton<Global>.Instance.IPAddr);
                    var vinModeCap = new VinModeCaps();
                    vinModeCap.InitSource(Singleton<Global>.Instance.IPAddr);
                    // DefaultVinModeCapability pairs each capability value with a comma-separated
                    // list of capture modes. The entry whose key equals the changed row's value is
                    // split into items, so "X,Y" yields "X" and "Y".
                    var vinModeCapability = vinModeCap.DefaultVinModeCapability.Where(x => x.Key.Equals(source.Value)).FirstOrDefault().Value.Split(',').ToList();
                    vinMode.Items.Clear();
                    // When enabled, only the modes allowed for the chosen capability are offered,
                    // and the row is enabled with its checkbox hidden. When disabled, the full
                    // VinModeCapability list is offered, and the row is disabled with its checkbox
                    // shown.
                    if (source.IsEnable)
                    {
                        vinModeCapability.ForEach(x => vinMode.Items.Add(x));
                        vinMode.EnableCheckBoxVisibility = Visibility.Hidden;
                        vinMode.IsEnable = true;
                    }
                    else
                    {
                        vinModeCap.VinModeCapability.ForEach(x => vinMode.Items.Add(x));
                        vinMode.EnableCheckBoxVisibility = Visibility.Visible;
                        vinMode.IsEnable = false;
                    }
                    // The device's current video mode is formatted as width*height*frame rate, so
                    // 1920, 1080 and 25 give "1920*1080*25". That string is selected if it is
                    // offered, and otherwise the first item is used.
                    var videoModeInfo = getVideoModeInfo.GetVideoModeInfo().Data;
                    var vinModeItem = videoModeInfo.Resolution.Width.ToString() + "*" + videoModeInfo.Resolution.Height.ToString() +
                                    "*" + videoModeInfo.FrameRate.ToString();
                    
                    vinMode.Value = vinMode.Items.Contains(vinModeItem) ? vinModeItem : vinMode.Items[0];
                }
            }
            else if (source.Key.Equals("语言"))
            {
                // The "语言" branch makes three rows follow the language row's enable state: the
                // language pack, the OSD font and the WiFi prompt tone.
                var multiLan = results.Where(x => x.Key.Equals("多语言包")).FirstOrDefault();
                if (multiLan != null)
                {
                    if (source.IsEnable)
                    {
                        multiLan.ColumnVisibility = Visibility.Visible;
                        multiLan.IsEnable = true;
                    }
                    else
                    {
                        // Disabling the language row also clears the pack value, so a hidden pack
                        // selection is not kept.
                        multiLan.ColumnVisibility = Visibility.Collapsed;
                        multiLan.IsEnable = false;
                        multiLan.Value = string.Empty;
                    }
                }

                var osd = results.Where(x => x.Key.Equals("OSD字体")).FirstOrDefault();
                if (osd != null)
                {
                    // When language is enabled, the OSD font row is shown with its checkbox but
                    // stays disabled until that checkbox is ticked. When language is disabled,
                    // both the row and its checkbox are hidden.
                    if (source.IsEnable)
                    {
                        osd.ColumnVisibility = Visibility.Visible;
                        osd.EnableCheckBoxVisibility = Visibility.Visible;
                        osd.IsEnable = false;
                    }
                    else
                    {
                        osd.EnableCheckBoxVisibility = Visibility.Hidden;
                        osd.ColumnVisibility = Visibility.Collapsed;
                        osd.IsEnable = false;
                    }
                }

                var wifiTone = results.Where(x => x.Key.Equals("WiFi提示音")).FirstOrDefault();
                if (wifiTone != null)
                {
                    // The WiFi tone row is first reset to hidden and disabled, so it stays hidden
                    // when language is off or the device lacks support.
                    wifiTone.EnableCheckBoxVisibility = Visibility.Hidden;
                    wifiTone.ColumnVisibility = Visibility.Collapsed;
                    wifiTone.IsEnable = false;

                    if (source.IsEnable)
                    {
                        var capabilityFunctions = new WiFiODMCaps();
                        capabilityFunctions.InitSource(Singleton<Global>.Instance.IPAddr);
                        // Only when the device reports WiFi ODM support is the row shown with its
                        // checkbox, and even then it remains disabled until the checkbox is
                        // ticked.
                        if (capabilityFunctions.GetIsSupportWiFiODM())
                        {
                            wifiTone.EnableCheckBoxVisibility = Visibility.Visible;
                            wifiTone.ColumnVisibility = Visibility.Visible;
                            wifiTone.IsEnable = false;
                        }
                    }
                }
            }
        }
    }
}
