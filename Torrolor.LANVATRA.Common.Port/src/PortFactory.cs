/*
 * Collects static creation methods that all return IDllATSPort, chosen by transport and by where
 * output goes. Methods taking IDllPlatUI hand off to DllATSPortFactory. The Winforms, WPF and
 * callback methods construct TelnetWrapper, SerialPortWrapper, DataSerialPortWrapper or SshWrapper
 * directly. The BitData variants yield DataSerialPortWrapper, which sends and receives byte arrays
 * and decodes replies itself.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using VELNEVIO.ATSProject.Common.Port;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;
using VELNEVIO.ATSProject.TPS;

namespace Torrolor.LANVATRA.Common.Port
{
    public static class PortFactory
    {
        /// <summary>
        /// Passes isLOG false; the overload below lets the caller choose.
        /// </summary>
        public static IDllATSPort CreateATSTelnet(string host, int port, string name, IDllPlatUI iPlatUI)
        {
            return DllATSPortFactory.CreateTelnet(host, port, name, iPlatUI, false);
        }

        public static IDllATSPort CreateATSTelnet(string host, int port, string name, IDllPlatUI iPlatUI,bool isLOG)
        {
            return DllATSPortFactory.CreateTelnet(host, port, name, iPlatUI, isLOG);
        }

        public static IDllATSPort CreateATSSerial(PortParam portparam, IDllPlatUI iPlatUI)
        {
            // isLOG is false here, as in the telnet overload.
            return DllATSPortFactory.CreateSerial(portparam, iPlatUI, false);
        }
        public static IDllATSPort CreateATSSerial(PortParam portparam, IDllPlatUI iPlatUI,bool isLOG)
        {
            return DllATSPortFactory.CreateSerial(portparam, iPlatUI, isLOG);
        }
        public static IDllATSPort CreateWinformTelnet(string host, int port, string name, System.Windows.Forms.TextBox control)
        {
            return new TelnetWrapper(host, port, name, control);
        }

        public static IDllATSPort CreateWinformStringSerial(PortParam portparam, System.Windows.Forms.TextBox control)
        {
            return new SerialPortWrapper(portparam, control);
        }

        /// <summary>
        /// Decodes with the system default encoding; the four-argument CreateBitDataSerial can
        /// choose another.
        /// </summary>
        public static IDllATSPort CreateWinformBitDataSerial(PortParam portparam, System.Windows.Forms.TextBox control)
        {
            return new DataSerialPortWrapper(portparam, control);
        }


        public static IDllATSPort CreateWPFTelne(string host, int port, string name, System.Windows.Controls.TextBox control, Dispatcher mainDispatcher)
        {
            return new TelnetWrapper(host, port, name, control, mainDispatcher);
        }

        public static IDllATSPort CreateWPFStringSerial(PortParam portparam, System.Windows.Controls.TextBox control, Dispatcher mainDispatcher)
        {
            return new SerialPortWrapper(portparam, control, mainDispatcher);
        }

        public static IDllATSPort CreateWPFBitDataSerial(PortParam portparam, System.Windows.Controls.TextBox control, Dispatcher mainDispatcher)
        {
            // DataSerialPortWrapper posts appends and clears to the control through
            // mainDispatcher, so it must be the control's own dispatcher.
            return new DataSerialPortWrapper(portparam, control, mainDispatcher);
        }

        public static IDllATSPort CreateTelne(string host, int port, string name, Action<string, string> output, Action<string> clear)
        {
            return new TelnetWrapper(host, port, name, output, clear);
        }

        public static IDllATSPort CreateStringSerial(PortParam portparam, Action<string, string> output, Action<string> clear)
        {
            return new SerialPortWrapper(portparam, output, clear);
        }

        public static IDllATSPort CreateBitDataSerial(PortParam portparam, Action<string, string> output, Action<string> clear)
        {
            // DataSerialPortWrapper calls output with the port name and text on the thread
            // producing the text, and starts clear asynchronously with the port name.
            return new DataSerialPortWrapper(portparam, output, clear);
        }

        public static IDllATSPort CreateBitDataSerial(PortParam portparam, Action<string, string> output, Action<string> clear, Encoding encoding)
        {
            // The encoding is used both to send commands and to decode the received bytes.
            return new DataSerialPortWrapper(portparam, output, clear, encoding);
        }

        public static IDllATSPort CreateSsh(string host, int port, string name, string username, string password, Action<string, string> output, Action<string> clear)
        {
            // username and password are passed unchanged to SshWrapper.
            return new SshWrapper(host, port, name, username, password, output, clear);
        }

    }
}
