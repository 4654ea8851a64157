/*
 * Loads a license JSON file, checks it against the app name, this machine's hardware ID and its
 * end date, and records whether customer customization is enabled. LoadLicense must run first: it
 * fills the license model and the two local item lists that FreshInputWindowModel and
 * CheckLocalFile later read. FreshInputWindowModel drops licensed items that the local item files
 * do not know about. CheckLocalFile drops enabled config entries that the license does not cover.
 * Both return messages or keys describing what they removed.
 */
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm.Native;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Windows;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// State is held in properties, so the outcome of a LoadLicense call persists for later checks
    /// on the same instance.
    /// </summary>
    public class LicenseCache:Singleton<LicenseCache>
    {
        /// <summary>
        /// 授权文件路径
        /// </summary>
        public string LicensePath { get; } = PathConstants.AppdataPath + @"CommonModuleCustomTool\common-ipc-license.utl";

        /// <summary>
        /// 授权文件模型
        /// </summary>
        public LicenseModel LicenseModel { get; private set; }

        /// <summary>
        /// 是否加载License
        /// </summary>
        public bool UseLicense { get; set; }

        /// <summary>
        /// 通用配置默认项目列表
        /// </summary>
        public List<CommonInputWindowModel> CommonConfigModel { get; private set; }

        /// <summary>
        /// 软件配置默认项目列表
        /// </summary>
        public List<CommonInputWindowModel> SoftwareCfgModel { get; private set; }

        /// <summary>
        /// 获取本机硬件ID
        /// </summary>
        public string PcHardId { get; } = LoaclMachineHelper.GetHardInfo();

        /// <summary>
        /// 载入授权文件
        /// </summary>
        /// <param name="path">授权文件的路径</param>
        /// <returns>返回元组，【是否加载成功】True|False,【返回的提示信息】后台返回的相关信息为例如异常信息</returns>
        public Tuple<bool, string> LoadLicense(string path)
        {
            // The data folder is created even when the license file turns out to be missing.
            var dataPath = PathConstants.AppdataPath + "CommonModuleCustomTool";
            if( !Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            string returnMes = string.Empty;
            // On a missing file, LicenseModel and the local item lists keep whatever values an
            // earlier call left.
            if (!File.Exists(path))
            {
                UseLicense = false;
                returnMes = "【警告】License文件不存在，客户定制功能已禁用！";
            }
            else
            {
                // 加载授权文件
                CommonConfigModel = Singleton<FunctionHelper>.Instance.LoadCorrectedCommonInputWindowModel(PathConstants.UserConfigPath + "\\DeviceInfo\\CommonInputWindow.json");
                // The local item lists are loaded before the license is parsed, so the null check
                // on them below reflects these reads.
                SoftwareCfgModel = Singleton<FunctionHelper>.Instance.LoadCorrectedCommonInputWindowModel(PathConstants.UserConfigPath + "\\DeviceInfo\\IPCConfigInputWindow.json");


                var jsonFileResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<LicenseModel>(path, true, true);
                if (jsonFileResult.Item1)
                {
                    LicenseModel = jsonFileResult.Item2;
                    // Checks run in a fixed order and the first failure sets the message; for
                    // example, a wrong App name is reported even if the license has also expired.
                    if(LicenseModel == null || string.IsNullOrEmpty(LicenseModel.App) || LicenseModel.SoftwareCfgModel == null || LicenseModel.CommonConfigModel == null)
                    {
                        UseLicense = false;
                        returnMes = "【警告】License授权文件内容异常，客户定制功能已禁用！";
                    }
                    else if (!LicenseModel.App.Equals("CommonModuleCustomTool"))
                    {
                        UseLicense = false;
                        returnMes = "【警告】License授权文件不适用于本模块，客户定制功能已禁用！";
                    }
                    else if (CommonConfigModel == null || SoftwareCfgModel == null)
                    {
                        UseLicense = false;
                        returnMes = "【警告】本地能力集文件异常，客户定制功能已禁用！";
                    }
                    else if (!LicenseModel.HardID.Equals(PcHardId) && LicenseModel.SpecialLicense)
                    {
                        UseLicense = false;
                        returnMes = "【警告】License授权文件绑定的计算机和本机不符，客户定制功能已禁用！";
                    }
                    else if (LicenseModel.EndDate.Subtract(DateTime.Now).Days <=0)
                    {
                        UseLicense = false;
                        returnMes = "【警告】License授权已经超出有效期，客户定制功能已禁用！";
                    }
                    else
                    {
                        UseLicense = true;
                        returnMes = $"【通知】License授权已经加载成功！客户定制功能已启用！剩余有效天数为：{ LicenseModel.EndDate.Subtract(DateTime.Now).Days}天";
                    }
                }
                else
                {
                    UseLicense = false;
                    returnMes = "【警告】License文件读取异常，客户定制功能已禁用！";
                }
            }
            // The boolean in the tuple always mirrors UseLicense as just set.
            return new Tuple<bool, string>(UseLicense, returnMes);

        }

        /// <summary>
        /// 前端输入界面初始化，将项目模板中不支持的项目删除
        /// </summary>
        /// <returns></returns>
        public List<string> FreshInputWindowModel()
        {
            // This requires a prior successful load, because LicenseModel and the local lists are
            // dereferenced without checks.
            List<string> log = new List<string>();

            // 无项目校验
            List<CommonInputWindowModel> tempConfig = new List<CommonInputWindowModel>();
            // Keys to drop are collected first and removed in a second loop, because removing from
            // a list while enumerating it with foreach throws.
            foreach (var item in LicenseModel.CommonConfigModel)
            {
                if(CommonConfigModel.Where(x=>x.Key.Equals(item.Key)).Count() == 0)
                {
                    tempConfig.Add(item);
                }
            }
            foreach (var item in tempConfig)
            {
                // Each pass removes only the first entry with that key; a key listed twice in the
                // license is collected twice, so both copies end up removed.
                var index = LicenseModel.CommonConfigModel.Where(x=>x.Key.Equals(item.Key)).FirstOrDefault();
                if(index !=null)
                {
                    LicenseModel.CommonConfigModel.Remove(index);
                    log.Add($"【警告】本软件版本不支持[基础信息定制-{index.GroupKey}-{index.Key}]定制，该项目已禁用，请升级软件版本以支持！");
                }
            }

            // 软件能力
            List<CommonInputWindowModel> tempSoft = new List<CommonInputWindowModel>();
            foreach (var item in LicenseModel.SoftwareCfgModel)
            {
                if (SoftwareCfgModel.Where(x => x.Key.Equals(item.Key)).Count() == 0)
                {
                    tempSoft.Add(item);
                }
            }
            foreach (var item in tempSoft)
            {
                var index = LicenseModel.SoftwareCfgModel.Where(x => x.Key.Equals(item.Key)).FirstOrDefault();
                if (index != null)
                {
                    LicenseModel.SoftwareCfgModel.Remove(index);
                    log.Add($"【警告】本软件版本不支持[软件能力定制-{index.GroupKey}-{index.Key}]定制，该项目已禁用，请升级软件版本以支持！");
                }
            }

            return log;
        }

        /// <summary>
        /// 检查本地化的json文件，只有license中的Key存在才会继续执行
        /// </summary>
        /// <param name="configModel">json文件</param>
        /// <returns></returns>
        public List<string> CheckLocalFile(List<ConfigModel> configModel)
        {
            List<string> log = new List<string>();
            List<ConfigModel> tempConfig = new List<ConfigModel>();
            // 授权未生效（无文件、过期、非本机等）时，所有启用的定制项目都不被支持
            bool licensed = UseLicense && LicenseModel != null;
            foreach (var item in configModel)
            {
                // Disabled entries are never removed, whatever the license says.
                if(item.IsEnable == false)
                {
                    continue;
                }
                // && binds tighter than ||, so an enabled entry is dropped when there is no
                // license, or when its key is in neither licensed list.
                if(!licensed || LicenseModel.CommonConfigModel.Where(x=>x.Key.Equals(item.Key)).Count() == 0 &&
                    LicenseModel.SoftwareCfgModel.Where(x => x.Key.Equals(item.Key)).Count() == 0)
                {
                    tempConfig.Add(item);
                }
            }
            foreach (var item in tempConfig)
            {
                var temp = configModel.Where(x => x.Key.Equals(item.Key)).FirstOrDefault();
                if(temp !=null)
                {
                    // This changes the caller's list in place; the returned log holds only the
                    // keys that were removed.
                    configModel.Remove(temp);
                    log.Add(temp.Key);
                }
            }
            return log;
        }
    }

    /// <summary>
    /// 授权文件
    /// </summary>
    public class LicenseModel
    {
        /// <summary>
        /// 授权客户名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 适用模块
        /// </summary>
        public string App { get; set; }
        /// <summary>
        /// 硬件ID
        /// </summary>
        public string HardID { get; set; }
        /// <summary>
        /// 该License是否特殊，若特殊，则只能在指定计算机编辑
        /// </summary>
        public bool SpecialLicense { get; set; }
        /// <summary>
        /// 授权时间
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// 授权开始时间
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// 通用配置项目
        /// </summary>
        public List<CommonInputWindowModel> CommonConfigModel { get; set; }
        /// <summary>
        /// 软件能力项目
        /// </summary>
        public List<CommonInputWindowModel> SoftwareCfgModel { get; set; }
    }
}
