/*
 * Defines the numeric codes used at the native SDK boundary: call result codes, PTZ, zoom/focus,
 * wiper/light and back-focus commands, scene types, audio loop modes, mirror modes and
 * device-status query types. Only the numeric values matter at that boundary. SDKV1Control casts
 * ErrorInfo members to uint to compare them with native results.
 */
using System.Windows.Forms;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    #region


    // 设备/IPC侧的返回值
    public enum ErrorInfo : int
    {
        /// <summary>
        /// The codes are sparse: they jump from 0x3 to 0x101, and 0x1d5 is skipped. A range check
        /// therefore cannot tell whether a value is listed, so Enum.IsDefined or a switch is
        /// required. Every value is positive, so the (uint) cast in SDKV1Control leaves each one
        /// unchanged; for example, 0x1cf stays 463.
        /// </summary>
        SDKResult_执行成功 = 0x0,
        SDKResult_FPN未启动 = 0x1,
        SDKResult_FPN执行失败 = 0x2,
        SDKResult_FPN启动中 = 0x3,
        SDKResult_SDK日志关闭 = 0x101,
        SDKResult_设备流已满 = 0x103,
        SDKResult_设备流已关闭 = 0x104,
        SDKResult_设备流不存在 = 0x105,
        SDKResult_用户密码修改 = 0x106,
        SDKResult_用户已删除 = 0x107,
        SDKResult_操作失败 = 0x165,
        SDKResult_输入参数非法 = 0x166,
        SDKResult_系统内存不足 = 0x167,
        SDKResult_系统通用错误 = 0x168,
        SDKResult_读取文件状态失败 = 0x169,
        SDKResult_文件不存在 = 0x16a,
        SDKResult_用户未授权 = 0x1c9,
        SDKResult_用户已满 = 0x1ca,
        SDKResult_用户不存在 = 0x1cb,
        SDKResult_用户密码错误 = 0x1cc,
        SDKResult_SDK保活失败 = 0x1cd,
        SDKResult_SDK未初始化 = 0x1ce,
        SDKResult_SDK已初始化 = 0x1cf,
        SDKResult_创建线程失败 = 0x1d2,
        SDKResult_缓冲区太小接收设备数据的缓冲区 = 0x1d3,
        SDKResult_创建SocketListen失败 = 0x1d4,
        SDKResult_本用户订阅已满设备侧用户订阅已满的错误码不能返回 = 0x1d6,
        SDKResult_请求发送失败 = 0x1d7,
        SDKResult_请求超时 = 0x1d8,
        SDKResult_非admin用户无法升级 = 0x1d9,
        SDKResult_升级未开始 = 0x1da,
        SDKResult_升级处理中 = 0x1db,
        SDKResult_升级内存空间不够 = 0x1dc,
        SDKResult_升级打开镜像文件出错 = 0x1dd,
        SDKResult_升级FLASH出错 = 0x1de,
        SDKResult_不能同时加载多个升级进程 = 0x1df,
        SDKResult_升级超时 = 0x1e0,
        SDKResult_IP地址冲突 = 0x1e6,
        SDKResult_网口模式不支持 = 0x1e7,
        SDKResult_配置文件无效 = 0x1fb,
        SDKResult_语音业务已满 = 0x22d,
        SDKResult_存储资源未分配 = 0x22e,
        SDKResult_轨迹已使用无法删除 = 0x264,
        SDKResult_串口模式不匹配 = 0x266,
        SDKResult_轨迹不存在 = 0x26a,
        SDKResult_模式路径轨迹点个数已满 = 0x272,
        SDKResult_播放器初始化失败 = 0x291,
        SDKResult_播放器通道分配失败 = 0x292,
        SDKResult_播放器通道不存在 = 0x293,
        SDKResult_播放器启流失败 = 0x294,
        SDKResult_开始播放失败 = 0x296,
        SDKResult_文件已播放完 = 0x29d,
        SDKResult_硬盘剩余空间低于阈值 = 0x29e,
        SDKResult_硬盘剩余空间不足 = 0x29f,
        SDKResult_没有解码过的图片可供抓拍 = 0x2a0,
        SDKResult_连续抓拍过程中抓拍失败 = 0x2a1,
        SDKResult_写文件操作失败 = 0x2a2,
        SDKResult_文件已损坏 = 0x2a3,
        SDKResult_媒体编码格式不支持录像操作 = 0x2a4,
        SDKResult_媒体数据处理失败 = 0x2a5,
        SDKResult_网络故障造成接收数据失败 = 0x2a6,
        SDKResult_媒体流分辨率发生变化 = 0x2a7,
        SDKResult_语音对讲或广播过程中出错 = 0x2a8,
        SDKResult_音频设备未准备好 = 0x2aa,
        /// <summary>
        /// The largest code, 0x1869f (99999 decimal), sits far above the rest. A native result not
        /// listed here still reaches callers, but only as its decimal number in SDKV1Control's
        /// error text.
        /// </summary>
        SDKResult_未知错误 = 0x1869f,
    }


    //云台控制方向
    public enum PtzDirection : int
    {
        /// <summary>
        /// PtzDirection, ZoomFocusCommand and PtzOthers all start at 0x0 and overlap, and the first
        /// two both use 0x4 for stop. A raw number alone therefore does not say which group a
        /// command belongs to, so the enum type has to travel with the value.
        /// </summary>
        IMOS_MW_PTZ_CMD_TILTUP = 0x0,       //上
        IMOS_MW_PTZ_CMD_TILTDOWN = 0x1,     //下
        IMOS_MW_PTZ_CMD_PANRIGHT = 0x2,     //右
        IMOS_MW_PTZ_CMD_PANLEFT = 0x3,      //左
        IMOS_MW_PTZ_CMD_STOP = 0x4,         //停止
    };

    //ZOOM and FOCUS控制命令
    public enum ZoomFocusCommand : int
    {
        IMOS_MW_PTZ_CMD_ZOOMIN = 0x0,       //zoom in
        IMOS_MW_PTZ_CMD_ZOOMOUT = 0x1,      //zoom out
        IMOS_MW_PTZ_CMD_FOCUSNEAR = 0x2,    //focus near
        IMOS_MW_PTZ_CMD_FOCUSFAR = 0x3,     //focus farther
        IMOS_MW_PTZ_CMD_STOP = 0x4,         //stop
    };

    //剩余云台控制命令
    public enum PtzOthers : int
    {
        IMOS_MW_PTZ_CMD_BRUSHON = 0x0,  //启动雨刷
        IMOS_MW_PTZ_CMD_BRUSHOFF = 0x1, //关闭雨刷
        IMOS_MW_PTZ_CMD_LIGHTON = 0x2,  //启动灯光
        IMOS_MW_PTZ_CMD_LIGHTOFF =0x3,  //关闭灯光
    };

    //场景ID号
    public enum SCENEID : int
    {
        IMOS_MW_IPC_SCENE_TYPE_CUSTOM = 0,// 自定义场景
        IMOS_MW_IPC_SCENE_TYPE_INDOOR = 1, // 室内对象
        IMOS_MW_IPC_SCENE_TYPE_COMMON = 2, // 通用对象
        IMOS_MW_IPC_SCENE_TYPE_PLATE = 3, // 车牌组
        IMOS_MW_IPC_SCENE_TYPE_STARLIGHT = 4, // 星光场景
        IMOS_MW_IPC_SCENE_TYPE_OBJECTIVE = 5, // 客观评测场景
        IMOS_MW_IPC_SCENE_TYPE_HIGHSENSITIVE= 6, // 低照度高感模式
    }

    //背焦调节
    public enum BACK_FOCUS : int
    {
        /// <summary>
        /// These values run from 213 to 215 rather than starting at zero, so they do not collide
        /// with the 0–4 values of the PTZ enums above.
        /// </summary>
        IMOS_MW_BACK_FOCUS_NEAR = 213,      // 背焦调节近
        IMOS_MW_BACK_FOCUS_FAR = 214,       // 背焦调节远
        IMOS_MW_BACK_FOCUS_STOP = 215,      // 背焦调节停止
    }


    public enum AUDIO_LOOP_MODE : int
    {
        IMOS_MW_AUDIO_LOOP_MODE_OFF = 0,       //关闭透传功能
        IMOS_MW_AUDIO_LOOP_MODE_1000HZ = 1,    //打开透传功能，发送1000hz的正弦波
        IMOS_MW_AUDIO_LOOP_MODE_2000HZ = 2,    //打开透传功能，发送2000hz的正弦波
    }


    // 镜像翻转类型
    public enum MIRROR_MODE : int
    {
        /// <summary>
        /// The values 0–4 are consecutive. Value 3, which flips both ways, equals the bitwise 1 | 2
        /// of the vertical flip and the horizontal mirror, while 4 is a rotation that does not
        /// follow that bit pattern.
        /// </summary>
        IMOS_MW_MIRROR_MODE_NONE = 0,                       // 无
        IMOS_MW_MIRROR_MODE_FLIP = 1,                       // 上下翻转
        IMOS_MW_MIRROR_MODE_MIRROR = 2,                     // 左右翻转
        IMOS_MW_MIRROR_MODE_FLIP_MIRROR = 3,                // 上下左右翻转
        IMOS_MW_MIRROR_MODE_ROTATE_CLOCKWISE = 4,         // 顺时针旋转
    }

    /// <summary>
    /// IMOS_MW_GetDeviceStatus 的查询类型（ulCmdType），只列出调用方用到的三项。
    /// The codes are not given anywhere in this tree; they must match the native SDK's own values.
    /// </summary>
    public enum E_GET_SET_IPC_INFO_TYPE : uint
    {
        /// <summary>
        /// Unlike the int-based enums above, this enum has a uint base, so its members convert to
        /// uint by a plain cast with no sign change.
        /// </summary>
        IMOS_MW_GET_BASIC_DEVICE_INFO = 1,                  // 设备基本信息
        IMOS_MW_GET_PTZ_ABS_POSITION = 2,                   // 云台绝对位置
        IMOS_MW_GET_PTZ_ABS_ZOOM = 3,                       // 云台绝对倍率
    }



#endregion

}
