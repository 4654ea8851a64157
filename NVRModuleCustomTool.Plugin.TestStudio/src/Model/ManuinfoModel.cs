/*
 * Binds string column keys to string properties so that a record can be read and written by key.
 * The constructor resets and fills PrimaryKeyList with three key columns, fills DataMap with ten
 * columns all typed as string, and sets TableName. GetString and SetString translate each accepted
 * key to its property with a switch. The numeric getters and setters accept no key and throw for
 * every call, since the model holds only strings.
 */
using Torrolor.LANVATRA.Frame.Models;

namespace NVRModuleCustomTool.Plugin.TestStudio.Model
{
    public class ManuinfoModel : BaseModel
    {
        public ManuinfoModel()
        {
            // Clearing first leaves only the entries added here, whatever the base class put in
            // the list before this constructor body ran.
            PrimaryKeyList.Clear();
            PrimaryKeyList.Add("设备名称");
            PrimaryKeyList.Add("制造商名称");
            PrimaryKeyList.Add("语言");

            // DataMap pairs each column key with its value type. All ten entries are string, which
            // matches the string accessors being the only ones that resolve keys.
            DataMap.Clear();
            DataMap.Add("设备名称", typeof(string));
            DataMap.Add("制造商名称", typeof(string));
            DataMap.Add("语言", typeof(string));
            DataMap.Add("其他语言", typeof(string));
            DataMap.Add("开机Logo图片", typeof(string));
            DataMap.Add("开机Logo路径", typeof(string));
            DataMap.Add("WebLogo图片", typeof(string));
            DataMap.Add("WebLogo路径", typeof(string));
            DataMap.Add("通道Logo图片", typeof(string));
            DataMap.Add("通道Logo路径", typeof(string));

            TableName = "ManuinfoModel";
        }

        public string DeviceName { get; set; }

        //制造商名称
        public string VendorName { get; set; }

        //语言
        public string Language { get; set; }

        //其他语言
        public string OtherLanguage { get; set; }

        //启动Logo文件名
        public string BootLogoFileName { get; set; }

        //启动Logo文件路径
        public string BootLogoPath { get; set; }

        //Web Logo文件名
        public string WebLogoFileName { get; set; }

        //Web Logo文件路径
        public string WebLogoPath { get; set; }

        //Preview Logo文件名
        public string PreviewLogoFileName { get; set; }

        //Preview Logo文件路径
        public string PreviewLogoPath { get; set; }

        //软件版本路径
        public string SoftPath { get; set; }
        /// <summary>
        /// The "设备名称" label shares the default section, so every key, that one included, throws
        /// KernelException. No double value can be read.
        /// </summary>
        public override double GetDouble(string key)
        {
            switch (key)
            {
                case "设备名称":
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        /// <summary>
        /// The same fall-through applies here, so every call throws and no column is readable as
        /// int.
        /// </summary>
        public override int GetInt(string key)
        {
            switch (key)
            {
                case "设备名称":
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        /// <summary>
        /// Resolves a key to its property value, which may be null if never set. An unknown key,
        /// say "X", throws KernelException with a message carrying this type's full name and "X".
        /// </summary>
        public override string GetString(string key)
        {
            switch (key)
            {
                case "设备名称":
                    return DeviceName;
                case "制造商名称":
                    return VendorName;
                case "语言":
                    return Language;
                case "其他语言":
                    return OtherLanguage;
                case "开机Logo图片":
                    return BootLogoFileName;
                case "开机Logo路径":
                    return BootLogoPath;
                case "WebLogo图片":
                    return WebLogoFileName;
                case "WebLogo路径":
                    return WebLogoPath;
                // Property names differ from the keys here. "通道Logo图片" and "通道Logo路径" are backed
                // by PreviewLogoFileName and PreviewLogoPath.
                case "通道Logo图片":
                    return PreviewLogoFileName;
                case "通道Logo路径":
                    return PreviewLogoPath;
                case "软件版本路径":
                    return SoftPath;
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        /// <summary>
        /// Every key falls through to the throw, so no double can be stored and the value argument
        /// is ignored.
        /// </summary>
        public override void SetDouble(string key, double value)
        {
            switch (key)
            {
                case "设备名称":
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        /// <summary>
        /// Like SetDouble, every call throws and no int can be stored.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            switch (key)
            {
                case "设备名称":
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }

        /// <summary>
        /// Stores the value without checks, so null or empty strings are kept as given. An unknown
        /// key throws the same KernelException as GetString and changes nothing.
        /// </summary>
        public override void SetString(string key, string value)
        {
            switch (key)
            {
                case "设备名称":
                    this.DeviceName = value;
                    return;
                case "制造商名称":
                    this.VendorName = value;
                    return;
                case "语言":
                    this.Language = value;
                    return;
                case "其他语言":
                    this.OtherLanguage = value;
                    return;
                case "开机Logo图片":
                    this.BootLogoFileName = value;
                    return;
                case "开机Logo路径":
                    this.BootLogoPath = value;
                    return;
                case "WebLogo图片":
                    this.WebLogoFileName = value;
                    return;
                case "WebLogo路径":
                    this.WebLogoPath = value;
                    return;
                case "通道Logo图片":
                    this.PreviewLogoFileName = value;
                    return;
                case "通道Logo路径":
                    this.PreviewLogoPath = value;
                    return;
                case "软件版本路径":
                    this.SoftPath = value;
                    return;
                default:
                    throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", GetType().FullName, key));
            }
        }
    }
}
