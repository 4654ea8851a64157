/*
 * Reads and writes one device's LAPI settings over HTTP: image scene, exposure, video streams,
 * video mode, network interfaces and OSD. Each method reports failure through a ResultModel rather
 * than by throwing. Every method builds a URL from the stored IP and calls WebApiFunc.Request with
 * the stored user name and password. It then deserializes the reply body into Root<T> and calls
 * SetData when Response.StatusCode is 0, or SetError with StatusString otherwise. Getters read
 * Data as the settings type; setters PUT the object's ToJson() text and read Data as a string.
 * GetWholeNetInfo also retries on a second path, and any exception, including a null root or
 * Response, ends in SetError with the exception message.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 软件参数
    /// </summary>
    public class SWFuncSet
    {
        private string _strIP;
        /// <summary>
        /// Built from the same IP in both constructors; among the methods here only
        /// SetImageScenceAsync calls it.
        /// </summary>
        private VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions.CapabilityFunctionHelper _functionHelper;
        private string _userName = string.Empty;
        private string _pwd = string.Empty;
        /// <summary>
        /// Same setup as the three-argument constructor except that the login is fixed to the admin
        /// user name and a built-in password; use the other constructor whenever the device has
        /// different credentials.
        /// </summary>
        public SWFuncSet(string ip)
        {
            _strIP = ip;
            _functionHelper = new VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions.CapabilityFunctionHelper(ip);
            _userName = "admin";
            _pwd = "<device-password>";
        }

        /// <summary>
        /// The credentials are stored as given and passed unchanged to every WebApiFunc.Request
        /// call, so nothing validates them until the first request is made.
        /// </summary>
        public SWFuncSet(string ip, string userName, string pwd )
        {
            _strIP = ip;
            _functionHelper = new VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions.CapabilityFunctionHelper(ip);
            _userName = userName;
            _pwd = pwd;
        }

        #region 色彩增强

        /// <summary>
        /// 获取图像场景信息
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ResultModel<ImageScenceInfo> GetImageScence(int index)
        {
            // Every getter starts from an empty ResultModel and fills it through SetData on status
            // 0, or through SetError on any other status or on an exception.
            ResultModel<ImageScenceInfo> result = new ResultModel<ImageScenceInfo>();
            string inputString = string.Empty;    
            try
            {
                HttpClient httpClient = new HttpClient();
                // The index goes straight into the query string on channel 0, so index 2 yields a
                // request path ending in /Channel/0/Image/Scene?index=2; no range check happens on
                // this side.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Scene?index={1}", _strIP, index);
                // The return value is the reply body that gets parsed; the out argument is
                // collected into inputString and not read afterwards.
                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "",
                    "application/x-www-form-urlencoded", out inputString);
                Root<ImageScenceInfo> imageScenceInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<ImageScenceInfo>>(strHTML);
                // Status 0 is treated as success; any other code puts the device's StatusString
                // into the error. If the parsed root or its Response is null, this read throws and
                // the catch below turns it into an error message.
                if (imageScenceInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData( imageScenceInfoRoot.Response.Data);
                }
                else
                    result.SetError( imageScenceInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                // Transport failures, JSON parse failures and null-reference failures from a
                // missing Response all end here as ex.Message; nothing propagates to the caller.
                result.SetError(ex.Message);
            }

            // Callers always receive a ResultModel and must check it instead of catching
            // exceptions.
            return result;
        }

        /// <summary>
        /// 修改图像场景信息
        /// </summary>
        /// <param name="imageScenceInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetImageScenceAsync(ImageScenceInfo imageScenceInfo)
        { string strHTML = string.Empty; string inputString = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                string pathString = _functionHelper.GetImageSceneCapability();
                HttpClient httpClient = new HttpClient();
                
                // The write always targets scene index 0, even if a different index was read with
                // GetImageScence.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Scene?index=0",_strIP);
                // The body is the scene object's ToJson() text, sent with the form-urlencoded
                // content type that all setters here use except SetNetworkInterfaceInfoAsync.
                strHTML = WebApiFunc.Request(url, _userName, _pwd, "PUT", imageScenceInfo.ToJson(),
                    "application/x-www-form-urlencoded", out inputString);
                // Setters deserialize Data as a string, so on success the result carries whatever
                // text the device returns in Data rather than a settings object.
                Root<string> imageScenceInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<string>>(strHTML);
                if (imageScenceInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(imageScenceInfoRoot.Response.Data);
                }
                else
                    result.SetError(imageScenceInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 曝光

        /// <summary>
        /// 获取曝光信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<ExposureInfo> GetExposureInfoAsync()
        {
            string strHTML = string.Empty;
            // The result is typed ExposureInfo, the same type SetMeteringAsync sends.
            ResultModel<ExposureInfo> result = new ResultModel<ExposureInfo>();
            try
            {
                HttpClient httpClient = new HttpClient();
                // Exposure reads and writes both use this path, which lacks the V1.0 segment found
                // in most other endpoints of this class.
                string url = string.Format("http://{0}/LAPI/Image/Advanced/Exposure/Video", _strIP);
                // Here the out argument is strHTML and the parsed return value is strHtml; the
                // names differ only by case, so keep them apart when editing.
                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "GET", "",
                    "application/x-www-form-urlencoded", out strHTML);
                Root<ExposureInfo> exposureInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<ExposureInfo>>(strHtml);
                if (exposureInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(exposureInfoRoot.Response.Data);
                }
                else
                    result.SetError(exposureInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 获取测光信息
        /// </summary>
        /// <param name="exposureInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetMeteringAsync(ExposureInfo exposureInfo)
        {
            string strHTML = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                HttpClient httpClient = new HttpClient();
                // Same path as GetExposureInfoAsync, so an ExposureInfo returned there can be
                // changed and sent back here in one PUT.
                string url = string.Format("http://{0}/LAPI/Image/Advanced/Exposure/Video", _strIP);

                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "PUT", exposureInfo.ToJson(),
                    "application/x-www-form-urlencoded", out strHTML);
                // A non-zero StatusCode here reports the write as failed, with StatusString as the
                // error text.
                Root<string> exposureInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<string>>(strHtml);
                if (exposureInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(exposureInfoRoot.Response.Data);
                }
                else
                    result.SetError(exposureInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 视频流

        /// <summary>
        /// 获取视频流信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoStreamInfoList> GetVideoStreamInfoList()
        {
            ResultModel<VideoStreamInfoList> result = new ResultModel<VideoStreamInfoList>();
            string inputString = string.Empty;       
            try
            {
                HttpClient httpClient = new HttpClient();
                // Channel 0's stream details come back as one VideoStreamInfoList in a single GET.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/Video/Streams/DetailInfos", _strIP);

                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "",   "application/x-www-form-urlencoded", out inputString);
                
                // If a status-0 reply carries no Data, SetData receives null.
                Root<VideoStreamInfoList> videoStreamInfoListRoot =ObjectExtensions.JsonDeserializeObject<Root<VideoStreamInfoList>>(strHTML);
                if (videoStreamInfoListRoot.Response.StatusCode == 0)
                {
                    result.SetData(videoStreamInfoListRoot.Response.Data);
                }
                else
                    result.SetError(  videoStreamInfoListRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError( ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置视频流信息
        /// </summary>
        /// <param name="videoStreamInfoList"></param>
        /// <returns></returns>
        public ResultModel<string> SetVideoStreamInfoAsync(VideoStreamInfoList videoStreamInfoList)
        {
            string strHTML = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                HttpClient httpClient = new HttpClient();
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/Video/Streams/DetailInfos", _strIP);

                // The whole list is serialized with ToJson() and written, in one PUT, to the same
                // DetailInfos path that GetVideoStreamInfoList reads.
                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "PUT", videoStreamInfoList.ToJson(),
                    "application/x-www-form-urlencoded", out strHTML);
                Root<string> videoStreamInfoListRoot = ObjectExtensions.JsonDeserializeObject<Root<string>>(strHtml);
                if (videoStreamInfoListRoot.Response.StatusCode == 0)
                {
                    result.SetData(videoStreamInfoListRoot.Response.Data);
                }
                else
                    result.SetError(videoStreamInfoListRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        #endregion

        #region 视频模式

        /// <summary>
        /// 获取视频模式信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoModeInfo> GetVideoModeInfo()
        {
            ResultModel<VideoModeInfo> result = new ResultModel<VideoModeInfo>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                // Reads channel 0's video mode; SetVideoModeInfoAsync writes the same path.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/Video/Mode", _strIP);

                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "",  "application/x-www-form-urlencoded", out inputString);
                Root<VideoModeInfo> videoModeInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<VideoModeInfo>>(strHTML);
                if (videoModeInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(videoModeInfoRoot.Response.Data);
                }
                else
                    result.SetError(videoModeInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        ///认证模式获取视频模式信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoModeInfo> GetVideoModeInfoAuth()
        {
            ResultModel<VideoModeInfo> result = new ResultModel<VideoModeInfo>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                // Uses the same Video/Mode path as GetVideoModeInfo and returns the same result
                // shape.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/Video/Mode", _strIP);
                CredentialCache myCrein = new CredentialCache();
                myCrein.Add(new Uri(url), "Digest", new NetworkCredential(_userName, _pwd));
                myCrein.Add(new Uri(url), "Basic", new NetworkCredential(_userName, _pwd));

                // The request itself is the same as the one in GetVideoModeInfo, with the stored
                // user name and password handed to WebApiFunc.Request.
                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "", "application/x-www-form-urlencoded", out inputString);

                Root<VideoModeInfo> videoModeInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<VideoModeInfo>>(strHTML);
                if (videoModeInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(videoModeInfoRoot.Response.Data);
                }
                else
                    result.SetError(videoModeInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置视频模式信息
        /// </summary>
        /// <param name="videoModeInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetVideoModeInfoAsync(VideoModeInfo videoModeInfo)
        {
            string strHTML = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            
            try
            {
                HttpClient httpClient = new HttpClient();
                // Writes the mode object to the path GetVideoModeInfo reads; the body is
                // VideoModeInfo.ToJson().
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/Video/Mode", _strIP);

                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "PUT", videoModeInfo.ToJson(),  "application/x-www-form-urlencoded", out strHTML);
                Root<string> videoModeInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<string>>(strHtml);
                if (videoModeInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData( videoModeInfoRoot.Response.Data);
                }
                else
                    result.SetError(  videoModeInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }
            return result;
        }
        #endregion

        #region 网络接口

        /// <summary>
        /// 获取网络接口信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<NetworkInterfaceInfo> GetNetworkInterfaceInfo()
        {
            string strHTML = string.Empty;
            ResultModel<NetworkInterfaceInfo> result = new ResultModel<NetworkInterfaceInfo>();
            string inputString = string.Empty; 
            try
            {
                HttpClient httpClient = new HttpClient();
                // Only interface 1 is read; SetNetworkInterfaceInfoAsync writes the same fixed
                // path.
                string url = string.Format("http://{0}/LAPI/V1.0/Network/Interfaces/1", _strIP);

                // The parsed body is the return value strHtml, not the out argument strHTML.
                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "GET", "",   "application/x-www-form-urlencoded", out strHTML);
                Root<NetworkInterfaceInfo> networkInterfaceInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<NetworkInterfaceInfo>>(strHtml);
                if (networkInterfaceInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(networkInterfaceInfoRoot.Response.Data);
                }
                else
                    result.SetError(networkInterfaceInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 设置网络接口
        /// </summary>
        /// <param name="networkInterfaceInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetNetworkInterfaceInfoAsync(NetworkInterfaceInfo networkInterfaceInfo)
        {
            string strHTML = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                HttpClient httpClient = new HttpClient();
                string url = string.Format("http://{0}/LAPI/V1.0/Network/Interfaces/1", _strIP);

                // This is the only PUT in the class that declares application/json as its content
                // type; the body is still the object's ToJson() text.
                string strHtml = WebApiFunc.Request(url, _userName, _pwd, "PUT", networkInterfaceInfo.ToJson(), "application/json", out strHTML);
                Root<string> networkInterfaceInfoRoot = new Root<string>();
                  networkInterfaceInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<string>>(strHtml);
                if (networkInterfaceInfoRoot.Response.StatusCode == 0)
                {
                    // On status 0 only the device's Data text is stored; the interface settings
                    // that were sent are not copied into the result.
                    result.SetData( networkInterfaceInfoRoot.Response.Data);
                }
                else
                    result.SetError(networkInterfaceInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(  ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 获取网络配置
        /// </summary>
        /// <returns></returns>
        public ResultModel<WholeNet> GetWholeNetInfo()
        {
            ResultModel<WholeNet> result = new ResultModel<WholeNet>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                string url = string.Format("http://{0}/LAPI/V1.0/Network/WholeNet", _strIP);

                // Both attempts below use the same credentials and the same empty GET body.
                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "", "application/x-www-form-urlencoded", out inputString);

                Root<WholeNet> wholeNetRoot =  ObjectExtensions.JsonDeserializeObject<Root<WholeNet>>(strHTML);
                // Status 0 on the V1.0 path ends the method; any other status triggers exactly one
                // retry below, while an exception on this first request goes straight to the catch
                // without a retry.
                if (wholeNetRoot.Response.StatusCode == 0)
                {
                    result.SetData(wholeNetRoot.Response.Data);
                }
                else
                {

                    // The retry asks for the same resource on the path without V1.0; if it also
                    // fails, only this second reply's StatusString is reported, and the first
                    // reply's status is lost.
                    url = string.Format("http://{0}/LAPI/Network/WholeNet", _strIP);

                    strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "", "application/x-www-form-urlencoded", out inputString);

                    // wholeNetRoot and strHTML are reused, so the retry's reply fully replaces the
                    // first one.
                    wholeNetRoot = ObjectExtensions.JsonDeserializeObject<Root<WholeNet>>(strHTML);
                    if (wholeNetRoot.Response.StatusCode == 0)
                    {
                        result.SetData(wholeNetRoot.Response.Data);
                    }
                    else
                        result.SetError(wholeNetRoot.Response.StatusString);
                }
                      
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取多网接口信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<AllNet> GetAllNetInfo()
        {
            ResultModel<AllNet> result = new ResultModel<AllNet>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                // Unlike GetWholeNetInfo, a non-zero status here is reported at once without
                // trying another path.
                string url = string.Format("http://{0}/LAPI/V1.0/Network/ALLNet", _strIP);

                string strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "", "application/x-www-form-urlencoded", out inputString);

                Root<AllNet> allNetInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<AllNet>>(strHTML);
                if (allNetInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(allNetInfoRoot.Response.Data);
                }
                else
                {
                  

                    result.SetError(allNetInfoRoot.Response.StatusString);
                }

            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        #endregion

        #region OSD区域配置

        /// <summary>
        /// 获取osd样式信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<OSDStyleInfo> GetOSDStyleInfo()
        {
            string strHTML = string.Empty;
            ResultModel<OSDStyleInfo> result = new ResultModel<OSDStyleInfo>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                // Reads channel 0's OSD style with the same parse and status handling as the other
                // getters.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/OSDStyle", _strIP);

                strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "",  "application/x-www-form-urlencoded", out inputString);

                Root<OSDStyleInfo> videoModeInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<OSDStyleInfo>>(strHTML);
                if (videoModeInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData( videoModeInfoRoot.Response.Data);
                }
                else
                    result.SetError( videoModeInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(  ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取osd区域信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<OSDAreaInfo> GetOSDAreaInfo()
        {
            string strHTML = string.Empty;
            ResultModel<OSDAreaInfo> result = new ResultModel<OSDAreaInfo>();
            
            string inputString = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                // Reads only OSD entry 0 of channel 0; any other entry needs a different index in
                // the path.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/OSD/0", _strIP);

                strHTML = WebApiFunc.Request(url, _userName, _pwd, "GET", "",  "application/x-www-form-urlencoded", out inputString);

                Root<OSDAreaInfo> videoModeInfoRoot = ObjectExtensions.JsonDeserializeObject<Root<OSDAreaInfo>>(strHTML);
                if (videoModeInfoRoot.Response.StatusCode == 0)
                {
                    result.SetData(videoModeInfoRoot.Response.Data);
                }
                else
                    result.SetError(videoModeInfoRoot.Response.StatusString);
            }
            catch (Exception ex)
            {

                result.SetError(ex.Message);
            }

            return result;
        }

        #endregion

    }
}
