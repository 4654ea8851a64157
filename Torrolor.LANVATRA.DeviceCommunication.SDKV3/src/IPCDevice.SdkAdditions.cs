/*
 * Extends the IPCDevice partial class with camera settings calls over the device's HTTP LAPI, and
 * with live preview and snapshot control through the native NETDEVSDK. Most getters and setters
 * follow one pattern. They build a URL from _strIP and send a GET, or a PUT with the model
 * serialized to JSON, through WebApiFunc.Request with the stored credentials. They then
 * deserialize the reply into a Root<T> envelope and map StatusCode 0 to SetData and any other code
 * to SetError. Exceptions raised inside each try block become error results instead of reaching
 * the caller. The preview methods keep one native play handle per sensor, m_lpRealHandle_1 and
 * m_lpRealHandle_2. StartRealPlay opens it, LocalSnapShot needs it open, and StopRealPlay releases
 * it.
 */
using System;
using System.Web;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Runtime.ExceptionServices;
using System.Security;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;


using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice : IIPCDevice
    {
        #region 操作作IPC新增接口（SDK）

        /// <summary>
        /// 聚焦统计数据
        /// </summary>
        /// <returns></returns>
        public ResultModel<FocusStatisticsModel> GetFocusStatisticsModel()
        {
           
            // getResult receives the raw text returned by WebApiFunc.Request; this same text is
            // both deserialized and echoed to the output sink, so what the operator sees is
            // exactly what was parsed.
            string getResult = string.Empty;
            string error = string.Empty;

            // The result model is created before the try block so that the catch block can still
            // fill in an error and return it.
            ResultModel<FocusStatisticsModel> deviceResult = new ResultModel<FocusStatisticsModel>();
            try
            {
                // The ?. operator skips every log line when _outputmsg is null, so these methods
                // still work without an output sink; the opening banner pairs with the closing
                // banner below, which the exception path never prints.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Channel 0 is fixed in the path, so this reads only that channel's focus
                // statistics whatever the device has.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/FocusStatistics", _strIP);
                // A GET carries no body, hence the empty data string; the same sink is passed
                // along so the request helper receives it too.
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                // The reply is unwrapped from a Root envelope; if the deserialized object or its
                // Response were null, the member access on the next lines would throw and the
                // catch block would turn it into an error result.
                var result = getResult.JsonDeserializeObject<Root<FocusStatisticsModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // StatusCode 0 is the only value treated as success: a reply with StatusCode 0
                // copies Response.Data into the result, while one with StatusCode 5, for example,
                // leaves Data unset and records StatusString as the error.
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    // The failing reply is printed in red instead of black, so a failure stands
                    // out in the same dialog that shows successful replies.
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                // Getters report only e.Message, while the setters in this region report
                // e.ToString(), which also carries the exception type and stack trace.
                deviceResult.SetError(e.Message);
                // LogError records the full exception besides the short text placed in the result.
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 进行自动聚焦
        /// 
        /// </summary>
        /// <param name="focusStatisticsModel"></param>
        /// <returns></returns>
        public ResultModel<string> SetFocusStatisticsModel(FocusStatisticsModel focusStatisticsModel)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            string setResult = string.Empty;
            string error = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/FocusStatistics", _strIP);
                // The caller's model is serialized as the PUT body, so every property it carries
                // is sent, including any left at default values.
                string Data = focusStatisticsModel.ToJson();
                // The PUT goes to the same URL the getter reads, so a model fetched with
                // GetFocusStatisticsModel can be modified and written back.
                setResult = WebApiFunc.Request(URL, _userName, _pwd, "PUT", Data, contentType, out error, _outputmsg);
                var result = new Root<string>();
                // Setter replies are deserialized with a string payload, so whatever Data the
                // device returns is passed through as text via SetData.
                result = setResult.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;

            }
            catch (Exception e)
            {
                // e.ToString() puts the exception type, message and stack trace into the error
                // text, which can be long when shown to a user.
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 区域聚焦统计数据
        /// </summary>
        /// <returns></returns>
        public ResultModel<AreaFocusModel> GetAreaFocusModel()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<AreaFocusModel> deviceResult = new ResultModel<AreaFocusModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // AreaFocusStat is a separate resource from FocusStatistics on the same channel 0,
                // with its own AreaFocusModel shape.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/AreaFocusStat", _strIP);
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                var result = getResult.JsonDeserializeObject<Root<AreaFocusModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);

                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.Message);
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 设置补光模式
        /// </summary>
        /// <param name="brushMode"></param>
        /// <returns></returns>
        public ResultModel<string> SetBrushMode(BrushMode brushMode)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            string setResult = string.Empty;
            string error = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This path sits under /Demo/Equipment and has no Channels segment, so unlike the
                // image settings it is not tied to a channel number.
                string URL = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/Brush", _strIP);
                // BrushMode is sent as the whole PUT body; there is no read-back call in this
                // region to confirm the mode after the write.
                string Data = brushMode.ToJson();
                setResult = WebApiFunc.Request(URL, _userName, _pwd, "PUT", Data, contentType, out error, _outputmsg);
                var result = new Root<string>();
                result = setResult.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 获取色温补偿或红温补偿
        /// </summary>
        /// <returns></returns>
        public ResultModel<IlluminationInfo> GetIllumination()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<IlluminationInfo> deviceResult = new ResultModel<IlluminationInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Illumination is read from channel 0 like the other image settings; only a getter
                // exists here, so the value is read-only through this class.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/Illumination", _strIP);
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                var result = getResult.JsonDeserializeObject<Root<IlluminationInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                  

                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.Message);
                LogError(e);
                return deviceResult;
            }
        }



        /// <summary>
        /// 获取黑体信息，注意：此方法新V3.0.5.X版本使用
        /// </summary>
        /// <returns></returns>
        public ResultModel<BlackBodyNew> GetBlackBodyNew()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<BlackBodyNew> deviceResult = new ResultModel<BlackBodyNew>();
            try
            {
                // The black body resource lives on channel 2 under the temperature detection alarm
                // path, unlike the channel 0 image calls above.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/BlackBody", _strIP);
                // Passing null instead of _outputmsg and omitting the banner and reply lines means
                // nothing is printed for this call; the caller only sees the returned model.
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, null);
                var result = getResult.JsonDeserializeObject<Root<BlackBodyNew>>();
                // The same StatusCode 0 rule applies; any other code puts StatusString into the
                // error.
                if (result.Response.StatusCode == 0)
                {
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    deviceResult.SetError(result.Response.StatusString);
                }
                return deviceResult;

            }
            catch (Exception e)
            {
                // This getter reports e.ToString() rather than e.Message, unlike the other
                // getters.
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 设置黑体信息,注意：此方法新V3.0.5.X版本使用
        /// </summary>
        /// <param name="blackBodyNew"></param>
        /// <returns></returns>
        public ResultModel<string> SetBlackBodyNew(BlackBodyNew blackBodyNew)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            string setResult = string.Empty;
            string error = string.Empty;
            try
            {
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/BlackBody", _strIP);
                // The whole BlackBodyNew model is serialized, so a typical flow is to read it with
                // GetBlackBodyNew, change fields, then pass it back here.
                string Data = blackBodyNew.ToJson();
                // Like the getter, this PUT passes no output sink and prints nothing.
                setResult = WebApiFunc.Request(URL, _userName, _pwd, "PUT", Data, contentType, out error, null);
                var result = new Root<string>();
                result = setResult.JsonDeserializeObject<Root<string>>();
                if (result.Response.StatusCode == 0)
                {
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    deviceResult.SetError(result.Response.StatusString);
                }
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 获取场景环境信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<SceneEnvironmentInfo> GetSceneEnvironment()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<SceneEnvironmentInfo> deviceResult = new ResultModel<SceneEnvironmentInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The Type=0 query parameter is fixed, so only that one variant of the scene
                // environment data is ever requested.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/SceneEnvironment?Type=0", _strIP);
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                var result = getResult.JsonDeserializeObject<Root<SceneEnvironmentInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.Message);
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 获取视频曝光信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<ExposureInfo> GetExposureInfo()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<ExposureInfo> deviceResult = new ResultModel<ExposureInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The exposure path has no Channels segment, so it addresses the device's video
                // exposure settings as a whole, not channel 0.
                string URL = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/Exposure/Video", _strIP);
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                var result = getResult.JsonDeserializeObject<Root<ExposureInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.Message);
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 设置视频曝光信息
        /// </summary>
        /// <param name="exposureInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetExposureInfo(ExposureInfo exposureInfo)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            string setResult = string.Empty;
            string error = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string URL = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/Exposure/Video", _strIP);
                string Data = exposureInfo.ToJson();
                // The PUT targets the same URL as GetExposureInfo, so a read-modify-write round
                // trip uses a single resource.
                setResult = WebApiFunc.Request(URL, _userName, _pwd, "PUT", Data, contentType, out error, _outputmsg);
                var result = new Root<string>();
                result = setResult.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 获取灯光控制信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<LampCtrlInfo> GetLampCtrl()
        {
            string getResult = string.Empty;
            string error = string.Empty;

            ResultModel<LampCtrlInfo> deviceResult = new ResultModel<LampCtrlInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Lamp control is read from channel 0 and shares its URL with SetLampCtrl.
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/LampCtrl", _strIP);
                getResult = WebApiFunc.Request(URL, _userName, _pwd, "GET", "", contentType, out error, _outputmsg);
                var result = getResult.JsonDeserializeObject<Root<LampCtrlInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(getResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.Message);
                LogError(e);
                return deviceResult;
            }
        }
        /// <summary>
        /// 设置灯光控制信息
        /// </summary>
        /// <param name="lampCtrlInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetLampCtrl(LampCtrlInfo lampCtrlInfo)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            string setResult = string.Empty;
            string error = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string URL = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/LampCtrl", _strIP);
                // The LampCtrlInfo model becomes the PUT body as is; no field is checked locally,
                // so any range rule is enforced only by the device's StatusCode reply.
                string Data = lampCtrlInfo.ToJson();
                setResult = WebApiFunc.Request(URL, _userName, _pwd, "PUT", Data, contentType, out error, _outputmsg);
                var result = new Root<string>();
                result = setResult.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (result.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Black, true);
                    deviceResult.SetData(result.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(setResult, ColorType.Red, true);
                    deviceResult.SetError(result.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return deviceResult;
            }
            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        #endregion


        /// <summary>
        /// 构造函数
        /// <param name="outputMsgToDlg">用于实现输出数据</param>
        ///  uutId:ATE侧传给SDK的UUTId
        /// </summary>
        public IPCDevice(Func<int, string, ColorType, bool, bool> outputMsgToDlg, int uutId)
        {
            // Only _uutId and _output are set here; the address, credentials and _outputmsg used
            // by the LAPI methods are not assigned in this constructor.
            _uutId = uutId;
            // OutputMsg wraps the caller's delegate together with the UUT id; the
            // WebRequestModel-based methods at the end pass _output.OutputMsgToDlg and _uutId on
            // to each request.
            _output = new OutputMsg(outputMsgToDlg, uutId);

        }

        ///<summary>
        /// 开视频播放
        ///</summary>
        ///<param name="intPtr">图片框句柄</param>
        ///<param name="streamType">视频流类型，1-主码流，2-子码流1，3-子码流2，4-子码流3</param>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]   // 使用C#捕获异常
        public ResultModel<string> StartRealPlay(IntPtr intPtr, int streamType, int sensorIndex)
        {
            ResultModel<string> resultDataModel = new ResultModel<string>();
            try
            {
                // sensorIndex selects which of the two stored play handles is used: 1 maps to
                // m_lpRealHandle_1 and 2 to m_lpRealHandle_2.
                switch (sensorIndex)
                {
                    case 1:
                        // An open handle for this sensor is stopped first, so the previous preview
                        // is closed before its handle variable is replaced by the new one; the
                        // stop result is not checked.
                        if (m_lpRealHandle_1 != IntPtr.Zero)
                        {
                            StopRealPlay(sensorIndex);
                        }

                        // The preview request takes the device's channel from m_lChannelID, the
                        // window handle to draw into from intPtr, and the requested stream type.
                        NETDEV_PREVIEWINFO_S stPreviewInfo = new NETDEV_PREVIEWINFO_S();
                        stPreviewInfo.dwChannelID = m_lChannelID;
                        stPreviewInfo.hPlayWnd = intPtr;
                        stPreviewInfo.dwStreamType = streamType;
                        stPreviewInfo.dwLinkMode = 1;
                        // NETDEV_RealPlay returns a play handle for the device opened as
                        // m_lpDevHandle; IntPtr.Zero signals failure.
                        m_lpRealHandle_1 = NETDEVSDK.NETDEV_RealPlay(m_lpDevHandle, ref stPreviewInfo, IntPtr.Zero, IntPtr.Zero);
                        if (IntPtr.Zero == m_lpRealHandle_1)
                        {
                            // The SDK's last error code is cast to the ErrorInfo enum and
                            // converted to text, which gives the member name or the bare number if
                            // the code has no matching member.
                            resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                            return resultDataModel;
                        }


                        break;

                    // Sensor 2 uses the same m_lChannelID and the same window parameter as sensor
                    // 1; only the variable that stores the returned handle differs.
                    case 2:
                        if (m_lpRealHandle_2 != IntPtr.Zero)
                        {
                            StopRealPlay(sensorIndex);
                        }

                        NETDEV_PREVIEWINFO_S stPreviewInfo2 = new NETDEV_PREVIEWINFO_S();
                        stPreviewInfo2.dwChannelID = m_lChannelID;
                        stPreviewInfo2.hPlayWnd = intPtr;
                        stPreviewInfo2.dwStreamType = streamType;
                        stPreviewInfo2.dwLinkMode = 1;
                        m_lpRealHandle_2 = NETDEVSDK.NETDEV_RealPlay(m_lpDevHandle, ref stPreviewInfo2, IntPtr.Zero, IntPtr.Zero);
                        if (IntPtr.Zero == m_lpRealHandle_2)
                        {
                            resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                            return resultDataModel;
                        }

                        break;
                    // Any sensorIndex other than 1 or 2 opens nothing, yet still reaches the
                    // success result below.
                    default:
                        break;
                }
                // Success carries no payload; the caller only checks whether SetData or SetError
                // was called.
                resultDataModel.SetData("");
                return resultDataModel;
            }
            catch (Exception ex)
            {
                // Unlike the HTTP methods, this catch block does not call LogError, so the
                // exception appears only in the returned error text.
                resultDataModel.SetError(ex.ToString());
                return resultDataModel;
            }

        }

        /// <summary>
        /// 抓图
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="isBmp"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]   // 使用C#捕获异常
        public ResultModel<string> LocalSnapShot(string FileName, bool isBmp, int sensorIndex)
        {
            ResultModel<string> resultDataModel = new ResultModel<string>();
            try
            {
                // The SDK format code is 0 when isBmp is true and 1 otherwise; for example isBmp
                // false passes 1 to NETDEV_CapturePicture.
                int imageformat = 0;
                if (true == isBmp)
                    imageformat = 0;
                else
                    imageformat = 1;
                Byte[] ucPictureFilePath;
                // The file name is converted by GetUTF8Buffer into a byte buffer, with 260 given
                // as the size, and that buffer is what the native capture call receives.
                GetUTF8Buffer(FileName, 260, out ucPictureFilePath);
                switch (sensorIndex)
                {
                    case 1:
                        // A picture is captured only from an open preview, so StartRealPlay must
                        // have succeeded for this sensor first.
                        if (m_lpRealHandle_1 != IntPtr.Zero)
                        {
                            int iRet = NETDEVSDK.NETDEV_CapturePicture(m_lpRealHandle_1, ucPictureFilePath, imageformat);
                            // The SDK returns 1 on success; any other value is treated as failure
                            // and the last error is read right away, before another SDK call can
                            // replace it.
                            if (1 != iRet)
                            {
                                resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                            }
                            else
                            {
                                resultDataModel.SetData("");
                            }
                        }
                        // If the handle is zero, this case ends without calling SetData or
                        // SetError, so the model is returned in its initial state.
                        break;
                    case 2:
                        if (m_lpRealHandle_2 != IntPtr.Zero)
                        {
                            int iRet = NETDEVSDK.NETDEV_CapturePicture(m_lpRealHandle_2, ucPictureFilePath, imageformat);
                            if (1 != iRet)
                            {
                                resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                            }
                            else
                            {
                                resultDataModel.SetData("");
                            }
                        }
                        break;
                    default:
                        // An unknown sensorIndex also leaves the model without data or error.
                        break;
                }


                return resultDataModel;
            }
            catch (Exception ex)
            {
                resultDataModel.SetError(ex.ToString());
                return resultDataModel;
            }
        }

        /// <summary>
        /// Stop play
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]   // 使用C#捕获异常
        public ResultModel<string> StopRealPlay(int sensorIndex)
        {
            ResultModel<string> resultDataModel = new ResultModel<string>();
            try
            {

                switch (sensorIndex)
                {
                    case 1:
                        int iRet = 0;
                        // A zero handle means this sensor is not playing, so the case does nothing
                        // and the method reports success.
                        if (m_lpRealHandle_1 != IntPtr.Zero)
                        {
                            iRet = NETDEVSDK.NETDEV_StopRealPlay(m_lpRealHandle_1);
                            // The SDK returns 1 when the stream stops; only then is the stored
                            // handle cleared.
                            if (1 == iRet)
                            {
                                // Clearing the handle marks the sensor as idle for StartRealPlay
                                // and LocalSnapShot, which both test it against IntPtr.Zero.
                                m_lpRealHandle_1 = IntPtr.Zero;
                            }
                            else
                            {
                                // On failure the handle is kept, so a later call to StopRealPlay
                                // will try to stop the same stream again.
                                resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                                return resultDataModel;
                            }
                        }

                        break;
                    case 2:
                        int iRet1 = 0;
                        if (m_lpRealHandle_2 != IntPtr.Zero)
                        {
                            iRet1 = NETDEVSDK.NETDEV_StopRealPlay(m_lpRealHandle_2);
                            if (1 == iRet1)
                            {
                                m_lpRealHandle_2 = IntPtr.Zero;
                            }
                            else
                            {
                                resultDataModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                                return resultDataModel;
                            }
                        }
                        break;
                    default:
                        // Any sensorIndex other than 1 or 2 stops nothing and still returns
                        // success.
                        break;
                }
                resultDataModel.SetData("");
                return resultDataModel;
            }
            catch (Exception ex)
            {
                resultDataModel.SetError(ex.ToString());
                return resultDataModel;
            }

        }



        /// <summary>
        /// 手动设置RGB色温信息
        /// </summary>
        /// <param name="lCDTestInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetLCDRGBColor(LCDTestInfo lCDTestInfo)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            try
            {
                // WebRequestModel receives the host, credentials, output delegate and UUT id
                // separately, so URL is set to a path only, not a full address.
                WebRequestModel<LCDTestInfo> webRequestModel = new WebRequestModel<LCDTestInfo>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                // The same contentType field used by the direct WebApiFunc calls is applied to
                // this request.
                webRequestModel.ContentType = contentType;
                webRequestModel.URL = "/LAPI/V1.0/Demo/LCDTest";
                // Data holds the model object itself, and WebRequestPut serializes and sends it.
                webRequestModel.Data = lCDTestInfo;
                // The ResultModel returned by WebRequestPut replaces the local one, so success and
                // error are decided entirely inside WebRequestModel.
                deviceResult = webRequestModel.WebRequestPut();
                return deviceResult;
            }

            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// 开启接近光传感器以及L-sensor校准
        /// </summary>
        /// <param name="ScrTouchInfo"></param>
        /// <returns></returns>
        public ResultModel<string> SetScrTouch(ScrTouchModel ScrTouchInfo)
        {
            ResultModel<string> deviceResult = new ResultModel<string>();
            try
            {
                // The screen test request is built the same way as the LCD request, only with a
                // different path and model type.
                WebRequestModel<ScrTouchModel> webRequestModel = new WebRequestModel<ScrTouchModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                // SetScrTouch and GetScrTouch share this ScreenTest path, one writing with PUT and
                // one reading with GET.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/ScreenTest";
                webRequestModel.Data = ScrTouchInfo;
                deviceResult = webRequestModel.WebRequestPut();
                return deviceResult;
            }

            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }

        /// <summary>
        /// Reads the ScreenTest resource back through WebRequestModel's GET, typed as
        /// ScrTouchModel, so the state written by SetScrTouch can be checked; errors are logged and
        /// returned in the same way as the setter.
        /// </summary>
        public ResultModel<ScrTouchModel> GetScrTouch()
        {
            ResultModel<ScrTouchModel> deviceResult = new ResultModel<ScrTouchModel>();
            try
            {
                WebRequestModel<ScrTouchModel> webRequestModel = new WebRequestModel<ScrTouchModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                // No Data is set because a GET carries no body.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/ScreenTest";
                // WebRequestGet returns a model typed as ScrTouchModel, which replaces the local
                // result unchanged.
                deviceResult = webRequestModel.WebRequestGet();
                return deviceResult;
            }

            catch (Exception e)
            {
                deviceResult.SetError(e.ToString());
                LogError(e);
                return deviceResult;
            }
        }
    }
}
