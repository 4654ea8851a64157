/*
 * Drives one JSON request to a device for a given unit id. The constructor stores the host and
 * credentials and prints a banner; the caller then sets URL (a path appended to the host),
 * ContentType and, for PUT, Data before calling a request method. Each method calls
 * WebApiFunc.Request over plain http, logs the raw reply through the callback, and parses it as a
 * Root envelope. StatusCode 0 yields the envelope's data and any other code its StatusString.
 * Exceptions, including parse failures, become the error text of the returned ResultModel instead
 * of propagating.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public class WebRequestModel<T> where T : class
    {
        #region Proerty
        private int _uutId { get; set; }
        private string _ip { get; set; }
        private string _userName { get; set; }
        private string _pwd { get; set; }
        /// <summary>
        /// Required: the constructor calls it directly, so a null callback makes construction fail
        /// with NullReferenceException.
        /// </summary>
        private Func<string, ColorType, bool, bool> _outputMsgToDlg { get; set; }

        public string URL { get; set; }

        public string ContentType { get; set; }

        public T Data { get; set; }
        #endregion Proerty

        #region Ctor
        public WebRequestModel(string ip, string userName, string pwd, Func<string, ColorType, bool, bool> outputMsgToDlg, int uutId)
        {
            _uutId = uutId;
            _outputMsgToDlg = outputMsgToDlg;
            _ip = ip;
            _userName = userName;
            _pwd = pwd;
            // The banner fills its own line; the next three calls pass false, true last, so IP,
            // user name and the masked password share one line.
            _outputMsgToDlg(string.Format("****************************（UUT {0}）**************************************", _uutId), ColorType.Blue, true);
            _outputMsgToDlg("IP:" + _ip + ";  ", ColorType.Green, false);
            _outputMsgToDlg("User Name:" + _userName + ";  ", ColorType.Green, false);
            _outputMsgToDlg("Password:******  ", ColorType.Green, true);
        }
        #endregion

        public ResultModel<T> WebRequestGet()
        {
            string result = string.Empty;
            string Message = string.Empty;
            ResultModel<T> _result = new ResultModel<T>();
            try
            {
                string url = string.Format(@"http://{0}", _ip + URL);
                _outputMsgToDlg("Method: GET; URL: " + URL + ";-----Start", ColorType.Green, true);

                // No OutputMsg is passed, so Request logs nothing itself; Message receives its
                // error text but is not read here, and the empty reply from a failed request is
                // still parsed below.
                result = WebApiFunc.Request(url, _userName, _pwd, "GET", "", ContentType, out Message);
                _outputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                var data = result.JsonDeserializeObject<Root<T>>();
                // StatusCode 0 is the only success value; the raw reply is logged in black on
                // success and in red otherwise.
                if (data.Response.StatusCode == 0)
                {
                    _outputMsgToDlg(result, ColorType.Black, true);
                    _result.SetData(data.Response.Data);
                }
                else
                {
                    _outputMsgToDlg(result, ColorType.Red, true);
                    _result.SetError(data.Response.StatusString);
                }

                _outputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return _result;
            }
            catch (Exception ex)
            {
                // ex.ToString keeps the stack trace in the error, and the log line also shows
                // whatever reply had arrived.
                _result.SetError(ex.ToString());
                _outputMsgToDlg("系统异常：" + result.ToString() + "-" + ex.ToString(), ColorType.Red, true);
                return _result;
            }
        }

        public ResultModel<string> WebRequestPut()
        {
            ResultModel<string> _result = new ResultModel<string>();

            String strError = String.Empty;
            String strReply = String.Empty;
            try
            {
                string url = string.Format(@"http://{0}", _ip + URL);

                // Data is serialized as the JSON body and logged before the request line.
                string data = Data.ToJson();
                _outputMsgToDlg("Data: " + data, ColorType.Green, true);
                _outputMsgToDlg("Method: PUT; URL: " + URL + ";-----Start", ColorType.Green, true);
                // strError is not read either, so transport errors only surface through the parse
                // of the empty reply.
                strReply = WebApiFunc.Request(url, _userName, _pwd, "PUT", data, ContentType, out strError);
                _outputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                Root<string> _data = new Root<string>();
                // The envelope is read as Root<string>, so Response.Data must deserialize as a
                // string whatever T is; WebRequestPutAndGet reads it as T instead.
                _data = strReply.JsonDeserializeObject<Root<string>>();
                if (_data.Response.StatusCode == 0)
                {
                    _outputMsgToDlg(strReply, ColorType.Black, true);
                    _result.SetData(_data.Response.Data);
                }
                else
                {
                    _outputMsgToDlg(strReply, ColorType.Red, true);
                    _result.SetError(_data.Response.StatusString);
                }

                _outputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return _result;
            }
            catch (Exception ex)
            {
                _result.SetError(ex.ToString());
                _outputMsgToDlg("系统异常：" + strReply.ToString() + "-" + ex.ToString(), ColorType.Red, true);
                return _result;

            }
        }

        public ResultModel<T> WebRequestPutAndGet()
        {
            ResultModel<T> _result = new ResultModel<T>();

            String strError = String.Empty;
            String strReply = String.Empty;
            try
            {
                string url = string.Format(@"http://{0}", _ip + URL);

                string data = Data.ToJson();
                _outputMsgToDlg("Data: " + data, ColorType.Green, true);
                _outputMsgToDlg("Method: PUT; URL: " + URL + ";-----Start", ColorType.Green, true);
                strReply = WebApiFunc.Request(url, _userName, _pwd, "PUT", data, ContentType, out strError);
                _outputMsgToDlg("Result is as follows: ", ColorType.Black, true);

                Root<T> _data = new Root<T>();

                // Same PUT as WebRequestPut, but the envelope's Data is parsed as T and returned
                // in a ResultModel<T>.
                _data = strReply.JsonDeserializeObject<Root<T>>();
                if (_data.Response.StatusCode == 0)
                {
                    _outputMsgToDlg(strReply, ColorType.Black, true);
                    _result.SetData(_data.Response.Data);
                }
                else
                {
                    _outputMsgToDlg(strReply, ColorType.Red, true);
                    _result.SetError(_data.Response.StatusString);
                }

                _outputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return _result;
            }
            catch (Exception ex)
            {
                _result.SetError(ex.ToString());
                _outputMsgToDlg("系统异常：" + strReply.ToString() + "-" + ex.ToString(), ColorType.Red, true);
                return _result;

            }
        }
    }
}
