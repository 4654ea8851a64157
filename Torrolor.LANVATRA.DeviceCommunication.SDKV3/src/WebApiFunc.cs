/*
 * Sends HTTP requests to a device with Digest or Basic credentials and returns the reply as UTF-8
 * text, saves it to a file, or uploads a local file as multipart form data. Request and
 * Request4Picture share the same method switch and use the two helpers for the credential cache
 * and the Content-Type header, while PostRequest builds its body by hand. Failures do not
 * propagate: they come back as an empty string or a false tuple carrying the exception message
 * prefixed with "Request:". Request and Request4Picture also set the process-wide
 * ServicePointManager.Expect100Continue to false, which then holds for PostRequest and every later
 * request as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Policy;
using System.Text;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    using System.Net;
    using System.Drawing;

    public static class WebApiFunc
    {
        #region 通用方法

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="sUrl"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <param name="sMethod"></param>
        /// <param name="sEntity"></param>
        /// <param name="sContentType"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        public static string Request(string sUrl, string user, string pwd, string sMethod, string sEntity, string sContentType, out string sMessage, OutputMsg _outputmsg = null)
        {
            try
            {
                // The optional OutputMsg gets the masked credentials and the request line before
                // sending; without one, nothing is logged.
                _outputmsg?.OutputMsgToDlg("User Name:" + user + "; Password:******", ColorType.Green, true);
                _outputmsg?.OutputMsgToDlg("Method: " + sMethod + "; URL: " + sUrl + ";-----Start", ColorType.Green, true);

                if (!string.IsNullOrEmpty(sEntity))
                {
                    _outputmsg?.OutputMsgToDlg("Data: " + sEntity, ColorType.Green, true);
                }

                // The out parameter must be set on every path; the catch blocks overwrite this
                // empty value with the error text.
                sMessage = string.Empty;
                using (WebClient webClient = new WebClient())
                {
                    // The cache offers both Digest and Basic for this URI, and WebClient answers
                    // whichever scheme the device's challenge asks for.
                    webClient.Credentials = CreateAuthenticateValue(sUrl, user, pwd);
                    webClient.Headers = CreateHeader(sContentType);
                    // Process-wide setting: POST and PUT bodies are sent without waiting for a 100
                    // Continue reply, here and in every later request.
                    ServicePointManager.Expect100Continue = false;

                    Uri uri = new Uri(sUrl);
                    // sEntity is encoded before the method is looked at, so it must be non-null
                    // even for GET; a null ends in the general catch with an empty result.
                    byte[] sendData = Encoding.UTF8.GetBytes(sEntity);

                    byte[] recvData;
                    // The match ignores case, so "put" uploads via PUT; any verb other than GET,
                    // POST or PUT falls back to a GET download with no body.
                    switch (sMethod.ToUpper())
                    {
                        case "GET":
                            recvData = webClient.DownloadData(uri);
                            break;
                        case "POST":
                            recvData = webClient.UploadData(uri, "POST", sendData);
                            break;
                        case "PUT":
                            recvData = webClient.UploadData(uri, "PUT", sendData);
                            break;
                        default:
                            recvData = webClient.DownloadData(uri);
                            break;
                    }

                    // The reply bytes are decoded as UTF-8 whatever charset the device declares.
                    return Encoding.UTF8.GetString(recvData);
                }
            }
            catch (WebException ex)
            {
                // A WebException covers HTTP error statuses and connection failures; the general
                // catch takes the rest, such as a malformed URL rejected by new Uri.
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
            catch (Exception ex)
            {
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// 请求保存图片
        /// </summary>
        /// <param name="sUrl"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <param name="sMethod"></param>
        /// <param name="sEntity"></param>
        /// <param name="sContentType"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        public static Tuple<bool, string> Request4Picture(string sUrl, string user, string pwd, string sMethod, string sEntity, string sContentType, string savePath)
        {
            // Same request steps as Request, but with no logging, and the reply bytes are written
            // to savePath instead of being decoded.
            string sMessage = string.Empty;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Credentials = CreateAuthenticateValue(sUrl, user, pwd);
                    webClient.Headers = CreateHeader(sContentType);
                    ServicePointManager.Expect100Continue = false;

                    Uri uri = new Uri(sUrl);
                    byte[] sendData = Encoding.UTF8.GetBytes(sEntity);

                    byte[] recvData;
                    switch (sMethod.ToUpper())
                    {
                        case "GET":
                            recvData = webClient.DownloadData(uri);
                            break;
                        case "POST":
                            recvData = webClient.UploadData(uri, "POST", sendData);
                            break;
                        case "PUT":
                            recvData = webClient.UploadData(uri, "PUT", sendData);
                            break;
                        default:
                            recvData = webClient.DownloadData(uri);
                            break;
                    }

                    // A failed write reports only the target path, because WriteByteToFile returns
                    // false without the exception text.
                    if (!WriteByteToFile(recvData, savePath))
                        return new Tuple<bool, string>(false, "WriteByteToFile:" + savePath);
                }
            }
            catch (WebException ex)
            {
                sMessage = "Request:" + ex.Message;
                return new Tuple<bool, string>(false,sMessage);
            }
            catch (Exception ex)
            {
                sMessage = "Request:" + ex.Message;
                return new Tuple<bool, string>(false, sMessage);
            }

            // Reached only after the file was written; the empty string means no error.
            return new Tuple<bool, string>(true, "");
        }

        /// <summary>
        /// 获取下载的图片
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Image GetImageByBytes(byte[] bytes)
        {
            // The stream wraps the given array, so the write at position 0 puts the same bytes
            // back and leaves Position at the end; resetting it to 0 lets FromStream read from the
            // start.
            Image image = null;
            // 获取图片（图片使用期间流须保持打开，故不释放）
            MemoryStream stream = new MemoryStream(bytes);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
            // true asks GDI+ to use color data embedded in the image; bytes that are not a
            // recognized image format make FromStream throw ArgumentException.
            image = Image.FromStream(stream, true);
            return image;
        }

        #endregion 保存图片

        /// <summary>
        /// 将接收的图片按文件名保存到磁盘上
        /// </summary>
        /// <param name="pReadByte">缓冲区</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static bool WriteByteToFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                // FileMode.Create replaces an existing file or creates a new one; a missing
                // directory or a denied path throws, and the method returns false.
                pFileStream = new FileStream(fileName, FileMode.Create);

                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                // Every exception is swallowed; with a null buffer the file has already been
                // created, so an empty file is left behind.
                return false;
            }
            finally
            {
                // Closing in finally flushes the data and releases the handle on success and on
                // failure alike.
                if (pFileStream != null)
                    pFileStream.Close();
            }

            return true;

        }

        #region 辅助方法

        /// <summary>
        /// A new cache is built for each call, keyed by the request URI, so the credentials answer
        /// only for that address and the paths below it.
        /// </summary>
        private static CredentialCache CreateAuthenticateValue(string sUrl, string user, string pwd)
        {
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(user, pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(user, pwd));
            return credentialCache;
        }

        /// <summary>
        /// These headers replace the WebClient's own collection, so Content-Type is the only header
        /// set here.
        /// </summary>
        private static WebHeaderCollection CreateHeader(string sContentType)
        {
            WebHeaderCollection webHeaderCollection = new WebHeaderCollection();
            webHeaderCollection["Content-Type"] = sContentType;
            return webHeaderCollection;
        }

        #endregion 辅助方法

        #region 文件上传

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="sUrl">上传地址</param>
        /// <param name="user">用户名</param>
        /// <param name="pwd">密码</param>
        /// <param name="path">本地文件路径</param>
        /// <param name="sMessage">错误信息</param>
        /// <returns></returns>
        public static string PostRequest(string sUrl, string user, string pwd, string path,out string sMessage)
        {
            sMessage = string.Empty;
            try
            {
                // The boundary is made unique per call from the current tick count in hex; ticks
                // of 255, for example, give the suffix "ff". The boundary must not occur inside
                // the file bytes.
                string boundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");
                var request = (HttpWebRequest)WebRequest.Create(sUrl);
                request.Credentials = CreateAuthenticateValue(sUrl, user, pwd);
                request.Method = "POST";
                // The boundary in this header must match the delimiter lines written into the body
                // below.
                request.ContentType = "multipart/form-data; boundary=" + boundary;
            
                using (MemoryStream memStream = new MemoryStream())
                {
                    string name = Path.GetFileName(path);

                    // 写key
                    byte[] beginBoundary = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                    byte[] key = Encoding.ASCII.GetBytes("\r\n");
                    // The part headers end with a blank line (CRLF CRLF) before the file bytes
                    // begin, and the form field is named "file".
                    string keyTemplate = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
                    memStream.Write(beginBoundary, 0, beginBoundary.Length);
                    string formItem = string.Format(keyTemplate, "file", name, "application/octet-stream");
                    byte[] formItemBytes = Encoding.UTF8.GetBytes(formItem);
                    memStream.Write(formItemBytes, 0, formItemBytes.Length);

                    // 写value
                    byte[] bytes = new byte[4096];
                    int readLen = 0;

                    // The file is copied in 4096-byte chunks until Read returns 0, so the whole
                    // file sits in memory before anything is sent.
                    using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        while ((readLen = fileStream.Read(bytes, 0, bytes.Length)) != 0)
                        {
                            memStream.Write(bytes, 0, readLen);
                        }
                    }

                    // This CRLF after the file content separates it from the closing delimiter,
                    // which ends with two extra dashes.
                    memStream.Write(key, 0, key.Length);

                    // 写结束标志
                    byte[] endBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                    memStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

                    // 获取Request输入流
                    request.ContentLength = memStream.Length;
                    Stream requestStream = request.GetRequestStream();
                    // 写MEMORY流到请求输入流
                    memStream.Position = 0;
                    // Rewinding is needed because the writes left the position at the end; closing
                    // the request stream completes the body.
                    memStream.CopyTo(requestStream);
                    memStream.Close();
                    requestStream.Close();
                }
            
                // 获取返回响应数据
                // GetResponse throws WebException for error status codes, so a device rejection
                // comes back as an empty string with sMessage set.
                var response = (HttpWebResponse)request.GetResponse();
                using (Stream respStream = response.GetResponseStream())
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // The whole reply is buffered before it is decoded as UTF-8.
                        respStream.CopyTo(stream);

                        string result = Encoding.UTF8.GetString(stream.ToArray());

                        return result;
                    }
                }
            }
            catch (WebException ex)
            {
                // Any failure, including an HTTP error status or an unreadable file, yields an
                // empty result with the message set.
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
            catch (Exception ex)
            {
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }


             
        }
    }
    #endregion 文件上传
}
