namespace Torrolor.LANVATRA.DeviceCommunication.Model.Model
{
    /// <summary>
    /// 鱼眼矫正

    /// </summary>
    public class FishEyeCorrectMode
    {
        /// <summary>
        /// 安装模式 0=桌装 1=壁装 2=吸顶
        /// </summary>
        public int InstallMode { get; set; }
        /// <summary>
        /// 码流模式 0=单码流模式，1=超多码流模式
        /// </summary>
        public int StreamMode { get; set; }
    }
    /// <summary>
    /// 绝对变倍

    /// </summary>
    public class AbsoluteZoom
    {
        /// <summary>
        /// 绝对变倍倍数。 只有变倍，范围：1~ 30.0，最多支持1位小数 。含变倍和聚焦，范围：1.0~10.0，最多支持1位小数
        /// </summary>
        public double ZoomRatio { get; set; }
        /// <summary>
        /// 变倍速度。 取值0~8，0最慢，8最快
        /// </summary>
        public int ZoomSpeed { set; get; }
    }
    /// <summary>
    /// 音频模拟

    /// </summary>
    public class AudioMode
    {
        /// <summary>
        /// 音频模式。 0：关闭，1：1000Hz模拟音，2：2000Hz模拟音
        /// </summary>
        public int Mode { get; set; }
        /// <summary>
        /// 模拟音频频率 单位：Hz
        /// </summary>
        public int Frequency { get; set; }
        /// <summary>
        /// 模拟音频幅度 单位：毫伏
        /// </summary>
        public int Amplitude { get; set; }
    }
    /// <summary>
    /// 图像模式切换
    /// </summary>
    public class PicModeSwitchInfoModel
    {
        /// <summary>
        /// 视频模式。 0=普通照明,1=低照度1,2=低照度2,3=低照度3(光圈优先),4=低照度4(快门优先),5=低照度5(增益优先),6=低照度6(固定帧率)
        /// </summary>
        public int VideoPicMode { get; set; }
        /// <summary>
        /// 抓拍图片图像模式。 0=普通照明,1=低照度1,2=低照度2,3=低照度3,4=低照度4,5=低照度5,6=低照度6
        /// </summary>
        public int CapPicMode { get; set; }
    }
    /// <summary>
    /// 聚焦
    /// </summary>
    public class FocusInfo
    {
        /// <summary>
        /// 聚焦位置。 0~2047
        /// </summary>
        public double FocusPos { get; set; }
    }
    /// <summary>
    /// 镜头马达偏差检测参数

    /// </summary>
    public class LensMotorDeviation
    {
        /// <summary>
        /// 检测命令是否完成。 0=未完成 1=已完成
        /// </summary>
        public int TestFinished { get; set; }
        /// <summary>
        /// 检测结果
        /// </summary>
        public TestRslt TestRslt { get; set; }
    }
    /// <summary>
    /// 检测结果参数

    /// </summary>
    public class TestRslt
    {
        /// <summary>
        /// (短焦时为定阈距) 变倍正向行程偏差。 当测试完成后返回
        /// </summary>
        public double ZoomStrokeDeviation { get; set; }
        /// <summary>
        ///  (短焦时为聚焦马达换面聚焦正负向行程偏差） 聚焦正向行程偏差。 当测试完成后返回
        /// </summary>
        public double FocusStrokeDeviation { get; set; }
        /// <summary>
        /// (短焦时为定阈距) 变倍反向行程偏差。 当测试完成后返回
        /// </summary>
        public double ZoomReverseDeviation { get; set; }
        /// <summary>
        /// (短焦时为聚焦马达换面聚焦正负向行程偏差） 聚焦反向行程偏差。 当测试完成后返回
        /// </summary>
        public double FocusReverseDeviation { get; set; }
        /// <summary>
        /// 光圈行程偏差。 当测试完成后返回
        /// </summary>
        public double IrisDeviation { get; set; }
    }

}
