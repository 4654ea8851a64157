/*
 * Reads and writes camera settings, mostly over the device's HTTP API: image light mode, fisheye
 * calibration and the red-square overlay, PTZ zoom and focus values, network detection, and
 * authorization-module data. Each HTTP method builds a URL from the device address in _strIP and
 * sends it through WebApiFunc.Request with the instance's stored user name, password and
 * contentType. It then parses the reply text into a Root envelope whose Response carries
 * StatusCode, StatusString and Data. A StatusCode of 0 puts Data into the returned ResultModel;
 * any other code stores StatusString as the error, and the raw reply is echoed to _outputmsg
 * between gray separator lines. SetFishEyeMode instead calls the native SDK on the m_lpRealHandle
 * handle.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// IPCv3接口实现
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// Reads channel 0's light mode with a GET and an empty body. Callers read the outcome from
        /// the ResultModel rather than by catching exceptions: a thrown failure, like a non-zero
        /// StatusCode, comes back as an error on the result, and only StatusCode 0 fills it with
        /// the ImageLightMode data.
        /// </summary>
        public ResultModel<ImageLightMode> GetLightMode()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<ImageLightMode> result = new ResultModel<ImageLightMode>();
            try
            {
                // Opens this request's log block in gray. The closing separator after the status
                // check is reached only on the normal path, so a thrown exception leaves the block
                // without its closing line.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                // The channel number is fixed at 0 in the path, so only the first channel's light
                // mode is read.
                string strurl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/LightMode", _strIP);

                // The call returns the reply body as text; the credentials and contentType are the
                // instance's shared state, so every request in this class authenticates with
                // whatever the instance was configured with.
                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                // The reply text is parsed before any status is judged; the outcome comes from
                // Response.StatusCode inside the JSON, not from a separate transport flag.
                Root<ImageLightMode> rootObj = strResData.JsonDeserializeObject<Root<ImageLightMode>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // 0 is the only success value. For example, a reply with StatusCode 0 stores its
                // Data and is printed in black, while a reply with StatusCode 5 stores its
                // StatusString as the error and the same raw JSON is printed in red.
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type and stack trace in the error text;
                // SetFishEyeCali and CloseFishEyeRedSquare store only ex.Message, so their errors
                // are shorter.
                result.SetError(ex.ToString());
                // The exception is logged as well as returned, so it is recorded even when a
                // caller ignores the result.
                LogError(ex);
                return result;
            }

        }

        /// <summary>
        /// Turns fisheye calibration on or off with a PUT. The bool is translated into the device's
        /// integer flag, and on success the result holds the string Data from the device's reply.
        /// </summary>
        public ResultModel<string> SetFishEyeCali(bool enable)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/FishEyeCalibration", _strIP);//北京平台设备有两个类型的值对应enable1,和enable2,此处代表enable2(1表示不启用，0表示启用)

                EnableFishEyeCali fishEyeCali = new EnableFishEyeCali();
                // Inverted mapping as a worked case: enable = true sends Enable = 0, and enable =
                // false sends Enable = 1.
                fishEyeCali.Enable = enable ? 0 : 1;
                string reqBodyStr = fishEyeCali.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                // The empty Root created here is replaced by the deserialized reply on the next
                // line, so only the parsed object reaches the status check.
                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception ex)
            {
                // Only the message is kept, without the stack trace that most other methods here
                // put into the error.
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// Writes fisheye calibration parameters with a PUT to the same path GetFishEyeCaliInfo
        /// reads, so values set here come back through that method in the same FishEyeCaliInfo
        /// shape.
        /// </summary>
        public ResultModel<string> SetFishEyeCaliInfo(FishEyeCaliInfo fishEyeCaliInfo)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {

                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/FishEyeCalibrationInfo", _strIP);

                // The whole model is serialized as given. No field is checked or filled in here,
                // so the device alone decides whether the values are acceptable and reports that
                // through StatusCode.
                string reqBodyStr = fishEyeCaliInfo.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Reads the fisheye calibration parameters into FishEyeCaliInfo. It pairs with
        /// SetFishEyeCaliInfo, which writes the same path, so a caller can read the values, change
        /// them and send them back.
        /// </summary>
        public ResultModel<FishEyeCaliInfo> GetFishEyeCaliInfo()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<FishEyeCaliInfo> result = new ResultModel<FishEyeCaliInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/FishEyeCalibrationInfo", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<FishEyeCaliInfo> rootObj = strResData.JsonDeserializeObject<Root<FishEyeCaliInfo>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Sets PTZ mode and installation mode through the native SDK rather than over HTTP.
        /// Nothing is written to _outputmsg, and SDK failures are reported through the SDK's
        /// last-error code instead of a JSON StatusString.
        /// </summary>
        public ResultModel<string> SetFishEyeMode(int PtzMode, int InstallMode)
        {
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                // The SDK calls run only for a non-zero stream handle. With a zero handle the
                // method returns the result exactly as it was created, without calling SetData or
                // SetError.
                if (m_lpRealHandle != IntPtr.Zero)
                {
                    bool bRet;
                    int iPtzMode;
                    int iInstallMode;

                    bRet = NETSDKPrivate.NETDEV_GetPtzAndFixMode(m_lpRealHandle, out iPtzMode, out iInstallMode);
                    if (!bRet)
                    {
                        // NETDEV_GetLastError returns the SDK's numeric code. Casting it to
                        // ErrorInfo and calling ToString gives the enum member's name, or the
                        // plain number if ErrorInfo has no member for that code.
                        result.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    }

                    iPtzMode = PtzMode;
                    iInstallMode = InstallMode;

                    // The caller's two values go straight to the SDK. On success the result
                    // carries an empty string as Data, because the SDK returns only a bool.
                    bRet = NETSDKPrivate.NETDEV_SetPtzAndFixMode(m_lpRealHandle, iPtzMode, iInstallMode);
                    if (!bRet)
                    {
                        result.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    }
                    else
                    {
                        result.SetData("");
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // The exception text is returned on the result, without the LogError call that the
                // HTTP methods make.
                result.SetError(ex.ToString());
                return result;
            }
        }

        /// <summary>
        /// The bool drives the red-square flag in both directions with the same inverted mapping as
        /// SetFishEyeCali: enable = true sends Enable = 0, and enable = false sends Enable = 1.
        /// </summary>
        public ResultModel<string> CloseFishEyeRedSquare(bool enable)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/FisheyeRedSquare", _strIP);

                EnableFishEyeRedSquare fishEyeCali = new EnableFishEyeRedSquare();
                fishEyeCali.Enable = enable ? 0 : 1;
                string reqBodyStr = fishEyeCali.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                // As in the other setters, this placeholder Root is overwritten by the parsed
                // reply before it is read.
                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Reads PTZ zoom/focus rate values into PTZAbsZoomFocusRate from the same path that
        /// SetPTZAbsZoomFocusRate writes, so the two form a read/modify/write pair.
        /// </summary>
        public ResultModel<PTZAbsZoomFocusRate> GetPTZAbsZoomFocusRate()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<PTZAbsZoomFocusRate> result = new ResultModel<PTZAbsZoomFocusRate>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/System/DeviceStatus/PTZAbsZoom", _strIP);


                // This is a GET with an empty body; any selection of what to read is carried by
                // the path alone.
                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<PTZAbsZoomFocusRate> rootObj = strResData.JsonDeserializeObject<Root<PTZAbsZoomFocusRate>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Sends the caller's PTZAbsZoomFocusRate with a PUT. On success Data holds only the
        /// device's string reply, so a caller that needs the values actually applied can read them
        /// back with GetPTZAbsZoomFocusRate.
        /// </summary>
        public ResultModel<string> SetPTZAbsZoomFocusRate(PTZAbsZoomFocusRate ptzAbsZoomFocusRate)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/System/DeviceStatus/PTZAbsZoom", _strIP);

                string reqBodyStr = ptzAbsZoomFocusRate.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Reads the absolute zoom/focus position into PTZAbsZoomFocusPos from the path that
        /// SetPTZAbsZoomFocusPos writes.
        /// </summary>
        public ResultModel<PTZAbsZoomFocusPos> GetPTZAbsZoomFocusPos()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<PTZAbsZoomFocusPos> result = new ResultModel<PTZAbsZoomFocusPos>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/Demo/Equipment/FocusPos", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<PTZAbsZoomFocusPos> rootObj = strResData.JsonDeserializeObject<Root<PTZAbsZoomFocusPos>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Writes a zoom/focus position with a PUT. The device validates the values and reports a
        /// rejection through a non-zero StatusCode, which becomes the result's error.
        /// </summary>
        public ResultModel<string> SetPTZAbsZoomFocusPos(PTZAbsZoomFocusPos ptzAbsZoomFocusPos)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/Demo/Equipment/FocusPos", _strIP);

                string reqBodyStr = ptzAbsZoomFocusPos.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Reads PTZAbsZoomFocusClearPos with a GET. No method in this class writes to this path,
        /// so the values can only be read here.
        /// </summary>
        public ResultModel<PTZAbsZoomFocusClearPos> GetPTZAbsZoomFocusClearPos()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<PTZAbsZoomFocusClearPos> result = new ResultModel<PTZAbsZoomFocusClearPos>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/Demo/Equipment/FocusPosByZoom", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<PTZAbsZoomFocusClearPos> rootObj = strResData.JsonDeserializeObject<Root<PTZAbsZoomFocusClearPos>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // As in the other getters, Data is copied into the result only for StatusCode 0;
                // any other code leaves the result with StatusString as its error.
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Writes network-detection settings for channel 0 with a PUT to the same path GetNetDetect
        /// reads, so the NetDetectEntity sent here has the shape that comes back there.
        /// </summary>
        public ResultModel<string> SetNetDetect(NetDetectEntity netDetectEntity)
        {
            ResultModel<string> result = new ResultModel<string>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/V1.0/Channel/0/Demo/NetDetect", _strIP);

                // The entity is serialized whole, so every field it holds is sent, including ones
                // the caller did not change; reading with GetNetDetect first keeps the other
                // settings as they were.
                string reqBodyStr = netDetectEntity.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "PUT", reqBodyStr, contentType, out err, _outputmsg);

                Root<string> rootObj = new Root<string>();
                rootObj = resJsonStr.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Reads channel 0's network-detection settings into NetDetectEntity. The result can be
        /// edited and passed to SetNetDetect, which uses the same path.
        /// </summary>
        public ResultModel<NetDetectEntity> GetNetDetect()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<NetDetectEntity> result = new ResultModel<NetDetectEntity>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/V1.0/Channel/0/Demo/NetDetect", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<NetDetectEntity> rootObj = strResData.JsonDeserializeObject<Root<NetDetectEntity>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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

        public ResultModel<string> StartMediaStream(string pcIpAddress, ushort usPort)
        {
            return null;
        }

        public ResultModel<string> StopMediaStream()
        {
            return null;
        }

        /// <summary>
        /// Reads the authorization module's Quoto data into AuthoServerQuoto with a GET.
        /// </summary>
        public ResultModel<AuthoServerQuoto> GetAuthoServerInfo()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<AuthoServerQuoto> result = new ResultModel<AuthoServerQuoto>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/Module/Quoto", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<AuthoServerQuoto> rootObj = strResData.JsonDeserializeObject<Root<AuthoServerQuoto>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// Fetches the device's RSA information as AuthServerRSAInfo from the system security path
        /// with a GET and an empty body.
        /// </summary>
        public ResultModel<AuthServerRSAInfo> GetAuthServerRSA()
        {
            string strResData = string.Empty;
            string err = string.Empty;
            ResultModel<AuthServerRSAInfo> result = new ResultModel<AuthServerRSAInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                string strurl = string.Format("http://{0}/LAPI/V1.0/System/Security/RSA", _strIP);


                strResData = WebApiFunc.Request(strurl, _userName, _pwd, "GET", "", contentType, out err, _outputmsg);

                Root<AuthServerRSAInfo> rootObj = strResData.JsonDeserializeObject<Root<AuthServerRSAInfo>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResData, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
        /// This is the only POST in this class. It sends the caller's ModuleAuthData as the body
        /// and, unlike the setters that return string Data, parses the reply's Data into
        /// AuthServerLicense.
        /// </summary>
        public ResultModel<AuthServerLicense> GetAuthServerLicense(ModuleAuthData moduleAuthData)
        {
            ResultModel<AuthServerLicense> result = new ResultModel<AuthServerLicense>();
            string resJsonStr = string.Empty;
            string err = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strurl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/Module/License", _strIP);

                string reqBodyStr = moduleAuthData.ToJson();

                resJsonStr = WebApiFunc.Request(strurl, _userName, _pwd, "POST", reqBodyStr, contentType, out err, _outputmsg);

                // The reply is parsed directly into the license envelope. A non-zero StatusCode
                // leaves the result without license data and with StatusString as the error.
                Root<AuthServerLicense> rootObj = resJsonStr.JsonDeserializeObject<Root<AuthServerLicense>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(resJsonStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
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
    }
}
