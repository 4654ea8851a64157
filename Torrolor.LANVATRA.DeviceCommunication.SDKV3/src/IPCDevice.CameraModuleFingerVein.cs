/*
 * Reads and writes camera, fill-light, focus, finger-vein, audio echo, thermal palette and OSD
 * settings on a networked device, with each call making one HTTP request to a LAPI path on the
 * device. Every method builds its URL from the shared _strIP and sends it through
 * WebApiFunc.Request with the shared _userName, _pwd and contentType. It then parses the JSON
 * reply into a Root<T> envelope, and Response.StatusCode decides between ResultModel.SetData and
 * SetError. Getters send GET with an empty body and parse Data as their model type; setters
 * serialize their argument with ToJson, send PUT and parse the reply as Root<string>. Separators,
 * the raw reply and a colour-coded outcome go to the optional _outputmsg sink, and any exception
 * in the try block becomes an error result plus a LogError call; since no method here writes
 * instance state, calls need no fixed order.
 */
using System;

using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Windows.Forms;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// IPC设备类
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        #region IIPCDevice Members
        #region IPC设备

        /// <summary>
        /// 设置视频类型获取数据类型（视频/图片）
        /// </summary>
        /// <param name="videoTypeModel">视频类型模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetVideoTypeModel(VideoTypeModel videoTypeModel)
        {
            // The result is filled exactly once on each path: by SetData for a zero status, by
            // SetError with StatusString for a nonzero status, or by SetError in the catch block.
            // Exceptions from the try block are therefore returned to the caller as an error
            // result and do not propagate.
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;
            try
            {
                // The gray star line brackets one exchange in the output dialog. When _outputmsg
                // is null, the ?. operator skips every log call, but the request and result
                // handling still run in full.
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Only _strIP is substituted into the template, and the scheme is fixed to plain
                // http. This path targets channel 0's CurrentDataType resource, and no getter in
                // this set reads it back.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/CurrentDataType", this._strIP);

                // Serialization runs inside the try block, so any exception raised while building
                // the body is reported through the catch block in the same way as a network or
                // parse failure.
                string sendContent = videoTypeModel.ToJson();
                // The reply body arrives in revStr. The same string is parsed below and also
                // echoed verbatim to the output sink, so the dialog shows exactly what the device
                // sent.
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                // Setters parse the reply as Root<string>, so whatever sits in Response.Data is
                // read as a string no matter which model was sent. The decision below rests only
                // on StatusCode, and StatusString is used only for the failure message.
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Zero is the only success code. For example, StatusCode 0 passes Data to SetData,
                // while any other value, such as 1, ignores Data and records StatusString as the
                // error. If parsing yields no object with a Response, this dereference throws and
                // the catch block takes over.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    // Red marks the failure branch and black marks success, so the colour of the
                    // echoed reply is how the dialog shows which branch ran.
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace, so this error text is
                // far longer than a device StatusString. LogError records the same exception
                // separately.
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }
        /// <summary>
        /// 获取视频类型获取数据类型（视频/图片）
        /// </summary>
        /// <returns>视频类型模型</returns>
        public ResultModel<CameraModuleClarDataModel> GetCameraModuleClarDataModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            // Reads the image clarity data from channel 0's Demo resource. That path is separate
            // from the channel-less Image/Clarity resource used by the focus getter and setter,
            // and no method here writes to it.
            ResultModel<CameraModuleClarDataModel> result = new ResultModel<CameraModuleClarDataModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/ImageClarData", this._strIP);

                // GET with an empty body. Unlike the setters, this method parses the reply
                // directly into Root<CameraModuleClarDataModel>, so on success the typed Data
                // object is what reaches SetData.
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<CameraModuleClarDataModel> rootObj = revStr.JsonDeserializeObject<Root<CameraModuleClarDataModel>>();
                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // The same rule applies here: only StatusCode 0 counts as success. On any other
                // code SetData is never called, so the caller must check the result's error state
                // before using its data.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);

                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, this catch stores only ex.Message, so the caller
                // sees the message text without the type name or stack trace. LogError still
                // receives the whole exception.
                result.SetError(ex.Message);
                LogError(ex);
                return result;
            }
        }
        /// <summary>
        /// 获取补光灯控制模型
        /// </summary>
        /// <returns>补光灯控制模型</returns>
        public ResultModel<CameraPLICRCtrlModel> GetCameraPLICRCtrlModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<CameraPLICRCtrlModel> result = new ResultModel<CameraPLICRCtrlModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // IO/SubDeviceSwitch sits outside any channel. SetCameraPLICRCtrlModel uses the
                // same URL, so a model read here can be edited and sent back to the same resource
                // with PUT.
                string url = string.Format("http://{0}/LAPI/V1.0/IO/SubDeviceSwitch", this._strIP);

                // The empty string is the request body for GET. The method, credentials and
                // contentType are the same values every getter in this set passes.
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<CameraPLICRCtrlModel> rootObj = revStr.JsonDeserializeObject<Root<CameraPLICRCtrlModel>>();
                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // A nonzero code leaves the result with StatusString as its error and no data. The
                // raw reply is still echoed in red, so the device's full error response stays
                // visible in the dialog.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 设置补光灯控制模型
        /// </summary>
        /// <param name="cameraPLICRCtrlModel">补光灯控制模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetCameraPLICRCtrlModel(CameraPLICRCtrlModel cameraPLICRCtrlModel)
        {
            // Mirrors GetCameraPLICRCtrlModel on the same URL but writes with PUT. The typed model
            // goes out as JSON, while the reply comes back only as Root<string>.
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/IO/SubDeviceSwitch", this._strIP);

                // The whole cameraPLICRCtrlModel is serialized as the body, so its serialized
                // properties are sent together in one PUT.
                string sendContent = cameraPLICRCtrlModel.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Success is judged from the envelope's StatusCode alone. A zero code returns the
                // reply's Data string, and any other code returns StatusString as the error.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the error message
                // here, as in every catch block except the clarity data getter.
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }
        /// <summary>
        /// 设置摄像机焦点状态模型
        /// </summary>
        /// <param name="cameraFocusStatModel">摄像机焦点状态模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetCameraFocusStatModel(CameraFocusStatModel cameraFocusStatModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Image/Clarity has no channel segment, which separates it from the channel 0
                // Demo/ImageClarData path. GetCameraFocusStatModel reads the same URL with GET.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Clarity", this._strIP);

                // cameraFocusStatModel is serialized inside the try block, so any serialization
                // failure returns an error result instead of throwing to the caller.
                string sendContent = cameraFocusStatModel.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // On StatusCode 0 the reply's Data string is returned. Any other code returns
                // StatusString, so the caller cannot tell a rejected focus setting from other
                // device errors except through that text.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 获取摄像机焦点状态模型
        /// </summary>
        /// <returns>摄像机焦点状态模型</returns>
        public ResultModel<CameraFocusStatModel> GetCameraFocusStatModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<CameraFocusStatModel> result = new ResultModel<CameraFocusStatModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Same Image/Clarity URL as SetCameraFocusStatModel, read with GET, so the model
                // type parsed here matches the one the setter sends.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Clarity", this._strIP);

                // Each call makes a fresh request with no caching, so reading the focus state
                // repeatedly costs one HTTP round trip per call.
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<CameraFocusStatModel> rootObj = revStr.JsonDeserializeObject<Root<CameraFocusStatModel>>();
                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Only a zero status hands the parsed CameraFocusStatModel to SetData. Every other
                // status records StatusString.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 获取指静脉算法调试配置模型
        /// </summary>
        /// <returns>指静脉算法调试配置模型</returns>
        public ResultModel<FingerVeinDebugCfgModel> GetFingerVeinDebugCfgModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<FingerVeinDebugCfgModel> result = new ResultModel<FingerVeinDebugCfgModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Smart/UvfDebugCfg is read here with GET and written by
                // SetFingerVeinDebugCfgModel with PUT, so the two methods form a read-modify-write
                // pair on one resource.
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfDebugCfg", this._strIP);

                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<FingerVeinDebugCfgModel> rootObj = revStr.JsonDeserializeObject<Root<FingerVeinDebugCfgModel>>();
                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Zero status yields the parsed FingerVeinDebugCfgModel. Any other value yields
                // StatusString as the error, with the raw reply echoed in red.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                #endregion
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
        /// 设置指静脉算法调试配置模型
        /// </summary>
        /// <param name="fingerVeinDebugCfgModel">指静脉算法调试配置模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetFingerVeinDebugCfgModel(FingerVeinDebugCfgModel fingerVeinDebugCfgModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfDebugCfg", this._strIP);

                // The debug configuration is serialized whole into the PUT body. The reply is
                // parsed as Root<string> whatever the device puts in Data.
                string sendContent = fingerVeinDebugCfgModel.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // The outcome depends only on StatusCode. For a zero code the Data string goes to
                // SetData, and for a nonzero code StatusString goes to SetError.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 获取指静脉采集模型
        /// </summary>
        /// <returns>指静脉采集模型</returns>
        public ResultModel<FingerVeinCaptureModel> GetFingerVeinCaptureModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<FingerVeinCaptureModel> result = new ResultModel<FingerVeinCaptureModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Smart/UvfCapture is shared with SetFingerVeinCaptureModel. This GET returns the
                // capture settings as a FingerVeinCaptureModel when the status is zero.
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfCapture", this._strIP);

                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<FingerVeinCaptureModel> rootObj = revStr.JsonDeserializeObject<Root<FingerVeinCaptureModel>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // A failed parse or a missing Response throws at this dereference and is reported
                // through the catch block. A well-formed nonzero status is reported through
                // StatusString instead.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 设置指静脉采集模型
        /// </summary>
        /// <param name="fingerVeinCaptureModel">指静脉采集模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetFingerVeinCaptureModel(FingerVeinCaptureModel fingerVeinCaptureModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfCapture", this._strIP);

                // Writes the capture model to the same Smart/UvfCapture resource that
                // GetFingerVeinCaptureModel reads, serialized whole into the PUT body.
                string sendContent = fingerVeinCaptureModel.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Zero status returns the reply's Data string, and any other status returns
                // StatusString. The colour of the echoed reply follows the same split.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 获取指静脉手指准备状态模型
        /// </summary>
        /// <returns>指静脉手指准备状态模型</returns>
        public ResultModel<FingerVeinReadyStatusModel> GetFingerVeinReadyStatusModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<FingerVeinReadyStatusModel> result = new ResultModel<FingerVeinReadyStatusModel>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Smart/UvfFingerState is only read in this set, with no matching PUT. Each call
                // issues a new GET, so polling the finger state means one request per poll.
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfFingerState", this._strIP);

                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<FingerVeinReadyStatusModel> rootObj = revStr.JsonDeserializeObject<Root<FingerVeinReadyStatusModel>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // On a zero status the parsed FingerVeinReadyStatusModel is passed to SetData.
                // Otherwise the result holds StatusString and no state object.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 设置指静脉中控机指静脉存储用户信息删除模型
        /// </summary>
        /// <param name="fingerVeinUvfDelPersion">指静脉中控机指静脉存储用户信息删除模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetFingerVeinUvfDelPersionModel(FingerVeinUvfDelPersion fingerVeinUvfDelPersion)
        {
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The removal is requested with PUT to Smart/UvfDelPerson rather than an HTTP
                // DELETE. What to remove is described entirely by the JSON body.
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfDelPerson", this._strIP);

                // fingerVeinUvfDelPersion is serialized inside the try block, so a failure
                // building the body returns an error result without contacting the device.
                string sendContent = fingerVeinUvfDelPersion.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Success is judged from StatusCode alone. A zero code returns the reply's Data
                // string, and a nonzero code returns StatusString as the error text.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 获取指静脉中控机指静脉采集比对模型
        /// </summary>
        /// <returns>指静脉中控机指静脉采集比对模型</returns>
        public ResultModel<FingerVeinUvfCompare> GetFingerVeinUvfCompareModel()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<FingerVeinUvfCompare> result = new ResultModel<FingerVeinUvfCompare>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Smart/UvfCompare is read with GET and parsed as a FingerVeinUvfCompare. There is
                // no setter for this path among these methods.
                string url = string.Format("http://{0}/LAPI/V1.0/Smart/UvfCompare", this._strIP);

                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<FingerVeinUvfCompare> rootObj = revStr.JsonDeserializeObject<Root<FingerVeinUvfCompare>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Only StatusCode 0 passes the parsed comparison model to SetData. Every other
                // code records StatusString, and the raw reply is shown in red.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 设置音频回放控制模型
        /// </summary>
        /// <param name="echoesTestInfo">音频回放控制信息模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> AudioPlayControl(EchoesTestInfo echoesTestInfo)
        {
            ResultModel<string> result = new ResultModel<string>();
            
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Channel 0's Media/Audio/EchoesTest resource takes the control request as a PUT,
                // in the same way the setters above send their models.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Audio/EchoesTest", this._strIP);

                // echoesTestInfo is serialized whole as the control body, and on success the
                // reply's Data string is returned through SetData.
                string sendContent = echoesTestInfo.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // As with the setters, the reply is parsed as Root<string>, and StatusCode 0 is
                // the only value treated as success.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// 设置热成像调色模式
        /// </summary>
        /// <param name="therImgPaletteModel">热成像调色模式模型</param>
        /// <returns>结果集</returns>
        public ResultModel<string> SetTherImgPaletteModel(TherImgPaletteModel therImgPaletteModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string revStr = string.Empty;
            string codeStr = string.Empty;

            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Channel 2 appears only in this path. The image and audio paths use channel 0,
                // and the OSD read uses a Channel/1 path, so this palette call addresses a
                // different channel from the other image calls.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Image/Palette", this._strIP);

                // therImgPaletteModel is serialized inside the try block and sent as the PUT body
                // to the palette resource.
                string sendContent = therImgPaletteModel.ToJson();
                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "PUT", sendContent, this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<string> rootObj = new Root<string>();
                rootObj = revStr.JsonDeserializeObject<Root<string>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Zero status returns the reply's Data string. Any other value returns
                // StatusString as the error, with the reply echoed in red.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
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
        /// Reads OSD entry 0 from a Channel/1 path with GET and, on a zero status, returns it as a
        /// CameraOSD. It follows the same envelope, colour-coded logging and catch handling as the
        /// other getters, and since both indices are fixed in the URL, no other OSD entry or
        /// channel can be read through this method.
        /// </summary>
        public ResultModel<CameraOSD> GetOSDModel1()
        {
            string revStr = string.Empty;
            string codeStr = string.Empty;

            ResultModel<CameraOSD> result = new ResultModel<CameraOSD>();
            try
            {
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/1/Media/OSD/0", this._strIP);

                revStr = WebApiFunc.Request(url, this._userName, this._pwd, "GET", "", this.contentType, out codeStr, this._outputmsg);
                #region 对返回结果处理
                //获取Root
                Root<CameraOSD> rootObj = revStr.JsonDeserializeObject<Root<CameraOSD>>();

                this._outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                // Only StatusCode 0 passes the parsed CameraOSD to SetData. Any other code records
                // StatusString, and a reply without a Response ends in the catch block.
                if (rootObj.Response.StatusCode == 0)
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Black, true);
                    result.SetData(rootObj.Response.Data);
                }
                else
                {
                    this._outputmsg?.OutputMsgToDlg(revStr, ColorType.Red, true);
                    result.SetError(rootObj.Response.StatusString);
                }
                this._outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // The error text is the full ex.ToString() output, and LogError records the
                // exception as well.
                result.SetError(ex.ToString());
                LogError(ex);
                return result;
            }
        }

        #endregion

        #endregion
    }
}
