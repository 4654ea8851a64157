/*
 * Talks to one device's LAPI interface over HTTPS to fetch RSA key data and to request a license.
 * GetRsa sends an empty PUT to the user-check endpoint and parses the returned challenge text into
 * an RSAModel. GetLicense POSTs the license model as JSON and copies fields from the nested
 * Response.Data reply back into that model. Both go through Request, which first calls without
 * credentials. When the device answers with an error that carries a WWW-Authenticate challenge,
 * Request repeats the call once with an HTTP digest Authorization header. The device address and
 * credentials come from the constructor and every call uses them.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Torrolor.LANVATRA.Common.BasicModel;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// BG证书操作类
    /// </summary>
    public class BGLicenseHelper
    {
        private string _userName = String.Empty;
        private string _pwd = String.Empty;
        private string _strIP = string.Empty;
        public BGLicenseHelper(string ip, string userName, string pwd)
        {
            _strIP = ip;
            _userName = userName;
            _pwd = pwd;
        }

        /// <summary>
        /// Never throws. An empty or unparsable challenge yields Result false with the parse error
        /// in Message. Any other exception is reported with Error set. On success, Data is the
        /// RSAModel that RsaData filled.
        /// </summary>
        public ResponseModel<RSAModel> GetRsa()
        {
            ResponseModel<RSAModel> responseModel = new ResponseModel<RSAModel>();
            RSAModel rsaModel = new RSAModel();
            string rsaData = String.Empty;
            string sMessage = string.Empty;
            var contentType = "application/json";
            try
            {
                var user = _userName;
                var pwd = _pwd;
                var cUrl = "https://" + _strIP;                                
                var sUrl = @"/LAPI/V1.0/System/Module/UserCheck";
                // An anonymous object with no members is serialized as the PUT body; the useful
                // output of this call is the challenge header, not a body.
                var sEntity = (new
                {
                }).ToJson();

                // For PUT, Request returns the WWW-Authenticate header of the authenticated reply
                // rather than its body, so rsaData holds challenge text; it is empty if the
                // request failed.
                rsaData = Request(cUrl, sUrl, user, pwd, "PUT", sEntity, contentType, out sMessage);
                // RsaData fills rsaModel in place and reports success, or the parse error, in the
                // tuple.
                var tuple = RsaData(rsaData, rsaModel);
                if (tuple.Item1)
                {
                    responseModel.Result = true;
                    responseModel.Data = rsaModel;
                    responseModel.Message = "Query success";
                }
                else
                {
                    responseModel.Result = false;
                    responseModel.Data = null;
                    responseModel.Message = "Query fail:" + tuple.Item2;                    
                }

                return responseModel;
            }
            catch (Exception ex)
            {
                responseModel.Result = false;
                responseModel.Message = "Query exception:" + ex.Message;
                responseModel.Error = ex;
                return responseModel;
            }
        }
        /// <summary>
        /// Mutates the model passed in: the reply's fields overwrite its own, and the same instance
        /// is returned as Data.
        /// </summary>
        public ResponseModel<BGLicenseModel> GetLicense(BGLicenseModel bGLicenseModel)
        {
            string message=string.Empty;
            string strData = String.Empty;
            ResponseModel<BGLicenseModel> responseModel = new ResponseModel<BGLicenseModel>();
            try
            {
                var user = _userName;
                var pwd = _pwd;
                var cUrl = "https://" + _strIP;
                var sUrl = @"/LAPI/V1.0/System/Module/License";
                var contentType = "application/json";

                // The model itself is serialized as the POST body; for POST, Request returns the
                // response body of the authenticated call.
                strData = Request(cUrl, sUrl, user, pwd, "POST", bGLicenseModel.ToJson(), contentType, out message);

                // The reply is expected in the shape {"Response":{...,"Data":{...}}}. If Request
                // failed and returned an empty string, the deserialization or the member accesses
                // below throw. The catch then reports a failed result with Data null.
                Root root = JsonConvert.DeserializeObject<Root>(strData);
                bGLicenseModel.BomCode = root.Response.Data.BomCode;
                bGLicenseModel.ErrorCode = root.Response.Data.ErrorCode;
                bGLicenseModel.License = root.Response.Data.License;
                bGLicenseModel.LicenseMd5 = root.Response.Data.LicenseMd5;
                bGLicenseModel.SerialNum = root.Response.Data.SerialNum;
                bGLicenseModel.BomCode = root.Response.Data.BomCode;

                responseModel.Result = true;
                responseModel.Data = bGLicenseModel;
                responseModel.Message = "Query success";
                return responseModel;
            }
            catch (Exception ex)
            {
                responseModel.Result = false;
                responseModel.Data = null;
                responseModel.Message = "Query exception:" + ex.Message;
                responseModel.Error = ex;
                return responseModel;
            }
        }


        /// <summary>
        /// Returns the response as UTF-8 text, or an empty string with the reason in sMessage. The
        /// first attempt carries no credentials; the digest retry happens only inside the
        /// WebException handler.
        /// </summary>
        private string Request(string baseurl, string sUrl, string user, string pwd, string sMethod, string sEntity, string sContentType, out string sMessage)
        {
            string strData = string.Empty;
            try
            {
                sMessage = string.Empty;
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers = CreateHeader(sContentType);
                    // These ServicePointManager settings are process-wide. Turning off Expect:
                    // 100-continue sends the body at once. Removing the handler before adding it
                    // keeps repeated calls from registering this instance's validator more than
                    // once.
                    ServicePointManager.Expect100Continue = false;
                    ServicePointManager.ServerCertificateValidationCallback -= ValidateCertificate;
                    ServicePointManager.ServerCertificateValidationCallback += ValidateCertificate;
                    Uri uri = new Uri(baseurl + sUrl);
                    byte[] postData = Encoding.UTF8.GetBytes(sEntity);
                    byte[] returnData;
                    switch (sMethod.ToUpper())
                    {
                        case "GET":
                            returnData = webClient.DownloadData(uri);
                            break;
                        case "POST":
                            returnData = webClient.UploadData(uri, "POST", postData);
                            break;
                        case "PUT":
                            returnData = webClient.UploadData(uri, "PUT", postData);
                            break;
                        default:
                            returnData = webClient.DownloadData(uri);
                            break;
                    }
                    // Reached only when the device answers the first attempt without asking for
                    // authentication.
                    strData = Encoding.UTF8.GetString(returnData);
                    return strData;
                }
            }
            catch (WebException ex)
            {
                sMessage = "Request:" + ex.Message;
                // A failure with no HTTP response, such as a timeout or a TLS error, has no
                // challenge to answer, so the result is empty with sMessage set.
                var response = ex.Response as HttpWebResponse;
                if (response == null)
                {
                    return string.Empty;
                }
                var statusCode = response.StatusCode;
                // Only a reply that carries a challenge is retried; any other HTTP error status
                // ends with an empty result.
                var header = response.Headers.Get("WWW-Authenticate");
                if (!string.IsNullOrEmpty(header))
                {                  
                    // Header is built from the challenge text and the method; its Realm, Nonce,
                    // NounceCounter and Cnonce feed the digest below.
                    Header responseHeader = new Header(header, sMethod);                    
                    responseHeader.UserName = user;
                    // The digest covers only the path, e.g. /LAPI/V1.0/System/Module/License,
                    // without the scheme and host.
                    responseHeader.Uri = sUrl;
                    // HTTP digest with qop "auth". HA1 = MD5(user:realm:password) and HA2 =
                    // MD5(method:path). The response is MD5(HA1:nonce:nc:cnonce:auth:HA2), all as
                    // lowercase hex.
                    var ha1 = GetMD5(string.Format("{0}:{1}:{2}", responseHeader.UserName, responseHeader.Realm, pwd), "");
                    var ha2 = GetMD5(string.Format("{0}:{1}", responseHeader.Method, responseHeader.Uri), "");
                    responseHeader.Response = GetMD5(string.Format("{0}:{1}:{2}:{3}:{4}:{5}", ha1, responseHeader.Nonce, responseHeader.NounceCounter, responseHeader.Cnonce, "auth", ha2), "");

                    using (WebClient webClient = new WebClient())
                    {
                        webClient.Encoding = Encoding.UTF8;
                        webClient.Headers = CreateHeader(sContentType);
                        // An exception thrown by this retry is not caught by the sibling catch
                        // below. It leaves Request, and the calling method's own catch reports it.
                        webClient.Headers.Add("Authorization",responseHeader.ToString());
                        ServicePointManager.Expect100Continue = false;
                        ServicePointManager.ServerCertificateValidationCallback -= ValidateCertificate;
                        ServicePointManager.ServerCertificateValidationCallback += ValidateCertificate;

                        Uri uri = new Uri(baseurl + sUrl);
                        byte[] postData = Encoding.UTF8.GetBytes(sEntity);
                        byte[] returnData;
                        switch (sMethod.ToUpper())
                        {
                            case "GET":
                                returnData = webClient.DownloadData(uri);
                                break;
                            case "POST":
                                returnData = webClient.UploadData(uri, "POST", postData);
                                strData = Encoding.UTF8.GetString(returnData);
                                break;
                            case "PUT":
                                returnData = webClient.UploadData(uri, "PUT", postData);
                                // For PUT, the value returned is the WWW-Authenticate header of
                                // the successful reply, which is where GetRsa's key data comes
                                // from.
                                strData = webClient.ResponseHeaders.Get("WWW-Authenticate");
                                break;
                            default:
                                returnData = webClient.DownloadData(uri);
                                break;
                        }
                        return strData;
                    }
                }
                return string.Empty;
            }
            catch(Exception ex)
            {
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// 证书校验：设备使用自签名证书，仅对当前设备地址放行
        /// </summary>
        private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            var request = sender as HttpWebRequest;
            Uri deviceUri;
            if (request == null || !Uri.TryCreate("https://" + _strIP, UriKind.Absolute, out deviceUri))
                return false;
            return string.Equals(request.RequestUri.Host, deviceUri.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes salt + str as UTF-8 and returns 32 lowercase hex characters. PadLeft keeps two
        /// digits per byte, e.g. 0x0A formats as "a" and becomes "0a". Every call in this class
        /// passes an empty salt.
        /// </summary>
        private string GetMD5(string str, string salt = "")
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] data = Encoding.UTF8.GetBytes(salt + str);
                byte[] md5Data = md5.ComputeHash(data);
                string md5Str = "";
                for (int i = 0; i < md5Data.Length; i++)
                {
                    md5Str += md5Data[i].ToString("x").PadLeft(2, '0');
                }
                return md5Str;
            }
        }

        private WebHeaderCollection CreateHeader(string sContentType)
        {
            WebHeaderCollection wc = new WebHeaderCollection();
            wc["ContentType"] = sContentType;
            return wc;
        }
        /// <summary>
        /// Parses text like Digest RsaKey="k", ValidTerm="30", TimeStamp="t". Quotes and the word
        /// Digest are removed, the rest is split on commas, and unknown keys are ignored. A part
        /// without "=" throws, which includes an empty or null input. The catch then returns false
        /// with the cleaned text and the exception.
        /// </summary>
        private Tuple<bool,string> RsaData(string data, RSAModel rsaModel)
        {
            string tdata = string.Empty;
            try
            {
                tdata = data.Replace("\"", String.Empty);
                tdata = tdata.Replace("Digest", String.Empty).Trim();
                var splitdata = tdata.Split(',');

                foreach (var c in splitdata)
                {
                    var index = c.IndexOf("=", StringComparison.Ordinal);
                    // Only the first "=" splits, e.g. " ValidTerm=30" gives key "ValidTerm" and
                    // value "30"; a value may itself contain "=".
                    var key = c.Substring(0, index).Trim();
                    var value = c.Substring(index + 1).Trim();
                    switch (key)
                    {
                        case "RsaKey":
                            rsaModel.RsaKey = value;
                            break;
                        case "ValidTerm":
                            rsaModel.ValidTerm = value;
                            break;
                        case "TimeStamp":
                            rsaModel.TimeStamp = value;
                            break;
                        default:
                            break;
                    }
                }
                    return new Tuple<bool,string>(true, "");
            }
            catch(Exception ex)
            {
                return new Tuple<bool, string>(false,"BaseRsaData:" + tdata + "|Exception:" + ex.ToString());
            }
        }
        /// <summary>
        /// Data, Response and Root mirror the nested JSON reply of the license call; Json.NET
        /// matches property names case-insensitively when deserializing.
        /// </summary>
        private class Data
        {
            public int ErrorCode { get; set; }
            public string License { get; set; }
            public string LicenseMd5 { get; set; }
            public string SerialNum { get; set; }
            public string BomCode { get; set; }
        }
        private class Response
        {
            public string ResponseURL { get; set; }
            public int CreatedID { get; set; }
            public int ResponseCode { get; set; }
            public int SubResponseCode { get; set; }
            public string ResponseString { get; set; }
            public int StatusCode { get; set; }
            public string StatusString { get; set; }
            public Data Data { get; set; }
        }
        private class Root
        {
            public Response Response { get; set; }
        }
    }
}
