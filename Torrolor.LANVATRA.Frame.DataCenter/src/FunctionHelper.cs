/*
 * Reads and writes the per-user XML config (default server, user and language) and copies the
 * chosen values into the shared DataCenterContext. It also loads the menu XML and the system
 * config, and passes magnet models to LocalDataManager. A background loop posts each file in the
 * test-record folder to the main gateway as JSON and deletes the file once the server reports
 * success. The static constructor runs before any member, so the user config file exists before
 * any load or save reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using System.Xml.Linq;
using System.IO;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Common.BasicModel;
using System.Net.Http;
using System.Net;

namespace Torrolor.LANVATRA.Frame.DataCenter
{
    public static class FunctionHelper
    {
        private static string userConfig = "";
        private static string systemConfig = "";
        /// <summary>
        /// On first use, copies the default UserConfig.xml from the frame config folder into the
        /// user config folder if the user has no copy yet. Every later XDocument.Load of userConfig
        /// depends on this.
        /// </summary>
        static FunctionHelper()
        {
            userConfig = PathConstants.UserConfigPath + "UserConfig.xml";
            systemConfig = PathConstants.FrameConfigPath + "SystemConfig.utd";
            string defaultConfigPath = PathConstants.FrameConfigPath + "UserConfig.xml";
            if (!System.IO.File.Exists(userConfig))
            {
                System.IO.File.Copy(defaultConfigPath, userConfig);
            }
        }

        /// <summary>
        /// Writes the name to the DefaultServer element, then calls LoadDefaultServer so that the
        /// server ID, endpoints and gateway address match the new choice.
        /// </summary>
        public static void SaveDefaultServer(string defaultName)
        {
            XDocument xDoc = XDocument.Load(userConfig);
            xDoc.Element("ROOT").Element("DefaultServer").Value = defaultName;
            Singleton<DataCenterContext>.Instance.ServerName = defaultName;
            xDoc.Save(userConfig);
            LoadDefaultServer();
        }

        /// <summary>
        /// Resolves the stored default server name against Servers.xml and publishes that entry's
        /// ID, endpoints, ATS ID rule and "MAIN" endpoint address to the context. Servers.xml must
        /// list at least one server, because index 0 is the fallback.
        /// </summary>
        public static string LoadDefaultServer()
        {
            XDocument xDoc = XDocument.Load(userConfig);
            Singleton<DataCenterContext>.Instance.ServerName = xDoc.Element("ROOT").Element("DefaultServer").Value;
            var serverModels = XmlSerializer<LoginServersRoot>.Read(PathConstants.UserConfigPath+"Servers.xml").LoginServers;
            var getRemember = serverModels.Where(x => x.Name.Equals(Singleton<DataCenterContext>.Instance.ServerName)).FirstOrDefault();
            // Example: the stored name is "Old" but Servers.xml lists only "A" and "B".
            // SaveDefaultServer("A") stores "A" and reloads through a nested call, which now finds
            // "A". This call then goes on with ServerName set to "A".
            if (getRemember == null)
            {
                SaveDefaultServer(serverModels[0].Name);

            }

            if (string.IsNullOrEmpty(Singleton<DataCenterContext>.Instance.ServerName))
            {
                Singleton<DataCenterContext>.Instance.ServerName = serverModels[0].Name; ;
            }

            // The endpoint named "main" is matched in any letter case. If it is missing, the
            // lookup yields null and reading IPAddress below throws.
            var mainGateWayModel = serverModels.Where(x => x.Name.Equals(Singleton<DataCenterContext>.Instance.ServerName)).FirstOrDefault().Servers
                .Where(x => x.Name.ToUpper().Equals("MAIN")).FirstOrDefault();
            Singleton<DataCenterContext>.Instance.ServerID = serverModels.Where(x => x.Name.Equals(Singleton<DataCenterContext>.Instance.ServerName)).FirstOrDefault().ID;
            Singleton<DataCenterContext>.Instance.Servers = serverModels.Where(x => x.Name.Equals(Singleton<DataCenterContext>.Instance.ServerName)).FirstOrDefault().Servers;

            Singleton<DataCenterContext>.Instance.ServerIP = mainGateWayModel.IPAddress;
            Singleton<DataCenterContext>.Instance.ServerPort = mainGateWayModel.Port.ToString();
            Singleton<DataCenterContext>.Instance.ServiceAtsIDRule = serverModels.Where(x => x.Name.Equals(Singleton<DataCenterContext>.Instance.ServerName)).FirstOrDefault().ATSIdRule;
            // Looks up the same "MAIN" endpoint as above, this time from the Servers list just
            // stored.
            var mian = Singleton<DataCenterContext>.Instance.Servers.Where(x => x.Name.ToUpper().Equals("MAIN")).FirstOrDefault();
            Singleton<DataCenterContext>.Instance.MainIP = mian.IPAddress;
            Singleton<DataCenterContext>.Instance.MainPort = mian.Port;
            return Singleton<DataCenterContext>.Instance.ServerName;

        }
        public static void SaveDefaultUser(string defaultName)
        {
            XDocument xDoc = XDocument.Load(userConfig);
            xDoc.Element("ROOT").Element("DefaultUser").Value = defaultName;
            Singleton<DataCenterContext>.Instance.UserName = defaultName;
            xDoc.Save(userConfig);
        }

        public static string LoadDefaultUser()
        {

            XDocument xDoc = XDocument.Load(userConfig);
            // Throws if the ROOT or DefaultUser element is missing. Unlike Language, this value
            // has no fallback.
            Singleton<DataCenterContext>.Instance.UserName = xDoc.Element("ROOT").Element("DefaultUser").Value;
            return Singleton<DataCenterContext>.Instance.UserName;
        }

        public static string LoadDefaultLanguage()
        {
            XDocument xDoc = XDocument.Load(userConfig);
            // Older config files may lack the Language element, so a missing element yields
            // "zh-CN" instead of an error.
            Singleton<DataCenterContext>.Instance.Language = xDoc.Element("ROOT").Element("Language")?.Value ?? "zh-CN";
            return Singleton<DataCenterContext>.Instance.Language;
        }
        public static void SaveDefaultLanguage(string lanuguage)
        {
            XDocument xDoc = XDocument.Load(userConfig);
            // Adds the Language element on first save, because files copied from older defaults
            // may not have one. Otherwise it overwrites the element's value.
            if (xDoc.Element("ROOT").Elements().Where(x => x.Name.LocalName.Equals("Language")).FirstOrDefault() == null)
            {
                xDoc.Element("ROOT").Add(new XElement("Language", lanuguage));
            }
            else
            {
                xDoc.Element("ROOT").Element("Language").Value = lanuguage;
            }
            xDoc.Save(userConfig);
            LoadDefaultLanguage();

        }
        public static void LoadMenus(string path)
        {
            MenuInfoList menuInfoList = Torrolor.LANVATRA.Frame.Utility.XmlSerializer<MenuInfoList>.Read(path);
            Singleton<DataCenterContext>.Instance.Menus = menuInfoList.Menus;
        }

        public static List<CMMagnetModel> GetUserMagnets()
        {
            return LocalDataManager.GetTableValue<CMMagnetModel>();
        }

        public static void SaveUserMagnets(List<CMMagnetModel> values)
        {
            LocalDataManager.SaveModels2LocalDB(values);
        }
        public static void DeleteUserMagnets(List<CMMagnetModel> values)
        {
            LocalDataManager.DeleteModels2LocalDB(values);
        }

        /// <summary>
        /// Returns a failed response with a localized message when SystemConfig.utd is missing, or
        /// when JsonFileHelper reports a failure through Item1. Otherwise Item2 holds the parsed
        /// model.
        /// </summary>
        public static ResponseModel<SystemConfig> LoadSystemConfig()
        {
            if (!File.Exists(systemConfig))
            {
                return new ResponseModel<SystemConfig>(false, null, ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.MainWindow.LostSystemConfig"));
            }
            var result = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<SystemConfig>(systemConfig, true, false);
            if (!result.Item1)
            {
                return new ResponseModel<SystemConfig>(false, null, ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.MainWindow.CorruptedSystemConfig"));
            }

            return new ResponseModel<SystemConfig>(true, result.Item2);
        }
        /// <summary>
        /// 上传测试数据
        /// </summary>
        public static async void UploadFunc()
        {
            while (true)
            {
                try
                {
                    if (Directory.Exists(PathConstants.TestRecordDBPath))
                    {
                        var files = Directory.GetFiles(PathConstants.TestRecordDBPath);
                        foreach (var file in files)
                        {
                            // The upload result is ignored here. A file that fails stays in the
                            // folder and is tried again on the next pass.
                            FileUpload(file);
                            //每隔5秒上传一个文件
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
                System.Threading.Thread.Sleep(5000);
            }
        }

        private static string  MianUrl()
        {
            // The upload service is reached at the main gateway's IP with the fixed port 1030, not
            // the configured MainPort.
            return "http://" + Singleton<DataCenterContext>.Instance.MainIP + ":" + 1030;
        }

        /// <summary>
        /// Sends the file's name and bytes to the FileStore upload endpoint. The local file is
        /// deleted only when the server's response says it succeeded. Any exception becomes a
        /// failed response carrying the exception message.
        /// </summary>
        private static ResponseModel<object> FileUpload(string path)
        {
            try
            {
                FileModel fileModel = new FileModel();
                fileModel.FileName = Path.GetFileName(path);
                fileModel.FileContent = Singleton<FileHelper>.Instance.File2Bytes(path).Item2;
                string url = MianUrl() + "/api/FileStore/FileUpload";
                string token = string.Empty;

                if (!File.Exists(path))
                {
                    return new ResponseModel<object>(false, null, "文件不存在");
                }
           
                var res = APIPostSync<object>(url, fileModel, token);
                // Result is the success flag that the server sent back in its ResponseModel, not
                // the HTTP status.
                if (res.Result)
                {
                    File.Delete(path);
                }
                return res;
            }
            catch (Exception ex)
            {
                return new ResponseModel<object>(false, null, ex.Message);
            }
        }

        /// <summary>
        /// 通用Post请求
        /// </summary>
        private static ResponseModel<T> APIPostSync<T>(string url, FileModel obj, string token = null)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler() { AutomaticDecompression = DecompressionMethods.GZip });
                var content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(obj), UnicodeEncoding.UTF8, "application/json");
                var httpRequest = client.PostAsync(url, content);
                httpRequest.Wait();
                if (httpRequest.Result.IsSuccessStatusCode)
                {
                    var _responsetx = httpRequest.Result.Content.ReadAsStringAsync();
                    _responsetx.Wait();
                    return _responsetx.Result.JsonDeserialize<ResponseModel<T>>();
                }

                return new ResponseModel<T>(false, default(T), httpRequest.Result.StatusCode.ToString());
            }
            catch (Exception ex)
            {
                return new ResponseModel<T>(false, default(T), ex.Message, ex);
            }
        }

    }
}
