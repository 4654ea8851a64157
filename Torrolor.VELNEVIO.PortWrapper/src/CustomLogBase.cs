/*
 * Writes log text and bytes to one file and flushes after every write. A subclass constructor must
 * call Init, which creates the directory, creates or truncates the file named directory plus name
 * plus ".log", and writes the optional header. Until Init runs the stream is null, so every write
 * fails. The line writers append a newline and pass the result to the WriteLog overloads, which
 * encode strings as UTF-8. PortLog adds a "type-" prefix to the file name before calling Init.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Torrolor.VELNEVIO.PortWrapper
{
    /// <summary>
    /// 自定义日志
    /// </summary>
    public abstract class CustomLogBase
    {
        private long lMaxSize = 4000000;
        private int iCount = 0;
        /// <summary>
        /// Header text that Init writes once, right after the file is created; null or empty means
        /// no header.
        /// </summary>
        private string _header;
        private string _path;
        /// <summary>
        /// 日志路径
        /// </summary>
        public string _Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }
        /// <summary>
        /// Opened by Init and shared by every write. Close closes it but leaves the reference set,
        /// so a write after Close reaches a closed FileStream and throws.
        /// </summary>
        private FileStream stream;

        /// <summary>
        /// 创建日志的构造函数
        /// </summary>
        protected CustomLogBase()
        {
        }

        /// <summary>
        /// 当日志文件超过一定大小的时候需要创建新的日志文件
        /// </summary>
        /// <param name="path">日志文件路径,不带后缀名</param>
        /// <returns>创建的文件名</returns>
        private string ChangeFileSize(string path)
        {
            if (System.IO.File.Exists(path+".log"))
            {                
                System.IO.FileInfo fi = new System.IO.FileInfo(path+".log");
                if (fi.Length > lMaxSize)
                {
                    iCount++;                    
                    return _path+iCount.ToString();
                    
                }
            }
            return path;
        }

        /// <summary>
        /// 关闭创建的日志
        /// </summary>
        public void Close()
        {
            if (stream != null)
            {
                stream.Close();
            }
        }

        /// <summary>
        /// 初始化通讯日志
        /// </summary>
        /// <param name="filePath">日志文件存储目录</param>
        /// <param name="fileName">日志的文件名称</param>
        /// <param name="header">日志文件的头文件</param>
        protected virtual void Init(string filePath, string fileName, string header)
        {
            // _Path first holds the bare directory for the existence check and is then overwritten
            // with the full file path. Directory and name are joined by plain concatenation, so
            // the directory needs a trailing separator: "logs\" and "COM-x" give "logs\COM-x.log".
            _Path = filePath;
            _header = header;
            if (!System.IO.Directory.Exists(_path))
            {
                System.IO.Directory.CreateDirectory(_path);
            }
            _Path = _Path + fileName + ".log";
            // Create truncates an existing file, so the log starts empty each time it is
            // initialised.
            stream = System.IO.File.Create(_Path);
            if (!string.IsNullOrEmpty(_header))
            {
                WriteLog(_header);
            }
        }

        /// <summary>
        /// 写入字节流
        /// </summary>
        /// <param name="Message">字节流</param>
        public virtual void WriteLog(byte[] Message)
        {
            stream.Write(Message, 0, Message.Length);
            // Flushing after each write puts every entry on disk at once instead of leaving it in
            // the stream buffer.
            stream.Flush();
        }

        /// <summary>
        /// 写入字符串
        /// </summary>
        /// <param name="Message">字符串</param>
        public virtual void WriteLog(string Message)
        {
            byte[] byteMessage = System.Text.Encoding.UTF8.GetBytes(Message);
            stream.Write(byteMessage, 0, byteMessage.Length);
            stream.Flush();
        }

        /// <summary>
        /// 写入一行日志文件
        /// </summary>
        /// <param name="Message">字符串</param>
        public virtual void WriteLogLine(string Message)
        {
            WriteLog(Message + Environment.NewLine);
        }

        /// <summary>
        /// 写入一行日志文件
        /// </summary>
        /// <param name="Message">字节流</param>
        public virtual void WriteLogLine(byte[] Message)
        {
            // Builds one array of the message bytes followed by the UTF-8 newline, so the line
            // goes out in a single write; 5 message bytes and a two-byte newline give a 7-byte
            // array.
            byte[] endTag = System.Text.Encoding.UTF8.GetBytes(Environment.NewLine);
            byte[] lineMessage = new byte[Message.Length + endTag.Length];
            Array.Copy(Message, lineMessage, Message.Length);
            Array.Copy(endTag, 0, lineMessage, Message.Length, endTag.Length);
            WriteLog(lineMessage);
        }
    }

    /// <summary>
    /// 端口日志
    /// </summary>
    public class PortLog : CustomLogBase
    {
       
        /// <summary>
        /// 创建端口日志(不加入日志头)
        /// </summary>
        /// <param name="fileName">日志文件名</param>
        /// <param name="type">端口类型</param>
        /// <param name="path">日志路径</param>
        public PortLog(string fileName, string type, string path)
            : this(fileName, type, string.Empty, path)
        {
        }

        /// <summary>
        /// 创建端口日志(加入日志头)
        /// </summary>
        /// <param name="fileName">日志文件名</param>
        /// <param name="type">端口类型</param>
        /// <param name="header">日志文件的头文件</param>
        /// <param name="path">日志路径</param>
        public PortLog(string fileName, string type, string header, string path)
        {
            // The port type becomes a prefix, so type "COM" and name "x" give a file named
            // "COM-x.log" in the given directory.
            fileName = type + "-" + fileName;
            this.Init(path, fileName, header);
        }

    }
}
