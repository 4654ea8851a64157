/*
 * Wraps a device's HTTP LAPI endpoints for uploading audio and GUI image files, deleting audio,
 * running a recording test, setting Telnet, starting a Uboot upgrade and reading upgrade status.
 * Each public method builds its URL from the address given to the constructor, sends the request
 * with the stored user name and password, and reads the reply as a ResponseRoot envelope whose
 * ResponseCode of 0 becomes data and anything else an error string in a ResultModel. File uploads
 * go through PostRequest, the delete goes through HttpClient, and the other PUT and GET calls go
 * through WebApiFunc.Request. Every public method catches exceptions and returns them as errors
 * instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.ACS;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// Holds only the device address and credentials, set once in the constructor; each call builds
    /// its own request from them.
    /// </summary>
    public class ACSLapiHelper
    {
        string _strIP;
        string _userName = string.Empty;
        string _pwd = string.Empty;

        /// <summary>
        /// Nothing is validated here; a bad address surfaces later as a Uri or request exception
        /// inside a public method's catch.
        /// </summary>
        public ACSLapiHelper(string ip, string userName, string pwd)
        {
            _strIP = ip;
            _userName = userName;
            _pwd = pwd;
        }

        /// <summary>
        /// 导入音频文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ResultModel<object> ImportAudioFile(string path)
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<object>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/ImportAudioFile", _strIP);
                // When the response fails, PostRequest returns an empty string and puts the reason
                // in sMes, which the else branch below reports if deserialization yields null.
                buff = PostRequest(sUrl, _userName, _pwd, path, out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<object>>();
                if (ajson != null)
                {
                    // ResponseCode 0 is success; any other code reports the device's
                    // ResponseString. Response itself is not null-checked, so a missing envelope
                    // body ends in the catch below.
                    if (ajson.Response.ResponseCode == 0)
                    {
                        result.SetData(ajson.Response.Data);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                // Also receives exceptions from PostRequest that it does not catch itself, such as
                // a missing file at path or a failed connection while sending the body.
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 删除音频文件
        /// </summary>
        /// <returns></returns>
        public ResultModel<object> DeleteAudioFile()
        {
            ResultModel<object> result = new ResultModel<object>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/DelAudioFile", _strIP);
                // The CredentialCache lets the handler answer either a Digest or a Basic
                // challenge; the client and handler are disposed at the end of each call.
                using (HttpClient client = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, _userName, _pwd) }))
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Like the other calls, this one sends credentials, and .Result blocks
                    // the calling thread until the reply arrives.
                    var response = client.DeleteAsync(sUrl).Result;
                    // A non-success HTTP status reports only ReasonPhrase and leaves the body
                    // unread; a success status still has to pass the ResponseCode check.
                    if (response.IsSuccessStatusCode)
                    {
                        // The body bytes are decoded as UTF-8 explicitly, whatever charset the
                        // response headers declare.
                        string responseBody = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                        // Unlike the other methods, obj is not checked for null here, so an
                        // unparseable body ends in the catch below as its exception message.
                        var obj = responseBody.JsonDeserializeObject<ResponseRoot<object>>();
                        if (obj.Response.ResponseCode == 0)
                        {
                            result.SetData(obj.Response.Data);
                        }
                        else
                            result.SetError(obj.Response.ResponseString);
                    }
                    else
                        result.SetError(response.ReasonPhrase);
                }
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 录音测试
        /// </summary>
        /// <returns></returns>
        public ResultModel<object> AudioTest(AudioTestInfo audioTestInfo)
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<object>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/Equipment/AudioTest", _strIP);
                // audioTestInfo is serialized to JSON and sent as the body of a PUT.
                buff = WebApiFunc.Request(sUrl, _userName, _pwd, HttpMethod.Put.ToString(), audioTestInfo.ToJson(), "application/x-www-form-urlencoded", out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<object>>();
                if (ajson != null)
                {
                    if (ajson.Response.ResponseCode == 0)
                    {
                        result.SetData(ajson.Response.Data);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 导入图片
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ResultModel<object> ImportGUIFile(string path)
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<object>();
            try
            {
                // Same multipart upload path as ImportAudioFile; only the endpoint differs.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/PACS/Controller/GUIFile", _strIP);
                buff = PostRequest(sUrl, _userName, _pwd, path, out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<object>>();
                if (ajson != null)
                {
                    if (ajson.Response.ResponseCode == 0)
                    {
                        result.SetData(ajson.Response.Data);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 设置Telnet
        /// </summary>
        /// <param name="telnetInfo"></param>
        /// <returns></returns>
        public ResultModel<object> SetTelnet(TelnetInfo telnetInfo)
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<object>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/Telnet", _strIP);
                buff = WebApiFunc.Request(sUrl, _userName, _pwd, HttpMethod.Put.ToString(), telnetInfo.ToJson(), "application/x-www-form-urlencoded", out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<object>>();
                if (ajson != null)
                {
                    if (ajson.Response.ResponseCode == 0)
                    {
                        // On success this returns ResponseString rather than Data, so callers
                        // receive the device's status text.
                        result.SetData(ajson.Response.ResponseString);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Uboot升级
        /// </summary>
        /// <param name="upgradeUbootInfo"></param>
        /// <returns></returns>
        public ResultModel<object> UpgradeUboot(UpgradeUbootInfo upgradeUbootInfo)
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<object>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UpgradeUboot", _strIP);
                buff = WebApiFunc.Request(sUrl, _userName, _pwd, HttpMethod.Put.ToString(), upgradeUbootInfo.ToJson(), "application/x-www-form-urlencoded", out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<object>>();
                if (ajson != null)
                {
                    if (ajson.Response.ResponseCode == 0)
                    {
                        result.SetData(ajson.Response.Data);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 升级状态
        /// </summary>
        /// <returns></returns>
        public ResultModel<UpgradeStatus> UpgradeStatus()
        {
            string sMes = string.Empty;
            string buff = string.Empty;
            var result = new ResultModel<UpgradeStatus>();
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UpdateStatus", _strIP);
                // A GET with an empty body; the envelope is read as ResponseRoot<UpgradeStatus>,
                // so Data comes back typed instead of as object.
                buff = WebApiFunc.Request(sUrl, _userName, _pwd, HttpMethod.Get.ToString(), "", "application/x-www-form-urlencoded", out sMes);
                var ajson = buff.JsonDeserializeObject<ResponseRoot<UpgradeStatus>>();
                if (ajson != null)
                {
                    if (ajson.Response.ResponseCode == 0)
                    {
                        result.SetData(ajson.Response.Data);
                    }
                    else
                        result.SetError(ajson.Response.ResponseString);
                }
                else
                    result.SetError(sMes);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Builds the whole multipart/form-data body in memory as one part named "file", sends it,
        /// and returns the reply text decoded as UTF-8. Failures while getting or reading the
        /// response return an empty string with sMessage set to "Request:" plus the error; failures
        /// while opening the file or sending the body propagate to the caller.
        /// </summary>
        private string PostRequest(string sUrl, string user, string pwd, string path, out string sMessage)
        {
            sMessage = string.Empty;
            // The boundary is the current tick count in lowercase hex, e.g. Ticks of 4096 gives
            // "----WebKitFormBoundary1000", so it changes from call to call.
            string boundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sUrl);
            request.Credentials = CreateAuthenticateValue(sUrl, user, pwd);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            MemoryStream dataStream = new MemoryStream();
            string fileName = Path.GetFileName(path);
            // A part opens with "--" plus the boundary and CRLF; the closing delimiter written
            // later appends a further "--".
            byte[] title = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            byte[] eolBytes = Encoding.ASCII.GetBytes("\r\n");
            // Part headers end with a blank line (CRLF CRLF) that separates them from the file
            // bytes; the header is encoded as UTF-8 so a non-ASCII file name is sent as UTF-8
            // bytes.
            string formdataTemplate = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            dataStream.Write(title, 0, title.Length);

            string header = string.Format(formdataTemplate, "file", fileName, "application/octet-stream");
            byte[] headerbytes = Encoding.UTF8.GetBytes(header);

            dataStream.Write(headerbytes, 0, headerbytes.Length);

            // Copies the file in 4096-byte chunks until Read returns 0; an empty file writes no
            // bytes and yields an empty part.
            byte[] buffer = new byte[4096];
            int bytesRead = 0;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    dataStream.Write(buffer, 0, bytesRead);
                }
            }
            // The CRLF after the file data puts the closing delimiter on its own line.
            dataStream.Write(eolBytes, 0, eolBytes.Length);

            byte[] endBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
            dataStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            // ContentLength must be the exact byte count before GetRequestStream is called, which
            // is why the body is buffered first; a 10-byte file gives the boundary line, header
            // bytes, 10, 2 for the CRLF and the closing-delimiter bytes.
            request.ContentLength = dataStream.Length;
            Stream stream = request.GetRequestStream();
            // Writing left Position at the end, so without rewinding CopyTo would send nothing.
            dataStream.Position = 0;
            dataStream.CopyTo(stream);
            dataStream.Close();
            stream.Close();

            try
            {
                // GetResponse throws WebException both for connection failures and for 4xx or 5xx
                // statuses, so an error reply's body is never returned, only its message in
                // sMessage.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                try
                {
                    // Any exception while reading the response stream is turned into an empty
                    // return with its message, like the WebException case.
                    using (Stream stm = response.GetResponseStream())
                    {
                        using (MemoryStream mms = new MemoryStream())
                        {
                            stm.CopyTo(mms);
                            return Encoding.UTF8.GetString(mms.ToArray());
                        }
                    }
                }
                catch (Exception ex)
                {
                    sMessage = "Request:" + ex.Message;
                    return string.Empty;
                }
            }
            catch (WebException ex)
            {
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Registers the same credentials under both Digest and Basic for this URI prefix, so the
        /// request can answer whichever scheme the device challenges with.
        /// </summary>
        private CredentialCache CreateAuthenticateValue(string sUrl, string user, string pwd)
        {
            CredentialCache cc = new CredentialCache();
            cc.Add(new Uri(sUrl), "Digest", new NetworkCredential(user, pwd));
            cc.Add(new Uri(sUrl), "Basic", new NetworkCredential(user, pwd));
            return cc;
        }

        /// <summary>
        /// Stores the given value under the header key "ContentType" in a new collection.
        /// </summary>
        private static WebHeaderCollection CreateHeader(string sContentType)
        {
            WebHeaderCollection header = new WebHeaderCollection();
            header["ContentType"] = sContentType;
            return header;
        }
    }
}
