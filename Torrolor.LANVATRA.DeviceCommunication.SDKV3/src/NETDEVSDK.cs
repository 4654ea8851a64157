using System;
using System.Runtime.InteropServices;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum NETDEV_DEVICETYPE_E
    {
        NETDEV_DEVICETYPE_IPC = 1,      //IPC
        NETDEV_DSR_8012 = 2,            //NVR
    }

    /// <summary>
    /// 登录返回的设备信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NETDEV_DEVICE_INFO_S
    {
        /// <summary>
        /// Sequential layout maps fields in declaration order, so order and widths must match the
        /// native struct: 4 + 2 + 2 + 4 + 48 gives 60 bytes, with the two Int16 fields packing into
        /// one 4-byte slot.
        /// </summary>
        public Int32 dwDevType;         //设备类型
        public Int16 wAlarmInPortNum;   //报警输入个数
        public Int16 wAlarmOutPortNum;  //报警输出个数
        public Int32 dwChannelNum;      //通道个数
        /// <summary>
        /// ByValArray puts the 48 reserved bytes inline rather than behind a pointer, which keeps
        /// the struct at the size the DLL reads and writes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 登录参数
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NETDEV_DEVICE_LOGIN_INFO_S
    {
        /// <summary>
        /// ByValTStr is an inline ANSI buffer whose SizeConst counts the terminator, so at most 259
        /// characters survive and longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public String szIPAddr;         //IP地址/域名
        /// <summary>
        /// The port is Int32 here, while NETDEV_Login takes it as Int16.
        /// </summary>
        public Int32 dwPort;            //端口号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
        public String szUserName;       //用户名
        /// <summary>
        /// With SizeConst 128, a password longer than 127 ANSI characters is truncated without any
        /// error.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String szPassword;       //密码
        public Int32 dwLoginProto;      //登录协议
        public Int32 dwDeviceType;      //设备类型
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 登录返回的安全日志信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NETDEV_SELOG_INFO_S
    {
        public Int32 dwSELogCount;      //安全日志条数
        public Int32 dwSELogTime;       //安全日志时间
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 通道详细信息，enStatus 为 1 表示在线
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NETDEV_VIDEO_CHL_DETAIL_INFO_S
    {
        public Int32 dwChannelID;       //通道号
        /// <summary>
        /// UnmanagedType.Bool is the 4-byte Win32 BOOL, so any nonzero value reads as true and the
        /// field takes 4 bytes in the layout.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public Boolean bPtzSupported;   //是否支持云台
        public Int32 enStatus;          //通道状态
        public Int32 dwStreamNum;       //码流个数
        public Int32 enChannelType;     //通道类型
        public Int32 enVideoFormat;     //视频制式
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szChnName;        //通道名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 实况预览参数
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NETDEV_PREVIEWINFO_S
    {
        public Int32 dwChannelID;       //通道号
        public Int32 dwStreamType;      //码流类型
        public Int32 dwLinkMode;        //传输协议
        /// <summary>
        /// A window handle is 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, so every
        /// later field moves with the bitness.
        /// </summary>
        public IntPtr hPlayWnd;         //播放窗口句柄
        public Int32 dwFluency;         //流畅度
        public Int32 dwStreamMode;      //流模式
        public Int32 dwLiveMode;        //实况模式
        public Int32 dwDisTributeCloud; //设备直推云存储
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 设备基本信息（GetDevConfig 命令 100）
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NETDEV_DEVICE_BASICINFO_S
    {
        /// <summary>
        /// Each text field is 64 ANSI bytes including the terminator, so five of them plus 448
        /// reserved bytes total 768 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevModel;       //设备型号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szSerialNum;      //序列号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szFirmwareVersion;//软件版本
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szMacAddress;     //MAC地址
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDeviceName;     //设备名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 448)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 设备发现回调上报的设备信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NETDEV_DISCOVERY_DEVINFO_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevAddr;        //设备地址
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevModule;      //设备型号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevSerailNum;   //设备序列号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevMac;         //MAC地址
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevName;        //设备名称
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szDevVersion;     //设备版本
        /// <summary>
        /// An enum field marshals as its Int32 underlying type, so a code other than 1 or 2 still
        /// arrives as an undefined enum value.
        /// </summary>
        public NETDEV_DEVICETYPE_E enDevType; //设备类型
        public Int32 dwDevPort;         //设备端口
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] byRes;            //保留字节
    }

    /// <summary>
    /// 解码后图像数据（YUV）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NETDEV_PICTURE_DATA_S
    {
        /// <summary>
        /// These are raw pointers into native memory, one per plane, and the pixel data is not
        /// copied into managed arrays.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public IntPtr[] pucData;        //各分量数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] dwLineSize;      //各分量行宽
        public Int32 dwPicHeight;       //图像高度
        public Int32 dwPicWidth;        //图像宽度
        public Int32 dwRenderTimeType;  //渲染时间类型
        /// <summary>
        /// The Int64 follows 4-byte fields, so the marshaler may insert padding before it to reach
        /// 8-byte alignment.
        /// </summary>
        public Int64 tRenderTime;       //渲染时间
    }

    /// <summary>
    /// NetDEVSDK.dll 的导入声明。SDKV3Control 继承本类；DLL 目录由 NETSDKPrivate 的静态构造设置。
    /// </summary>
    public class NETDEVSDK
    {
        /// <summary>
        /// 设备发现回调：pstDevInfo 指向 NETDEV_DISCOVERY_DEVINFO_S
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void NETDEV_DISCOVERY_CALLBACK_PF(IntPtr pstDevInfo, IntPtr lpUserData);

        /// <summary>
        /// This reports the bitness of the whole process, and NetDEVSDK.dll must be built for the
        /// same bitness or loading it fails.
        /// </summary>
        public static Boolean Is64Bit
        {
            get
            {
                return Environment.Is64BitProcess;
            }
        }

        /// <summary>
        /// Every import uses StdCall and Ansi, so string arguments are converted to the system ANSI
        /// code page before the call.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_Init();

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_Cleanup();

        /// <summary>
        /// SDKV3Control reads this code right after a call fails and before making any other SDK
        /// call.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_GetLastError();

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_SetLogPath(String strLogPath);

        /// <summary>
        /// wDevPort is signed 16-bit, so a port above 32767 has to be cast unchecked: 65535 becomes
        /// -1 but passes the same bits.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr NETDEV_Login(String pszDevIP, Int16 wDevPort, String pszUserName, String pszPassword, ref NETDEV_DEVICE_INFO_S pstDevInfo);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr NETDEV_Login_V30(ref NETDEV_DEVICE_LOGIN_INFO_S pstDevLoginInfo, ref NETDEV_SELOG_INFO_S pstSELogInfo);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_Logout(IntPtr lpUserID);

        /// <summary>
        /// ref lets the count go in and come back changed; the list is a raw pointer, so the caller
        /// owns and frees that unmanaged buffer.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_QueryVideoChlDetailList(IntPtr lpUserID, ref Int32 pdwChlCount, IntPtr pstVideoChlList);

        /// <summary>
        /// The callback travels as a raw IntPtr, so the delegate behind it must stay referenced for
        /// as long as native code may call it, or the GC can collect it.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr NETDEV_RealPlay(IntPtr lpUserID, ref NETDEV_PREVIEWINFO_S pstPreviewInfo, IntPtr cbPlayDataCallBack, IntPtr lpUserData);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_SetPlayDecodeVideoCB(IntPtr lpPlayHandle, IntPtr cbPlayDecodeVideoCALLBACK, Int32 bContinue, IntPtr lpUserData);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_SetPictureFluency(IntPtr lpPlayHandle, Int32 dwFluency);

        /// <summary>
        /// The name is passed as a byte[], so the caller chooses the encoding and must supply any
        /// terminator, since the marshaler adds none.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_CapturePicture(IntPtr lpPlayHandle, byte[] szFileName, Int32 dwCaptureMode);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_CaptureNoPreview(IntPtr lpUserID, Int32 dwChannelID, Int32 dwStreamType, String szFileName, Int32 dwCaptureMode);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_StopRealPlay(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_OpenSound(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_CloseSound(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr NETDEV_StartVoiceCom(IntPtr lpUserID, Int32 dwChannelID, IntPtr cbPlayDataCallBack, IntPtr lpUserData);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_StopVoiceCom(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_MicVolumeControl(IntPtr lpPlayHandle, Int32 dwVolume);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_SoundVolumeControl(IntPtr lpPlayHandle, Int32 dwVolume);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_GetMicVolume(IntPtr lpPlayHandle, ref Int32 pdwVolume);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_GetSoundVolume(IntPtr lpPlayHandle, ref Int32 pdwVolume);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_OpenMic(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_CloseMic(IntPtr lpPlayHandle);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_GetDevConfig(IntPtr lpUserID, Int32 dwChannelID, Int32 dwCommand, ref NETDEV_DEVICE_BASICINFO_S lpOutBuffer, Int32 dwOutBufferSize, ref Int32 pdwBytesReturned);

        /// <summary>
        /// The marshaler's thunk for this delegate lives only as long as the delegate does, so keep
        /// a field referencing it while discovery can still call back.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_SetDiscoveryCallBack(NETDEV_DISCOVERY_CALLBACK_PF cbDiscoveryCallBack, IntPtr lpUserData);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_Discovery(String pszBeginIP, String pszEndIP);
    }
}
