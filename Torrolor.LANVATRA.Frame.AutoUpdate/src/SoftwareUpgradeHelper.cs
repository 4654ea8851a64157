/*
 * Talks to an update server over HTTP and builds an update manifest as an XDocument. GetXML runs
 * the steps in a fixed order: log in for a token, ask for the version that must be upgraded, then
 * CreateXML fetches that version's module list and a download key per module. Each step stores its
 * result in private state (Token, VersionID, Version, DateTime, ModuleInfoModels) that later steps
 * read, so the private methods only work in that order. All requests are JSON POSTs sent
 * synchronously through one HttpClient, which Dispose releases.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.Frame.AutoUpdate.Model;

namespace Torrolor.LANVATRA.Frame.AutoUpdate
{
    public class SoftwareUpgradeHelper : IDisposable
    {
        private string Url { get; set; }
        private string Port { get; set; }
        private string UserName { get; set; }
        private string Pwd { get; set; }
        private string AppID { get; set; }
        private string AppToken { get; set; }
        private string Token { get; set; }

        private string VersionID { get; set; }
        private string Version { get; set; }
        private string DateTime { get; set; }
        /// <summary>
        /// Replaced by GetAppVersionFileInfo and iterated by CreateXML to emit one file element per
        /// entry.
        /// </summary>
        List<VersionFileInfo> ModuleInfoModels = new List<VersionFileInfo>();

        /// <summary>
        /// Shared by every request, so the Authorization header added to its defaults applies to
        /// all later calls.
        /// </summary>
        private HttpClient httpClient;

        public SoftwareUpgradeHelper(string url, string port, string userName, string pwd, string appID, string appToken)
        {
            this.Url = url;
            this.Port = port;
            this.UserName = userName;
            this.Pwd = pwd;
            this.AppID = appID;
            this.AppToken = appToken;

            var httpClientHandler = new HttpClientHandler()
            {
                AllowAutoRedirect = true,
                UseCookies = true,
                ClientCertificateOptions = ClientCertificateOption.Automatic,
            };
            this.httpClient = new HttpClient(httpClientHandler);
            // The base address is url, a colon and port joined as text, so url must include the
            // scheme and end without a slash. A string that Uri cannot parse as absolute throws
            // UriFormatException here, in the constructor.
            this.httpClient.BaseAddress = new Uri(this.Url + ":" + this.Port);
      }

        /// <summary>
        /// Returns (success, message, document, exception). A failed step gives false with the
        /// server's reason or error text and no exception. Anything thrown, including the
        /// AggregateException that the blocking .Result calls raise, gives false with a null
        /// message and the exception.
        /// </summary>
        public Tuple<bool, string, XDocument, Exception> GetXML()
        {
            try
            {
                var result = SystemLogin();
                if (!result.Item1)
                {
                    return new Tuple<bool, string, XDocument, Exception>(false, result.Item2, null, null);
                }
                // Must come after login, because it is the first request that attaches the Token
                // SystemLogin stored.
                result = GetAppLasterVersionInfo();
                if (!result.Item1)
                {
                    return new Tuple<bool, string, XDocument, Exception>(false, result.Item2, null, null);
                }
                // CreateXML sends the module-list and file-key requests itself, using the
                // VersionID and Version set by the previous step.
                var result2 = CreateXML();
                return new Tuple<bool, string, XDocument, Exception>(result2.Item1, result2.Item2, result2.Item3, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string, XDocument, Exception>(false, null, null, ex);
            }
        }

        /// <summary>
        /// Posts the user name and password as a JSON object to the login endpoint and keeps the
        /// response's Data as the token. A non-success status returns false with the reason phrase
        /// and leaves Token unchanged.
        /// </summary>
        private Tuple<bool,string> SystemLogin()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                { "userName",this.UserName},
                { "pwd",this.Pwd}
            };
            string requestJsonStr = JsonConvert.SerializeObject(dict);
            StringContent strContent = new StringContent(requestJsonStr, Encoding.UTF8, "application/json");
            // .Result blocks the calling thread until the response arrives.
            HttpResponseMessage response = this.httpClient.PostAsync("/api/files/login", strContent).Result;
            if (response.IsSuccessStatusCode)
            {
                var responseStr = response.Content.ReadAsStringAsync().Result;//返回结果需要serilze
                var obj = JsonConvert.DeserializeObject<ResponseModel<string>>(responseStr);
               
                this.Token = obj.Data;
                return new Tuple<bool, string>(true,string.Empty);
            }
            else
            {
                return new Tuple<bool, string>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Asks for the version this app must upgrade to and keeps its Guid, version string and
        /// publish date for the manifest's tag element and the file-key requests.
        /// </summary>
        private Tuple<bool, string> GetAppLasterVersionInfo()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                { "appID",this.AppID},
                { "appToken",this.AppToken}
            };
            string requestJsonStr = JsonConvert.SerializeObject(dict);
            StringContent strContent = new StringContent(requestJsonStr, Encoding.UTF8, "application/json");
            // The header is added only when absent, so the token in place when the first of these
            // calls runs stays in use for the lifetime of this client.
            if (!this.httpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                this.httpClient.DefaultRequestHeaders.Add("Authorization", this.Token);
            }

            HttpResponseMessage response = this.httpClient.PostAsync("/api/files/getmustupgradeversion", strContent).Result;
            if (response.IsSuccessStatusCode)
            {
                var responseStr = response.Content.ReadAsStringAsync().Result;//返回结果需要serilze
                var obj = JsonConvert.DeserializeObject<ResponseModel<TSoftwarePublishVersion>>(responseStr);
                
                this.VersionID = obj.Data.Guid;
                this.Version = obj.Data.Version;
                // Formats the date as a four-digit year, two-digit month and two-digit day joined
                // by hyphens, independent of the time of day.
                this.DateTime = obj.Data.PublishDate.ToString("yyyy-MM-dd");
                return new Tuple<bool, string>(true, string.Empty);
            }
            else
            {
                return new Tuple<bool, string>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Fetches the module list of the version chosen by VersionID and stores it in
        /// ModuleInfoModels. CreateXML calls it after GetAppLasterVersionInfo has set VersionID.
        /// </summary>
        private Tuple<bool, string> GetAppVersionFileInfo()
        {
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                { "appID",this.AppID},
                { "versionID",this.VersionID}
            };
            string requestJsonStr = JsonConvert.SerializeObject(dict);
            StringContent strContent = new StringContent(requestJsonStr, Encoding.UTF8, "application/json");
            if (!this.httpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                this.httpClient.DefaultRequestHeaders.Add("Authorization", this.Token);
            }
            HttpResponseMessage response = this.httpClient.PostAsync("/api/files/getmodulelist", strContent).Result;
            if (response.IsSuccessStatusCode)
            {
                var responseStr = response.Content.ReadAsStringAsync().Result;//返回结果需要serilze
                var obj = JsonConvert.DeserializeObject<ResponseModel<SoftwareVersionFileInfo>>(responseStr);
                
                // A success status without Data still counts as failure. The message is the Error
                // value as text, or Message when Error is null.
                if(obj.Data!=null)
                {
                    this.ModuleInfoModels = obj.Data.ModuleInfoModels;
                }
                else
                {
                    return new Tuple<bool, string>(false, obj.Error?.ToString() ?? obj.Message);
                }
                return new Tuple<bool, string>(true, string.Empty);
            }
            else
            {
                return new Tuple<bool, string>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Requests the download key of one file, identified by its MD5 within the current app and
        /// Version. The key comes back as the Data string and becomes the last segment of that
        /// file's download URL.
        /// </summary>
        private Tuple<bool,string> GetFileKey(string fileMD5)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>()
            {
                { "appID",this.AppID},
                { "appVersion",this.Version},
                { "fileMD5",fileMD5},
            };
            string requestJsonStr = JsonConvert.SerializeObject(dict);
            StringContent strContent = new StringContent(requestJsonStr, Encoding.UTF8, "application/json");
            if (!this.httpClient.DefaultRequestHeaders.Contains("Authorization"))
            {
                this.httpClient.DefaultRequestHeaders.Add("Authorization", this.Token);
            }
            HttpResponseMessage response = this.httpClient.PostAsync("/api/files/GetFileKeyForClient", strContent).Result;
            if (response.IsSuccessStatusCode)
            {
                var responseStr = response.Content.ReadAsStringAsync().Result;//返回结果需要serilze
                var obj = JsonConvert.DeserializeObject<ResponseModel<string>>(responseStr);
                
                return new Tuple<bool, string>(true, obj.Data);
            }
            else
            {
                return new Tuple<bool, string>(false, response.ReasonPhrase);
            }
        }

        /// <summary>
        /// Builds the manifest: an XML declaration, then an updateFiles root holding one tag
        /// element (version guid, date, version) and one file element per module. Any failed
        /// request stops the build and returns its message with no document.
        /// </summary>
        private Tuple<bool, string,XDocument> CreateXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement updateFiles = xmlDoc.CreateElement("updateFiles");
            XmlDeclaration xmldecl;
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(xmldecl);
            XmlElement tag = xmlDoc.CreateElement("tag");
            tag.SetAttribute("guid", this.VersionID);
            tag.SetAttribute("updateData", this.DateTime);
            tag.SetAttribute("version", this.Version);
            // updateFiles is appended to the document only after all file elements are added,
            // which keeps the declaration as the first node.
            updateFiles.AppendChild(tag);
            var result = GetAppVersionFileInfo();
            if (!result.Item1)
            {
                return new Tuple<bool, string, XDocument>(false,result.Item2,null);
            }
            foreach(var item in this.ModuleInfoModels)
            {
                // Sends one key request per module, in list order. The first failure discards
                // every element built so far.
                result = GetFileKey(item.Md5);
                if (!result.Item1)
                {
                    return new Tuple<bool, string, XDocument>(false, result.Item2, null);
                }
                var fileKey = result.Item2;
                //http://127.0.0.1:8080/api/files/GetFile/{fileKey}
                var fileDownloadUrl = Url + ":" + Port + "/api/files/GetFile/" + fileKey;
                XmlElement file = xmlDoc.CreateElement("file");
                file.SetAttribute("path", item.FilePath);
                file.SetAttribute("url", fileDownloadUrl);
                // Every file gets the release version as lastver and fixed needRestart and overlay
                // values of true.
                file.SetAttribute("lastver", this.Version);
                file.SetAttribute("md5", item.Md5);
                // Size is already text in VersionFileInfo and is written unchanged. A reader that
                // converts it to int, as RemoteFile does, needs integer text.
                file.SetAttribute("size", item.Size);
                file.SetAttribute("needRestart", "true");
                file.SetAttribute("overlay", "true");
                updateFiles.AppendChild(file);
            }
            xmlDoc.AppendChild(updateFiles);
            return new Tuple<bool, string, XDocument>(true, string.Empty, ToXDocument(xmlDoc));
        }

        /// <summary>
        /// Copies the XmlDocument into an XDocument by reading it through an XmlNodeReader that is
        /// disposed afterwards. MoveToContent moves the reader past the declaration onto the
        /// updateFiles root, so loading starts from that element.
        /// </summary>
        private XDocument ToXDocument(XmlDocument xmlDocument)
        {
            using (XmlNodeReader nodeReader = new XmlNodeReader(xmlDocument))
            {
                nodeReader.MoveToContent();
                return XDocument.Load(nodeReader);
            }
        }

        /// <summary>
        /// The HttpClient created with a handler also disposes that handler, so no request can be
        /// sent after this call.
        /// </summary>
        public void Dispose()
        {
            if (this.httpClient != null)
            {
                this.httpClient.Dispose();
            }
        }
    }
}
