/*
 * Wraps device HTTP endpoints under /LAPI/V1.0: sub-device switch, factory reset, LCD test, stitch
 * mode, multiview calibration, snapshots, calibration files, card-detect info, PTZ capabilities
 * and image clarity data. Most methods build a URL from the device address in _strIP and send a
 * request with the stored credentials and contentType through WebApiFunc. They then deserialize a
 * Root<T> envelope, where a StatusCode of 0 becomes SetData and any other code becomes SetError
 * with the device's StatusString. Exceptions are caught and turned into error results, so callers
 * check the returned ResultModel instead of catching. When _outputmsg is set, most methods frame
 * their traffic with gray separator lines and echo the raw reply, black on success and red on
 * failure. SetSubDeviceSwitch is the only method that depends on another call, reading the current
 * configuration before writing it back, and CaptureNoPreview goes through the native SDK handle
 * instead of HTTP.
 */
using System;
using System.Xml.Schema;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Timers;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// Changes one field of the sub-device switch configuration by reading, editing and writing
        /// back the whole object, so the other fields are sent with the values the device just
        /// reported.
        /// </summary>
        public ResultModel<string> SetSubDeviceSwitch(int olarizer)
        {
            // Every path below calls SetData or SetError exactly once on this object before
            // returning it.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                // The read must come first because the PUT body is the object it returns; if the
                // read fails, its message is passed on unchanged and no PUT is sent.
                ResultModel<SubDeviceSwitch> postresult = SubDeviceSwitch();
                if (!postresult.Result)
                {
                    result.SetError(postresult.Message);
                    return result;
                }

                // The null-conditional call means nothing is printed when no output sink is
                // attached, and the request still goes ahead.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/IO/SubDeviceSwitch", _strIP);
                SubDeviceSwitch subDeviceSwitch = postresult.Data;
                // Only Polarizer is replaced. For example, if the device reported Polarizer 0
                // along with other settings, passing 1 sends those same settings with Polarizer
                // set to 1.
                subDeviceSwitch.Polarizer = olarizer;
                string postDataStr = subDeviceSwitch.ToJson();
                // statusString is filled by the helper but not read in this method; the outcome is
                // taken from the JSON envelope instead.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "PUT", postDataStr, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                // The empty Root created just above is replaced at once by the deserialized reply.
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // A StatusCode of 0 is the device's success value, and the string Data of a PUT
                // reply is passed through as the result.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    // Any nonzero code becomes an error that carries the device's own
                    // StatusString.
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // Any exception lands here, whether from the request, from deserialization or from
                // reading Response. The full exception text becomes the error and is also logged.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// Reads the current sub-device switch configuration with a GET and returns it as the
        /// model. SetSubDeviceSwitch uses this as the base for its PUT to the same URL.
        /// </summary>
        private ResultModel<SubDeviceSwitch> SubDeviceSwitch()
        {
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<SubDeviceSwitch> result = new ResultModel<SubDeviceSwitch>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/IO/SubDeviceSwitch", _strIP);
                // The GET sends an empty body. The URL matches the one SetSubDeviceSwitch uses for
                // its PUT.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<SubDeviceSwitch> rootResult = responseData.JsonDeserializeObject<Root<SubDeviceSwitch>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // On success the deserialized model is handed back whole, so the caller can change
                // a field and resend it.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    // The device's StatusString becomes the message that SetSubDeviceSwitch
                    // returns when it aborts.
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // The exception text, not a device status, becomes the error, and the exception is
                // logged.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }

        #region My Region
        /// <summary>
        /// /LAPI/V1.0/System/FactoryReset 获取恢复出厂设置配置信息
        /// </summary>
        public ResultModel<FactoryResetSwitch> GetFactoryReset()
        {
            // Same request-and-envelope pattern as the other getters; SetFactoryReset writes to
            // this same endpoint.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<FactoryResetSwitch> result = new ResultModel<FactoryResetSwitch>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/System/FactoryReset", _strIP);
                // A plain GET with no body; the reply's Data is deserialized into
                // FactoryResetSwitch.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<FactoryResetSwitch> rootResult = responseData.JsonDeserializeObject<Root<FactoryResetSwitch>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Only a StatusCode of 0 yields data; otherwise the result holds the device's
                // StatusString and no data is set.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }
        /// <summary>
        /// /LAPI/V1.0/System/FactoryReset 设置恢复出厂设置配置信息
        /// </summary>
        public ResultModel<string> SetFactoryReset(FactoryResetSwitch factoryResetSwitch)
        {
            // Sends the caller's FactoryResetSwitch as given. Unlike SetSubDeviceSwitch, nothing
            // is read from the device first.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/System/FactoryReset", _strIP);
                // The whole model is serialized as the PUT body, so every field it carries is
                // sent, not just changed ones.
                string postDataStr = factoryResetSwitch.ToJson();
                responseData = WebApiFunc.Request(url, _userName, _pwd, "PUT", postDataStr, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Success returns the reply's string Data; failure returns the device's
                // StatusString.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // Exception text becomes the error and is logged; no exception escapes to the
                // caller.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// /LAPI/V1.0/Demo/LCDTest 设置评估工具LCD测试页面配置信息
        /// </summary>
        public ResultModel<string> SetLCDTestInfo(LCDTestInfo lCDTestInfo)
        {
            // Writes the LCD test page configuration with a PUT of the caller's model. No current
            // values are read first.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Demo/LCDTest", _strIP);
                // The LCDTestInfo object is serialized as passed and becomes the entire request
                // body.
                string postDataStr = lCDTestInfo.ToJson();
                responseData = WebApiFunc.Request(url, _userName, _pwd, "PUT", postDataStr, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // The outcome follows the same StatusCode rule as every envelope-based method
                // here.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// /LAPI/V1.0/Channels/0/Demo/MultiView/StitchMode 获取多码流下的帧拼接二级配置界面配置信息
        /// </summary>
        public ResultModel<StitchModeInputModel> GetStitchMode()
        {
            // Reads the stitch mode configuration for channel 0, which is fixed in the path.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<StitchModeInputModel> result = new ResultModel<StitchModeInputModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/MultiView/StitchMode", _strIP);
                // A GET with an empty body; its reply type StatusStringl envelope is parsed into
                // StitchModeInputModel.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<StitchModeInputModel> rootResult = responseData.JsonDeserializeObject<Root<StitchModeInputModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Data is set only on StatusCode 0; otherwise the device's StatusString becomes
                // the error.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }

        /// <summary>
        /// /LAPI/V1.0/Channels/0/Demo/MultiView/StitchMode 设置多码流下的帧拼接二级配置界面配置信息
        /// </summary>
        public ResultModel<string> SetStitchMode(StitchModeInputModel stitchMode)
        {
            // Writes a StitchModeInputModel back to the same channel-0 endpoint that GetStitchMode
            // reads.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/MultiView/StitchMode", _strIP);
                // The caller's model is serialized as given. A model first fetched with
                // GetStitchMode and then edited keeps the device's other values in the body.
                string postDataStr = stitchMode.ToJson();
                responseData = WebApiFunc.Request(url, _userName, _pwd, "PUT", postDataStr, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // A zero StatusCode is success; the reply's string Data becomes the result.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }


        /// <summary>
        /// /LAPI/V1.0/Channels/0/Demo/Multiview/Calibration 获取多码流下的拼接检测二级配置信息
        /// </summary>
        public ResultModel<MultiviewCalibrationInputModel> GetMultiviewCalibration()
        {
            // Reads the multiview calibration configuration for channel 0 into
            // MultiviewCalibrationInputModel.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<MultiviewCalibrationInputModel> result = new ResultModel<MultiviewCalibrationInputModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/Multiview/Calibration", _strIP);
                // Uses the same GET-and-envelope sequence as the other getters; the raw reply is
                // echoed only when _outputmsg is set.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<MultiviewCalibrationInputModel> rootResult = responseData.JsonDeserializeObject<Root<MultiviewCalibrationInputModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Data is set only on StatusCode 0.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }

        /// <summary>
        /// /LAPI/V1.0/Channels/0/Demo/Multiview/Calibration 设置多码流下的拼接检测二级配置信息
        /// </summary>
        public ResultModel<string> SetMultiviewCalibration(MultiviewCalibrationInputModel MultiviewCalibration)
        {
            // PUTs the caller's calibration model to the channel-0 Multiview/Calibration path used
            // by GetMultiviewCalibration.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/Multiview/Calibration", _strIP);
                // The parameter is serialized in full as the request body.
                string postDataStr = MultiviewCalibration.ToJson();
                responseData = WebApiFunc.Request(url, _userName, _pwd, "PUT", postDataStr, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // The reply is judged by StatusCode alone: 0 gives data, anything else gives the
                // device's StatusString as the error.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);

                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }
        #endregion

        #region 拼接抓图
        /// <summary>
        /// 多功能抓图接口
        /// </summary>
        /// <param name="CaptureNoPreview"></param>
        /// <returns></returns>
        public ResultModel<string> CaptureNoPreview(CaptureNoPreviewModel CaptureNoPreview)
        {
            // Takes a picture through the native SDK handle instead of HTTP, so none of the dialog
            // output or envelope parsing used elsewhere applies here.
            ResultModel<string> result = new ResultModel<string>(); ;
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                // The picture type passed to the SDK is fixed at 1 for every call; the model has
                // no field to change it.
                int uiPicType = 1;
                // With a zero handle the SDK is not called, and the result is returned with
                // neither SetData nor SetError applied, leaving it in whatever state a new
                // ResultModel has.
                if (m_lpDevHandle != IntPtr.Zero)
                {

                    // The channel and FilePath come from the model and the third argument is fixed
                    // at 0. No image data comes back to this method, only a return code.
                    int iRet = NETDEVSDK.NETDEV_CaptureNoPreview(m_lpDevHandle, CaptureNoPreview.ChannelsID, 0, CaptureNoPreview.FilePath, uiPicType);
                    // The SDK reports success as 1. Any other value is followed by
                    // NETDEV_GetLastError, cast to ErrorInfo and printed by name, and a code not
                    // defined in that enum prints as its number.
                    if (1 != iRet)
                    {
                        result.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    }
                    else
                    {
                        // Success carries an empty string as data.
                        result.SetData("");
                    }
                }
                return result;
            }
            catch (System.Exception ex)
            {
                // Exceptions, including any raised while calling into the native library, become
                // the error text and are logged.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }
        /// <summary>
        /// LAPI/V1.0/Channels/0/Media/Video/Streams/0/Snapshot拼接抓图
        /// </summary>
        /// <param name="MultiviewSnapShot"></param>
        /// <returns></returns>
        public ResultModel<string> MultiSnapShot(MultiviewSnapShotInputModel MultiviewSnapShot)
        {
            // Fetches a snapshot over HTTP and hands the save location to the helper. No dialog
            // output is written.
            string responseData = string.Empty;
            ResultModel<string> result = new ResultModel<string>(); ;
            try
            {
                // ChannelsID fills the channel segment and stream 0 is fixed. For example,
                // ChannelsID 2 gives .../Channels/2/Media/Video/Streams/0/Snapshot.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Media/Video/Streams/0/Snapshot", _strIP, MultiviewSnapShot.ChannelsID);
                // Request4Picture receives savePath and reports back as a pair, with Item1 the
                // success flag and Item2 the message used on failure.
                Tuple<bool, string> flag = WebApiFunc.Request4Picture(url, _userName, _pwd, "GET", "", contentType, MultiviewSnapShot.savePath);
                if (flag.Item1)
                {
                    // Success carries an empty string as data, as in CaptureNoPreview.
                    result.SetData("");
                }
                else
                {
                    // The helper's message is used as given; no device StatusString is involved
                    // because no envelope is parsed.
                    result.SetError(flag.Item2);
                }
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }
        /// <summary>
        /// LAPI/V1.0/Channels/0/Demo/Multiview/CalibrationFile
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public ResultModel<string> UploadCalibrationFile(string file)
        {
            // Sends calibration data with a POST to the channel-0 Multiview/CalibrationFile path
            // and reads the usual JSON envelope back.
            ResultModel<string> result = new ResultModel<string>();
            string responseData = string.Empty;
            string statusString = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/Multiview/CalibrationFile", _strIP);
                // The file argument is sent as the POST body exactly as given, through the same
                // Request helper and contentType as the JSON calls; no file is opened in this
                // method.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "POST", file, contentType, out statusString, _outputmsg);
                Root<string> root = new Root<string>();
                root = responseData.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // The upload counts as accepted only on StatusCode 0; the reply's Data string is
                // then returned.
                if (root.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(root.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(root.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;

            }
            catch (Exception ex)
            {
                // Exceptions become the error text and are logged, matching the other HTTP
                // methods.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// Sends the file at path to the ImageFuse CalibrationFile endpoint on channel 0 through
        /// PostRequest. Unlike most methods here, it writes nothing to the dialog and does not call
        /// LogError.
        /// </summary>
        public ResultModel<string> ImportConfigurationFile(string path)
        {
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                // This POST targets channel 0, while ImportConfigurationFileGet reads the
                // ImageFuse CalibrationFile from channel 1.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/ImageFuse/CalibrationFile", _strIP);

                // PostRequest takes the path instead of a body string and fills statusString,
                // which is used as the error when no envelope is available.
                responseData = WebApiFunc.PostRequest(url, _userName, _pwd,path, out statusString);
                Root<string> root = responseData.JsonDeserializeObject<Root<string>>();
                // The second call parses the same responseData again and yields the same envelope
                // as the first.
                root = responseData.JsonDeserializeObject<Root<string>>();
                // A StatusCode of 0 means the device accepted the file. Otherwise the device's
                // StatusString is the error; with no reply, PostRequest's message is.
                if (root == null)
                    result.SetError(statusString);
                else if (root.Response.StatusCode == 0)
                {
                    // The reply's Data string becomes the result when the device accepts the file.
                    result.SetData(root.Response.Data);
                   
                }
                else
                    result.SetError(root.Response.StatusString);
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept here, not the full ex.ToString used elsewhere, and the
                // exception is not logged.
                result.SetError(ex.Message);
            }
            // The single return after try/catch means every path, including the exception path,
            // returns this same result object.
            return result;
        }


        /// <summary>
        /// /LAPI/V1.0/Channels/1/Demo/ImageFuse/CalibrationFile 获取标定文件
        /// </summary>
        public ResultModel<string> ImportConfigurationFileGet()
        {
            // Fetches the ImageFuse calibration file from channel 1. Its success test runs the
            // other way round from every other method here.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/1/Demo/ImageFuse/CalibrationFile", _strIP);

                // The reply is read as text through the normal Request helper; what it holds
                // decides the outcome below.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                // A reply that parses as a JSON envelope is treated as failure, while a reply that
                // makes parsing throw is treated as the file content itself.
                try
                {
                    Root<string> root = responseData.JsonDeserializeObject<Root<string>>();
                    // Even an envelope with StatusCode 0 ends here as failure; the device's
                    // StatusString is not used and the fixed message is returned instead.
                    result.SetError("CalibrationFile Get fail");
                }
                catch
                {
                    // When parsing threw but responseData is null or empty, there is no content to
                    // return, so the error branch below is taken.
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                        // The raw reply text is echoed and returned unchanged as data.
                        result.SetData(responseData);
                    }
                    else
                    {
                        result.SetError("response is null");
                    }
     
                }

                
                // The closing separator is printed on every path that does not throw, whether the
                // result is data or an error.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // Only exceptions from outside the inner parse attempt reach here, such as from
                // the request itself; they are logged and returned as error text.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;
            }
         
        }
        #endregion

        #region 根据可视范围计算距离和截图需求的接口


        /// <summary>
        /// /LAPI/V1.0/IO/IDCardDetectInfo
        /// </summary>
        public ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo() {
            // Reads IDCardDetectInfo from the IO path with the shared GET-and-envelope sequence
            // and returns it as IDCardDetectInfoModel.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<IDCardDetectInfoModel> result = new ResultModel<IDCardDetectInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/IO/IDCardDetectInfo", _strIP);
                // A GET with an empty body; statusString is filled but the outcome comes from the
                // envelope.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<IDCardDetectInfoModel> rootResult = responseData.JsonDeserializeObject<Root<IDCardDetectInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // StatusCode 0 yields the model; any other code yields the device's StatusString.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // The full exception text becomes the error and the exception is logged.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }
        /// <summary>
        /// /LAPI/V1.0/IO/ICCardDetectInfo
        /// </summary>
        public ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo()
        {
            // Reads ICCardDetectInfo the same way GetIDCardDetectInfo reads its counterpart,
            // differing only in path and model type.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<ICCardDetectInfoModel> result = new ResultModel<ICCardDetectInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/IO/ICCardDetectInfo", _strIP);
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                // The reply's Data is deserialized into ICCardDetectInfoModel.
                Root<ICCardDetectInfoModel> rootResult = responseData.JsonDeserializeObject<Root<ICCardDetectInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Data is set only when the device reports StatusCode 0.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }
        /// <summary>
        ///LAPI/V1.0/Channel/0/PTZ/Capabilities 获取聚焦能力集
        /// </summary>
        public ResultModel<ZoomInfoModel> GetZoomInfo()
        {
            // Reads PTZ capability data and maps the reply's Data onto ZoomInfoModel; no method in
            // this file writes it back.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<ZoomInfoModel> result = new ResultModel<ZoomInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/PTZ/Capabilities", _strIP);
                // A plain GET; the raw reply is echoed in black on success and red on failure when
                // _outputmsg is set.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<ZoomInfoModel> rootResult = responseData.JsonDeserializeObject<Root<ZoomInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Only StatusCode 0 counts as success.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }
        }

        /// <summary>
        /// /LAPI/V1.0/Channels/0/Image/ImageClarData 获取图像清晰度数据
        /// </summary>
        /// <returns></returns>
        public ResultModel<ClearDataInfoModel> GetClearDataInfo()
        {
            // Reads image clarity data for channel 0 into ClearDataInfoModel using the shared
            // GET-and-envelope sequence.
            string responseData = string.Empty;
            string statusString = string.Empty;
            ResultModel<ClearDataInfoModel> result = new ResultModel<ClearDataInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/ImageClarData", _strIP);
                // The request carries no body; the reply is parsed as Root<ClearDataInfoModel>.
                responseData = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out statusString, _outputmsg);
                Root<ClearDataInfoModel> rootResult = responseData.JsonDeserializeObject<Root<ClearDataInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // StatusCode 0 gives the model as data, and any other code gives the device's
                // StatusString as the error.
                if (rootResult.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Black, true);
                    result.SetData(rootResult.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseData, ColorType.Red, true);
                    result.SetError(rootResult.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (System.Exception ex)
            {
                // As in the other getters, the exception text becomes the error and is logged, so
                // the caller always gets a ResultModel back.
                result.SetError(ex.ToString());
                this.LogError(ex);
                return result;

            }


        }
        #endregion

    }
}
