/*
 * Wraps the device's HTTP LAPI endpoints for image channel switching, picture mode, current video
 * and photo data type, audio loop, absolute zoom, MCF calibration and motor status as methods of
 * the IPCDevice partial class. Every method takes one path: it builds a URL from the shared
 * _strIP, sends it through WebApiFunc.Request with the shared _userName, _pwd and contentType,
 * parses the reply into a Root<T> envelope and maps Response.StatusCode into a ResultModel. Get
 * methods send GET with an empty body and return the typed payload. Set and Start methods send PUT
 * and return the reply's Data as a string. No method lets an exception from the request or parsing
 * reach its caller: each failure becomes an error result, and _outputmsg, when set, echoes each
 * exchange to a dialog.
 */
using System;
using System.Windows.Forms;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// V1.0
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// Reads the ImageClarData resource under the Demo path with a GET and returns its payload
        /// as an ImageClarDataInfoModel. A request or parsing failure reaches the caller as a
        /// ResultModel carrying an error, not as an exception, so callers must check the result
        /// instead of wrapping the call in try/catch. The other methods below repeat this flow and
        /// differ only in URL, verb, body and payload type.
        /// </summary>
        public ResultModel<ImageClarDataInfoModel> GetImageClarDataInfo() 
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            // The result is created before the try block so the success branch, the error branch
            // and the catch all fill and return this same instance.
            ResultModel<ImageClarDataInfoModel> resultModel = new ResultModel<ImageClarDataInfoModel>();
            try
            {
                // Each null-conditional call lets _outputmsg be unset, and the request and result
                // handling then run the same without a dialog. This gray line opens the dialog
                // block. The matching line below is written only on the normal path, because an
                // exception jumps to the catch first.
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // _strIP is placed directly after the scheme, so it must hold only a host, or a
                // host and port, with no scheme or trailing slash. Version V1.0 is fixed in every
                // path in this file.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/ImageClarData", _strIP);
                // Request returns the raw reply text when the device answers. The body is empty
                // for GET. The credentials and contentType are instance fields shared by every
                // method here, so changing them on the instance affects all later calls.
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                // The reply must be a Root envelope whose Response carries StatusCode,
                // StatusString and Data. If parsing gives null, or Response is absent, the
                // property access on the next line throws and the catch turns that into an error
                // result.
                var resObj = responseFromServer.JsonDeserializeObject<Root<ImageClarDataInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                // Only StatusCode 0 counts as success. Any other value, such as 1 or -1, takes the
                // error branch even though the HTTP exchange itself completed.
                if (resObj.Response.StatusCode == 0)
                {
                    // On success the full reply text is printed in black, so the dialog shows the
                    // device's exact answer beside the parsed result.
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    // Data goes in exactly as parsed. If the device reports success without a data
                    // object, SetData receives null and the result still follows the success
                    // branch.
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    // The device's StatusString becomes the error text. The raw reply printed in
                    // red just above keeps the full body visible for diagnosis.
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return resultModel;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type, message and stack trace in the error
                // text. LogError also records the exception, so network, parse and
                // missing-envelope failures all surface the same way.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }
        }

        /// <summary>
        /// Reads the SwitchChannel resource of channel 0 with a GET. It uses the same URL that
        /// SetImgChannel writes with PUT, so the returned model can be edited and passed straight
        /// back to SetImgChannel.
        /// </summary>
        public ResultModel<SetImgChannel> GetImgChannel()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<SetImgChannel> resultModel = new ResultModel<SetImgChannel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // This path uses the plural Channels segment, like the motor paths, while the
                // CurrentDataType paths use the singular Channel. Each string is sent exactly as
                // written, with no normalization.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channels/0/Image/SwitchChannel", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                // The payload type is the SetImgChannel model, the same type SetImgChannel
                // serializes into its PUT body.
                var resObj = responseFromServer.JsonDeserializeObject<Root<SetImgChannel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    // A success hands the parsed SetImgChannel object to the caller, and the
                    // caller owns it from here. This method keeps no copy in the instance.
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads the PicModeSwitch resource under Demo. Its reply model is the same
        /// PicModeSwitchInfoModel that SetPicModeSwitch serializes, so a read, change and write
        /// round trip needs no conversion between types.
        /// </summary>
        public ResultModel<PicModeSwitchInfoModel> GetPicModeSwitch()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<PicModeSwitchInfoModel> resultModel = new ResultModel<PicModeSwitchInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/PicModeSwitch", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                // Parsing expects the payload to match PicModeSwitchInfoModel. A reply shape the
                // parser cannot map ends in the catch as an error result, not in a partial
                // success.
                var resObj = responseFromServer.JsonDeserializeObject<Root<PicModeSwitchInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads the Video entry of CurrentDataType for channel 0. GetCurrentPhoto reads the Photo
        /// entry in the same way, and each has a PUT counterpart on the same URL.
        /// </summary>
        public ResultModel<CurrentViedoModel> GetCurrentVideo()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<CurrentViedoModel> resultModel = new ResultModel<CurrentViedoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The singular Channel segment here differs from the Channels/0 used by
                // SwitchChannel. The device must accept this exact path, because it is sent
                // unchanged.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channel/0/Image/CurrentDataType/Video", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<CurrentViedoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    // The CurrentViedoModel returned here has the type SetCurrentVideo accepts, so
                    // it can be modified and written back.
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads the Photo entry of CurrentDataType for channel 0 and returns it as a
        /// CurrentPhotoModel. Apart from the path segment and payload type, it matches
        /// GetCurrentVideo step for step.
        /// </summary>
        public ResultModel<CurrentPhotoModel> GetCurrentPhoto()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<CurrentPhotoModel> resultModel = new ResultModel<CurrentPhotoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The path differs from GetCurrentVideo's only in the final Photo segment. Both
                // entries live under the same CurrentDataType parent.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channel/0/Image/CurrentDataType/Photo", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<CurrentPhotoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Writes the image channel selection by sending a PUT of the serialized model to the URL
        /// that GetImgChannel reads. The result is typed as string: on success it holds the reply's
        /// Data field as text, which is null when the device returns no data.
        /// </summary>
        public ResultModel<String> SetImgChannel(SetImgChannel ImgChannel)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;
           
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channels/0/Image/SwitchChannel", _strIP);
                // The model is turned into JSON as it stands, and this method applies no checks to
                // its fields. Values the device rejects come back as a nonzero StatusCode.
                var jsondata = ImgChannel.ToJson();
                // A PUT with the JSON body. The verb is the only difference in the request to this
                // URL compared with GetImgChannel.
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                // Every write in this file parses its reply with a string payload, whatever model
                // type was sent, so the result type is ResultModel<string> throughout.
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    // A rejected write leaves the device state to the device. This method neither
                    // re-reads the resource nor retries.
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT of a PicModeSwitchInfoModel to the Demo PicModeSwitch resource. A model
        /// obtained from GetPicModeSwitch can be changed and passed here with no type conversion.
        /// </summary>
        public ResultModel<string> SetPicModeSwitch(PicModeSwitchInfoModel picModeSwitchInfoModel)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Same URL as GetPicModeSwitch. Only the verb and the presence of a body tell the
                // two requests apart.
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/PicModeSwitch", _strIP);
                var jsondata = picModeSwitchInfoModel.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT of a CurrentViedoModel to the Video entry of CurrentDataType for channel 0.
        /// On success, the returned string result carries whatever Data the device sent back.
        /// </summary>
        public ResultModel<string> SetCurrentVideo(CurrentViedoModel currentViedoModel)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Uses the singular Channel segment, the same as GetCurrentVideo, so reading and
                // writing address the same resource.
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channel/0/Image/CurrentDataType/Video", _strIP);
                var jsondata = currentViedoModel.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT of a CurrentPhotoModel to the Photo entry of CurrentDataType for channel 0.
        /// The flow and result handling match SetCurrentVideo.
        /// </summary>
        public ResultModel<string> SetCurrentPhoto(CurrentPhotoModel currentPhotoModel)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // This is the Photo counterpart of the Video URL above, and GetCurrentPhoto reads
                // the same URL.
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channel/0/Image/CurrentDataType/Photo", _strIP);
                var jsondata = currentPhotoModel.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Starts MCF calibration with a PUT that takes no caller input. The method returns as soon
        /// as the device answers the request, and this code does not poll or wait for calibration
        /// to finish.
        /// </summary>
        public ResultModel<string> SetMCFCalibration()
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/MCFCalibration", _strIP);
                // The body is the JSON serialization of an empty string, not an empty body.
                // StartMotorErr below passes string.Empty itself, so the two parameterless PUTs
                // build their bodies differently.
                var jsondata = string.Empty.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT of an AudioMode to AudioLoop/Mode, while GetAudioInfo reads from
        /// AudioLoop/Info. Both use the AudioMode model, but the two calls address different
        /// resources, so a value written here is not read back from the same URL.
        /// </summary>
        public ResultModel<string> SetAudioMode(AudioMode audioMode)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The AudioLoop resource sits under Demo/Equipment with no channel segment, unlike
                // the motor paths further down.
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/Equipment/AudioLoop/Mode", _strIP);
                var jsondata = audioMode.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads AudioLoop/Info and parses the payload as AudioMode, the same model type that
        /// SetAudioMode sends to the Mode resource.
        /// </summary>
        public ResultModel<AudioMode> GetAudioInfo()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<AudioMode> resultModel = new ResultModel<AudioMode>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Info is a separate resource from the Mode URL that SetAudioMode writes to.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Demo/Equipment/AudioLoop/Info", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<AudioMode>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads the PTZ AbsoluteZoom resource. This path has neither a channel segment nor the
        /// Demo prefix, and SetAbsoluteZoom writes to the same URL.
        /// </summary>
        public ResultModel<AbsoluteZoom> GetAbsoluteZoom()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<AbsoluteZoom> resultModel = new ResultModel<AbsoluteZoom>();

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The same URL serves both GET here and PUT in SetAbsoluteZoom.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/PTZ/AbsoluteZoom", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<AbsoluteZoom>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT of an AbsoluteZoom model to the PTZ AbsoluteZoom resource. Any range
        /// checking of the zoom value is left to the device: a value it rejects comes back as a
        /// nonzero StatusCode, and its StatusString becomes the error text.
        /// </summary>
        public ResultModel<string> SetAbsoluteZoom(AbsoluteZoom absoluteZoom)
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/PTZ/AbsoluteZoom", _strIP);
                // The zoom model is sent as it was given, and this method neither clamps nor
                // checks its values.
                var jsondata = absoluteZoom.ToJson();
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads the motor initialization status for channel 0 from the
        /// Demo/Equipment/Motor/InitStatus resource and returns it as a MotorInitStatusInfoModel.
        /// </summary>
        public ResultModel<MotorInitStatusInfoModel> GetMotorInitInfo()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<MotorInitStatusInfoModel> resultModel = new ResultModel<MotorInitStatusInfoModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // The motor paths put Demo after the Channels/0 segment, unlike the other Demo
                // paths here, which start directly with Demo.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channels/0/Demo/Equipment/Motor/InitStatus", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<MotorInitStatusInfoModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Sends a PUT to MotorErr/Start with an empty body and returns the reply's Data as a
        /// string. GetMotorErrInfo reads MotorErr/Result under the same parent. Neither method
        /// orders, waits between or links the two calls, so a caller that wants the result after a
        /// start must sequence them itself.
        /// </summary>
        public ResultModel<String> StartMotorErr()
        {
            ResultModel<String> resultModel = new ResultModel<String>();

            string responseFromServer = string.Empty;
            string strToken = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                var url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channels/0/Demo/Equipment/MotorErr/Start", _strIP);
                // The body is string.Empty passed directly, without serialization, so the device
                // receives a PUT with no content.
                var jsondata = string.Empty;
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "PUT", jsondata, contentType, out strToken, _outputmsg);
                Root<String> resObj = new Root<String>();
                resObj = responseFromServer.JsonDeserializeObject<Root<String>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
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
        /// Reads MotorErr/Result for channel 0 and returns it as a MotorErrModel. It only reads
        /// what the device currently reports and does not start anything itself.
        /// </summary>
        public ResultModel<MotorErrModel> GetMotorErrInfo()
        {
            string responseFromServer = string.Empty;
            string strToken = string.Empty;
            ResultModel<MotorErrModel> resultModel = new ResultModel<MotorErrModel>();
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                // Result and Start share the MotorErr parent path for channel 0. Only the last
                // segment and the verb differ from StartMotorErr's request.
                string url_qyery = string.Format(@"http://{0}/LAPI/V1.0/Channels/0/Demo/Equipment/MotorErr/Result", _strIP);
                responseFromServer = WebApiFunc.Request(url_qyery, _userName, _pwd, "GET", "", contentType, out strToken, _outputmsg);
                var resObj = responseFromServer.JsonDeserializeObject<Root<MotorErrModel>>();
                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black);
                if (resObj.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Black);
                    resultModel.SetData(resObj.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(responseFromServer, ColorType.Red);
                    resultModel.SetError(resObj.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
                return resultModel;
            }
            catch (Exception ex)
            {
                // As in every method here, an exception yields an error result holding the full
                // exception text instead of propagating to the caller.
                resultModel.SetError(ex.ToString());
                LogError(ex);
                return resultModel;
            }

        }
    }

}
