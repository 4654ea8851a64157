/*
 * Wraps a camera's LAPI HTTP endpoints for lens calibration, motor reset, focus and back-focus
 * positions, focus compensation, IO ports, lens parameters and OSD. Every method follows one
 * pattern. It builds a URL from the instance's device address and sends it through
 * WebApiFunc.Request with the stored user name, password and content type. It parses the reply as
 * a Root envelope, then maps a StatusCode of 0 to SetData and any other code to SetError with the
 * device's StatusString. Exceptions raised inside each try block become error results and are
 * logged, and the optional output sink receives a transcript framed by gray rule lines. Nothing in
 * these methods enforces an order between calls, so sequencing such as preparing calibration
 * before starting it is left to the caller.
 */
using System;
using System.IO;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;



using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice : IIPCDevice
    {
        #region 镜头矫正
        /// <summary>
        /// 镜头矫正预备工作
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> PreLensCalibration()
        {
            // The result is created before the try block so that the success path, the
            // device-error path and the catch handler all fill and return this same instance.
            ResultModel<string> result = new ResultModel<string>();

            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                // _outputmsg is optional: when it is null, every write through the
                // null-conditional call is skipped, while the request itself still runs.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                _outputmsg?.OutputMsgToDlg("镜头矫正预备工作\n", ColorType.Blue);
                // The preparation action is addressed only on channel 0, and the PUT carries an
                // empty body, so the path alone tells the device what to do.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channels/0/Demo/Equipment/LensCalibration/Preparation";
                string postData = string.Empty;
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                // A non-empty strErr means WebApiFunc.Request reported a failure. The method stops
                // here with that text both printed in red and stored as the error, before any
                // attempt to parse the response.
                if (!string.IsNullOrEmpty(strErr))
                {
                    _outputmsg?.OutputMsgToDlg(strErr + Environment.NewLine, ColorType.Red);
                    result.SetError(strErr);
                    return result;
                }
                var r = new Root<string>();
                // The reply is expected as a Root envelope whose Response holds StatusCode,
                // StatusString and Data. If the parsed object or its Response is null, the
                // NullReferenceException on the next test is caught below and returned as an error
                // result.
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                // StatusCode 0 is the only value treated as success. For example, a reply with
                // StatusCode 0 puts its Data string into the result and echoes the raw reply in
                // black. A reply with StatusCode 5 instead records StatusString as the error and
                // echoes the raw reply in red.
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);

                }
                // The closing rule is printed on both the success and the device-error path, so
                // each completed call appears as one framed block in the output.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return result;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type, message and stack trace, so the caller's
                // error text carries the full detail. The same text is printed in red and the
                // exception is passed to LogError.
                result.SetError(ex.ToString());
                _outputmsg?.OutputMsgToDlg(ex.ToString() + Environment.NewLine, ColorType.Red);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 开始镜头矫正
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> StartLensCalibration()
        {
            ResultModel<string> result = new ResultModel<string>();

            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                _outputmsg?.OutputMsgToDlg("开始镜头矫正\n", ColorType.Blue);
                // Same PUT-with-empty-body pattern as preparation, aimed at the Start action of
                // the same channel 0 calibration resource. The device's reply Data is returned as
                // a plain string.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channels/0/Demo/Equipment/LensCalibration/Start";
                string postData = string.Empty;
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                if (!string.IsNullOrEmpty(strErr))
                {
                    _outputmsg?.OutputMsgToDlg(strErr + Environment.NewLine, ColorType.Red);
                    result.SetError(strErr);
                    return result;
                }
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);

                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                _outputmsg?.OutputMsgToDlg(ex.ToString() + Environment.NewLine, ColorType.Red);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 查询镜头矫正状态
        /// </summary>
        /// <returns></returns>
        public ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatus()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<LensCalibrationInfoModel> result = new ResultModel<LensCalibrationInfoModel>();
            string sURL = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                _outputmsg?.OutputMsgToDlg("查询镜头矫正状态\n", ColorType.Blue);
                // Status is read with a GET on the channel 0 calibration resource. Unlike the two
                // PUT actions, the payload comes back typed as LensCalibrationInfoModel rather
                // than as a string.
                sURL = $"http://{_strIP}/LAPI/V1.0/Channels/0/Demo/Equipment/LensCalibration/Status";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                if (!string.IsNullOrEmpty(strErr))
                {
                    _outputmsg?.OutputMsgToDlg(strErr + Environment.NewLine, ColorType.Red);
                    result.SetError(strErr);
                    return result;
                }
                var r = new Root<LensCalibrationInfoModel>();
                // On StatusCode 0 the Data member bound to LensCalibrationInfoModel becomes the
                // result's data, so its shape depends on how that model maps the device's JSON.
                r = response.JsonDeserializeObject<Root<LensCalibrationInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);

                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                _outputmsg?.OutputMsgToDlg(ex.ToString() + Environment.NewLine, ColorType.Red);
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 镜头复位
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> MotorReset()
        {
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The motor reset is a PUT with no body on channel 0. Unlike the calibration
                // calls, this method prints no blue title line, so its transcript starts directly
                // with the rule and the request output.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channels/0/Demo/Equipment/Motor/Reset";
                string postData = string.Empty;
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                // The success rule is the same as above: only StatusCode 0 yields data, and any
                // other code turns StatusString into the error.
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return result;
            }
            catch (Exception ex)
            {
                // This handler, and those of every later method here, stores and logs the
                // exception but writes nothing to the output sink. A failed call therefore leaves
                // its framed transcript without the closing gray rule.
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }

        /// <summary>
        /// 查询镜头光学变倍比的理论对焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<FocusInfo> GetFocusPosByZoomRatio(AbsoluteZoom ZoomRatio)
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<FocusInfo> result = new ResultModel<FocusInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The path has no channel segment, and the zoom ratio travels as a query parameter
                // taken from ZoomRatio.ZoomRatio through string interpolation. For example, a
                // value of 10 produces TheoreticFocusPos?ZoomRatio=10. A null ZoomRatio argument
                // throws at this line and comes back as an error result through the catch.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/TheoreticFocusPos?ZoomRatio={ZoomRatio.ZoomRatio}";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<FocusInfo>();
                // The reply's Data is bound to FocusInfo, the same type that GetFocusPos returns
                // and SetFocusPos accepts, so a theoretical position can be handed straight to
                // SetFocusPos.
                r = response.JsonDeserializeObject<Root<FocusInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 查询对焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<FocusInfo> GetFocusPos()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<FocusInfo> result = new ResultModel<FocusInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The FocusPos resource serves both reading, with this GET, and writing, with the
                // PUT in SetFocusPos. The two calls differ only in HTTP method and body.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/FocusPos";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<FocusInfo>();
                // On success the current position comes back as a FocusInfo; on a nonzero
                // StatusCode the result holds only the device's StatusString.
                r = response.JsonDeserializeObject<Root<FocusInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 设置对焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetFocusPos(FocusInfo focusInfo)
        {
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/FocusPos";
                // The given FocusInfo is serialized with ToJson into the PUT body. The reply is
                // read only as a Root<string> acknowledgement, so the result carries whatever Data
                // string the device sends back, not the position that was set.
                string postData = focusInfo.ToJson();
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 查询标准后焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<BackFocusPosInfo> GetBackFocusPosInfo()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<BackFocusPosInfo> result = new ResultModel<BackFocusPosInfo>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Reads the StdABFPos resource, again without a channel segment, and binds its
                // Data to BackFocusPosInfo. Writing back focus goes through SetBackFocus instead,
                // which uses a different path under Image and a different model, BackFocus.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/StdABFPos";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<BackFocusPosInfo>();
                r = response.JsonDeserializeObject<Root<BackFocusPosInfo>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 查询镜头对焦补偿值
        /// </summary>
        /// <returns></returns>
        public ResultModel<LensMotorDeviation> GetLensMotorDeviation()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<LensMotorDeviation> result = new ResultModel<LensMotorDeviation>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Reads the LensMotorDeviation resource and binds it to the LensMotorDeviation
                // model. SetLensMotorDeviation targets this same path with PUT.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/LensMotorDeviation";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<LensMotorDeviation>();
                r = response.JsonDeserializeObject<Root<LensMotorDeviation>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 设置镜头对焦补偿值
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetLensMotorDeviation()
        {
            ResultModel<string> result = new ResultModel<string>();

            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Same resource as GetLensMotorDeviation, addressed with PUT instead of GET. On
                // success the device's Data is passed through as a string.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Demo/Equipment/LensMotorDeviation";
                string postData = string.Empty;
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);

                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 设置后焦
        /// </summary>
        /// <param name="backFocus"></param>
        /// <returns></returns>
        public ResultModel<string> SetBackFocus(BackFocus backFocus)
        {
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // This path sits under Image and carries neither a channel nor the Demo/Equipment
                // segments used by the focus-position calls above. The BackFocus argument is
                // serialized with ToJson as the PUT body.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Image/BackFocus";
                string postData = backFocus.ToJson();
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                // Only the acknowledgement envelope is parsed. A StatusCode other than 0 surfaces
                // as StatusString in the result's error, with the raw reply shown in red.
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 获取摄像机IO配置
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraIOPortModel> GetCameraIOPort()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<CameraIOPortModel> result = new ResultModel<CameraIOPortModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // IO configuration lives at IO/IOPort with no channel segment. SetCameraIOPort
                // writes the same path, and the CameraIOPortModel read here is the type that
                // method accepts.
                string sURL = $"http://{_strIP}/LAPI/V1.0/IO/IOPort";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<CameraIOPortModel>();
                r = response.JsonDeserializeObject<Root<CameraIOPortModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 设置摄像机IO配置
        /// </summary>
        /// <param name="cameraIOPort"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraIOPort(CameraIOPortModel cameraIOPort)
        {
            ResultModel<string> result = new ResultModel<string>();

            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                string sURL = $"http://{_strIP}/LAPI/V1.0/IO/IOPort";
                // The model passed in is serialized with ToJson as the full PUT body. The reply is
                // parsed as a string acknowledgement rather than the updated configuration.
                string postData = cameraIOPort.ToJson();
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 获取摄像机镜头参数
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraLensParam> GetCameraLensParam()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<CameraLensParam> result = new ResultModel<CameraLensParam>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Lens parameters use the segment Channel/0, while the calibration calls use
                // Channels/0; each path is sent exactly as written. SetCameraLensParam reads and
                // writes this same resource.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channel/0/Image/LensParam";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<CameraLensParam>();
                r = response.JsonDeserializeObject<Root<CameraLensParam>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 设置摄像机镜头参数
        /// </summary>
        /// <param name="cameraLensParam"></param>
        /// <returns></returns>
        public ResultModel<string> SetCameraLensParam(CameraLensParam cameraLensParam)
        {
            ResultModel<string> result = new ResultModel<string>();
            string response = string.Empty;
            string strErr = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channel/0/Image/LensParam";
                // The CameraLensParam is serialized with ToJson into the PUT body. The result's
                // data is the device's acknowledgement string, not the stored parameters.
                string postData = cameraLensParam.ToJson();
                response = WebApiFunc.Request(sURL, _userName, _pwd, "PUT", postData, contentType, out strErr, _outputmsg);
                var r = new Root<string>();
                r = response.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// 获取摄像机OSD配置
        /// </summary>
        /// <returns></returns>
        public ResultModel<CameraOSD> GetCameraOSD()
        {
            string response = string.Empty;
            string strErr = string.Empty;
            ResultModel<CameraOSD> result = new ResultModel<CameraOSD>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Only channel 0's OSD configuration is read, from the Media branch rather than
                // the Image branch used for lens parameters. Its Data is bound to CameraOSD.
                string sURL = $"http://{_strIP}/LAPI/V1.0/Channel/0/Media/OSD";
                response = WebApiFunc.Request(sURL, _userName, _pwd, "GET", "", contentType, out strErr, _outputmsg);
                var r = new Root<CameraOSD>();
                // As in the other methods, a StatusCode of 0 yields the CameraOSD as data, and any
                // other code leaves the result carrying StatusString as its error.
                r = response.JsonDeserializeObject<Root<CameraOSD>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (r.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Black);
                    result.SetData(r.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(response, ColorType.Red);
                    result.SetError(r.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }
        #endregion
    }
}
