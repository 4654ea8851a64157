using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.VELNEVIO.PortWrapper;
using VELNEVIO.ATSProject.Common.Port;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 被测板卡（UUT）：地址、条码、设备接口、端口创建方法及本次测试结果
    /// </summary>
    public class CBoard
    {
        public int UUTId { get; set; }

        /// <summary>
        /// 设备接口
        /// </summary>
        public IIPCDevice IPC { get; set; }

        public string IPAddress { get; set; }

        public string MAC { get; set; }

        /// <summary>
        /// 完整条码（序列号）
        /// </summary>
        public string FullBarcode { get; set; }

        /// <summary>
        /// 当前测试项名称
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// 测试结果：任一测试项失败后为 false
        /// </summary>
        public bool TestResult { get; set; } = true;

        /// <summary>
        /// 失败原因（第一次失败的原因）
        /// </summary>
        public string TestFailReason { get; set; } = string.Empty;

        /// <summary>
        /// 是否需要进行软件版本更新
        /// </summary>
        public bool IsNeedSoftwareUpdate { get; set; } = true;

        /// <summary>
        /// telnet端口
        /// </summary>
        public IDllATSPort m_TelnetPort;

        /// <summary>
        /// 端口创建方法（由平台的 GlobalFunction 给出）
        /// </summary>
        public Func<string, int, string, IDllATSPort> CreateTelnel { get; set; }
        public Func<PortParam, IDllATSPort> CreateStringSerial { get; set; }
        public Func<PortParam, IDllATSPort> CreateBitDataSerial { get; set; }

        /// <summary>
        /// 测试开始前复位本次测试的结果
        /// </summary>
        public virtual void VariableInit()
        {
            // IsNeedSoftwareUpdate, the IPC device and the ports are not reset here, so they carry
            // over from one test run to the next.
            TestResult = true;
            TestFailReason = string.Empty;
            TestName = string.Empty;
        }

        /// <summary>
        /// 失败处理：结果置为失败，记下第一次失败的原因，返回 false（测试项的返回值）
        /// </summary>
        public virtual bool DealAfterFail(string reason)
        {
            TestResult = false;
            // Only the first non-empty reason is kept. A null or empty reason leaves the slot free
            // for the next failure.
            if (string.IsNullOrEmpty(TestFailReason))
                TestFailReason = reason;
            // Always false, so a test item can end with return DealAfterFail(reason).
            return false;
        }
    }
}
