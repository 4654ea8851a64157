/*
 * Wraps the device's HTTP LAPI for one channel's motor, lens calibration, exposure and focus
 * functions. Every method builds a URL from the shared _strIP field and the channel number, sends
 * it through WebApiFunc.Request with the shared _userName, _pwd and contentType, and deserializes
 * the reply into a Root<T> envelope. A StatusCode of 0 puts Response.Data into the returned
 * ResultModel; any other code stores Response.StatusString as the error, and a thrown exception is
 * passed to LogError and also becomes the error. Read methods send GET with an empty body, while
 * action and write methods send PUT, either with an empty body or with a serialized model. All
 * methods except GetFocusFromChannelV1 echo the raw reply to _outputmsg between gray separator
 * lines, black on success and red on failure; the code enforces no call order between methods.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// 单相机V3版本处理类
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// 从镜头获取马达初始化信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<MotorInitStatusInfoModel> GetMotorInitInfoFromChannel(int channel)
        {
            // Declared before the try so both stay in scope; returnInfo is filled through the out
            // parameter of WebApiFunc.Request.
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            // The result object is created first so that the catch block can put its error into
            // the same instance the success path would have returned.
            ResultModel<MotorInitStatusInfoModel> resultModel = new ResultModel<MotorInitStatusInfoModel>();

            try
            {
                // The gray separator, written with the extra true flag, opens this call's block in
                // the output dialog; the matching closing line further down is reached only when
                // no exception is thrown.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // For channel 2 the path becomes
                // /LAPI/V1.0/Channels/2/Demo/Equipment/Motor/InitStatus on the host held in
                // _strIP; the channel number is inserted with no range check.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/Motor/InitStatus", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<MotorInitStatusInfoModel> deserializedProduct = strResponse.JsonDeserializeObject<Root<MotorInitStatusInfoModel>>();
                // This header is written before the status check, so it appears for both
                // successful and device-error replies.
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                // Only a StatusCode of 0 counts as success; any other value takes the else branch,
                // even if the reply also carries data.
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    // On success the deserialized Data payload becomes the result's data as it is.
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    // The device's StatusString becomes the error text, so the caller sees the
                    // device's own wording rather than the numeric code.
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Reached for both success and device-error replies; only an exception leaves
                // through the catch block.
                return resultModel;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type and stack trace in the error text,
                // whereas the exposure and focus methods below store only ex.Message.
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                // The catch returns the same instance, so the caller receives a ResultModel in
                // error state instead of the exception.
                return resultModel;
            }
        }

        /// <summary>
        /// 启动马达错误测试
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ResultModel<string> StartMotorErrForChannel(int channel)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Starts the motor error test on the device; its outcome is read separately by
                // GetMotorErrInfoFromChannel from the MotorErr/Result path, and this method sends
                // one request without polling for that result.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/MotorErr/Start", _strIP, channel);
                // 访问API获取数据
                string strPostData = string.Empty;
                // The PUT carries an empty body, so the request itself acts as the trigger; the
                // reply is parsed as Root<String> because only a status and a string payload are
                // read from it.
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    // The string payload of the success reply is passed on unchanged as the result
                    // data.
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 从镜头获取马达出错信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<MotorErrModel> GetMotorErrInfoFromChannel(int channel)
        {
           string strResponse = string.Empty;
           string returnInfo = string.Empty;
           ResultModel<MotorErrModel> resultModel = new ResultModel<MotorErrModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Reads the outcome of the test started by StartMotorErrForChannel; nothing here
                // checks that a test was started before this query is sent.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/MotorErr/Result", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<MotorErrModel> deserializedProduct = strResponse.JsonDeserializeObject<Root<MotorErrModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 准备焦距校正
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ResultModel<string> PreLensCalibrationForChannel(int channel)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Preparation, Start and Status under LensCalibration are three separate endpoints
                // that this class calls independently, so any sequence the device needs has to be
                // kept by the caller.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/LensCalibration/Preparation", _strIP, channel);
                // 访问API获取数据
                string strPostData = string.Empty;
                // Empty-body PUT; success is judged only from the StatusCode in the parsed reply.
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 开启焦距校正
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public ResultModel<string> StartLensCalibrationForChannel(int channel)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Triggers calibration and returns after the single PUT reply; progress is read
                // through GetLensCalibrationStatusFromChannel, which queries the Status path.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/LensCalibration/Start", _strIP, channel);
                // 访问API获取数据
                string strPostData = string.Empty;
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取焦距校正信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatusFromChannel(int channel)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            ResultModel<LensCalibrationInfoModel> resultModel = new ResultModel<LensCalibrationInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // A single GET returns one status snapshot; a caller waiting for calibration to
                // complete must call this repeatedly, since nothing here loops or waits.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/LensCalibration/Status", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<LensCalibrationInfoModel> deserializedProduct = strResponse.JsonDeserializeObject<Root<LensCalibrationInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                // Data is copied only in the success branch, so a non-zero StatusCode yields an
                // error result with no calibration info at all.
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                resultModel.SetError(ex.ToString());
                //Log error
                LogError(ex);
                return resultModel;
            }
        }
       
        /// <summary>
        /// 马达Reset
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> MotorResetForChannel(int channel)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Same Motor path prefix as the init-status query; the reset itself is an
                // empty-body PUT on the Reset action.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/Motor/Reset", _strIP, channel);

                // 访问API获取数据
                string strPostData = string.Empty;
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<string> deserializedProduct = new Root<string>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);                   
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Like the motor and calibration methods above, this one keeps the full
                // ex.ToString() text, not only the message.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置曝光
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetExposureForChannel(int channel, Exposure exposure)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

           ResultModel<string> resultModel = new ResultModel<string>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The exposure endpoints use the singular Channel segment and no Demo/Equipment
                // prefix, e.g. /LAPI/V1.0/Channel/1/Image/Exposure/Video; GetExposureFromChannel
                // reads this same path with GET.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channel/{1}/Image/Exposure/Video", _strIP, channel);
                // The Exposure object is serialized whole into the PUT body, so a value read with
                // GetExposureFromChannel gives a complete object to change and send back.
                string strPostData = exposure.ToJson();

                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }

                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return resultModel;
            }
            catch (Exception ex)
            {               
                // Only ex.Message is stored here, so the stack trace reaches LogError but not the
                // caller.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 从镜头获取曝光数据
        /// </summary>
        /// <returns></returns>
        public ResultModel<Exposure> GetExposureFromChannel(int channel)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            ResultModel<Exposure> resultModel = new ResultModel<Exposure>();


            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Same URL as SetExposureForChannel; only the method differs, GET with an empty
                // body.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channel/{1}/Image/Exposure/Video", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<Exposure> deserializedProduct = strResponse.JsonDeserializeObject<Root<Exposure>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    // The returned Exposure is the same type SetExposureForChannel takes, so this
                    // result can be edited and passed back to it.
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 从镜头获取聚焦值
        /// </summary>
        /// <returns></returns>
        public ResultModel<Focus> GetFocusFromChannel(int channel)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            ResultModel<Focus> resultModel = new ResultModel<Focus>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This path has no V1.0 segment: for channel 1 it is
                // /LAPI/Channel/1/Image/Focus/Video, while GetFocusFromChannelV1 calls
                // /LAPI/V1.0/Channel/1/Image/Focus/Video, so the two reach different endpoints for
                // the same channel.
                string strUrl = string.Format( "http://{0}/LAPI/Channel/{1}/Image/Focus/Video", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。

                Root<Focus> deserializedProduct = strResponse.JsonDeserializeObject<Root<Focus>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 从镜头获取聚焦值
        /// </summary>
        /// <returns></returns>
        public ResultModel<Focus> GetFocusFromChannelV1(int channel)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            
            ResultModel<Focus> resultModel = new ResultModel<Focus>();

            try
            {
                // V1.0 path counterpart of GetFocusFromChannel; null is passed to
                // WebApiFunc.Request where the other methods pass _outputmsg.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channel/{1}/Image/Focus/Video", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, null);
                //  对json根节点(Request Response root)字段数据进行解析。
               
                Root<Focus> deserializedProduct = strResponse.JsonDeserializeObject<Root<Focus>>();
                // With no _outputmsg calls, no separators or reply echo are written; success and
                // failure are reported only through the returned ResultModel, with LogError as the
                // one side effect on exceptions.
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                
                // Returned whether or not the device reported success; callers tell the two cases
                // apart through the ResultModel state.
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
        /// 设置镜头聚焦值
        /// </summary>
        /// <returns></returns>
        public ResultModel<String> SetFocusForChannel(int channel, Focus focus)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            ResultModel<string> resultModel = new ResultModel<String>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Non-V1.0 path matching GetFocusFromChannel; SetFocusForChannelV1 writes to the
                // V1.0 path instead, so the setter should be paired with the getter of the same
                // path family.
                string strUrl = string.Format("http://{0}/LAPI/Channel/{1}/Image/Focus/Video", _strIP, channel);
                // The Focus object is sent whole as JSON in the PUT body.
                string strPostData = focus.ToJson();

                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 设置镜头聚焦值V1
        /// </summary>
        /// <returns></returns>
        public ResultModel<String> SetFocusForChannelV1(int channel, Focus focus)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            ResultModel<string> resultModel = new ResultModel<String>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // V1.0 counterpart of SetFocusForChannel, matching the path of
                // GetFocusFromChannelV1; unlike that getter it still writes to _outputmsg.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channel/{1}/Image/Focus/Video", _strIP, channel);
                string strPostData = focus.ToJson();

                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);                   
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 获取理论聚焦值
        /// </summary>
        /// <returns></returns>
        public ResultModel<TheroeticFocusPos> GetFocusPosByZoom(int channel,int zoom)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
          ResultModel<TheroeticFocusPos> resultModel = new ResultModel<TheroeticFocusPos>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The zoom value goes into the ZoomRatio query string: channel 1 with zoom 10
                // gives .../Channels/1/Demo/Equipment/TheoreticFocusPos?ZoomRatio=10, formatted as
                // a plain integer with no range check.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/TheoreticFocusPos?ZoomRatio={2}", _strIP, channel,zoom);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<TheroeticFocusPos> deserializedProduct = strResponse.JsonDeserializeObject<Root<TheroeticFocusPos>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    // The device's focus position for that zoom comes back as TheroeticFocusPos;
                    // nothing here compares it with the actual position read by
                    // GetFocusPosFromChannel.
                    resultModel.SetData(deserializedProduct.Response.Data);
                } 
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 从镜头获取聚焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<FocusPosition> GetFocusPosFromChannel(int channel)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            ResultModel<FocusPosition> resultModel = new ResultModel<FocusPosition>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Reads the focus position from the Demo/Equipment/FocusPos path;
                // SetFocusPosForChannel sends PUT to this identical URL.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/FocusPos", _strIP, channel);
                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "GET", "", contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<FocusPosition> deserializedProduct = strResponse.JsonDeserializeObject<Root<FocusPosition>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// 从镜头设定聚焦位置
        /// </summary>
        /// <returns></returns>
        public ResultModel<String> SetFocusPosForChannel(int channel, FocusPosition focusPosition)
        {
            string strResponse = string.Empty;
            string returnInfo = string.Empty;
            ResultModel<string> resultModel = new ResultModel<String>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/FocusPos", _strIP, channel);
                // Takes the same FocusPosition type that GetFocusPosFromChannel returns and sends
                // it whole as the PUT body.
                string strPostData = focusPosition.ToJson();

                // 访问API获取数据
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                //  对json根节点(Request Response root)字段数据进行解析。
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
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
        /// zoom/focus 数据自愈机制（surface）
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> ZoomFocusDataResume(int channel)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strResponse = string.Empty;
            string returnInfo = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Sends the RefreshCaliData action under LensCalibration for this channel.
                string strUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/LensCalibration/RefreshCaliData", _strIP, channel);
                // 访问API获取数据
                string strPostData = string.Empty.ToJson();
                // Unlike the other empty-body PUTs here, the body is the ToJson form of an empty
                // string rather than the empty string itself, so what reaches the device depends
                // on that serializer.
                strResponse = WebApiFunc.Request(strUrl, _userName, _pwd, "PUT", strPostData, contentType, out returnInfo, _outputmsg);
                Root<String> deserializedProduct = new Root<String>();
                deserializedProduct = strResponse.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (deserializedProduct.Response.StatusCode.Equals(0))
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Black);
                    resultModel.SetData(deserializedProduct.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strResponse, ColorType.Red);
                    resultModel.SetError(deserializedProduct.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Keeps the full ex.ToString() text, like the motor and calibration methods,
                // rather than only ex.Message.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }
    }
}
