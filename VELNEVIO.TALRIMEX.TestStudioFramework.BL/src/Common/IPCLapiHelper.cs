using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Security.Cryptography;
using System.Xml;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// Holds the address and credentials of one device, which only the constructor assigns. Each
    /// public call is blocking and creates its own request objects, so calls share no connection
    /// state apart from what the framework keeps per host. Most methods wrap all their work in try
    /// and report failures through the returned ResultModel. The upload methods that build their
    /// body inline do part of the work before their try, and those steps can throw to the caller.
    /// </summary>
    public class IPCLapiHelper
    {
        #region 变量定义
        /// <summary>
        /// ip,可以是域名或ip地址
        /// </summary>
        private string _strIP;

        /// <summary>
        /// 用户名
        /// </summary>
        private string _userName = string.Empty;

        /// <summary>
        /// 密码
        /// </summary>
        private string _pwd = string.Empty;
        #endregion

        /// <param name="ip">ip,可以是域名或ip地址</param>
        /// <param name="userName">用户名，可以不用填</param>
        /// <param name="pwd">密码，可以不用填</param>
        public IPCLapiHelper(string ip, string userName, string pwd)
        {
            this._strIP = ip;

            // The user name and password are stored as given and handed to every request. The
            // constructor body runs after the field initialisers, so a null argument replaces the
            // string.Empty defaults.
            this._userName = userName;
            this._pwd = pwd;
        }

        #region 导入配置
        /// <summary>
        /// 导入配置文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>响应的数据，失败时返回null</returns>
        public ResultModel<object> ImportConfigurationFile(string path)
        {
            // sContent receives the failure text that PostRequest writes to its out parameter. It
            // is used as the error only when no response model comes back from strReturn.
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Posts the file at path as a single multipart part through PostRequest, with no
                // checksum in the query. ImportConfigurationFile_Cst differs by adding an Md5Data
                // parameter.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg", _strIP); ;
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                // Only the Response member of the wrapper is read. ResponseCode 0 counts as
                // success and passes Data on. Any other code puts ResponseString into the error.
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                // Any exception from opening the file, sending or parsing ends here. That includes
                // steps PostRequest performs before its own try, such as opening the file or
                // getting the request stream.
                result.SetError(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// 导入配置文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>响应的数据，失败时返回null</returns>
        public ResultModel<object> ImportConfigurationFile_Cst(string path)
        {
            // Same upload as ImportConfigurationFile, except that the MD5 of the raw file is
            // computed first and sent in the query string.
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                string md5data = string.Empty;
                // File.OpenRead throws when path does not exist. The catch below turns that into
                // an error result before any request is made.
                using (System.IO.FileStream file = System.IO.File.OpenRead(path))
                {
                    // ComputeHash reads the stream from its current position to the end and
                    // returns 16 bytes. The digest covers the whole file because the stream was
                    // just opened.
                    byte[] byteList = System.Security.Cryptography.MD5.Create().ComputeHash(file);
                    StringBuilder strBuilder = new StringBuilder();

                    // Each byte becomes two lowercase hex digits with a leading zero, so 0x0A
                    // gives "0a" and 0xFF gives "ff".
                    for (int i = 0; i < byteList.Length; i++)
                    {
                        //md5是128bits,即16byte,这里16进制,因此长度32
                        strBuilder.Append(byteList[i].ToString("x2"));

                    }

                    md5data = strBuilder.ToString();
                    file.Close();
                }
                // The hex digest goes into Md5Data and PostRequest reads the file a second time to
                // build the body. The two match only if the file does not change between the
                // reads.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg?Md5Data={1}", _strIP, md5data);
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                // strReturn is empty when PostRequest failed. In that case the branch below falls
                // back to sContent only if deserialization yields null.
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除配置文件
        /// </summary>
        /// <returns>响应的数据，失败时返回null</returns>
        public ResultModel<object> DeleteConfigureFile()
        {
            // Deletes the configuration resource that the import methods upload to. It uses
            // HttpClient with a DELETE request instead of a multipart POST.
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg", _strIP);
                // A new HttpClient and handler are created on every call. The handler's
                // CredentialCache answers a Digest or Basic challenge for exactly this URL.
                HttpClient httpClient = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd) });
                // Adds Accept: application/json to every request from this client, because the
                // body is deserialized as JSON below.
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // .Result blocks until the DELETE completes. A network failure arrives wrapped in
                // an AggregateException, and the catch records that wrapper's Message.
                HttpResponseMessage response = httpClient.DeleteAsync(sUrl).Result;

                // A non-2xx status skips parsing entirely and reports the HTTP reason phrase, for
                // example "Unauthorized" on a 401.
                if (response.IsSuccessStatusCode)
                {
                    // The body is read as bytes and decoded as UTF-8 regardless of any charset in
                    // the response headers.
                    string strData = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                    // This path has no null check on the model. If deserialization yields null,
                    // the next line throws NullReferenceException and that message becomes the
                    // error.
                    ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strData);

                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Uploads a configuration file prefixed with a 64-byte block built from a fixed marker and
        /// a digest string tied to sn. The MD5 of block plus file is sent as Md5Data, so the query
        /// hash covers exactly the bytes of the uploaded part. The part is always named
        /// customize.cst, whatever path is. Everything up to and including sending the body runs
        /// outside the try. A missing file, an oversized block or a connection failure therefore
        /// throws to the caller instead of producing an error result.
        /// </summary>
        public ResultModel<object> ImportConfigurationFileWithMD5(string path, string sn)
        {
            ResultModel<object> result = new ResultModel<object>();
            // The boundary is a fixed run of dashes followed by the current tick count in hex, so
            // it differs on each call. For example, ticks 0x1f2e3d give the dash prefix followed
            // by "1f2e3d".
            string strBoundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");


            // requestStream only assembles block plus file for hashing. The body that is actually
            // sent is assembled separately in savemstream below.
            MemoryStream requestStream = new MemoryStream();
            byte[] head_start, head_end;

            //md5头部
            byte[] lfile_at = new byte[64];
            // This first opening of the file feeds only the hash. The file is opened again further
            // down for the request body.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[4096];
            byte[] fileByte;
            int bytesRead = 0;

            // head_start holds the UTF-8 bytes of a fixed marker. head_end holds the UTF-8 bytes
            // of the string GetMd5ForString returns for a fixed prefix joined with sn. Both are
            // copied into lfile_at in that order.
            head_start = Encoding.UTF8.GetBytes("FFSf5aea58");
            head_end = Encoding.UTF8.GetBytes(Singleton<CommonFunctionHelper>.Instance.GetMd5ForString("BRAND_SN_PREFIX_PLACEHOLDER" + sn));

            // Fills lfile_at from index 0. Together head_start and head_end must fit in 64 bytes.
            // Otherwise the second loop indexes past the array and throws IndexOutOfRangeException
            // before any request is made.
            for (int i = 0; i < head_start.Length; i++)
                lfile_at[i] = head_start[i];

            // Copies head_end directly after head_start. The index i - head_start.Length maps
            // position i back to the start of head_end.
            for (int i = head_start.Length; i < head_start.Length + head_end.Length; i++)
                lfile_at[i] = head_end[i - head_start.Length];

            // Bytes left after the two runs are set to 0x01 instead of staying 0. For example,
            // runs of 8 and 20 bytes leave indices 28 to 63, which is 36 bytes, filled with 0x01.
            for (int i = head_start.Length + head_end.Length; i < 64; i++)
                lfile_at[i] = 0x01;

            // The block is written first so that the hash covers it followed by the file. The
            // request body below uses the same order.
            requestStream.Write(lfile_at, 0, lfile_at.Length);

            // Read returns 0 only at end of file. Each pass appends exactly bytesRead bytes, so a
            // short final chunk is copied without padding.
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                requestStream.Write(buffer, 0, bytesRead);
            }

            // ToArray copies the block and the whole file into one array, so memory use grows with
            // file size.
            fileByte = requestStream.ToArray();

            //计算md5
            MD5 md5 = new MD5CryptoServiceProvider();
            // The 16-byte digest of the combined array is turned into 32 lowercase hex characters
            // by the loop below.
            byte[] hash128 = md5.ComputeHash(fileByte);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash128.Length; i++)
            {
                sb.Append(hash128[i].ToString("x2"));
            }

            string h = sb.ToString();


            // The query carries the hash of block plus file. This matches the multipart part
            // written below, because that part also starts with lfile_at and then holds the file.
            string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg?Md5Data={1}", _strIP, h);
            // Digest and Basic are both registered for this URI, so the request can answer
            // whichever scheme the device challenges with.
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(this._userName, this._pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(this._userName, this._pwd));


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            httpWebRequest.Credentials = credentialCache;
            httpWebRequest.Method = "POST";//POST & PUT

            #region file转memory
            // The body written below is "--boundary\r\n", then the part headers ending in a blank
            // line, then the part bytes, then "\r\n", then "--boundary--\r\n". The boundary in
            // this header must equal the one written into the body, or the receiver cannot split
            // the part.
            httpWebRequest.ContentType = ("multipart/form-data; boundary=" + strBoundary);
            MemoryStream savemstream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);

            //文档头
            byte[] itemBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n");
            // {0} takes the form field name, {1} the file name and {2} the part's content type.
            // The header lines are separated by CRLF and end with an empty line before the
            // content.
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            savemstream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);

            // The part is sent as field "file" with the fixed name customize.cst, not the local
            // file name.
            string header = string.Format(stringFormat, "file", "customize.cst", "application/octet-stream");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            savemstream.Write(headerbytes, 0, headerbytes.Length);
            // lfile_at goes in front of the file content inside the part, so the part holds
            // exactly the bytes that were hashed.
            savemstream.Write(lfile_at, 0, lfile_at.Length);
            //文件内容
            byte[] bytes = new byte[4096];
            int bytesRead1 = 0;
            // The file is opened a second time here. If it changed since the first read, the body
            // no longer matches the Md5Data hash.
            FileStream saveFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = saveFileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                savemstream.Write(bytes, 0, bytesRead1);
            }

            // This CRLF ends the part content, so that the closing delimiter starts on its own
            // line.
            savemstream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            // The closing delimiter is the boundary with two trailing dashes. It marks the end of
            // the whole multipart body.
            savemstream.Write(trailer, 0, trailer.Length);

            // ContentLength has to be set before GetRequestStream. HttpWebRequest throws
            // InvalidOperationException if it is changed once the request stream has been
            // obtained.
            httpWebRequest.ContentLength = savemstream.Length;
            // Writing left the position at the end. Without this rewind, CopyTo would send nothing
            // and the request would fall short of ContentLength.
            savemstream.Position = 0;

            // The timeout argument 30 * 1000 evaluates to 30000. The whole buffered body is then
            // copied into the request stream in one go.
            using (Stream requestStreaminner = httpWebRequest.GetRequestStreamWithTimeout(30 * 1000))
            {
                savemstream.CopyTo(requestStreaminner);
                savemstream.Close();
                requestStreaminner.Close();
            }
            #endregion

            try
            {
                // GetResponse throws WebException for error statuses and transport failures, and
                // the outer handler records its message. Failures while reading or parsing a
                // successful reply are caught by the inner handler.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            // The reply is decoded as UTF-8 from the fully buffered bytes before
                            // deserializing.
                            string sContent = Encoding.UTF8.GetString(msReadStream.ToArray());
                            ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            // On success this method stores ResponseString rather than Data, so
                            // callers receive the reply's text field.
                            if (responsenModel.Response.ResponseCode == 0)
                            {
                                result.SetData(responsenModel.Response.ResponseString);
                            }
                            else
                                result.SetError(responsenModel.Response.ResponseString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.SetError(ex.Message);
                }
            }
            catch (WebException ex)
            {

                // Only the exception message is kept. An error body the device may have sent is
                // not read here, unlike UploadFirmware.
                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Uploads the file unchanged, with a hash supplied by the caller in Md5Data. strMD5 is not
        /// checked against the file, so it has to be the digest the device expects for exactly
        /// these bytes. The part carries the local file name and no prefix block. As in
        /// ImportConfigurationFileWithMD5, building and sending the body happens outside the try,
        /// so file and connection errors throw to the caller.
        /// </summary>
        public ResultModel<object> ImportConfigurationFileWithMD5_2(string path, string strMD5, string sn)
        {
            ResultModel<object> result = new ResultModel<object>();
            string strBoundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");


            // strMD5 is inserted into the query as given, without URL escaping. Plain hex digits
            // need no escaping.
            string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg?Md5Data={1}", _strIP, strMD5);
            CredentialCache credentialCache = new CredentialCache();
            // The credentials are registered for the full URL including the query. CredentialCache
            // matches a request's URI against these prefixes.
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(this._userName, this._pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(this._userName, this._pwd));


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            httpWebRequest.Credentials = credentialCache;
            httpWebRequest.Method = "POST";//POST & PUT

            #region file转memory
            httpWebRequest.ContentType = ("multipart/form-data; boundary=" + strBoundary);
            MemoryStream savemstream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);

            //文档头
            byte[] itemBoundaryBytes = Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = Encoding.ASCII.GetBytes("\r\n");
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            savemstream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);

            // The part's file name is taken from path, for example "C:\cfg\a.cst" gives "a.cst"
            // through Path.GetFileName.
            string header = string.Format(stringFormat, "file", strFileDispositonName, "application/octet-stream");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            savemstream.Write(headerbytes, 0, headerbytes.Length);

            //文件内容
            byte[] bytes = new byte[4096];
            int bytesRead1 = 0;
            // Only the file bytes follow the part headers; no 64-byte block is added in front.
            FileStream saveFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = saveFileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                savemstream.Write(bytes, 0, bytesRead1);
            }

            savemstream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            savemstream.Write(trailer, 0, trailer.Length);

            // The length covers the opening boundary, the headers, the file, the CRLF and the
            // trailer. For example, a 1,000-byte file gives 1,000 plus the byte count of that
            // framing.
            httpWebRequest.ContentLength = savemstream.Length;
            savemstream.Position = 0;

            // The buffered body is copied in one go. The 30000 timeout argument applies only to
            // getting the request stream.
            using (Stream requestStreaminner = httpWebRequest.GetRequestStreamWithTimeout(30 * 1000))
            {
                savemstream.CopyTo(requestStreaminner);
                savemstream.Close();
                requestStreaminner.Close();
            }
            #endregion

            try
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            string sContent = Encoding.UTF8.GetString(msReadStream.ToArray());
                            ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            // The success and failure mapping matches
                            // ImportConfigurationFileWithMD5. ResponseCode 0 stores
                            // ResponseString, and any other code puts ResponseString into the
                            // error.
                            if (responsenModel.Response.ResponseCode == 0)
                            {
                                result.SetData(responsenModel.Response.ResponseString);
                            }
                            else
                                result.SetError(responsenModel.Response.ResponseString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.SetError(ex.Message);
                }
            }
            catch (WebException ex)
            {

                result.SetError(ex.Message);
            }
            return result;
        }
        #endregion

        #region 恢复出厂

        /// <summary>
        /// 删除配置文件
        /// </summary>
        /// <returns>响应的数据，失败时返回null</returns>
        public ResultModel<object> DeleteConfigureFileWithAuth()
        {
            // Deletes the same configuration resource as DeleteConfigureFile, but through
            // WebClient, with a different success test.
            String sTmp = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // UploadString with the DELETE verb sends an empty body and returns the reply as a
                // string. An error status throws WebException, which the catch below records.
                System.Net.WebClient MyWebClient = new System.Net.WebClient();

                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Private/CustomizeCfg", _strIP);
                // CreateAuthenticateValue registers Digest and Basic for this URL, so either
                // challenge from the device can be answered.
                MyWebClient.Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd);

                string contentType = "application/x-www-form-urlencoded";
                // Assigning Headers replaces the client's whole header collection with the single
                // entry that CreateHeader builds.
                MyWebClient.Headers = CreateHeader(contentType);

                sTmp = MyWebClient.UploadString(sUrl, "DELETE", "");
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sTmp);

                // This path tests StatusCode, not ResponseCode, and returns ResponseString as data
                // on success. It also has no null check, so an undeserializable reply surfaces as
                // a NullReferenceException message.
                if (responsenModel.Response.StatusCode == 0)
                {
                    result.SetData(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(responsenModel.Response.ResponseString);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="factoryResetInfo">恢复出厂参数</param>
        /// <returns></returns>
        public ResultModel<object> FactoryReset(FactoryResetInfo factoryResetInfo)
        {
            // Sends a factory reset and reports the outcome. The same endpoint is used by
            // FactoryResetInfoAndReboot with a different body type.
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The body is factoryResetInfo.ToJson(), sent with PUT to System/FactoryReset.
                // strReturn receives the reply and sContent the out message.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/FactoryReset", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                       "PUT",
                    factoryResetInfo.ToJson(), "application/x-www-form-urlencoded",
                    out sContent);

                // A null model falls back to the out message from WebApiFunc.Request as the error
                // text.
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // Success is judged by StatusCode here, and the value passed on is
                    // ResponseString rather than Data.
                    if (responsenModel.Response.StatusCode == 0)
                    {
                        result.SetData(responsenModel.Response.ResponseString);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 恢复出厂设置，并选择不同的重启方式
        /// </summary>
        /// <param name="factoryResetInfoAndReboot">恢复出厂及重启方式参数</param>
        /// <returns></returns>
        public ResultModel<object> FactoryResetInfoAndReboot(FactoryResetInfoAndReboot factoryResetInfoAndReboot)
        {
            // Same request and result mapping as FactoryReset. Only the object serialized into the
            // PUT body differs.
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Same System/FactoryReset URL as FactoryReset, so what the device does depends
                // only on the fields in the serialized body.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/FactoryReset", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT",
                    factoryResetInfoAndReboot.ToJson(),
                    "application/x-www-form-urlencoded",
                    out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // StatusCode decides success and ResponseString becomes the data, as in
                    // FactoryReset.
                    if (responsenModel.Response.StatusCode == 0)
                    {
                        result.SetData(responsenModel.Response.ResponseString);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// 客户恢复出厂
        /// </summary>
        /// <returns></returns>
        public ResultModel<object> ClearCustomized()
        {
            // Clears customer customization with a bodiless PUT and reports the outcome using
            // StatusCode.
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // An empty body is sent; the URL alone selects the clear action.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Clear", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // Success means StatusCode 0, and ResponseString is returned as data.
                    if (responsenModel.Response.StatusCode == 0)
                    {
                        result.SetData(responsenModel.Response.ResponseString);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 客户恢复出厂 演示实例中演示配置写入到customer
        /// </summary>
        public ResultModel<object> ClearCustomizedDemo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Same pattern as ClearCustomized, but on the fixed channel 0 path
                // Channels/0/Demo/Customer/Clear.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Demo/Customer/Clear", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // StatusCode is the success test, matching ClearCustomized.
                    if (responsenModel.Response.StatusCode == 0)
                    {
                        result.SetData(responsenModel.Response.ResponseString);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 设备信息
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns>基本信息</returns>
        public ResultModel<DeviceBasicInfo> GetDeviceBasicInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<DeviceBasicInfo> result = new ResultModel<DeviceBasicInfo>();

            try
            {
                // A GET with an empty body. The reply's Data is deserialized into DeviceBasicInfo
                // through ResponseRoot<DeviceBasicInfo>, so what gets filled depends on how that
                // model's members line up with the JSON keys.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/DeviceBasicInfo", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<DeviceBasicInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<DeviceBasicInfo>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 is the success test here. Several reset and delete methods in
                    // this class test StatusCode instead.
                    if (responsenModel.Response.ResponseCode == 0)
                    {

                        result.SetData(responsenModel.Response.Data);

                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取设备详细信息
        /// </summary>
        /// <returns>详细信息</returns>
        public ResultModel<DeviceInfo> GetDeviceInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<DeviceInfo> result = new ResultModel<DeviceInfo>();

            try
            {
                // Same request shape as GetDeviceBasicInfo, but on System/DeviceInfo,
                // deserializing into the larger DeviceInfo model.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/DeviceInfo", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<DeviceInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<DeviceInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        // On success the typed Data object is returned. On failure Data is not set
                        // by this method and the error carries ResponseString.
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 升级
        /// <summary>
        /// 升级uboot
        /// </summary>
        /// <param name="upgradeUbootInfo">uboot升级参数</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> UpgradeUboot(UpgradeUbootInfo upgradeUbootInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized upgradeUbootInfo to System/UpgradeUboot and passes any Data
                // from the reply back.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UpgradeUboot", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", upgradeUbootInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 is success. Otherwise the device's ResponseString becomes the
                    // error.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 升级之前，先上传固件包
        /// </summary>
        /// <param name="upgradeInfo">升级参数</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> Upgrade(UpgradeInfo upgradeInfo)
        {
            // Here sTmp holds the reply body and sResult the out message. The GetCustomerZoom
            // methods use these names the other way round.
            String sTmp;
            String sResult = string.Empty;
            ResultModel<object> result = new ResultModel<object>();
            try
            {
                // This PUT sends only upgradeInfo as JSON. The package itself is sent by
                // UploadFirmware or UploadFirmwareBig.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Upgrade", _strIP);
                sTmp = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", upgradeInfo.ToJson(), "application/x-www-form-urlencoded", out sResult);
                // sTmp is deserialized. A null model reports sResult, the out message of the
                // request.
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sTmp);
                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sResult);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        /// <summary>
        /// 升级之前，先上传固件包
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> UploadFirmware(string path)
        {
            // Sends a firmware package as one multipart part of type application/x-zip-compressed
            // to System/UploadFirmware, buffering the whole file in memory first. An HTTP error
            // reply is parsed too. If its body deserializes, the error text is set to empty and
            // Data receives the reply's StatusCode, so callers can read the code. Otherwise the
            // WebException message is the error.
            ResultModel<object> result = new ResultModel<object>();
            // The boundary is "----WebKitFormBoundary" followed by the tick count in hex, for
            // example "----WebKitFormBoundary1f2e3d".
            string strBoundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

            // Credentials are built inline rather than through CreateAuthenticateValue, with the
            // same Digest and Basic pair.
            string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UploadFirmware", _strIP);
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(this._userName, this._pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(this._userName, this._pwd));


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            httpWebRequest.Credentials = credentialCache;
            httpWebRequest.Method = "POST";//POST & PUT

            #region file转memory
            httpWebRequest.ContentType = ("multipart/form-data; boundary=" + strBoundary);
            MemoryStream savemstream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);

            //文档头
            byte[] itemBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n");
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            savemstream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);

            // The part is labelled application/x-zip-compressed under field "file", with the local
            // file name.
            string header = string.Format(stringFormat, "file", strFileDispositonName, "application/x-zip-compressed");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            savemstream.Write(headerbytes, 0, headerbytes.Length);

            //文件内容
            byte[] bytes = new byte[4096];
            int bytesRead1 = 0;
            // The whole file is read into savemstream before anything is sent, so a package needs
            // memory of about its own size plus framing.
            FileStream saveFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = saveFileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                savemstream.Write(bytes, 0, bytesRead1);
            }

            savemstream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            savemstream.Write(trailer, 0, trailer.Length);

            // The length is fixed from the buffered body before the request stream is obtained, as
            // HttpWebRequest requires.
            httpWebRequest.ContentLength = savemstream.Length;
            savemstream.Position = 0;

            //拷贝到请求流
            using (Stream requestStreaminner = httpWebRequest.GetRequestStreamWithTimeout(30 * 1000))
            {
                savemstream.CopyTo(requestStreaminner);
                savemstream.Close();
                requestStreaminner.Close();
            }
            #endregion

            try
            {
                // A 2xx reply is read here. Error statuses come back as WebException in the outer
                // handler.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            string sContent = Encoding.UTF8.GetString(msReadStream.ToArray());
                            ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            // Success is ResponseCode 0 and returns Data, unlike the configuration
                            // imports above, which return ResponseString.
                            if (responsenModel.Response.ResponseCode == 0)
                            {
                                result.SetData(responsenModel.Response.Data);
                            }
                            else
                                result.SetError(responsenModel.Response.ResponseString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.SetError(ex.Message);
                }
            }
            catch (WebException ex)
            {
                // ex.Response is non-null when the server replied with an error status and null
                // for failures with no reply, such as a refused connection or a timeout. The using
                // disposes it in both cases.
                using (WebResponse response = ex.Response)
                {
                    // With no reply there is nothing to parse, so the WebException message is the
                    // error and the method returns at once.
                    if (response == null)
                    {
                        result.SetError(ex.Message);
                        return result;
                    }

                    HttpWebResponse httpResponse = (HttpWebResponse)response;

                    using (Stream data = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(data))
                        {
                            // ReadToEnd uses StreamReader's default UTF-8 decoding unless the body
                            // starts with a byte order mark.
                            string sContent = reader.ReadToEnd();
                            ResponseRoot<object> responsenModel = null;
                            // Only Newtonsoft.Json.JsonException is swallowed, so a non-JSON error
                            // page falls through to the WebException message. Any other exception
                            // thrown here leaves this catch block and reaches the caller.
                            try
                            {
                                responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            }
                            catch (Newtonsoft.Json.JsonException)
                            {
                            }
                            if (responsenModel == null)
                            {
                                result.SetError(ex.Message);
                                return result;
                            }
                            // SetError is called with an empty string and Data is assigned
                            // afterwards. Because of that order, Data holds the reply's StatusCode
                            // whatever SetError does to it.
                            result.SetError("");
                            result.Data = responsenModel.Response.StatusCode;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 升级之前，上传大固件包
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> UploadFirmwareBig(string path)
        {
            // Builds and sends the request with the same steps as UploadFirmware. That includes
            // the same boundary form, part type, 30000 timeout argument and full in-memory
            // buffering, so a larger package needs correspondingly more memory.
            ResultModel<object> result = new ResultModel<object>();
            string strBoundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");

            string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UploadFirmware", _strIP);
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(this._userName, this._pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(this._userName, this._pwd));


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            httpWebRequest.Credentials = credentialCache;
            httpWebRequest.Method = "POST";//POST & PUT

            #region file转memory
            httpWebRequest.ContentType = ("multipart/form-data; boundary=" + strBoundary);
            MemoryStream savemstream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);

            //文档头
            byte[] itemBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n");
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            savemstream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);

            string header = string.Format(stringFormat, "file", strFileDispositonName, "application/x-zip-compressed");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            savemstream.Write(headerbytes, 0, headerbytes.Length);

            //文件内容
            byte[] bytes = new byte[4096];
            int bytesRead1 = 0;
            // The whole file is copied into memory here, exactly as in UploadFirmware.
            FileStream saveFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = saveFileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                savemstream.Write(bytes, 0, bytesRead1);
            }

            savemstream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            savemstream.Write(trailer, 0, trailer.Length);

            httpWebRequest.ContentLength = savemstream.Length;
            savemstream.Position = 0;

            //拷贝到请求流
            using (Stream requestStreaminner = httpWebRequest.GetRequestStreamWithTimeout(30 * 1000))
            {
                savemstream.CopyTo(requestStreaminner);
                savemstream.Close();
                requestStreaminner.Close();
            }
            #endregion

            try
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            string sContent = Encoding.UTF8.GetString(msReadStream.ToArray());
                            ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            if (responsenModel.Response.ResponseCode == 0)
                            {
                                result.SetData(responsenModel.Response.Data);
                            }
                            else
                                result.SetError(responsenModel.Response.ResponseString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.SetError(ex.Message);
                }
            }
            catch (WebException ex)
            {
                // Error handling matches UploadFirmware. A parsable error body gives an empty
                // error text plus the StatusCode in Data, and anything else gives the WebException
                // message.
                using (WebResponse response = ex.Response)
                {
                    if (response == null)
                    {
                        result.SetError(ex.Message);
                        return result;
                    }

                    HttpWebResponse httpResponse = (HttpWebResponse)response;

                    using (Stream data = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(data))
                        {
                            string sContent = reader.ReadToEnd();
                            ResponseRoot<object> responsenModel = null;
                            try
                            {
                                responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            }
                            catch (Newtonsoft.Json.JsonException)
                            {
                            }
                            if (responsenModel == null)
                            {
                                result.SetError(ex.Message);
                                return result;
                            }
                            // Data is assigned after SetError so that it keeps the StatusCode.
                            result.SetError("");
                            result.Data = responsenModel.Response.StatusCode;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 查看升级状态
        /// </summary>
        /// <returns></returns>
        public ResultModel<UpgradeStatus> UpgradeStatus()
        {
            // Each call is one GET with no waiting or retry, so any polling of upgrade progress
            // belongs to the caller.
            String sTmp;
            String sResult = string.Empty;
            ResultModel<UpgradeStatus> result = new ResultModel<UpgradeStatus>();

            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/UpgradeStatus", _strIP);
                // sTmp takes the reply and sResult the out message, the same roles as in Upgrade.
                sTmp = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sResult);
                ResponseRoot<UpgradeStatus> responseModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<UpgradeStatus>>(sTmp);
                if (responseModel != null)
                {
                    if (responseModel.Response.ResponseCode == 0)
                    {
                        // The reply's Data is deserialized into the UpgradeStatus model and
                        // returned as is.
                        result.SetData(responseModel.Response.Data);
                    }
                    else
                        result.SetError(responseModel.Response.ResponseString);
                }
                else
                    result.SetError(sResult);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 音频
        /// <summary>
        /// 导入音频文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> ImportAudioFile(string path)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The audio file goes through PostRequest as application/octet-stream under field
                // "file", with the local file name.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/AudioFile", _strIP); ;
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 returns Data. Otherwise the error is ResponseString.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取音频文件
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<AudioInfo> GetAudioFile()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;
            ResultModel<AudioInfo> result = new ResultModel<AudioInfo>();

            try
            {
                // The Info sub-path is read with GET, and the reply is deserialized into
                // AudioInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/AudioFile/Info", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<AudioInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<AudioInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除音频文件(配置文件)
        /// </summary>
        /// <param name="id">音频 id，缺省为 0</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> DeleteAudioFile(int id)
        {
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // id is formatted into the path, for example id 0 gives .../System/AudioFile/0.
                // The overload without id targets the collection path instead.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/AudioFile/{1}", _strIP, id);
                HttpClient httpClient = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd) });
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // Blocks on the DELETE. A thrown failure arrives as AggregateException in the
                // catch.
                HttpResponseMessage response = httpClient.DeleteAsync(sUrl).Result;

                // Non-2xx statuses report ReasonPhrase without reading the body.
                if (response.IsSuccessStatusCode)
                {
                    string strData = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                    ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strData);

                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除音频文件
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<object> DeleteAudioFile()
        {
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // DELETE on the collection path itself, with no id segment, otherwise handled like
                // DeleteAudioFile(int).
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/AudioFile", _strIP);
                HttpClient httpClient = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd) });
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                HttpResponseMessage response = httpClient.DeleteAsync(sUrl).Result;

                if (response.IsSuccessStatusCode)
                {
                    // UTF-8 decoding of the raw bytes, then deserialization with no null check, as
                    // in the other HttpClient deletes.
                    string strData = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                    ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strData);

                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// WebClient variant of DeleteAudioFile(int) on the same URL. Success is read from
        /// StatusCode, and ResponseString is returned as data.
        /// </summary>
        public ResultModel<object> DeleteAudioFileAuth(int id)
        {
            String sTmp = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                System.Net.WebClient MyWebClient = new System.Net.WebClient();

                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/AudioFile/{1}", _strIP, id);
                MyWebClient.Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd);

                string contentType = "application/x-www-form-urlencoded";
                // Replaces the client's headers with the single entry from CreateHeader, as in
                // DeleteConfigureFileWithAuth.
                MyWebClient.Headers = CreateHeader(contentType);

                sTmp = MyWebClient.UploadString(sUrl, "DELETE", "");
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sTmp);
                // An undeserializable reply makes this line throw NullReferenceException, which
                // the catch records.
                if (responsenModel.Response.StatusCode == 0)
                {
                    result.SetData(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(responsenModel.Response.ResponseString);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 导入定制化的图片
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> ImportCustomizeLogo(string path)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The image is posted to Media/ImportFile through PostRequest. DeleteCustomizeLogo
                // and DeleteCustomizeLogoWithAuth remove it with DELETE on the same URL.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Media/ImportFile", _strIP);
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 is success and Data is passed on.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除定制化的图片
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<object> DeleteCustomizeLogo()
        {
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Same Media/ImportFile URL as the import, removed with an HttpClient DELETE.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Media/ImportFile", _strIP);
                HttpClient httpClient = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd) });
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // Blocks until the DELETE completes. Failures before a reply appear as
                // AggregateException.
                HttpResponseMessage response = httpClient.DeleteAsync(sUrl).Result;

                if (response.IsSuccessStatusCode)
                {
                    string strData = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                    ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strData);

                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// WebClient variant of DeleteCustomizeLogo on the same URL. It tests StatusCode and
        /// returns ResponseString on success.
        /// </summary>
        public ResultModel<object> DeleteCustomizeLogoWithAuth()
        {
            String sTmp = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                System.Net.WebClient MyWebClient = new System.Net.WebClient();

                string sUrl = string.Format("http://{0}/LAPI/V1.0/Media/ImportFile", _strIP);
                MyWebClient.Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd);

                string contentType = "application/x-www-form-urlencoded";
                MyWebClient.Headers = CreateHeader(contentType);

                // DELETE with an empty string body. An error status throws WebException into the
                // catch.
                sTmp = MyWebClient.UploadString(sUrl, "DELETE", "");
                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sTmp);
                if (responsenModel.Response.StatusCode == 0)
                {
                    result.SetData(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(responsenModel.Response.ResponseString);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 客户自定义功能
        /// <summary>
        /// 光学尺寸控制
        /// </summary>
        /// <param name="channel">通道</param>
        /// <returns>光学尺寸控制</returns>
        public ResultModel<CustomerZoom> GetCustomerZoom(int channel)
        {
            // sTmp is the out message and sResult the reply. In Upgrade and UpgradeStatus these
            // names hold the opposite values.
            string sTmp = string.Empty;
            string sResult = string.Empty;
            ResultModel<CustomerZoom> result = new ResultModel<CustomerZoom>();

            try
            {
                System.Net.WebClient myWebClient = new System.Net.WebClient();
                // channel is formatted into the path, for example 0 gives
                // Channels/0/Demo/Equipment/CustomerZoom.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/CustomerZoom", _strIP, channel);

                // A GET with an empty content type argument, unlike the form-urlencoded value most
                // other calls pass.
                sResult = WebApiFunc.Request(sUrl, this._userName, this._pwd, "GET", "", "", out sTmp);
                ResponseRoot<CustomerZoom> responseModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<CustomerZoom>>(sResult);
                if (responseModel != null)
                {
                    // StatusCode decides success here, and the typed Data is returned.
                    if (responseModel.Response.StatusCode == 0)
                    {
                        result.SetData(responseModel.Response.Data);
                    }
                    else
                        result.SetError(responseModel.Response.ResponseString);
                }
                else
                    result.SetError(sTmp);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 光学尺寸控制
        /// </summary>
        /// <param name="showZoom">给出定制开光光学信息或全景光学信息，0代表是返回定制开光光学信息，1代表是返回全景光学信息</param>
        /// <param name="channel">通道ID</param>
        /// <returns>决策结果</returns>
        public ResultModel<string> SetCustomerZoom(int showZoom, int channel)
        {
            string sTmp = string.Empty;
            string sResult = string.Empty;
            ResultModel<string> result = new ResultModel<string>();

            try
            {
                // Only ShowZoom is assigned. The other CustomerZoom members keep their default
                // values and are serialized as ToJson renders them.
                CustomerZoom customerZoom = new CustomerZoom();
                customerZoom.ShowZoom = showZoom;

                string sContent = customerZoom.ToJson();
                System.Net.WebClient MyWebClient = new System.Net.WebClient();

                // Same CustomerZoom URL as the getter, so a value written here can be read back
                // with GetCustomerZoom for the same channel.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/CustomerZoom", _strIP, channel);
                MyWebClient.Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd);

                // The PUT body is the serialized CustomerZoom, and the content type argument is
                // empty.
                sResult = WebApiFunc.Request(sUrl, this._userName, this._pwd, "PUT", sContent, "", out sTmp);
                ResponseRoot<string> responseModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<string>>(sResult);

                // No null check here, so a reply that does not deserialize surfaces as a
                // NullReferenceException message. The result type is string, so Data must
                // deserialize as a JSON string.
                if (responseModel.Response.ResponseCode == 0)
                {
                    result.SetData(responseModel.Response.Data);
                }
                else
                    result.SetError(responseModel.Response.ResponseString);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 导入图像参数校验文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="channel">通道号</param>
        /// <returns>导入结果</returns>
        public ResultModel<object> InputImageTestFile(string path, int channel)
        {
            // Uploads a check file to a channel's Equipment/ImageTestFile endpoint with the same
            // buffered multipart framing as the other uploads. Before sending, it switches off
            // Expect: 100-continue for the whole process and asks for a persistent connection.
            // Error replies are handled like UploadFirmware, putting the StatusCode into Data when
            // the error body parses.
            ResultModel<object> result = new ResultModel<object>();
            // The boundary is a dash run and a fixed segment, followed by the tick count in hex.
            // Only uniqueness within the body and equality with the Content-Type header matter for
            // framing.
            string strBoundary = "----------------------------8d75b99bc2e73fd" + DateTime.Now.Ticks.ToString("x");

            MemoryStream requestStream = new MemoryStream();
            byte[] buffer = new byte[4096];

            // channel is formatted into the path, for example 1 gives
            // Channels/1/Demo/Equipment/ImageTestFile.
            string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/ImageTestFile", _strIP, channel);
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(this._userName, this._pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(this._userName, this._pwd));


            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            httpWebRequest.Credentials = credentialCache;

            // ServicePointManager.Expect100Continue is static. Setting it to false here changes
            // every later HttpWebRequest in the process, which then sends its body without first
            // waiting for a 100 Continue reply.
            System.Net.ServicePointManager.Expect100Continue = false;
            // KeepAlive asks for the connection to be reused for later requests to the same host.
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Method = "POST";

            httpWebRequest.ContentType = ("multipart/form-data; boundary=" + strBoundary);
            MemoryStream savemstream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);

            //文档头
            byte[] itemBoundaryBytes = Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = Encoding.ASCII.GetBytes("\r\n");
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            savemstream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);

            // The content type string is written into the part header exactly as given.
            string header = string.Format(stringFormat, "file", strFileDispositonName, "application/octet-stream.PNG");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            savemstream.Write(headerbytes, 0, headerbytes.Length);

            //文件内容
            byte[] bytes = new byte[3158];
            int bytesRead1 = 0;
            // The read buffer's size only changes how many reads are needed. The whole file is
            // copied into the body either way.
            FileStream saveFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = saveFileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                savemstream.Write(bytes, 0, bytesRead1);
            }

            savemstream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            savemstream.Write(trailer, 0, trailer.Length);

            // Length of the finished body, set before the request stream is obtained.
            httpWebRequest.ContentLength = savemstream.Length;
            savemstream.Position = 0;

            // Sends the buffered body, with the same 30000 timeout argument as the other inline
            // uploads.
            using (Stream requestStreaminner = httpWebRequest.GetRequestStreamWithTimeout(30 * 1000))
            {
                savemstream.CopyTo(requestStreaminner);
                savemstream.Close();
                requestStreaminner.Close();
            }



            try
            {
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            string sContent = Encoding.UTF8.GetString(msReadStream.ToArray());
                            ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            // ResponseCode 0 returns Data. Any other code returns ResponseString
                            // as the error.
                            if (responsenModel.Response.ResponseCode == 0)
                            {
                                result.SetData(responsenModel.Response.Data);
                            }
                            else
                                result.SetError(responsenModel.Response.ResponseString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.SetError(ex.Message);
                }
            }
            catch (WebException ex)
            {
                using (WebResponse response = ex.Response)
                {
                    // No reply at all, for example a timeout, leaves only the exception message to
                    // report.
                    if (response == null)
                    {
                        result.SetError(ex.Message);
                        return result;
                    }

                    HttpWebResponse httpResponse = (HttpWebResponse)response;

                    using (Stream data = response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(data))
                        {
                            string sContent = reader.ReadToEnd();
                            ResponseRoot<object> responsenModel = null;
                            try
                            {
                                // A non-JSON error body throws JsonException, which is swallowed
                                // so the null check below reports the WebException message
                                // instead.
                                responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sContent);
                            }
                            catch (Newtonsoft.Json.JsonException)
                            {
                            }
                            if (responsenModel == null)
                            {
                                result.SetError(ex.Message);
                                return result;
                            }
                            result.SetError("");
                            // The StatusCode is stored after the empty error, as in
                            // UploadFirmware.
                            result.Data = responsenModel.Response.StatusCode;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 删除图像参数校验文件
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> DeleteImageTestFile(int channel)
        {
            // Removes the channel's image-check file with a WebClient DELETE, judging success by
            // StatusCode.
            string sTmp = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // No Headers collection is assigned here, unlike the other WebClient deletes, so
                // the client's default headers apply.
                System.Net.WebClient MyWebClient = new System.Net.WebClient();

                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/ImageTestFile", _strIP, channel);
                MyWebClient.Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd);
                // An error status throws WebException, which the catch records as its message.
                sTmp = MyWebClient.UploadString(sUrl, "DELETE", "");

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(sTmp);
                // StatusCode 0 returns ResponseString as data. An undeserializable reply throws
                // NullReferenceException into the catch.
                if (responsenModel.Response.StatusCode == 0)
                {
                    result.SetData(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(responsenModel.Response.ResponseString);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取图像参数校验文件
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <returns>成功或失败</returns>
        public ResultModel<IspImageCheckInfo> GetIspCheckInfoModule(int channel)
        {
            // Reads the per-channel check file as XML rather than JSON and copies three text
            // values into a new IspImageCheckInfo. That object is returned only when all three
            // nodes exist.
            string sTmp = string.Empty;
            string sResult = string.Empty;
            ResultModel<IspImageCheckInfo> result = new ResultModel<IspImageCheckInfo>();
            IspImageCheckInfo ispImageCheckInfo = new IspImageCheckInfo();

            try
            {
                // Per-channel path. GetIspCheckInfo reads the system-level System/ODMCheckFile
                // instead.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/{1}/Demo/Equipment/ODMCheckFile", _strIP, channel);
                sResult = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sTmp);

                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    // A reply that is not well-formed XML makes LoadXml throw. A fixed message
                    // asking the user to check the device connection is then reported, and the
                    // method returns at once.
                    xmlDocument.LoadXml(sResult);
                }
                catch
                {
                    result.SetError("找不到图像参数校验文件，请确认设备连接情况！");
                    return result;
                }

                // The XPath expressions are absolute from the document root. A root element other
                // than ODM, or an IspImageImport nested elsewhere, leaves the node null. When
                // several elements match, SelectSingleNode returns the first.
                XmlNode xmlPrototypeName = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PrototypeName");
                XmlNode xmlCurrentLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/CurrentLightMode");
                XmlNode xmlPresetLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PresetLightMode");

                // Nodes are checked in this order and only the first missing one is reported. For
                // example, with PrototypeName and PresetLightMode both absent, the error names
                // PrototypeName.
                if (xmlPrototypeName == null)
                {
                    result.SetError("找不到图像参数校验文件的PrototypeName节点");
                }
                else if (xmlCurrentLightMode == null)
                {
                    result.SetError("找不到图像参数校验文件的CurrentLightMode节点");
                }
                else if (xmlPresetLightMode == null)
                {
                    result.SetError("找不到图像参数校验文件的PresetLightMode节点");
                }
                else
                {
                    // InnerText joins all descendant text, so any child elements under these nodes
                    // would be merged into one string.
                    ispImageCheckInfo.PrototypeName = xmlPrototypeName.InnerText;
                    ispImageCheckInfo.CurrentLightMode = xmlCurrentLightMode.InnerText;
                    ispImageCheckInfo.PresetLightMode = xmlPresetLightMode.InnerText;

                    result.SetData(ispImageCheckInfo);
                }
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取图像参数校验文件
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<IspImageCheckInfo> GetIspCheckInfo()
        {
            string sTmp = string.Empty;
            string sResult = string.Empty;
            ResultModel<IspImageCheckInfo> result = new ResultModel<IspImageCheckInfo>();
            IspImageCheckInfo ispImageCheckInfo = new IspImageCheckInfo();

            try
            {
                // Same parsing as GetIspCheckInfoModule, but from the system-level path with no
                // channel segment.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/ODMCheckFile", _strIP);
                sResult = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sTmp);

                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    // A non-XML reply gets the same fixed connection message as the per-channel
                    // reader.
                    xmlDocument.LoadXml(sResult);
                }
                catch
                {
                    result.SetError("找不到图像参数校验文件，请确认设备连接情况！");
                    return result;
                }

                XmlNode xmlPrototypeName = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PrototypeName");
                XmlNode xmlCurrentLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/CurrentLightMode");
                XmlNode xmlPresetLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PresetLightMode");

                // The first missing node among PrototypeName, CurrentLightMode and PresetLightMode
                // is reported, in that order.
                if (xmlPrototypeName == null)
                {
                    result.SetError("找不到图像参数校验文件的PrototypeName节点");
                }
                else if (xmlCurrentLightMode == null)
                {
                    result.SetError("找不到图像参数校验文件的CurrentLightMode节点");
                }
                else if (xmlPresetLightMode == null)
                {
                    result.SetError("找不到图像参数校验文件的PresetLightMode节点");
                }
                else
                {
                    ispImageCheckInfo.PrototypeName = xmlPrototypeName.InnerText;
                    ispImageCheckInfo.CurrentLightMode = xmlCurrentLightMode.InnerText;
                    ispImageCheckInfo.PresetLightMode = xmlPresetLightMode.InnerText;

                    result.SetData(ispImageCheckInfo);
                }
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取设备剩余空间
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<string> GetDevFreeSpace()
        {
            string sTmp = string.Empty;
            string sResult = string.Empty;
            ResultModel<string> result = new ResultModel<string>();

            try
            {
                // Free space is read from the same System/ODMCheckFile document as
                // GetIspCheckInfo, so calling both fetches that document twice.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/ODMCheckFile", _strIP);
                sResult = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sTmp);

                XmlDocument xmlDocument = new XmlDocument();

                try
                {
                    xmlDocument.LoadXml(sResult);
                }
                catch
                {
                    // The load-failure message names the check file, because the same document is
                    // fetched.
                    result.SetError("找不到图像参数校验文件，请确认设备连接情况！");
                    return result;
                }

                // FreeSpace sits directly under the ODM root, not under IspImageImport.
                XmlNode xmlFreeSpace = xmlDocument.SelectSingleNode("/ODM/FreeSpace");

                if (xmlFreeSpace == null)
                {
                    result.SetError("找不到图像参数校验文件的FreeSpace节点");
                }
                else
                {
                    // The text is returned unparsed, in whatever format the device writes. An
                    // empty element gives an empty string as data.
                    result.SetData(xmlFreeSpace.InnerText);
                }
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 导入isp参数文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> ImportIspImageFile(string path)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The ISP parameter file is posted through PostRequest to System/IspImageFile.
                // DeleteIspImageFile removes it on the same URL.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/IspImageFile", _strIP); ;
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 returns Data. Otherwise the error is ResponseString.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 删除isp参数文件
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<object> DeleteIspImageFile()
        {
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // DELETE on the same System/IspImageFile URL used for the import.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/IspImageFile", _strIP);
                HttpClient httpClient = new HttpClient(new HttpClientHandler { Credentials = CreateAuthenticateValue(sUrl, this._userName, this._pwd) });
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                // Blocking DELETE. Network failures reach the catch as AggregateException.
                HttpResponseMessage response = httpClient.DeleteAsync(sUrl).Result;

                if (response.IsSuccessStatusCode)
                {
                    string strData = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
                    ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strData);

                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(response.ReasonPhrase);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion
        #region 影像
        /// <summary>
        /// 获取亮度等信息
        /// </summary>
        /// <returns>亮度、锐度、色饱和度以及对比度值</returns>
        public ResultModel<ColorInfo> GetColorInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<ColorInfo> result = new ResultModel<ColorInfo>();

            try
            {
                // Reads channel 0's Image/Enhance/Video settings into ColorInfo. The channel is
                // fixed in the path.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Image/Enhance/Video", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<ColorInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<ColorInfo>>(strReturn);

                if (responsenModel != null)
                {
                    // The typed ColorInfo is returned as is on ResponseCode 0.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 时间设置
        /// <summary>
        /// 获取时间信息
        /// </summary>
        /// <returns>时间信息：V32Local/时间类型1:NTP 2:Onvif 3:Manual</returns>
        public ResultModel<TimeInfo> GetTimeInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<TimeInfo> result = new ResultModel<TimeInfo>();

            try
            {
                // TimePrivate is a different resource from System/Time, which GetRTC and SetRTC
                // use.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/TimePrivate", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<TimeInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<TimeInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        // The returned TimeInfo carries the values exactly as the device reports
                        // them.
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 镜头
        /// <summary>
        /// 获取镜头信息
        /// </summary>
        /// <returns>镜头信息</returns>
        public ResultModel<LensBasicInfos> GetLensInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<LensBasicInfos> result = new ResultModel<LensBasicInfos>();

            try
            {
                // Lens data lives under System/Customized/Peripheral/Lens, shared with
                // SetLensInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Peripheral/Lens", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<LensBasicInfos> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<LensBasicInfos>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置镜头信息
        /// </summary>
        /// <param name="LensBasicInfos">镜头基本信息</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SetLensInfo(LensBasicInfos LensBasicInfos)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Same path as GetLensInfo. A value read there, changed and passed back here,
                // writes all of its fields.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Peripheral/Lens", _strIP);
                // The parameter is named like its type. C# resolves LensBasicInfos.ToJson()
                // against the argument when ToJson is an instance or extension method.
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", LensBasicInfos.ToJson(),
                    "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 灯光控制
        /// <summary>
        /// 获取灯光模式 
        /// </summary>
        /// <returns>灯光模式的详细数据</returns>
        public ResultModel<LightModeInfo> GetLightInfo()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<LightModeInfo> result = new ResultModel<LightModeInfo>();

            try
            {
                // Light mode shares Customized/Peripheral with lens data, at the Light sub-path.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Peripheral/Light", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<LightModeInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<LightModeInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置灯光模式 
        /// </summary>
        /// <param name="lightModeInfo">JSON见DEMO</param>
        /// <remarks>LightModeInfo</remarks>
        /// <returns></returns>
        public ResultModel<object> SetLightInfo(LightModeInfo lightModeInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized lightModeInfo to the same Light path that GetLightInfo
                // reads.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Peripheral/Light", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", lightModeInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取灯光的能力级信息
        /// </summary>
        /// <returns></returns>
        /// <remarks>JSON信息见DEMO</remarks>
        public ResultModel<LightModeCap> GetLightCap()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<LightModeCap> result = new ResultModel<LightModeCap>();

            try
            {
                // Capabilities is read from the Peripheral level, not from the Light sub-path, and
                // deserialized into LightModeCap.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Customized/Peripheral/Capabilities", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<LightModeCap> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<LightModeCap>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 运行时间
        /// <summary>
        /// 获取循环月运行天数，-1代表无效
        /// </summary>
        /// <returns>月运行天数</returns>
        public ResultModel<RunTimeInfo> GetRunTime()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<RunTimeInfo> result = new ResultModel<RunTimeInfo>();

            try
            {
                // Run data comes from System/DeviceRunInfo and is deserialized into RunTimeInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/DeviceRunInfo", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<RunTimeInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<RunTimeInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        // Any -1 value in the returned data is passed through unchanged; it is not
                        // turned into an error here.
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region Lycloud
        /// <summary>
        /// 获取Lycloud的使能和状态
        /// </summary>
        /// <returns></returns>
        public ResultModel<LyCloudData> GetLyCloud()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<LyCloudData> result = new ResultModel<LyCloudData>();

            try
            {
                // Reads channel 0's LyCloud settings. The channel is fixed in the path.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/System/LyCloud", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<LyCloudData> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<LyCloudData>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置Lycloud的使能和状态
        /// </summary>
        /// <param name="lyCloudData">LyCloudData配置</param>
        /// <returns></returns>
        public ResultModel<object> SetLyCloud(LyCloudData lyCloudData)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized lyCloudData to the same channel 0 path that GetLyCloud
                // reads.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/System/LyCloud", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", lyCloudData.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region ICR
        /// <summary>
        /// 设置ICR模式。
        /// </summary>
        /// <param name="iCRInfo">ICRInfo修改内容，SN0,SN1:序列号;ICRControl0:0自动，1彩色, 2黑白;Sensitivity0: 1低中高 2 中 3 高 4 中高 5 低高
        /// 自动过渡：Sensitivity0=3时， 由彩转黑照度为0.2 lux，由黑转彩照度为0.4 lux
        /// Sensitivity0=4时， 由彩转黑照度为0.5 lux，由黑转彩照度为1.0 lux
        /// Sensitivity0=5时， 由彩转黑照度为2 lux，由黑转彩照度为4.0 lux
        /// 彩色模式：无论什么设置，都是彩色模式，泛光灯常亮
        /// 黑白模式：无论什么设置，都是黑白模式，PIR_LED灯和光敏常灭
        ///</param>
        /// <returns>JSON</returns>
        public ResultModel<object> SetICR(ICRInfo iCRInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // ICR settings go to Image/ICR with no channel segment, as a PUT of the serialized
                // iCRInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Image/ICR", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", iCRInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 is success and any Data is passed on.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 报警功能
        /// <summary>
        /// 获取布防撤防报警的时间间隔
        /// </summary>
        /// <returns></returns>
        public ResultModel<AlarmInterval> GetAlarmInterval()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<AlarmInterval> result = new ResultModel<AlarmInterval>();

            try
            {
                // Interval settings are read from channel 0's HumanShapeDetection/Interval.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Alarm/HumanShapeDetection/Interval", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<AlarmInterval> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<AlarmInterval>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置布防撤防报警的时间间隔
        /// </summary>
        /// <param name="alarmInterval">AlarmInterval</param>
        /// <returns></returns>
        public ResultModel<object> SetAlarmInterval(AlarmInterval alarmInterval)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Same path as GetAlarmInterval. Reading first and changing the returned object
                // sends back the values the device reported for the fields left unchanged.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Alarm/HumanShapeDetection/Interval", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", alarmInterval.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 网络
        /// <summary>
        /// 获取WiFi链接状态
        /// </summary>
        /// <returns>WiFi链接状态</returns>
        public ResultModel<WiFiLinkStatus> GetWiFiLinkStatus()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<WiFiLinkStatus> result = new ResultModel<WiFiLinkStatus>();

            try
            {
                // WiFi link status is read with GET from NetWork/WiFi/LinkStatus and deserialized
                // into WiFiLinkStatus.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/NetWork/WiFi/LinkStatus", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<WiFiLinkStatus> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<WiFiLinkStatus>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region PTZ行为
        /// <summary>
        /// PTZ控制命令
        /// </summary>
        /// <param name="pTZCommandInfo">PTZ指令</param>
        /// <returns></returns>
        public ResultModel<object> PTZCtrl(PTZCommandInfo pTZCommandInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The command targets channel 1, fixed in the path, while the other channel-fixed
                // paths in this class use 0.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/1/PTZ/PTZCtrl", _strIP);
                // Each call sends one serialized pTZCommandInfo. Any sequence of commands is up to
                // the caller.
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", pTZCommandInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 试验机接口
        /// <summary>
        /// ODM导入文件
        /// </summary>
        /// <param name="path">导入配置文件</param>
        /// <param name="fileType">文件类型:22: 客户配置文件 (customize_default.cst)</param>
        /// <returns></returns>
        public ResultModel<object> ODMImportFile(string path, int fileType)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;
            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // fileType goes into the FileType query parameter, for example 22 gives
                // ?FileType=22. The file itself is posted through PostRequest.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/ImportCustomFile?FileType={1}", _strIP, fileType); ;
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 returns Data. Otherwise the error is ResponseString.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }
        #endregion

        #region 人形检测规则
        /// <summary>
        /// 获取人形检测规则
        /// </summary>
        /// <returns>触发间隔时间</returns>
        public ResultModel<HumanShapDetectionRuleInfo> GetHumanShapDetectionRule()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<HumanShapDetectionRuleInfo> result = new ResultModel<HumanShapDetectionRuleInfo>();

            try
            {
                // The detection rule is read from channel 0's HumanShapeDetection/Rule, a sibling
                // of the Interval path.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Alarm/HumanShapeDetection/Rule", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<HumanShapDetectionRuleInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<HumanShapDetectionRuleInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置人形检测规则
        /// </summary>
        /// <param name="humanShapDetectionRuleInfo">人形检测规则</param>
        /// <returns></returns>
        public ResultModel<object> SetHumanShapDetectionRule(HumanShapDetectionRuleInfo humanShapDetectionRuleInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized rule to the same path that GetHumanShapDetectionRule reads.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channels/0/Alarm/HumanShapeDetection/Rule", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", humanShapDetectionRuleInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region SD卡升级
        /// <summary>
        /// 获取SD卡的状态
        /// </summary>
        /// <returns>SD卡的状态</returns>
        public ResultModel<SDStatus> GetSDStatus()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<SDStatus> result = new ResultModel<SDStatus>();

            try
            {
                // The path starts with Channel (singular) followed by 0, and the reply is
                // deserialized into SDStatus.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channel/0/System/DeviceStatus/SD", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<SDStatus> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<SDStatus>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region SD卡测试
        /// <summary>
        /// 测试SD卡
        /// </summary>
        /// <returns>SD卡测试结果</returns>
        public ResultModel<SDCardTestInfo> SDCardTest()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<SDCardTestInfo> result = new ResultModel<SDCardTestInfo>();

            try
            {
                // A single GET to Demo/EquipmentTest/SDCardTest returns the result as
                // SDCardTestInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/EquipmentTest/SDCardTest", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<SDCardTestInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<SDCardTestInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 格式化SD卡
        /// <summary>
        /// SD卡格式化
        /// </summary>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SDFormat()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The PUT body is string.Empty passed through ToJson; the URL alone selects the
                // format action.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Channel/0/Media/SDFormat", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", string.Empty.ToJson(), "application/x-www-form-urlencoded",
                    out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 is success. Any other code returns ResponseString as the
                    // error.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 时间测试
        /// <summary>
        /// 设置RTC
        /// </summary>
        /// <param name="timeCfgInfo">timeCfgInfo</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SetRTC(TimeCfgInfo timeCfgInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // SetRTC PUTs the serialized timeCfgInfo to System/Time, the resource GetRTC reads
                // back.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Time", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", timeCfgInfo.ToJson(), "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取当前RTC时间
        /// </summary>
        /// <returns> </returns>
        public ResultModel<TimeCfgInfo> GetRTC()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<TimeCfgInfo> result = new ResultModel<TimeCfgInfo>();

            try
            {
                // Reads System/Time into TimeCfgInfo, the same type SetRTC sends. A value read
                // here can therefore be passed back after changes.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/System/Time", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<TimeCfgInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<TimeCfgInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 报警IO控制
        /// <summary>
        /// 设置警报输出控制
        /// </summary>
        /// <param name="inputSwitchStatusList">开关状态的列表</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SetAlarmOutput(InputSwitchStatusList inputSwitchStatusList)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // Output switches take an InputSwitchStatusList, the same type GetAlarmInput
                // returns, serialized and PUT to IO/OutputSwitches/Status.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/IO/OutputSwitches/Status", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", inputSwitchStatusList.ToJson(),
                    "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 获取警报输入检测
        /// </summary>
        /// <returns>开关状态的列表</returns>
        public ResultModel<InputSwitchStatusList> GetAlarmInput()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<InputSwitchStatusList> result = new ResultModel<InputSwitchStatusList>();

            try
            {
                // Inputs are read from IO/InputSwitches/Status and deserialized into
                // InputSwitchStatusList.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/IO/InputSwitches/Status", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<InputSwitchStatusList> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<InputSwitchStatusList>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region LED指示灯
        /// <summary>
        /// LED控制
        /// </summary>
        /// <param name="ledCtrlInfo">状态与状态值</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> LedCtrl(LedCtrlInfo ledCtrlInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized ledCtrlInfo to Demo/EquipmentTest/LedCtrl. Each call applies
                // one state.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/EquipmentTest/LedCtrl", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", ledCtrlInfo.ToJson(),
                    "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 专业模式
        /// <summary>
        /// 设置成专业模式
        /// </summary>
        /// <param name="systemMode">设置成专业模式</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SetSystemMode(SystemMode systemMode)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized systemMode to Demo/SystemMode. The mode chosen depends only
                // on the fields of that object.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/SystemMode", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", systemMode.ToJson(),
                    "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 产线测试功能

        /// <summary>
        /// Post发送消息
        /// </summary>
        /// <param name="sUrl">发送的URL</param>
        /// <param name="user">用户名</param>
        /// <param name="pwd">密码</param>
        /// <param name="path">文件路径</param>
        /// <param name="sMessage">返回的消息内容</param>
        /// <returns>发送JSON的内容</returns>
        private string PostRequest(string sUrl, string user, string pwd, string path, out string sMessage)
        {
            // Shared upload helper. It builds a single-part multipart body in memory and returns
            // the reply text. If getting or reading the response fails, it returns string.Empty
            // with sMessage set to "Request:" plus the exception message. Steps before the try,
            // such as opening the file or getting the request stream, throw to the caller, whose
            // own catch records them.
            sMessage = string.Empty;
            // The boundary is "----WebKitFormBoundary" plus the tick count in hex, the same form
            // as UploadFirmware's boundary.
            string strBoundary = "----WebKitFormBoundary" + DateTime.Now.Ticks.ToString("x");


            HttpWebRequest requestWebGet = (HttpWebRequest)WebRequest.Create(sUrl);
            // Credentials come from CreateAuthenticateValue and are rebuilt for every request, for
            // sUrl including any query string.
            requestWebGet.Credentials = CreateAuthenticateValue(sUrl, user, pwd);
            requestWebGet.Method = "POST";//POST & PUT
            requestWebGet.ContentType = ("multipart/form-data; boundary=" + strBoundary);

            #region file转memory


            MemoryStream requestStream = new MemoryStream();

            //文件名
            string strFileDispositonName = Path.GetFileName(path);
            byte[] itemBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("--" + strBoundary + "\r\n");
            byte[] endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n");
            string stringFormat = "Content-Disposition:form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:{2}\r\n\r\n";
            requestStream.Write(itemBoundaryBytes, 0, itemBoundaryBytes.Length);
            // Every upload through this helper is labelled application/octet-stream under field
            // "file", with the local file name.
            string header = string.Format(stringFormat, "file", strFileDispositonName, "application/octet-stream");
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            requestStream.Write(headerbytes, 0, headerbytes.Length);

            //文件内容
            byte[] bytes = new byte[4096];
            int bytesRead1 = 0;
            // The whole file is buffered in requestStream, so memory use grows with file size.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            while ((bytesRead1 = fileStream.Read(bytes, 0, bytes.Length)) != 0)
            {
                requestStream.Write(bytes, 0, bytesRead1);
            }

            requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);

            //文件尾
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("--" + strBoundary + "--\r\n");
            requestStream.Write(trailer, 0, trailer.Length);

            // ContentLength is set before GetRequestStream, which HttpWebRequest requires for a
            // body of known length.
            requestWebGet.ContentLength = requestStream.Length;

            // No timeout argument is passed here, unlike the inline uploads, so the request's own
            // Timeout setting governs the wait.
            Stream requestStreaminner = requestWebGet.GetRequestStream();
            // The position is reset after obtaining the request stream but before CopyTo, which is
            // all CopyTo needs to send the full body.
            requestStream.Position = 0;
            requestStream.CopyTo(requestStreaminner);
            requestStream.Close();
            requestStreaminner.Close();


            #endregion

            //请求

            try
            {
                // Send a request to the server
                HttpWebResponse httpWebResponse = (HttpWebResponse)requestWebGet.GetResponse();

                try
                {
                    using (Stream strResponseStream = httpWebResponse.GetResponseStream())
                    {
                        using (MemoryStream msReadStream = new MemoryStream())
                        {
                            strResponseStream.CopyTo(msReadStream);
                            // The reply is decoded as UTF-8 from the buffered bytes, whatever
                            // charset the response declares.
                            return Encoding.UTF8.GetString(msReadStream.ToArray());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading a reply are reported through sMessage with the same
                    // "Request:" prefix, and an empty body is returned.
                    sMessage = "Request:" + ex.Message;
                    return string.Empty;
                }
            }
            catch (WebException ex)
            {
                // Error statuses throw WebException from GetResponse. The "Request:" prefix shows
                // in the caller's error text that the failure came from this request.
                sMessage = "Request:" + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// 启动扬声器
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>成功或失败</returns>
        public ResultModel<object> SpeakerTest(string path)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // The file at path is posted through PostRequest to
                // Demo/EquipmentTest/SpeakerTest.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/EquipmentTest/SpeakerTest", _strIP);
                strReturn = PostRequest(sUrl, this._userName, this._pwd, path, out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    // ResponseCode 0 returns Data. Otherwise the error is ResponseString.
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 进入测试模式
        /// </summary>
        /// <param name="testModeInfo">json:fileType</param>
        /// <returns></returns>
        public ResultModel<object> SetTestMode(TestModeInfo testModeInfo)
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<object> result = new ResultModel<object>();

            try
            {
                // PUTs the serialized testModeInfo to Demo/EquipmentTest/TestMode.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Demo/EquipmentTest/TestMode", _strIP); ;
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "PUT", testModeInfo.ToJson(),
                    "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<object> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<object>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 4G设备
        /// <summary>
        /// 获取4G设备连接状态
        /// </summary>
        /// <returns>4G设备连接状态</returns>
        public ResultModel<Net4GStatusInfo> GetNet4GStatus()
        {
            string sContent = string.Empty;
            string strReturn = string.Empty;

            ResultModel<Net4GStatusInfo> result = new ResultModel<Net4GStatusInfo>();

            try
            {
                // Reads Network/Net4GStatus and deserializes it into Net4GStatusInfo.
                string sUrl = string.Format("http://{0}/LAPI/V1.0/Network/Net4GStatus", _strIP);
                strReturn = WebApiFunc.Request(sUrl, this._userName, this._pwd,
                    "GET", "", "application/x-www-form-urlencoded", out sContent);

                ResponseRoot<Net4GStatusInfo> responsenModel = ObjectExtensions.JsonDeserializeObject<ResponseRoot<Net4GStatusInfo>>(strReturn);

                if (responsenModel != null)
                {
                    if (responsenModel.Response.ResponseCode == 0)
                    {
                        result.SetData(responsenModel.Response.Data);
                    }
                    else
                        result.SetError(responsenModel.Response.ResponseString);
                }
                else
                    result.SetError(sContent);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }

            return result;
        }
        #endregion

        #region 公共
        /// <summary>
        /// 创建特有信息,防止服登终
        /// </summary>
        /// <param name="sUrl"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        private CredentialCache CreateAuthenticateValue(string sUrl, string user, string pwd)
        {
            // The cache is keyed by URI prefix and authentication scheme. Registering Digest and
            // Basic for the same URI lets a request answer either challenge. Lookup picks the
            // longest matching prefix, so these credentials also cover longer URLs that start with
            // sUrl.
            CredentialCache credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(sUrl), "Digest", new NetworkCredential(user, pwd));
            credentialCache.Add(new Uri(sUrl), "Basic", new NetworkCredential(user, pwd));

            // A new cache is returned on every call. Nothing is shared between requests through
            // it.
            return credentialCache;
        }

        /// <summary>
        /// 创建头部
        /// </summary>
        /// <param name="sContentType">内容类型</param>
        /// <returns></returns>
        private static WebHeaderCollection CreateHeader(string sContentType)
        {
            // A fresh collection is built on every call, holding only the entry set on the next
            // line.
            WebHeaderCollection headers = new WebHeaderCollection();
            headers["ContentType"] = sContentType;
            return headers;
        }
        #endregion 
    }
}
