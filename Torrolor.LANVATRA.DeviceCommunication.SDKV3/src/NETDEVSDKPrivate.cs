/*
 * Mirrors native NetDEVSDK.dll structures (live preview settings, privacy-mask corners, alarm
 * records and channel lists, audio sample settings) as sequential C# structs, and exposes a few of
 * the library's functions through P/Invoke in NETSDKPrivate. Before NETSDKPrivate's first extern
 * call, its static constructor picks the LibV3X64 or LibV3 folder beside the assembly that holds
 * NETDEVSDK, according to process bitness. It then adds that folder to the DLL search path and
 * loads the library from there. Field order, sizes and fixed array lengths must keep matching the
 * native layout, because the marshaller copies the fields one by one in declaration order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// Passed by ref to NETDEV_FastRealPlayByUrl; each Int32 maps to a 4-byte native int and
    /// hPlayWnd to a pointer-sized handle, so the struct size differs between 32- and 64-bit
    /// processes.
    /// </summary>
    public struct LPNETDEV_PREVIEWINFO_S
    {
        public Int32 dwChannelID;     //通道号
        public Int32 dwStreamType;   //码流类型
        public Int32 dwLinkMode;  //数据传输模式，当前支持TCP/UDP和TLS加密传输
        public IntPtr hPlayWnd;  //渲染窗口句柄
        public Int32 dwFluency;  //流畅度
        public Int32 dwStreamMode;//流模式
        public Int32 dwLiveMode;    //实况直播模式
        public Int32 dwDisTributeCloud; //设备直推云存储
        /// <summary>
        /// UnmanagedType.Bool marshals this as a 4-byte Win32 BOOL rather than a 1-byte value,
        /// which keeps the following fields at their native offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public Boolean dwallowDistribution;
        public Int32 dwTransType;     //传输方式设定增加媒体传输method入口
        /// <summary>
        /// Marshalled inline as a fixed 240-byte block; a non-null array must hold exactly 240
        /// bytes, or marshalling fails with a length mismatch.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 240)]
        public byte[] byRes;  //保留字节
    }

    public struct NETDEV_AREA_BOT_RIGHT_S //隐私遮盖右下的点
    {
        public Int32 dwBottomRightX;  //x方向矩形框右下角  0-800
        public Int32 dwBottomRightY;  //y方向矩形框右下角  0-450
        /// <summary>
        /// 128 reserved bytes stored inline after the two coordinates, with the same exact-length
        /// rule as byRes in the preview struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szReserve;    //保留字段
    }

    /// <summary>
    /// Only two ints and no reserve block, unlike the two corner structs.
    /// </summary>
    public struct NETDEV_AREA_SCOPE_S //被监看区域上报位置内容
    {
        public Int32 dwLocateX;   //x的位置
        public Int32 dwLocateY;  //y的位置
    }

    public struct NETDEV_AREA_TOP_LEFT_S //隐私遮盖左上的点
    {
        public Int32 dwTopLeftX;  //x方向矩形框左上角  0-800
        public Int32 dwTopLeftY;  //y方向矩形框左上角 0-450
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szReserve;  //保留字段
    }

    public struct NETDEV_ALARM_INFO_S
    {
        public Int32 dwAlarmType;   //报警类型  报警枚举范围为:0-1500
        public Int64 tAlarmTime;   //报警时间
        public Int32 dwChannelID;  //通道号
        public ushort wIndex;   //通道索引
        /// <summary>
        /// Without a MarshalAs attribute this string is marshalled as a pointer to an ANSI string,
        /// so the field is pointer-sized, while byRes below is stored inline as 10 characters.
        /// </summary>
        public String pszName;  //通道名称
        public Int32 dwTotalBandWidth;  //总带宽
        public Int32 dwUnusedBandwidth;  //未用带宽
        public Int32 dwTotalStreamNum;  //总路数
        public Int32 dwFreeStreamNum;   //未占用路数
        public Int32 dwMediaMode;   //媒体模式
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public String byRes;    //字段对齐
    }

    public struct NETDEV_ALARM_INPUT_INFO_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szName;   //报警输入通道名称
    }

    public struct NETDEV_ALARM_INPUT_LIST_S
    {
        public Int32 dwSize;   //结构体长度
        /// <summary>
        /// Fixed table of 64 entries, each an inline 64-character name, so the list struct has the
        /// same size however many inputs the device reports.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public NETDEV_ALARM_INPUT_INFO_S[] astAlarmInputInfo;  //报警通道列表
    }

    /// <summary>
    /// Values are explicit, starting at -1 for none, because the field is marshalled as its plain
    /// integer value.
    /// </summary>
    public enum NETDEV_AUDIO_SAMPLE_FORMAT_E
    {
        NETDEV_AUDIO_SAMPLE_FMT_NONE = -1,
        NETDEV_AUDIO_SAMPLE_FMT_U8 = 0,
        NETDEV_AUDIO_SAMPLE_FMT_S16 = 1,
        NETDEV_AUDIO_SAMPLE_FMT_S32 = 2,
        NETDEV_AUDIO_SAMPLE_FMT_FLT = 3,
        NETDEV_AUDIO_SAMPLE_FMT_DBL = 4
    }

    public struct NETDEV_AUDIO_SAMPLE_PARAM_S
    {
        public Int32 dwChannels;                       // 通道数，可取值范围为1~2，默认值为1
        public Int32 dwSampleRate;                     // 采样率，可取值范围为8K/16K，默认值为16K
        public NETDEV_AUDIO_SAMPLE_FORMAT_E enSampleFormat;                 // 采样深度 可取值范围为16bit、8bit和浮点数（float）  默认16bit
    }

    /// <summary>
    /// Values start at 1, so a zero-initialized field holds none of these members.
    /// </summary>
    public enum NETDEV_BOOLEAN_MODE_E
    {
        NETDEV_BOOLEAN_MODE_OPEN = 1,     //打开
        NETDEV_BOOLEAN_MODE_CLOSE = 2,    //关闭
        NETDEV_BOOLEAN_MODE_INVALID = 3   //无效枚举值
    }

    /// <summary>
    /// 报警输出通道信息
    /// </summary>
    public struct NETDEV_ALARM_OUTPUT_INFO_S
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szName;  //名字
        public Int32 dwChancelId;   //通道Ｉｄ
        public Int32 enDefaultStatus;  //状态
        public Int32 dwDurationSec;   //持续时长s
        public Int32 dwOutputNum;     //报警输出编号
    }

    /// <summary>
    /// 报警输出通道列表
    /// </summary>
    public struct NETDEV_ALARM_OUTPUT_LIST_S
    {
        public Int32 dwSize;     //报警输出通道数
        /// <summary>
        /// Same fixed 64-slot layout as the input list; each slot is a 64-character inline name
        /// followed by four ints.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public NETDEV_ALARM_OUTPUT_INFO_S[] astAlarmOutputInfo;  //报警输出通道列表
    }


    public class NETSDKPrivate
    {
        /// <summary>
        /// Loading by full path puts the module in the process, so later DllImport calls that name
        /// NetDEVSDK.dll bind to this copy.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern IntPtr LoadLibraryA([MarshalAs(UnmanagedType.LPStr)] String dllToLoad);

        /// <summary>
        /// CharSet.Auto resolves to the Unicode SetDllDirectoryW on current Windows; the folder is
        /// also searched for NetDEVSDK.dll's own dependencies.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern Boolean SetDllDirectory(String path);


        /// <summary>
        /// url goes out as an ANSI char*; the callback is an IntPtr, so a managed delegate must be
        /// turned into a pointer with Marshal.GetFunctionPointerForDelegate and kept alive while
        /// data arrives.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr NETDEV_FastRealPlayByUrl(IntPtr lpUserID,string url,ref LPNETDEV_PREVIEWINFO_S pstPreviewInfo, IntPtr cbPlayDataCallBack,IntPtr lpUserData);


        /// <summary>
        /// ref lets the native call replace pstPicData with a pointer it chooses; the status comes
        /// back as an Int32 rather than a Boolean.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Int32 NETDEV_TriggerSync(IntPtr lpUserID, ref IntPtr pstPicData);


        /// <summary>
        /// Both modes come back through out parameters; the Boolean result is marshalled as a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Boolean NETDEV_GetPtzAndFixMode(IntPtr lpUserID,out Int32 pdwPtzMode,out Int32 pdwInstallMode);

        [DllImport("NetDEVSDK.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern Boolean NETDEV_SetPtzAndFixMode(IntPtr lpUserID, Int32 pdwPtzMode, Int32 pdwInstallMode);

       

    /// <summary>
    /// Reports process bitness, not OS bitness: a 32-bit process on 64-bit Windows gets false and
    /// loads the LibV3 copy.
    /// </summary>
    public static Boolean Is64Bit
    {
        get
        {
            return Environment.Is64BitProcess;
        }
    }
    /// <summary>
    /// Runs once, before any static member of NETSDKPrivate is first used, so the folder is on the
    /// search path and the DLL is loaded before any extern call binds.
    /// </summary>
    static  NETSDKPrivate()
    {
        // CodeBase is a file URI; LocalPath turns it into a file system path, and GetDirectoryName
        // then drops the file name.
        var path = new Uri(typeof(NETDEVSDK).Assembly.CodeBase).LocalPath;
        String execPath = System.IO.Path.GetDirectoryName(path);

        // Both folder names start and end with a backslash because GetDirectoryName returns no
        // trailing separator, so directory D becomes D\LibV3X64\NetDEVSDK.dll in a 64-bit process.
        String libPath = Is64Bit ? @"\LibV3X64\" : @"\LibV3\";

        SetDllDirectory(execPath + libPath);

        // Neither Win32 result is checked, so a failed load only shows up when an extern call
        // first binds.
        LoadLibraryA(execPath + libPath + "NetDEVSDK.dll");
    }
}
}
