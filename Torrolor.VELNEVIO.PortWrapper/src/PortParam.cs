/*
 * Carries serial port settings to SerialPortWrapper, which reads each property once in
 * InitializePort. There, a zero or null in most fields means "use the built-in default" rather
 * than a literal setting.
 */
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace Torrolor.VELNEVIO.PortWrapper
{
    /// <summary>
    /// Being a struct, an instance handed to SerialPortWrapper is copied, so later changes to the
    /// caller's instance do not reach the port.
    /// </summary>
    public struct PortParam
    {
        /// <summary>
        /// 端口号(COMx)
        /// </summary>
        private string comport;
        /// <summary>
        /// Null or empty makes InitializePort open COM1.
        /// </summary>
        public string Comport
        {
            get { return comport; }
            set { comport = value; }
        }

        /// <summary>
        /// 波特率
        /// </summary>
        private int bautRate;
        /// <summary>
        /// Zero makes InitializePort use 9600.
        /// </summary>
        public int BautRate
        {
            get { return bautRate; }
            set { bautRate = value; }
        }

        /// <summary>
        /// 传输的字节大小
        /// </summary>
        private byte byteSize;
        /// <summary>
        /// Zero means 8 data bits.
        /// </summary>
        public byte ByteSize
        {
            get { return byteSize; }
            set { byteSize = value; }
        }

        /// <summary>
        /// 奇偶校验方式
        /// </summary>
        private Parity parity;
        /// <summary>
        /// Applied as is; the default value is Parity.None.
        /// </summary>
        public Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        /// <summary>
        /// 停止位
        /// </summary>
        private StopBits stopbits;
        /// <summary>
        /// Zero is StopBits.None, which InitializePort treats as unset and replaces with
        /// StopBits.One, so None itself cannot be chosen through this struct.
        /// </summary>
        public StopBits Stopbits
        {
            get { return stopbits; }
            set { stopbits = value; }
        }

        /// <summary>
        /// 流控制
        /// </summary>
        private Handshake handshake;
        public Handshake Handshake
        {
            get { return handshake; }
            set { handshake = value; }
        }

        /// <summary>
        /// 启用Dtr管脚
        /// </summary>
        private bool dtrEnable;
        public bool DtrEnable
        {
            get { return dtrEnable; }
            set { dtrEnable = value; }
        }

        /// <summary>
        /// 启用Rts管脚
        /// </summary>
        private bool rtsEnable;
        public bool RtsEnable
        {
            get { return rtsEnable; }
            set { rtsEnable = value; }
        }

        /// <summary>
        /// 读取缓冲区大小
        /// </summary>
        private int readBufferSize;
        /// <summary>
        /// Zero means an 8192-byte buffer; WriteBufferSize follows the same rule.
        /// </summary>
        public int ReadBufferSize
        {
            get { return readBufferSize; }
            set { readBufferSize = value; }
        }

        /// <summary>
        /// 写缓冲区大小
        /// </summary>
        private int writeBufferSize;
        public int WriteBufferSize
        {
            get { return writeBufferSize; }
            set { writeBufferSize = value; }
        }

        /// <summary>
        /// 无效字节替换字符
        /// </summary>
        private byte parityReplace;
        /// <summary>
        /// Zero is treated as unset and replaced by the wrapper's fixed substitute, so a zero byte
        /// cannot be chosen here.
        /// </summary>
        public byte ParityReplace
        {
            get { return parityReplace; }
            set { parityReplace = value; }
        }

        /// <summary>
        /// 丢弃空字符
        /// </summary>
        private bool discardNull;

        public bool DiscardNull
        {
            get { return discardNull; }
            set { discardNull = value; }
        }

        /// <summary>
        /// 写操作超时时间(毫秒)
        /// </summary>
        private int writeTimeout;
        /// <summary>
        /// Zero means 500 ms.
        /// </summary>
        public int WriteTimeout
        {
            get { return writeTimeout; }
            set { writeTimeout = value; }
        }

        /// <summary>
        /// 读操作超时时间(毫秒)
        /// </summary>
        private int readTimeout;
        /// <summary>
        /// Zero means -1, a read wait with no limit.
        /// </summary>
        public int ReadTimeout
        {
            get { return readTimeout; }
            set { readTimeout = value; }
        }

        /// <summary>
        /// 读写数据的编码
        /// </summary>
        private Encoding encoding;
        /// <summary>
        /// Null means ASCII.
        /// </summary>
        public Encoding Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }
    }
}
