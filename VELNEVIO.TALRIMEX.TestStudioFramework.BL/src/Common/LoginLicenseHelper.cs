/*
 * Verifies a license file and keeps a copy of it for each tool under the application data folder.
 * CheckLicense is the entry point. It checks the stored license.utl with Check, and if that file
 * is missing or fails, it calls SelectLicenseFile. SelectLicenseFile shows LicenseDialog so the
 * user can pick a file, validates it with Check, and copies it over the stored one only when it
 * passes. Check parses the text through LicenseClientHelper, then tests expiry, computer ID and
 * app ID in that order, returning the first failure message. The computer ID comes from GetPcid,
 * applied to the machine info read once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Models;
using Torrolor.LANVATRA.Frame.UserControls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    public class LoginLicenseHelper : Singleton<LoginLicenseHelper>
    {
        /// <summary>
        /// Machine description read once at construction; GetPcid hashes it both for the dialog
        /// display and for the comparison in Check.
        /// </summary>
        private string computerInfo = string.Empty;
        /// <summary>
        /// Remaining-days text set by CheckLicense when fewer than 30 days remain, and cleared
        /// after a renewal that leaves 30 or more.
        /// </summary>
        private string licenseTip = string.Empty;
        public LoginLicenseHelper()
        {
            computerInfo = LoaclMachineHelper.GetComputerInfo();//计算机信息
        }

        /// <summary>
        /// Returns (valid, parsed info, failure message); the message is null on success, and the
        /// info is an empty model when parsing fails. A missing or unreadable file throws from
        /// ReadAllText instead of returning false.
        /// </summary>
        public Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string> Check(string path)
        {
            string license = string.Empty;
            Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel licenseInfo = new Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel();
            license = File.ReadAllText(path);
            Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel> returnTuple = LicenseClientHelper.VerifyLicense(license);
            if (returnTuple.Item1)
                licenseInfo = returnTuple.Item2;
            else
                return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, licenseInfo, "授权文件解析失败");

            // A license whose expiry is now or already past fails; any fraction of a day left
            // still passes.
            if ((licenseInfo.ExpiringDate - DateTime.Now).TotalDays <= 0)
            {
                return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, licenseInfo, "授权已过期");
            }
            else
            {
                // A ComputerID of "FF" skips the machine check; any other value must equal the
                // formatted hash exactly, case included.
                if (!licenseInfo.ComputerID.Equals("FF"))
                {
                    if (!licenseInfo.ComputerID.Equals(GetPcid(computerInfo)))
                    {
                        return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, licenseInfo, "计算机ID校验失败");
                    }
                }
                // The same "FF" skip applies to APPId, and the license value is lowercased before
                // comparing, so either case matches.
                if (!licenseInfo.APPId.Equals("FF"))
                {
                    if (!licenseInfo.APPId.ToLower().Equals("2cbc1c11-baae-4850-bed7-bf7e41f9d2d3"))
                    {
                        return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, licenseInfo, "APPID校验失败");
                    }
                }
                return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(true, licenseInfo, null);
            }
        }

        /// <summary>
        /// Returns (true, chosen path) or (false, cancel message); the chosen path is trimmed and
        /// uppercased.
        /// </summary>
        public Tuple<bool, string> LicenseDialog(string title = null)
        {
            string licenseInfo = string.Empty;
            CommonInputDialog commonInputDialog = new CommonInputDialog(title, "请选择授权文件");

            List<CommonInputWindowModel> commonInputList = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("计算机标识",CommonInputWindowControlType.TextBox,GetPcid(computerInfo),string.Empty, true),
                new CommonInputWindowModel("授权文件",CommonInputWindowControlType.FilePathTextBox,string.Empty,string.Empty,true)
            };

            // The computer ID row is read-only, so the user can copy it but not change it.
            commonInputList[0].IsReadOnly = true;
            commonInputList[1].Filter = "文件|*.utl";

            foreach (var item in commonInputList)
            {
                if (item.Key.Equals("授权文件"))
                    item.Filter = "文件|*.utl";
            }

            commonInputDialog.InitSource(commonInputList, false);
            if (commonInputDialog.ShowDialog() == true)
            {
                // Finds the file row by its label, the same label used to build it above.
                licenseInfo = commonInputDialog.ResultList.Where(x => x.Key.Equals("授权文件")).FirstOrDefault().Value.Trim().ToUpper();
                return new Tuple<bool, string>(true, licenseInfo);
            }
            else
                return new Tuple<bool, string>(false, "用户取消授权！");
        }

        /// <summary>
        /// The stored file is written only after Check succeeds, so an invalid pick leaves any
        /// existing stored license as it was; the copy overwrites the previous one.
        /// </summary>
        public Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string> SelectLicenseFile(string toolName, string title = null)
        {
            string licensePath = PathConstants.AppdataPath + toolName + "\\license.utl";
            Tuple<bool, string> dialogResult = new Tuple<bool, string>(false, string.Empty);

            // dialogResult starts as (false, empty), so if the lambda never assigns it, the result
            // is treated as a cancel.
            this.WPFDispatcherInvoke(() =>
            {
                dialogResult = LicenseDialog(title);
            });

            if (dialogResult.Item1)
            {
                Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string> licenseReturn = Check(dialogResult.Item2);
                if (licenseReturn.Item1)
                {
                    File.Copy(dialogResult.Item2, licensePath, true);
                }
                else
                {
                    return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, null, licenseReturn.Item3);
                }
                return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(true, licenseReturn.Item2, null);
            }
            else
                return new Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string>(false, null, dialogResult.Item2);
        }

        /// <summary>
        /// Example: if the hash is 32 hex characters, inserting at 8, 13, 18 and 23 (each index
        /// counting the dashes already added) gives groups of 8-4-4-4-12, 36 characters in all.
        /// </summary>
        public string GetPcid(string computerInfo)
        {
            string pcid = Singleton<CommonFunctionHelper>.Instance.GetMd5ForString(computerInfo).ToUpper();
            string target = pcid.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
            return target;
        }

        /// <summary>
        /// Returns (true, null) when a valid license is stored or newly selected, otherwise (false,
        /// reason). Any exception, including one from reading the file in Check, becomes a false
        /// result with the exception text appended.
        /// </summary>
        public Tuple<bool, string>  CheckLicense(string toolName)
        {
            string licensePath = PathConstants.AppdataPath + toolName + "\\license.utl";
            try
            {
                Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel licenseInfo = new Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel();
                if (File.Exists(licensePath))
                {
                    var licenseReturn = Check(licensePath);
                    if (licenseReturn.Item1)
                    {
                        licenseInfo = licenseReturn.Item2;
                        // Convert.ToInt32 rounds to the nearest whole number, so 29.6 days becomes
                        // 30 and gets no warning, while 29.4 becomes 29 and does.
                        int day = Convert.ToInt32((licenseInfo.ExpiringDate - DateTime.Now).TotalDays);
                        if (day < 30)
                        {
                            MessageBoxResult result = MessageBoxResult.Cancel;
                            this.WPFDispatcherInvoke(() =>
                            {
                                result = MessageLightDialog.ShowTip(@"提示：您的授权许可证到期日为" + licenseInfo.ExpiringDate.ToLongDateString() + "\r是否立即重新授权？", "提示", MessageBoxButton.OKCancel, false);
                            });
                            if (result == MessageBoxResult.OK)
                            {
                                // The tip is set before renewal so it remains if the user cancels
                                // or picks an invalid file; the stored license still counts as
                                // valid and the method returns true.
                                licenseTip = string.Format("授权许可剩余{0}天", day);
                                var returnTuple = SelectLicenseFile(toolName);
                                if (returnTuple.Item1)
                                {
                                    day = Convert.ToInt32((returnTuple.Item2.ExpiringDate - DateTime.Now).TotalDays);

                                    if (day < 30)
                                        licenseTip = string.Format("授权许可剩余{0}天", day);
                                    else
                                        licenseTip = string.Empty;
                                }
                            }
                        }                        
                    }
                    else
                    {
                        // The stored file failed Check, so the user must supply a valid one or the
                        // method fails with SelectLicenseFile's message.
                        var returnTuple = SelectLicenseFile(toolName);
                        if (!returnTuple.Item1)
                            return new Tuple<bool, string>(false, returnTuple.Item3);
                        else
                        {
                            int day = Convert.ToInt32((returnTuple.Item2.ExpiringDate - DateTime.Now).TotalDays);
                            if (day < 30)
                                licenseTip = string.Format("授权许可剩余{0}天", day);
                        }
                    }
                }
                else
                {
                    // No stored file exists yet, so selection is required, with the same success
                    // and failure handling as an invalid stored file.
                    var returnTuple = SelectLicenseFile(toolName);
                    if (!returnTuple.Item1)
                        return new Tuple<bool, string>(false, returnTuple.Item3);
                    else
                    {
                        int day = Convert.ToInt32((returnTuple.Item2.ExpiringDate - DateTime.Now).TotalDays);
                        if (day < 30)
                            licenseTip = string.Format("授权许可剩余{0}天", day);
                    }
                }
                return new Tuple<bool, string>(true, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, "授权文件解析异常，请重新授权！\r" + ex.ToString());
            }
        }
    }
}
