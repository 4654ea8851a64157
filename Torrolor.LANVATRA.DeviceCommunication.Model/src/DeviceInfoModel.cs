using System;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    /// <summary>
    /// 外部触发开关

    /// </summary>
    public class TriggerSwitch
    {
        /// <summary>
        /// 未知：0， PTZ预置位 : 1

        /// </summary>
        public int DeviceType { get; set; }
        /// <summary>
        /// 关闭: 0， 开启 : 1

        /// </summary>
        public int DeviceSwitch { get; set; }
    }
    /// <summary>
    /// 从机设备开关
    /// </summary>
    public class SubDeviceSwitch
    {
        /// <summary>
        /// 外部触发开关

        /// </summary>
        public TriggerSwitch TriggerSwitch { get; set; }
        /// <summary>
        /// LED补光灯开关状态
        /// </summary>
        public int LEDStrobe { get; set; }
        /// <summary>
        /// 偏振片开关状态
        /// </summary>
        public int Polarizer { get; set; }
        /// <summary>
        /// ND滤光片开关状态
        /// </summary>
        public int NDFilter { get; set; }
    }
    /// <summary>
    /// 滤光切换开关

    /// </summary>
    public class IRCutSwitch
    {
        /// <summary>
        /// 滤光切换开关状态
        /// </summary>
        public int Enable { get; set; }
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
        public int MaxShutter { get; set; }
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
    /// 曝光区域右下坐标

    /// </summary>
    public class BottomRight
    {
        /// <summary>
        /// 曝光区域右下横坐标。 范围：0~8191
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// 曝光区域右下纵坐标。 范围：0~8191
        /// </summary>
        public int Y { get; set; }
    }
    /// <summary>
    /// 光区域

    /// </summary>
    public class AreaExposure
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
    /// 测光信息

    /// </summary>
    public class MeteringExposure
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
        public AreaExposure Area { get; set; }
    }
    /// <summary>
    /// 日夜模式设置
    /// </summary>
    public class DayNightExposure
    {
        /// <summary>
        /// 日夜模式。 0=自动，1=彩色，2=黑白，3=定时，4=告警输入联动
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 夜视灵敏度。 Mode=0时生效。 0=低，1=中，2=高
        /// </summary>
        public int Sensitivity { get; set; }
        /// <summary>
        /// 定时切换时间。 Mode=3时生效，范围为5~1440，单位s
        /// </summary>
        public int Time { get; set; }
    }
    /// <summary>
    /// 曝光参数

    /// </summary>
    public class ExposureWithChannel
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
        public MeteringExposure Metering { get; set; }
        /// <summary>
        /// 日夜模式
        /// </summary>
        public DayNightExposure DayNight { get; set; }
    }
    /// <summary>
    /// 属性列表

    /// </summary>
    public class PropertyListItem
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 属性(0=可见光，1=防护罩加热器，2=全局制冷器，3=热信标制冷器，4=黑体，5=室温） //新增：6-不关心，用来保留补光灯原来的设置，不受设置的影响；
        /// </summary>
        public int Property { get; set; }
        /// <summary>
        /// 范围0～8 . 属性为可见光时，0:关闭,1-8补光亮度在1～8间调节
        /// </summary>
        public int Level { get; set; }
    }
    /// <summary>
    /// 补光灯列表

    /// </summary>
    public class LampListItem
    {
        /// <summary>
        /// 类型 0：热光源，1：可见光，2：IR
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 补光灯个数
        /// </summary>
        public int Num { get; set; }
        /// <summary>
        /// Per-lamp settings; each item's Property selects which device a Level applies to, and
        /// Level only means brightness when Property is 0.
        /// </summary>
        public List<PropertyListItem> PropertyList { get; set; }
    }
    /// <summary>
    /// 补光控制

    /// </summary>
    public class LightCtrl
    {
        /// <summary>
        /// 补光功能开关
        /// </summary>
        public int Enable { get; set; }
        /// <summary>
        /// 补光灯类型。 0=自动，1=可见光，2=IR （ Enable=1时有效。仅1.0R2前版本支持配置补光灯类型为1或2；1.0R2后版本不需要配置！ )
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 补光灯模式。 0=常开，1=自动
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 补光灯个数。 仅Mode=0时生效
        /// </summary>
        public int Num { get; set; }
        /// <summary>
        /// One entry per lamp type; Num on each LampListItem gives that type's count, separate from
        /// the Num on this class.
        /// </summary>
        public List<LampListItem> LampList { get; set; }
    }
    /// <summary>
    /// 绝对定位信息
    /// </summary>
    public class AbsoluteMove
    {
        /// <summary>
        /// 绝对定位经度。 范围 -65536.00 ～ 65535.75
        /// </summary>
        public double Longitude { get; set; }
        /// <summary>
        /// 绝对定位纬度。 范围 -65536.00 ～ 65535.75
        /// </summary>
        public double Latitude { get; set; }
        /// <summary>
        /// 旋转速度。 范围：0～10
        /// </summary>
        public int MoveSpeed { get; set; }
    }
    /// <summary>
    /// 聚焦设置

    /// </summary>
    public class Focus
    {
        /// <summary>
        /// 聚焦模式 0=自动聚焦
        /// </summary>
        public int FocusMode { get; set; }
        /// <summary>
        /// 自动聚焦灵敏度。 0=低，1=中，2=高
        /// </summary>
        public int AutoFocusSense { get; set; }
        /// <summary>
        /// 关闭(0),1/15 米(1),1/14 米(2),1/13 米(3),1/12米(4),1/11米(5),1/10米(6),1/9米(7),1/8米(8),1/7 米(9),1/6 米(10),1/5.5 米(11),1/5米(12),1/4.5 米(13),1/4米(14),1/3.5 米(15),1/3米(16),1/28米(17),1/2.5米(18),1/2米(19),1/1.8米(20),1/1.6米(21),1/1.4米(22), 1/1.2 米(23), 1/1.1米(24), 1/1米(25), 1.1/米(26), 1.2/米(27), 1.3/米(28), 1.4/米(29), 1.5/米(30), 1.6/米(31),1.8/米(32),2/米(33),2.2/米(34),2.4/米(35),2.6/米(36),2.8/米(37),3/米(38),3.3/米(39),4/米(40),4.5/米(41),5/米(42),6.5米(43),8/米(44),10/米(45),15/米(46),无穷远(47)
        /// </summary>
        public int ManualFocusMinDistance { get; set; }
        /// <summary>
        /// 场景。 0=无特殊场景，1=高噪声，2=雾天
        /// </summary>
        public int FocusScene { get; set; }
    }
    /// <summary>
    /// 理论焦机值
    /// </summary>
    public class TheroeticFocusPos
    {
        /// <summary>
        /// 当前焦机 取值范围 1 ～ 2047
        /// </summary>
        public int FocusPos { get; set; }
    }
    /// <summary>
    /// Same shape and range as TheroeticFocusPos but a distinct type, so values must be copied
    /// field by field between them.
    /// </summary>
    public class FocusPosition
    {
        /// <summary>
        /// 当前焦机 取值范围 1 ～ 2047
        /// </summary>
        public int FocusPos { get; set; }
    }
    /// <summary>
    /// Held as an int although the documented default is a float ratio, so fractional ratios such
    /// as 30.5 cannot be stored here.
    /// </summary>
    public class TeleZoomRatio
    {
        /// <summary>
        /// 长焦变倍倍数。 平铺式码流需要基于长焦倍数设置设备ROI区域. 默认长焦30倍(float)
        /// </summary>
        public int ZoomRatio { get; set; }
    }
    /// <summary>
    /// 使能开关

    /// </summary>
    public class EnabledSwitch
    {
        /// <summary>
        /// Only Enabled is carried; the meaning of its values is not fixed by this type.
        /// </summary>
        public int Enabled { get; set; }
    }
    /// <summary>
    /// 聚焦矩形框列表

    /// </summary>
    public class ZoneValueListItem
    {
        /// <summary>
        /// Row and Col place the zone in the focus grid; ZoneValue holds that cell's setting and
        /// may be null if not supplied.
        /// </summary>
        public int Row { get; set; }
        public int Col { get; set; }
        public ZoneValue ZoneValue { get; set; }
    }
}
