/*
 * Holds process-wide session state in one shared instance: the menu list, the chosen login server
 * and its gateway address, the user name, the language and flags. FunctionHelper's load and save
 * methods fill most of these values from the user's config files.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using DevExpress.Mvvm;

namespace Torrolor.LANVATRA.Frame.DataCenter
{
    public class DataCenterContext : Singleton<DataCenterContext>
    {
        public List<MenuInfo> Menus { get; set; }
        public string UserName { get; set; }
        public string ServerName { get; set; }
        public string ServerIP { get; set; }
        public string ServerID { get; set; }
        public string ServiceAtsIDRule { get; set; }
        /// <summary>
        /// 联邦系统端口
        /// </summary>
        public string ServerPort { get; set; }
        /// <summary>
        /// Endpoint list of the selected login server entry, set by
        /// FunctionHelper.LoadDefaultServer.
        /// </summary>
        public List<LoginServerModel> Servers { get; set; }
        public bool SystemOnline { get; set; } = true;

        /// <summary>
        /// Used until FunctionHelper.LoadDefaultLanguage reads the stored value, which falls back
        /// to the same "zh-CN".
        /// </summary>
        public string Language { get; set; } = "zh-CN";

        public string Version { get; set; }

        public string ReleaseDate { get; set; }

        /// <summary>
        /// Read from the runtime on each access; it has no setter.
        /// </summary>
        public bool Is64BitProcess => Environment.Is64BitProcess;

        public string ActivePlugID { get; set; }

        public bool MainWindowActivated { get; set; }

        public Thread BackgroundThread;

        /// <summary>
        /// 是否上传测试数据
        /// </summary>
        public bool IsUploadTestRecord { get; set; }
        /// <summary>
        /// 是否生成result3
        /// </summary>
        public bool IsCreateResult3 { get; set; }
        #region 用于UCF部分窗体通信

        /// <summary>
        /// One shared messenger instance, so all TALRIMEX windows that register with it can exchange
        /// messages.
        /// </summary>
        public Messenger TALRIMEXMessenger = new DevExpress.Mvvm.Messenger();


        #region 网关管理
        /// <summary>
        /// Taken from the same "MAIN" endpoint as ServerIP, but the port is kept as an int here.
        /// FunctionHelper builds its upload URL from MainIP.
        /// </summary>
        public string MainIP { get; set; }
        public int MainPort { get; set; }

        #endregion

        #endregion
    }
}
