/*
 * Drives one camera's image, video and pan-tilt-zoom settings through its LAPI HTTP interface, and
 * stops playback and takes snapshots through the native NETDEVSDK using per-URL play handles. Each
 * HTTP method builds a URL from _strIP and the channel, then sends a GET or a PUT with a JSON body
 * through WebApiFunc.Request using _userName, _pwd and contentType. It parses the reply as a
 * Root<T> envelope and turns a StatusCode of 0 into data and any other code into an error. Every
 * step is echoed to the optional _outputmsg sink. ControlIRCutForChannel is a read-modify-write
 * built on GetExposureFormChannel followed by SetExposureForChannel. The SDK methods look up the
 * handle stored in KeyValuePairs under the stream URL.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Windows.Forms;
using System.Drawing;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// 摄像机设备
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// 获取视频模式
        /// </summary>
        public ResultModel<VideoModeInfoList> GetVideoModeFromChannel(int channel)
        {
            // HeadString receives the reply body that is parsed as JSON. Response is the out text
            // that the PTZ methods treat as an error when it is not empty; this method fills it
            // but never reads it.
            string HeadString = string.Empty;
            string Response = string.Empty;
            var resultModel = new ResultModel<VideoModeInfoList>();
            try
            {
                // Each log write is guarded because _outputmsg can be null. Without a sink the
                // request and the returned result are the same, only nothing is echoed. The gray
                // asterisk lines bracket one request's output.
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // The channel is formatted into the path as a plain integer, so channel 2 gives a
                // URL ending in /LAPI/V1.0/Channels/2/Media/Video/Mode on the host held in _strIP.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Mode", _strIP, channel);
                // A GET sends an empty body string. The returned text, not the out Response, is
                // what gets deserialized.
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                // The envelope exposes Response.StatusCode, Response.StatusString and
                // Response.Data. Any exception from deserializing or from reading root.Response
                // goes to the catch block, so a malformed or empty reply becomes an error result
                // instead of propagating.
                var root = ObjectExtensions.JsonDeserializeObject<Root<VideoModeInfoList>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                // Only StatusCode 0 counts as success, and Data is copied into the result. Any
                // other code, such as 1 or a negative value, sets the error to the device's
                // StatusString. The raw JSON is logged in black on success and in red on failure.
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                // The closing separator is written only on the normal path. After an exception the
                // log is left without its closing line.
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // The caller sees only ex.Message, while LogError receives the whole exception
                // with its stack.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }


        /// <summary>
        /// 停止设备Url对应视频播放
        /// </summary>
        /// <param name="url">视频url，视频格式为(rtsp://172.16.13.110:558/LAPI/V1.0/Channels/0/Media/Video/Streams/1)</param>
        /// <returns>停止成功或失败信息</returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> StopRealPlayByUrl(string url)
        {
            // The result is created before the try so that both the SDK failure path and the catch
            // path can report through the same object.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                int nResult = 0;
                // KeyValuePairs maps a stream URL to a native play handle, and IntPtr.Zero marks a
                // stream that is not playing. When the handle is already Zero the SDK is not
                // called and the method still reports success. Any exception raised by the lookup
                // itself is caught below and returned as an error.
                if (KeyValuePairs[url] != IntPtr.Zero)
                {
                    // The SDK returns 1 for success. Only then is the stored handle reset to Zero,
                    // so a second stop on the same URL skips the SDK call. On any other return
                    // value the handle is kept, and the SDK's last error code is cast to ErrorInfo
                    // so its enum name becomes the error text.
                    nResult = NETDEVSDK.NETDEV_StopRealPlay(KeyValuePairs[url]);
                    if (1 == nResult)
                        KeyValuePairs[url] = IntPtr.Zero;
                    else
                    {
                        resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                        return resultModel;
                    }
                }
                // An empty string is the success payload. Callers should check the result flag
                // rather than the data.
                resultModel.SetData("");
                return resultModel;
            }
            catch (Exception ex)
            {
                // Here the full exception text, stack included, becomes the error message, and
                // LogError is not called. The two attributes on the method let this catch also
                // receive corrupted-state exceptions raised from the native call.
                resultModel.SetError(ex.ToString());
                return resultModel;
            }
        }

        /// <summary>
        /// 获取曝光设置
        /// </summary>
        public ResultModel<ExposureWithChannel> GetExposureFormChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            var resultModel = new ResultModel<ExposureWithChannel>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // The GET here and the PUT in SetExposureForChannel share this URL, so the object
                // returned here can be sent back unchanged. ControlIRCutForChannel relies on that.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Image/Advanced/Exposure/Video", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<ExposureWithChannel>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    // On success the whole ExposureWithChannel from the device is returned,
                    // including the DayNight block.
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置曝光
        /// </summary>
        public ResultModel<string> SetExposureForChannel(int channel, ExposureWithChannel exposureWithChannel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            var resultModel = new ResultModel<string>();
            try
            {
                if (null != _outputmsg)
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Image/Advanced/Exposure/Video", _strIP, channel);
                // The caller's object is serialized as the PUT body as it stands. Every field it
                // carries is sent, not just the ones the caller changed.
                string contentData = exposureWithChannel.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);
                Root<string> root = new Root<string>();
                // A PUT reply is read as Root<string>, so Data is whatever string the device puts
                // in the envelope, possibly null.
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    // On success that Data string becomes the result's payload.
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 昼夜切换
        /// </summary>
        /// <param name="channel">当前通道</param>
        /// <param name="IsDayMode">加载模式，true：昼；false：夜</param>
        /// <returns>昼夜切换反馈信息</returns>
        public ResultModel<string> ControlIRCutForChannel(int channel, bool IsDayMode)
        {
            var resultModel = new ResultModel<string>();
            try
            {

                // These are the two DayNight.Mode values this method writes: 1 when IsDayMode is
                // true and 2 when it is false.
                var Day = 1;
                var Night = 2;

                // The current exposure settings are fetched first so that only DayNight.Mode
                // changes and every other field goes back as the device reported it. Any exception
                // while reading the fetched settings or writing the mode lands in the catch below.
                var exposureWithChannel = this.GetExposureFormChannel(channel).Data;
                exposureWithChannel.DayNight.Mode = IsDayMode ? Day : Night;
                // The result of the PUT replaces the local result, so the caller gets
                // SetExposureForChannel's data or error directly. For example, a rejected mode
                // returns the device's StatusString.
                resultModel = this.SetExposureForChannel(channel, exposureWithChannel);
                if (!resultModel.Result)
                {
                    resultModel.SetError(resultModel.Message);
                }
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
            }
            return resultModel;
        }

        /// <summary>
        /// 升降晶控制
        /// </summary>
        /// <param name="channel">当前通道</param>
        /// <param name="ColorCard">显示模式，true：彩色卡；false：黑白卡</param>
        /// <returns>升降晶控制反馈信息</returns>
        public ResultModel<string> ControlICRModeForChannel(int channel, bool ColorCard)
        {
            string HeadString = string.Empty;
            string response = string.Empty;
            var resultModel = new ResultModel<string>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // Unlike the exposure path, this writes the ICR switch directly with a PUT
                // carrying only the IRCutSwitch object, without first reading the current value.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Image/ICR", _strIP, channel);
                IRCutSwitch iRCutSwitch = new IRCutSwitch();
                // Enable is 1 when ColorCard is true and 0 when it is false. That integer is the
                // only value the method puts into the JSON body.
                if (ColorCard)
                {
                    iRCutSwitch.Enable = 1;
                }
                else
                {
                    iRCutSwitch.Enable = 0;//黑白升
                }
                string contentData = iRCutSwitch.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }


                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }

                return resultModel;
            }
            catch (Exception ex)
            {
                // Only the message is returned here, and LogError is not called. The closing
                // separator is also skipped after an exception.
                resultModel.SetError(ex.Message);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取摄像机补光灯设置
        /// </summary>
        /// <param name="channel">要获取补光灯的摄像机通道索引</param>
        /// <returns>摄像机补光灯设置信息</returns>
        public ResultModel<LightCtrl> GetLightModeFromChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            var resultModel = new ResultModel<LightCtrl>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // The GET here and the PUT in SetLightModeFromChannel share this URL, so a
                // LightCtrl read here can be edited and sent back.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Image/LampCtrl/Video", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<LightCtrl>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置摄像机补光灯
        /// </summary>
        /// <param name="channel">镜头ID</param>
        /// <param name="lightCtrl">补光灯设置信息</param>
        /// <returns>补光灯设置结果
        /// 1）设置成功或失败信息</returns>
        public ResultModel<string> SetLightModeFromChannel(int channel, LightCtrl lightCtrl)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Image/LampCtrl/Video", _strIP, channel);
                // The caller's LightCtrl is serialized in full as the PUT body. The device reply
                // is then handled with the same StatusCode 0 rule as the other requests.
                string contentData = lightCtrl.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);
                Root<string> root = new Root<string>();
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 抓拍快照到本地
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="FileName">图片名</param>
        /// <param name="isBmp">是否是BMP图片，不是则是JPG图片</param>
        /// <returns>截图成功或失败信息</returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> LocalSnapShotByUrl(string url, string FileName, bool isBmp)
        {
            // The result is created outside the try so that SDK errors and caught exceptions both
            // go back through it.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                // The SDK picture format code is 0 for BMP and 1 for JPG, chosen from isBmp.
                int emType = isBmp ? 0 : 1;
                byte[] szFileName;

                // The native call expects a byte buffer rather than a managed string, so the file
                // name is converted to UTF-8 bytes first.
                GetUTF8Buffer(FileName, 260, out szFileName);//文件路径最长260，Byte

                // With no live handle for this URL the SDK is skipped, and the result is returned
                // without SetData or SetError being called on it.
                if (KeyValuePairs[url] != IntPtr.Zero)
                {
                    // A return of 1 means the capture succeeded. Any other value is reported
                    // through NETDEV_GetLastError cast to ErrorInfo, as in StopRealPlayByUrl.
                    int nResult = NETDEVSDK.NETDEV_CapturePicture(KeyValuePairs[url], szFileName, emType);
                    if (1 != nResult)
                        resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    else
                        resultModel.SetData("");
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // The full exception text is returned and LogError is not called. As with
                // StopRealPlayByUrl, the method's attributes let this catch handle corrupted-state
                // exceptions from the native call.
                resultModel.SetError(ex.ToString());
                return resultModel;
            }
        }

        #region 云台设备处理方法



        /// <summary>
        /// 摄像机云台控制
        /// </summary>
        /// <param name="channel">摄像机镜头ID</param>
        /// <param name="control4PTZ">云台控制设置</param>
        /// <returns>云台控制结果
        /// 2）设置成功或失败信息</returns>
        public ResultModel<string> SetPTZControlForChannel(int channel, PTZControlModel control4PTZ)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                    // The blue heading labels this block in the dialog so PTZ commands stand out
                    // from the other requests.
                    _outputmsg.OutputMsgToDlg("云台控制命令\n", ColorType.Blue, true);
                }
                // The model's ptzCmd enum is stored as its integer value, and Para1 to Para3 are
                // copied unchanged. What each parameter means depends on the command, and this
                // method does not check or range-limit them.
                IRCtrl4PTZ iRCtrl = new IRCtrl4PTZ();
                iRCtrl.PTZCmd = (int)control4PTZ.ptzCmd;
                iRCtrl.Para1 = control4PTZ.Para1;
                iRCtrl.Para2 = control4PTZ.Para2;
                iRCtrl.Para3 = control4PTZ.Para3;

                // A PUT to PTZCtrl carries a single command, so each call sends one instruction to
                // the channel's pan-tilt unit.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/PTZ/PTZCtrl", _strIP, channel);
                string contentData = iRCtrl.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);

                // In the PTZ methods a non-empty out Response is treated as a transport or request
                // failure. Its text becomes the error, and the method returns before any JSON
                // parsing, so the closing separator is not written.
                if (string.IsNullOrEmpty(Response) == false)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(Response + "\r\n", ColorType.Red, true);
                    }
                    resultModel.SetError(Response);
                    return resultModel;
                }

                // The Root<string> created here is overwritten at once by the deserialized reply,
                // so only the parsed object is used.
                Root<string> root = new Root<string>();
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // Besides returning ex.Message, the PTZ methods write the full exception text in
                // red to the dialog before logging it.
                resultModel.SetError(ex.Message);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg(ex.ToString() + "\r\n", ColorType.Red, true);
                }

                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取云台经纬度
        /// </summary>
        /// <param name="channel">摄像机镜头ID</param>
        /// <returns>经纬度设置信息</returns>
        public ResultModel<AbsoluteMove> GetPTMoveFromChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<AbsoluteMove> resultModel = new ResultModel<AbsoluteMove>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                    _outputmsg.OutputMsgToDlg("云台经纬度获取\n", ColorType.Blue, true);
                }
                // The GET and PUT on AbsoluteMove share this URL, so the position read here has
                // the same shape that SetPTMoveForChannel sends.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/PTZ/AbsoluteMove", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);

                // As in SetPTZControlForChannel, non-empty Response text short-circuits to an
                // error before HeadString is parsed.
                if (string.IsNullOrEmpty(Response) == false)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(Response + "\r\n", ColorType.Red, true);
                    }
                    resultModel.SetError(Response);
                    return resultModel;
                }
                // Parsing only happens after the Response check has passed. The device's
                // StatusCode still decides between data and error.
                var root = ObjectExtensions.JsonDeserializeObject<Root<AbsoluteMove>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg(ex.ToString() + "\r\n", ColorType.Red, true);
                }

                LogError(ex);
                return resultModel;
            }

        }

        /// <summary>
        /// 设置云台镜头绝对移动
        /// </summary>
        /// <param name="channel">设置云台经纬度的摄像机镜头ID及监视连接方式
        /// 镜头ID</param>
        /// <param name="absoluteMove">经纬度设置信息</param>
        /// <returns>经纬度设置结果
        /// 1）经纬度设置成功或失败信息</returns>
        public ResultModel<string> SetPTMoveForChannel(int channel, AbsoluteMove absoluteMove)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                    _outputmsg.OutputMsgToDlg("云台经纬度设置\n", ColorType.Blue, true);
                }
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/PTZ/AbsoluteMove", _strIP, channel);
                // The AbsoluteMove object, read back from GetPTMoveFromChannel or built by the
                // caller, is sent as the PUT body without any range checks on its values.
                var contentData = absoluteMove.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);

                // Non-empty Response text is returned as the error before the reply is parsed, the
                // same early exit the other PTZ methods use.
                if (string.IsNullOrEmpty(Response) == false)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(Response + "\r\n", ColorType.Red, true);
                    }
                    resultModel.SetError(Response);
                    return resultModel;
                }

                Root<string> root = new Root<string>();
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // The exception handling matches the other PTZ methods: message in the result,
                // full text in red, then LogError.
                resultModel.SetError(ex.Message);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg(ex.ToString() + "\r\n", ColorType.Red, true);
                }

                LogError(ex);
                return resultModel;
            }

        }

        #endregion

        #region IRSpeedDome

        /// <summary>
        /// 获取云台镜头绝对变倍
        /// </summary>
        public ResultModel<AbsoluteZoom> GetAbsoluteZoomFromChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<AbsoluteZoom> resultModel = new ResultModel<AbsoluteZoom>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // Zoom is read from its own AbsoluteZoom resource, separate from AbsoluteMove, and
                // there is no out Response check before parsing.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/PTZ/AbsoluteZoom", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<AbsoluteZoom>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // Unlike most of the HTTP methods, the zoom methods return the full exception
                // text, stack included, rather than only the message.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置云台镜头绝对变倍
        /// </summary>
        /// <param name="channel">红外快球摄像机通道</param>
        /// <param name="absoluteZoom">变倍设置信息</param>
        /// <returns>各种输出信息</returns>
        public ResultModel<string> SetAbsoluteZoomForChannel(int channel, AbsoluteZoom absoluteZoom)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string HeadString = string.Empty;
            string Response = string.Empty;
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/PTZ/AbsoluteZoom", _strIP, channel);
                // The caller's AbsoluteZoom is serialized in full as the body. The reply is judged
                // only by StatusCode, without the Response check the PTZ methods make.
                string contentData = absoluteZoom.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);
                Root<string> root = new Root<string>();
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // As in GetAbsoluteZoomFromChannel, the error carries ex.ToString(), and LogError
                // records the same exception.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        #endregion

        #region 视频流参数设置

        /// <summary>
        /// 设置视频图像格式
        /// </summary>
        /// <param name="channel">要设置视频图像格式的摄像机镜头ID</param>
        /// <returns>各种输出信息</returns>
        public ResultModel<string> SetImageFormatForChannel(int channel, VideoStreamInfo videoStreamInfo)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string HeadString = string.Empty;
            string Response = string.Empty;

            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // The GET in GetImageFormatFromChannel and this PUT share the DetailInfos URL, so
                // a VideoStreamInfo that was read, edited and sent back keeps the stream entries
                // the caller did not change.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Streams/DetailInfos", _strIP, channel);
                // The whole VideoStreamInfo is serialized as the body, so every stream it lists is
                // sent in one PUT.
                string contentData = videoStreamInfo.ToJson();
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "PUT", contentData, contentType, out Response, _outputmsg);
                Root<string> root = new Root<string>();
                root = ObjectExtensions.JsonDeserializeObject<Root<string>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }

                    // A successful PUT returns the envelope's Data string, which may be null.
                    // Callers should rely on the result flag rather than the payload.
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取视频图像格式
        /// </summary>
        /// <param name="channel">要获取视频图像格式的摄像机镜头ID</param>
        public ResultModel<VideoStreamInfo> GetImageFormatFromChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<VideoStreamInfo> resultModel = new ResultModel<VideoStreamInfo>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // This reads the per-stream details that SetImageFormatForChannel writes back,
                // parsed as VideoStreamInfo.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Streams/DetailInfos", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<VideoStreamInfo>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取设备解码能力
        /// </summary>
        /// <param name="channel">摄像机镜头ID</param>
        /// <returns>解码能力，包括分辨率与帧率</returns>
        public ResultModel<VideoCapabilities> GetVideoCapabilitiesFromChannel(int channel)
        {
            string HeadString = string.Empty;
            string Response = string.Empty;
            ResultModel<VideoCapabilities> resultModel = new ResultModel<VideoCapabilities>();
            try
            {
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                // Capabilities is read-only here, with no matching setter in this class. Its
                // resolutions and frame rates describe what the channel reports it can do, for
                // callers to check before building a VideoStreamInfo.
                var requestUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Capabilities", _strIP, channel);
                HeadString = WebApiFunc.Request(requestUrl, _userName, _pwd, "GET", "", contentType, out Response, _outputmsg);
                var root = ObjectExtensions.JsonDeserializeObject<Root<VideoCapabilities>>(HeadString);
                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                }
                if (root.Response.StatusCode == 0)
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Black, true);
                    }
                    resultModel.SetData(root.Response.Data);
                }
                else
                {
                    if (null != _outputmsg)
                    {
                        _outputmsg.OutputMsgToDlg(HeadString, ColorType.Red, true);
                    }
                    resultModel.SetError(root.Response.StatusString);
                }

                if (null != _outputmsg)
                {
                    _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }
                return resultModel;
            }
            catch (Exception ex)
            {
                // Only ex.Message reaches the caller, and LogError keeps the full exception.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        #endregion
    }
}
