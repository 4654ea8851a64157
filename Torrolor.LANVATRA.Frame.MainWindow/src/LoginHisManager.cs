/*
 * Keeps a per-machine list of recent login names as an XML file under UserData beside the
 * executable. GetAllHis and Add read the whole list through Deserialize, and Add and ClearHis
 * write it back whole through Serialize. Both take the same named mutex. Add refreshes a known
 * name's time or appends a new name, keeping at most ten entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Xml.Serialization;
using System.Threading;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// XmlSerializer stores these public get/set properties as elements and needs the public
    /// parameterless constructor to read them back.
    /// </summary>
    [Serializable]
    public class LoginHisModel
    {
        public string LoginName { get; set; }
        public DateTime LoginTime { get; set; }
        public string LoginType { get; set; }
    }

    public static class LoginHisManager
    {
        /// <summary>
        /// Named, so the lock is shared with every process on the machine that opens the same name,
        /// not only this one.
        /// </summary>
        static Mutex mutex = new Mutex(false, "loginhistorymutex");
        static readonly string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"UserData\login.his");

        public static List<LoginHisModel> GetAllHis()
        {
            List<LoginHisModel> loginModelList = Deserialize();
            if (loginModelList == null)
            {
                return new List<LoginHisModel>();
            }
            else
            {
                // Sorted newest login first, so index 0 is the most recent entry.
                return loginModelList.OrderByDescending(o => o.LoginTime).ToList();
            }
        }

        public static void Add(string loginName, string loginType)
        {
            // Blank or whitespace names are ignored and nothing is written.
            if (string.IsNullOrWhiteSpace(loginName)) 
                return;

            List<LoginHisModel> loginModelList = Deserialize();

            if (loginModelList == null)
            {
                loginModelList = new List<LoginHisModel> {
                    new LoginHisModel {
                        LoginName = loginName,
                        LoginTime = DateTime.Now,
                        LoginType = loginType
                    }
                };
            }
            else if (loginModelList.Count <= 0)
            {
                loginModelList.Add(new LoginHisModel { 
                    LoginName = loginName,
                    LoginTime = DateTime.Now,
                    LoginType = loginType
                });
            }
            else 
            {
                // Names compare case-sensitively. A match only gets its time refreshed; its
                // LoginType stays as first stored.
                var item = loginModelList.FirstOrDefault(f => f.LoginName == loginName);
                if (item == null)
                {
                    //最多存储10条登录历史
                    if (loginModelList.Count >= 10)
                    {
                        // With ten entries and a new name, the entry with the earliest LoginTime
                        // is removed first, so the count is still ten after the add.
                        LoginHisModel oldest = loginModelList.OrderBy(o => o.LoginTime).First();
                        loginModelList.Remove(oldest);
                    }
                    loginModelList.Add(new LoginHisModel
                    {
                        LoginName = loginName,
                        LoginTime = DateTime.Now,
                        LoginType = loginType
                    });
                }
                else
                {
                    item.LoginTime = DateTime.Now;
                }
            }
            Serialize(loginModelList);
        }

        /// <summary>清空登录历史</summary>
        public static void ClearHis()
        {
            // Writes an empty list rather than deleting the file, so later reads succeed with no
            // entries.
            Serialize(new List<LoginHisModel>());
        }
        /// <summary>序列化对象</summary>
        /// <param name="loginModelList"></param>
        private static void Serialize(List<LoginHisModel> loginModelList)
        {
            try
            {
                mutex.WaitOne();
                // FileMode.Create overwrites an existing file or makes a new one, but the UserData
                // folder must already exist.
                using (FileStream localStream = new FileStream(fileName, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(loginModelList.GetType());
                    serializer.Serialize(localStream, loginModelList);
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
        /// <summary>从文件中读取登录历史记录</summary>
        /// <returns></returns>
        private static List<LoginHisModel> Deserialize()
        {
            try
            {
                mutex.WaitOne();
                if (!File.Exists(fileName))
                {
                    // A missing file counts as an empty history, not an error.
                    return new List<LoginHisModel>();
                }

                try
                {
                    using (FileStream localStream = new FileStream(fileName, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<LoginHisModel>));
                        return serializer.Deserialize(localStream) as List<LoginHisModel>;
                    }
                }
                catch (Exception ex)
                {
                    MessageLightDialog.Show("获取登录历史时出错，删除登录历史文件" + fileName
                                             + Environment.NewLine + ex.Message, 
                                         "登录界面", MessageBoxButton.OK);

                    // An unreadable file is reported, deleted and answered with an empty list, so
                    // the next Add starts a fresh file.
                    File.Delete(fileName);
                    return new List<LoginHisModel>();
                }
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }
    }
}
