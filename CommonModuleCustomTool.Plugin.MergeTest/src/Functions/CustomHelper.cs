/*
 * Runs per-device production steps within one injection scope keyed by MagnetID. Every helper
 * property asks InjectHelper for its service with that ID on each read, so the ID is the only
 * state the class keeps. CustomAndUpdate finds a device by MAC, runs the optional customization
 * and software-upgrade test units in order, and shows progress in that device's Remarks text
 * through WPFDispatcherInvoke. CreateCustomFile builds an XML document of Path/Value entries from
 * the ManuinfoModel settings on the Global instance, removes its wrapper root and encrypts it to
 * customized.xml. GetIspImageInfoFromFile decrypts and unzips an image-parameter package to read
 * its check fields, IspImageCheck compares the check info held on Global with what a device
 * reports, and GetPhotosensitive reads a device's current light-sensor sensitivity name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using System.Xml;
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using static CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions.ZipSecurityHelper;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System.IO;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using CommonModuleCustomTool.Plugin.MergeTest.TestUnits;
using Zen.Barcode;
using System.Drawing.Imaging;
using System.Windows.Threading;
using CommonModuleCustomTool.Plugin.MergeTest.Models;

using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// Stateless apart from MagnetID, so two instances built with the same ID see the same injected
    /// Global, FunctionHelper, DeviceHelper and ThreadHelper objects, and every change made through
    /// one is visible through the other.
    /// </summary>
    public class CustomHelper
    {
        /// <summary>
        /// The ID passed here picks the injection scope that every property below resolves against,
        /// and it cannot change afterwards because the setter of MagnetID is private.
        /// </summary>
        public CustomHelper(string magnetId)
        {
            this.MagnetID = magnetId;
        }

        #region 私有属性

        /// <summary>
        /// Resolved again on every read and never cached here, so each access pays for an
        /// InjectHelper lookup and always reflects whatever instance is registered under MagnetID
        /// at that moment.
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get { return InjectHelper.GetInstance<GlobalUnit>(MagnetID); }
        }

        /// <summary>
        /// The shared Global object holds the ManuinfoModel settings, the temp and config paths,
        /// the device list and the login credentials. CreateCustomFile reads it dozens of times,
        /// and each read goes through InjectHelper again.
        /// </summary>
        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(MagnetID); }
        }

        /// <summary>
        /// Resolved through InjectHelper with MagnetID on each read, in the same way as the other
        /// helper properties.
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get { return InjectHelper.GetInstance<FunctionHelper>(MagnetID); }
        }

        /// <summary>
        /// Resolved through InjectHelper with MagnetID on each read, in the same way as the other
        /// helper properties.
        /// </summary>
        public DeviceHelper DeviceHelperInstance
        {
            get { return InjectHelper.GetInstance<DeviceHelper>(MagnetID); }
        }

        /// <summary>
        /// Resolved through InjectHelper with MagnetID on each read, in the same way as the other
        /// helper properties.
        /// </summary>
        public ThreadHelper ThreadHelperInstance
        {
            get { return InjectHelper.GetInstance<ThreadHelper>(MagnetID); }
        }

        /// <summary>
        /// Key passed to every InjectHelper.GetInstance call in this class. Only the constructor
        /// assigns it.
        /// </summary>
        public string MagnetID
        {
            get;
            private set;
        }

        /// <summary>
        /// Two hops: it resolves GlobalUnit through GlobalFunction and then reads its
        /// PlatFunctions, which CreateCustomFile uses to write run-output messages.
        /// </summary>
        public LocalPlatUIFunctions PlatFunctions
        {
            get { return GlobalFunction.PlatFunctions; }
        }

        #endregion

        /// <summary>
        /// 定制并升级
        /// </summary>
        /// <param name="index">MAC地址</param>
        public void CustomAndUpdate(object index)
        {
            // Runs customization, then the software upgrade, for the device whose MAC is given.
            // Each step is skipped when its path on Global is empty. Every state change is written
            // to the device's Remarks through WPFDispatcherInvoke, and the first failing step ends
            // the method and leaves its failure text in place. Any exception is only logged, so
            // callers get no result back.
            try
            {
                // A null argument is logged and ignored. The formatted message shows nothing after
                // the dash, because string.Format prints null as an empty string.
                if (Object.Equals(index, null))
                {
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("index为空-{0}", index), false);
                    return;
                }

                // Any object is accepted and turned into text with Convert.ToString, so a
                // non-string argument is checked by its string form.
                string mac = Convert.ToString(index);

                // Only the length is checked, not the characters. "001122AABBCC" passes, while a
                // separated form such as "00:11:22:AA:BB:CC" (17 characters) is logged and
                // rejected.
                if (mac.Length != 12)
                {
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "MAC地址不为12位-" + mac, false);
                    return;
                }

                #region 定制步骤

                // With no custom file chosen, the whole customization step is skipped, no "定制…"
                // remark is shown, and control moves straight to the upgrade check.
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentCustomFile))
                {
                    //定制开始
                    this.WPFDispatcherInvoke(() =>
                    {
                        // GetDeviceModelByMac searches UUTControlerList again inside every lambda,
                        // so each remark update finds the device afresh by a case-insensitive MAC
                        // match.
                        GetDeviceModelByMac(mac).Remarks = "定制中...";
                    });

                    // A new TestUnit_Custom is built for each call, and only the bool from Start
                    // decides the outcome. On false, the upgrade step below never runs for this
                    // device.
                    if (!new TestUnit_Custom().Start())
                    {
                        // The serial number in the log comes from the device found by MAC at the
                        // moment of failure.
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "定制失败-" + GetDeviceModelByMac(mac).SerialNumber, true);

                        //定制失败
                        this.WPFDispatcherInvoke(() =>
                        {
                            GetDeviceModelByMac(mac).Remarks = "定制失败";
                        });

                        // Returning here keeps the remark at "定制失败", so the device never reaches
                        // "等待测试".
                        return;
                    }

                    //定制完成
                    this.WPFDispatcherInvoke(() =>
                    {
                        // Set only after Start returned true. Control then falls through to the
                        // upgrade check.
                        GetDeviceModelByMac(mac).Remarks = "定制完成";
                    });
                }

                #endregion

                #region 软件升级步骤

                // Same gating as customization: an empty CurrentSoftwarePath skips the upgrade
                // entirely without touching Remarks.
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
                {
                    this.WPFDispatcherInvoke(() =>
                    {
                        GetDeviceModelByMac(mac).Remarks = "升级中...";
                    });

                    // As with customization, a new TestUnit_Update is built per call and its Start
                    // result alone decides success.
                    if (!new TestUnit_Update().Start())
                    {
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "软件升级失败-" + GetDeviceModelByMac(mac).SerialNumber, true);
                        //升级失败
                        this.WPFDispatcherInvoke(() =>
                        {
                            GetDeviceModelByMac(mac).Remarks = "升级失败";
                        });

                        // The device stays at "升级失败", and the final "等待测试" remark is not set.
                        return;
                    }

                    this.WPFDispatcherInvoke(() =>
                    {
                        GetDeviceModelByMac(mac).Remarks = "升级完成";
                    });
                }

                #endregion

                //设置为待测试
                this.WPFDispatcherInvoke(() =>
                {
                    // Reached only when every step that ran succeeded. With both paths empty, a
                    // device goes straight from its previous remark to "等待测试".
                    GetDeviceModelByMac(mac).Remarks = "等待测试";
                });
            }
            catch (Exception ex)
            {
                // If an exception is thrown mid-step, the remark last written (for example
                // "升级中...") stays on screen, because nothing here resets it.
                LoggerHelper.DefaultLogger.Error(ex);
            }
        }

        /// <summary>
        /// 获取校验文件信息
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, IspImageCheckInfo> GetIspImageInfoFromFile(string sourcePath)
        {
            //校验文件信息
            IspImageCheckInfo info = new IspImageCheckInfo();

            //先解压文件
            string tempPath = GlobalInstance.LocalTempPath;

            // Reads the PrototypeName, CurrentLightMode and PresetLightMode fields of an ISP
            // image-parameter package into an IspImageCheckInfo. The first tuple item is the
            // success flag, the second holds the error text and the third the info, which is null
            // on failure. Decryption, unzip and XML load errors are not caught here and reach the
            // caller. The 64-bit or 32-bit algorithm class is picked from the running process's
            // bitness, so the matching native implementation is used.
            AlgoZipBase zipBase =
                Environment.Is64BitProcess ?
                new AlgoZipFunc64() :
                new AlgoZipFunc32();

            // Init must run before DecryptFile. CreateCustomFile follows the same order.
            zipBase.Init();
            // The decrypted copy keeps the source file name inside the temp directory. Paths are
            // joined by plain concatenation, so LocalTempPath must end with a separator: with
            // "D:\\tmp\\" and source "C:\\x\\pkg.bin", the copy lands at "D:\\tmp\\pkg.bin".
            zipBase.DecryptFile(sourcePath, tempPath + Path.GetFileName(sourcePath));
            // Unzips into the same temp directory, which is where the two existence checks below
            // look for the package's contents.
            Singleton<ZipHelper>.Instance.UnZip(tempPath + Path.GetFileName(sourcePath), tempPath);

            // The check XML must be present in the package. Without it there is nothing to read,
            // so a failure tuple with a message is returned.
            if (!File.Exists(tempPath + "ODMCheckFile.xml"))
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "找不到ISP参数校验文件【ODMCheckFile.xml】", null);
            }

            // default_pic_x.zip is only tested for presence here. Its contents are not opened by
            // this method.
            if (!File.Exists(tempPath + "default_pic_x.zip"))
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "找不到图像参数文件【default_pic_x.zip】", null);
            }

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver set, Load does not fetch external DTDs or entities referenced by
            // the check file.
            xmldoc.XmlResolver = null;

            xmldoc.Load(tempPath + "ODMCheckFile.xml");

            // Absolute XPath from the document root: the file's root element must be ODM with an
            // IspImageImport child, or all three lookups return null.
            XmlNode PrototypeName = xmldoc.SelectSingleNode("/ODM/IspImageImport/PrototypeName");
            XmlNode CurrentLightMode = xmldoc.SelectSingleNode("/ODM/IspImageImport/CurrentLightMode");
            XmlNode PresetLightMode = xmldoc.SelectSingleNode("/ODM/IspImageImport/PresetLightMode");

            // The nodes are checked in a fixed order, so a file missing several of them reports
            // only the first missing one.
            if (PrototypeName == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到PrototypeName节点", null);
            }
            if (CurrentLightMode == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到CurrentLightMode节点", null);
            }
            if (PresetLightMode == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到PresetLightMode节点", null);
            }

            // InnerText is copied as-is, without trimming. IspImageCheck later compares these
            // strings with exact Equals, so stray whitespace in the XML makes that check fail.
            info.PrototypeName = PrototypeName.InnerText;
            info.CurrentLightMode = CurrentLightMode.InnerText;
            info.PresetLightMode = PresetLightMode.InnerText;

            // Success carries an empty message and a filled info object.
            return new Tuple<bool, string, IspImageCheckInfo>(true, string.Empty, info);
        }

        /// <summary>
        /// 生成定制文件
        /// </summary>
        public bool CreateCustomFile()
        {
            // Builds the customization file from GlobalInstance.ManuinfoModel. An XML tree is
            // assembled, saved to UserDataPath\Temp\temp.xml, stripped of its ROOT wrapper, then
            // encrypted to customized.xml. Most settings become an element holding Path and Value
            // children and are added only when the setting is non-empty. Returns true once the
            // encrypted file is written. It returns false on an invalid human-shape setting, a
            // failed capability load, or any exception, and only the first and last of these print
            // a message.
            try
            {
                // One zipBase serves this whole call: it encrypts the password and the final file,
                // so Init has to come before both uses.
                AlgoZipBase zipBase =
                Environment.Is64BitProcess ?
                new AlgoZipFunc64() :
                new AlgoZipFunc32();

                zipBase.Init();

                XmlDocument doc = new XmlDocument();

                // Written with a UTF-8 declaration, which survives the later removal of the ROOT
                // tags.
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);
                // XmlDocument allows only one root element, so ROOT wraps the five sections and is
                // cut out of the saved text at the end, leaving the sections as top-level
                // elements.
                XmlElement rootElement = doc.CreateElement("ROOT");
                doc.AppendChild(rootElement);

                // CustomerCfg holds ManuInfo and Zone as plain text elements, unlike the
                // Path/Value entries used in the other sections.
                XmlElement CustomerCfg = doc.CreateElement("CustomerCfg");
                doc.DocumentElement.AppendChild(CustomerCfg);
                // ManuInfo is appended even when both DeviceName and VendorName are empty,
                // producing an empty element.
                XmlElement ManuInfoNode = doc.CreateElement("ManuInfo");

                // The device name is nested three levels deep, as DeviceName/Device1/ChangeName.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DeviceName))
                {
                    XmlElement ManuInfoNodeDeviceName = doc.CreateElement("DeviceName");
                    XmlElement ManuInfoNodeDeviceNameDevice1 = doc.CreateElement("Device1");
                    XmlElement ManuInfoNodeDeviceNameDevice1ChangeName = doc.CreateElement("ChangeName");
                    ManuInfoNodeDeviceNameDevice1ChangeName.InnerText = GlobalInstance.ManuinfoModel.DeviceName;
                    ManuInfoNodeDeviceNameDevice1.AppendChild(ManuInfoNodeDeviceNameDevice1ChangeName);
                    ManuInfoNodeDeviceName.AppendChild(ManuInfoNodeDeviceNameDevice1);
                    ManuInfoNode.AppendChild(ManuInfoNodeDeviceName);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.VendorName))
                {
                    XmlElement ManuInfoNodeVendorName = doc.CreateElement("VendorName");
                    ManuInfoNodeVendorName.InnerText = GlobalInstance.ManuinfoModel.VendorName;
                    ManuInfoNode.AppendChild(ManuInfoNodeVendorName);
                }

                CustomerCfg.AppendChild(ManuInfoNode);

                // Zone is written unconditionally, whatever TimeZone holds.
                XmlElement ManuInfoNodeZone = doc.CreateElement("Zone");

                ManuInfoNodeZone.InnerText = GlobalInstance.ManuinfoModel.TimeZone;

                CustomerCfg.AppendChild(ManuInfoNodeZone);

                //基本
                XmlElement CustomerCfg1 = doc.CreateElement("CustomerCfg1");
                // CustomerCfg1 receives most Path/Value entries: scenes, resolution, streams,
                // network, audio, OSD, lighting, login and detection.
                doc.DocumentElement.AppendChild(CustomerCfg1);

                //功能模块
                XmlElement CustomerCap = doc.CreateElement("CustomerCap");
                // CustomerCap receives the scene mode, light mode, photosensitive mode,
                // VIN/resolution lists and language.
                doc.DocumentElement.AppendChild(CustomerCap);

                //场景
                XmlElement CustomerScene = doc.CreateElement("CustomerScene");
                // CustomerScene receives metering and image-enhancement entries for the selected
                // scene.
                doc.DocumentElement.AppendChild(CustomerScene);

                //特殊参数
                XmlElement Customized = doc.CreateElement("Customized");
                // Customized receives only AudioNumber, as plain text.
                doc.DocumentElement.AppendChild(Customized);

                // The whole scene block, including metering and image enhancement, depends on
                // Scene0. With Scene0 empty, none of those entries are written.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Scene0))
                {
                    // Scene0 through Scene4 all get the same SceneType value, Scene0. With Scene0
                    // = "3", each of the five SceneType paths gets "3".
                    XmlElement CustomerCfg1Scene = doc.CreateElement("Scene0");
                    XmlElement CustomerCfg1Scene_Path = doc.CreateElement("Path");
                    CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene0/Base/SceneType";
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                    XmlElement CustomerCfg1Scene_Value = doc.CreateElement("Value");
                    CustomerCfg1Scene_Value.InnerText = GlobalInstance.ManuinfoModel.Scene0;
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                    CustomerCfg1.AppendChild(CustomerCfg1Scene);

                    CustomerCfg1Scene = doc.CreateElement("Scene1");
                    CustomerCfg1Scene_Path = doc.CreateElement("Path");
                    CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene1/Base/SceneType";
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                    CustomerCfg1Scene_Value = doc.CreateElement("Value");
                    CustomerCfg1Scene_Value.InnerText = GlobalInstance.ManuinfoModel.Scene0;
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                    CustomerCfg1.AppendChild(CustomerCfg1Scene);

                    CustomerCfg1Scene = doc.CreateElement("Scene2");
                    CustomerCfg1Scene_Path = doc.CreateElement("Path");
                    CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene2/Base/SceneType";
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                    CustomerCfg1Scene_Value = doc.CreateElement("Value");
                    CustomerCfg1Scene_Value.InnerText = GlobalInstance.ManuinfoModel.Scene0;
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                    CustomerCfg1.AppendChild(CustomerCfg1Scene);

                    CustomerCfg1Scene = doc.CreateElement("Scene3");
                    CustomerCfg1Scene_Path = doc.CreateElement("Path");
                    CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Base/SceneType";
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                    CustomerCfg1Scene_Value = doc.CreateElement("Value");
                    CustomerCfg1Scene_Value.InnerText = GlobalInstance.ManuinfoModel.Scene0;
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                    CustomerCfg1.AppendChild(CustomerCfg1Scene);

                    CustomerCfg1Scene = doc.CreateElement("Scene4");
                    CustomerCfg1Scene_Path = doc.CreateElement("Path");
                    CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene4/Base/SceneType";
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                    CustomerCfg1Scene_Value = doc.CreateElement("Value");
                    CustomerCfg1Scene_Value.InnerText = GlobalInstance.ManuinfoModel.Scene0;
                    CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                    CustomerCfg1.AppendChild(CustomerCfg1Scene);

                    #region 若使用场景3（车牌场景）则需要写入
                    // The plate-mode entries are written only when LicensePlateMode is exactly
                    // "开启". Any other text, including an empty one, skips them.
                    if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LicensePlateMode)
                        && GlobalInstance.ManuinfoModel.LicensePlateMode.Equals("开启"))
                    {
                        #region 车牌模式
                        //从能力集中获取可选车牌模式的索引值
                        string path = GlobalInstance.CustomConfigPath + Path.GetFileNameWithoutExtension(GlobalInstance.CurrentCustomFile) + "\\Capability.utd";

                        // The path is built from the custom file's name without extension:
                        // CurrentCustomFile "...\\abc.zip" reads CustomConfigPath +
                        // "abc\\Capability.utd". A failed load returns false at once, with no
                        // run-output message and no file produced.
                        Tuple<bool, List<KeyValueModel>, string> result = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(path, true, false);

                        if (!result.Item1)
                        {
                            return false;
                        }

                        // Takes the first capability entry keyed "SceneCap". If none exists this
                        // is null, the .Value read below throws, and the outer catch reports it
                        // and returns false.
                        var kvQualityInfo = result.Item2.Where(x => x.Key.Equals("SceneCap")).FirstOrDefault();

                        // The capability value goes into CustomerCap at MWare/Image/Scene/Mode
                        // under a tag named "Scene".
                        CustomerCfg1Scene = doc.CreateElement("Scene");
                        CustomerCfg1Scene_Path = doc.CreateElement("Path");
                        CustomerCfg1Scene_Path.InnerText = "MWare/Image/Scene/Mode";
                        CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                        CustomerCfg1Scene_Value = doc.CreateElement("Value");
                        CustomerCfg1Scene_Value.InnerText = kvQualityInfo.Value;
                        CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                        CustomerCap.AppendChild(CustomerCfg1Scene);

                        #endregion

                        #region 测光模式

                        // Metering entries are written only when plate mode is on and Scene0 is
                        // "3", which is why the Scene3 path is fixed here. They set metering mode
                        // 1 and area 0 from (0,0) to (100,100).
                        if (GlobalInstance.ManuinfoModel.Scene0.Equals("3"))
                        {
                            CustomerCfg1Scene = doc.CreateElement("Metering");
                            CustomerCfg1Scene_Path = doc.CreateElement("Path");
                            CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Base/Mode";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                            CustomerCfg1Scene_Value = doc.CreateElement("Value");
                            CustomerCfg1Scene_Value.InnerText = "1";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                            CustomerScene.AppendChild(CustomerCfg1Scene);

                            //测光区
                            CustomerCfg1Scene = doc.CreateElement("Metering1");
                            CustomerCfg1Scene_Path = doc.CreateElement("Path");
                            CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartX";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                            CustomerCfg1Scene_Value = doc.CreateElement("Value");
                            CustomerCfg1Scene_Value.InnerText = "0";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                            CustomerScene.AppendChild(CustomerCfg1Scene);

                            CustomerCfg1Scene = doc.CreateElement("Metering2");
                            CustomerCfg1Scene_Path = doc.CreateElement("Path");
                            CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartY";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                            CustomerCfg1Scene_Value = doc.CreateElement("Value");
                            CustomerCfg1Scene_Value.InnerText = "0";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                            CustomerScene.AppendChild(CustomerCfg1Scene);

                            CustomerCfg1Scene = doc.CreateElement("Metering3");
                            CustomerCfg1Scene_Path = doc.CreateElement("Path");
                            CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndX";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                            CustomerCfg1Scene_Value = doc.CreateElement("Value");
                            CustomerCfg1Scene_Value.InnerText = "100";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                            CustomerScene.AppendChild(CustomerCfg1Scene);

                            CustomerCfg1Scene = doc.CreateElement("Metering4");
                            CustomerCfg1Scene_Path = doc.CreateElement("Path");
                            CustomerCfg1Scene_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndY";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Path);
                            CustomerCfg1Scene_Value = doc.CreateElement("Value");
                            CustomerCfg1Scene_Value.InnerText = "100";
                            CustomerCfg1Scene.AppendChild(CustomerCfg1Scene_Value);
                            CustomerScene.AppendChild(CustomerCfg1Scene);
                        }
                        #endregion
                    }
                    #endregion

                    #region 配置亮度 饱和度 对比度 锐度 2D降噪 3D降噪
                    // Element names and paths are built from Scene0, so Scene0 = "2" gives tag
                    // "Scene2Brightness" and path .../Scene2/Type0/ImageEnhance/Base/Brightness.
                    // If Scene0 contains characters that are not allowed in an XML name,
                    // CreateElement throws and the method returns false through the catch.
                    XmlElement CustomerScene_SceneBrightness = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "Brightness");
                    XmlElement CustomerScene_SceneBrightness_Path = doc.CreateElement("Path");
                    CustomerScene_SceneBrightness_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Brightness";
                    CustomerScene_SceneBrightness.AppendChild(CustomerScene_SceneBrightness_Path);
                    XmlElement CustomerScene_SceneBrightness_Value = doc.CreateElement("Value");
                    // The Brightness, Contrast, Saturation, Sharpness and both denoise levels are
                    // written even when empty, as long as Scene0 is set.
                    CustomerScene_SceneBrightness_Value.InnerText = GlobalInstance.ManuinfoModel.Brightness;
                    CustomerScene_SceneBrightness.AppendChild(CustomerScene_SceneBrightness_Value);
                    CustomerScene.AppendChild(CustomerScene_SceneBrightness);

                    XmlElement CustomerScene_SceneContrast = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "Contrast");
                    XmlElement CustomerScene_SceneContrast_Path = doc.CreateElement("Path");
                    CustomerScene_SceneContrast_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Contrast";
                    CustomerScene_SceneContrast.AppendChild(CustomerScene_SceneContrast_Path);
                    XmlElement CustomerScene_SceneContrast_Value = doc.CreateElement("Value");
                    CustomerScene_SceneContrast_Value.InnerText = GlobalInstance.ManuinfoModel.Contrast;
                    CustomerScene_SceneContrast.AppendChild(CustomerScene_SceneContrast_Value);
                    CustomerScene.AppendChild(CustomerScene_SceneContrast);

                    XmlElement CustomerScene_SceneSaturation = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "Saturation");
                    XmlElement CustomerScene_SceneSaturation_Path = doc.CreateElement("Path");
                    CustomerScene_SceneSaturation_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Saturation";
                    CustomerScene_SceneSaturation.AppendChild(CustomerScene_SceneSaturation_Path);
                    XmlElement CustomerScene_SceneSaturation_Value = doc.CreateElement("Value");
                    CustomerScene_SceneSaturation_Value.InnerText = GlobalInstance.ManuinfoModel.Saturation;
                    CustomerScene_SceneSaturation.AppendChild(CustomerScene_SceneSaturation_Value);
                    CustomerScene.AppendChild(CustomerScene_SceneSaturation);

                    XmlElement CustomerScene_SceneSharpnessValue = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "SharpnessValue");
                    XmlElement CustomerScene_SceneSharpnessValue_Path = doc.CreateElement("Path");
                    CustomerScene_SceneSharpnessValue_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Sharpness/Value";
                    CustomerScene_SceneSharpnessValue.AppendChild(CustomerScene_SceneSharpnessValue_Path);
                    XmlElement CustomerScene_SceneSharpnessValue_Value = doc.CreateElement("Value");
                    CustomerScene_SceneSharpnessValue_Value.InnerText = GlobalInstance.ManuinfoModel.Sharpness;
                    CustomerScene_SceneSharpnessValue.AppendChild(CustomerScene_SceneSharpnessValue_Value);
                    CustomerScene.AppendChild(CustomerScene_SceneSharpnessValue);

                    XmlElement CustomerScene_Scene_2DLevel = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "_2DLevel");
                    XmlElement CustomerScene_Scene_2DLevel_Path = doc.CreateElement("Path");
                    CustomerScene_Scene_2DLevel_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Denoise/_2DLevel";
                    CustomerScene_Scene_2DLevel.AppendChild(CustomerScene_Scene_2DLevel_Path);
                    XmlElement CustomerScene_Scene_2DLevel_Value = doc.CreateElement("Value");
                    CustomerScene_Scene_2DLevel_Value.InnerText = GlobalInstance.ManuinfoModel.NoiseReduceFor2D;
                    CustomerScene_Scene_2DLevel.AppendChild(CustomerScene_Scene_2DLevel_Value);
                    CustomerScene.AppendChild(CustomerScene_Scene_2DLevel);

                    XmlElement CustomerScene_Scene_3DLevel = doc.CreateElement("Scene" + GlobalInstance.ManuinfoModel.Scene0 + "_3DLevel");
                    XmlElement CustomerScene_Scene_3DLevel_Path = doc.CreateElement("Path");
                    CustomerScene_Scene_3DLevel_Path.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + GlobalInstance.ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Denoise/_3DLevel";
                    CustomerScene_Scene_3DLevel.AppendChild(CustomerScene_Scene_3DLevel_Path);
                    XmlElement CustomerScene_Scene_3DLevel_Value = doc.CreateElement("Value");
                    CustomerScene_Scene_3DLevel_Value.InnerText = GlobalInstance.ManuinfoModel.NoiseReduceFor3D;
                    CustomerScene_Scene_3DLevel.AppendChild(CustomerScene_Scene_3DLevel_Value);
                    CustomerScene.AppendChild(CustomerScene_Scene_3DLevel);
                    #endregion
                }

                #region VinMode  
                // VinMode is expected as "width*height*framerate".
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.VinMode))
                {
                    // "1920*1080*25" splits into width 1920, height 1080 and frame rate 25 for the
                    // three entries below. Fewer than three parts throws on the index, and the
                    // method returns false.
                    List<string> temp = GlobalInstance.ManuinfoModel.VinMode.Split('*').ToList();

                    XmlElement resolution = doc.CreateElement("Resolution-W");
                    XmlElement resolution_Path = doc.CreateElement("Path");
                    resolution_Path.InnerText = "MWare/Basic/Device/Resolution-W";
                    resolution.AppendChild(resolution_Path);
                    XmlElement resolution_Value = doc.CreateElement("Value");
                    resolution_Value.InnerText = temp[0];
                    resolution.AppendChild(resolution_Value);
                    CustomerCfg1.AppendChild(resolution);

                    XmlElement resolution2 = doc.CreateElement("Resolution-H");
                    XmlElement resolution2_Path = doc.CreateElement("Path");
                    resolution2_Path.InnerText = "MWare/Basic/Device/Resolution-H";
                    resolution2.AppendChild(resolution2_Path);
                    XmlElement resolution2_Value = doc.CreateElement("Value");
                    resolution2_Value.InnerText = temp[1];
                    resolution2.AppendChild(resolution2_Value);
                    CustomerCfg1.AppendChild(resolution2);

                    XmlElement resolution3 = doc.CreateElement("Resolution-2");
                    XmlElement resolution3_Path = doc.CreateElement("Path");
                    resolution3_Path.InnerText = "MWare/Basic/Device/FrameRate";
                    resolution3.AppendChild(resolution3_Path);
                    XmlElement resolution3_Value = doc.CreateElement("Value");
                    resolution3_Value.InnerText = temp[2];
                    resolution3.AppendChild(resolution3_Value);
                    CustomerCfg1.AppendChild(resolution3);
                }
                #endregion

                #region 码流格式
                // Main-stream encode format for channel 0, stream 0. Skipped when empty.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.EncodeFormat))
                {
                    XmlElement resolution3 = doc.CreateElement("Stream0");
                    XmlElement resolution3_Path = doc.CreateElement("Path");
                    resolution3_Path.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream0/EncodeFmt";
                    resolution3.AppendChild(resolution3_Path);
                    XmlElement resolution3_Value = doc.CreateElement("Value");
                    resolution3_Value.InnerText = GlobalInstance.ManuinfoModel.EncodeFormat;
                    resolution3.AppendChild(resolution3_Value);
                    CustomerCfg1.AppendChild(resolution3);
                }
                #endregion

                #region 第二码流格式
                // Sub-stream encode format for stream 1, set independently of stream 0.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.SecondEncodeFormat))
                {
                    XmlElement resolution3 = doc.CreateElement("Stream1");
                    XmlElement resolution3_Path = doc.CreateElement("Path");
                    resolution3_Path.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream1/EncodeFmt";
                    resolution3.AppendChild(resolution3_Path);
                    XmlElement resolution3_Value = doc.CreateElement("Value");
                    resolution3_Value.InnerText = GlobalInstance.ManuinfoModel.SecondEncodeFormat;
                    resolution3.AppendChild(resolution3_Value);
                    CustomerCfg1.AppendChild(resolution3);
                }
                #endregion
                // One WholeNet value drives two Enable paths, WholeNet and ALLNet, so both always
                // carry the same setting.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.WholeNet))
                {
                    XmlElement resolution3 = doc.CreateElement("WholeNet");
                    XmlElement resolution3_Path = doc.CreateElement("Path");
                    resolution3_Path.InnerText = "MWare/Basic/LocalCfg/Network/WholeNet/Enable";
                    resolution3.AppendChild(resolution3_Path);
                    XmlElement resolution3_Value = doc.CreateElement("Value");
                    resolution3_Value.InnerText = GlobalInstance.ManuinfoModel.WholeNet;
                    resolution3.AppendChild(resolution3_Value);
                    CustomerCfg1.AppendChild(resolution3);

                    XmlElement resolution4 = doc.CreateElement("ALLNet");
                    XmlElement resolution4_Path = doc.CreateElement("Path");
                    resolution4_Path.InnerText = "MWare/Basic/LocalCfg/Network/ALLNet/Enable";
                    resolution4.AppendChild(resolution4_Path);
                    XmlElement resolution4_Value = doc.CreateElement("Value");
                    resolution4_Value.InnerText = GlobalInstance.ManuinfoModel.WholeNet;
                    resolution4.AppendChild(resolution4_Value);
                    CustomerCfg1.AppendChild(resolution4);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IPAddr))
                {
                    XmlElement IPAddr = doc.CreateElement("IPAddr");
                    XmlElement IPAddr_Path = doc.CreateElement("Path");
                    IPAddr_Path.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAddr";
                    IPAddr.AppendChild(IPAddr_Path);
                    XmlElement IPAddr_Value = doc.CreateElement("Value");
                    IPAddr_Value.InnerText = GlobalInstance.ManuinfoModel.IPAddr;
                    IPAddr.AppendChild(IPAddr_Value);
                    CustomerCfg1.AppendChild(IPAddr);

                    XmlElement NetMask = doc.CreateElement("NetMask");
                    XmlElement NetMask_Path = doc.CreateElement("Path");
                    NetMask_Path.InnerText = "MWare/Basic/LocalCfg/Network/Net0/NetMask";
                    NetMask.AppendChild(NetMask_Path);
                    XmlElement NetMask_Value = doc.CreateElement("Value");
                    NetMask_Value.InnerText = "255.255.255.0";
                    NetMask.AppendChild(NetMask_Value);
                    CustomerCfg1.AppendChild(NetMask);

                    XmlElement GateWay = doc.CreateElement("GateWay");
                    XmlElement GateWay_Path = doc.CreateElement("Path");
                    GateWay_Path.InnerText = "MWare/Basic/LocalCfg/Network/Net0/GateWay";
                    GateWay.AppendChild(GateWay_Path);
                    XmlElement GateWay_Value = doc.CreateElement("Value");
                    // LastIndexOf finds the final dot that splits off the last octet.
                    int index = GlobalInstance.ManuinfoModel.IPAddr.LastIndexOf(".");
                    string gateWay = GlobalInstance.ManuinfoModel.IPAddr.Substring(0, index + 1) + 1;
                    GateWay_Value.InnerText = gateWay;
                    GateWay.AppendChild(GateWay_Value);
                    CustomerCfg1.AppendChild(GateWay);

                    XmlElement IPAcquireMode = doc.CreateElement("IPAcquireMode");
                    XmlElement IPAcquireMode_Path = doc.CreateElement("Path");
                    IPAcquireMode_Path.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAcquireMode";
                    XmlElement IPAcquireMode_Value = doc.CreateElement("Value");
                    // The acquire mode is fixed to "0" whenever an address is configured here.
                    IPAcquireMode_Value.InnerText = "0";
                    IPAcquireMode.AppendChild(IPAcquireMode_Path);
                    IPAcquireMode.AppendChild(IPAcquireMode_Value);
                    CustomerCfg1.AppendChild(IPAcquireMode);
                }

                #region 播报音频和语言播报特殊处理
                // Counts the alarm audio slots written below. The total goes into
                // Customized/AudioNumber.
                int AudioCount = 0;

                //音频和语言播报都为空
                if (string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName)
                    && string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name)
                    && !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Language))
                {
                    // Used only when neither audio file name is set but a language is: slot 1 then
                    // takes the file name part of AudioFile4LanguagePath, and the count becomes 1.
                    AudioCount++;

                    XmlElement AudioFile1Status = doc.CreateElement("Status1");
                    XmlElement AudioFile1Status_Path = doc.CreateElement("Path");
                    AudioFile1Status_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/Status";
                    AudioFile1Status.AppendChild(AudioFile1Status_Path);
                    XmlElement AudioFile1Status_Value = doc.CreateElement("Value");
                    AudioFile1Status_Value.InnerText = "0";
                    AudioFile1Status.AppendChild(AudioFile1Status_Value);
                    CustomerCfg1.AppendChild(AudioFile1Status);

                    XmlElement AudioFile1Install = doc.CreateElement("Install1");
                    XmlElement AudioFile1Install_Path = doc.CreateElement("Path");
                    AudioFile1Install_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/InstallType";
                    AudioFile1Install.AppendChild(AudioFile1Install_Path);
                    XmlElement AudioFile1Install_Value = doc.CreateElement("Value");
                    AudioFile1Install_Value.InnerText = "1";
                    AudioFile1Install.AppendChild(AudioFile1Install_Value);
                    CustomerCfg1.AppendChild(AudioFile1Install);

                    XmlElement AudioFile1Name = doc.CreateElement("AlarmFile1");
                    XmlElement AudioFile1Name_Path = doc.CreateElement("Path");
                    AudioFile1Name_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/FileName";
                    AudioFile1Name.AppendChild(AudioFile1Name_Path);
                    XmlElement AudioFile1Name_Value = doc.CreateElement("Value");
                    // GetFileName drops the directory, so only "x.wav" from "D:\\a\\x.wav" is
                    // written.
                    AudioFile1Name_Value.InnerText = System.IO.Path.GetFileName(GlobalInstance.ManuinfoModel.AudioFile4LanguagePath);
                    AudioFile1Name.AppendChild(AudioFile1Name_Value);
                    CustomerCfg1.AppendChild(AudioFile1Name);
                }
                else
                {
                    // Reached when at least one audio file name is set, or when both are empty and
                    // no language is set. In the latter case both ifs are skipped and AudioCount
                    // stays 0.
                    if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName))
                    {
                        AudioCount++;

                        // Each slot gets Status "0", InstallType "1" and the file name.
                        XmlElement AudioFile1Status = doc.CreateElement("Status1");
                        XmlElement AudioFile1Status_Path = doc.CreateElement("Path");
                        AudioFile1Status_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/Status";
                        AudioFile1Status.AppendChild(AudioFile1Status_Path);
                        XmlElement AudioFile1Status_Value = doc.CreateElement("Value");
                        AudioFile1Status_Value.InnerText = "0";
                        AudioFile1Status.AppendChild(AudioFile1Status_Value);
                        CustomerCfg1.AppendChild(AudioFile1Status);

                        XmlElement AudioFile1Install = doc.CreateElement("Install1");
                        XmlElement AudioFile1Install_Path = doc.CreateElement("Path");
                        AudioFile1Install_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/InstallType";
                        AudioFile1Install.AppendChild(AudioFile1Install_Path);
                        XmlElement AudioFile1Install_Value = doc.CreateElement("Value");
                        AudioFile1Install_Value.InnerText = "1";
                        AudioFile1Install.AppendChild(AudioFile1Install_Value);
                        CustomerCfg1.AppendChild(AudioFile1Install);

                        XmlElement AudioFile1Name = doc.CreateElement("AlarmFile1");
                        XmlElement AudioFile1Name_Path = doc.CreateElement("Path");
                        AudioFile1Name_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File1/FileName";
                        AudioFile1Name.AppendChild(AudioFile1Name_Path);
                        XmlElement AudioFile1Name_Value = doc.CreateElement("Value");
                        AudioFile1Name_Value.InnerText = GlobalInstance.ManuinfoModel.AudioFileName;
                        AudioFile1Name.AppendChild(AudioFile1Name_Value);
                        CustomerCfg1.AppendChild(AudioFile1Name);
                    }

                    if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                    {
                        AudioCount++;

                        // The second file moves to slot 1 when the first is empty, so slots are
                        // filled without gaps. Both set gives slots 1 and 2 and a count of 2; only
                        // the second set gives slot 1 and a count of 1.
                        string index = string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName) ? "1" : "2";

                        XmlElement AudioFile2Status = doc.CreateElement("Status" + index);
                        XmlElement AudioFile2Status_Path = doc.CreateElement("Path");
                        AudioFile2Status_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File" + index + "/Status";
                        AudioFile2Status.AppendChild(AudioFile2Status_Path);
                        XmlElement AudioFile2Status_Value = doc.CreateElement("Value");
                        AudioFile2Status_Value.InnerText = "0";
                        AudioFile2Status.AppendChild(AudioFile2Status_Value);
                        CustomerCfg1.AppendChild(AudioFile2Status);

                        XmlElement AudioFile2Install = doc.CreateElement("Install" + index);
                        XmlElement AudioFile2Install_Path = doc.CreateElement("Path");
                        AudioFile2Install_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File" + index + "/InstallType";
                        AudioFile2Install.AppendChild(AudioFile2Install_Path);
                        XmlElement AudioFile2Install_Value = doc.CreateElement("Value");
                        AudioFile2Install_Value.InnerText = "1";
                        AudioFile2Install.AppendChild(AudioFile2Install_Value);
                        CustomerCfg1.AppendChild(AudioFile2Install);

                        XmlElement AudioFile2Name = doc.CreateElement("AlarmFile" + index);
                        XmlElement AudioFile2Name_Path = doc.CreateElement("Path");
                        AudioFile2Name_Path.InnerText = "MWare/Basic/Audio/AlarmFile/File" + index + "/FileName";
                        AudioFile2Name.AppendChild(AudioFile2Name_Path);
                        XmlElement AudioFile2Name_Value = doc.CreateElement("Value");
                        AudioFile2Name_Value.InnerText = GlobalInstance.ManuinfoModel.AudioFile2Name;
                        AudioFile2Name.AppendChild(AudioFile2Name_Value);
                        CustomerCfg1.AppendChild(AudioFile2Name);
                    }
                }
                #endregion

                // AudioNumber is plain text with no Path/Value pair, and it is always written,
                // even as "0".
                XmlElement AudioNumber = doc.CreateElement("AudioNumber");
                AudioNumber.InnerText = AudioCount.ToString();
                Customized.AppendChild(AudioNumber);

                #region OSD内容
                // Handles four OSD areas: loop index i = 0..3 maps to settings keys "区域1".."区域4"
                // and to device paths Info0..Info3.
                for (int i = 0; i <= 3; i++)
                {
                    // An area whose key is empty writes nothing. Otherwise its value goes straight
                    // into the Enable path.
                    if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1))))
                    {
                        XmlElement Info0 = doc.CreateElement("Info" + i + "_Enable");
                        XmlElement Info0_Path = doc.CreateElement("Path");
                        Info0_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/Enable";
                        Info0.AppendChild(Info0_Path);
                        XmlElement Info0_Value = doc.CreateElement("Value");
                        Info0_Value.InnerText = GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1));
                        Info0.AppendChild(Info0_Value);
                        CustomerCfg1.AppendChild(Info0);

                        // An Enable value of "0" writes only the Enable entry. Any other value
                        // also writes the info type, custom text, position and alignment.
                        if (!GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1)).Equals("0"))
                        {
                            XmlElement Info0_Line0_InfoType = doc.CreateElement("Info" + i + "_Line0_InfoType");
                            XmlElement Info0_Line0_InfoType_Path = doc.CreateElement("Path");
                            Info0_Line0_InfoType_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Content/Line0/InfoType";
                            Info0_Line0_InfoType.AppendChild(Info0_Line0_InfoType_Path);
                            XmlElement Info0_Line0_InfoType_Value = doc.CreateElement("Value");
                            Info0_Line0_InfoType_Value.InnerText = GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1) + "_信息类型");
                            Info0_Line0_InfoType.AppendChild(Info0_Line0_InfoType_Value);
                            CustomerCfg1.AppendChild(Info0_Line0_InfoType);

                            XmlElement Info0_Line0_Value = doc.CreateElement("Info" + i + "_Line0_Value");
                            XmlElement Info0_Line0_Value_Path = doc.CreateElement("Path");
                            Info0_Line0_Value_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Content/Line0/Value";
                            Info0_Line0_Value.AppendChild(Info0_Line0_Value_Path);
                            XmlElement Info0_Line0_Value_Value = doc.CreateElement("Value");
                            Info0_Line0_Value_Value.InnerText = GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1) + "_自定义内容");
                            Info0_Line0_Value.AppendChild(Info0_Line0_Value_Value);
                            CustomerCfg1.AppendChild(Info0_Line0_Value);

                            XmlElement Info0_OSDX = doc.CreateElement("Info" + i + "_OSDX");
                            XmlElement Info0_OSDX_Path = doc.CreateElement("Path");
                            Info0_OSDX_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/TopLeftEX";
                            Info0_OSDX.AppendChild(Info0_OSDX_Path);
                            XmlElement Info0_OSDX_Value = doc.CreateElement("Value");
                            // Position is scaled by 100, so an X setting of "12" becomes "1200".
                            // Text that is not a non-negative integer makes Convert.ToUInt32
                            // throw, and the method returns false.
                            Info0_OSDX_Value.InnerText = (Convert.ToUInt32(GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1) + "_X")) * 100).ToString();
                            Info0_OSDX.AppendChild(Info0_OSDX_Value);
                            CustomerCfg1.AppendChild(Info0_OSDX);

                            XmlElement Info0_OSDY = doc.CreateElement("Info" + i + "_OSDY");
                            XmlElement Info0_OSDY_Path = doc.CreateElement("Path");
                            Info0_OSDY_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/TopLeftEY";
                            Info0_OSDY.AppendChild(Info0_OSDY_Path);
                            XmlElement Info0_OSDY_Value = doc.CreateElement("Value");
                            // Y is scaled by 100 in the same way as X.
                            Info0_OSDY_Value.InnerText = (Convert.ToUInt32(GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1) + "_Y")) * 100).ToString();
                            Info0_OSDY.AppendChild(Info0_OSDY_Value);
                            CustomerCfg1.AppendChild(Info0_OSDY);

                            XmlElement Info0_Font = doc.CreateElement("Info" + i + "_Font");
                            XmlElement Info0_Font_Path = doc.CreateElement("Path");
                            Info0_Font_Path.InnerText = "MWare/Service/InfoOSD/Channel0/Info" + i + "/Font/Algin";
                            Info0_Font.AppendChild(Info0_Font_Path);
                            XmlElement Info0_Font_Value = doc.CreateElement("Value");
                            // Alignment text is copied as-is into the Font/Algin path.
                            Info0_Font_Value.InnerText = GlobalInstance.ManuinfoModel.GetString("区域" + (i + 1) + "_对齐");
                            Info0_Font.AppendChild(Info0_Font_Value);
                            CustomerCfg1.AppendChild(Info0_Font);
                        }
                    }
                }

                // The OSD style settings below are each written only when non-empty.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.FontStyle))
                {
                    XmlElement FontStyle = doc.CreateElement("FontStyle");
                    XmlElement FontStyle_Path = doc.CreateElement("Path");
                    FontStyle_Path.InnerText = "MWare/Service/OSDStyle/FontStyle";
                    FontStyle.AppendChild(FontStyle_Path);
                    XmlElement FontStyle_Value = doc.CreateElement("Value");
                    FontStyle_Value.InnerText = GlobalInstance.ManuinfoModel.FontStyle;
                    FontStyle.AppendChild(FontStyle_Value);
                    CustomerCfg1.AppendChild(FontStyle);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.FontSize))
                {
                    XmlElement FontSize = doc.CreateElement("FontSize");
                    XmlElement FontSize_Path = doc.CreateElement("Path");
                    FontSize_Path.InnerText = "MWare/Service/OSDStyle/FontSize";
                    FontSize.AppendChild(FontSize_Path);
                    XmlElement FontSize_Value = doc.CreateElement("Value");
                    FontSize_Value.InnerText = GlobalInstance.ManuinfoModel.FontSize;
                    FontSize.AppendChild(FontSize_Value);
                    CustomerCfg1.AppendChild(FontSize);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Margin))
                {
                    XmlElement Margin = doc.CreateElement("Margin");
                    XmlElement Margin_Path = doc.CreateElement("Path");
                    Margin_Path.InnerText = "MWare/Service/OSDExStyle/Margin";
                    Margin.AppendChild(Margin_Path);
                    XmlElement Margin_Value = doc.CreateElement("Value");
                    Margin_Value.InnerText = GlobalInstance.ManuinfoModel.Margin;
                    Margin.AppendChild(Margin_Value);
                    CustomerCfg1.AppendChild(Margin);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DateFormat))
                {
                    XmlElement DateFormat = doc.CreateElement("DateFormat");
                    XmlElement DateFormat_Path = doc.CreateElement("Path");
                    DateFormat_Path.InnerText = "MWare/Service/OSDStyle/DateFormat";
                    DateFormat.AppendChild(DateFormat_Path);
                    XmlElement DateFormat_Value = doc.CreateElement("Value");
                    DateFormat_Value.InnerText = GlobalInstance.ManuinfoModel.DateFormat;
                    DateFormat.AppendChild(DateFormat_Value);
                    CustomerCfg1.AppendChild(DateFormat);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.TimeFormat))
                {
                    // Written under the OSDStyle/TimeFormat path, with a tag named DateFormat.
                    XmlElement TimeFormat = doc.CreateElement("DateFormat");
                    XmlElement TimeFormat_Path = doc.CreateElement("Path");
                    TimeFormat_Path.InnerText = "MWare/Service/OSDStyle/TimeFormat";
                    TimeFormat.AppendChild(TimeFormat_Path);
                    XmlElement TimeFormat_Value = doc.CreateElement("Value");
                    TimeFormat_Value.InnerText = GlobalInstance.ManuinfoModel.TimeFormat;
                    TimeFormat.AppendChild(TimeFormat_Value);
                    CustomerCfg1.AppendChild(TimeFormat);
                }
                #endregion

                // The light mode goes into CustomerCap. LEDType also feeds the LightType fallback
                // below and the check in IspImageCheck.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LEDType))
                {
                    XmlElement LED_Type = doc.CreateElement("LightMode");
                    XmlElement LED_Type_Path = doc.CreateElement("Path");
                    LED_Type_Path.InnerText = "MWare/Image/Video/LedCtrl/LightMode/Mode";
                    LED_Type.AppendChild(LED_Type_Path);
                    XmlElement LED_Type_Value = doc.CreateElement("Value");
                    // The value "7" is expanded to the list "7,2,3". Every other value is written
                    // unchanged.
                    if (GlobalInstance.ManuinfoModel.LEDType.Equals("7"))
                    {
                        LED_Type_Value.InnerText = "7,2,3";
                    }
                    else
                    {
                        LED_Type_Value.InnerText = GlobalInstance.ManuinfoModel.LEDType;
                    }
                    LED_Type.AppendChild(LED_Type_Value);
                    CustomerCap.AppendChild(LED_Type);
                }


                // DefaultLedMode takes priority for LightType. Only without it is LightType
                // derived from LEDType.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DefaultLedMode))
                {
                    XmlElement LED_Mode = doc.CreateElement("LightType");
                    XmlElement LED_Mode_Path = doc.CreateElement("Path");
                    LED_Mode_Path.InnerText = "MWare/ExtDev/LightMode/LightType";
                    LED_Mode.AppendChild(LED_Mode_Path);
                    XmlElement LED_Mode_Value = doc.CreateElement("Value");
                    LED_Mode_Value.InnerText = GlobalInstance.ManuinfoModel.DefaultLedMode;
                    LED_Mode.AppendChild(LED_Mode_Value);
                    CustomerCfg1.AppendChild(LED_Mode);
                }
                else if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LEDType))
                {
                    XmlElement LED_Mode = doc.CreateElement("LightType");
                    XmlElement LED_Mode_Path = doc.CreateElement("Path");
                    LED_Mode_Path.InnerText = "MWare/ExtDev/LightMode/LightType";
                    LED_Mode.AppendChild(LED_Mode_Path);
                    XmlElement LED_Mode_Value = doc.CreateElement("Value");
                    // LightType is LEDType minus one: "3" gives "2" and "7" gives "6". Text that
                    // is not an integer throws, and the method returns false.
                    LED_Mode_Value.InnerText = (Convert.ToInt32(GlobalInstance.ManuinfoModel.LEDType) - 1).ToString();
                    LED_Mode.AppendChild(LED_Mode_Value);
                    CustomerCfg1.AppendChild(LED_Mode);
                }

                // The photosensitive mode is written as-is to CustomerCap.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Photosensitive))
                {
                    XmlElement LED_Type = doc.CreateElement("Photosensitive");
                    XmlElement LED_Type_Path = doc.CreateElement("Path");
                    LED_Type_Path.InnerText = "MWare/Image/Video/Photosensitive/CurrentMode";
                    LED_Type.AppendChild(LED_Type_Path);
                    XmlElement LED_Type_Value = doc.CreateElement("Value");
                    LED_Type_Value.InnerText = GlobalInstance.ManuinfoModel.Photosensitive;
                    LED_Type.AppendChild(LED_Type_Value);
                    CustomerCap.AppendChild(LED_Type);
                }

                // DefaultVinMode is a comma-separated list of "width*height*framerate" entries. It
                // is written unchanged, then used to build the resolution list.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DefaultVinMode))
                {
                    XmlElement VINMode = doc.CreateElement("VinMode");
                    XmlElement VINMode_Path = doc.CreateElement("Path");
                    VINMode_Path.InnerText = "MWare/Encode/VinMode";
                    VINMode.AppendChild(VINMode_Path);
                    XmlElement VINMode_Value = doc.CreateElement("Value");
                    VINMode_Value.InnerText = GlobalInstance.ManuinfoModel.DefaultVinMode;
                    VINMode.AppendChild(VINMode_Value);
                    CustomerCap.AppendChild(VINMode);

                    //根据VIN框计算分辨率框，并进行去重
                    var vinList = GlobalInstance.ManuinfoModel.DefaultVinMode.Split(',').ToList();
                    // Collects "width*height" from each VIN entry, with the frame rate dropped.
                    List<string> resList = new List<string>();

                    string resolution = string.Empty;

                    foreach (var v in vinList)
                    {
                        // Each entry needs at least two "*" parts, or temp[1] throws and the
                        // method returns false.
                        var temp = v.Split('*').ToList();
                        resList.Add(temp[0] + "*" + temp[1]);
                    }

                    // Removes repeats, so "1920*1080*25,1920*1080*30,1280*720*25" yields 1920*1080
                    // and 1280*720.
                    resList = resList.Distinct().ToList();

                    //重新拼接VIN框
                    resList.ForEach(x =>
                    {
                        resolution += x + ",";
                    });

                    // Drops the trailing comma left by the loop above. An empty list leaves an
                    // empty string.
                    resolution = resolution.TrimEnd(',');

                    XmlElement resolution1 = doc.CreateElement("Resolution");
                    XmlElement resolution_Path = doc.CreateElement("Path");
                    resolution_Path.InnerText = "MWare/Encode/Resolution";
                    resolution1.AppendChild(resolution_Path);
                    XmlElement resolution_Value = doc.CreateElement("Value");
                    resolution_Value.InnerText = resolution;
                    resolution1.AppendChild(resolution_Value);
                    CustomerCap.AppendChild(resolution1);
                }

                // The web login user name is written in plain text.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.UserName))
                {
                    XmlElement UserName = doc.CreateElement("UserName");
                    XmlElement UserName_Path = doc.CreateElement("Path");
                    UserName_Path.InnerText = "MWare/Basic/Device/WebLoginUserName";
                    UserName.AppendChild(UserName_Path);
                    XmlElement UserName_Value = doc.CreateElement("Value");
                    UserName_Value.InnerText = GlobalInstance.ManuinfoModel.UserName;
                    UserName.AppendChild(UserName_Value);
                    CustomerCfg1.AppendChild(UserName);
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Password))
                {
                    // The password is encrypted by the zipBase initialised at the top before it is
                    // written. The plain text never goes into the XML.
                    string enPassword = zipBase.EncryptPassword(GlobalInstance.ManuinfoModel.Password);
                    XmlElement Passwd = doc.CreateElement("Passwd");
                    XmlElement Passwd_Path = doc.CreateElement("Path");
                    Passwd_Path.InnerText = "MWare/Basic/Device/WebLoginPasswd20";
                    Passwd.AppendChild(Passwd_Path);
                    XmlElement Passwd_Value = doc.CreateElement("Value");
                    Passwd_Value.InnerText = enPassword;
                    Passwd.AppendChild(Passwd_Value);
                    CustomerCfg1.AppendChild(Passwd);
                }

                // Only the exact texts "开启" and "关闭" are accepted and mapped to "1" and "0".
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.HumanShapeDetection))
                {
                    XmlElement HumanShapeDetect = doc.CreateElement("HumanShapeDetect");
                    XmlElement HumanShapeDetect_Path = doc.CreateElement("Path");
                    HumanShapeDetect_Path.InnerText = "MWare/Service/HumanShapeDetect/Channel0/Rule/Enable";
                    HumanShapeDetect.AppendChild(HumanShapeDetect_Path);
                    XmlElement HumanShapeDetect_Value = doc.CreateElement("Value");
                    if (GlobalInstance.ManuinfoModel.HumanShapeDetection.Equals("开启"))
                    {
                        HumanShapeDetect_Value.InnerText = "1";
                    }
                    else if (GlobalInstance.ManuinfoModel.HumanShapeDetection.Equals("关闭"))
                    {
                        HumanShapeDetect_Value.InnerText = "0";
                    }
                    else
                    {
                        // Any other human-shape value is reported to the run output, and the
                        // method returns false before any file is written.
                        PlatFunctions.OutputToRun("人形检测节点状态错误-" + GlobalInstance.ManuinfoModel.HumanShapeDetection, OutputColorType.Error);
                        return false;
                    }

                    HumanShapeDetect.AppendChild(HumanShapeDetect_Value);
                    CustomerCfg1.AppendChild(HumanShapeDetect);
                }

                // Only the first comma-separated item of Language goes into CustomerCap. The whole
                // value also controls the audio fallback above.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Language))
                {
                    XmlElement LANGUAGE = doc.CreateElement("LanguageType");
                    XmlElement LANGUAGE_Path = doc.CreateElement("Path");
                    LANGUAGE_Path.InnerText = "MWare/Custom/ODMLanguage";
                    LANGUAGE.AppendChild(LANGUAGE_Path);
                    XmlElement LANGUAGE_Value = doc.CreateElement("Value");
                    LANGUAGE_Value.InnerText = GlobalInstance.ManuinfoModel.Language.Split(',')[0];
                    LANGUAGE.AppendChild(LANGUAGE_Value);
                    CustomerCap.AppendChild(LANGUAGE);
                }

                #region 产生定制文件
                // Paths are joined by concatenation, so UserDataPath must end with a separator.
                // temp.xml holds the plain XML and customized.xml the encrypted result, and both
                // are overwritten on each call.
                string s_TmepPath = PathConstants.UserDataPath + "Temp\\";
                string s_TempFilePath = s_TmepPath + "temp.xml";
                string s_ZippedPath = s_TmepPath + "customized.xml";

                DirectoryInfo dic = new DirectoryInfo(s_TmepPath);

                // Creates the temp folder on first use so the Save below has a place to write.
                if (!dic.Exists)
                {
                    dic.Create();
                }

                // The saved file still has the ROOT wrapper at this point.
                doc.Save(s_TempFilePath);

                // The XML is read back as text so the wrapper tags can be removed as plain
                // strings.
                string s_ReplaceStr = File.ReadAllText(s_TempFilePath, System.Text.Encoding.UTF8);
                // ROOT always has the five section children, so Save writes it as a separate open
                // tag and close tag, and both replacements match.
                s_ReplaceStr = s_ReplaceStr.Replace("<ROOT>", "");
                s_ReplaceStr = s_ReplaceStr.Replace("</ROOT>", "");
                // File.WriteAllText with Encoding.UTF8 puts a byte-order mark in front of the
                // text.
                File.WriteAllText(s_TempFilePath, s_ReplaceStr, System.Text.Encoding.UTF8);
                // FileMode.Create truncates the file and rewrites the same text.
                // Encoding.UTF8.GetBytes adds no byte-order mark, so the final temp.xml starts
                // directly with the XML declaration.
                using (FileStream fs = new FileStream(s_TempFilePath, FileMode.Create, FileAccess.Write))
                {
                    Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s_ReplaceStr);
                    fs.Write(bytes, 0, bytes.Length);
                }
                #endregion

                // Encrypts the stripped XML into customized.xml. This is the last step before
                // success.
                zipBase.EncryptFile(s_TempFilePath, s_ZippedPath);

                return true;
            }
            catch (Exception ex)
            {
                // Unexpected errors land here: bad indexes, number conversions, missing capability
                // entries or file access. The full exception text goes to the run output.
                PlatFunctions.OutputToRun(string.Format("Fail---Create CustomFile Fail\rException:{0}\r", ex.ToString()), OutputColorType.Error);
                return false;
            }
        }

        /// <summary>
        /// ISP校验
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> IspImageCheck(string ip, string path)
        {
            //校验文件信息
            IspImageCheckInfo info = new IspImageCheckInfo();

            //获取校验文件信息
            ResultModel<IspImageCheckInfo> result = new IPCLapiHelper(ip, GlobalInstance.Username, GlobalInstance.Password).GetIspCheckInfo();

            // Asks the device at ip for its ISP check info, logging in with the Username and
            // Password on Global, then compares it with GlobalInstance.IspImageCheckInfo. That
            // info must already be set, because nothing here catches a null dereference. A failed
            // device query returns the helper's own message.
            if (!result.Result)
            {
                return new Tuple<bool, string>(false, result.Message);
            }

            // From here, info holds the device's values and GlobalInstance.IspImageCheckInfo holds
            // the expected ones.
            info = result.Data;

            //型号匹配
            if (!GlobalInstance.IspImageCheckInfo.PrototypeName.Equals(info.PrototypeName))
            {
                // Reached when the device's prototype name differs from the expected one. The
                // comparison is exact and case-sensitive.
                return new Tuple<bool, string>(false, "图像参数文件型号校验失败，请检查！");
            }

            //如果界面上选择了补光灯类型
            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LEDType))
            {
                //图像参数中补光灯与界面上设置的补光灯类型不同而相同
                if (!GlobalInstance.IspImageCheckInfo.CurrentLightMode.Equals(GlobalInstance.ManuinfoModel.LEDType))
                {
                    // When a light type is set in the settings, the expected CurrentLightMode must
                    // equal LEDType as text, so "7" matches only "7".
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            else //图像参数中补光灯与界面上设置的补光灯类型不同而相同
            {
                // Without LEDType, the expected CurrentLightMode must instead equal the
                // PresetLightMode that the device reports.
                if (!GlobalInstance.IspImageCheckInfo.CurrentLightMode.Equals(info.PresetLightMode))
                {
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            // Success means the prototype name and the chosen light-mode rule both matched.
            return new Tuple<bool, string>(true, string.Empty);
        }

        /// <summary>
        /// 根据MAC地址获取设备对象
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public UUTControler GetDeviceModelByMac(string mac)
        {
            // Matches MAC text ignoring case under the invariant culture and returns the first
            // match, or null when no device in UUTControlerList has that MAC.
            return
                GlobalInstance.UUTControlerList.
                    Where(x => x.Mac.Equals(mac, StringComparison.InvariantCultureIgnoreCase)).
                    FirstOrDefault();
        }

        /// <summary>
        /// 获取光敏灵敏度文本
        /// </summary>
        /// <returns></returns>
        public string GetPhotosensitive(string deviceIp)
        {
            //光敏灵敏度
            string sensitive = string.Empty;
            // Builds PhotosensitiveCaps for the device and returns the Name of the capability
            // whose Id equals the current setting. It returns an empty string when the device
            // lists no capabilities, when no Id matches, or when any exception occurs, because the
            // empty catch swallows errors.
            try
            {
                //光敏配置
                PhotosensitiveCaps capPhotosensitive = new PhotosensitiveCaps();

                //初始化能力集
                capPhotosensitive.InitSource(deviceIp);

                //如果有光敏能力
                if (capPhotosensitive.PhotosensitiveCapability.Count != 0)
                {
                    //光敏配置
                    string photosensitiveSelectedValue = capPhotosensitive.CurrentPhotosensitive;

                    // The current value is converted to an int for each element compared. Text
                    // that is not an integer throws, and the empty catch turns that into an empty
                    // result.
                    sensitive = capPhotosensitive.PhotosensitiveCapability.Where(x => x.Id == Convert.ToInt32(photosensitiveSelectedValue)).FirstOrDefault()?.Name ?? string.Empty;
                }
            }
            catch { }

            // Callers cannot tell "no sensitivity" apart from a failed read, because both give an
            // empty string.
            return sensitive;
        }
    }
}
