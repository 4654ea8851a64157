/*
 * Declares the fixed-layout value types that carry data to and from the native IPC SDK: device
 * identity, network settings, video stream and encoder settings, picture buffers, image tuning,
 * OSD overlays, serial pass-through messages, lens motor errors, PTZ commands and positions, scene
 * triggers and auto-send streams. The types are nested in one class, so outside code names them as
 * IPCStructs.X. Plain C# structs get sequential layout by default, and nested structs are laid out
 * inline, so field order and size alone set the native offsets. Larger structs are built by
 * embedding the smaller ones, and several *_CFG_S types pair an image-type selector with one
 * settings block.
 */
using System.Runtime.InteropServices;
using System;

// 命名空间
namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    public class IPCStructs
    {

        /************************************** 
         * 基本能力 
        **************************************/
        // 基本设备信息结构体
        public struct IMOS_MW_BASIC_DEVICE_INFO_S
        {
            /// <summary>
            /// Eight 256-byte fields give a 2048-byte block. When the struct is marshalled to
            /// native memory, each ByValArray array must hold exactly 256 elements, or marshalling
            /// throws ArgumentException. The bytes come back raw, so the caller has to choose the
            /// text encoding and find where each value ends.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szManufacturer;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szDeviceModel;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szSerialNumber;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szDeviceMAC;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szFirmwareVersion;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szHardwareID;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szPCBVersion;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 256)]
            public Byte[] szUbootVersion;
        }



        /************************************** 
         * 网络接口 
        **************************************/
        public struct IMOS_MW_NETWORK_INTERFACE_CFG_S
        {
            /// <summary>
            /// Field order gives 4 + 36 + 36 + 4 + 3 × 64 + 4 = 276 bytes with no padding, because
            /// every uint falls on a four-byte boundary. Resizing any array shifts ulWorkMode and
            /// every field after it.
            /// </summary>
            public uint ulIPGetType;//IP配置方式 
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 36)]
            public Byte[] szUserName;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 36)]
            public Byte[] szPassword;
            public uint ulMTULen;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 64)]
            public Byte[] szIpAddress;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 64)]
            public Byte[] szIpNetmask;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 64)]
            public Byte[] szIpGateway;
            public uint ulWorkMode;
        }



        /*************************************
         * 音视频相关
        *************************************/

        //视频流编码参数配置结构体
        public struct IMOS_MW_VIDEO_ENCODER_CFG_S
        {
            public uint ulStreamID;  // 流ID

            /// <summary>
            /// The stream settings are embedded inline after the stream ID, so the struct is 4 + 44
            /// = 48 bytes. The nested type is declared further down, which C# permits.
            /// </summary>
            public IMOS_MW_VIDEO_STREAM_CONF_S stVideoStreamCfg;
        }

        //串口指令数据结构体
        public struct IMOS_MW_EQUIPMENT_MSG_S
        {
            /// <summary>
            /// Seven uints make 28 bytes, and the payload is a single uint held inline rather than
            /// a pointer or buffer. IMOS_MW_EQUIPMENT_AUDIO_LOOP_INFO repeats the same six-field
            /// header and replaces the payload with an eight-byte frequency/amplitude pair.
            /// </summary>
            public uint ulMsgType;      // 消息类型
            public uint ulMsgCmd;       // 消息命令
            public uint ulChannel;      // 通道
            public uint ulSubChannel;   // 子通道
            public uint Reserved;
            public uint ulMsgLen;       // 消息长度
            public uint ucMsgData;      // 消息数据
        };

        // 分辨率信息
        public struct IMOS_MW_RESOLUTION_S
        {
            public uint ulWidth;                                            // 图像宽
            public uint ulHeight;                                           // 图像高
        }

        /*************************************
         * 音视频参数配置
        *************************************/

        //视频流参数
        public struct IMOS_MW_VIDEO_PARAM_S
        {
            public uint ulFrameRate;   // 帧率
            public uint ulBitRate;     // 码率
            public uint ulRecvPktNum;  // 接收包数
            public uint ulLostPktNum;  // 丢包数
            public uint ulAllFrameNum; // 总帧数
            public uint ulLostFrameNum;// 丢帧数
        } ;

        //视频流配置
        public struct IMOS_MW_VIDEO_STREAM_CONF_S
        {
            /// <summary>
            /// Inside a struct, bool is marshalled by default as a four-byte Win32 BOOL. This field
            /// therefore takes 4 bytes, and the struct is 4 + 4 + 8 + 7 × 4 = 44 bytes.
            /// </summary>
            public bool bIsEnable;                  // 流使能
            public uint ulEncodeFmt;                // 编码格式
            public IMOS_MW_RESOLUTION_S stResolution;   // 分辨率
            public uint ulBitRate;                  // 目标码率
            public uint ulFrameRate;                // 目标帧率
            public uint ulGopType;                  // 编码GOP类型
            public uint ulIInterval;                // I帧间隔
            public uint ulEncMode;
            public uint ulQuality;
            public uint ulSmoothValue;
        }



        /* 视频输入模式参数结构体 */
        public struct IMOS_MW_VIDEOIN_MODE_CFG_S
        {
            public IMOS_MW_RESOLUTION_S stResolution;         // 分辨率
            public uint ulFrameRate;   // 编码帧率
        }

        // 图片数据
        public struct IMOS_MW_PICTURE_DATA_S
        {
            /// <summary>
            /// IntPtr is four bytes in a 32-bit process and eight in a 64-bit one, so this struct
            /// is 48 or 64 bytes depending on bitness. Both arrays need exactly four elements when
            /// marshalled to native memory. Only the pointer values are stored here; the memory
            /// they point to lies outside the struct.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            public IntPtr[] pucData;                // 数据指针  IntPtr[4]
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] ulLineSize;                // 每行的大小  uint[4]
            public uint ulPicHeight;                // 图片高度
            public uint ulPicWidth;                 // 图片宽度
            public uint ulRenderTimeType;           // RTC时钟类型
            public uint dlRenderTime;               // 解码时间

        }

        //点坐标结构体
        public struct IMOS_MW_POINT_S
        {
            public uint ulX;      //x坐标  
            public uint ulY;      //y坐标  
        }

        // 矩形信息
        public struct IMOS_MW_RECTANGLE_S
        {
            /// <summary>
            /// Two inline points make 16 bytes. The coordinates are uint, so a negative offset
            /// cannot be expressed.
            /// </summary>
            public IMOS_MW_POINT_S stTopLeft;                                     // 左上角点
            public IMOS_MW_POINT_S stBotRight;                                    // 右下角点
        }


        /*************************************
         * 图像增强
         **********************************/
        //宽动态
        public struct IMOS_MW_WDR_S
        {
            public uint ulMode;
            public uint ulExpRatio;
        }

        //自定义曝光
        public struct IMOS_MW_CUSTOM_EXPOSURE_S
        {
            public uint ulMaxIris;
            public uint ulMinIris;
            public uint ulSlowShutter;
            public uint ulFastShutter;
            public uint ulMaxGain;
            public uint ulMinGain;
        }

        //慢快门
        public struct IMOS_MW_SLOW_SHUTTER_S
        {
            public bool bEnable;
            public uint ulMaxSlowShutter;
        }

        //测光
        public struct IMOS_MW_METERING_S
        {
            public uint ulMode;
            public IMOS_MW_RECTANGLE_S stArea;                        // 测光区域
        }

        //日夜切换
        public struct IMOS_MW_DAYNIGHT_S
        {
            public uint ulMode;
            public uint ulSensitivity;
        }

        //曝光
        public struct IMOS_MW_EXPOSURE_S
        {
            public uint ulMode;
            /// <summary>
            /// lExpCompensate is the only signed field, so a compensation below zero keeps its
            /// sign. The nested blocks are embedded in the order listed, giving 20 + 24 + 8 + 8 +
            /// 20 + 8 = 88 bytes; the slow-shutter block counts 8 because its bool is a four-byte
            /// BOOL.
            /// </summary>
            public int lExpCompensate;
            public uint ulIris;
            public uint ulShutter;
            public uint ulGain;
            public IMOS_MW_CUSTOM_EXPOSURE_S stCustomExposure;
            public IMOS_MW_SLOW_SHUTTER_S stSlowShutter;
            public IMOS_MW_WDR_S stWDR;
            public IMOS_MW_METERING_S stMetering;
            public IMOS_MW_DAYNIGHT_S stDayNight;
        }

        //曝光配置
        public struct IMOS_MW_EXPOSURE_CFG_S
        {
            /// <summary>
            /// ulImageType comes first and one settings block follows. The focus, image-enhance, IR
            /// and laser configurations below have the same shape.
            /// </summary>
            public uint ulImageType;
            public IMOS_MW_EXPOSURE_S stExposure;
        }


        //聚焦
        public struct IMOS_MW_FOCUS_S
        {
            public uint ulFocusMode;
            public uint ulAutoFocusSense;
            public uint ulManualFocusMinDistance;
        }

        //聚焦配置
        public struct IMOS_MW_FOCUS_CFG_S
        {
            public uint ulImageType;
            public IMOS_MW_FOCUS_S stFocus;
        }

        //缺陷点坐标信息
        public struct IMOS_MW_DEFECTPIXEL_INFO
        {
            public uint ulStartX;      //缺陷像素坐标列号
            public uint ulWidth;	   //从ulStartX开始向右宽度（不大于5，超出5的向左开始计算宽度），1-表示1个像素有缺陷点，2-表示2个像素有缺陷点
        }

        //锐化
        public struct IMOS_MW_SHARPNESS_S
        {
            public uint ulMode;
            public uint ulSharpness;
        }

        //降噪
        public struct IMOS_MW_DENOISE_S
        {
            public uint ul2DLevel;
            public uint ul3DLevel;
        }

        //图像增强
        public struct IMOS_MW_IMAGE_ENHANCE_S
        {
            public uint ulBrightness;
            public uint ulContrast;
            public uint ulSaturation;
            public uint ulHue;
            public IMOS_MW_SHARPNESS_S stSharpness;
            public IMOS_MW_DENOISE_S stDenoise;
            public uint ulMirrorMode;
        }

        //图像增强配置
        public struct IMOS_MW_IMAGE_ENHANCE_CFG_S
        {
            public uint ulImageType;
            public IMOS_MW_IMAGE_ENHANCE_S stImageEnhance;
        }

        //红外补灯工作状态
        public struct IMOS_MW_IR_CTRL_S
        {
            public uint ulIrCtrlMode;
            public uint ulNearIrLed;
            public uint ulMiddleIrLed;
            public uint ulFarIrLed;
            public uint ulSenseLevel;
        }

        //红外补灯配置
        public struct IMOS_MW_IR_CTRL_CFG_S
        {
            public uint ulImageType;
            public IMOS_MW_IR_CTRL_S stIrCtrl;
        }

        //激光灯工作状态
        public struct IMOS_MW_LASER_CTRL_S
        {
            public uint ulIrCtrlMode;
            public uint ulNearIrLed;
            public uint ulMiddleIrLed;
            public uint ulFarIrLed;
            /// <summary>
            /// ulSenseLevel is a 32-bit float here, while the IR struct above holds a uint at the
            /// same offset. Both are 20 bytes, but the two types cannot be swapped, because the
            /// same four bytes are read differently.
            /// </summary>
            public float ulSenseLevel;
        }

        //激光灯配置
        public struct IMOS_MW_LASER_CTRL_CFG_S
        {
            public uint ulImageType;
            public IMOS_MW_LASER_CTRL_S stIrCtrl;
        }




        /*************************************
        * OSD叠加配置
        *************************************/



        //OSD叠加配置
        public struct IMOS_MW_INFO_OSD_S
        {
            /// <summary>
            /// bEnable takes four bytes as a BOOL. astInfoParam must be allocated with exactly
            /// eight elements before marshalling, and each element is embedded inline rather than
            /// referenced.
            /// </summary>
            public uint ulIndex;           
            public bool bEnable;           
            
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 8)]
            public IMOS_MW_OSD_INFO_PARAM_S[] astInfoParam;
            public IMOS_MW_RECTANGLE_S stArea;
        }

        public struct IMOS_MW_INFO_OSD_CFG_S
        {
        
            /// <summary>
            /// astInfoOSD always has room for three areas, each embedded inline. The array must
            /// hold exactly three elements when marshalled, whatever value ulAreaNum has.
            /// </summary>
            public uint ulAreaNum;
   
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]
            public IMOS_MW_INFO_OSD_S[] astInfoOSD;

        }

        //OSD信息参数结构体
        public struct IMOS_MW_OSD_INFO_PARAM_S
        {
            /// <summary>
            /// The array has 64 elements. Its byte width in native memory follows the marshaller's
            /// character-set setting, which this struct leaves at the default.
            /// </summary>
            public uint ulInfoType;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 64)]
          
            public Char[] szValue;
        }

        //透传串口音频信息
        public struct IMOS_MW_EQUIPMENT_AUDIO_LOOP_INFO
        {
            public uint ulMsgType;      // 消息类型
            public uint ulMsgCmd;       // 消息命令
            public uint ulChannel;      // 通道
            public uint ulSubChannel;   // 子通道
            public uint Reserved;
            public uint ulMsgLen;       // 消息长度
            /// <summary>
            /// The payload struct is embedded after the six-uint header shared with
            /// IMOS_MW_EQUIPMENT_MSG_S, giving 24 + 8 = 32 bytes.
            /// </summary>
            public IMOS_MW_AUDIO_LOOP_INFO_S ucMsgData;      // 消息数据
        }

        // 音频透传信息
        public struct IMOS_MW_AUDIO_LOOP_INFO_S
        {
            public uint ulFrequency;
            public uint ulAmplitude;
        }


        /*************************************
         * 镜头电机错误信息
        *************************************/

        // 镜头相关错误信息
        public struct IMOS_MW_EQUIPMENT_LENSMOTORERR
        {
            /// <summary>
            /// Five signed ints make 20 bytes, so each value read back from native code can be
            /// negative.
            /// </summary>
            public int lZoomStrokeErr;
            public int lFocusStrokeErr;
            public int lZoomReverseErr;
            public int lFocusReverseErr;
            public int lIrisErr;
        };

        /************************************** 
         * ptz 
        **************************************/

        // ptz协议配置
        public struct IMOS_MW_PTZ_CFG_S
        {
            /// <summary>
            /// The name array must be allocated with exactly 16 elements when marshalled, which
            /// makes the struct 16 + 4 + 4 = 24 bytes.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 16)]
       
            public Byte[] szPtzFactoryName;
            public uint ulAddr;
            public uint ulPtzMode;
        }

        //ptz基本控制参数
        public struct IMOS_MW_PTZ_COMMAND_S
        {
            /// <summary>
            /// All three parameters are signed, so values below zero pass through unchanged. The
            /// command field is a uint, while the command enums in SDKV1Define have an int base, so
            /// storing one of them here needs a cast.
            /// </summary>
            public uint ulPTZCmdID;     //云台控制命令,  IMOS_MW_PTZ_CMD_E
            public int lPTZCmdPara1;    //云台控制第一个参数
            public int lPTZCmdPara2;    //云台控制第二个参数
            public int lPTZCmdPara3;     //云台控制第三个参数
        }

        //绝对坐标
        public struct IMOS_MW_PTZ_ABSPOSITION_S
        {
            public float fLatitude;
            public float fLongitude;
            public float fMoveSpeed;
        }

        //电子调倍
        public struct IMOS_MW_PTZ_ABSZOOM_S
        {
            public float fPtzZoomNum;
            public float fPtzZoomSpeed;
        }

        public struct IMOS_MW_SCENE_TRIGGER_EX_S
        {
            /// <summary>
            /// Room for one condition is embedded inline, not an array, and two 12-byte time fields
            /// follow, so the struct is 4 + 16 + 12 + 12 = 44 bytes. The three fields after
            /// ulConditionNum are private: code outside the struct cannot set or read them, but
            /// marshalling still copies them, so they keep their place in the layout.
            /// </summary>
            public uint ulConditionNum;     //IMOS_MW_CONDITION_NUM_MAX

            private IMOS_MW_CONDITION_CFG_EX_S astConditionCfg;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 12)]
            private Byte[] szStartTime;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 12)]
            private Byte[] szEndTime;
        }

        /*************************************
         * 场景配置
        *************************************/

        // 白天黑夜切换的场景配置结构体
        public struct IMOS_MW_SCENE_CFG_EX2_S
        {
            /// <summary>
            /// Four 44-byte triggers follow the 64-byte name, the four-byte BOOL and the priority,
            /// giving 4 + 4 + 64 + 4 + 4 + 176 = 256 bytes. The name, the auto-switch flag and the
            /// triggers are private, so only ulSceneID, ulSceneType and ulPriority can be set from
            /// outside.
            /// </summary>
            public uint ulSceneID;      
            public uint ulSceneType;       
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 64)]
            private Byte[] szSceneName;
            private bool bAutoSwitch;
            public uint ulPriority;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            private IMOS_MW_SCENE_TRIGGER_EX_S[] astTrigger;
        }

        //条件信息配置类
        public struct IMOS_MW_CONDITION_CFG_EX_S
        {
            public uint ulType;
            public int lParam1;
            public int lParam2;
            public int lParam3;   
        }

        //条件信息配置类，用于获取设备能力功能
        public struct IMOS_MW_CONDITION_INFO_S
        {    
            public uint ulType;
            public uint ulValue;
        }






        public struct IMOS_MW_AUTOSEND_STREAM_CFG_S
        {
            public uint ulStreamNum;

            /// <summary>
            /// One stream entry is embedded inline after the count, giving 4 + 76 = 80 bytes.
            /// </summary>
            public IMOS_MW_AUTOSEND_STREAM_INFO_S astAutoSendStream;
        }

        public struct IMOS_MW_AUTOSEND_STREAM_INFO_S
        {
            public uint ulStreamID;

            public uint ulTransMode;

   
            /// <summary>
            /// Two uints, 64 address bytes and two ushorts make 4 + 4 + 64 + 2 + 2 = 76 bytes.
            /// Because usPort is a ushort, ports are limited to 0–65535, and usReserved keeps the
            /// size a multiple of four.
            /// </summary>
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst =64)]
            public Byte[] szIPAddr;

            public ushort usPort;

            public ushort usReserved;
        }



    }
}
