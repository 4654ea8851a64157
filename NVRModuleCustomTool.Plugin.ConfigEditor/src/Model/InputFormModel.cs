using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace NVRModuleCustomTool.Plugin.ConfigEditor.Model
{
    /// <summary>
    /// InputForm 的表单项定义
    /// </summary>
    public static class InputFormModel
    {
        /// <summary>
        /// 表单项：键与 ManuinfoModel / ControlCenter 读取的资源键一致
        /// </summary>
        public static List<CommonInputWindowModel> CreateConfigItems()
        {
            // Keys are "NVRModuleCustomTool.Plugin.ConfigEditor.InputForm." plus the name; the two
            // factory logo items below use ControlCenter keys instead.
            string Res(string name) => ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm." + name);

            LanguageCaps languageCaps = new LanguageCaps();
            languageCaps.InitSource(false);
            TimeZoneCaps timeZoneCaps = new TimeZoneCaps();
            timeZoneCaps.InitSource();
            // "(UTC+08:00) 北京…" → "GMT+08:00"，"(UTC) 伦敦…" → "GMT+00:00"（ManuinfoModel.ConvertTimeZone 取9个字符）
            List<string> zones = timeZoneCaps.TimeZoneCapability.Select(x =>
            {
                // Each key must start with '(' and contain ')'. Otherwise IndexOf gives -1 and
                // Substring throws. "(UTC+08:00) ..." yields "UTC+08:00".
                string utc = x.Key.Substring(1, x.Key.IndexOf(')') - 1);
                // A bare "UTC" has length 3 and becomes "GMT+00:00"; "UTC-05:00" becomes
                // "GMT-05:00".
                return utc.Length == 3 ? "GMT+00:00" : "GMT" + utc.Substring(3);
            }).ToList();

            var items = new List<CommonInputWindowModel>()
            {
                Text(Res("DeviceName"), string.Empty),
                Text(Res("VendorName"), string.Empty),
                new CommonInputWindowModel(Res("Language"), CommonInputWindowControlType.ComboBox, Res("Chinese"), new List<string>() { Res("Chinese"), Res("OtherLanguage") }, true),
                new CommonInputWindowModel(Res("OtherLanguage"), CommonInputWindowControlType.ComboBox, string.Empty, languageCaps.LanguageCapability.Select(x => x.Key).ToList(), true),
                new CommonInputWindowModel(Res("StartLogoPic"), CommonInputWindowControlType.SelectFile, string.Empty, string.Empty, true) { Filter = "图片文件|*.jpg" },
                Fixed(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo"), "bootlogo_non.gz"),
                new CommonInputWindowModel(Res("WebLogoPic"), CommonInputWindowControlType.SelectFile, string.Empty, string.Empty, true) { Filter = "图片文件|*.png" },
                Fixed(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo"), "res.zip"),
                new CommonInputWindowModel(Res("ChannelLogoPic"), CommonInputWindowControlType.SelectFile, string.Empty, string.Empty, true) { Filter = "图片文件|*.bmp" },
                Fixed(Res("FactoryChannelLogo"), "previewlogo.zip"),
                new CommonInputWindowModel(Res("OututMode"), CommonInputWindowControlType.ComboBox, Res("Standard"), new List<string>() { Res("Standard"), Res("Gentle"), Res("Lightness"), Res("Gorgeous"), Res("Defined") }, true),
                Text(Res("Brightness"), "^\\d{1,3}$"),
                Text(Res("Saturation"), "^\\d{1,3}$"),
                Text(Res("Contrast"), "^\\d{1,3}$"),
                Text(Res("Chroma"), "^\\d{1,3}$"),
                new CommonInputWindowModel(Res("Zone"), CommonInputWindowControlType.ComboBox, "GMT+08:00", zones, true),
                Text(Res("CloudAddress"), string.Empty),
                Text(Res("AppDownloadUrl"), string.Empty),
                Text(Res("User"), string.Empty),
                new CommonInputWindowModel(Res("Password"), CommonInputWindowControlType.PasswordBox, string.Empty, string.Empty, false),
                Text(Res("IPAddress"), "^((25[0-5]|2[0-4]\\d|1\\d\\d|[1-9]?\\d)\\.){3}(25[0-5]|2[0-4]\\d|1\\d\\d|[1-9]?\\d)$"),
                new CommonInputWindowModel(Res("SoftwareVerPa"), CommonInputWindowControlType.SelectFile, string.Empty, string.Empty, true) { Filter = "压缩文件|*.zip" },
                Fixed(Res("UpgradeUboot"), string.Empty),
            };
            foreach (var model in items)
            {
                // 每项都可单独启用，新建时全部不启用
                model.EnableCheckBoxVisibility = Visibility.Visible;
                // Every item starts disabled, as CreateBlankConfig also does when it resets the
                // list.
                model.IsEnable = false;
                model.IsChecked = false;
            }
            return items;
        }

        private static CommonInputWindowModel Text(string key, string regex)
        {
            // Normal casing keeps typed text such as URLs and user names as entered.
            return new CommonInputWindowModel(key, CommonInputWindowControlType.TextBox, string.Empty, regex, true) { CharacterCasing = CharacterCasing.Normal };
        }

        /// <summary>
        /// 只有启用与否的项（厂家默认文件、升级uboot）
        /// </summary>
        private static CommonInputWindowModel Fixed(string key, string text)
        {
            // The text is both the starting value and the shown text. For a factory item this is
            // its file name; UpgradeUboot's is empty.
            return new CommonInputWindowModel(key, CommonInputWindowControlType.TextBlock, text, string.Empty, false) { TextBlockValue = text };
        }
    }
}
