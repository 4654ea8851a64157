/*
 * Exposes a camera's HTTP configuration endpoints and one native live-preview call as members of
 * the partial IPCDevice class. Almost every method follows one path: it builds a URL from _strIP
 * and sometimes a channel number, and sends GET or PUT through WebApiFunc.Request with the stored
 * _userName, _pwd and contentType. It then deserializes the reply into Root<T> and maps StatusCode
 * 0 to SetData, or any other code to SetError with StatusString, echoing the raw reply to
 * _outputmsg between gray banner lines. Getter and setter pairs share one URL, so an object that
 * was read can be edited and written back; SetOSDCloseForChannel chains such a read and write
 * itself. StartRealPlayByUrl uses the native SDK instead and records one preview handle per url in
 * KeyValuePairs, which StopRealPlayByUrl also works with.
 */
using Torrolor.LANVATRA.Common.BasicModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice : Torrolor.LANVATRA.DeviceCommunication.Model.IIPCDevice
    {
        /// <summary>
        /// 设置OSD叠加
        /// </summary>
        /// <param name="cameraOSD"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraOSD(CameraOSD cameraOSD)
        {
            // Serializes cameraOSD with ToJson and PUTs it to the OSD resource of channel 0, which
            // is fixed in the URL and not taken from a parameter. On StatusCode 0 the result holds
            // whatever string the device placed in Response.Data; otherwise it holds StatusString
            // as the error.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                // The banner lines bracket each call's output so consecutive calls stay apart in
                // the dialog; the ?. operator skips all output when _outputmsg is null, and the
                // request itself still runs.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/OSD", _strIP);
                string postData = cameraOSD.ToJson();
                // responseHeader is filled as an out parameter but not read in this method; only
                // the body string is parsed.
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                // The Root<string> created on the line above is replaced at once by the
                // deserialized object. This method has no separate check for an empty response or
                // a null top, so such cases show up only through the catch block.
                top=response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // StatusCode 0 counts as success. The full raw reply is logged in black on success
                // and in red otherwise, so the dialog always shows what the device sent.
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace into the result's
                // error text. From SetVideoModeInfo onward the methods use ex.Message instead, so
                // their error text is shorter. LogError records the exception separately in both
                // cases.
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }


        /// <summary>
        /// 查询视频曝光
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraExposureVedio> GetCameraExposure()
        {
            // Reads the video exposure settings of channel 0 with a GET. The Data part of the
            // reply is deserialized straight into CameraExposureVedio inside Root, so field names
            // in that model must match the device's JSON.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<CameraExposureVedio> resultModel = new ResultModel<CameraExposureVedio>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);
                // GET requests pass an empty string as the body; the other arguments are the same
                // as for the PUT calls.
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType, out responseHeader, _outputmsg);
                Root<CameraExposureVedio> top = new Root<CameraExposureVedio>();
                top = response.JsonDeserializeObject<Root<CameraExposureVedio>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    // Only on StatusCode 0 does the result receive data; on failure it carries
                    // only StatusString as the error.
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 配置视频曝光
        /// </summary>
        /// <param name="cameraExposure"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraExposure(CameraExposureVedio cameraExposure)
        {
            // PUTs to the same URL that GetCameraExposure reads, so an object returned by that
            // getter can be changed and sent back through this method. The body is the ToJson form
            // of cameraExposure.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);
                string postData = cameraExposure.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 查询相机单边曝光
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraMonoExposureVedio> GetCameraMonoExposure()
        {
            // Reads the single-side exposure data with a GET. Unlike most URLs in this class, this
            // path has no channel segment, so the call does not depend on any channel number.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<CameraMonoExposureVedio> resultModel = new ResultModel<CameraMonoExposureVedio>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Same path as SetCameraMonoExposure; the two methods differ only in HTTP method
                // and body.
                var url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType1/Video", _strIP);
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType, out responseHeader, _outputmsg);
                Root<CameraMonoExposureVedio> top = new Root<CameraMonoExposureVedio>();
                top = response.JsonDeserializeObject<Root<CameraMonoExposureVedio>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 配置相机单边曝光
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetCameraMonoExposure(CameraMonoExposureVedio cameraMonoExposure)
        {
            // PUTs cameraMonoExposure as JSON to the channel-less URL that GetCameraMonoExposure
            // reads. Success and failure are decided by StatusCode exactly as in the other
            // setters.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType1/Video", _strIP);
                string postData = cameraMonoExposure.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }


        /// <summary>
        /// 查询Telnet调试访问功能
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraTelnetEnable> GetCameraTelnetEnable()
        {
            // Queries the Telnet setting under channel 0's network path and deserializes Data into
            // CameraTelnetEnable.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<CameraTelnetEnable> resultModel = new ResultModel<CameraTelnetEnable>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/Telnet", _strIP);
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType,out responseHeader,_outputmsg);
                Root<CameraTelnetEnable> top = new Root<CameraTelnetEnable>();
                top = response.JsonDeserializeObject<Root<CameraTelnetEnable>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 配置Telnet调试访问功能
        /// </summary>
        /// <param name="cameraTelnetEnable"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraTelnetEnable(CameraTelnetEnable cameraTelnetEnable)
        {
            // Writes the Telnet setting to the same channel 0 URL that GetCameraTelnetEnable
            // reads, sending the JSON form of cameraTelnetEnable.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/Telnet", _strIP);
                string postData = cameraTelnetEnable.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch(Exception ex)
            {
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 外部触发抓拍
        /// </summary>
        /// <param name="cameraCaptureExecution"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraCapture(CameraCaptureExecution cameraCaptureExecution)
        {
            // Sends cameraCaptureExecution as JSON in a PUT to start a capture. The query string
            // on the URL is fixed and is not built from any argument.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The URL has no channel segment; the query text is appended as written.
                var url = string.Format("http://{0}/LAPI/V1.0/Smart/CaptureExecution?IA_TRIGGER_FORMAL", _strIP);
                string postData = cameraCaptureExecution.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 配置编码方式
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetVideoModeInfo(VideoModeInfoList videoModeInfoList)
        {
            // Writes the video mode list for channel 0. The path uses the plural Channels form, so
            // with channel 0 SetVideoModeForChannel builds the identical URL:
            // "Channels/{1}/Media/Video/Mode" with 0 becomes "Channels/0/Media/Video/Mode".
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Video/Mode", _strIP);
                string postData = videoModeInfoList.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                // From here on, the catch blocks store only ex.Message in the result; the stack
                // trace reaches only LogError.
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 获取编码方式
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoModeInfoList> GetVideoModeInfo()
        {
            // Reads the video mode list for channel 0 from the same URL that SetVideoModeInfo
            // writes. Data is deserialized into VideoModeInfoList.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<VideoModeInfoList> resultModel = new ResultModel<VideoModeInfoList>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Video/Mode", _strIP);
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType, out responseHeader, _outputmsg);
                Root<VideoModeInfoList> top = new Root< VideoModeInfoList > ();
                top = response.JsonDeserializeObject<Root<VideoModeInfoList>> ();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch(Exception e)
            {
                // The error text is the exception message only; LogError receives the full
                // exception.
                resultModel.SetError(e.Message);
                LogError(e);
                return resultModel;
            }
        }

        /// <summary>
        /// Copies the UTF-8 bytes of inputString into a new array of exactly bufferLen bytes,
        /// starting at index 0. The rest stays zero because new arrays are zero-filled; "ab" with
        /// bufferLen 8 gives 61 62 00 00 00 00 00 00. The encoded length, not the character count,
        /// must not exceed bufferLen, or the loop indexes past the buffer and throws
        /// IndexOutOfRangeException. For example, "é" takes 2 bytes.
        /// </summary>
        private void GetUTF8Buffer(string inputString, int bufferLen, out Byte[] utf8Buffer)
        {
            utf8Buffer = new Byte[bufferLen];
            Byte[] utf8Array = Encoding.UTF8.GetBytes(inputString);
            for (int i = 0; i < utf8Array.Length; i++)
            {
                utf8Buffer[i] = utf8Array[i];
            }
        }

        /// <summary>
        /// 关闭配置通道OSD
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetOSDCloseForChannel(int channel)
        {
            // Turns off every OSD content of a channel by read-modify-write: GET the current
            // contents, set Enabled to 0 on each entry, then PUT the whole object back. The device
            // receives its own layout with only the enabled flags changed.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                // The read happens before this method's banner, so the dialog shows the GET's own
                // bracketed output first and then the PUT's.
                var contentInfoResult = GetOSDInfoFromChannel(channel);
                // If the read failed, its message is passed on unchanged and no PUT is sent.
                if (!contentInfoResult.Result)
                {
                    result.SetError(contentInfoResult.Message);
                    return result;
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                OSDContentInfo oSDContentInfo = contentInfoResult.Data;
                // The read can report success yet carry null Data; this guard returns an error
                // instead of sending a PUT with nothing to change.
                if (oSDContentInfo == null)
                {
                    result.SetError("OSDContentInfo对象为null");
                    return result;
                }
                // Entries are kept and only their Enabled flag becomes 0, so positions and texts
                // survive and a later write can re-enable them.
                oSDContentInfo.ContentList.ForEach(x => x.Enabled = 0);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/OSDs/Contents", _strIP, channel);
                string postData = oSDContentInfo.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                // An empty or null body is reported with "Response为null:" followed by
                // responseHeader, which gives the caller the header text for diagnosis.
                if(String.IsNullOrEmpty(response))
                {
                    result.SetError("Response为null:" + responseHeader);
                    return result;
                }

                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                // A null deserialization result is turned into an explicit error instead of
                // reaching top.Response.
                if(top == null)
                {
                    result.SetError("JsonDeserialize Object null:");
                    return result;
                }
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 获取通道OSD
        /// </summary>
        /// <param name="channel">通道ID</param>
        /// <returns></returns>
        public ResultModel<OSDContentInfo> GetOSDInfoFromChannel(int channel)
        {
            // Reads the OSD contents of the given channel. This method and the two OSD setters
            // share the URL, so the object it returns is the shape the setters send back.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<OSDContentInfo> resultModel = new ResultModel<OSDContentInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/OSDs/Contents", _strIP, channel);
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType, out responseHeader, _outputmsg);
                // For an empty or null body, the error text is responseHeader itself, with no
                // prefix. SetOSDCloseForChannel then passes that text on as its own error.
                if (String.IsNullOrEmpty(response))
                {
                    resultModel.SetError(responseHeader);
                    return resultModel ;
                }
                Root<OSDContentInfo> top = new Root<OSDContentInfo>();
                top = response.JsonDeserializeObject<Root<OSDContentInfo>>();
                // Guards against a null parse result before Response is read.
                if(top == null)
                {
                    resultModel.SetError("GetOSDInfo:JsonDeserialize Object NULL.");
                    return resultModel;
                }
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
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
        /// 配置通道OSD
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetOSDForChannel(int channel,OSDContentInfo oSDContentInfo)
        {
            // Writes oSDContentInfo to the channel's OSD contents exactly as given. It has the
            // same empty-response and null-parse guards as SetOSDCloseForChannel but does not read
            // the current contents or alter them first.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/OSDs/Contents", _strIP, channel);
                string postData = oSDContentInfo.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType, out responseHeader, _outputmsg);
                if (String.IsNullOrEmpty(response))
                {
                    // Same error format as SetOSDCloseForChannel: a fixed prefix plus the response
                    // header text.
                    result.SetError("Response为null:" + responseHeader);
                    return result;
                }

                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                if (top == null)
                {
                    result.SetError("JsonDeserialize Object null:");
                    return result;
                }
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 获取RTSP URL
        /// </summary>
        /// <param name="channel">通道ID</param>
        /// <returns></returns>
        public ResultModel<string> GetURL(int channel)
        {
            // GETs the channel's LivingStream resource and places Response.Data, deserialized as a
            // string, into the result. The result can be passed as the url argument of
            // StartRealPlayByUrl.
            string response = string.Empty;
            string responseHeader = string.Empty;
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/LivingStream", _strIP, channel);
                response = WebApiFunc.Request(url, _userName, _pwd, "GET", "", this.contentType,out responseHeader,_outputmsg);
                Root<string> top = new Root<string>();
                    // The type argument string means Data must arrive as a JSON string value for
                    // it to reach the result.
                    top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    resultModel.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    resultModel.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch(Exception ex)
            {
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }

        }


        /// <summary>
        /// 根据Url实时预览
        /// </summary>
        /// <param name="url">设备通道url</param>
        /// <param name="control">显示视频的控件</param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public ResultModel<string> StartRealPlayByUrl(Control control, string url)
        {
            // Passes the control's window handle on to the IntPtr overload. Reading Control.Handle
            // creates the handle if the control does not have one yet, so video can target a
            // control that has not been shown.
            return this.StartRealPlayByUrl(control.Handle, url);
        }

        /// <summary>
        /// 根据Url实时预览
        /// </summary>
        /// <param name="url"></param>
        /// <param name="intPtr"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public ResultModel<string> StartRealPlayByUrl(IntPtr intPtr, string url)
        {
            // Starts a native live preview of url in the window intPtr and stores the returned
            // handle under url in KeyValuePairs. On success the result carries an empty string;
            // the handle lives only in the dictionary, so later stop calls find it by url.
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                //播放之前先根据url停止显示
                if (KeyValuePairs.ContainsKey(url))
                {
                    // An existing entry with a non-zero handle is stopped before it is replaced;
                    // an entry holding IntPtr.Zero is only removed.
                    if (KeyValuePairs[url] != IntPtr.Zero)
                    {
                        this.StopRealPlayByUrl(url);
                    }
                    // Removing the old entry here means the Add after a successful start never
                    // meets an existing key for this url.
                    KeyValuePairs.Remove(url);
                }

                // The preview takes its channel from m_lChannelID and renders into intPtr. The
                // stream type 0 and link mode 1 are fixed values passed as they are.
                LPNETDEV_PREVIEWINFO_S PreviewInfo =new LPNETDEV_PREVIEWINFO_S();
                PreviewInfo.dwChannelID = this.m_lChannelID;
                PreviewInfo.hPlayWnd = intPtr;
                PreviewInfo.dwStreamType = 0;
                PreviewInfo.dwLinkMode = 1;
                // The call uses the device handle in m_lpDevHandle and passes IntPtr.Zero for the
                // two trailing pointer arguments. A zero return means the preview did not start.
                var newl = NETSDKPrivate.NETDEV_FastRealPlayByUrl(this.m_lpDevHandle, url, ref PreviewInfo, IntPtr.Zero, IntPtr.Zero);

                if (IntPtr.Zero == newl)
                {
                    // The SDK's last error code is cast to ErrorInfo; ToString gives the member
                    // name, or the bare number when no member matches.
                    result.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return result;
                }
                //把预览返回值写入字典
                KeyValuePairs.Add(url, newl);
                // Success carries an empty string as its data; callers should test the result's
                // status, not its data.
                result.SetData("");
                return result;
            }
            catch (Exception ex)
            {
                // This catch stores ex.ToString() and does not call LogError. Together with
                // SecurityCritical on .NET Framework, HandleProcessCorruptedStateExceptions lets
                // it also receive corrupted-state exceptions, such as access violations from the
                // native call.
                result.SetError(ex.ToString());
                return result;
            }
        }


        /// <summary>
        /// 配置视频通道编码方式
        /// </summary>
        /// <param name="channel">通道ID</param>
        /// <param name="videoModeInfoList"></param>
        /// <returns></returns>
        public ResultModel<string> SetVideoModeForChannel(int channel, VideoModeInfoList videoModeInfoList)
        {
            // PUTs videoModeInfoList as JSON to the video mode resource of the given channel. With
            // channel 0 this is the same request SetVideoModeInfo sends.
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string responseHeader = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                var url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Mode", _strIP,channel);
                string postData = videoModeInfoList.ToJson();
                response = WebApiFunc.Request(url, _userName, _pwd, "PUT", postData, this.contentType,out responseHeader, _outputmsg);
                Root<string> top = new Root<string>();
                top = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (top.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black, true);
                    result.SetData(top.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red, true);
                    result.SetError(top.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch(Exception ex)
            {
                // Only the message goes into the result; LogError gets the whole exception.
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }
    }
}
