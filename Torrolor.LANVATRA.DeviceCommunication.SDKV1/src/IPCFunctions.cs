using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using System.Windows.Forms;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    public class IPCFunctions : IPCStructs
    {
        #region ---------调用协议栈接口-------------
        /// <summary>
        /// 动态库名称
        /// </summary>
        protected const string DLLPath = @"LibV1\imos_mw_sdk.dll";

        /// <summary>
        /// 终止协议栈
        /// </summary>
        /// <returns></returns>
        [DllImport(DLLPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_Cleanup();

        /// <summary>
        /// 初始化协议栈
        /// </summary>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_Initiate", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_Initiate();

        /// <summary>
        /// The same two entry points from MW_SDK.dll, loaded by name from the DLL search path, and
        /// called with cdecl, matching how that library exports them.
        /// </summary>
        [DllImport("MW_SDK.dll", EntryPoint = "IMOS_MW_Initiate", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint MW_SDK_Initiate(); // 初始化SDK

        [DllImport("MW_SDK.dll", EntryPoint = "IMOS_MW_Cleanup", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint MW_SDK_Cleanup();

        /// <summary>
        /// 登陆系统
        /// </summary>
        /// <param name="pcUserName"></param>
        /// <param name="pcPassword"></param>
        /// <param name="pcServerIP"></param>
        /// <param name="usServerPort"></param>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_Login", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_Login(string pcUserName, string pcPassword, string pcServerIP, UInt16 usServerPort, byte[] pcUserID);

        /// <summary>
        /// 设置设备状态上报回调函数
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetStatusCallback", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetStatusCallback(IntPtr function);

        /// <summary>
        /// 设置设备状态上报回调函数
        /// </summary>
        /// <param name="pfStatusReportCBFun"></param>
        /// <returns></returns>
        [DllImport(DLLPath, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetStatusCallback(IMOS_MW_STATUS_REPORT_CALLBACK_PF pfStatusReportCBFun);

        /// <summary>
        /// 设备固件升级
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pcFile"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_Upgrade", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_Upgrade(byte[] pcUserID, byte[] pcFile);

        /// <summary>
        /// 登出系统
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_Logout", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_Logout(byte[] pcUserID);

        /// <summary>
        /// 设置日志等级、文字、大小
        /// </summary>
        /// <param name="ulLogLevel"></param>
        /// <param name="pcLogPath"></param>
        /// <param name="ulLogSize"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetLog", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetLog(UInt32 ulLogLevel, byte[] pcLogPath,
            UInt32 ulLogSize);

        /// <summary>
        /// 设备状态信息查询
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="pStatusInfo"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetDeviceStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_GetDeviceStatus(byte[] pcUserID,
            UInt32 ulChannel,
            UInt32 ulCmdType,
            IMOS_MW_PTZ_ABSPOSITION_S* pStatusInfo);

        /// <summary>
        /// 设备状态信息查询
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="pStatusInfo"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetDeviceStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_GetDeviceStatus(byte[] pcUserID,
            UInt32 ulChannel,
            UInt32 ulCmdType,
            IMOS_MW_PTZ_ABSZOOM_S* pStatusInfo);

        /// <summary>
        /// 设备状态信息查询
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="pStatusInfo"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetDeviceStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_GetDeviceStatus(byte[] pcUserID, UInt32 ulChannel, UInt32 ulCmdType, ref IMOS_MW_BASIC_DEVICE_INFO_S pStatusInfo);


        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pulBufferLen"></param>
        /// <param name="pConfigDataBuf"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_GetConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, ref UInt32 pulBufferLen, IntPtr pConfigDataBuf);

        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pulBufferLen"></param>
        /// <param name="pConfigDataBuf"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_GetConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, ref UInt32* pulBufferLen, void* pConfigDataBuf);



        /// <summary>
        /// 业务设置接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_SetConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, UInt32* pulBufferLen, void* pConfigDataBuf);

        /// <summary>
        /// 业务设置接口 结构体IMOS_MW_ENCODE_INFO_S、IMOS_MW_VIDEO_PARAM_S
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulBufferLen"></param>
        /// <param name="pConfigDataBuf"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern UInt32 IMOS_MW_SetConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, UInt32 ulBufferLen, IntPtr pConfigDataBuf);

        /// <summary>
        /// 删除告警通道配置接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pConfigDataBuf"></param>
        /// <param name="pulBufferLen"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_DelConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_DelConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, UInt32 pulBufferLen, IntPtr pConfigDataBuf);

        /// <summary>
        /// 删除配置接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pConfigDataBuf"></param>
        /// <param name="pulBufferLen"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_DelConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_DelConfig(byte[] pcUserID, UInt32 ulCmdType, UInt32 ulChannel, UInt32* pulBufferLen, void* pConfigDataBuf);

        /// <summary>
        /// 开启指定设备的媒体流，获取码流句柄
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulStreamID"></param>
        /// <param name="ulTransMode"></param>
        /// <param name="pcIpAddress"></param>
        /// <param name="usPort"></param>
        /// <param name="bKeepAlive"></param>
        /// <param name="pulStreamHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_StartMediaStream", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_StartMediaStream(byte[] pcUserID, UInt32 ulChannel, UInt32 ulStreamID, UInt32 ulTransMode, string pcIpAddress, UInt16 usPort, bool bKeepAlive, ref UInt32 pulStreamHandle);

        /// <summary>
        /// 关闭媒体流
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulStreamHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_StopMediaStream", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_StopMediaStream(byte[] pcUserID, UInt32 ulStreamHandle);

        /// <summary>
        /// 开始视频图像渲染
        /// </summary>
        /// <param name="ulWndHandle"></param>
        /// <param name="ulStreamHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_StartPlay", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_StartPlay(UInt32 ulWndHandle, UInt32 ulStreamHandle);

        /// <summary>
        /// 结束视频图像渲染
        /// </summary>
        /// <param name="ulWndHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_StopPlay", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_StopPlay(UInt32 ulWndHandle);

        /// <summary>
        /// 开始视频播放
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="ulStreamID"></param>
        /// <param name="ulTransMode"></param>
        /// <param name="ulWndHandle"></param>
        /// <param name="pulStreamHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_RealPlay", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_RealPlay(byte[] pcUserID, UInt32 ulChannel, UInt32 ulStreamID, UInt32 ulTransMode, UInt32 ulWndHandle, ref UInt32 pulStreamHandle);

        /// <summary>
        /// 停止视频播放
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulStreamHandle"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_StopRealPlay", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_StopRealPlay(byte[] pcUserID, UInt32 ulStreamHandle);

        /// <summary>
        /// 屏幕抓拍
        /// </summary>
        /// <param name="ulStreamHandle"></param>
        /// <param name="ulPicType"></param>
        /// <param name="pcFileName"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_LocalSnapShot", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_LocalSnapShot(UInt32 ulStreamHandle, UInt32 ulPicType,
            byte[] pcFileName);

        /// <summary>
        /// 恢复默认参数
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_RestoreConfig", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_RestoreConfig(byte[] pcUserID);

        /// <summary>
        /// 设置解码回调函数
        /// </summary>
        /// <param name="ulStreamHandle"></param>
        /// <param name="pfnDecodeVideoDataCBFun"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetDecodedVideoDataCallback", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetDecodedVideoDataCallback(UInt32 ulStreamHandle, IMOS_MW_DECODE_VIDEO_DATA_CALLBACK_PF pfnDecodeVideoDataCBFun, bool bContinue, int lReserved);

        /// <summary>
        /// 获取视频参数
        /// </summary>
        /// <param name="ulStreamHandle"></param>
        /// <param name="pstVideoParam"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_GetVideoParam", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_GetVideoParam(UInt32 ulStreamHandle, ref IMOS_MW_VIDEO_PARAM_S pstVideoParam);

        /// <summary>
        /// 设置缓冲策略
        /// </summary>
        /// <param name="ulWndHandle"></param>
        /// <param name="ulPictureFluency"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetPictureFluency", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetPictureFluency(UInt32 ulWndHandle, UInt32 ulPictureFluency);
        #endregion

        #region ---------控制、测试类接口-------------
        /// <summary>
        /// 摄像机/产线测试类接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pstEquipMsg"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTestProcess", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_EquipmentTestProcess(byte[] pcUserID, IMOS_MW_EQUIPMENT_MSG_S* pstEquipMsg);

        /// <summary>
        /// 摄像机/产线测试类接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pstEquipMsg"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTestProcess", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_EquipmentTestProcess(byte[] pcUserID, IMOS_MW_EQUIPMENT_AUDIO_LOOP_INFO* pstEquipMsg);

        /// <summary>
        ///云台PTZ操作接口
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pstPtzCommand"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_PtzCommand", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_PtzCommand(byte[] pcUserID, UInt32 ulChannel, ref IMOS_MW_PTZ_COMMAND_S pstPtzCommand);

        /// <summary>
        /// 云台PTZ绝对位置移动
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulChannel"></param>
        /// <param name="pstAbsZoom"></param>
        /// <param name="pstAbsPosition"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_PTZAbsoluteMove", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern unsafe UInt32 IMOS_MW_PTZAbsoluteMove(byte[] pcUserID, UInt32 ulChannel, IMOS_MW_PTZ_ABSZOOM_S* pstAbsZoom, IMOS_MW_PTZ_ABSPOSITION_S* pstAbsPosition);

        /// <summary>
        /// 音频环回测试
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulMode"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetAudioLoopMode", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetAudioLoopMode(byte[] pcUserID, UInt32 ulMode);


        /// <summary>
        /// 获取音频环回测试结果
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pstResult"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetAudioLoopResult", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetAudioLoopResult(byte[] pcUserID, ref IMOS_MW_AUDIO_LOOP_INFO_S pstResult);


        /// <summary>
        /// IR-CUT切换
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulSwitch"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetIRCut", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetIRCut(byte[] pcUserID, UInt32 ulSwitch);


        /// <summary>
        /// 启动镜头定位
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulThreshold"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_StartLensReversal", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_StartLensReversal(byte[] pcUserID, UInt32 ulThreshold);



        /// <summary>
        /// 查询镜头定位结果
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="plRet">1完成、0未完成、-1失败</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetLensReversalResult", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetLensReversalResult(byte[] pcUserID, ref UInt32 plRet);


        /// <summary>
        /// 查询感光芯片水平偏移
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="plOffsetX"></param>
        /// <param name="plOffsetY"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetSensorOffset", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetSensorOffset(byte[] pcUserID, ref Int32 plOffsetX, ref Int32 plOffsetY);


        /// <summary>
        /// 设置感光芯片水平偏移
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="lOffsetX">-255～255</param>
        /// <param name="lOffsetY">-255～255</param>
        /// <param name="bSaveFlag"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetSensorOffset", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetSensorOffset(byte[] pcUserID, Int32 lOffsetX, Int32 lOffsetY, bool bSaveFlag);


        /// <summary>
        /// 设置感光芯片翻转
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="bReverseFlag"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetSensorReverse", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetSensorReverse(byte[] pcUserID, bool bReverseFlag);


        /// <summary>
        /// 镜头使能
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_LensPowerOn", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_LensPowerOn(byte[] pcUserID);


        /// <summary>
        /// 镜头失能
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_LensPowerOff", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_LensPowerOff(byte[] pcUserID);


        /// <summary>
        /// 查询当前调焦电机位置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="plFocusSteps"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetFocusPosition", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetFocusPosition(byte[] pcUserID, ref UInt32 plFocusSteps);


        /// <summary>
        /// 设置当前调焦电机位置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="lFocusSteps"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetFocusPosition", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetFocusPosition(byte[] pcUserID, UInt32 lFocusSteps);


        /// <summary>
        /// 查询标准后背焦位置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="plBackFocusPos"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetStandardBackFocusPos", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetStandardBackFocusPos(byte[] pcUserID, ref UInt32 plBackFocusPos);


        /// <summary>
        /// 镜头电机错误测试
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_StartLensMotorError", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_StartLensMotorError(byte[] pcUserID);


        /// <summary>
        /// 镜头电机错误查询结果
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pbTestFinish"></param>
        /// <param name="pstLensMotorErr"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_CheckLensMotorError", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_CheckLensMotorError(byte[] pcUserID, ref bool pbTestFinish, ref IMOS_MW_EQUIPMENT_LENSMOTORERR pstLensMotorErr);


        /// <summary>
        /// 启动长焦定位
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_StartTeleFocus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_StartTeleFocus(byte[] pcUserID);


        /// <summary>
        /// 查询长焦定位结果
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pulValue"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_CheckTeleFocus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_CheckTeleFocus(byte[] pcUserID, ref UInt32 pulValue);

        /// <summary>
        /// 拍摄FPN
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="bEnable">ture 开始拍摄 false 结束拍摄</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SetFpnCapture", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SetFpnCapture(byte[] pcUserID, bool bEnable);

        /// <summary>
        /// 获取FPN拍摄状态
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pbStatus">ture 拍摄中 false 拍摄完成</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetFpnStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetFpnStatus(byte[] pcUserID, ref UInt32 pbStatus);

        /// <summary>
        /// 启动测定后背焦
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_ResetABF", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_ResetABF(byte[] pcUserID);

        /// <summary>
        /// 获取测定后背焦状态
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pbStatus">0 测定中 1 已完成</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_ABFResetStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_ABFResetStatus(byte[] pcUserID, ref UInt32 pbStatus);

        /// <summary>
        /// 清除OSD
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_CleanUpOSD", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_CleanUpOSD(byte[] pcUserID);

        /// <summary>
        /// 关闭码流
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_CloseStream", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_CloseStream(byte[] pcUserID);

        /// <summary>
        /// 查询指定倍率下理论调焦位置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulZoomRatio"></param>
        /// <param name="plFocusPos"></param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetFocusPosByZoom", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetFocusPosByZoom(byte[] pcUserID, UInt32 ulZoomRatio, ref Int32 plFocusPos);

        /// <summary>
        /// 查询镜头初始化状态
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulMotorType">0：镜头变倍电机、1：镜头调焦电机</param>
        /// <param name="pulStatus">0：镜头电机初始化失败、1：镜头电机初始化成功、2：镜头电机初始化中</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetLensMotorInitStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetLensMotorInitStatus(byte[] pcUserID, UInt32 ulMotorType, ref Int32 pulStatus);

        /// <summary>
        /// 启动测定后背焦命令
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulCmdType">1表示启动,0表示停止启动测定后背焦</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_SetManualBackFocus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_SetManualBackFocus(byte[] pcUserID, UInt32 ulCmdType);

        /// <summary>
        /// 获取测定后背焦状态命令
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="pulStatus">输出,0:测定未开始,1:测定中,2:已完成.</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_GetBackFocusStatus", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_GetBackFocusStatus(byte[] pcUserID, ref UInt32 pulStatus);

        /// <summary>
        /// 保存后背焦标定位置
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="plBackFocusPos">输出,后背焦位置</param>
        /// <returns></returns>
        [DllImport(DLLPath, EntryPoint = "IMOS_MW_EquipmentTest_SaveStandardBackFocusPos", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        protected static extern UInt32 IMOS_MW_EquipmentTest_SaveStandardBackFocusPos(byte[] pcUserID, ref Int32 plBackFocusPos);

        #endregion

        #region --------接口中用到的委托--------
        public delegate void IMOS_MW_DECODE_VIDEO_DATA_CALLBACK_PF(uint ulStreamHandle, ref IMOS_MW_PICTURE_DATA_S pstPictureData, int lUserParam, int lReserved);

        /// <summary>
        /// 委托状态上报回调函数
        /// </summary>
        /// <param name="pcUserID"></param>
        /// <param name="ulReportType"></param>
        /// <param name="pParam"></param>
        /// <returns></returns>
        public delegate void IMOS_MW_STATUS_REPORT_CALLBACK_PF(IntPtr pcUserID, uint ulReportType, IntPtr pParam);

        #endregion
    }
}
