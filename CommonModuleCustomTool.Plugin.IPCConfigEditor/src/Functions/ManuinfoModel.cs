/*
 * Maps one record of device settings between text keys and the typed properties of a BaseModel
 * subclass. The constructor fills PrimaryKeyList with 58 keys and DataMap with 72 keys, all
 * declared as string, and names the table ManuinfoModel. GetString and SetString translate each
 * DataMap key to its property through a switch. The int and double accessors throw for every key,
 * because no field is numeric. A key without a case, including null, makes each accessor throw a
 * KernelException naming the type and the key.
 */
using System;
using Torrolor.LANVATRA.Frame.Models;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Model
{
    /// <summary>
    /// Every value is held as a string, including coordinates, sizes and levels such as brightness,
    /// so any numeric meaning is left to the code that reads them.
    /// </summary>
    public class ManuinfoModel : BaseModel
    {
        /// <summary>
        /// Rebuilds the two base key collections and sets the table name. Nothing else is
        /// initialised, so every property starts as null.
        /// </summary>
        public ManuinfoModel()
        {
            // Clearing first makes the collection hold exactly the keys added below, whatever the
            // base constructor put there.
            base.PrimaryKeyList.Clear();
            // 58 keys in all; each also appears in DataMap below and has a case in both GetString
            // and SetString.
            base.PrimaryKeyList.Add("设备名称");
            base.PrimaryKeyList.Add("制造商名称");
            base.PrimaryKeyList.Add("音频文件");
            base.PrimaryKeyList.Add("音频文件2");
            base.PrimaryKeyList.Add("图像场景");
            base.PrimaryKeyList.Add("测光控制");
            base.PrimaryKeyList.Add("全网通设置");
            base.PrimaryKeyList.Add("采集制式");
            base.PrimaryKeyList.Add("视频编码(主码流)");
            base.PrimaryKeyList.Add("视频编码(辅码流)");
            // The address is stored as plain text; this class never checks its format.
            base.PrimaryKeyList.Add("IP地址");
            // Each of the four areas contributes the same six keys here: the area itself, its info
            // type, custom content, X, Y and alignment. The matching 位置 key exists only in
            // DataMap.
            base.PrimaryKeyList.Add("区域1");
            base.PrimaryKeyList.Add("区域1_信息类型");
            base.PrimaryKeyList.Add("区域1_自定义内容");
            base.PrimaryKeyList.Add("区域1_X");
            base.PrimaryKeyList.Add("区域1_Y");
            base.PrimaryKeyList.Add("区域1_对齐");
            base.PrimaryKeyList.Add("区域2");
            base.PrimaryKeyList.Add("区域2_信息类型");
            base.PrimaryKeyList.Add("区域2_自定义内容");
            base.PrimaryKeyList.Add("区域2_X");
            base.PrimaryKeyList.Add("区域2_Y");
            base.PrimaryKeyList.Add("区域2_对齐");
            base.PrimaryKeyList.Add("区域3");
            base.PrimaryKeyList.Add("区域3_信息类型");
            base.PrimaryKeyList.Add("区域3_自定义内容");
            base.PrimaryKeyList.Add("区域3_X");
            base.PrimaryKeyList.Add("区域3_Y");
            base.PrimaryKeyList.Add("区域3_对齐");
            base.PrimaryKeyList.Add("区域4");
            base.PrimaryKeyList.Add("区域4_信息类型");
            base.PrimaryKeyList.Add("区域4_自定义内容");
            base.PrimaryKeyList.Add("区域4_X");
            base.PrimaryKeyList.Add("区域4_Y");
            base.PrimaryKeyList.Add("区域4_对齐");
            base.PrimaryKeyList.Add("字体效果");
            base.PrimaryKeyList.Add("字体大小");
            base.PrimaryKeyList.Add("最小边距");
            base.PrimaryKeyList.Add("日期格式");
            base.PrimaryKeyList.Add("时间格式");
            base.PrimaryKeyList.Add("灯板类型");
            base.PrimaryKeyList.Add("默认补光灯模式");
            base.PrimaryKeyList.Add("光敏类型");
            base.PrimaryKeyList.Add("最大编码能力");
            base.PrimaryKeyList.Add("亮度");
            base.PrimaryKeyList.Add("饱和度");
            base.PrimaryKeyList.Add("对比度");
            base.PrimaryKeyList.Add("锐度");
            base.PrimaryKeyList.Add("2D降噪");
            base.PrimaryKeyList.Add("3D降噪");
            base.PrimaryKeyList.Add("时区");
            base.PrimaryKeyList.Add("语言");
            // The language keys here leave out their file path companions, which exist only in
            // DataMap.
            base.PrimaryKeyList.Add("OSD字体");
            base.PrimaryKeyList.Add("WiFi提示音");
            base.PrimaryKeyList.Add("多语言包");
            // 用户名 and 密码 come after the language keys here but before them in DataMap, so the two
            // collections are not in the same order.
            base.PrimaryKeyList.Add("用户名");
            base.PrimaryKeyList.Add("密码");
            base.PrimaryKeyList.Add("人形检测");
            // Same clearing as above, so DataMap ends up with exactly the 72 entries added below.
            base.DataMap.Clear();
            // Every entry is typeof(string), matching GetString and SetString, which handle all
            // keys, while GetInt, GetDouble, SetInt and SetDouble reject every key.
            base.DataMap.Add("设备名称", typeof(string));
            base.DataMap.Add("制造商名称", typeof(string));
            base.DataMap.Add("音频文件", typeof(string));
            // Path keys such as this one pair with a name key: 音频文件 holds the name in
            // AudioFileName and 音频文件路径 holds the path in AudioFilePath. None of the path keys is
            // in PrimaryKeyList.
            base.DataMap.Add("音频文件路径", typeof(string));
            base.DataMap.Add("音频文件2", typeof(string));
            base.DataMap.Add("音频文件2路径", typeof(string));
            // Logo文件 and Logo文件路径 are only in DataMap, not in PrimaryKeyList.
            base.DataMap.Add("Logo文件", typeof(string));
            base.DataMap.Add("Logo文件路径", typeof(string));
            // Both image parameter keys are likewise only in DataMap.
            base.DataMap.Add("图像参数文件", typeof(string));
            base.DataMap.Add("图像参数文件路径", typeof(string));
            // 车牌模式 is only in DataMap and maps to LicensePlateMode.
            base.DataMap.Add("车牌模式", typeof(string));
            base.DataMap.Add("图像场景", typeof(string));
            base.DataMap.Add("测光控制", typeof(string));
            base.DataMap.Add("全网通设置", typeof(string));
            base.DataMap.Add("采集制式", typeof(string));
            base.DataMap.Add("视频编码(主码流)", typeof(string));
            base.DataMap.Add("视频编码(辅码流)", typeof(string));
            base.DataMap.Add("IP地址", typeof(string));
            base.DataMap.Add("区域1", typeof(string));
            base.DataMap.Add("区域1_信息类型", typeof(string));
            base.DataMap.Add("区域1_自定义内容", typeof(string));
            // 区域1_位置 appears only here. Each area's 位置 key maps to its AreaNPosition property,
            // which sits beside the separate X and Y keys.
            base.DataMap.Add("区域1_位置", typeof(string));
            base.DataMap.Add("区域1_X", typeof(string));
            base.DataMap.Add("区域1_Y", typeof(string));
            base.DataMap.Add("区域1_对齐", typeof(string));
            base.DataMap.Add("区域2", typeof(string));
            base.DataMap.Add("区域2_信息类型", typeof(string));
            base.DataMap.Add("区域2_自定义内容", typeof(string));
            base.DataMap.Add("区域2_位置", typeof(string));
            base.DataMap.Add("区域2_X", typeof(string));
            base.DataMap.Add("区域2_Y", typeof(string));
            base.DataMap.Add("区域2_对齐", typeof(string));
            base.DataMap.Add("区域3", typeof(string));
            base.DataMap.Add("区域3_信息类型", typeof(string));
            base.DataMap.Add("区域3_自定义内容", typeof(string));
            base.DataMap.Add("区域3_位置", typeof(string));
            base.DataMap.Add("区域3_X", typeof(string));
            base.DataMap.Add("区域3_Y", typeof(string));
            base.DataMap.Add("区域3_对齐", typeof(string));
            base.DataMap.Add("区域4", typeof(string));
            base.DataMap.Add("区域4_信息类型", typeof(string));
            base.DataMap.Add("区域4_自定义内容", typeof(string));
            base.DataMap.Add("区域4_位置", typeof(string));
            base.DataMap.Add("区域4_X", typeof(string));
            base.DataMap.Add("区域4_Y", typeof(string));
            base.DataMap.Add("区域4_对齐", typeof(string));
            base.DataMap.Add("字体效果", typeof(string));
            base.DataMap.Add("字体大小", typeof(string));
            base.DataMap.Add("最小边距", typeof(string));
            base.DataMap.Add("日期格式", typeof(string));
            base.DataMap.Add("时间格式", typeof(string));
            base.DataMap.Add("灯板类型", typeof(string));
            base.DataMap.Add("默认补光灯模式", typeof(string));
            base.DataMap.Add("光敏类型", typeof(string));
            // 最大编码能力 is read and written through the DefaultVinMode property, not through a
            // property named after encoding capability.
            base.DataMap.Add("最大编码能力", typeof(string));
            base.DataMap.Add("亮度", typeof(string));
            base.DataMap.Add("饱和度", typeof(string));
            base.DataMap.Add("对比度", typeof(string));
            base.DataMap.Add("锐度", typeof(string));
            base.DataMap.Add("2D降噪", typeof(string));
            base.DataMap.Add("3D降噪", typeof(string));
            base.DataMap.Add("时区", typeof(string));
            base.DataMap.Add("用户名", typeof(string));
            base.DataMap.Add("密码", typeof(string));
            //多语言
            base.DataMap.Add("语言", typeof(string));
            // OSD字体 maps to OSDLanguage and WiFi提示音 maps to WiFiAudio.
            base.DataMap.Add("OSD字体", typeof(string));
            base.DataMap.Add("WiFi提示音", typeof(string));
            base.DataMap.Add("多语言包", typeof(string));
            // These three path keys are only in DataMap; 语言音频文件路径 maps to AudioFile4LanguagePath.
            base.DataMap.Add("语言文件路径", typeof(string));
            base.DataMap.Add("日历文件路径", typeof(string));
            base.DataMap.Add("语言音频文件路径", typeof(string));
            // Last entry: DataMap holds 72 keys against 58 in PrimaryKeyList. The 14 extra keys
            // are the file name and path keys, 车牌模式, the four 位置 keys and the three language path
            // keys.
            base.DataMap.Add("人形检测", typeof(string));
            // The table name is a fixed literal, so renaming the class leaves it unchanged.
            base.TableName = "ManuinfoModel";
        }

        /// <summary>
        /// Key 设备名称. Like every property here it is null until set, and GetString then returns
        /// null.
        /// </summary>
        public string DeviceName { get; set; }

        public string VendorName { get; set; }

        public string AudioFileName { get; set; }

        public string AudioFilePath { get; set; }

        public string AudioFile2Name { get; set; }

        /// <summary>
        /// Key 音频文件2路径; the name under 音频文件2 goes to AudioFile2Name.
        /// </summary>
        public string AudioFile2Path { get; set; }

        public string LogoFileName { get; set; }

        public string LogoPath { get; set; }
        public string IspImageFileName { get; set; }

        /// <summary>
        /// Keys 图像参数文件 and 图像参数文件路径 map to IspImageFileName and this property.
        /// </summary>
        public string IspImageFilePath { get; set; }
        public string LicensePlateMode { get; set; }

        /// <summary>
        /// Key 图像场景 maps here.
        /// </summary>
        public string Scene0 { get; set; }

        /// <summary>
        /// Keys 测光控制 and 全网通设置 map to Metering and WholeNet.
        /// </summary>
        public string Metering { get; set; }

        public string WholeNet { get; set; }

        /// <summary>
        /// Key 采集制式 maps here; it is a separate value from DefaultVinMode.
        /// </summary>
        public string VinMode { get; set; }

        /// <summary>
        /// 视频编码(主码流) maps here and 视频编码(辅码流) maps to SecondEncodeFormat.
        /// </summary>
        public string EncodeFormat { get; set; }

        public string SecondEncodeFormat { get; set; }

        /// <summary>
        /// Key IP地址. This is the model's own value and is separate from the IPAddr property on
        /// Global.
        /// </summary>
        public string IPAddr { get; set; }

        /// <summary>
        /// Key 区域1. The next six properties carry the rest of area 1 under keys formed from 区域1_
        /// followed by 信息类型, 自定义内容, 位置, X, Y and 对齐.
        /// </summary>
        public string Area1 { get; set; }
        
        public string Area1InfoType { get; set; }

        public string Area1Content { get; set; }

        /// <summary>
        /// Key 区域1_位置, which, unlike the X and Y keys, is not in PrimaryKeyList.
        /// </summary>
        public string Area1Position { get; set; }

        /// <summary>
        /// Coordinates are kept as text; converting them to numbers is up to the reader.
        /// </summary>
        public string Area1X { get; set; }

        public string Area1Y { get; set; }

        public string Area1Algin { get; set; }

        /// <summary>
        /// Areas 2 to 4 repeat area 1 exactly, each under keys with its own number prefix. For
        /// example, 区域3_X maps to Area3X.
        /// </summary>
        public string Area2 { get; set; }
        public string Area2InfoType { get; set; }
        public string Area2Content { get; set; }

        public string Area2Position { get; set; }

        public string Area2X { get; set; }

        public string Area2Y { get; set; }

        public string Area2Algin { get; set; }

        public string Area3 { get; set; }
        public string Area3InfoType { get; set; }
        public string Area3Content { get; set; }

        public string Area3Position { get; set; }

        public string Area3X { get; set; }

        public string Area3Y { get; set; }

        public string Area3Algin { get; set; }

        public string Area4 { get; set; }
        public string Area4InfoType { get; set; }
        public string Area4Content { get; set; }

        public string Area4Position { get; set; }

        public string Area4X { get; set; }

        public string Area4Y { get; set; }

        public string Area4Algin { get; set; }

        /// <summary>
        /// Keys 字体效果, 字体大小 and 最小边距 map to FontStyle, FontSize and Margin, in that order.
        /// </summary>
        public string FontStyle { get; set; }

        public string FontSize { get; set; }

        public string Margin { get; set; }

        /// <summary>
        /// 日期格式 and 时间格式 hold the format choices as text.
        /// </summary>
        public string DateFormat { get; set; }

        public string TimeFormat { get; set; }

        /// <summary>
        /// 灯板类型, 默认补光灯模式 and 光敏类型 map to LEDType, DefaultLedMode and Photosensitive.
        /// </summary>
        public string LEDType { get; set; }

        public string DefaultLedMode { get; set; }

        public string Photosensitive { get; set; }
        /// <summary>
        /// Reached only through the key 最大编码能力; no other case reads or writes it.
        /// </summary>
        public string DefaultVinMode{ get; set; }

        /// <summary>
        /// Image tuning values from 亮度 to 锐度 are kept as text; for example, a brightness of 50 is
        /// stored as the string 50.
        /// </summary>
        public string Brightness { get; set; }

        public string Saturation { get; set; }

        public string Contrast { get; set; }

        public string Sharpness { get; set; }

        /// <summary>
        /// Keys 2D降噪 and 3D降噪.
        /// </summary>
        public string NoiseReduceFor2D { get; set; }

        public string NoiseReduceFor3D { get; set; }

        public string TimeZone { get; set; }

        /// <summary>
        /// 用户名 and 密码 are plain string properties, read and written like every other key.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        //多语言
        public string Language { get; set; }
        /// <summary>
        /// Reached through the key OSD字体.
        /// </summary>
        public string OSDLanguage { get; set; }
        public string WiFiAudio { get; set; }
        public string LanguagePack { get; set; }
        /// <summary>
        /// Keys 语言文件路径 and 日历文件路径.
        /// </summary>
        public string LanguageFilePath { get; set; }
        public string CalendarFilePath { get; set; }
        /// <summary>
        /// Reached through 语言音频文件路径.
        /// </summary>
        public string AudioFile4LanguagePath { get; set; }
        public string OSDFilePath { get; set; }
        public string WiFiAudioFilePath { get; set; }
        /// <summary>
        /// Key 人形检测, the last case in both switches.
        /// </summary>
        public string HumanShapeDetection { get; set; }


        /// <summary>
        /// Always throws KernelException with the type's full name and the key, since the model
        /// declares no double fields; values must be read with GetString.
        /// </summary>
        public override double GetDouble(string key)
        {
            Type type = GetType();
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
            {
                type.FullName,
                key
            }));
        }

        /// <summary>
        /// Same as GetDouble: any key, even a valid string key such as 亮度, throws here.
        /// </summary>
        public override int GetInt(string key)
        {
            Type type = GetType();
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
            {
                type.FullName,
                key
            }));
        }

        /// <summary>
        /// Looks the key up with an exact, case-sensitive string match and returns the mapped
        /// property. For example, the key 区域2_X returns Area2X. Keys listed only in DataMap, such
        /// as the path keys, are handled here the same way as primary keys.
        /// </summary>
        public override string GetString(string key)
        {
            string text = key;
            string result;
            switch (text)
            {
                // Each case pairs one DataMap key with one property. Adding a key means adding it
                // to DataMap, declaring a property, and adding a case here and in SetString.
                case "设备名称":
                    result = DeviceName;
                    break;
                case "制造商名称":
                    result = VendorName;
                    break;
                case "音频文件":
                    result = AudioFileName;
                    break;
                // Path keys return the stored path text as is; nothing here checks that the file
                // exists.
                case "音频文件路径":
                    result = AudioFilePath;
                    break;
                case "音频文件2":
                    result = AudioFile2Name;
                    break;
                case "音频文件2路径":
                    result = AudioFile2Path;
                    break;
                case "Logo文件":
                    result = LogoFileName;
                    break;
                case "Logo文件路径":
                    result = LogoPath;
                    break;
                case "图像参数文件":
                    result = IspImageFileName;
                    break;
                case "图像参数文件路径":
                    result = IspImageFilePath;
                    break;
                case "车牌模式":
                    result = LicensePlateMode;
                    break;
                case "图像场景":
                    result = Scene0;
                    break;
                case "测光控制":
                    result = Metering;
                    break;
                case "全网通设置":
                    result = WholeNet;
                    break;
                case "采集制式":
                    result = VinMode;
                    break;
                // The parentheses in these keys are ASCII characters and must match exactly; a
                // full-width variant falls to default and throws.
                case "视频编码(主码流)":
                    result = EncodeFormat;
                    break;
                case "视频编码(辅码流)":
                    result = SecondEncodeFormat;
                    break;
                case "IP地址":
                    result = IPAddr;
                    break;
                case "区域1":
                    result = Area1;
                    break;
                case "区域1_信息类型":
                    result = Area1InfoType;
                    break;
                case "区域1_自定义内容":
                    result = Area1Content;
                    break;
                // 位置 keys return AreaNPosition, which does not depend on the AreaNX and AreaNY
                // values.
                case "区域1_位置":
                    result = Area1Position;
                    break;
                case "区域1_X":
                    result = Area1X;
                    break;
                case "区域1_Y":
                    result = Area1Y;
                    break;
                case "区域1_对齐":
                    result = Area1Algin;
                    break;
                case "区域2":
                    result = Area2;
                    break;
                case "区域2_信息类型":
                    result = Area2InfoType;
                    break;
                case "区域2_自定义内容":
                    result = Area2Content;
                    break;
                case "区域2_位置":
                    result = Area2Position;
                    break;
                case "区域2_X":
                    result = Area2X;
                    break;
                case "区域2_Y":
                    result = Area2Y;
                    break;
                case "区域2_对齐":
                    result = Area2Algin;
                    break;
                case "区域3":
                    result = Area3;
                    break;
                case "区域3_信息类型":
                    result = Area3InfoType;
                    break;
                case "区域3_自定义内容":
                    result = Area3Content;
                    break;
                case "区域3_位置":
                    result = Area3Position;
                    break;
                case "区域3_X":
                    result = Area3X;
                    break;
                case "区域3_Y":
                    result = Area3Y;
                    break;
                case "区域3_对齐":
                    result = Area3Algin;
                    break;
                case "区域4":
                    result = Area4;
                    break;
                case "区域4_信息类型":
                    result = Area4InfoType;
                    break;
                case "区域4_自定义内容":
                    result = Area4Content;
                    break;
                case "区域4_位置":
                    result = Area4Position;
                    break;
                case "区域4_X":
                    result = Area4X;
                    break;
                case "区域4_Y":
                    result = Area4Y;
                    break;
                case "区域4_对齐":
                    result = Area4Algin;
                    break;
                case "字体效果":
                    result = FontStyle;
                    break;
                case "字体大小":
                    result = FontSize;
                    break;
                case "最小边距":
                    result = Margin;
                    break;
                case "日期格式":
                    result = DateFormat;
                    break;
                case "时间格式":
                    result = TimeFormat;
                    break;
                case "灯板类型":
                    result = LEDType;
                    break;
                case "默认补光灯模式":
                    result = DefaultLedMode;
                    break;
                case "光敏类型":
                    result = Photosensitive;
                    break;
                // The 最大编码能力 key returns DefaultVinMode.
                case "最大编码能力":
                    result = DefaultVinMode;
                    break;
                case "亮度":
                    result = Brightness;
                    break;
                case "饱和度":
                    result = Saturation;
                    break;
                case "对比度":
                    result = Contrast;
                    break;
                case "锐度":
                    result = Sharpness;
                    break;
                case "2D降噪":
                    result = NoiseReduceFor2D;
                    break;
                case "3D降噪":
                    result = NoiseReduceFor3D;
                    break;
                case "时区":
                    result = TimeZone;
                    break;
                case "用户名":
                    result = UserName;
                    break;
                case "密码":
                    result = Password;
                    break;
                //多语言
                case "语言":
                    result = Language;
                    break;
                case "OSD字体":
                    result = OSDLanguage;
                    break;
                case "WiFi提示音":
                    result = WiFiAudio;
                    break;
                case "多语言包":
                    result = LanguagePack;
                    break;
                case "语言文件路径":
                    result = LanguageFilePath;
                    break;
                case "日历文件路径":
                    result = CalendarFilePath;
                    break;
                case "语言音频文件路径":
                    result = AudioFile4LanguagePath;
                    break;
                case "人形检测":
                    result = HumanShapeDetection;
                    break;
                // Reached for any key without a case, including null, since a null string matches
                // no case. For example, 区域5 throws a KernelException whose message holds the full
                // type name and 区域5.
                default:
                    {
                        Type type = GetType();
                        throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
                        {
                            type.FullName,
                            key
                        }));
                    }
            }
            // May be null for any property never assigned, since no default value is set.
            return result;
        }
      

        /// <summary>
        /// Rejects every key, like GetDouble; no value is stored.
        /// </summary>
        public override void SetDouble(string key, double value)
        {
            Type type = GetType();
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
            {
                type.FullName,
                key
            }));
        }

        /// <summary>
        /// Rejects every key. A numeric setting must be written with SetString as text, for example
        /// the string 50 for 亮度.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            Type type = GetType();
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
            {
                type.FullName,
                key
            }));
        }

        /// <summary>
        /// Mirrors GetString case for case, so a value written under a key reads back unchanged
        /// under the same key. Null is stored as given.
        /// </summary>
        public override void SetString(string key, string value)
        {
            string text = key;
            switch (text)
            {
                // No validation or trimming is done; the value is assigned exactly as passed.
                case "设备名称":
                    DeviceName = value;
                    break;
                case "制造商名称":
                    VendorName = value;
                    break;
                case "音频文件":
                    AudioFileName = value;
                    break;
                case "音频文件路径":
                    AudioFilePath = value;
                    break;
                case "音频文件2":
                    AudioFile2Name = value;
                    break;
                case "音频文件2路径":
                    AudioFile2Path = value;
                    break;
                case "Logo文件":
                    LogoFileName = value;
                    break;
                case "Logo文件路径":
                    LogoPath = value;
                    break;
                case "图像参数文件":
                    IspImageFileName = value;
                    break;
                case "图像参数文件路径":
                    IspImageFilePath = value;
                    break;
                case "车牌模式":
                    LicensePlateMode = value;
                    break;
                case "图像场景":
                    Scene0 = value;
                    break;
                case "测光控制":
                    Metering = value;
                    break;
                case "全网通设置":
                    WholeNet = value;
                    break;
                case "采集制式":
                    VinMode = value;
                    break;
                case "视频编码(主码流)":
                    EncodeFormat = value;
                    break;
                case "视频编码(辅码流)":
                    SecondEncodeFormat = value;
                    break;
                case "IP地址":
                    IPAddr = value;
                    break;
                case "区域1":
                    Area1 = value;
                    break;
                case "区域1_信息类型":
                    Area1InfoType = value;
                    break;
                case "区域1_自定义内容":
                    Area1Content = value;
                    break;
                // Writing 区域1_位置 leaves Area1X and Area1Y untouched; the three values are stored
                // independently.
                case "区域1_位置":
                    Area1Position = value;
                    break;
                case "区域1_X":
                    Area1X = value;
                    break;
                case "区域1_Y":
                    Area1Y = value;
                    break;
                case "区域1_对齐":
                    Area1Algin = value;
                    break;
                case "区域2":
                    Area2 = value;
                    break;
                case "区域2_信息类型":
                    Area2InfoType = value;
                    break;
                case "区域2_自定义内容":
                    Area2Content = value;
                    break;
                case "区域2_位置":
                    Area2Position = value;
                    break;
                case "区域2_X":
                    Area2X = value;
                    break;
                case "区域2_Y":
                    Area2Y = value;
                    break;
                case "区域2_对齐":
                    Area2Algin = value;
                    break;
                case "区域3":
                    Area3 = value;
                    break;
                case "区域3_信息类型":
                    Area3InfoType = value;
                    break;
                case "区域3_自定义内容":
                    Area3Content = value;
                    break;
                case "区域3_位置":
                    Area3Position = value;
                    break;
                case "区域3_X":
                    Area3X = value;
                    break;
                case "区域3_Y":
                    Area3Y = value;
                    break;
                case "区域3_对齐":
                    Area3Algin = value;
                    break;
                case "区域4":
                    Area4 = value;
                    break;
                case "区域4_信息类型":
                    Area4InfoType = value;
                    break;
                case "区域4_自定义内容":
                    Area4Content = value;
                    break;
                case "区域4_位置":
                    Area4Position = value;
                    break;
                case "区域4_X":
                    Area4X = value;
                    break;
                case "区域4_Y":
                    Area4Y = value;
                    break;
                case "区域4_对齐":
                    Area4Algin = value;
                    break;
                case "字体效果":
                    FontStyle = value;
                    break;
                case "字体大小":
                    FontSize = value;
                    break;
                case "最小边距":
                    Margin = value;
                    break;
                case "日期格式":
                    DateFormat = value;
                    break;
                case "时间格式":
                    TimeFormat = value;
                    break;
                case "灯板类型":
                    LEDType = value;
                    break;
                case "默认补光灯模式":
                    DefaultLedMode = value;
                    break;
                case "光敏类型":
                    Photosensitive = value;
                    break;
                // The 最大编码能力 key writes DefaultVinMode.
                case "最大编码能力":
                    DefaultVinMode = value;
                    break;
                case "亮度":
                    Brightness = value;
                    break;
                case "饱和度":
                    Saturation = value;
                    break;
                case "对比度":
                    Contrast = value;
                    break;
                case "锐度":
                    Sharpness = value;
                    break;
                case "2D降噪":
                    NoiseReduceFor2D = value;
                    break;
                case "3D降噪":
                    NoiseReduceFor3D = value;
                    break;
                case "时区":
                    TimeZone = value;
                    break;
                case "用户名":
                    UserName = value;
                    break;
                case "密码":
                    Password = value;
                    break;
                //多语言
                case "语言":
                    Language = value;
                    break;
                case "OSD字体":
                    OSDLanguage = value;
                    break;
                case "WiFi提示音":
                    WiFiAudio = value;
                    break;
                case "多语言包":
                    LanguagePack = value;
                    break;
                case "语言文件路径":
                    LanguageFilePath = value;
                    break;
                case "日历文件路径":
                    CalendarFilePath = value;
                    break;
                case "语言音频文件路径":
                    AudioFile4LanguagePath = value;
                    break;
                case "人形检测":
                    HumanShapeDetection = value;
                    break;
                // Unknown keys, including null, throw before any property is changed, so a failed
                // call leaves the model as it was.
                default:
                    {
                        Type type = GetType();
                        throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", new object[]
                        {
                            type.FullName,
                            key
                        }));
                    }
            }
        }

     
    }
}
