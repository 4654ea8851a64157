/*
 * A table-row model whose columns are identified by localized resource strings rather than by
 * property names. The constructor registers three of those strings as primary keys and eighteen as
 * string-typed columns in DataMap, and GetString and SetString translate each resource string to a
 * property through chains of comparisons. Only string access exists: the double and int accessors
 * always throw KernelException. SetString accepts more keys than GetString, and a time-zone value
 * is stored in the compact form produced by ConvertTimeZone when it arrives as nine-character
 * display text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using NVRModuleCustomTool.Plugin.ConfigEditor.Model;
using System.Xml.Schema;
using System.Xml.Linq;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class ManuinfoModel : BaseModel
    {
        public ManuinfoModel()
            : base()
        {
            // Removes whatever the base constructor placed in the list, so only the keys added
            // here remain.
            this.PrimaryKeyList.Clear();
            // Device name, vendor name and language together form the row's primary key; each is
            // the resource text in effect when the model is created.
            this.PrimaryKeyList.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName"));
            this.PrimaryKeyList.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName"));
            this.PrimaryKeyList.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Language"));

            // Each entry maps a column's resource text to its value type, and every column here is
            // a string, which is why only the string accessors are implemented.
            this.DataMap.Clear();
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Language"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OtherLanguage"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPa"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPa"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPa"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OututMode"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Brightness"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Saturation"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Contrast"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Chroma"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UpgradeUboot"), typeof(string));
            this.DataMap.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Zone2"), typeof(string));

            // The table name is a fixed literal, unlike the column names, which depend on the
            // resource text.
            this.TableName = "ManuinfoModel";
        }

        #region Properties
        /// <summary>
        /// DeviceName
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// VendorName
        /// </summary>
        public string VendorName { get; set; }
        /// <summary>
        /// Language
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// OtherLanguage
        /// </summary>
        public string OtherLanguage { get; set; }
        /// <summary>
        /// BootLogoFileName
        /// </summary>
        public string BootLogoFileName { get; set; }
        /// <summary>
        /// BootLogoPath
        /// </summary>
        public string BootLogoPath { get; set; }
        /// <summary>
        /// WebLogoFileName
        /// </summary>
        public string WebLogoFileName { get; set; }
        /// <summary>
        /// WebLogoPath
        /// </summary>
        public string WebLogoPath { get; set; }
        /// <summary>
        /// PreviewLogoFileName
        /// </summary>
        public string PreviewLogoFileName { get; set; }
        /// <summary>
        /// PreviewLogoPath
        /// </summary>
        public string PreviewLogoPath { get; set; }
        /// <summary>
        /// OutputMode
        /// </summary>
        public string OutputMode { get; set; }
        /// <summary>
        /// Brightness
        /// </summary>
        public string Brightness { get; set; }
        /// <summary>
        /// Saturation
        /// </summary>
        public string Saturation { get; set; }
        /// <summary>
        /// Contrast
        /// </summary>
        public string Contrast { get; set; }
        /// <summary>
        /// Hue
        /// </summary>
        public string Hue { get; set; }
        /// <summary>
        /// SoftPath
        /// </summary>
        public string SoftPath { get; set; }
        /// <summary>
        /// UbootUpdate
        /// </summary>
        public string UbootUpdate { get; set; }
        /// <summary>
        /// TimeZone
        /// </summary>
        public string TimeZone { get; set; }
        /// <summary>
        /// CloudDomain
        /// </summary>
        public string CloudDomain { get; set; }

        /// <summary>
        /// Only SetString, under the AppDownloadUrl key, writes this; GetString has no branch for
        /// it, so reading it by key throws.
        /// </summary>
        public string APPDownloadURL { get; set; }

        /// <summary>
        /// Written by SetString under the User key; GetString cannot read it.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Written by SetString under the Password key; GetString cannot read it.
        /// </summary>
        public string PIN { get; set; }

        /// <summary>
        /// Written by SetString under the IPAddress key; GetString cannot read it.
        /// </summary>
        public string IPAddress { get; set; }
        #endregion
        /// <summary>
        /// The model has no numeric columns, so every key is reported as unknown.
        /// </summary>
        public override double GetDouble(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
        }

        /// <summary>
        /// Always throws for the same reason as GetDouble.
        /// </summary>
        public override int GetInt(string key)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
        }

        /// <summary>
        /// Compares the key with each resource string in turn and returns the property of the first
        /// match. The first test calls key.Equals, so a null key throws NullReferenceException
        /// before any lookup.
        /// </summary>
        public override string GetString(string key)
        {
            if (key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName")))
            {
                return this.DeviceName;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName"))
            {
                return this.VendorName;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Language"))
            {
                return this.Language;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OtherLanguage"))
            {
                return this.OtherLanguage;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"))
            {
                // The StartLogoPic and StartLogoPa keys map to the boot logo properties.
                return this.BootLogoFileName;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPa"))
            {
                return this.BootLogoPath;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"))
            {
                return this.WebLogoFileName;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPa"))
            {
                return this.WebLogoPath;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"))
            {
                // The ChannelLogoPic and ChannelLogoPa keys map to the preview logo properties.
                return this.PreviewLogoFileName;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPa"))
            {
                return this.PreviewLogoPath;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo")
                || key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo")
                || key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo"))
            {
                // The three factory logo keys have no backing property, so they read as null
                // instead of throwing.
                return null;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OututMode"))
            {
                return this.OutputMode;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Brightness"))
            {
                return this.Brightness;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Saturation"))
            {
                return this.Saturation;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Contrast"))
            {
                return this.Contrast;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Chroma"))
            {
                // The Chroma key is backed by the Hue property.
                return this.Hue;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa"))
            {
                // The SoftwareVerPa key returns SoftPath, and UpgradeUboot returns UbootUpdate.
                return this.SoftPath;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UpgradeUboot"))
            {
                return this.UbootUpdate;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Zone"))
            {
                // Returns the compact form that SetString stored, for example "GMT+8", not the
                // nine-character display text.
                return this.TimeZone;
            }
            else
            {
                // Any other key, including the cloud address, user, password and IP keys that
                // SetString accepts, ends here.
                throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
            }
        }

        /// <summary>
        /// Always throws; there are no double-typed columns.
        /// </summary>
        public override void SetDouble(string key, double value)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
        }

        /// <summary>
        /// Always throws; there are no int-typed columns.
        /// </summary>
        public override void SetInt(string key, int value)
        {
            throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
        }

        /// <summary>
        /// Uses the same comparison chain as GetString, and also handles the five keys that only
        /// this method knows.
        /// </summary>
        public override void SetString(string key, string value)
        {
            if (key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName")))
            {
                this.DeviceName = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName"))
            {
                this.VendorName = value;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Language"))
            {
                this.Language = value;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OtherLanguage"))
            {
                this.OtherLanguage = value;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"))
            {
                this.BootLogoFileName = value;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPa"))
            {
                this.BootLogoPath = value;
            }

            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"))
            {
                this.WebLogoFileName = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPa"))
            {
                this.WebLogoPath = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"))
            {
                this.PreviewLogoFileName = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPa"))
            {
                this.PreviewLogoPath = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OututMode"))
            {
                this.OutputMode = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Brightness"))
            {
                this.Brightness = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Saturation"))
            {
                this.Saturation = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Contrast"))
            {
                this.Contrast = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Chroma"))
            {
                this.Hue = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa"))
            {
                this.SoftPath = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UpgradeUboot"))
            {
                this.UbootUpdate = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Zone"))
            {
                // Display text is converted on write; text that is not exactly 9 characters long,
                // such as the compact form that GetString returns, is stored as it is.
                this.TimeZone = value.Length == 9 ? ConvertTimeZone(value) : value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.AppDownloadUrl"))
            {
                // This branch and the four after it set properties that GetString cannot return.
                this.APPDownloadURL = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.CloudAddress"))
            {
                // The CloudAddress key sets CloudDomain, which has no column in DataMap.
                this.CloudDomain = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User"))
            {
                this.Username = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password"))
            {
                this.PIN = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.IPAddress"))
            {
                // Like the other extra keys, IPAddress is not registered in DataMap.
                this.IPAddress = value;
            }
            else if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo")
                || key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo")
                || key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo"))
            {

            }
            else
            {
                // The factory logo keys just above are accepted and ignored; only keys missing
                // from the whole chain throw.
                throw new KernelException(string.Format("【TableModel解包异常】：在【{0}】找不到字段【{1}】", this.GetType().FullName, key));
            }
        }

        /// <summary>
        /// Converts nine-character display text into a short offset form by keeping its first four
        /// characters and rewriting its last five as hours. Examples: "GMT+08:00" becomes "GMT+8",
        /// "GMT+05:30" becomes "GMT+5.5", and "GMT+05:45" becomes "GMT+5.45".
        /// </summary>
        public string ConvertTimeZone(string displayTimeZone)
        {
            if (displayTimeZone.Length != 9)
            {
                // Any other length gives an empty string; SetString only calls this with exactly
                // nine characters.
                return string.Empty;
            }
            string typeZoneStr = displayTimeZone.Substring(0, 4);
            string otherZone = displayTimeZone.Substring(displayTimeZone.Length - 5, 5);
            // Removes a single leading zero, so "08:00" becomes "8:00" while "10:00" stays the
            // same.
            if (otherZone.StartsWith("0"))
            {
                otherZone = otherZone.Remove(0, 1);
            }
            // Only the minute values :00, :30 and :45 are rewritten; "GMT+03:15" comes out as
            // "GMT+3:15".
            otherZone = otherZone.Replace(":00", "").Replace(":30", ".5").Replace(":45", ".45");
            return typeZoneStr + otherZone;
        }
    }
}
