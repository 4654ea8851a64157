/*
 * Sends HTTP requests to a device's LAPI web interface to read and write fish-eye correction,
 * audio input and output, zoom ratio, Telnet state, exposure, WDR, PTZ control and image data
 * type, and returns each outcome as a ResultModel. Every method builds an http URL from the shared
 * _strIP field and sends it through WebApiFunc.Request with the shared _userName, _pwd and
 * contentType. It then parses the reply text into a Root wrapper, whose Response.StatusCode
 * chooses between SetData and SetError. Getters send GET with an empty body and parse a typed
 * Root, while setters send a JSON body with PUT and parse Root<string>. Most methods frame their
 * output in the optional _outputmsg sink with gray banners, printing the reply in black on success
 * and red on failure; the two audio input methods print nothing themselves. Each call reads the
 * connection fields when it runs, so the calls need no fixed order, and a change to those fields
 * takes effect on the next call.
 */
using Newtonsoft.Json;
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;
using Torrolor.LANVATRA.Common.BasicModel;
using System.Drawing;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// IPC设备
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// 设置鱼眼校正模式
        /// </summary>
        /// <param name="fishEyeCorrectMode">鱼眼校正模式对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetFishEyeCorrectMode(FishEyeCorrectMode fishEyeCorrectMode)
        {
            // strres receives the raw reply body, which is both parsed below and echoed to the
            // output sink so the operator sees exactly what the device answered.
            string strres = string.Empty;
            string strresp = string.Empty;
            // The result is created before the try block, so the success path and the catch block
            // fill and return the same instance; an exception raised inside the try becomes an
            // error result instead of reaching the caller.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                // Every _outputmsg call uses ?. so that a null sink silently skips all console
                // output without changing the request or the returned result.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Media/FishEyeCorrectMode", _strIP);
                string jsonstr = fishEyeCorrectMode.ToJson();
                // The serialized mode goes out as the PUT body, and the returned string is the
                // reply body that the following lines interpret; the sink is passed along so the
                // request helper can write to the same output.
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp, _outputmsg);
                Root<string> rootWeb = new Root<string>();
                // A write returns only a status and at most a string payload, so the reply is
                // parsed as Root<string> rather than as a model type.
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Only StatusCode 0 counts as success; any other code puts the device's
                // StatusString into the result as the error and prints the raw reply in red.
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                // The closing banner is written only when no exception occurs; the catch block
                // prints nothing to the sink, so a failed request leaves the opening banner
                // unclosed in the output.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Only the exception message goes into the result, while LogError receives the
                // whole exception object.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// Reads the audio output settings of channel 0 and returns them typed as MediaAudioOutput.
        /// SetMediaAudioOutput writes the same URL with the same type, so a caller can read the
        /// settings, edit fields and send the object back.
        /// </summary>
        public ResultModel<MediaAudioOutput> GetMediaAudioOutput()
        {
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<MediaAudioOutput> resultModel = new ResultModel<MediaAudioOutput>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Audio/Output", _strIP);
                // The GET carries an empty body string, and channel 0 is fixed in the path, so
                // this method can read no other channel.
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out strresp, _outputmsg);
                // Parsing straight into Root<MediaAudioOutput> maps Response.Data onto the model,
                // which SetData hands to the caller when the status is 0.
                Root<MediaAudioOutput> rootWeb = strres.JsonDeserializeObject<Root<MediaAudioOutput>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// Writes the audio output settings of channel 0 with PUT to the URL that
        /// GetMediaAudioOutput reads; the result carries Response.Data as a string on success or
        /// StatusString on a device error.
        /// </summary>
        public ResultModel<string> SetMediaAudioOutput(MediaAudioOutput mediaAudioOutput)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Audio/Output", _strIP);
                // ToJson serializes the whole object, so every property it emits is sent and
                // overwrites the device's value, not only the fields the caller changed.
                string jsonstr = mediaAudioOutput.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp, _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // As in the other audio and fish-eye methods, only ex.Message is kept in the
                // result, and the full exception goes to LogError.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 读取通道0的音频输入参数（与音频输出同一族接口）
        /// </summary>
        public ResultModel<AudioInputModel> GetMediaAudioInput()
        {
            // Unlike the output pair, this method writes no banners or results to _outputmsg
            // itself; the sink is still passed to WebApiFunc.Request, so anything that helper
            // prints still appears.
            ResultModel<AudioInputModel> resultModel = new ResultModel<AudioInputModel>();
            try
            {
                // Same channel-0 audio family as the output methods, with Input in place of Output
                // at the end of the path.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Audio/Input", _strIP);
                // strresp is declared inline as an out variable, so it exists only inside the try
                // block.
                string strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out string strresp, _outputmsg);
                Root<AudioInputModel> rootWeb = strres.JsonDeserializeObject<Root<AudioInputModel>>();
                // The same status rule applies without the colored echo: 0 stores Response.Data as
                // AudioInputModel, and any other code stores StatusString as the error.
                if (rootWeb.Response.StatusCode == 0)
                    resultModel.SetData(rootWeb.Response.Data);
                else
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 设置通道0的音频输入参数
        /// </summary>
        public ResultModel<string> PutMediaAudioInput(AudioInputModel audioInputMode)
        {
            // Writes channel 0 audio input settings to the URL GetMediaAudioInput reads, so an
            // AudioInputModel fetched there can be edited and passed back here.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Audio/Input", _strIP);
                // The model is serialized inline as the PUT body; the method prints nothing to the
                // sink itself, matching GetMediaAudioInput.
                string strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", audioInputMode.ToJson(), contentType, out string strresp, _outputmsg);
                // The reply is parsed as Root<string>, so on success the result holds whatever
                // string the device puts in Response.Data.
                Root<string> rootWeb = strres.JsonDeserializeObject<Root<string>>();
                if (rootWeb.Response.StatusCode == 0)
                    resultModel.SetData(rootWeb.Response.Data);
                else
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// Writes a zoom ratio to the channel the caller names, the only method in this file whose
        /// channel number comes from a parameter instead of being fixed at 0.
        /// </summary>
        public ResultModel<string> SetTeleZoom(int channel, TeleZoomRatio teleZoomRatio)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/ZoomRatio", _strIP,channel);
                // The TeleZoomRatio object is sent whole as JSON, so its serialized property names
                // are what the device receives.
                string jsonstr = teleZoomRatio.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp, _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    // A device-side rejection arrives as a nonzero StatusCode and becomes the
                    // error text from StatusString, not an exception.
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// Turns Telnet on or off by sending an EnabledSwitch built from the bool argument, so
        /// callers never construct the request model themselves.
        /// </summary>
        public ResultModel<string> SetTelnetEnabled(bool enabled)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This path uses the singular Channel/0 segment and NetWork spelled as shown,
                // unlike the Channels/0 paths elsewhere in this file, so copying URLs between
                // methods must keep each literal exactly as written.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/Telnet", _strIP);
                EnabledSwitch enabledSwitch = new EnabledSwitch();
                // The bool maps to an integer flag: true sends Enabled = 1 and false sends Enabled
                // = 0.
                enabledSwitch.Enabled = enabled == true ? 1 : 0;
                // The JSON body therefore contains only what EnabledSwitch serializes, with
                // Enabled holding 0 or 1.
                string jsonstr = enabledSwitch.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp, _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    // On success the result holds Response.Data as a string; it does not re-read
                    // the Telnet state to confirm the change.
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 获取曝光信息（滚动球，红外子弹机）
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<ExposureModel> GetExposureModelInfo()
        {
            // Reads exposure settings with GET from the same URL that SetExposureModelInfo writes,
            // both typed as ExposureModel.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<ExposureModel> resultModel = new ResultModel<ExposureModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This exposure path has no channel segment, unlike the WDR path further down,
                // which includes Channel/0.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/Exposure/Video", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "",contentType, out strresp, _outputmsg);
                // ExposureModel is also the type for both CurrentDataType endpoints, so which of
                // its properties are filled depends on which endpoint answered.
                Root<ExposureModel> rootWeb = strres.JsonDeserializeObject<Root<ExposureModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Getter errors keep only ex.Message, while the exposure, WDR and PTZ setters
                // below store ex.ToString().
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取曝光直接定义值（滚动球，红外子弹机）
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<ExposureModel> GetCurrentDataType0ModelInfo()
        {
            // Reads the CurrentDataType0 exposure values with GET from the URL that
            // SetCurrentDataType0ModelInfo writes, returning them in the shared ExposureModel
            // type.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<ExposureModel> resultModel = new ResultModel<ExposureModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The path differs from the Type1 reader only in the CurrentDataType0 segment;
                // choosing the wrong method targets the other endpoint with the same model type,
                // so the compiler cannot catch the mix-up.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType0/Video", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out strresp , _outputmsg);
                Root<ExposureModel> rootWeb = strres.JsonDeserializeObject<Root<ExposureModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    // On status 0 the parsed ExposureModel is handed back as is; fields the reply
                    // did not include keep whatever values deserialization leaves in them.
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 获取曝光直接定义值（红外半球，球机）
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<ExposureModel> GetCurrentDataType1ModelInfo()
        {
            // Reads the CurrentDataType1 exposure values; apart from the path segment, the flow
            // and result handling match the Type0 reader.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<ExposureModel> resultModel = new ResultModel<ExposureModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // CurrentDataType1 in the path is the only difference from the Type0 request, and
                // SetCurrentDataType1ModelInfo writes this same URL.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType1/Video", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out strresp, _outputmsg);
                Root<ExposureModel> rootWeb = strres.JsonDeserializeObject<Root<ExposureModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    // A nonzero status leaves Data unset and stores StatusString as the error, so
                    // callers must check the result state before using the model.
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 获取WDR配置信息（出来宽动态配置信息，红外子弹机）
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<ExposureWDRInfoModel> GetExposureWDRInfo()
        {
            // Reads WDR settings into ExposureWDRInfoModel from a path separate from the
            // Image/Advanced/Exposure/Video path used by GetExposureModelInfo.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<ExposureWDRInfoModel> resultModel = new ResultModel<ExposureWDRInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This path uses the singular Channel/0 segment followed by Image/Exposure/Video;
                // SetExposureWDRInfo writes the same URL.
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "",contentType, out strresp, _outputmsg);
                Root<ExposureWDRInfoModel> rootWeb = strres.JsonDeserializeObject<Root<ExposureWDRInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    // On success the typed WDR model is returned so it can be edited and sent back
                    // through SetExposureWDRInfo.
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 设置曝光配置（滚动球，红外子弹机）
        /// </summary>
        /// <param name="exposureModel">曝光配置对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetExposureModelInfo(ExposureModel exposureModel)
        {
            // Writes an ExposureModel with PUT to the URL GetExposureModelInfo reads; sending a
            // model fetched from a CurrentDataType endpoint here sends whatever properties that
            // object serializes.
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/Exposure/Video", _strIP);
                // The whole model is serialized, so every property ToJson emits goes to the device
                // in one request.
                string jsonstr = exposureModel.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr,contentType, out strresp, _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace into the result's
                // error text, which is longer than the Message-only text used by the getters and
                // by the audio, fish-eye, zoom and Telnet setters.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置曝光直接定义值（滚动球，红外子弹机）
        /// </summary>
        /// <param name="exposureModel">曝光配置对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetCurrentDataType0ModelInfo(ExposureModel exposureModel)
        {
            // Writes the CurrentDataType0 exposure values; this pairs with
            // GetCurrentDataType0ModelInfo, and the Type1 setter differs only in its path.
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The path must match the Type0 getter's URL exactly for a read, edit and write
                // round trip to reach the same endpoint.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType0/Video", _strIP);
                string jsonstr = exposureModel.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp , _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    // A device rejection gives the device's StatusString as the error text, while
                    // a transport or parse failure gives the full exception text from the catch
                    // block.
                    resultModel.SetError(rootWeb.Response.StatusString);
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
        /// 设置曝光直接定义值（红外半球，球机）
        /// </summary>
        /// <param name="exposureModel">曝光配置对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetCurrentDataType1ModelInfo(ExposureModel exposureModel)
        {
            // Writes the CurrentDataType1 exposure values to the URL that
            // GetCurrentDataType1ModelInfo reads, with the same serialization and result handling
            // as the Type0 setter.
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // CurrentDataType1 in the path is the only difference from the Type0 setter.
                string url = string.Format("http://{0}/LAPI/V1.0/Image/Advanced/ExposureInfo/CurrentDataType1/Video", _strIP);
                string jsonstr = exposureModel.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr,contentType, out strresp , _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // As in the other exposure setters, the stored error is the full ex.ToString()
                // text.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置WDR配置信息（出来宽动态配置信息，红外子弹机）
        /// </summary>
        /// <param name="exposureWDRInfoModel">WDR配置信息对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetExposureWDRInfo(ExposureWDRInfoModel exposureWDRInfoModel)
        {
            // Writes WDR settings to the Channel/0/Image/Exposure/Video URL read by
            // GetExposureWDRInfo.
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);
                // The WDR model serializes to the PUT body, so values taken from
                // GetExposureWDRInfo and left unchanged are sent back as they were read.
                string jsonstr = exposureWDRInfoModel.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp , _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // The full exception text goes into the result, matching the other exposure
                // setters.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取PTZ控制对象（滚动球，PTZ一体机）
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<PTZCtrlInfoModel> GetPTZCtrlInfoModel()
        {
            // Reads PTZ control settings of channel 0 into PTZCtrlInfoModel from the URL that
            // SetPTZCtrlInfoModel writes.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<PTZCtrlInfoModel> resultModel = new ResultModel<PTZCtrlInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Channel 0 is fixed in this path; SetTeleZoom is the only method here that takes
                // a channel number from its caller.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/PTZ/PTZCtrl", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "",contentType, out strresp, _outputmsg);
                Root<PTZCtrlInfoModel> rootWeb = strres.JsonDeserializeObject<Root<PTZCtrlInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    // On status 0 the PTZ model is returned for editing and writing back.
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Unlike its PTZ setter counterpart, this getter keeps only ex.Message in the
                // error text.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 设置PTZ控制对象（滚动球，PTZ一体机）
        /// </summary>
        /// <param name="pTZCtrlInfoModel">PTZ控制对象</param>
        /// <returns>请求结果</returns>
        public ResultModel<string> SetPTZCtrlInfoModel(PTZCtrlInfoModel pTZCtrlInfoModel)
        {
            // Writes PTZ control settings of channel 0 with PUT; the reply's Data string is the
            // success value.
            ResultModel<string> resultModel = new ResultModel<string>();
            string strres = string.Empty;
            string strresp = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/PTZ/PTZCtrl", _strIP);
                // The PTZ model is serialized whole, so every property ToJson emits is written to
                // the device.
                string jsonstr = pTZCtrlInfoModel.ToJson();
                strres = WebApiFunc.Request(url, _userName, _pwd, "PUT", jsonstr, contentType, out strresp , _outputmsg);
                Root<string> rootWeb = new Root<string>();
                rootWeb = strres.JsonDeserializeObject<Root<string>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the error, as in the
                // exposure and WDR setters.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// 获取视频类型/整机类型
        /// </summary>
        /// <returns>请求结果</returns>
        public ResultModel<VideoTypeModel> GetVideoTypeModel()
        {
            // Reads the image data type of channel 0 into VideoTypeModel; no setter for this URL
            // appears in this file.
            string strres = string.Empty;
            string strresp = string.Empty;
            ResultModel<VideoTypeModel> resultModel = new ResultModel<VideoTypeModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // The path ends in Image/CurrentDataType under Channels/0, a different endpoint
                // from the ExposureInfo/CurrentDataType0 and CurrentDataType1 paths above.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/CurrentDataType", _strIP);
                strres = WebApiFunc.Request(url, _userName, _pwd, "GET", "",contentType, out strresp , _outputmsg);
                Root<VideoTypeModel> rootWeb = strres.JsonDeserializeObject<Root<VideoTypeModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (rootWeb.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Black, true);
                    // On status 0 the parsed VideoTypeModel is returned; otherwise the device's
                    // StatusString becomes the error.
                    resultModel.SetData(rootWeb.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(strres, ColorType.Red, true);
                    resultModel.SetError(rootWeb.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return resultModel;
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept in the result here, consistent with the other getters in
                // this file.
                resultModel.SetError(ex.Message);
                LogError(ex);
                return resultModel;
            }
        }
    }
}
