/*
 * Client for HTTP services that hand out license and barcode records, report how many licenses
 * remain, reset an allocation, download a zip package, upload a local file and check tool account
 * credentials. Each public method builds its URL from the caller's ip (and port where one is
 * passed) and blocks on the HTTP call. It then folds the outcome into a Tuple or ResponseModel
 * holding a success flag, a payload and a message, so most failures come back as values rather
 * than exceptions. The methods do not depend on each other and need no call order. The only state
 * they share is _strIP, used by FileUpload, and _userName/_pwd, used by GetSurplusAmount4Board.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    public class FIMSAPIHelper : Singleton<FIMSAPIHelper>
    {
        /// <summary>
        /// Host used to build the upload URL in FileUpload; the other methods take the host as a
        /// parameter instead.
        /// </summary>
        string _strIP;
        /// <summary>
        /// Uploads the file at path as JSON (file name plus raw bytes) and removes the local copy
        /// only when the server's ResponseModel reports Result true. A failed upload, an HTTP error
        /// or an exception leaves the file in place and returns Result false with a message.
        /// </summary>
        public ResponseModel<object> FileUpload(string path)
        {
            try
            {
                FileModel obj = new FileModel();
                obj.FileName = System.IO.Path.GetFileName(path);
                // File2Bytes returns a tuple; only its second item, the byte content, is sent.
                obj.FileContent = FileHelper.Instance.File2Bytes(path).Item2;
                string url = string.Format("http://{0}:7777/api/FileStore/FileUpload", _strIP);
                // The token stays empty, so APIPostSync receives an empty string here rather than
                // null.
                var token = string.Empty;
                // A missing file returns a fixed not-found message instead of an exception.
                if (!System.IO.File.Exists(path))
                {
                    return new ResponseModel<object>(false, null, "文件不存在");
                }
                ResponseModel<object> Ret = APIPostSync<object>(url, obj, token);
                // Deletion depends on the server's Result flag, not just on the HTTP status. A 200
                // response whose body says Result false keeps the file.
                if (Ret.Result)
                {
                    System.IO.File.Delete(path);
                }
                return Ret;
            }
            catch (Exception ex)
            {
                // Any exception, including one from reading the file or deleting it, is turned
                // into a failed ResponseModel carrying only the exception message.
                return new ResponseModel<object>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Posts obj as a UTF-8 JSON body and blocks on .Result until the response arrives. A 2xx
        /// body is deserialized straight into ResponseModel&lt;T&gt;. Any other status gives Result
        /// false with the status name as the message, for example "NotFound" for 404. Exceptions
        /// are returned inside the model with the exception object attached.
        /// </summary>
        private ResponseModel<T> APIPostSync<T>(string url, Model.FileModel obj, string token = null)
        {
            try
            {
                // GZip decompression lets a gzip-encoded reply body be read as plain JSON text
                // before deserializing.
                var handler = new HttpClientHandler()
                {
                    AutomaticDecompression = System.Net.DecompressionMethods.GZip,
                };
                var client = new HttpClient(handler);
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                var response = client.PostAsync(url, content).Result;
                if (response.IsSuccessStatusCode)
                {
                    return response.Content.ReadAsStringAsync().Result.JsonDeserialize<ResponseModel<T>>();
                }
                return new ResponseModel<T>(false, default(T), response.StatusCode.ToString());
            }
            catch (Exception hh)
            {
                return new ResponseModel<T>(false, default(T), hh.Message, hh);
            }
        }

        /// <summary>
        /// Downloads a zip for a task code and writes it into targetPath. It returns (true, file
        /// name) on success. Every failure path, whether a non-2xx status, a rejected name or an
        /// exception, ends with the same fixed error text.
        /// </summary>
        public Tuple<bool, string> GetZipFileForClient(string ip, string task, string targetPath)
        {
            try
            {

                HttpClient httpClient = new HttpClient();
                string url = "http://" + ip + ":9999/api/license/GetZipFileForClient";
                // The task code is serialized on its own, so the body is a JSON string literal
                // such as "T001" with quotes, not an object.
                StringContent content = new StringContent(JsonConvert.SerializeObject(task), Encoding.UTF8, "application/json");
                HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    ResponseModel<FileInfoModel> data = JsonConvert.DeserializeObject<ResponseModel<FileInfoModel>>(result.Content.ReadAsStringAsync().Result);
                    string fileName = data.Data.FileName;
                    // The reply's file name must be a bare name. GetFileName strips any directory
                    // part, so a name like "sub/a.zip" differs from its own result and is
                    // rejected, as are empty, "." and "..".
                    if (string.IsNullOrEmpty(fileName) || fileName != System.IO.Path.GetFileName(fileName) || fileName == "." || fileName == "..")
                        return new Tuple<bool, string>(false, "工单号不存在或者条码服务器异常");
                    // Plain concatenation, so targetPath must already end with a separator: "out/"
                    // + "a.zip" gives "out/a.zip", while "out" would give "outa.zip".
                    string filePath = targetPath + fileName;
                    // Any existing file of that name is deleted first so the new bytes replace it
                    // completely.
                    if (System.IO.File.Exists(filePath))
                        System.IO.File.Delete(filePath);
                    CommonFunctionHelper.Instance.ByteToFile(data.Data.FileStream, filePath);
                    return new Tuple<bool, string>(true, data.Data.FileName);
                }

            }
            catch (Exception hh)
            {
                // Exceptions are logged but not returned; the caller only sees the generic message
                // below.
                LoggerHelper.DefaultLogger.Error(hh);
            }
            // Reached after a non-2xx status or a caught exception.
            return new Tuple<bool, string>(false, "工单号不存在或者条码服务器异常");
        }

        /// <summary>
        /// Credentials passed to WebApiFunc.Request by GetSurplusAmount4Board; both start empty.
        /// </summary>
        string _userName = string.Empty;
        string _pwd = string.Empty;
        /// <summary>
        /// Requests a license record for a task and hardware info over GET on port 9999, trying up
        /// to three times until a non-empty body comes back. It returns (true, data, "") when the
        /// server's Result is true, and otherwise (false, null, reason).
        /// </summary>
        public Tuple<bool, TDeviceInfo4Client, string> LicenseAllocation(string ip, string task, string hardInfo, string pcid, bool isForwardQuery)
        {
            string resultInfo = string.Empty;
            // Arguments are placed into the query string as given, and the bool prints as "True"
            // or "False".
            string url = string.Format("http://{0}:9999/api/license/LicenseAllocation?TaskCode={1}&IsForwardQuery={2}&HardInfo={3}&pcid={4}", ip, task, isForwardQuery, hardInfo, pcid);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = string.Empty;
                int i = 0;
                // Empty bodies just loop again with no pause. If the first attempt is empty and
                // the second returns text, the loop breaks with i = 1. If all three are empty, the
                // loop ends with i = 3.
                for (i = 0; i < 3; i++)
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (string.IsNullOrEmpty(strResult))
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                // i reaches 3 only when every attempt returned an empty body, since a break always
                // leaves i at 0, 1 or 2.
                if (i == 3)
                {
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                }
                stopwatch.Stop();
                ResponseModel<TDeviceInfo4Client> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo4Client>>();
                // A body that does not deserialize into the model gives the same device-info
                // failure message as the empty case.
                if (Ret == null)
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                // The server's Result flag decides success; on failure its Message is passed
                // through and Data is dropped.
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo4Client, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                // Exceptions from the request, ToString or parsing are reported through their
                // message only.
                return new Tuple<bool, TDeviceInfo4Client, string>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Same three-attempt retry and result mapping as LicenseAllocation, but it calls
        /// BarcodeAllocationBySN with an SN parameter and yields a TDeviceInfo.
        /// </summary>
        public Tuple<bool, TDeviceInfo, string> BarcodeAllocationBySN(string ip, string task, string hardInfo, string SN, bool isForwardQuery)
        {
            string resultInfo = string.Empty;
            string url = string.Format("http://{0}:9999/api/license/BarcodeAllocationBySN?TaskCode={1}&IsForwardQuery={2}&HardInfo={3}&SN={4}", ip, task, isForwardQuery, hardInfo, SN);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = string.Empty;
                int i = 0;
                for (i = 0; i < 3; i++)
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (string.IsNullOrEmpty(strResult))
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                if (i == 3)
                {
                    return new Tuple<bool, TDeviceInfo, string>(false, null, "设备信息获取失败");
                }
                stopwatch.Stop();
                ResponseModel<TDeviceInfo> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo>>();
                if (Ret == null)
                    return new Tuple<bool, TDeviceInfo, string>(false, null, "设备信息获取失败");
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, TDeviceInfo, string>(false, null, ex.Message);
            }
        }
        /// <summary>
        /// Overload of LicenseAllocation that takes the port from the caller instead of using 9999;
        /// the retry loop and result mapping are identical.
        /// </summary>
        public Tuple<bool, TDeviceInfo4Client, string> LicenseAllocation(string ip, string port, string task, string hardInfo, string pcid, bool isForwardQuery)
        {
            string resultInfo = string.Empty;
            string url = string.Format("http://{0}:{1}/api/license/LicenseAllocation?TaskCode={2}&IsForwardQuery={3}&HardInfo={4}&pcid={5}", ip, port, task, isForwardQuery, hardInfo, pcid);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = string.Empty;
                int i = 0;
                for (i = 0; i < 3; i++)
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (string.IsNullOrEmpty(strResult))
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                if (i == 3)
                {
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                }
                stopwatch.Stop();
                ResponseModel<TDeviceInfo4Client> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo4Client>>();
                if (Ret == null)
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo4Client, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, TDeviceInfo4Client, string>(false, null, ex.Message);
            }
        }
        /// <summary>
        /// Same three-attempt retry and result mapping as LicenseAllocation, against
        /// LicenseAllocationBySN, with the sn value added to the query string.
        /// </summary>
        public Tuple<bool, TDeviceInfo4Client, string> LicenseAllocationBySN(string ip, string task, string hardInfo, string pcid, bool isForwardQuery, string sn)
        {
            string resultInfo = string.Empty;
            string url = string.Format("http://{0}:9999/api/license/LicenseAllocationBySN?TaskCode={1}&IsForwardQuery={2}&HardInfo={3}&pcid={4}&sn={5}", ip, task, isForwardQuery, hardInfo, pcid,sn);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = string.Empty;
                int i = 0;
                for (i = 0; i < 3; i++)
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (string.IsNullOrEmpty(strResult))
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                if (i == 3)
                {
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                }
                stopwatch.Stop();
                ResponseModel<TDeviceInfo4Client> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo4Client>>();
                if (Ret == null)
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo4Client, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, TDeviceInfo4Client, string>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Same as LicenseAllocationBySN except for the endpoint name LicenseAllocationBySN4Box;
        /// the query string and handling are identical.
        /// </summary>
        public Tuple<bool, TDeviceInfo4Client, string> LicenseAllocationBySN4Box(string ip, string task, string hardInfo, string pcid, bool isForwardQuery, string sn)
        {
            string resultInfo = string.Empty;
            string url = string.Format("http://{0}:9999/api/license/LicenseAllocationBySN4Box?TaskCode={1}&IsForwardQuery={2}&HardInfo={3}&pcid={4}&sn={5}", ip, task, isForwardQuery, hardInfo, pcid, sn);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = string.Empty;
                int i = 0;
                for (i = 0; i < 3; i++)
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (string.IsNullOrEmpty(strResult))
                    {
                    }
                    else
                    {
                        break;
                    }
                }
                if (i == 3)
                {
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                }
                stopwatch.Stop();
                ResponseModel<TDeviceInfo4Client> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo4Client>>();
                if (Ret == null)
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, "设备信息获取失败");
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo4Client, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, TDeviceInfo4Client, string>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Requests a barcode record and polls while the server's body contains "waiting". Unlike
        /// the license methods there is no empty-body retry and no null check on the parsed model.
        /// </summary>
        public Tuple<bool, TDeviceInfo, string> BarcodeAllocation(string ip, string task, string hardInfo, bool isForwardQuery)
        {
            string resultInfo = "";
            var url = string.Format("http://{0}:9999/api/license/BarcodeAllocation?TaskCode={1}&IsForwardQuery={2}&HardInfo={3}", ip, task, isForwardQuery, hardInfo);
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = "";
                int i = 0;
                // Each "waiting" reply sleeps 100 ms and increments i, and the loop continues
                // while i <= 20. That allows at most 21 requests (i = 0 through 20) and about 2.1
                // s of sleeping. Any reply without "waiting" stops the loop at once.
                do
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (strResult.Contains("waiting"))
                    {
                        Thread.Sleep(100);
                        i++;
                    }
                    else
                    {
                        break;
                    }
                } while (i <= 20);
                stopwatch.Stop();
                // If polling ran out, the last "waiting" body is still parsed and its Result and
                // Message decide the outcome.
                ResponseModel<TDeviceInfo> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo>>();
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                // Exceptions, including any raised while reading Ret after a failed parse, are
                // returned as their message.
                return new Tuple<bool, TDeviceInfo, string>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// Board variant of BarcodeAllocation. It sends the uuid as HardInfo together with the
        /// prototype name and pcid, and uses the same "waiting" polling of up to 21 requests.
        /// </summary>
        public Tuple<bool, TDeviceInfo4Client, string> BarcodeAllocation4Board(string ip, string uuid, string prototypeName, string pcid)
        {
            string resultInfo = "";
            // Values are appended to the query string as given, with no encoding step here.
            var url = "http://" + ip + ":9999/api/license/BarcodeAllocation4Board?" + "HardInfo=" + uuid + "&PrototypeName=" + prototypeName + "&pcid=" + pcid;
            try
            {
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();
                var strCodeType = "application/x-www-form-urlencoded";
                var strResult = "";
                int i = 0;
                do
                {
                    strResult = WebApiFunc.Request(url, null, null, "GET", "", strCodeType, out resultInfo, null).ToString();
                    if (strResult.Contains("waiting"))
                    {
                        Thread.Sleep(100);
                        i++;
                    }
                    else
                    {
                        break;
                    }
                } while (i <= 20);
                stopwatch.Stop();
                ResponseModel<TDeviceInfo4Client> Ret = strResult.JsonDeserializeObject<ResponseModel<TDeviceInfo4Client>>();
                if (Ret.Result)
                    return new Tuple<bool, TDeviceInfo4Client, string>(true, Ret.Data, string.Empty);
                else
                    return new Tuple<bool, TDeviceInfo4Client, string>(false, null, Ret.Message);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, TDeviceInfo4Client, string>(false, null, ex.Message);
            }
        }
        /// <summary>
        /// Asks the server to reset the allocation for one SN. It returns (true, server data) or
        /// (false, server message). A non-2xx status falls through to a fixed reset-failed message,
        /// and an exception returns its full ToString text, stack trace included.
        /// </summary>
        public Tuple<bool, string> ResetAllcation(string ip, string SN)
        {
            try
            {
                var httpClient = new HttpClient();
                ResponseModel<object> response = new ResponseModel<object>();
                string url = "http://" + ip + ":9999/api/license/ResetAllcation";
                // The endpoint takes a JSON array, so the single SN is wrapped in a one-element
                // list and sent as ["SN"].
                List<string> list = new List<string>();
                list.Add(SN);
                StringContent content = new StringContent(JsonConvert.SerializeObject(list), Encoding.UTF8, "application/json");
                HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    ResponseModel<string> data = JsonConvert.DeserializeObject<ResponseModel<string>>(result.Content.ReadAsStringAsync().Result);
                    if (data.Result)
                        return new Tuple<bool, string>(true, data.Data);
                    else
                        return new Tuple<bool, string>(false, data.Message);
                }
            }
            catch (Exception hh)
            {
                LoggerHelper.DefaultLogger.Error(hh);
                return new Tuple<bool, string>(false, hh.ToString());
            }
            // Reached only when the HTTP status was not successful.
            return new Tuple<bool, string>(false, "条码重置失败");
        }
        /// <summary>
        /// Reports whether the test endpoint answers with a 2xx status. Nothing here catches
        /// exceptions, so an unreachable host surfaces to the caller as an exception rather than
        /// false.
        /// </summary>
        public bool ServerTest(string ip)
        {
            var url = "http://" + ip + ":9999/api/license/test";
            var httpClient = new HttpClient();
            var result = httpClient.GetAsync(url).Result;
            return result.IsSuccessStatusCode;
        }
        /// <summary>
        /// Fetches the remaining license count for a task as a string. The task code travels both
        /// in the query string and as a JSON string body. Outcomes are mapped the same way as in
        /// ResetAllcation.
        /// </summary>
        public Tuple<bool, string> GetsurplusAmount(string ip, string task)
        {
            try
            {
                var httpClient = new HttpClient();
                string url = "http://" + ip + ":9999/api/SystemAPI/getsurplusAmount?taskcode=" + task;
                StringContent content = new StringContent(JsonConvert.SerializeObject(task), Encoding.UTF8, "application/json");
                HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    ResponseModel<string> data = JsonConvert.DeserializeObject<ResponseModel<string>>(result.Content.ReadAsStringAsync().Result);
                    if (data.Result)
                        return new Tuple<bool, string>(true, data.Data);
                    else
                        return new Tuple<bool, string>(false, data.Message);
                }
            }
            catch (Exception hh)
            {
                LoggerHelper.DefaultLogger.Error(hh);
                return new Tuple<bool, string>(false, hh.ToString());
            }
            return new Tuple<bool, string>(false, "license剩余数量获取失败");
        }

        /// <summary>
        /// Same as the other GetsurplusAmount overload, but with a caller-supplied port in place of
        /// 9999.
        /// </summary>
        public Tuple<bool, string> GetsurplusAmount(string ip, string port, string task)
        {
            try
            {
                var httpClient = new HttpClient();
                string url = "http://" + ip + ":" + port + "/api/SystemAPI/getsurplusAmount?taskcode=" + task;
                StringContent content = new StringContent(JsonConvert.SerializeObject(task), Encoding.UTF8, "application/json");
                HttpResponseMessage result = httpClient.PostAsync(url, content).Result;
                if (result.IsSuccessStatusCode)
                {
                    ResponseModel<string> data = JsonConvert.DeserializeObject<ResponseModel<string>>(result.Content.ReadAsStringAsync().Result);
                    if (data.Result)
                        return new Tuple<bool, string>(true, data.Data);
                    else
                        return new Tuple<bool, string>(false, data.Message);
                }
            }
            catch (Exception hh)
            {
                LoggerHelper.DefaultLogger.Error(hh);
                return new Tuple<bool, string>(false, hh.ToString());
            }
            return new Tuple<bool, string>(false, "license剩余数量获取失败");
        }

        /// <summary>
        /// Gets the remaining count for a board prototype over GET through WebApiFunc.Request,
        /// using the class's _userName and _pwd. On success the integer Data is returned as text,
        /// for example 42 becomes "42".
        /// </summary>
        public Tuple<bool, string> GetSurplusAmount4Board(string ip, string PrototypeName)
        {

            try
            {
                var strResultInfo = string.Empty;
                var httpClient = new HttpClient();
                string url = "http://" + ip + ":9999/api/SystemAPI/GetSurplusAmount4Board?PrototypeName=" + PrototypeName;
                var result = WebApiFunc.Request(url, _userName, _pwd, "GET", "", "application/x-www-form-urlencoded", out strResultInfo);
                ResponseModel<int> Ret = result.JsonDeserializeObject<ResponseModel<int>>();
                if (Ret.Result)
                {
                    return new Tuple<bool, string>(true, Ret.Data.ToString());
                }
                else
                {
                    // The server's message is passed back unchanged when its Result is false.
                    return new Tuple<bool, string>(false, Ret.Message);
                }
            }
            catch (Exception hh)
            {
                LoggerHelper.DefaultLogger.Error(hh);
                return new Tuple<bool, string>(false, hh.ToString());
            }
        }

        /// <summary>
        /// Checks a tool account by POSTing its name and password as JSON to port 1029 through
        /// HttpWebRequest, then returns the server's ResponseModel as parsed. Only a failure to
        /// open the request stream is turned into a ResponseModel here. Other exceptions apart from
        /// WebException reach the caller.
        /// </summary>
        public ResponseModel<object> CheckToolAccount(string ip, string user, string pwd)
        {
            ResponseModel<object> Ret = new ResponseModel<object>();
            var url = string.Format("http://{0}:1029/api/OEMCustomDMSAPI/CheckToolAccountInfo", ip);
            var httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";
            TToolAccount param = new TToolAccount();
            param.Name = user;
            param.Pwd = pwd;
            var postData = param.ToJson();//序列化为Json    
            byte[] sentData = Encoding.UTF8.GetBytes(postData);//转换成UTF8编码的数据并写入   
            // ContentLength is the UTF-8 byte count, not the character count. A Chinese character
            // takes three bytes, so the two differ whenever such text is present.
            httpRequest.ContentLength = sentData.Length;//发送的数据要以字节为单位进行统计
            System.IO.Stream sendStream;
            try
            {
                //连接Url，得到资源，发送数据的流
                sendStream = httpRequest.GetRequestStream();
            }
            catch (Exception hh)
            {//可能出现异常的原因：没有网络、没有权限、该Url没有此资源
                // Failing to open the request stream ends the call with a connection-error message
                // prefixed to the exception text.
                sendStream = null;
                Ret.Result = false;
                Ret.Message = "连接服务器异常：" + hh.Message;
                return Ret;
            }
            sendStream.Write(sentData, 0, sentData.Length);
            // The request stream must be closed before GetResponse so the body counted in
            // ContentLength is complete.
            sendStream.Close();
            System.Net.HttpWebResponse httpResponse;
            try
            {
                httpResponse = (System.Net.HttpWebResponse)httpRequest.GetResponse();//获取响应

            }
            catch (System.Net.WebException webE)
            {
                // HttpWebRequest throws WebException for non-2xx replies. Taking its Response lets
                // the server's error body be read and parsed like a normal reply.
                httpResponse = webE.Response as System.Net.HttpWebResponse;
            }
            System.IO.Stream rcvStream = httpResponse.GetResponseStream();//流读取
            var readStream = new System.IO.StreamReader(rcvStream);
            string strResultInfo = readStream.ReadToEnd();
            readStream.Close();
            //将获取的数据返回
            Ret = strResultInfo.JsonDeserializeObject<ResponseModel<object>>();
            return Ret;
        }
    }
}
