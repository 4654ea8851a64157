/*
 * Hosts a set of named output windows and fills them from communication ports and from messenger
 * messages, passing all display work to CustomOutputControl. Each Create method first prepares the
 * window named after the port, clearing it if it exists and creating it otherwise. It then asks
 * PortFactory for the port, handing over PortInfoOutput and ClearFunc so the port can write to and
 * clear that window. Port text has its line endings normalized and, when ConfoundThePortString is
 * set, its longer words masked. SetMessengerConfig subscribes four handlers to the data-center
 * messenger, and Dispose removes the subscriptions made with this control as recipient.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.ATSProject.Common.Port;
using Torrolor.LANVATRA.Common.Port;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.PluginModels;
using DevExpress.Mvvm;

namespace Torrolor.LANVATRA.Frame.PluginControls
{
    /// <summary>
    /// ATSOutputControl.xaml 的交互逻辑
    /// </summary>
    public partial class ATSOutputControl : UserControl, IUCFControl, IDisposable
    {
        /// <summary>
        /// 机芯ID
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// 是否混淆输出信息
        /// </summary>
        public bool ConfoundThePortString { get; set; }

        /// <summary>
        /// 是否是智能模式
        /// </summary>
        public bool SmootherMode
        {
            get
            {
                // Holds no state of its own: reads and writes go straight to CustomOutputControl.
                return CustomOutputControl.SmootherMode;
            }
            set
            {
                CustomOutputControl.SmootherMode = value;
            }
        }

        public ATSOutputControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 创建一个Telnet
        /// </summary>
        public IDllATSPort CreateTelnel(string host, int port, string name)
        {
            // The window must be ready before the port exists, because the callbacks given to the
            // factory write to and clear the window with this same name.
            GetControl(name);
            return PortFactory.CreateTelne(host, port, name, PortInfoOutput, ClearFunc);
        }

        /// <summary>
        /// 创建一个SSH
        /// </summary>
        public IDllATSPort CreateSsh(string host, int port, string name, string username, string password)
        {
            GetControl(name);
            return PortFactory.CreateSsh(host, port, name, username, password, PortInfoOutput, ClearFunc);
        }

        /// <summary>
        /// 创建一个串口,并且使用字符串模式
        /// </summary>
        public IDllATSPort CreateStringSerial(PortParam portParam)
        {
            // Serial windows are keyed by the Comport value, so a second port on the same Comport
            // shares and clears that window.
            GetControl(portParam.Comport);
            return PortFactory.CreateStringSerial(portParam, PortInfoOutput, ClearFunc);
        }

        /// <summary>
        /// 创建一个串口,并且使用字节模式
        /// </summary>
        public IDllATSPort CreateBitDataSerial(PortParam portParam)
        {
            GetControl(portParam.Comport);
            // ASCII is the default here; the overload below lets the caller pick the encoding.
            return PortFactory.CreateBitDataSerial(portParam, PortInfoOutput, ClearFunc, Encoding.ASCII);
        }

        /// <summary>
        /// 创建一个串口,并且使用字节模式
        /// </summary>
        public IDllATSPort CreateBitDataSerial(PortParam portParam, Encoding encoding)
        {
            GetControl(portParam.Comport);
            return PortFactory.CreateBitDataSerial(portParam, PortInfoOutput, ClearFunc, encoding);
        }

        private void GetControl(string name)
        {
            // Reusing an existing name clears its old text instead of adding a second window, so a
            // recreated port starts on an empty window.
            if (CustomOutputControl.CheckName(name))
            {
                CustomOutputControl.Clear(name);
            }
            else
            {
                CustomOutputControl.CreateWindow(name);
            }
        }

        private void PortInfoOutput(string name, string info)
        {
            // The order of the two replacements matters: "x\r\n\ry" becomes "x\n\ry" and then
            // "x\ny". A lone "\r" is left as it is.
            info = info.Replace("\r\n", "\n").Replace("\n\r", "\n");
            // Masking applies only to text arriving from ports; the public OutputToWindow methods
            // and messenger messages are shown unmasked.
            if (ConfoundThePortString)
            {
                info = ConfoundTheString(info);
            }
            CustomOutputControl.OutputToWindow(name, info, OutputColorType.None);
        }

        /// <summary>
        /// 输出信息到UI
        /// </summary>
        private void Output(string name, string info)
        {
            CustomOutputControl.OutputToWindow(name, info, OutputColorType.None);
        }

        /// <summary>
        /// 清除函数
        /// </summary>
        /// <param name="name"></param>
        private void ClearFunc(string name)
        {
            CustomOutputControl.Clear(name);
        }

        public bool CheckName(string name)
        {
            return CustomOutputControl.CheckName(name);
        }

        public void SetItemVisibility(string name, Visibility visibility)
        {
            CustomOutputControl.SetItemVisibility(name, visibility);
        }

        public void OutputToWindow(string name, string text, OutputColorType ct = OutputColorType.None)
        {
            CustomOutputControl.OutputToWindow(name, text, ct);
        }

        public void CreateWindow(string name)
        {
            CustomOutputControl.CreateWindow(name);
        }

        public void DeleteWindow(string name)
        {
            CustomOutputControl.DeleteWindow(name);
        }

        public void Clear(string name)
        {
            CustomOutputControl.Clear(name);
        }

        public void OutputToSystem(string text, OutputColorType ct)
        {
            CustomOutputControl.OutputToSystem(text, ct);
        }

        public void OutputToRun(string text, OutputColorType ct = OutputColorType.None)
        {
            CustomOutputControl.OutputToRun(text, ct);
        }

        public void SetMessengerConfig(string magnetID)
        {
            // Each handler is registered under a token built from the magnetID argument, not the
            // MagnetID property. The method groups resolve to the AtsOutputModel overloads below,
            // not the string overloads above.
            DataCenterContext.Instance.TALRIMEXMessenger.Register<AtsOutputModel>(this, MessengerKeyWord.Output2WindowKeyWord(magnetID), OutputToWindow);
            DataCenterContext.Instance.TALRIMEXMessenger.Register<AtsOutputModel>(this, MessengerKeyWord.Output2SystemKeyWord(magnetID), OutputToSystem);
            DataCenterContext.Instance.TALRIMEXMessenger.Register<AtsOutputModel>(this, MessengerKeyWord.Output2RunKeyWord(magnetID), OutputToRun);
            DataCenterContext.Instance.TALRIMEXMessenger.Register<AtsOutputModel>(this, MessengerKeyWord.OutputWindowClearKeyWord(magnetID), Clear);
        }

        public void OutputToWindow(AtsOutputModel atsOutputModel)
        {
            CustomOutputControl.OutputToWindow(atsOutputModel.WindowsName, atsOutputModel.Message, atsOutputModel.OutputColor);
        }

        public void OutputToSystem(AtsOutputModel atsOutputMode)
        {
            CustomOutputControl.OutputToSystem(atsOutputMode.Message, atsOutputMode.OutputColor);
        }

        public void OutputToRun(AtsOutputModel atsOutputMode)
        {
            CustomOutputControl.OutputToRun(atsOutputMode.Message, atsOutputMode.OutputColor);
        }

        public void Clear(AtsOutputModel atsOutputMode)
        {
            CustomOutputControl.Clear(atsOutputMode.WindowsName);
        }

        public void Dispose()
        {
            // Removes the messenger registrations made with this control as recipient, so a
            // disposed control stops receiving output messages.
            DataCenterContext.Instance.TALRIMEXMessenger.Unregister(this);
        }

        private string ConfoundTheString(string input)
        {
            // Words of three or more word characters (letters, digits, underscore) keep their
            // first and last character and have the rest masked. For example, "Hello ab 12345"
            // becomes "H***o ab 1***5".
            Regex reg = new Regex(@"\w{3,}");
            StringBuilder sbInput = new StringBuilder(input);
            foreach (Match match in reg.Matches(input))
            {
                StringBuilder sb = new StringBuilder(match.Value);
                // Only interior positions are touched, so a three-character match such as "abc"
                // becomes "a*c".
                for (int i = 1; i < sb.Length - 1; i++)
                {
                    sb[i] = '*';
                }
                // Replace is limited to this match's own span, and the masked text keeps the same
                // length, so the positions of later matches stay valid.
                sbInput = sbInput.Replace(match.Value, sb.ToString(), match.Index, match.Length);
            }
            return sbInput.ToString();
        }
    }
}
