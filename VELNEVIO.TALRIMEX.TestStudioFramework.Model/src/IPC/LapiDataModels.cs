using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 设备详细信息（/LAPI/V1.0/System/DeviceInfo）
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// 原型机名称
        /// </summary>
        public string PrototypeName { set; get; }

        /// <summary>
        /// 设备名称（型号）
        /// </summary>
        public string DeviceName { set; get; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string FirmwareVersion { set; get; }

        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber { set; get; }
    }

    /// <summary>
    /// 设备运行信息（/LAPI/V1.0/System/DeviceRunInfo）
    /// </summary>
    public class RunTimeInfo
    {
        /// <summary>
        /// 运行时长（秒）
        /// </summary>
        public long RunTime { set; get; }
    }

    /// <summary>
    /// 设备时区信息
    /// </summary>
    public class TimeInfo
    {
        /// <summary>
        /// 时区
        /// </summary>
        public int TimeZone { set; get; }
    }

    /// <summary>
    /// 设备时间配置（/LAPI/V1.0/System/Time）
    /// </summary>
    public class TimeCfgInfo
    {
        /// <summary>
        /// 时区
        /// </summary>
        public int TimeZone { set; get; }

        /// <summary>
        /// 设备时间（UTC秒）
        /// </summary>
        public long DeviceTime { set; get; }
    }

    /// <summary>
    /// 补光灯模式（/LAPI/V1.0/System/Customized/Peripheral/Light）
    /// </summary>
    public class LightModeInfo
    {
        /// <summary>
        /// 灯光模式
        /// </summary>
        public int LightMode { set; get; }
    }

    /// <summary>
    /// 补光灯能力（/LAPI/V1.0/System/Customized/Peripheral/Capabilities）
    /// </summary>
    public class LightModeCap
    {
        /// <summary>
        /// 支持的灯光模式
        /// </summary>
        public List<int> LightModeList { set; get; }
    }

    /// <summary>
    /// 云服务配置
    /// </summary>
    public class LyCloudData
    {
        /// <summary>
        /// 0：关闭，1：开启
        /// </summary>
        public int Enable { set; get; }
    }

    /// <summary>
    /// ICR切换：0 夜（滤光片移出），1 日
    /// </summary>
    public class ICRInfo
    {
        public int Enable { set; get; }
    }

    /// <summary>
    /// 人形检测告警间隔
    /// </summary>
    public class AlarmInterval
    {
        /// <summary>
        /// 间隔（秒）
        /// </summary>
        public int Interval { set; get; }
    }

    /// <summary>
    /// WiFi连接状态
    /// </summary>
    public class WiFiLinkStatus
    {
        /// <summary>
        /// 连接状态
        /// </summary>
        public int LinkStatus { set; get; }
    }

    /// <summary>
    /// 云台控制命令（命令字及三个参数）
    /// </summary>
    public class PTZCommandInfo
    {
        public int PTZCmd { set; get; }
        public int Para1 { set; get; }
        public int Para2 { set; get; }
        public int Para3 { set; get; }
    }

    /// <summary>
    /// 人形检测规则
    /// </summary>
    public class HumanShapDetectionRuleInfo
    {
        /// <summary>
        /// 0：关闭，1：开启
        /// </summary>
        public int Enable { set; get; }

        /// <summary>
        /// 灵敏度
        /// </summary>
        public int Sensitivity { set; get; }
    }

    /// <summary>
    /// SD卡状态（StatusID 20 为正常）
    /// </summary>
    public class SDStatus
    {
        public int StatusID { set; get; }

        public SDStatusParam StatusParam { set; get; }
    }

    public class SDStatusParam
    {
        public int SDStatus { set; get; }
    }

    /// <summary>
    /// SD卡读写测试结果
    /// </summary>
    public class SDCardTestInfo
    {
        /// <summary>
        /// 测试结果
        /// </summary>
        public int Result { set; get; }
    }

    /// <summary>
    /// 告警输入/输出开关状态
    /// </summary>
    public class InputSwitchStatusList
    {
        public int Num { set; get; }

        public List<InputSwitchStatus> StatusList { set; get; }
    }

    public class InputSwitchStatus
    {
        public int ID { set; get; }
        public int Status { set; get; }
    }

    /// <summary>
    /// 指示灯控制
    /// </summary>
    public class LedCtrlInfo
    {
        /// <summary>
        /// 0：关，1：开
        /// </summary>
        public int Enable { set; get; }
    }

    /// <summary>
    /// 系统模式
    /// </summary>
    public class SystemMode
    {
        public int Mode { set; get; }
    }

    /// <summary>
    /// 测试模式
    /// </summary>
    public class TestModeInfo
    {
        /// <summary>
        /// 0：关闭，1：开启
        /// </summary>
        public int Enable { set; get; }
    }

    /// <summary>
    /// 4G网络状态
    /// </summary>
    public class Net4GStatusInfo
    {
        /// <summary>
        /// 连接状态
        /// </summary>
        public int LinkStatus { set; get; }

        /// <summary>
        /// 信号强度
        /// </summary>
        public int Signal { set; get; }
    }

    /// <summary>
    /// 光学尺寸：0 定制开光光学信息，1 全景光学信息
    /// </summary>
    public class CustomerZoom
    {
        public int ShowZoom { set; get; }
    }

    /// <summary>
    /// 恢复出厂并选择是否重启
    /// </summary>
    public class FactoryResetInfoAndReboot
    {
        /// <summary>
        /// 恢复出厂设置方式
        /// </summary>
        public int Mode { set; get; }

        /// <summary>
        /// 0：不重启，1：重启
        /// </summary>
        public int Reboot { set; get; }
    }
}
