using System;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.DeviceCommunication.Model.Model
{
    /// <summary>
    /// Audio input settings; IsMute, Type and EncodeFormat are plain integers whose codes come from
    /// the device.
    /// </summary>
    public class AudioInputModel
    {
        public int IsMute { set; get; }

        public int Type { set; get; }
        public int EncodeFormat { set; get; }
        public int SampleRate { set; get; }
        public int InputGain { set; get; }
        public NoiseReduction NoiseReduction { set; get; }
        public int AudioInputNum { set; get; }
        /// <summary>
        /// AudioInputNum is meant to match the length of AudioInputList; nothing here enforces it,
        /// so check both when reading.
        /// </summary>
        public List<AudioInputListItem> AudioInputList { set; get; }
        public int SerialInputNum { set; get; }
        public List<SerialIInputListItem> SerialIInputList { set; get; }
    }
    /// <summary>
    /// Noise reduction block; Mode and Strength only matter to the device when Enabled is on.
    /// </summary>
    public class NoiseReduction
    {
        public int Enabled { set; get; }
        public int Mode { set; get; }
        public int Strength { set; get; }
    }
    /// <summary>
    /// One audio input channel, keyed by ID; Enabled and Mode apply to that channel only.
    /// </summary>
    public class AudioInputListItem
    {
        public int ID { set; get; }
        public int Enabled { set; get; }
        public int Mode { set; get; }
    }
    /// <summary>
    /// One serial input channel, with the same ID, Enabled and Mode shape as an audio input item.
    /// </summary>
    public class SerialIInputListItem
    {
        public int ID { set; get; }
        public int Enabled { set; get; }
        public int Mode { set; get; }
    }
    /// <summary>
    /// 聚焦区域

    /// </summary>
    public class AreaFocusModel
    {
        /// <summary>
        /// 聚焦矩形框个数
        /// </summary>
        public int Num { get; set; }
        /// <summary>
        /// 聚焦矩形框列表
        /// </summary>
        public List<ZoneValueListItem> ZoneValueList { get; set; }
    }
    /// <summary>
    /// 标准测温参数
    /// </summary>
    public class CalibrationDistanceMode
    {
        /// <summary>
        /// 标准测温参数类型
        /// </summary>
        public int CalType { get; set; }
        /// <summary>
        /// 镜头标准距离
        /// </summary>
        public int StdDistance { get; set; }
    }
    /// <summary>
    /// 温度矫正之文件获取
    /// </summary>
    public class CalibrationFileGetModel
    {
    }
    /// <summary>
    /// 开关状态
    /// </summary>
    public class EchoesTestInfo
    {
        /// <summary>
        /// 回显开关状态
        /// </summary>
        public int Enabled { get; set; }
    }
    /// <summary>
    /// 双温度环境  获得测温参数
    /// </summary>
    public class CalibrationRateMode
    {
        /// <summary>
        /// 环境面积比
        /// </summary>
        public double EnvRate { get; set; }
        /// <summary>
        /// 目标面积比
        /// </summary>
        public double ObjRate { get; set; }
        /// <summary>
        /// 环境在镜头中的比例到温度查表的系数
        /// </summary>
        public double bValue { get; set; }
        /// <summary>
        /// 黑体温度
        /// </summary>
        public double EvnCaliTemp { get; set; }
        /// <summary>
        /// 计算模式
        /// 0：该测温参数通过温度矫正表测量
        /// 1：该测温参数通过距离矫正表获得
        /// </summary>
        public int CaliMode { get; set; }
    }
    /// <summary>
    /// 单温度环境及双温度环境 获得测温参数
    /// </summary>
    public class AnalogEnvironmentRateMode
    {
        /// <summary>
        /// 所设置的比例
        /// </summary>
        public double Rate { get; set; }
    }
    /// <summary>
    /// 曝光参数

    /// </summary>
    public class ExposureInfo
    {
        /// <summary>
        /// 曝光模式。 0=手动，1=自动
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 曝光补偿等级。 Mode=1时生效，0-14
        /// </summary>
        public int CompensationLevel { get; set; }
        /// <summary>
        /// 高亮抑制灵敏度。 Mode=1时生效，范围1-8
        /// </summary>
        public int HLCSensitivity { get; set; }
    
        /// <summary>
        /// 光圈信息。 Mode=0时生效
        /// </summary>
        public IrisInfo IrisInfo { get; set; }
        /// <summary>
        /// 快门值信息。 Mode=0时生效
        /// </summary>
        public ShutterInfo ShutterInfo { get; set; }
        /// <summary>
        /// 增益信息。 Mode=0时生效
        /// </summary>
        public GainInfo GainInfo { get; set; }
        /// <summary>
        /// WDR信息
        /// </summary>
        public WideDynamic WideDynamic { get; set; }
        /// <summary>
        /// 测光信息
        /// </summary>
        public Metering Metering { get; set; }
        /// <summary>
        /// 日夜模式
        /// </summary>
        public DayNight DayNight { get; set; }

    }
    /// <summary>
    /// 光圈信息

    /// </summary>
    public class IrisInfo
    {
        /// <summary>
        /// 当前光圈数值
        /// </summary>
        public int Iris { get; set; }
        /// <summary>
        /// 光圈最小数值
        /// </summary>
        public int MinIris { get; set; }
        /// <summary>
        /// 光圈最大数值
        /// </summary>
        public int MaxIris { get; set; }
    }
    /// <summary>
    /// 快门值信息

    /// </summary>
    public class ShutterInfo
    {
        /// <summary>
        /// 当前快门值
        /// </summary>
        public int Shutter { get; set; }
        /// <summary>
        /// 最小快门值
        /// </summary>
        public int MinShutter { get; set; }
        /// <summary>
        /// 最大快门值
        /// </summary>
        public int MaxShuuter { get; set; }
        /// <summary>
        /// 是否支持低速快门。 0=不支持，1=支持。 当设备不支持慢速快门时，该字段不带
        /// </summary>
        public int IsEnableSlowShutter { get; set; }
        /// <summary>
        /// 最慢的低速快门值，该值以ms为单位。 仅当“IsEnableSlowShutter”=1时生效。
        /// </summary>
        public int SlowestShutter { get; set; }
    }
    /// <summary>
    /// 增益信息

    /// </summary>
    public class GainInfo
    {
        /// <summary>
        /// 当前增益。 关闭，取值为 0。 最小增益≤值≤最大增益。
        /// </summary>
        public int Gain { get; set; }
        /// <summary>
        /// 最小增益
        /// </summary>
        public int MinGain { get; set; }
        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxGain { get; set; }
    }
    /// <summary>
    /// WDR信息

    /// </summary>
    public class WideDynamic
    {
        /// <summary>
        /// WDR模式。 0=关闭 1=DWDR 2=HLC
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 等级。 mode为关闭时不带本字段
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 反光灵敏度。 Mode为DWDR时该字段带，范围30-100
        /// </summary>
        public int OpenSensitivity { get; set; }
        /// <summary>
        /// 非反光灵敏度。 Mode为DWDR时该字段带，范围30-100
        /// </summary>
        public int CloseSensitivity { get; set; }
        /// <summary>
        /// 是否支持抗光晕 mode为DWDR/HLC时返回，0=不支持，1=支持
        /// </summary>
        public int AntiFlicker { get; set; }
    }

    /// <summary>
    /// 测光信息

    /// </summary>
    public class Metering
    {
        /// <summary>
        /// 测光模式。 0=自动，1=区域测光
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 曝光参考亮度(曝光参数生效后图像的平均亮度)。 范围：0~255
        /// </summary>
        public int RefBrightness { get; set; }
        /// <summary>
        /// 测光时间
        /// </summary>
        public int HoldTime { get; set; }
        /// <summary>
        /// 曝光区域。 Mode=1时该字段可用
        /// </summary>
        public Area Area { get; set; }
    }
    /// <summary>
    /// 光区域

    /// </summary>
    public class Area
    {
        /// <summary>
        /// 曝光窗口左上坐标
        /// </summary>
        public TopLeft TopLeft { get; set; }
        /// <summary>
        /// 曝光窗口右下坐标
        /// </summary>
        public BottomRight BottomRight { get; set; }
    }

    /// <summary>
    /// 聚焦区域

    /// </summary>
    public class FocusStatisticsModel
    {
        /// <summary>
        /// 0:自动场景,1:画面区域.
        /// </summary>
        public int Enable { get; set; }
        /// <summary>
        /// 区域中心横坐标
        /// </summary>
        public int Horizontal { get; set; }
        /// <summary>
        /// 区域中心纵坐标
        /// </summary>
        public int Veritical { get; set; }
    }
    /// <summary>
    /// 补光信息
    /// </summary>
    public class LampCtrlInfo
    {
        /// <summary>
        /// 补光功能开关 0=关闭，1=打开
        /// </summary>
        public int Enabled { get; set; }
        /// <summary>
        /// 补光灯类型。 0=自动，1=可见光，2=IR （Enabled=1时有效）
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 补光灯模式。 0=常开，1=自动，2=手动，3=<可见光>智能 （Enabled=1时有效）
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 近光灯亮度。 范围：1-100 （Enabled=1时有效)
        /// </summary>
        public int NearLevel { get; set; }
        /// <summary>
        /// 中光灯亮度。 范围：1-100 （Enabled=1时有效)
        /// </summary>
        public int MiddleLevel { get; set; }
        /// <summary>
        /// 远光灯亮度。 范围：1-100 （Enabled=1时有效)
        /// </summary>
        public int FarLevel { get; set; }
        /// <summary>
        /// 超远光灯亮度。 范围：1-100 （Enabled=1时有效)
        /// </summary>
        public int SuperFarLevel { get; set; }
        /// <summary>
        /// 激光器角度。 范围：0-359 （Enabled=1时有效,0xffffffff表示未知）
        /// </summary>
        public int LaserAngle { get; set; }
    }
    /// <summary>
    /// 测温校准(双温度) 设置获取参数
    /// </summary>
    public class ThermometryCalibrationDoubleEnvMode
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        public ulong Device { get; set; }
        /// <summary>
        /// 模式 取值为0  不用
        /// </summary>
        public ulong Mode { get; set; }
        /// <summary>
        /// 参数 取值为0
        /// </summary>
        public ulong Parameter { get; set; }
        /// <summary>
        /// 平均次数
        /// </summary>
        public ulong AverageNum { get; set; }
        /// <summary>
        /// 基准环境温度
        /// </summary>
        public float Environment { get; set; }
        /// <summary>
        /// 校准温度值，使用温度1来校准
        /// </summary>
        public float Calibration { get; set; }
        /// <summary>
        /// 校准距离
        /// </summary>
        public ulong Distance { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public int ResultCode { get; set; }
    }
    /// <summary>
    /// 测温校准状态
    /// </summary>
    public class CalibrationDoubleEnvStateMode
    {
        /// <summary>
        /// 错误码
        /// </summary>
        public ulong ResultCode { get; set; }
    }
    /// <summary>
    /// 设置测温灵敏度和平均次数
    /// </summary>
    public class ThermometryEmissivityAndAverageNum
    {
        /// <summary>
        /// 发射率(0~1.0000可选)
        /// </summary>
        public float Emissivity { get; set; }
        /// <summary>
        /// 平均次数
        /// </summary>
        public ulong AverageNum { get; set; }

        /// <summary>
        /// Calibration temperature sent alongside emissivity and averaging.
        /// </summary>
        public float Calibration { get; set; }

        public ulong FilterMode { get; set; }

        public ulong FilterInterval { get; set; }

        /// <summary>
        /// Parameter version as reported or expected by the device; ulong, so it can never be
        /// negative.
        /// </summary>
        public ulong ParamVer { get; set; }
    }
    /// <summary>
    /// 测温校准(带返回失败点个数和超过最大失败点个数的点坐标)
    /// </summary>
    public class ThermometryCalibrationFailPoint
    {
        /// <summary>
        /// 失败点个数
        /// </summary>
        public ulong Num { get; set; }
        /// <summary>
        /// 最大长度为512,超过512返回0
        /// </summary>
        public string FailList { get; set; }
    }

    /// <summary>
    /// Carries no fields; it exists so a call that needs no payload still has a model type.
    /// </summary>
    public class ThermometryOpeninterfaceMode
    {
    }

    /// <summary>
    /// Verification request and reply; Device, Mode and Parameter mirror the calibration models,
    /// and ResultCode holds the device's result.
    /// </summary>
    public class ThermometryVerification
    {
        public ulong Device { get; set; }

        public ulong Mode { get; set; }

        public ulong Parameter { get; set; }

        public float Environment { get; set; }

        public ulong ResultCode { get; set; }
    }
    /// <summary>
    /// 计算测温
    /// </summary>
    public class ThermometryTemperature
    {
        /// <summary>
        /// 数据类型  取值为 0
        /// </summary>
        public ulong ValueType { get; set; }
        /// <summary>
        /// 目标温度
        /// </summary>
        public float ObjTemp { get; set; }
        /// <summary>
        /// 环境温度
        /// </summary>
        public float EnvTemp { get; set; }
        /// <summary>
        /// 数量  读取区域个数
        /// </summary>
        public ulong Num { get; set; }
        /// <summary>
        /// 校正数据
        /// </summary>
        public string CalibrationList { get; set; }
    }
    /// <summary>
    /// 温度补偿(偏移)
    /// </summary>
    public class ThermometryOffsetMode
    {
        /// <summary>
        /// 矩形框校准数量
        /// </summary>
        public int Num { get; set; }
        /// <summary>
        ///测温点矩形框列表
        /// </summary>
        public string CalibrationList { get; set; }
    }
    /// <summary>
    /// 设置测温参数
    /// </summary>
    public class ThermometrySetCalibrationMode
    {
        /// <summary>
        /// Device, Mode and Distance are int here but ulong in ThermometryCalibrationDoubleEnvMode,
        /// so values moved between the two need conversion.
        /// </summary>
        public int Device { get; set; }

        public int Mode { get; set; }
        /// <summary>
        /// 距离和比例时是距离值，其他时都是0
        /// </summary>
        public int Parameter { get; set; }
        /// <summary>
        /// 0代表目光镜头参数，1代表红外镜头参数，遵循以下调用顺序时，可以是0,1,0,1;或者是0,0,1,1;但不能是0,1,1,1
        /// </summary>
        public int AverageNum { get; set; }
        /// <summary>
        /// 环境温度
        /// </summary>
        public double Environment { get; set; }
        /// <summary>
        /// 距离0时单温度校准、双温度校准时代表目标温度，非0时分别代表目标温度，环境温度，比例
        /// </summary>
        public double Calibration { get; set; }

        /// <summary>
        /// Calibration distance; per the Calibration comment, 0 selects single or double
        /// temperature calibration and non-zero changes what Calibration means.
        /// </summary>
        public int Distance { get; set; }

        /// <summary>
        /// Result code the device returns for this request.
        /// </summary>
        public int ResultCode { get; set; }
    }
    /// <summary>
    /// 温度校准状态
    /// </summary>
    public class CalibrationStateMode
    {
        /// <summary>
        /// 0表示暂未校准； 1表示校准中； 2表示校准结束
        /// </summary>
        public int State { get; set; }
    }
    /// <summary>
    /// 读取与设置发射率
    /// </summary>
    public class ThermometryEmissivityMode
    {
        /// <summary>
        /// 发射率(0~1.0000可选)
        /// </summary>
        public double Emissivity { get; set; }
    }
    /// <summary>
    /// Basic sensor information; both fields are integer codes from the device.
    /// </summary>
    public class ThermometryBaseInfoMode
    {
        public int SensorType { get; set; }

        public int SpecificName { get; set; }
    }
    /// <summary>
    /// Empty payload type for a call that sends no parameters.
    /// </summary>
    public class ThermometryProbMode
    {
    }
    /// <summary>
    /// Empty payload type for the reboot call.
    /// </summary>
    public class ThermometryRebootMode
    {
    }
    /// <summary>
    /// LED control; IsOpen switches it and Interval sets its timing, in units the device defines.
    /// </summary>
    public class ThermometryLEDMode
    {
        public int IsOpen { get; set; }

        public int Interval { get; set; }
    }
    /// <summary>
    /// Equipment details; all but Valid and Distance are text values reported by the device.
    /// </summary>
    public class ThermometryEquipMode
    {
        public string Version { get; set; }

        public string BoardType { get; set; }

        public string SensorType { get; set; }

        public string Temperaturer { get; set; }

        public int Valid { get; set; }

        public int Distance { get; set; }
    }
    /// <summary>
    /// wdr曝光参数

    /// </summary>
    public class ExposureWDRInfoModel
    {
        /// <summary>
        /// 曝光模式

        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 曝光补偿

        /// </summary>
        public int ExpCompensate { get; set; }
        /// <summary>
        /// 自定义光圈

        /// </summary>
        public int Iris { get; set; }
        /// <summary>
        /// 自定义快门

        /// </summary>
        public int Shutter { get; set; }
        /// <summary>
        /// 自定义增益

        /// </summary>
        public int Gain { get; set; }
        /// <summary>
        /// 自定义曝光参数

        /// </summary>
        public CustomExposure CustomExposure { get; set; }
        /// <summary>
        /// 慢快门参数

        /// </summary>
        public SlowShutter SlowShutter { get; set; }
        /// <summary>
        /// WDR

        /// </summary>
        public WDR WDR { get; set; }
        /// <summary>
        /// 测光

        /// </summary>
        public Metering Metering { get; set; }
        /// <summary>
        /// 日夜切换

        /// </summary>
        public DayNight DayNight { get; set; }
    }
}
