/*
 * Exposes camera LAPI resources over HTTP as typed methods of the partial IPCDevice class. Nearly
 * every method builds a URL from the shared _strIP field and calls WebApiFunc.Request with the
 * shared _userName, _pwd and contentType. It parses the reply as a Root<T> envelope:
 * Response.StatusCode 0 becomes SetData, and any other code becomes SetError with StatusString.
 * Progress goes to _outputmsg when it is set, framed by gray separators, black on success and red
 * on failure. Exceptions raised inside each try become error results and are passed to LogError;
 * DeleteTempRule alone builds its own HttpWebRequest and writes no progress text.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Net;
using System.IO;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice:IIPCDevice
    {
        /// <summary>
        /// Sends OSDModel as the JSON body of a PUT to the OSD resource of channel 1. The OSD URLs
        /// use the singular Channel segment, while the temperature URLs below use Channels. On
        /// status code 0 the envelope's Data string is the result; otherwise the device's
        /// StatusString becomes the error.
        /// </summary>
        public ResultModel<string> SetOSDModel1(CameraOSD OSDModel)
        {
            // The result is created before the try, so the success path and the catch fill and
            // return the same instance.
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {

                // The opening separator is written inside the try. If a later step throws, this
                // line has no closing match, because the catch writes nothing to _outputmsg.
                if (_outputmsg!=null)_outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/1/Media/OSD/0", _strIP);
                // Serialisation runs inside the try, so any exception it raises comes back as an
                // error result instead of reaching the caller.
                string putdata = OSDModel.ToJson();
                // Success is decided from the StatusCode inside the JSON body, not from
                // resStatusString. A reply that carries a parseable envelope is therefore judged
                // by its own status field.
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString,_outputmsg);

                Root<string> resModel = new Root<string>();
                // In this method the heading is printed before parsing, unlike the other methods.
                // A parse failure therefore leaves the heading with no reply text under it.
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Deserialization may yield null for an empty or foreign body, or give an envelope
                // with a null Response. In either case, reading Response.StatusCode below throws,
                // and the catch turns that into an error result.
                resModel = responseText.JsonDeserializeObject<Root<string>>();
                // Zero is the only code treated as success. A reply with StatusCode 0 stores its
                // Data; a reply with StatusCode 1 or any other non-zero value stores StatusString
                // as the error.
                if (resModel.Response.StatusCode == 0)
                {
                    if(_outputmsg!=null)_outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    // The whole raw reply is echoed in red, so every field the device sent is
                    // visible next to the StatusString kept in the result.
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                // This line is reached from both status branches, so each request that finishes
                // without an exception is framed by one pair of gray lines.
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return result;
            }
            catch (Exception exp)
            {
                // exp.ToString() includes the exception type, message and stack trace, so the
                // error text can be long. The same exception also goes to LogError.
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Reads the OSD settings of channel 2 with a GET and parses Data as CameraOSD.
        /// SetOSDModel2 writes to the same URL, so a value read here can be edited and sent back
        /// there.
        /// </summary>
        public ResultModel<CameraOSD> GetOSDModel2()
        {
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<CameraOSD> result = new ResultModel<CameraOSD>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/2/Media/OSD/0", _strIP);
                // An empty string, not null, is passed as the body, as in every other GET here.
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType, out resStatusString, _outputmsg);

                // The type argument of Root selects how the Data field is parsed; the envelope
                // fields checked below are the same for every T.
                Root<CameraOSD> resModel = responseText.JsonDeserializeObject<Root<CameraOSD>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 stores the parsed CameraOSD as the result's data; any other code stores
                // the device's StatusString.
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Writes CameraOSD settings to channel 2 by PUT. It follows SetOSDModel1 step for step,
        /// except for the channel number and printing the heading after parsing.
        /// </summary>
        public ResultModel<string> SetOSDModel2(CameraOSD OSDModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channel/2/Media/OSD/0", _strIP);
                string putdata = OSDModel.ToJson();
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString,_outputmsg);

                Root<string> resModel = new Root<string>();
               
                // Only Response.StatusCode, Data and StatusString are read from the envelope. The
                // rest of the reply is seen only in the raw text echoed to _outputmsg.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }


        /// <summary>
        /// Reads the blackbody reference settings of the temperature detection alarm on channel 2
        /// and parses Data as BlackBodyModel.
        /// </summary>
        public ResultModel<BlackBodyModel> GetBlackBodyModel()
        {

            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<BlackBodyModel> result = new ResultModel<BlackBodyModel>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // All temperature and calibration endpoints sit under Channels/2, the same channel
                // number the second pair of OSD methods uses.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/BlackBody", _strIP);
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType, out resStatusString, _outputmsg);

                // The parse step throws if the reply is not a usable envelope, and the catch below
                // reports that as an error.
                Root<BlackBodyModel> resModel = responseText.JsonDeserializeObject<Root<BlackBodyModel>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Writes a BlackBodyModel by PUT to the URL GetBlackBodyModel reads, so the object
        /// returned there can be changed and sent back here. On success, the device's Data reply is
        /// returned as a string.
        /// </summary>
        public ResultModel<string> SetBlackBodyModel(BlackBodyModel blackBodyModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/BlackBody", _strIP);
                string putdata = blackBodyModel.ToJson();
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString,_outputmsg);

                Root<string> resModel = new Root<string>();
                // The envelope is parsed with Data typed as string. Only a scalar or absent Data
                // field fits that type; anything else makes the parse step throw into the catch.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Reads the Correction resource of the temperature detection alarm on channel 2, whose
        /// Data is parsed as TemperatureDetectionModel.
        /// </summary>
        public ResultModel<TemperatureDetectionModel> GetTemperatureDetectionModel()
        {
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<TemperatureDetectionModel> result = new ResultModel<TemperatureDetectionModel>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/Correction", _strIP);
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType,out resStatusString, _outputmsg);

                // Parsing happens before any result text is printed. A malformed reply skips
                // straight to the catch, with no heading or reply echoed.
                Root<TemperatureDetectionModel> resModel = responseText.JsonDeserializeObject<Root<TemperatureDetectionModel>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Sends a TemperatureDetectionModel by PUT to the Correction URL that
        /// GetTemperatureDetectionModel reads, so the two form a read and write pair.
        /// </summary>
        public ResultModel<string> SetTemperatureDetectionModel(TemperatureDetectionModel temperatureDetectionModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/Correction", _strIP);
                string putdata = temperatureDetectionModel.ToJson();
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString, _outputmsg);

                Root<string> resModel = new Root<string>();
               
                // The reply is parsed with string Data, as in the other PUT methods, regardless of
                // the model type that was sent.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Reads the temperature CommonRules resource of channel 2 as a TempCommonRuleModel. The
        /// same URL also receives PostTempCommonRuleModel and PutTempCommonRuleModel, and
        /// DeleteTempRule appends a rule ID to it.
        /// </summary>
        public ResultModel<TempCommonRuleModel> GetTempCommonRuleModel()
        {

            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<TempCommonRuleModel> result = new ResultModel<TempCommonRuleModel>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/CommonRules", _strIP);
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType,out resStatusString, _outputmsg);

                // The Data parsed here has the same type that PutTempCommonRuleModel sends, so a
                // full read, edit and write uses these two methods.
                Root<TempCommonRuleModel> resModel = responseText.JsonDeserializeObject<Root<TempCommonRuleModel>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// POSTs one TemperatureDetectionCommonRuleInfo to the CommonRules URL. Unlike the PUT
        /// methods, it parses the reply's Data as the same type, so the result holds whatever rule
        /// object the device returns.
        /// </summary>
        public ResultModel<TemperatureDetectionCommonRuleInfo> PostTempCommonRuleModel(TemperatureDetectionCommonRuleInfo tempCommonRuleModel)
        {
            ResultModel<TemperatureDetectionCommonRuleInfo> result = new ResultModel<TemperatureDetectionCommonRuleInfo>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/CommonRules", _strIP);
                string putdata = tempCommonRuleModel.ToJson();
                // This is the same WebApiFunc.Request call as in the PUT methods, with only the
                // verb changed to POST.
                responseText = WebApiFunc.Request(url,_userName,_pwd, "POST", putdata, contentType, out resStatusString, _outputmsg); 
                Root<TemperatureDetectionCommonRuleInfo> resModel = new Root<TemperatureDetectionCommonRuleInfo>();
                resModel = responseText.JsonDeserializeObject<Root<TemperatureDetectionCommonRuleInfo>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 stores the returned rule object; a non-zero code stores StatusString,
                // and the rule the caller posted is not copied into the result.
                if (resModel.Response.StatusCode == 0)
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }

        }

        /// <summary>
        /// Sends a whole TempCommonRuleModel, the type GetTempCommonRuleModel returns, by PUT to
        /// the CommonRules URL. The POST above sends a single TemperatureDetectionCommonRuleInfo to
        /// that same URL instead.
        /// </summary>
        public ResultModel<string> PutTempCommonRuleModel(TempCommonRuleModel tempCommonRuleModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/CommonRules", _strIP);
                string putdata = tempCommonRuleModel.ToJson();
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString, _outputmsg); 
                Root<string> resModel = new Root<string>();

                // The reply is parsed with string Data, so only a plain value from the device
                // comes back in the result.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }

        }

        /// <summary>
        /// Reads the temperature reported for one rule, with RuleID appended to the RuleTemperature
        /// path. For example, RuleID 3 gives .../TemperatureDetection/RuleTemperature/3.
        /// </summary>
        public ResultModel<TemperatureGetModel> GetTemperatureGetModel(int RuleID)
        {
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<TemperatureGetModel> result = new ResultModel<TemperatureGetModel>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // No range check is made on RuleID. A value of -1 becomes .../RuleTemperature/-1,
                // and the reply decides the outcome.
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/RuleTemperature/{1}", _strIP, RuleID);
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType, out resStatusString, _outputmsg);

                // Data is parsed as TemperatureGetModel for the single rule named in the URL.
                Root<TemperatureGetModel> resModel = responseText.JsonDeserializeObject<Root<TemperatureGetModel>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }
        
        /// <summary>
        /// Deletes one temperature rule at CommonRules/{RuleID} by building the HTTP request
        /// directly, without WebApiFunc.Request. Nothing is written to _outputmsg, and the
        /// contentType field is not applied. For example, RuleID 5 targets .../CommonRules/5.
        /// </summary>
        public ResultModel<object> DeleteTempRule(int RuleID)
        {
            ResultModel<object> result = new ResultModel<object>();
            try
            {
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Alarm/TemperatureDetection/CommonRules/{1}", _strIP, RuleID);
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                // HTTP/1.0 is forced for this request; the other methods leave the protocol choice
                // to WebApiFunc.Request.
                req.ProtocolVersion = HttpVersion.Version10;
                req.Method = "DELETE";
                // The NetworkCredential lets HttpWebRequest answer the device's authentication
                // challenge with _userName and _pwd.
                req.Credentials = new NetworkCredential(_userName, _pwd);

                // HttpWebRequest.GetResponse throws a WebException for 4xx and 5xx replies, so
                // those go to the catch and become error results carrying the exception text.
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                // Only 200 is parsed. Any other non-error code, such as 204, skips this block, and
                // the result is returned as constructed, with neither SetData nor SetError called.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream myResponseStream = response.GetResponseStream();
                    StreamReader sr = new StreamReader(myResponseStream);
                    // The body is read as text with StreamReader's default UTF-8 decoding and then
                    // parsed into a Root<object>, so Data stays loosely typed.
                    string retString = sr.ReadToEnd();
                    Root<object> resModel = retString.JsonDeserializeObject<Root<object>>();
                    // The same status rule as elsewhere applies: 0 stores Data, and any other code
                    // stores StatusString.
                    if (resModel.Response.StatusCode == 0)
                    {
                        result.SetData(resModel.Response.Data);
                    }
                    else
                        result.SetError(resModel.Response.StatusString);
                }

                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

    
        /// <summary>
        /// Triggers lid calibration on channel 2 with a PUT to the LidCalibration resource. On
        /// status 0, the device's Data string is returned.
        /// </summary>
        public ResultModel<string> LidCalibration()
        {
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Demo/Equipment/LidCalibration", _strIP);
                // No parameters are sent; the request body is an empty string.
                string data=string.Empty;
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT",data, contentType, out resStatusString, _outputmsg);

                Root<string> resModel = new Root<string>();

                
                // Parsing follows the shared envelope rule, so a reply without a usable Response
                // ends in the catch.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Asks the device to reboot through System/Reboot, the only URL in this class with no
        /// channel segment. The body is empty, and the reply is handled like the other PUTs.
        /// </summary>
        public ResultModel<string> RebootDevice()
        {
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<string> result = new ResultModel<string>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // If the connection fails before a reply is read, the resulting exception is
                // caught and reported as an error result.
                string url = string.Format("http://{0}/LAPI/V1.0/System/Reboot", _strIP);
                string data=string.Empty;
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT",data, contentType, out resStatusString, _outputmsg);

                Root<string> resModel = new Root<string>();

             
                // A reply that arrives is judged by its StatusCode like every other request.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Sends a KFCalibrateModel by PUT to the KFCalibration resource of channel 2.
        /// GetKFCalibrateModel reads the Status resource beneath this same path.
        /// </summary>
        public ResultModel<string> PutKFCalibrateModel(KFCalibrateModel kFCalibrateModel)
        {
            ResultModel<string> result = new ResultModel<string>();
            string responseText = string.Empty;
            string resStatusString = string.Empty;
            try
            {
                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Demo/Equipment/KFCalibration", _strIP);
                string putdata = kFCalibrateModel.ToJson();
                responseText = WebApiFunc.Request(url,_userName,_pwd, "PUT", putdata, contentType, out resStatusString, _outputmsg);

                Root<string> resModel = new Root<string>();
                // The reply is parsed with string Data; the calibration state itself is read
                // through GetKFCalibrateModel.
                resModel = responseText.JsonDeserializeObject<Root<string>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (resModel.Response.StatusCode == 0)
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);
                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }

        /// <summary>
        /// Reads KFCalibration/Status of channel 2 and parses Data as KFcalibrateResultInfoModel,
        /// the read side of PutKFCalibrateModel.
        /// </summary>
        public ResultModel<KFcalibrateResultInfoModel> GetKFCalibrateModel()
        {

            string responseText = string.Empty;
            string resStatusString = string.Empty;
            ResultModel<KFcalibrateResultInfoModel> result = new ResultModel<KFcalibrateResultInfoModel>();
            try
            {

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                string url = string.Format("http://{0}/LAPI/V1.0/Channels/2/Demo/Equipment/KFCalibration/Status", _strIP);
                responseText = WebApiFunc.Request(url,_userName,_pwd, "GET", "", contentType, out resStatusString, _outputmsg);

                // The envelope is parsed before the heading is printed, so a reply that cannot be
                // parsed produces only the opening separator on _outputmsg.
                Root<KFcalibrateResultInfoModel> resModel = responseText.JsonDeserializeObject<Root<KFcalibrateResultInfoModel>>();

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 stores the parsed status object; any other code stores StatusString,
                // and the raw reply is echoed in red.
                if (resModel.Response.StatusCode == 0)
                {

                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Black, true);
                    result.SetData(resModel.Response.Data);
                }
                else
                {
                    if (_outputmsg != null) _outputmsg.OutputMsgToDlg(responseText, ColorType.Red, true);
                    result.SetError(resModel.Response.StatusString);

                }

                if (_outputmsg != null) _outputmsg.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception exp)
            {
                result.SetError(exp.ToString());
                LogError(exp);

                return result;
            }
        }
    }
}
