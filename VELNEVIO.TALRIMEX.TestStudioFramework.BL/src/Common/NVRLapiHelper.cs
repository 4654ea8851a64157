using System;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// NVR的LAPI接口：设备信息、定制文件导入、恢复出厂、私有升级（建任务→按任务上传固件→查进度）
    /// </summary>
    public class NVRLapiHelper
    {
        /// <summary>
        /// ip,可以是域名或ip地址
        /// </summary>
        private string _strIP;

        private string _userName = string.Empty;

        private string _pwd = string.Empty;

        public NVRLapiHelper(string ip, string userName, string pwd)
        {
            this._strIP = ip;
            this._userName = userName;
            this._pwd = pwd;
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        public ResultModel<DeviceInfo> GetDeviceInfo()
        {
            return Request<DeviceInfo>("GET", "/LAPI/V1.0/System/DeviceInfo", "");
        }

        /// <summary>
        /// 导入定制文件（带SN的MD5头，同IPC的定制配置导入）
        /// </summary>
        public ResultModel<object> CustomizeCfg(string path, string sn)
        {
            // A new IPCLapiHelper is built on each call with this instance's address and
            // credentials, so the NVR import takes the IPC import path unchanged.
            return new IPCLapiHelper(_strIP, _userName, _pwd).ImportConfigurationFileWithMD5(path, sn);
        }

        /// <summary>
        /// 恢复出厂
        /// </summary>
        public ResultModel<object> FactoryReset(FactoryResetInfo factoryResetInfo)
        {
            return Request<object>("PUT", "/LAPI/V1.0/System/FactoryReset", factoryResetInfo.ToJson());
        }

        /// <summary>
        /// 创建升级任务，返回任务ID（设备未给出Data时取新建资源的 CreatedID）
        /// </summary>
        public ResultModel<UpgradeTask> PrivateUpgrade(UpgradeInfo upgradeInfo)
        {
            ResultModel<UpgradeTask> result = new ResultModel<UpgradeTask>();
            try
            {
                string sContent;
                string strReturn = WebApiFunc.Request(Url("/LAPI/V1.0/System/Private/Upgrade"), _userName, _pwd,
                    "POST", upgradeInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);
                Root<UpgradeTask> root = ObjectExtensions.JsonDeserializeObject<Root<UpgradeTask>>(strReturn);
                // Unlike Parse, this has no empty-body check, so an empty reply still goes to the
                // deserializer; a null root or missing Response reports the out value sContent.
                if (root == null || root.Response == null)
                    result.SetError(sContent);
                else if (root.Response.StatusCode != 0)
                    result.SetError(root.Response.StatusString);
                else
                    result.SetData(root.Response.Data ?? new UpgradeTask { UpgradeTaskID = root.Response.CreatedID });
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 上传升级固件到指定升级任务
        /// </summary>
        public ResultModel<object> PrivateUploadFirmware(string path, int upgradeTaskID)
        {
            ResultModel<object> result = new ResultModel<object>();
            try
            {
                string sContent;
                // upgradeTaskID is expected to be the ID returned by PrivateUpgrade; for ID 5 the
                // path is /LAPI/V1.0/System/Private/Upgrade/5/Firmware.
                string strReturn = WebApiFunc.PostRequest(Url(string.Format("/LAPI/V1.0/System/Private/Upgrade/{0}/Firmware", upgradeTaskID)), _userName, _pwd, path, out sContent);
                return Parse<object>(strReturn, sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 升级进度
        /// </summary>
        public ResultModel<UpgradeStatus> UpgradeStatus()
        {
            return Request<UpgradeStatus>("GET", "/LAPI/V1.0/System/Private/UpgradeStatus", "");
        }

        private string Url(string path)
        {
            return string.Format("http://{0}{1}", _strIP, path);
        }

        private ResultModel<T> Request<T>(string method, string path, string content) where T : class
        {
            ResultModel<T> result = new ResultModel<T>();
            try
            {
                string sContent;
                string strReturn = WebApiFunc.Request(Url(path), _userName, _pwd, method, content, "application/x-www-form-urlencoded", out sContent);
                // Exceptions from the request and from Parse both land in the catch, so callers
                // get an error result instead of a throw.
                return Parse<T>(strReturn, sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }

        private static ResultModel<T> Parse<T>(string strReturn, string sContent) where T : class
        {
            ResultModel<T> result = new ResultModel<T>();
            // An empty body is not deserialized and is treated like an unparsable one, so the
            // error text comes from sContent.
            Root<T> root = string.IsNullOrEmpty(strReturn) ? null : ObjectExtensions.JsonDeserializeObject<Root<T>>(strReturn);
            if (root == null || root.Response == null)
                result.SetError(sContent);
            else if (root.Response.StatusCode != 0)
                result.SetError(root.Response.StatusString);
            else
                result.SetData(root.Response.Data);
            return result;
        }
    }
}
