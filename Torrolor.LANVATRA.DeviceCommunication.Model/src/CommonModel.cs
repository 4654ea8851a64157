/*
 * Four enums with fixed integer values: an audio loop test mode, a table of result codes,
 * back-focus commands and an API generation selector. They hold no logic, so only the numbers
 * matter. Casting an int to any of them keeps the value even when no member has that number.
 * ApiType maps many names onto just two values.
 */
namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    /// <summary>
    /// Values run from 0 to 2, and 0 means off, so default(AUDIO_LOOP_MODE) is the off state.
    /// </summary>
    public enum AUDIO_LOOP_MODE
    {
        IMOS_MW_AUDIO_LOOP_MODE_OFF = 0, //	关闭

        IMOS_MW_AUDIO_LOOP_MODE_1000HZ = 1,//1000HZ模拟音回声

        IMOS_MW_AUDIO_LOOP_MODE_2000HZ = 2,//	2000HZ模拟音回声
    }

    /// <summary>
    /// 系统错误代码定义
    /// </summary>
    public enum ErrorInfo
    {
        /// <summary>
        /// Codes are sparse and grouped in bands with gaps, such as 4 to 256. Enum.IsDefined tells
        /// a listed code from an unlisted one like 258. Only 0 means success, and 0 is also
        /// default(ErrorInfo).
        /// </summary>
        SDKResult_执行成功 = 0,
        SDKResult_FPN未启动 = 1,
        SDKResult_FPN执行失败 = 2,
        SDKResult_FPN启动中 = 3,

        SDKResult_SDK日志关闭 = 257,
        SDKResult_设备流已满 = 259,
        SDKResult_设备流已关闭 = 260,
        SDKResult_设备流不存在 = 261,

        SDKResult_用户密码修改 = 262,
        SDKResult_用户已删除 = 263,

        SDKResult_操作失败 = 357,
        SDKResult_输入参数非法 = 358,

        SDKResult_系统内存不足 = 359,
        SDKResult_系统通用错误 = 360,
        SDKResult_读取文件状态失败 = 361,
        SDKResult_文件不存在 = 362,

        SDKResult_用户未授权 = 457,
        SDKResult_用户已满 = 458,
        SDKResult_用户不存在 = 459,
        SDKResult_用户密码错误 = 460,
        SDKResult_SDK保活失败 = 461,
        SDKResult_SDK未初始化 = 462,
        SDKResult_SDK已初始化 = 463,
        SDKResult_创建线程失败 = 466,
        SDKResult_缓冲区太小接收设备数据的缓冲区 = 467,
        SDKResult_创建SocketListen失败 = 468,
        SDKResult_本用户订阅已满设备侧用户订阅已满的错误码不能返回 = 470,
        SDKResult_请求发送失败 = 471,
        SDKResult_请求超时 = 472,

        SDKResult_非admin用户无法升级 = 473,
        //模块升级
        SDKResult_升级未开始 = 474,
        SDKResult_升级处理中 = 475,
        SDKResult_升级内存空间不够 = 476,
        SDKResult_升级打开镜像文件出错 = 477,
        SDKResult_升级FLASH出错 = 478,
        SDKResult_不能同时加载多个升级进程 = 479,
        SDKResult_升级超时 = 480,

        SDKResult_IP地址冲突 = 486,
        SDKResult_网口模式不支持 = 487,

        SDKResult_配置文件无效 = 507,

        SDKResult_语音业务已满 = 557,

        SDKResult_存储资源未分配 = 558,

        SDKResult_轨迹已使用无法删除 = 612,
        SDKResult_串口模式不匹配 = 614,
        SDKResult_轨迹不存在 = 618,
        SDKResult_模式路径轨迹点个数已满 = 626,

        SDKResult_播放器初始化失败 = 657, // 播放器初始化失败
        SDKResult_播放器通道分配失败 = 658, // 播放器分配通道失败
        SDKResult_播放器通道不存在 = 659,  // 播放器通道不存在
        SDKResult_播放器启流失败 = 660,   // 播放器启流失败
        SDKResult_开始播放失败 = 662,  // 开始播放失败
        SDKResult_文件已播放完 = 669, // 文件已播放完
        SDKResult_硬盘剩余空间低于阈值 = 670,  // 硬盘剩余空间低于阈值
        SDKResult_硬盘剩余空间不足 = 671,
        SDKResult_没有解码过的图片可供抓拍 = 672,
        SDKResult_连续抓拍过程中抓拍失败 = 673,
        SDKResult_写文件操作失败 = 674,  // 写文件操作失败
        SDKResult_文件已损坏 = 675, // 文件已损坏
        SDKResult_媒体编码格式不支持录像操作 = 676, // 媒体编码格式不支持录像操作
        SDKResult_媒体数据处理失败 = 677, // 媒体数据处理失败
        SDKResult_网络故障造成接收数据失败 = 678, // 网络故障造成接收数据失败
        SDKResult_媒体流分辨率发生变化 = 679, // 媒体流分辨率发生变化
        SDKResult_语音对讲或广播过程中出错 = 680, // 语音对讲或广播过程中出错
        SDKResult_音频设备未准备好 = 682,  // 音频设备未准备好
        /// <summary>
        /// A catch-all value far above every other code in the table.
        /// </summary>
        SDKResult_未知错误 = 99999
    }

    public enum BACK_FOCUS
    {
        /// <summary>
        /// Values start at 213, so default(BACK_FOCUS), which is 0, names no member.
        /// </summary>
        IMOS_MW_BACK_FOCUS_NEAR = 213,//后聚焦近

        IMOS_MW_BACK_FOCUS_FAR = 214,//后聚焦远

        IMOS_MW_BACK_FOCUS_STOP = 215,//后聚焦停

    }
    public enum ApiType
    {

        SDKV1 = 0, // 前4组API
        SDKV3 = 1, // 后3组API，3代SDK
        /// <summary>
        /// From here down every name is an alias. Universion equals SDKV1 and all the others equal
        /// SDKV3, so comparisons treat them as the same value. ToString on 1 may return any of the
        /// SDKV3 names.
        /// </summary>
        Universion = SDKV1, // 调用方的其他写法
        SDK = SDKV3,
        SDKv3 = SDKV3,
        Sdk = SDKV3,
        PTZ = SDKV3,
        NVR = SDKV3,
        NetApi3 = SDKV3,
        IPC = SDKV3,
        DSDK = SDKV3,
        LAPI_V3 = SDKV3,
        C_API = SDKV3,
        Device = SDKV3,
        IpcApi = SDKV3,
        ApiType_V3 = SDKV3,
        AndroidProtobuf = SDKV3,
    }
}
