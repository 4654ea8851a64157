/*
 * Gathers the file, dialog and packaging helpers for a device customization editor, with all
 * shared state kept on Singleton<Global>.Instance rather than in this class. The JSON loaders and
 * savers, the ".utd" folder scan and the input dialogs fill or read Global fields such as
 * Devicelist, TargetFileName, PrototypeName and the result lists that later steps depend on.
 * CreateSceneCapFile and CreateDeviceInfoFile write small key/value ".utd" files, and
 * GetDeviceInfo and CreateCustomFile read such files back from a per-scheme folder under the user
 * settings path. CheckFreeSpace is the main sequence: it calls LoadConfig to copy the user config
 * into ManuinfoModel, extracts the chosen language pack into a fresh temp folder, and sums the
 * bytes of every enabled custom file. It then calls CreateCustomFile, which builds the encrypted
 * customized.xml from ManuinfoModel, and compares the total with the device's free space.
 */
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using System.Xml;
using System.IO;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions
{
    /// <summary>
    /// Holds no fields of its own; every method reads or writes the shared Global singleton, so the
    /// order in which callers invoke these methods decides what data each one sees.
    /// </summary>
    public class FunctionHelper : Singleton<FunctionHelper>
    {
        /// <summary>
        /// 加载校正模式配置文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public List<ConfigModel> LoadCorrectedConfigModel(string path)
        {
            // Any failure, such as a missing file, an unreadable path or JSON that does not match
            // the list shape, is swallowed and turned into a null return, so callers must check
            // for null rather than catch exceptions.
            try
            {
                // Reads the whole file into memory as one string and deserializes it as a JSON
                // array of ConfigModel items.
                return File.ReadAllText(path).JsonDeserializeObject<List<ConfigModel>>();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 加载校正模式输入窗口模型
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public List<CommonInputWindowModel> LoadCorrectedCommonInputWindowModel(string path)
        {
            // Works the same way as LoadCorrectedConfigModel: any exception while reading or
            // deserializing makes the method return null instead of throwing.
            try
            {
                // Reads the entire file text and deserializes it as a JSON array of
                // CommonInputWindowModel items.
                return File.ReadAllText(path).JsonDeserializeObject<List<CommonInputWindowModel>>();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 保存校正模式配置文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="models"></param>
        public void SaveCorrectedModels(string path, Object models)
        {
            // Every exception in this block is swallowed, so the caller gets no signal when the
            // delete, the create or the write fails and the file may be left missing or empty.
            try
            {
                // Removes any previous file first, so the result holds only the newly serialized
                // models.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                // The stream is closed straight away; leaving it open would keep a handle on the
                // file and the WriteAllText below would fail on the sharing conflict.
                FileStream fileStream = new FileStream(path, FileMode.Create);
                fileStream.Close();

                // Serializes whatever object was passed with the ToJson extension and writes that
                // text, replacing the empty file created just above.
                File.WriteAllText(path, models.ToJson());
            }
            catch
            {
            }
        }

        /// <summary>
        /// 读取升级文件夹中设备型号
        /// </summary>
        public void ReadDeviceInfo(string path)
        {
            // Clears the shared list first, so calling this again with another folder replaces the
            // device names instead of adding to them.
            Singleton<Global>.Instance.Devicelist.Clear();
            DirectoryInfo icefilepath = new DirectoryInfo(path);
            // GetFiles looks only at files directly in this folder, not in its subfolders.
            foreach (var file in icefilepath.GetFiles())
            {
                // The test is a substring match on the upper-cased name, so "IPC-A.utd" and
                // "ipc-a.UTD" both match, and so does any name that merely contains ".utd"
                // somewhere.
                if(file.Name.ToUpper().Contains(".UTD"))
                {
                    // Keeps only the text before the first dot: "IPC-A.utd" adds "IPC-A", while
                    // "IPC.A.utd" adds just "IPC".
                    Singleton<Global>.Instance.Devicelist.Add(file.Name.Split('.')[0]);
                }
            }
        }

        /// <summary>
        /// Builds a comma-separated list of scene ids for the device at Global.IPAddr and saves it
        /// as the single "SceneCap" entry of Capability.utd in the given folder.
        /// </summary>
        public void CreateSceneCapFile(string path)
        {
            // Expects CustomResultList to contain an entry keyed "车牌模式"; its Value picks which
            // capability list supplies the ids.
            CommonInputResult picRecognitionConfig = Global.Instance.CustomResultList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
            SceneCaps sc = new SceneCaps();
            string sceneCap = string.Empty;

            // When that entry equals "开启", only the license-plate scene capability list is loaded
            // and all of its ids are written.
            if (picRecognitionConfig.Value.Equals("开启"))
            {
                sc.InitWithLicensePlateSource(Global.Instance.IPAddr);
                sc.SceneWithLicensePlateCapability.ForEach(x =>
                {
                    sceneCap += x.Id + ",";
                });
            }
            else
            {
                // Otherwise both capability sources are loaded so that ids from the license-plate
                // list can be subtracted from the ordinary scene list.
                sc.InitSource(Global.Instance.IPAddr);
                sc.InitWithLicensePlateSource(Global.Instance.IPAddr);
                // Snapshot of the scene ids taken before any removal; the loop below tests
                // membership against this snapshot.
                List<int> sceneIds = new List<int>();
                sc.SceneCapability.ForEach(x =>
                {
                    sceneIds.Add(x.Id);
                });
                // Each license-plate id that also appears among the scene ids removes the first
                // scene with that id; for scenes 0,1,2,3 and license-plate ids 2,5 the remaining
                // scenes are 0,1,3, since 5 is not in the snapshot.
                foreach (var licensePlate in sc.LicensePlateCapability)
                {
                    if (sceneIds.Contains(licensePlate.Id))
                    {
                        var temp = sc.SceneCapability.Where(x => x.Id == licensePlate.Id).FirstOrDefault();
                        sc.SceneCapability.Remove(temp);
                    }
                }

                // Appends each remaining id followed by a comma, so scenes 0,1,3 give "0,1,3,"
                // before the trim below.
                sc.SceneCapability.ForEach(x =>
                {
                    sceneCap += x.Id + ",";
                });
            }
            //去掉最后一个逗号
            sceneCap = sceneCap.TrimEnd(',');

            var list = new List<KeyValueModel>();
            list.Add(new KeyValueModel("SceneCap", sceneCap));
            // The file name is appended directly to path, so the caller must pass a folder path
            // that already ends in a separator.
            JsonFileHelper.Instance.SaveModelToFileWithValidation<List<KeyValueModel>>(path + "Capability.utd", list);
        }

        public void CreateDeviceInfoFile(string path)
        {
            // Writes nothing when no prototype name is set, leaving any DeviceInfo.utd already in
            // the folder untouched.
            if (!string.IsNullOrEmpty(Global.Instance.PrototypeName))
            {
                var list = new List<KeyValueModel>();
                list.Add(new KeyValueModel("PrototypeName", Global.Instance.PrototypeName));
                // As in CreateSceneCapFile, path must end with a separator because
                // "DeviceInfo.utd" is concatenated straight onto it.
                JsonFileHelper.Instance.SaveModelToFileWithValidation<List<KeyValueModel>>(path + "DeviceInfo.utd", list);
            }
        }

        public void GetDeviceInfo()
        {
            // The folder name is TargetFileName without its extension: a TargetFileName of
            // "IPC-A.utd" gives ...\CustomConfig\IPC-A\DeviceInfo.utd under the root path.
            var devInfoPath = PathConstants.RootPath + "UserData\\UserSetting\\CustomConfig\\" +
                            Path.GetFileNameWithoutExtension(Global.Instance.TargetFileName) + "\\DeviceInfo.utd";
            var deviceInfo = JsonFileHelper.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(devInfoPath);
            // Item1 is the validation result of the load; only when it is true is Item2 used, and
            // PrototypeName is left unchanged otherwise.
            if (deviceInfo.Item1)
            {
                // Expects the loaded list to contain a "PrototypeName" key, which is the single
                // entry CreateDeviceInfoFile writes.
                Global.Instance.PrototypeName = deviceInfo.Item2.Where(x => x.Key.Equals("PrototypeName")).FirstOrDefault().Value;
            }
        }

        /// <summary>
        /// 打开方案名称输入弹窗
        /// </summary>
        /// <returns>new Tuple<bool, string>// Item1:函数是否正常运行完成;Item2:方案名称</returns>
        public Tuple<bool, string> PrototypeNameInputDialog(string title = "", string info = "")
        {
            // The dialog offers a single combo box whose choices come from Global.Devicelist, so
            // ReadDeviceInfo has to have filled that list first for any names to appear.
            var dialog = new CommonInputDialog(title, info);
            List<CommonInputWindowModel> list = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("方案名称", CommonInputWindowControlType.ComboBox, string.Empty,Singleton<Global>.Instance.Devicelist, true)
            };

            dialog.InitSource(list);
            if (dialog.ShowDialog() == true)
            {
                // The choice is trimmed, upper-cased and given the ".utd" extension, so " ipc-a "
                // becomes "IPC-A.utd"; it is stored in Global.TargetFileName as a side effect,
                // which GetDeviceInfo later uses to find its folder.
                Singleton<Global>.Instance.TargetFileName = dialog.ResultList.Where(x => x.Key.Equals("方案名称")).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string>(true, Singleton<Global>.Instance.TargetFileName);
            }
            else
            {
                // Cancelling or closing the dialog returns false with a null name and leaves
                // TargetFileName unchanged.
                return new Tuple<bool, string>(false, null);
            }
        }

        /// <summary>
        /// 打开文件另存为弹窗
        /// </summary>
        /// <returns>new Tuple<bool, string>//Item1:函数是否正常运行完成;Item2:另存为名称</returns>
        public Tuple<bool, string> SaveAsNameInputDialog()
        {
            // Unlike PrototypeNameInputDialog, this dialog only returns the chosen name and does
            // not store it in Global.
            var dialog = new CommonInputDialog("另存为", "方案名称输入");
            List<CommonInputWindowModel> list = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("方案名称", CommonInputWindowControlType.TextBox, string.Empty, "^[^\\\\/:\\*\\?\"<>|]{1,120}$", true),
            };

            dialog.InitSource(list);
            if (dialog.ShowDialog() == true)
            {
                var filename = string.Empty;
                // Trims and upper-cases the entry: "my scheme " becomes "MY SCHEME" before the
                // extension is added.
                filename = dialog.ResultList.Where(x => x.Key.Equals("方案名称")).FirstOrDefault().Value.Trim().ToUpper();
                // Always appends ".utd", so typing "A.utd" yields "A.UTD.utd" because the
                // upper-casing happens first.
                filename = filename + ".utd";
                return new Tuple<bool, string>(true, filename);
            }
            else
            {
                return new Tuple<bool, string>(false, null);
            }
        }

        /// <summary>
        /// 文件拷贝
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        /// <param name="targetdir">目标文件夹</param>
        /// <returns></returns>
        public bool FileCopy(string sourceFile, string targetdir)
        {
            //源文件名
            string ss = Path.GetFileName(sourceFile);
            // Returns true when the copy is skipped or verified, false only when the copied file
            // cannot be found afterwards, and throws on any I/O error.
            try
            {
                //如果该路径文件夹不存在则创建文件夹
                if (!Directory.Exists(targetdir))
                {
                    Directory.CreateDirectory(targetdir);
                }
                //文件存在则跳过
                if (sourceFile.Equals(Path.Combine(targetdir, ss)))
                {
                    return true;
                }
                // Any file of the same name in the target folder is deleted before the copy.
                if (File.Exists(targetdir + "\\" + ss))
                {
                    File.Delete(targetdir + "\\" + ss);
                }
                //复制文件
                File.Copy(Path.Combine(sourceFile), Path.Combine(targetdir, ss), true);
                //判断文件是否存在
                if (!File.Exists(targetdir + "\\" + ss))
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // Every exception is rethrown as a plain Exception whose message is the full text
                // of the original, so callers receive no typed exception to inspect.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// 设备连接配置信息输入对话框
        /// </summary>
        /// <returns>new Tuple<bool, string, string, string>//Item1:函数是否正常运行完成;Item2:设备IP;Item3:用户名;Item4:密码</returns>
        public Tuple<bool, string, string, string> DeviceConnectInfoInputDialog()
        {
            string deviceIp = string.Empty;
            string userName = string.Empty;
            string password = string.Empty;
            string ipPattern = "^((25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))$";

            var dialog = new CommonInputDialog("提示", "请输入设备连接信息");
            dialog.UseDefaultValueButton("IpInputDialog");
            // Three required text boxes, each pre-filled with a default value; the IP box is
            // validated with ipPattern and the other two accept any text.
            List<CommonInputWindowModel> list = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("设备IP", CommonInputWindowControlType.TextBox, "192.168.1.13", ipPattern, true),
                new CommonInputWindowModel("用户名", CommonInputWindowControlType.TextBox, "admin", string.Empty, true)
                {
                    CharacterCasing = System.Windows.Controls.CharacterCasing.Normal
                },
                new CommonInputWindowModel("密码", CommonInputWindowControlType.TextBox, "123456", string.Empty, true)
                {
                    CharacterCasing = System.Windows.Controls.CharacterCasing.Normal
                },
            };
            // The callback copies the trimmed values into the captured locals when the user
            // confirms; returning true lets the dialog close, and the locals are only filled along
            // that path.
            dialog.BeforeBtnOK = (input) =>
            {
                deviceIp = dialog.ResultList.Where(x => x.Key.Equals("设备IP")).FirstOrDefault().Value.Trim();
                userName = dialog.ResultList.Where(x => x.Key.Equals("用户名")).FirstOrDefault().Value.Trim();
                password = dialog.ResultList.Where(x => x.Key.Equals("密码")).FirstOrDefault().Value.Trim();

                return true;
            };
            dialog.InitSource(list, true);
            // On confirmation the values captured by BeforeBtnOK are returned together with true.
            if (dialog.ShowDialog() == true)
            {
                return new Tuple<bool, string, string, string>(true, deviceIp, userName, password);
            }
            else
            {
                // On cancel the strings are empty rather than null, unlike the other dialog
                // helpers in this class, which return null.
                return new Tuple<bool, string, string, string>(false, string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Looks up exactly one language archive for a language code: Item1 tells success, and
        /// Item2 is then either the archive's full path or an error message.
        /// </summary>
        public Tuple<bool, string> GetCustomLanguageFile(string path, string language)
        {
            // A missing folder is reported in the message rather than thrown.
            if (!Directory.Exists(path))
            {
                return new Tuple<bool, string>(false, "路径不存在-" + path);
            }

            // Only ".gz" files directly in the folder are considered; subfolders are not searched.
            string[] filelist = Directory.GetFiles(path, "*.gz");
            List<string> filepath = new List<string>();
            foreach (var file in filelist)
            {
                FileInfo info = new FileInfo(file);
                // Compares the name up to its first dot with language + "_lang": "fr_lang.tar.gz"
                // gives "fr_lang" and matches language "fr", while "fr_lang2.gz" does not.
                if (info.Name.Split('.')[0].Equals(language + "_lang"))
                {
                    filepath.Add(file);
                }
            }

            // No match is an error, and so is more than one match, because the caller needs a
            // single unambiguous file.
            if (filepath.Count == 0)
            {
                return new Tuple<bool, string>(false, "未找到对应的语言包-" + language);
            }
            else if (filepath.Count > 1)
            {
                // Several matches are reported with all their paths joined by "*", for example
                // "a\fr_lang.gz*b\fr_lang.x.gz".
                return new Tuple<bool, string>(false, "找到多个" + language+ "语音包" + string.Join("*", filepath.ToArray()));
            }
            else
            {
                return new Tuple<bool, string>(true, filepath[0]);
            }
        }

        /// <summary>
        /// 检查空间是否足够，并加载定制配置
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> CheckFreeSpace(long devFreeSpace)
        {
            // Asks the device at Global.IPAddr for its version info; an empty LanguageVer
            // short-circuits the whole check.
            ODMVersionCaps odmCaps = new ODMVersionCaps();

            if (string.IsNullOrEmpty(odmCaps.GetODMVersionInfo(Singleton<Global>.Instance.IPAddr).LanguageVer))
            {
                // This early return skips loading the config, extracting the pack and building
                // customized.xml, and reports success with "Unknown" instead of a byte count.
                return new Tuple<bool, string>(true, "Unknown");
            }

            // Must run before CreateCustomFile below, because that method reads every value from
            // ManuinfoModel, which LoadConfig fills from the user config.
            LoadConfig(Singleton<Global>.Instance.UserConfigModel);

            string message = string.Empty;

            // Running total of bytes that will be sent to the device; none of the file and zip
            // calls here are wrapped in try/catch, so their exceptions reach the caller.
            long fliesize = 0;
            //定制
            foreach (var item in Singleton<Global>.Instance.ResultList)
            {
                if (item.IsEnable)
                {
                    if (item.Key.Equals("Logo文件"))
                    {
                        fliesize += new FileInfo(item.Value).Length;
                    }
                }
            }
            //解压语言包
            var temppath = Singleton<Global>.Instance.LocalTempPath + "\\" + Singleton<Global>.Instance.FileName.Replace(".utd", "");
            // An existing folder is deleted and recreated so that files extracted by an earlier
            // run cannot be found or counted this time.
            if (!Directory.Exists(temppath))
            {
                Directory.CreateDirectory(temppath);
            }
            else
            {
                Directory.Delete(temppath, true);
                Directory.CreateDirectory(temppath);
            }
            // The null-conditional operator lets a missing "多语言包" entry yield null, in which case
            // no pack is copied or extracted.
            var languagepath = Singleton<Global>.Instance.CustomResultList.Where(x=> x.Key.Equals("多语言包")).FirstOrDefault()?.Value;
            if (!string.IsNullOrEmpty(languagepath))
            {
                // Name without extension: "pack.zip" gives "pack"; the archive is expected to
                // unpack into a folder of that name holding Audio.zip and customize.zip.
                string languagename = new FileInfo(languagepath).Name.Replace(new FileInfo(languagepath).Extension, "");
                // The pack is copied into the temp folder first and unzipped there, leaving the
                // original file untouched.
                File.Copy(languagepath, temppath + "\\" + new FileInfo(languagepath).Name, true);
                ZipHelper.Instance.UnZip(temppath + "\\" + new FileInfo(languagepath).Name, temppath + "\\");

                // A pack without Audio.zip stops the check with a failure message; no error dialog
                // is shown on this path.
                var audiozippath = temppath + "\\" + languagename + "\\Audio.zip";
                if (!File.Exists(audiozippath))
                {
                    return new Tuple<bool, string>(false, "文件不存在-" + audiozippath);
                }
                // Extracts audio into the temp folder; later steps expect files named
                // temppath\Audio\<code>.G711.
                ZipHelper.Instance.UnZip(audiozippath, temppath + "\\");
                var customzippath = temppath + "\\" + languagename + "\\customize.zip";
                if (!File.Exists(customzippath))
                {
                    return new Tuple<bool, string>(false, "文件不存在-" + customzippath);
                }
                // Extracts the customization content, which later steps expect under
                // temppath\customize\lang and temppath\customize\language.
                ZipHelper.Instance.UnZip(customzippath, temppath + "\\");
            }

            // True when either custom alarm audio entry is enabled; in that case the language's
            // own alarm audio is not counted, since the custom audio sizes are added instead.
            bool haveNoneAudioNode = false;
            // The non-short-circuit | evaluates both lookups, so CustomResultList must hold both
            // "音频文件" and "音频文件2" entries.
            if (Singleton<Global>.Instance.CustomResultList.Where(x => x.Key.Equals("音频文件")).FirstOrDefault().IsEnable |
                Singleton<Global>.Instance.CustomResultList.Where(x => x.Key.Equals("音频文件2")).FirstOrDefault().IsEnable)
            {
                haveNoneAudioNode = true;
            }

            // Adds the size of each enabled custom item; disabled entries contribute nothing.
            foreach (var item in Singleton<Global>.Instance.CustomResultList)
            {
                if (item.IsEnable)
                {
                    // Both custom audio entries and the image parameter file are counted by the
                    // size of the file their Value points to.
                    if (item.Key.Equals("音频文件") | item.Key.Equals("音频文件2"))
                    {
                        fliesize += new FileInfo(item.Value).Length;
                    }
                    else if (item.Key.Equals("图像参数文件"))
                    {
                        fliesize += new FileInfo(item.Value).Length;
                    }
                    else if (item.Key.Equals("语言"))
                    {
                        // The device is asked to map the selected language name in item.Value to a
                        // short code such as "en" or "fr", which then names the files to look for.
                        IPCLanguageCaps lanCap = new IPCLanguageCaps();
                        lanCap.InitSource(Singleton<Global>.Instance.IPAddr);
                        string lanCode = lanCap.GetLanguageValueByKey(item.Value);
                        // Chinese ("zh") adds no language files at all.
                        if (!lanCode.Equals("zh"))
                        {
                            // English adds only the en.G711 alarm audio, and only when no custom
                            // audio is enabled; no calendar, language, font or tip files are
                            // counted.
                            if (lanCode.Equals("en"))
                            {
                                if (!haveNoneAudioNode)
                                {
                                    // A missing English audio file is fatal: the error is shown
                                    // and the check fails.
                                    var enpath = temppath + "\\Audio\\en.G711";
                                    if (!File.Exists(enpath))
                                    {
                                        message = $"告警音频文件不存在，请重新保存！-" + enpath;
                                        MessageLightDialog.ShowError(message);
                                        return new Tuple<bool, string> (false, message);
                                    }
                                    fliesize += new FileInfo(enpath).Length;
                                }
                            }
                            else
                            {
                                if (!haveNoneAudioNode)
                                {
                                    // For code "fr" this is temppath\Audio\fr.G711; if it is
                                    // missing the user is warned and en.G711 is counted in its
                                    // place, and only a missing English file as well makes the
                                    // check fail.
                                    var audiopath = temppath + "\\Audio\\" + lanCode + ".G711";
                                    if (!File.Exists(audiopath))
                                    {
                                        MessageLightDialog.ShowError("告警音频文件不存在，已使用英文语音包替代，请注意！-" + audiopath);
                                        audiopath = temppath + "\\Audio\\en.G711";
                                        if (!File.Exists(audiopath))
                                        {
                                            message = $"告警音频文件不存在，请重新保存！-" + audiopath;
                                            MessageLightDialog.ShowError(message);
                                            return new Tuple<bool, string>(false, message);
                                        }
                                    }
                                    fliesize += new FileInfo(audiopath).Length;
                                }

                                // The calendar script is required for every non-Chinese,
                                // non-English language and is counted whether or not custom audio
                                // is enabled; for "fr" this is temppath\customize\lang\fr.js.
                                var calpath = temppath + "\\customize\\lang\\" + lanCode + ".js";
                                if (!File.Exists(calpath))
                                {
                                    message = $"日历文件不存在，请重新保存！-" + calpath;
                                    MessageLightDialog.ShowError(message);
                                    return new Tuple<bool, string>(false, message);
                                }
                                fliesize += new FileInfo(calpath).Length;

                                // Exactly one archive named "<code>_lang....gz" must exist in
                                // customize\language; zero or several matches fail with the
                                // message returned by GetCustomLanguageFile.
                                var langResult = GetCustomLanguageFile(temppath + "\\customize\\language", lanCode);
                                if (!langResult.Item1)
                                {
                                    message = $"获取多语言包失败！-" + langResult.Item2;
                                    MessageLightDialog.ShowError(message);
                                    return new Tuple<bool, string>(false, message);
                                }
                                string langPath = langResult.Item2;
                                // Checks again that the path returned above exists before its
                                // length is read.
                                if (!File.Exists(langPath))
                                {
                                    message = $"多语言文件不存在，请重新保存！-"+ langPath;
                                    MessageLightDialog.ShowError(message);
                                    return new Tuple<bool, string>(false, message);
                                }
                                fliesize += new FileInfo(langPath).Length;

                                // The non-short-circuit & still selects only entries that are both
                                // named "OSD字体" and enabled.
                                var osdfont = from x in Singleton<Global>.Instance.CustomResultList where x.Key.Equals("OSD字体") & x.IsEnable select x;
                                if (osdfont.FirstOrDefault() != null)
                                {
                                    // Extracts OSDFont.zip from the unpacked language folder,
                                    // named from the pack file with ".zip" removed, so this step
                                    // relies on the language pack having been given and extracted
                                    // above.
                                    ZipHelper.Instance.UnZip(temppath + "\\" + new FileInfo(languagepath).Name.Replace(".zip","")+ "\\OSDFont.zip", temppath);
                                    // For code "fr" the expected font file is
                                    // temppath\OSDFont\frZK16.tar.gz.
                                    var osdfontpath = temppath + "\\OSDFont\\" + lanCode + "ZK16.tar.gz";
                                    if (!File.Exists(osdfontpath))
                                    {
                                        message = $"多语言文件不存在，请重新保存！-" + osdfontpath;
                                        MessageLightDialog.ShowError(message);
                                        return new Tuple<bool, string>(false, message);
                                    }
                                    fliesize += new FileInfo(osdfontpath).Length;
                                }

                                // Same scheme for the enabled "WiFi提示音" entry: WifiTip.zip is
                                // extracted and WifiTip\<code>.tar.gz is expected, for example
                                // WifiTip\fr.tar.gz.
                                var wifitip = from x in Singleton<Global>.Instance.CustomResultList where x.Key.Equals("WiFi提示音") & x.IsEnable select x;
                                if (wifitip.FirstOrDefault() != null)
                                {
                                    ZipHelper.Instance.UnZip(temppath + "\\" + new FileInfo(languagepath).Name.Replace(".zip", "") + "\\WifiTip.zip", temppath);
                                    var wifitippath = temppath + "\\WifiTip\\" + lanCode + ".tar.gz";
                                    if (!File.Exists(wifitippath))
                                    {
                                        message = $"多语言文件不存在，请重新保存！-" + wifitippath;
                                        MessageLightDialog.ShowError(message);
                                        return new Tuple<bool, string>(false, message);
                                    }
                                    fliesize += new FileInfo(wifitippath).Length;
                                }
                            }
                        }

                    }
                }
            }
            // Builds and encrypts customized.xml from ManuinfoModel; it must succeed because its
            // output size is part of the total.
            if (!CreateCustomFile())
            {
                message = $"生成差异文件失败";
                MessageLightDialog.ShowError(message);
                return new Tuple<bool, string>(false, message);
            }

            // Reads the size of the encrypted file that CreateCustomFile writes to
            // UserDataPath\Temp\customized.xml.
            fliesize += new FileInfo(PathConstants.UserDataPath + "Temp\\" + "customized.xml").Length;
            // Only a total strictly above the free space fails: 600 bytes against 500 free fails,
            // while exactly 500 against 500 passes; this failure is returned without an error
            // dialog.
            if (fliesize > devFreeSpace)
            {
                message = string.Format("定制文件过大（{0}字节），超过设备剩余容量（{1}字节）", fliesize, devFreeSpace);
                return new Tuple<bool, string>(false, message);
            }

            // On success Item2 carries the total byte count as text, for example "123456", unlike
            // the "Unknown" of the early return.
            return new Tuple<bool, string>(true, fliesize.ToString());
        }

        public bool CreateCustomFile()
        {
            try
            {
                // Picks the 64-bit or 32-bit variant of the helper to match the bitness of the
                // running process.
                ZipSecurityHelper.AlgoZipBase library = null;
                if (Environment.Is64BitProcess)
                {
                    library = new ZipSecurityHelper.AlgoZipFunc64();
                }
                else
                {
                    library = new ZipSecurityHelper.AlgoZipFunc32();
                }

                // Init runs before the helper is used for EncryptPassword and EncryptFile later in
                // this method.
                library.Init();


                // Builds a ROOT element holding, in this order, CustomerCfg, CustomerCfg1,
                // CustomerCap, CustomerScene and Customized; most entries inside are an element
                // with a Path child (the device setting path) and a Value child.
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xmlDeclaration);

                XmlElement rootNode = doc.CreateElement("ROOT");
                doc.AppendChild(rootNode);



                XmlElement CustomerCfg = doc.CreateElement("CustomerCfg");
                doc.DocumentElement.AppendChild(CustomerCfg);

                // ManuInfo is appended even when neither DeviceName nor VendorName is set, leaving
                // it empty.
                XmlElement ManuInfo = doc.CreateElement("ManuInfo");

                #region 厂家信息
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.DeviceName))
                {
                    XmlElement DeviceName = doc.CreateElement("DeviceName");
                    // The device name is nested as DeviceName/Device1/ChangeName rather than in
                    // the Path/Value form used elsewhere.
                    XmlElement Device1 = doc.CreateElement("Device1");
                    XmlElement ChangeName = doc.CreateElement("ChangeName");
                    ChangeName.InnerText = Singleton<Global>.Instance.ManuinfoModel.DeviceName;
                    Device1.AppendChild(ChangeName);
                    DeviceName.AppendChild(Device1);
                    ManuInfo.AppendChild(DeviceName);
                }            
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.VendorName))
                {
                    XmlElement VendorName = doc.CreateElement("VendorName");

                    VendorName.InnerText = Singleton<Global>.Instance.ManuinfoModel.VendorName;
                    ManuInfo.AppendChild(VendorName);
                }
                CustomerCfg.AppendChild(ManuInfo);
                // Zone is written unconditionally, with whatever TimeZone holds, including an
                // empty value.
                XmlElement Zone = doc.CreateElement("Zone");
                Zone.InnerText = Singleton<Global>.Instance.ManuinfoModel.TimeZone;
                CustomerCfg.AppendChild(Zone);
                #endregion

                XmlElement CustomerCfg1 = doc.CreateElement("CustomerCfg1");
                doc.DocumentElement.AppendChild(CustomerCfg1);

                XmlElement CustomerCap = doc.CreateElement("CustomerCap");
                doc.DocumentElement.AppendChild(CustomerCap);

                XmlElement CustomerScene = doc.CreateElement("CustomerScene");
                doc.DocumentElement.AppendChild(CustomerScene);

                #region 客户化定制项
                XmlElement Customized = doc.CreateElement("Customized");

                doc.DocumentElement.AppendChild(Customized);
                #region IPC场景
                // When a scene id is set, the same SceneType value is written for each of Scene0
                // through Scene4 on channel 0.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Scene0))
                {
                    var Scene0 = doc.CreateElement("Scene0");
                    var sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene0/Base/SceneType";
                    Scene0.AppendChild(sPath);
                    var sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Scene0;
                    Scene0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene1");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene1/Base/SceneType";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Scene0;
                    Scene0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene2");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene2/Base/SceneType";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Scene0;
                    Scene0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene3");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Base/SceneType";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Scene0;
                    Scene0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene4");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene4/Base/SceneType";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Scene0;
                    Scene0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Scene0);

                    // The license-plate branch only runs when LicensePlateMode is exactly "开启".
                    if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.LicensePlateMode) &&
                        Singleton<Global>.Instance.ManuinfoModel.LicensePlateMode.Equals("开启"))
                    {
                        // Reads Capability.utd from the per-scheme folder named after
                        // Global.FileName without extension: "IPC-A.utd" gives
                        // ...\CustomConfig\IPC-A\Capability.utd.
                        var capPath = PathConstants.RootPath + "UserData\\UserSetting\\CustomConfig\\"
                            + Path.GetFileNameWithoutExtension(Singleton<Global>.Instance.FileName) + "\\Capability.utd";
                        var capResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(capPath);
                        // A failed load aborts the whole build with false before any file is
                        // written, and no error dialog is shown on this path.
                        if (!capResult.Item1)
                        {
                            return false;
                        }

                        // Expects the "SceneCap" entry that CreateSceneCapFile writes; its
                        // comma-separated ids become the value of MWare/Image/Scene/Mode in
                        // CustomerCap.
                        var info = capResult.Item2.Where(x => x.Key.Equals("SceneCap")).FirstOrDefault();
                        Scene0 = doc.CreateElement("Scene");
                        sPath = doc.CreateElement("Path");
                        sPath.InnerText = "MWare/Image/Scene/Mode";
                        Scene0.AppendChild(sPath);
                        sValue = doc.CreateElement("Value");
                        sValue.InnerText = info.Value;
                        Scene0.AppendChild(sValue);
                        CustomerCap.AppendChild(Scene0);

                        // Only scene "3" gets the extra metering entries: Mode "1" and Area0
                        // running from (0,0) to (100,100), all under CustomerScene.
                        if (Singleton<Global>.Instance.ManuinfoModel.Scene0.Equals("3"))
                        {
                            Scene0 = doc.CreateElement("Metering");
                            sPath = doc.CreateElement("Path");
                            sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Base/Mode";
                            Scene0.AppendChild(sPath);
                            sValue = doc.CreateElement("Value");
                            sValue.InnerText = "1";
                            Scene0.AppendChild(sValue);
                            CustomerScene.AppendChild(Scene0);

                            Scene0 = doc.CreateElement("Metering1");
                            sPath = doc.CreateElement("Path");
                            sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartX";
                            Scene0.AppendChild(sPath);
                            sValue = doc.CreateElement("Value");
                            sValue.InnerText = "0";
                            Scene0.AppendChild(sValue);
                            CustomerScene.AppendChild(Scene0);

                            Scene0 = doc.CreateElement("Metering2");
                            sPath = doc.CreateElement("Path");
                            sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartY";
                            Scene0.AppendChild(sPath);
                            sValue = doc.CreateElement("Value");
                            sValue.InnerText = "0";
                            Scene0.AppendChild(sValue);
                            CustomerScene.AppendChild(Scene0);

                            Scene0 = doc.CreateElement("Metering3");
                            sPath = doc.CreateElement("Path");
                            sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndX";
                            Scene0.AppendChild(sPath);
                            sValue = doc.CreateElement("Value");
                            sValue.InnerText = "100";
                            Scene0.AppendChild(sValue);
                            CustomerScene.AppendChild(Scene0);

                            Scene0 = doc.CreateElement("Metering4");
                            sPath = doc.CreateElement("Path");
                            sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndY";
                            Scene0.AppendChild(sPath);
                            sValue = doc.CreateElement("Value");
                            sValue.InnerText = "100";
                            Scene0.AppendChild(sValue);
                            CustomerScene.AppendChild(Scene0);
                        }
                    }

                    // Element names and paths embed the scene id: a Scene0 of "2" gives
                    // "Scene2Brightness" with path .../Scene2/Type0/ImageEnhance/Base/Brightness;
                    // the "Scene" prefix keeps the element name valid even though the id is
                    // numeric.
                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "Brightness");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Base/Brightness";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Brightness;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "Contrast");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Base/Contrast";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Contrast;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "Saturation");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Base/Saturation";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Saturation;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "SharpnessValue");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Sharpness/Value";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Sharpness;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);

                    // The denoise names begin with "_" after the scene id, for example
                    // "Scene2_2DLevel".
                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "_2DLevel");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Denoise/_2DLevel";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.NoiseReduceFor2D;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);

                    Scene0 = doc.CreateElement("Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0 + "_3DLevel");
                    sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + Singleton<Global>.Instance.ManuinfoModel.Scene0
                        + "/Type0/ImageEnhance/Denoise/_3DLevel";
                    Scene0.AppendChild(sPath);
                    sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.NoiseReduceFor3D;
                    Scene0.AppendChild(sValue);
                    CustomerScene.AppendChild(Scene0);
                }
                #endregion
                #region 码流设置
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.VinMode))
                {
                    // VinMode is "W*H*FrameRate": "1920*1080*25" gives width 1920, height 1080 and
                    // frame rate 25; fewer than three parts throws, and the outer catch then turns
                    // that into an error dialog and false.
                    List<string> list = Singleton<Global>.Instance.ManuinfoModel.VinMode.Split('*').ToList();


                    var Resolution0 = doc.CreateElement("Resolution-W");
                    var rPath = doc.CreateElement("Path");
                    rPath.InnerText = "MWare/Basic/Device/Resolution-W";
                    Resolution0.AppendChild(rPath);
                    var rValue = doc.CreateElement("Value");
                    rValue.InnerText = list[0];
                    Resolution0.AppendChild(rValue);
                    CustomerCfg1.AppendChild(Resolution0);

                    Resolution0 = doc.CreateElement("Resolution-H");
                    rPath = doc.CreateElement("Path");
                    rPath.InnerText = "MWare/Basic/Device/Resolution-H";
                    Resolution0.AppendChild(rPath);
                    rValue = doc.CreateElement("Value");
                    rValue.InnerText = list[1];
                    Resolution0.AppendChild(rValue);
                    CustomerCfg1.AppendChild(Resolution0);

                    Resolution0 = doc.CreateElement("Resolution-2");
                    rPath = doc.CreateElement("Path");
                    rPath.InnerText = "MWare/Basic/Device/FrameRate";
                    Resolution0.AppendChild(rPath);
                    rValue = doc.CreateElement("Value");
                    rValue.InnerText = list[2];
                    Resolution0.AppendChild(rValue);
                    CustomerCfg1.AppendChild(Resolution0);
                }
                // The main stream's encode format goes to Stream0 and the second format to
                // Stream1, each written only when set.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.EncodeFormat ))
                {
                    var Stream0 = doc.CreateElement("Stream0");
                    var sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream0/EncodeFmt";
                    Stream0.AppendChild(sPath);
                    var sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.EncodeFormat;
                    Stream0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Stream0);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.SecondEncodeFormat))
                {
                    var Stream0 = doc.CreateElement("Stream1");
                    var sPath = doc.CreateElement("Path");
                    sPath.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream1/EncodeFmt";
                    Stream0.AppendChild(sPath);
                    var sValue = doc.CreateElement("Value");
                    sValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.SecondEncodeFormat;
                    Stream0.AppendChild(sValue);
                    CustomerCfg1.AppendChild(Stream0);
                }
                #endregion
                #region 网络类型及IP地址
                // One WholeNet value enables both the WholeNet and the ALLNet network nodes.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.WholeNet))
                {
                    var Net0 = doc.CreateElement("WholeNet");
                    var nPath = doc.CreateElement("Path");
                    nPath.InnerText = "MWare/Basic/LocalCfg/Network/WholeNet/Enable";
                    Net0.AppendChild(nPath);
                    var nValue = doc.CreateElement("Value");
                    nValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.WholeNet;
                    Net0.AppendChild(nValue);
                    CustomerCfg1.AppendChild(Net0);

                    Net0 = doc.CreateElement("ALLNet");
                    nPath = doc.CreateElement("Path");
                    nPath.InnerText = "MWare/Basic/LocalCfg/Network/ALLNet/Enable";
                    Net0.AppendChild(nPath);
                    nValue = doc.CreateElement("Value");
                    nValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.WholeNet;
                    Net0.AppendChild(nValue);
                    CustomerCfg1.AppendChild(Net0);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.IPAddr))
                {
                    var Net0 = doc.CreateElement("IPAddr");
                    var nPath = doc.CreateElement("Path");
                    nPath.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAddr";
                    Net0.AppendChild(nPath);
                    var nValue = doc.CreateElement("Value");
                    nValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.IPAddr;
                    Net0.AppendChild(nValue);
                    CustomerCfg1.AppendChild(Net0);

                    Net0 = doc.CreateElement("NetMask");
                    nPath = doc.CreateElement("Path");
                    nPath.InnerText = "MWare/Basic/LocalCfg/Network/Net0/NetMask";
                    Net0.AppendChild(nPath);
                    nValue = doc.CreateElement("Value");
                    nValue.InnerText = "255.255.255.0";
                    Net0.AppendChild(nValue);
                    CustomerCfg1.AppendChild(Net0);

                    Net0 = doc.CreateElement("GateWay");
                    nPath = doc.CreateElement("Path");
                    nPath.InnerText = "MWare/Basic/LocalCfg/Network/Net0/GateWay";
                    Net0.AppendChild(nPath);
                    nValue = doc.CreateElement("Value");
                    var index = Singleton<Global>.Instance.ManuinfoModel.IPAddr.LastIndexOf(".");
                    var gateway = Singleton<Global>.Instance.ManuinfoModel.IPAddr.Substring(0,index+1)+"1";
                    nValue.InnerText = gateway;
                    Net0.AppendChild(nValue);
                    CustomerCfg1.AppendChild(Net0);

                    var Net1 = doc.CreateElement("IPAcquireMode");
                    var Path1 = doc.CreateElement("Path");
                    Path1.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAcquireMode";
                    var Value1 = doc.CreateElement("Value");
                    Value1.InnerText = "0";
                    Net1.AppendChild(Path1);
                    Net1.AppendChild(Value1);
                    CustomerCfg1.AppendChild(Net1);
                }
                #endregion

                #region 语音包
                // suffix counts the alarm audio files written and ends up in AudioNumber; it is 0,
                // 1 or 2.
                var suffix = 0;
                // With no custom audio file names but a language set, File1 is filled from the
                // file name of the language's audio path.
                if (string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.AudioFileName)
                    && string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.AudioFile2Name)
                    && !string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Language))
                {
                    suffix = suffix + 1;

                    var status1 = doc.CreateElement("Status1");
                    var Path1 = doc.CreateElement("Path");
                    Path1.InnerText = "MWare/Basic/Audio/AlarmFile/File1/Status";
                    status1.AppendChild(Path1);
                    var Value1 = doc.CreateElement("Value");
                    Value1.InnerText = "0";
                    status1.AppendChild(Value1);
                    CustomerCfg1.AppendChild(status1);

                    var install1 = doc.CreateElement("Install1");
                    var Path2 = doc.CreateElement("Path");
                    Path2.InnerText = "MWare/Basic/Audio/AlarmFile/File1/InstallType";
                    install1.AppendChild(Path2);
                    var Value2 = doc.CreateElement("Value");
                    Value2.InnerText =  "1";
                    install1.AppendChild(Value2);
                    CustomerCfg1.AppendChild(install1);

                    var File1 = doc.CreateElement("AlarmFile1");
                    var Path3 = doc.CreateElement("Path");
                    Path3.InnerText = "MWare/Basic/Audio/AlarmFile/File1/FileName";
                    File1.AppendChild(Path3);
                    var Value3 = doc.CreateElement("Value");
                    Value3.InnerText = Path.GetFileName(Singleton<Global>.Instance.ManuinfoModel.AudioFile4LanguagePath);
                    File1.AppendChild(Value3);
                    CustomerCfg1.AppendChild(File1);
                }
                else
                {
                    // The first custom audio always takes slot File1.
                    if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.AudioFileName))
                    {
                        suffix = suffix + 1;

                        var status1 = doc.CreateElement("Status1");
                        var Path1 = doc.CreateElement("Path");
                        Path1.InnerText = "MWare/Basic/Audio/AlarmFile/File1/Status";
                        status1.AppendChild(Path1);
                        var Value1 = doc.CreateElement("Value");
                        Value1.InnerText = "0";
                        status1.AppendChild(Value1);
                        CustomerCfg1.AppendChild(status1);

                        var install1 = doc.CreateElement("Install1");
                        var Path2 = doc.CreateElement("Path");
                        Path2.InnerText = "MWare/Basic/Audio/AlarmFile/File1/InstallType";
                        install1.AppendChild(Path2);
                        var Value2 = doc.CreateElement("Value");
                        Value2.InnerText = "1";
                        install1.AppendChild(Value2);
                        CustomerCfg1.AppendChild(install1);

                        var File1 = doc.CreateElement("AlarmFile1");
                        var Path3 = doc.CreateElement("Path");
                        Path3.InnerText = "MWare/Basic/Audio/AlarmFile/File1/FileName";
                        File1.AppendChild(Path3);
                        var Value3 = doc.CreateElement("Value");
                        Value3.InnerText = Singleton<Global>.Instance.ManuinfoModel.AudioFileName;
                        File1.AppendChild(Value3);
                        CustomerCfg1.AppendChild(File1);
                    }

                    if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.AudioFile2Name))
                    {
                        suffix = suffix + 1;
                        // The second custom audio takes slot 2 when the first is present,
                        // otherwise slot 1: only AudioFile2Name set gives Status1, Install1 and
                        // AlarmFile1 with AudioNumber 1, while both set gives slots 1 and 2 with
                        // AudioNumber 2.
                        var suffix2 = string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.AudioFileName) ? "1" : "2";

                        var status2 = doc.CreateElement("Status" + suffix2);
                        var Path1 = doc.CreateElement("Path");
                        Path1.InnerText = "MWare/Basic/Audio/AlarmFile/File" + suffix2 + "/Status";
                        status2.AppendChild(Path1);
                        var Value1 = doc.CreateElement("Value");
                        Value1.InnerText = "0";
                        status2.AppendChild(Value1);
                        CustomerCfg1.AppendChild(status2);

                        var install2 = doc.CreateElement("Install" + suffix2);
                        var Path2 = doc.CreateElement("Path");
                        Path2.InnerText = "MWare/Basic/Audio/AlarmFile/File" + suffix2 + "/InstallType";
                        install2.AppendChild(Path2);
                        var Value2 = doc.CreateElement("Value");
                        Value2.InnerText = "1";
                        install2.AppendChild(Value2);
                        CustomerCfg1.AppendChild(install2);

                        var File2 = doc.CreateElement("AlarmFile" + suffix2);
                        var Path3 = doc.CreateElement("Path");
                        Path3.InnerText = "MWare/Basic/Audio/AlarmFile/File" + suffix2 + "/FileName";
                        File2.AppendChild(Path3);
                        var Value3 = doc.CreateElement("Value");
                        Value3.InnerText = Singleton<Global>.Instance.ManuinfoModel.AudioFile2Name;
                        File2.AppendChild(Value3);
                        CustomerCfg1.AppendChild(File2);
                    }
                }


                // AudioNumber is plain text under Customized, not a Path/Value pair, and is
                // written even when it is 0.
                var AudioNumber = doc.CreateElement("AudioNumber");
                AudioNumber.InnerText = suffix.ToString();
                Customized.AppendChild(AudioNumber);
                #endregion
                #region OSD
                // Four OSD regions: index i from 0 to 3 reads keys "区域1" to "区域4" and writes
                // channel-0 paths Info0 to Info3.
                for (var i = 0; i <= 3; i++)
                {
                    // A region is written only when its enable key has a value; that value is
                    // copied as the Enable setting.
                    if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}")))
                    {
                        var New0 = doc.CreateElement($"Info{i}_Enable");
                        var New1 = doc.CreateElement("Path");
                        New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Base/Enable";
                        New0.AppendChild(New1);
                        var New2 = doc.CreateElement("Value");
                        New2.InnerText = Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}");
                        New0.AppendChild(New2);
                        CustomerCfg1.AppendChild(New0);

                        // A region whose enable value is "0" gets only its Enable entry; any other
                        // value also writes the type, text, position and alignment.
                        if (!Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}").Equals("0"))
                        {
                            New0 = doc.CreateElement($"Info{i}_Line0_InfoType");
                            New1 = doc.CreateElement("Path");
                            New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Content/Line0/InfoType";
                            New0.AppendChild(New1);
                            New2 = doc.CreateElement("Value");
                            New2.InnerText = Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}_信息类型");
                            New0.AppendChild(New2);
                            CustomerCfg1.AppendChild(New0);

                            New0 = doc.CreateElement($"Info{i}_Line0_Value");
                            New1 = doc.CreateElement("Path");
                            New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Content/Line0/Value";
                            New0.AppendChild(New1);
                            New2 = doc.CreateElement("Value");
                            New2.InnerText = Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}_自定义内容");
                            New0.AppendChild(New2);
                            CustomerCfg1.AppendChild(New0);

                            New0 = doc.CreateElement($"Info{i}_OSDX");
                            New1 = doc.CreateElement("Path");
                            New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Base/TopLeftEX";
                            New0.AppendChild(New1);
                            New2 = doc.CreateElement("Value");
                            // Position values are multiplied by 100: an X of "12" becomes "1200";
                            // text that is not a non-negative whole number throws, and the outer
                            // catch returns false.
                            New2.InnerText = (Convert.ToUInt32(Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}_X")) * 100).ToString();
                            New0.AppendChild(New2);
                            CustomerCfg1.AppendChild(New0);

                            New0 = doc.CreateElement($"Info{i}_OSDY");
                            New1 = doc.CreateElement("Path");
                            New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Base/TopLeftEY";
                            New0.AppendChild(New1);
                            New2 = doc.CreateElement("Value");
                            New2.InnerText = (Convert.ToUInt32(Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}_Y")) * 100).ToString();
                            New0.AppendChild(New2);
                            CustomerCfg1.AppendChild(New0);

                            New0 = doc.CreateElement($"Info{i}_Font");
                            New1 = doc.CreateElement("Path");
                            New1.InnerText = $"MWare/Service/InfoOSD/Channel0/Info{i}/Font/Algin";
                            New0.AppendChild(New1);
                            New2 = doc.CreateElement("Value");
                            New2.InnerText = Singleton<Global>.Instance.ManuinfoModel.GetString($"区域{i + 1}_对齐");
                            New0.AppendChild(New2);
                            CustomerCfg1.AppendChild(New0);
                        }

                    }
                }
                #endregion
                #region OSD样式
                // Each set style field becomes one Path/Value entry in CustomerCfg1; the font and
                // format fields use the OSDStyle path, and Margin uses OSDExStyle.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.FontStyle))
                {
                    var osdstyle = doc.CreateElement("FontStyle");
                    var osdPath = doc.CreateElement("Path");
                    osdPath.InnerText = $"MWare/Service/OSDStyle/FontStyle";
                    osdstyle.AppendChild(osdPath);
                    var osdValue = doc.CreateElement("Value");
                    osdValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.FontStyle;
                    osdstyle.AppendChild(osdValue);
                    CustomerCfg1.AppendChild(osdstyle);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.FontSize))
                {
                    var osdstyle = doc.CreateElement("FontSize");
                    var osdPath = doc.CreateElement("Path");
                    osdPath.InnerText = $"MWare/Service/OSDStyle/FontSize";
                    osdstyle.AppendChild(osdPath);
                    var osdValue = doc.CreateElement("Value");
                    osdValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.FontSize;
                    osdstyle.AppendChild(osdValue);
                    CustomerCfg1.AppendChild(osdstyle);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Margin))
                {
                    var osdstyle = doc.CreateElement("Margin");
                    var osdPath = doc.CreateElement("Path");
                    osdPath.InnerText = $"MWare/Service/OSDExStyle/Margin";
                    osdstyle.AppendChild(osdPath);
                    var osdValue = doc.CreateElement("Value");
                    osdValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.Margin;
                    osdstyle.AppendChild(osdValue);
                    CustomerCfg1.AppendChild(osdstyle);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.DateFormat))
                {
                    var osdstyle = doc.CreateElement("DateFormat");
                    var osdPath = doc.CreateElement("Path");
                    osdPath.InnerText = $"MWare/Service/OSDStyle/DateFormat";
                    osdstyle.AppendChild(osdPath);
                    var osdValue = doc.CreateElement("Value");
                    osdValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.DateFormat;
                    osdstyle.AppendChild(osdValue);
                    CustomerCfg1.AppendChild(osdstyle);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.TimeFormat))
                {
                    var osdstyle = doc.CreateElement("DateFormat");
                    var osdPath = doc.CreateElement("Path");
                    osdPath.InnerText = $"MWare/Service/OSDStyle/TimeFormat";
                    osdstyle.AppendChild(osdPath);
                    var osdValue = doc.CreateElement("Value");
                    osdValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.TimeFormat;
                    osdstyle.AppendChild(osdValue);
                    CustomerCfg1.AppendChild(osdstyle);
                }
                #endregion
                #region LED类型
                // The LED type goes to CustomerCap; type "7" is expanded to the list "7,2,3", and
                // every other value is copied as is.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.LEDType))
                {
                    var node = doc.CreateElement("LightMode");
                    var path = doc.CreateElement("Path");
                    path.InnerText = $"MWare/Image/Video/LedCtrl/LightMode/Mode";
                    node.AppendChild(path);
                    var value = doc.CreateElement("Value");
                    if (Singleton<Global>.Instance.ManuinfoModel.LEDType.Equals("7"))
                    {
                        value.InnerText = "7,2,3";
                    }
                    else
                    {
                        value.InnerText = Singleton<Global>.Instance.ManuinfoModel.LEDType;
                    }
                    node.AppendChild(value);
                    CustomerCap.AppendChild(node);
                }
                #endregion
                #region 灯光类型
                // DefaultLedMode wins when set; otherwise the light type is derived from LEDType
                // minus one, so "3" gives "2" and "7" gives "6".
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.DefaultLedMode))
                {
                    var node = doc.CreateElement("LightType");
                    var path = doc.CreateElement("Path");
                    path.InnerText = $"MWare/ExtDev/LightMode/LightType";
                    node.AppendChild(path);
                    var value = doc.CreateElement("Value");
                    value.InnerText = Singleton<Global>.Instance.ManuinfoModel.DefaultLedMode;
                    node.AppendChild(value);
                    CustomerCfg1.AppendChild(node);
                }
                else if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.LEDType))
                {
                    var node = doc.CreateElement("LightType");
                    var path = doc.CreateElement("Path");
                    path.InnerText = $"MWare/ExtDev/LightMode/LightType";
                    node.AppendChild(path);
                    var value = doc.CreateElement("Value");
                    // A non-numeric LEDType throws here and the outer catch turns it into an error
                    // dialog and false.
                    value.InnerText = (Convert.ToInt32(Singleton<Global>.Instance.ManuinfoModel.LEDType) - 1).ToString();
                    node.AppendChild(value);
                    CustomerCfg1.AppendChild(node);
                }
                #endregion
                #region 感光模式
                // The photosensitive mode is a capability entry, so it goes to CustomerCap rather
                // than CustomerCfg1.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Photosensitive))
                {
                    var node = doc.CreateElement("Photosensitive");
                    var path = doc.CreateElement("Path");
                    path.InnerText = $"MWare/Image/Video/Photosensitive/CurrentMode";
                    node.AppendChild(path);
                    var value = doc.CreateElement("Value");
                    value.InnerText = Singleton<Global>.Instance.ManuinfoModel.Photosensitive;
                    node.AppendChild(value);
                    CustomerCap.AppendChild(node);
                }
                #endregion
                
                #region 输入模式（该项支持设备需配置E节点）
                // The full VinMode list is written as given, and a second Resolution entry holds
                // just the width*height pairs.
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.DefaultVinMode))
                {
                    var VinMode = doc.CreateElement("VinMode");
                    var rPath = doc.CreateElement("Path");
                    rPath.InnerText = "MWare/Encode/VinMode";
                    VinMode.AppendChild(rPath);
                    var rValue = doc.CreateElement("Value");
                    rValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.DefaultVinMode;
                    VinMode.AppendChild(rValue);
                    CustomerCap.AppendChild(VinMode);

                    // Each comma-separated item is split on "*" and its first two parts kept;
                    // items with fewer than two parts throw, and the outer catch returns false.
                    List<string> resolutionlist = Singleton<Global>.Instance.ManuinfoModel.DefaultVinMode.Split(',').ToList();
                    List<string> resolutionwhlist = new List<string>();
                    string resolution = string.Empty;
                    foreach(var item in resolutionlist)
                    {
                        List<string> temp = item.Split('*').ToList();
                        resolutionwhlist.Add(temp[0] + "*" + temp[1]);
                    }
                    // Keeps one copy of each width*height pair:
                    // "1920*1080*25,1920*1080*30,1280*720*25" reduces to the pairs 1920*1080 and
                    // 1280*720, joined with commas.
                    resolutionwhlist = resolutionwhlist.Distinct().ToList();
                    resolutionwhlist.ForEach((x) => { resolution= resolution + x + ","; });
                    resolution=resolution.TrimEnd(',');
                    var Resolution = doc.CreateElement("Resolution");
                    var resPath = doc.CreateElement("Path");
                    resPath.InnerText = "MWare/Encode/Resolution";
                    Resolution.AppendChild(resPath);
                    var resValue = doc.CreateElement("Value");
                    resValue.InnerText = resolution;
                    Resolution.AppendChild(resValue);
                    CustomerCap.AppendChild(Resolution);
                }
                #endregion
                #region 账户信息
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.UserName))
                {
                    var UserName = doc.CreateElement("UserName");
                    var xPath = doc.CreateElement("Path");
                    xPath.InnerText = "MWare/Basic/Device/WebLoginUserName";
                    UserName.AppendChild(xPath);
                    var xValue = doc.CreateElement("Value");
                    xValue.InnerText = Singleton<Global>.Instance.ManuinfoModel.UserName;
                    UserName.AppendChild(xValue);
                    CustomerCfg1.AppendChild(UserName);
                }
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Password))
                {
                    // The password is passed through the initialized helper's EncryptPassword, and
                    // only that output is written to the Passwd entry.
                    var decryPassword = library.EncryptPassword(Singleton<Global>.Instance.ManuinfoModel.Password);
                    var UserName = doc.CreateElement("Passwd");
                    var xPath = doc.CreateElement("Path");
                    xPath.InnerText = "MWare/Basic/Device/WebLoginPasswd20";
                    UserName.AppendChild(xPath);
                    var xValue = doc.CreateElement("Value");
                    xValue.InnerText = decryPassword;
                    UserName.AppendChild(xValue);
                    CustomerCfg1.AppendChild(UserName);
                }
                #endregion

                #region 关闭人形检测
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.HumanShapeDetection))
                {
                    var Node = doc.CreateElement("HumanShapeDetect");
                    var xPath = doc.CreateElement("Path");
                    xPath.InnerText = "MWare/Service/HumanShapeDetect/Channel0/Rule/Enable";
                    Node.AppendChild(xPath);
                    var xValue = doc.CreateElement("Value");

                    // Only "开启" (value 1) and "关闭" (value 0) are accepted.
                    if (Singleton<Global>.Instance.ManuinfoModel.HumanShapeDetection.Equals("开启"))
                    {
                        xValue.InnerText = "1";
                    }
                    else if(Singleton<Global>.Instance.ManuinfoModel.HumanShapeDetection.Equals("关闭"))
                    {
                        xValue.InnerText = "0";
                    }
                    else
                    {
                        // Any other stored state shows an error and aborts the whole build with
                        // false, so no customized.xml is produced.
                        MessageLightDialog.ShowError("人形检测节点状态错误-" + Singleton<Global>.Instance.ManuinfoModel.HumanShapeDetection);
                        return false;
                    }
                    Node.AppendChild(xValue);
                    CustomerCfg1.AppendChild(Node);
                }
                #endregion

                #region 语言
                if (!string.IsNullOrEmpty(Singleton<Global>.Instance.ManuinfoModel.Language))
                {
                    var Node0 = doc.CreateElement("LanguageType");
                    var Path1 = doc.CreateElement("Path");
                    Path1.InnerText = "MWare/Custom/ODMLanguage";
                    Node0.AppendChild(Path1);
                    var Value1 = doc.CreateElement("Value");
                    // Only the part before the first comma is written: "fr,French" gives "fr".
                    Value1.InnerText = Singleton<Global>.Instance.ManuinfoModel.Language.Split(',')[0];
                    Node0.AppendChild(Value1);
                    CustomerCap.AppendChild(Node0);
                }
                #endregion
                #endregion
                // Both files live in UserDataPath\Temp\, and customized.xml there is the path
                // whose size CheckFreeSpace reads after this method returns.
                string dirpath = PathConstants.UserDataPath + "Temp\\";

                string tempName = dirpath + "temp.xml";
                string dstName = dirpath + "customized.xml";
                DirectoryInfo dirs = new DirectoryInfo(dirpath);
                if (!dirs.Exists)
                    dirs.Create();
                //第一步：保存修改的XML
                doc.Save(tempName);
                string content = System.IO.File.ReadAllText(tempName, Encoding.UTF8);

                // 定制文件去除节点
                string content1 = content.Replace("<ROOT>", "").Replace("</ROOT>", "");
                System.IO.File.WriteAllText(tempName, content1, Encoding.UTF8);
                // FileMode.Create truncates the file again, so its final content is only these
                // bytes; GetBytes does not prepend a byte-order mark, so none is written.
                using (FileStream fs = new FileStream(tempName, FileMode.Create, FileAccess.Write))
                {
                    Byte[] info = new UTF8Encoding(true).GetBytes(content1);
                    fs.Write(info, 0, info.Length);
                }
                //第二步：加密XML文件
                library.EncryptFile(tempName, dstName);

                return true;
            }
            catch (Exception e)
            {
                MessageLightDialog.ShowError(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Copies every key/value pair of the user config into ManuinfoModel through SetString;
        /// CheckFreeSpace calls this before CreateCustomFile, which reads only ManuinfoModel.
        /// </summary>
        public void LoadConfig(UserConfigModel userConfigModel)
        {
            foreach (var item in userConfigModel.ConfigModelList)
            {
                Singleton<Global>.Instance.ManuinfoModel.SetString(item.Key, item.Value);
            }

        }
    }
}
