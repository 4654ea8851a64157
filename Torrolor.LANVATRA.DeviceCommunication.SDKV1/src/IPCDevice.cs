/*
 * Wraps one camera session of the native IMOS_MW functions, inherited from IPCFunctions, behind
 * methods that return ResultModel objects. Login stores the credentials and passes pcUserID to the
 * native login; every later configuration, PTZ and equipment-test call sends that buffer back.
 * StartRealPlay or StartMediaStream fills pulStreamHandle, which snapshots, stops and
 * GetVideoParam reuse, so Login must come first and a stream must be started before those calls.
 * Most setters read a struct with IMOS_MW_GetConfig, change a few fields and write it back with
 * IMOS_MW_SetConfig under the same config ID, and a few build a zeroed IMOS_MW_EQUIPMENT_MSG_S
 * message instead. Status 0 maps to SetData with an empty string, and any other status maps to
 * SetError with the number as text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;


using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    /// <summary>
    /// One instance stands for one device session. The login ID, the stream handle and the preview
    /// window handle are instance fields, so two cameras need two instances. All methods on one
    /// instance share whichever session and stream were opened last on it.
    /// </summary>
    public class IPCDevice : IPCFunctions, IIPCDevice
    {
        /// <summary>
        /// Returns the same ApiType value on every instance, whatever the login or stream state, so
        /// it identifies this implementation and reports nothing read from the device.
        /// </summary>
        public ApiType ApiType => ApiType.Universion;

        #region 常量定义

        /// <summary>
        /// Session buffer handed to IMOS_MW_Login and then sent back unchanged by Logout and by
        /// every configuration, PTZ and equipment-test call. Login must therefore succeed before
        /// any of those, and the buffer must not be replaced or resized between Login and Logout.
        /// </summary>
        private byte[] pcUserID = new byte[48];

        /// <summary>
        /// Credentials and address read only by the private Login(). The public Login overload
        /// overwrites all three before delegating, so afterwards they hold the most recently
        /// supplied values, even when that login failed.
        /// </summary>
        private string pcUserName = "admin";
        private string pcPassword = "PASSWORD_PLACEHOLDER";
        private string pcServerIP = "192.168.0.13";
        /// <summary>
        /// Preview window handle held as a 32-bit value. The main StartRealPlay stores it, and the
        /// fluency and play calls there and StopRealPlay() reuse it. Only the last window started
        /// is remembered, so StopRealPlay() stops that window alone.
        /// </summary>
        private uint ulWndHandle;

        /// <summary>
        /// IMOS_MW_StartMediaStream writes this handle through ref, in both StartRealPlay and
        /// StartMediaStream. Because the two share the field, starting a second stream replaces the
        /// first stream's handle. LocalSnapShot, GetVideoParam and every stop method read it, and
        /// no method resets it after a stop.
        /// </summary>
        private uint pulStreamHandle = 0;

        // 消息类型
        private uint IMOS_MW_TEST_MSG_GET = 0;
        /// <summary>
        /// Message types written into ulMsgType of equipment-test messages. SetSceneID,
        /// ControlASsistantFocus and ControlLaser(bool) send SET, and GetFocusValue sends the GET
        /// value declared just above.
        /// </summary>
        private uint IMOS_MW_TEST_MSG_SET = 1;
        private uint IMOS_MW_TEST_MSG_DEL = 2;
        // 消息命令
        private uint IMOS_MW_EQUIPMENT_TEST_IRCUTSWITCH = 10;
        /// <summary>
        /// Command codes written into ulMsgCmd by the message-building methods below: SetSceneID
        /// sends SCENETYPE, ControlASsistantFocus sends ASSISTANTFOCUS, ControlLaser(bool) sends
        /// LASERSWITCH and GetFocusValue sends FOCUSVALUE. The list is not in numeric order
        /// (FOCUSVALUE is 34 and sits before AUDIOLOOP's 18), so look codes up by name rather than
        /// by position.
        /// </summary>
        private uint IMOS_MW_EQUIPMENT_TEST_DEFECTPIXEL = 11;
        private uint IMOS_MW_EQUIPMENT_TEST_LASERSWITCH = 12;
        private uint IMOS_MW_EQUIPMENT_TEST_ASSISTANTFOCUS = 13;
        private uint IMOS_MW_EQUIPMENT_TEST_FPNCAPTURESWITCH = 14;
        private uint IMOS_MW_EQUIPMENT_TEST_FPNCAPTURESTATUS = 15;
        private uint IMOS_MW_EQUIPMENT_TEST_SCENETYPE = 16; //场景模式
        private uint IMOS_MW_EQUIPMENT_TEST_DOME_IRCTRL = 17; //设置球机白光模式下红外强度
        private uint IMOS_MW_EQUIPMENT_TEST_FOCUSVALUE = 34; //取对焦清晰度数值
        private uint IMOS_MW_EQUIPMENT_TEST_AUDIOLOOP = 18; //音频回采测试开关

        #endregion

        /// <summary>
        /// Optional error sink; assign a handler here to receive whatever LogError is given.
        /// </summary>
        public Action<object> ErrorFunc { get; set; }
        /// <summary>
        /// Invokes ErrorFunc with msg when a handler is assigned and returns silently otherwise, so
        /// a caller needs no null check of its own.
        /// </summary>
        private void LogError(object msg)
        {
            if (ErrorFunc != null)
                ErrorFunc(msg);
        }

        #region 基础功能测试

        /// <summary>
        ///     登录IPC
        /// </summary>
        private ResultModel<string> Login()
        {
            var result = new ResultModel<string>();
            // The native login receives the stored name, password and address together with the
            // pcUserID buffer. Every later call passes that same buffer as its session argument.
            uint ret = IMOS_MW_Login(pcUserName, pcPassword, pcServerIP, 0, pcUserID);
            // Result convention used throughout the class: a native status of 0 leads to SetData
            // with an empty string, and any other status goes to SetError as its decimal text. For
            // example, a status of 17 becomes the error string "17".
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        /// Stores the three arguments in the fields that the private Login reads and then calls it.
        /// The values stay in place afterwards, so a later parameterless login reuses them.
        /// </summary>
        public ResultModel<string> Login(string ServerIP, string UserName, string Password)
        {
            pcUserName = UserName;
            pcPassword = Password;
            pcServerIP = ServerIP;
            return Login();
        }

        /// <summary>
        ///     退出登录IPC
        /// </summary>
        public ResultModel<string> Logout()
        {
            var result = new ResultModel<string>();
            // Ends the session held in pcUserID, using the usual status mapping. The buffer keeps
            // its bytes afterwards and is only refilled by the next Login.
            uint ret = IMOS_MW_Logout(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        /// 下载设备日志
        /// </summary>
        /// <param name="filePath">日志路径</param>
        public void SetLog(string filePath)
        {
            // Returns nothing, so the native status never reaches the caller. The path is
            // converted with Encoding.Default, whose code page depends on the runtime and system
            // settings. The other two arguments are fixed values passed as they stand.
            IMOS_MW_SetLog(2, Encoding.Default.GetBytes(filePath), 1024);
        }


        public ResultModel<string> LocalSnapShot(string FileName)
        {
            var result = new ResultModel<string>();
            var buf1 = Encoding.Default.GetBytes(FileName);
            // Captures from the stream in pulStreamHandle, so a stream started by StartRealPlay or
            // StartMediaStream must be running. The format argument 0 is the same one
            // LocalSnapShot(FileName, true) sends.
            uint ret = IMOS_MW_LocalSnapShot(pulStreamHandle, 0, buf1);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> LocalSnapShot(string FileName,bool bmp)
        {
            // Maps the flag to the native format argument in inverted form: bmp true sends 0 and
            // bmp false sends 1. As a result, LocalSnapShot(name, true) and the one-argument
            // LocalSnapShot(name) make identical calls.
            uint bmpInt = 1;
            if (bmp)
                bmpInt = 0;
            var result = new ResultModel<string>();
            var buf1 = Encoding.Default.GetBytes(FileName);
            uint ret = IMOS_MW_LocalSnapShot(pulStreamHandle, bmpInt, buf1);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        /// Returns null for every argument and does not contact the device. The fluency value
        /// actually applied during preview is the fixed 1 sent inside StartRealPlay.
        /// </summary>
        public ResultModel<string> SetPictureFluency(int dwFluency)
        {
            return null;
        }

        /// <summary>
        ///     IPC系统升级
        /// </summary>
        /// <param name="pcFile">系统软件文件全路径</param>
        public ResultModel<string> SysUpdate(string pcFile)
        {
            // Sends the full file path, converted with Encoding.Default, together with the session
            // ID. The native call's status becomes the result once that call returns.
            var result = new ResultModel<string>();
            var strFileBuffer = Encoding.Default.GetBytes(pcFile);
            uint ret = IMOS_MW_Upgrade(pcUserID, strFileBuffer);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        ///     设置日夜模式
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ResultModel<string> ControlIRCut(bool IsDayMode)
        {
            var result = new ResultModel<string>();

            // On .NET Framework, HandleProcessCorruptedStateExceptions together with
            // SecurityCritical lets this catch block also receive access violations raised inside
            // the native calls. Any caught exception becomes an error result holding its message
            // instead of ending the process.
            try
            {
                // Day and night values for stDayNight.ulMode. ControlIRCutAndIRDefault writes 0
                // into the same field, a value neither constant here uses.
                uint EN_DN_MODE_DAY = 1;
                uint EN_DN_MODE_NIGHT = 2;

                // The unmanaged struct is read with GetConfig, edited in place and written back
                // with SetConfig under the same config ID 20. After a successful read, every
                // exposure field except the one assigned below keeps the value the device
                // reported.
                var pstExposureCfg =
                    (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                        System.Runtime.InteropServices.Marshal.AllocHGlobal(
                            sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

                // ulBufferSize is a pointer-typed variable whose value is the struct size itself,
                // not an address. It is passed by ref to GetConfig, which may change it, and
                // whatever value remains is what SetConfig receives as the size.
                var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
                // ulImageType is set before the read as a selector and set again after it, because
                // GetConfig writes the whole struct. The write must target image type 0, as the
                // read did.
                pstExposureCfg->ulImageType = 0;
                // The GetConfig status stored in ret is replaced by the SetConfig status two lines
                // down, so only the write decides the result.
                uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
                pstExposureCfg->ulImageType = 0;
                pstExposureCfg->stExposure.stDayNight.ulMode = IsDayMode ? EN_DN_MODE_DAY : EN_DN_MODE_NIGHT;
                ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);

                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                // Releases the AllocHGlobal buffer after both native calls have returned and the
                // result has been set; the pointer is not used after this line.
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
            }
            catch (Exception ex)
            {
                result.SetError(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 白光/红外切换(白光，红外默认大
        /// </summary>
        public unsafe ResultModel<string> ControlIRCutAndIRDefault()
        {
            var result = new ResultModel<string>();

            // Two read-modify-write passes run in order. The first sets the day/night mode of
            // exposure config 20 to 0. The second edits config 28 through IMOS_MW_IR_CTRL_CFG_S,
            // setting the control mode and all three LED levels to 0.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof(IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            // Writes 0 into the day/night mode, not the day (1) or night (2) values that
            // ControlIRCut uses.
            pstExposureCfg->stExposure.stDayNight.ulMode = 0;
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);

            ResultModel<string> resultModel = new ResultModel<string>();

            // Config ID 28 is the one ControlIR and the private ControlLaser also use, each laying
            // its own struct type over it.
            uint ulCmd = 28;


            var pstIRCtrlCfg =
                (IPCStructs.IMOS_MW_IR_CTRL_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_IR_CTRL_CFG_S));

            // The size variable is reassigned to the IR struct's size so that the second read and
            // write describe the second buffer rather than the exposure one.
            ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_IR_CTRL_CFG_S);
            uint ConfigRet = IMOS_MW_GetConfig(pcUserID, ulCmd, 0, ref ulBufferSize, pstIRCtrlCfg);
            pstIRCtrlCfg->ulImageType = 0;
            // Sets mode 0 with zero near, middle and far levels. ControlIR writes mode 3 and
            // caller-chosen levels into these same fields, so the two methods overwrite each
            // other's settings.
            pstIRCtrlCfg->stIrCtrl.ulIrCtrlMode = 0;
            pstIRCtrlCfg->stIrCtrl.ulNearIrLed = 0;
            pstIRCtrlCfg->stIrCtrl.ulMiddleIrLed = 0;
            pstIRCtrlCfg->stIrCtrl.ulFarIrLed = 0;
            ConfigRet = IMOS_MW_SetConfig(pcUserID, ulCmd, 0, ulBufferSize, pstIRCtrlCfg);

            // Success requires both SetConfig statuses to be 0: ret holds the exposure write and
            // ConfigRet holds the IR write.
            if (ret == 0 && ConfigRet == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
            return result;
        }


        /// <summary>
        ///     设置ICR
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> ControlICRMode(bool ColorCard)
        {
            try
            {
                var result = new ResultModel<string>();

                uint ret = 1;
                // ColorCard true sends 1 to IMOS_MW_EquipmentTest_SetIRCut and false sends 0. The
                // initial 1 in ret is always replaced, because both branches make the call.
                if (ColorCard)
                    ret = IMOS_MW_EquipmentTest_SetIRCut(pcUserID, 1);
                else
                    ret = IMOS_MW_EquipmentTest_SetIRCut(pcUserID, 0);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                return result;
            }
            catch (Exception ex)
            {
                // Any exception, including an access violation caught under the attributes above,
                // becomes an error result that carries only ex.Message.
                var result = new ResultModel<string>();
                result.SetError(ex.Message);
                return result;
            }
        }


        /// <summary>
        /// Returns null on every call and sends nothing to the device, as CloseSound below does
        /// too; test code must null-check the result before using it.
        /// </summary>
        public ResultModel<string> OpenSound()
        {
            return null;
        }

        public ResultModel<string> CloseSound()
        {
            return null;
        }


        /// <summary>
        ///     开启IPC实时预览
        /// </summary>
        public ResultModel<string> StartRealPlay(IntPtr intPtr, IMOS_MW_DECODE_VIDEO_DATA_CALLBACK_PF CallBack_PF,
            int streamType = 0)
        {
            var result = new ResultModel<string>();
            // Stores the window handle for StopRealPlay() and for the fluency and play calls
            // below. IntPtr.ToInt32 throws OverflowException for a handle outside the signed
            // 32-bit range, and Convert.ToUInt32 throws it for a negative value, so the handle
            // must lie between 0 and 2147483647.
            ulWndHandle = Convert.ToUInt32(intPtr.ToInt32());

            // 开启IPC视频主码流
            uint ret = IMOS_MW_StartMediaStream(pcUserID, 0, (uint) streamType, 1, null, 0, true, ref pulStreamHandle);
            // Opens the stream on the session with the given streamType (0 by default) and writes
            // its handle into pulStreamHandle. If this step fails, no stream exists yet, so
            // returning at once leaves no stream to close.
            if (ret == 0)
                result.SetData("");
            else
            {
                result.SetError(ret.ToString());
                return result;
            }
            // 根据配置优先画质或者优先流畅
            ret = IMOS_MW_SetPictureFluency(ulWndHandle, 1);
            // From here on, a failure returns while the media stream is already open and
            // pulStreamHandle is set. StopMediaStream or StopRealPlay is needed to close it.
            if (ret == 0)
                result.SetData("");
            else
            {
                result.SetError(ret.ToString());
                return result;
            }
            // 开启IPC视频主码流预览
            ret = IMOS_MW_StartPlay(ulWndHandle, pulStreamHandle);
            // The earlier SetData calls are provisional, because any later step can still replace
            // the outcome with SetError. The returned result reflects the first failing step or,
            // if none fails, the callback registration.
            if (ret != 0)
            {
                result.SetError(ret.ToString());
                return result;
            }

            // Registers CallBack_PF, which may be null, on the stream. This class keeps no
            // reference to the callback object, so the caller must keep it alive for as long as
            // the stream can deliver frames.
            ret = IMOS_MW_SetDecodedVideoDataCallback(pulStreamHandle, CallBack_PF, true, 0);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        /// Uses the control's window handle, main stream type 0 and no frame callback. Reading
        /// Control.Handle creates the native window if it does not exist yet.
        /// </summary>
        public ResultModel<string> StartRealPlay(System.Windows.Forms.Control Control)
        {
            return StartRealPlay(Control.Handle, null, 0);
        }

        public ResultModel<string> StartRealPlay(IntPtr intPtr, IntPtr callBackFunIntptr)
        {
            // callBackFunIntptr must come from GCHandle.ToIntPtr and point to a callback object.
            // The handle is only read here, so the caller still owns it and must free it after the
            // stream stops. A target of another type throws InvalidCastException at the cast, and
            // IntPtr.Zero starts the preview without a callback.
            if (callBackFunIntptr != System.IntPtr.Zero)
            {
                var CallBack_PF =
                    (IMOS_MW_DECODE_VIDEO_DATA_CALLBACK_PF)
                        System.Runtime.InteropServices.GCHandle.FromIntPtr(callBackFunIntptr).Target;
                return StartRealPlay(intPtr, CallBack_PF);
            }
            else
            {
                return StartRealPlay(intPtr, null);
            }
        }

        /// <summary>
        /// Starts a preview with no frame callback on the chosen stream type. A call with only a
        /// window handle, StartRealPlay(handle), binds to this overload with stream type 0.
        /// </summary>
        public ResultModel<string> StartRealPlay(IntPtr intPtr, int streamType = 0)
        {
            return StartRealPlay(intPtr, null, streamType);
        }

        /// <summary>
        ///     关闭IPC实时预览
        /// </summary>
        public ResultModel<string> StopRealPlay()
        {
            var result = new ResultModel<string>();
            // Stops playback on the window stored by the last StartRealPlay and then closes the
            // stream in pulStreamHandle. If stopping the window fails, the method returns before
            // the stream is closed.
            uint ret = IMOS_MW_StopPlay(ulWndHandle);
            if (ret == 0)
                result.SetData("");
            else
            {
                result.SetError(ret.ToString());
                return result;
            }

            ret = IMOS_MW_StopMediaStream(pcUserID, pulStreamHandle);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        /// <summary>
        ///     关闭IPC实时预览
        /// </summary>
        public ResultModel<string> StopRealPlay(System.Windows.Forms.Control Control)
        {
            var result = new ResultModel<string>();
            // Stops the control's window rather than the stored one, but still closes
            // pulStreamHandle, the last stream started on this instance, whichever window showed
            // it. The same 32-bit handle limits as in StartRealPlay apply here.
            uint ret = IMOS_MW_StopPlay(Convert.ToUInt32(Control.Handle.ToInt32()));
            if (ret == 0)
                result.SetData("");
            else
            {
                result.SetError(ret.ToString());
                return result;
            }

            ret = IMOS_MW_StopMediaStream(pcUserID, pulStreamHandle);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }


        #endregion

        #region 常用图像调试功能

        #region 视频码流控制

        public ResultModel<string> StartMediaStream(string pcIpAddress, ushort usPort)
        {
            var result = new ResultModel<string>();
            // Starts a stream toward pcIpAddress and usPort with no window or play call, passing
            // fixed arguments that differ from those StartRealPlay uses. The new handle overwrites
            // pulStreamHandle, so the stop methods lose the handle of any preview already running.
            uint ret = IMOS_MW_StartMediaStream(pcUserID, 0, 0, 4, pcIpAddress, usPort, false, ref pulStreamHandle);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        public ResultModel<string> StopMediaStream()
        {
            var result = new ResultModel<string>();
            // Closes whichever stream handle was written last, whether by StartMediaStream or by
            // StartRealPlay.
            uint ret = IMOS_MW_StopMediaStream(pcUserID, pulStreamHandle);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 红外补光

        public unsafe ResultModel<string> ControlIR(uint Near, uint Middle, uint Far)
        {
            var result = new ResultModel<string>();

            // 如果当前设备支持主动红外照明
            uint ulCmd = 28;

            // Read-modify-write of config 28 through IMOS_MW_IR_CTRL_CFG_S. The current settings
            // are read, the mode is set to 3, the three LED levels are replaced by the arguments
            // as given, and the struct is written back.
            var pstIrCtrlCfg =
                (IPCStructs.IMOS_MW_IR_CTRL_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_IR_CTRL_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_IR_CTRL_CFG_S);
            // The read status is overwritten by the write status below. No range check happens
            // here, so the device alone decides whether the Near, Middle and Far values are
            // accepted.
            uint ret = IMOS_MW_GetConfig(pcUserID, ulCmd, 0, ref ulBufferSize, pstIrCtrlCfg);
            pstIrCtrlCfg->ulImageType = 0;
            pstIrCtrlCfg->stIrCtrl.ulIrCtrlMode = 3;
            pstIrCtrlCfg->stIrCtrl.ulNearIrLed = Near;
            pstIrCtrlCfg->stIrCtrl.ulMiddleIrLed = Middle;
            pstIrCtrlCfg->stIrCtrl.ulFarIrLed = Far;
            ret = IMOS_MW_SetConfig(pcUserID, ulCmd, 0, ulBufferSize, pstIrCtrlCfg);

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstIrCtrlCfg);
            return result;
        }

        #endregion

        #region 激光补光

        private unsafe ResultModel<string> ControlLaser(uint Far, float Level)
        {
            var result = new ResultModel<string>();

            // 如果当前设备支持主动红外照明
            uint ulCmd = 28;

            // Reads config 28 through the laser struct type instead of the IR one. Besides writing
            // mode 3, it zeroes the near and middle levels, sets the far level to Far and writes
            // Level into ulSenseLevel before sending the struct back.
            var pstLaserCtrlCfg =
                (IPCStructs.IMOS_MW_LASER_CTRL_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_LASER_CTRL_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_LASER_CTRL_CFG_S);
            uint ret = IMOS_MW_GetConfig(pcUserID, ulCmd, 0, ref ulBufferSize, pstLaserCtrlCfg);
            pstLaserCtrlCfg->ulImageType = 0;
            pstLaserCtrlCfg->stIrCtrl.ulIrCtrlMode = 3;
            pstLaserCtrlCfg->stIrCtrl.ulNearIrLed = 0;
            pstLaserCtrlCfg->stIrCtrl.ulMiddleIrLed = 0;
            pstLaserCtrlCfg->stIrCtrl.ulFarIrLed = Far;
            pstLaserCtrlCfg->stIrCtrl.ulSenseLevel = Level;
            ret = IMOS_MW_SetConfig(pcUserID, ulCmd, 0, ulBufferSize, pstLaserCtrlCfg);

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstLaserCtrlCfg);
            return result;
        }

        #endregion

        #region IRIS

        /// <summary>
        ///     设置IRIS
        /// </summary>
        public unsafe ResultModel<string> ControlIRIS(bool IsMAX)
        {
            var result = new ResultModel<string>();


            // Read-modify-write of exposure config 20 that sets shutter 50, mode 7 and an iris
            // value. IsMAX true picks iris 100 and false picks 99999.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            pstExposureCfg->stExposure.ulShutter = 50;
            pstExposureCfg->stExposure.ulMode = 7;
            pstExposureCfg->stExposure.ulIris = (uint) (IsMAX ? 100 : 99999);
            // The IsMAX branch and the fall-through perform the same write, status mapping and
            // free, so IsMAX changes only the ulIris value chosen above.
            if (IsMAX)
            {
                ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
                return result;
            }
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
            return result;
        }

        /// <summary>
        ///     设置IRIS 手动基础上 光圈优先
        /// </summary>
        public unsafe ResultModel<string> ControlIRISBasedOnIrisFirst(bool IsMAX)
        {
            var result = new ResultModel<string>();


            // Same sequence as ControlIRIS with the same shutter and iris values, except that the
            // exposure mode written is 3 instead of 7.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            pstExposureCfg->stExposure.ulShutter = 50;
            pstExposureCfg->stExposure.ulMode = 3;
            pstExposureCfg->stExposure.ulIris = (uint) (IsMAX ? 100 : 99999);
            // As in ControlIRIS, both paths write and free the buffer identically; only ulIris
            // depends on IsMAX.
            if (IsMAX)
            {
                ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
                return result;
            }
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
            return result;
        }

        public unsafe ResultModel<string> ControlAutoIRIS()
        {
            var result = new ResultModel<string>();

            // Changes only the exposure mode, setting it to 0. Shutter, gain and iris keep the
            // values read from the device, whereas ControlIRIS and ControlExposure overwrite them.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            pstExposureCfg->stExposure.ulMode = 0;
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);

            return result;
        }


        public unsafe ResultModel<string> SetVideoBitRate(uint ulBitRate)
        {
            var result = new ResultModel<string>();
            // 获取视频码流的配置参数；视频配置ID		IMOS_MW_VIDEO_ENCODER_CFG 		31
            var pstVideoEncCfg =
                (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S));

            // ulStreamID 0 is set before the read to select the stream. Only ulBitRate is replaced
            // before the write, so format, frame rate and resolution stay as the device reported
            // them.
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S);
            pstVideoEncCfg->ulStreamID = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.ulBitRate = ulBitRate;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoEncCfg);
            return result;
        }

        public unsafe ResultModel<string> SetVideoEncode(uint ulBitRate, uint ulEncodeFmt, uint ulFrameRate)
        {
            var result = new ResultModel<string>();
            // 获取视频码流的配置参数；视频配置ID		IMOS_MW_VIDEO_ENCODER_CFG 		31
            var pstVideoEncCfg =
                (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S));

            // Same read-modify-write on stream 0, replacing bitrate, encode format and frame rate
            // together, so the device receives all three in one write.
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S);
            pstVideoEncCfg->ulStreamID = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.ulBitRate = ulBitRate;
            pstVideoEncCfg->stVideoStreamCfg.ulEncodeFmt = ulEncodeFmt;
            pstVideoEncCfg->stVideoStreamCfg.ulFrameRate = ulFrameRate;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoEncCfg);
            return result;
        }

        public unsafe ResultModel<string> SetVideoBitRate(uint ulBitRate, uint ulFrameRate)
        {
            var result = new ResultModel<string>();
            // 获取视频码流的配置参数；视频配置ID		IMOS_MW_VIDEO_ENCODER_CFG 		31
            var pstVideoEncCfg =
                (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S));

            // This SetVideoBitRate overload also replaces ulFrameRate. It matches SetVideoEncode
            // except that the encode format is left as read.
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S);
            pstVideoEncCfg->ulStreamID = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.ulBitRate = ulBitRate;
            pstVideoEncCfg->stVideoStreamCfg.ulFrameRate = ulFrameRate;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoEncCfg);
            return result;
        }

        public unsafe ResultModel<string> SetVideoResolution(uint ulWidth, uint ulHeight)
        {
            var result = new ResultModel<string>();
            var pstVideoEncCfg =
                (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S));

            // Replaces only the resolution of stream 0, keeping bitrate, format and frame rate
            // from the read.
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S);
            pstVideoEncCfg->ulStreamID = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.stResolution.ulWidth = ulWidth;
            pstVideoEncCfg->stVideoStreamCfg.stResolution.ulHeight = ulHeight;
            // ulStreamID is assigned again after the read, so the write goes to stream 0 whatever
            // GetConfig left in that field.
            pstVideoEncCfg->ulStreamID = 0;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoEncCfg);
            return result;
        }


        #endregion

        #region 设备状态实时上报

        public ResultModel<string> SetStatusCallback(IntPtr pfStatusReportCBFun)
        {
            var result = new ResultModel<string>();
            // Registers a raw function pointer, exactly as given, for device status reports. The
            // code behind the pointer must stay valid for as long as reports can arrive.
            uint ret = IMOS_MW_SetStatusCallback(pfStatusReportCBFun);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        public ResultModel<string> SetStatusCallback(IMOS_MW_STATUS_REPORT_CALLBACK_PF pfStatusReportCBFun)
        {
            var result = new ResultModel<string>();
            // Typed overload of the same registration. This class stores no reference to
            // pfStatusReportCBFun, so keeping that callback object alive is the caller's job.
            uint ret = IMOS_MW_SetStatusCallback(pfStatusReportCBFun);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        #endregion

        #region 场景模式

        /// <summary>
        ///     设置场景模式
        /// </summary>
        public unsafe ResultModel<string> SetSceneID()
        {
            var result = new ResultModel<string>();
            // The payload is a single byte; the 0x05 assigned below picks an entry from the scene
            // list in the comment that follows.
            var m_ucMsgData = new Byte[1];
            //                0 无场景（内置）
            //                1 室外自然光
            //                2 室外LED灯(非频闪)
            //                3 室外路灯(频闪、非频闪)
            //                4 低对比度
            //                5 成像差（可进行曝光补偿、日晚模式控制）
            m_ucMsgData[0] = 0x05;


            // The message is allocated with 100 spare bytes beyond IMOS_MW_EQUIPMENT_MSG_S, and
            // the loop below zeroes exactly that many bytes. Unassigned header fields and the
            // payload area therefore start at zero; keep the allocation size and the loop bound
            // equal.
            var pstEquipmentMsg =
                (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(
                        sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 100);

            for (int i = 0; i < sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 100; i++)
            {
                System.Runtime.InteropServices.Marshal.WriteByte((IntPtr) pstEquipmentMsg, i, 0);
            }
            pstEquipmentMsg->ulChannel = 0;
            pstEquipmentMsg->ulMsgType = IMOS_MW_TEST_MSG_SET;
            pstEquipmentMsg->ulMsgCmd = IMOS_MW_EQUIPMENT_TEST_SCENETYPE;
            pstEquipmentMsg->ulChannel = 0;
            // 需要注意如果枚举大小>1个字节则ulMsgLen需要时相应的倍数
            pstEquipmentMsg->ulMsgLen = 4;

            // Copies the payload byte to byte offset 24, a fixed position that must match the
            // struct layout in IPCStructs. ulMsgLen is 4 while only one byte is copied, and the
            // zero fill makes the other three bytes 0. Offsets 24 to 27 thus hold 05 00 00 00,
            // which a little-endian reader sees as the 32-bit value 5.
            System.Runtime.InteropServices.Marshal.Copy(m_ucMsgData, 0,
                (IntPtr) pstEquipmentMsg + 24,
                m_ucMsgData.Length);

            // Sends the message on the session; its status is mapped into the result, and the
            // message buffer is freed afterwards whatever the status.
            uint ret = IMOS_MW_EquipmentTestProcess(pcUserID, pstEquipmentMsg);

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstEquipmentMsg);

            return result;
        }

        #endregion

        #region 补偿 对焦 雾天 强背景光

        public unsafe ResultModel<string> ControlASsistantFocus(bool state)
        {
            var result = new ResultModel<string>();
            // state true sends payload 1 and false sends 0. The message layout is the same as in
            // SetSceneID, with ASSISTANTFOCUS as the command.
            var m_ucMsgData = new Byte[1];
            //判断赋值
            if (state)
            {
                m_ucMsgData[0] = 0x01;
            }
            else
            {
                m_ucMsgData[0] = 0x00;
            }

            // Only 4 spare bytes are allocated here instead of 100. The zero loop uses the same
            // sizeof-plus-4 bound, and the payload copy at offset 24 must fit inside this
            // allocation.
            var pstEquipmentMsg =
                (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(
                        sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 4);

            for (int i = 0; i < sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 4; i++)
            {
                System.Runtime.InteropServices.Marshal.WriteByte((IntPtr) pstEquipmentMsg, i, 0x0);
            }
            pstEquipmentMsg->ulChannel = 0;
            pstEquipmentMsg->ulMsgType = IMOS_MW_TEST_MSG_SET;
            pstEquipmentMsg->ulMsgCmd = IMOS_MW_EQUIPMENT_TEST_ASSISTANTFOCUS;
            pstEquipmentMsg->ulChannel = 0;
            // 需要注意如果枚举大小>1个字节则ulMsgLen需要时相应的倍数
            pstEquipmentMsg->ulMsgLen = 4;

            System.Runtime.InteropServices.Marshal.Copy(m_ucMsgData, 0,
                (IntPtr) pstEquipmentMsg + 24,
                m_ucMsgData.Length);

            uint ret = IMOS_MW_EquipmentTestProcess(pcUserID, pstEquipmentMsg);

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstEquipmentMsg);

            return result;
        }

        /// <summary>
        ///     设置补光灯开关 IMOS_MW_EQUIPMENT_TEST_LASERSWITCH   12
        /// </summary>
        public unsafe ResultModel<string> ControlLaser(bool state)
        {
            var result = new ResultModel<string>();
            // Switches on with payload 1 and off with 0 through an equipment-test message with
            // command LASERSWITCH. The private ControlLaser(uint, float) overload works through
            // config 28 instead.
            var m_ucMsgData = new Byte[1];
            //判断赋值
            if (state)
            {
                m_ucMsgData[0] = 0x01;
            }
            else
            {
                m_ucMsgData[0] = 0x00;
            }
            // Same 100-byte spare area and full zero fill as SetSceneID. With ulMsgLen 4, offsets
            // 24 to 27 hold 01 00 00 00 for on and 00 00 00 00 for off.
            var pstEquipmentMsg =
                (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(
                        sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 100);

            for (int i = 0; i < sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 100; i++)
            {
                System.Runtime.InteropServices.Marshal.WriteByte((IntPtr) pstEquipmentMsg, i, 0);
            }
            pstEquipmentMsg->ulChannel = 0;
            pstEquipmentMsg->ulMsgType = IMOS_MW_TEST_MSG_SET;
            pstEquipmentMsg->ulMsgCmd = IMOS_MW_EQUIPMENT_TEST_LASERSWITCH;
            pstEquipmentMsg->ulChannel = 0;
            // 需要注意如果枚举大小>1个字节则ulMsgLen需要时相应的倍数
            pstEquipmentMsg->ulMsgLen = 4;

            System.Runtime.InteropServices.Marshal.Copy(m_ucMsgData, 0,
                (IntPtr) pstEquipmentMsg + 24,
                m_ucMsgData.Length);

            uint ret = IMOS_MW_EquipmentTestProcess(pcUserID, pstEquipmentMsg);

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstEquipmentMsg);

            return result;
        }

        public unsafe ResultModel<string> ControlWDR(bool state)
        {
            var result = new ResultModel<string>();
            uint WDR_CLOSE = 0;
            uint WDR_OPEN = 1;

            // Read-modify-write of exposure config 20 that changes only stWDR.ulMode, to 1 when
            // state is true and 0 when false. Day/night, shutter and iris stay as read.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            pstExposureCfg->stExposure.stWDR.ulMode = state ? WDR_OPEN : WDR_CLOSE;
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);

            return result;
        }

        #endregion

        #region 用于模拟对焦

        public unsafe ResultModel<string> ControlFocusMode(uint ulFocusMode)
        {
            var result = new ResultModel<string>();
            // Read-modify-write of config 23 through IMOS_MW_FOCUS_CFG_S with image type 0.
            // ulFocusMode is written exactly as given, with no check of its value.
            var focusCfg =
                (IPCStructs.IMOS_MW_FOCUS_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_FOCUS_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_FOCUS_CFG_S);
            focusCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 23, 0, ref ulBufferSize, focusCfg);

            focusCfg->ulImageType = 0;
            focusCfg->stFocus.ulFocusMode = ulFocusMode;
            ret = IMOS_MW_SetConfig(pcUserID, 23, 0, ulBufferSize, focusCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) focusCfg);
            return result;
        }

        /// <summary>
        ///     PTZ控制 0:放大,1:缩小,2:Focus+,3:Focus-
        /// </summary>
        public ResultModel<string> ControlZoomFocus(ZoomFocusCommand commandType)
        {
            var result = new ResultModel<string>();
            // A freshly constructed command struct carries default parameters, so these commands
            // send only the ID chosen below.
            var ptzComm = new IPCStructs.IMOS_MW_PTZ_COMMAND_S();
            switch (commandType)
            {
                case ZoomFocusCommand.IMOS_MW_PTZ_CMD_ZOOMIN:
                    ptzComm.ulPTZCmdID = 770;
                    break;
                case ZoomFocusCommand.IMOS_MW_PTZ_CMD_ZOOMOUT:
                    ptzComm.ulPTZCmdID = 772;
                    break;
                case ZoomFocusCommand.IMOS_MW_PTZ_CMD_FOCUSNEAR:
                    ptzComm.ulPTZCmdID = 514;
                    break;
                case ZoomFocusCommand.IMOS_MW_PTZ_CMD_FOCUSFAR:
                    ptzComm.ulPTZCmdID = 516;
                    break;
                // STOP and any unlisted value both send the same ID that ControlPtz uses for STOP,
                // so an unknown command does not produce an error result.
                case ZoomFocusCommand.IMOS_MW_PTZ_CMD_STOP:
                    ptzComm.ulPTZCmdID = 2305;
                    break;
                default:
                    ptzComm.ulPTZCmdID = 2305;
                    break;
            }

            // 面板控制同一个球机摄像头 = 0

            uint ret = IMOS_MW_PtzCommand(pcUserID, 0, ref ptzComm);

            if (ret == 0)
            {
                result.SetData("");
            }
            else
            {
                result.SetError(ret.ToString());
            }

            return result;
        }

        public ResultModel<string> ControlPtzOthers(PtzOthers ptzOthers)
        {
            var result = new ResultModel<string>();
            var ptzComm = new IPCStructs.IMOS_MW_PTZ_COMMAND_S();
            // There is no default case. A value outside the four listed leaves ulPTZCmdID as
            // constructed and the command is still sent, whereas ControlZoomFocus and ControlPtz
            // fall back to the stop ID.
            switch (ptzOthers)
            {
                case PtzOthers.IMOS_MW_PTZ_CMD_BRUSHON:
                    //打开雨刷
                    ptzComm.ulPTZCmdID = 2561;
                    break;
                case PtzOthers.IMOS_MW_PTZ_CMD_BRUSHOFF:
                    //关闭雨刷
                    ptzComm.ulPTZCmdID = 2562;
                    break;
                case PtzOthers.IMOS_MW_PTZ_CMD_LIGHTON:
                    //打开灯光
                    ptzComm.ulPTZCmdID = 2817;
                    break;
                case PtzOthers.IMOS_MW_PTZ_CMD_LIGHTOFF:
                    //关闭灯光
                    ptzComm.ulPTZCmdID = 2818;
                    break;
            }


            uint ret = IMOS_MW_PtzCommand(pcUserID, 0, ref ptzComm);

            if (ret == 0)
            {
                result.SetData("");
            }
            else
            {
                result.SetError(ret.ToString());
            }

            return result;
        }

        /// <summary>
        ///     云台控制
        /// </summary>
        /// <param name="ptzDirection">
        ///     1:上,2:下,3:左,4停止
        /// </param>
        /// <param name="Speed">速度0-10，10为最快</param>
        public ResultModel<string> ControlPtz(PtzDirection ptzDirection, int Speed)
        {
            var result = new ResultModel<string>();
            var ptzComm = new IPCStructs.IMOS_MW_PTZ_COMMAND_S();

            // Clamps Speed into the range 0 to 10 before use: 15 becomes 10, -3 becomes 0 and 7
            // stays 7.
            Speed = Speed > 10 ? 10 : Speed;
            Speed = Speed < 0 ? 0 : Speed;

            // Tilt commands carry the speed in lPTZCmdPara2 and pan commands in lPTZCmdPara1,
            // leaving the other parameter at its default. STOP and unlisted directions send no
            // speed.
            switch (ptzDirection)
            {
                case PtzDirection.IMOS_MW_PTZ_CMD_TILTUP:
                    ptzComm.ulPTZCmdID = 1026;
                    ptzComm.lPTZCmdPara2 = Speed;
                    break;
                case PtzDirection.IMOS_MW_PTZ_CMD_TILTDOWN:
                    ptzComm.ulPTZCmdID = 1028;
                    ptzComm.lPTZCmdPara2 = Speed;
                    break;
                case PtzDirection.IMOS_MW_PTZ_CMD_PANRIGHT:
                    ptzComm.ulPTZCmdID = 1282;
                    ptzComm.lPTZCmdPara1 = Speed;
                    break;
                case PtzDirection.IMOS_MW_PTZ_CMD_PANLEFT:
                    ptzComm.ulPTZCmdID = 1284;
                    ptzComm.lPTZCmdPara1 = Speed;
                    break;
                case PtzDirection.IMOS_MW_PTZ_CMD_STOP:
                    ptzComm.ulPTZCmdID = 2305;
                    break;
                default:
                    ptzComm.ulPTZCmdID = 2305;
                    break;
            }
            // 面板控制同一个球机摄像头 = 0
            uint ret = IMOS_MW_PtzCommand(pcUserID, 0, ref ptzComm);
            if (ret == 0)
            {
                result.SetData("");
            }
            else
            {
                result.SetError(ret.ToString());
            }
            return result;
        }

        /// <summary>
        ///     绝对位置控制控制 IMOS_MW_API
        /// </summary>
        public unsafe ResultModel<string> ControlAbsPtz(float fLatitude, float fLongitude, float fMoveSpeed,
            float fPtzZoomNum, float fPtzZoomSpeed)
        {
            var result = new ResultModel<string>();
            // Both structs are filled from the arguments and passed to IMOS_MW_PTZAbsoluteMove on
            // channel 0 in a single call, so position and zoom travel in one request.
            var pstPtzZoom =
                (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S));


            pstPtzZoom->fPtzZoomSpeed = fPtzZoomSpeed;
            pstPtzZoom->fPtzZoomNum = fPtzZoomNum;
            var pstPtzPosition =
                (IPCStructs.IMOS_MW_PTZ_ABSPOSITION_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_PTZ_ABSPOSITION_S));

            pstPtzPosition->fLatitude = fLatitude;
            pstPtzPosition->fLongitude = fLongitude;
            pstPtzPosition->fMoveSpeed = fMoveSpeed;

            // The status bu follows the same mapping as ret elsewhere: 0 gives SetData, and any
            // other value gives its text as the error.
            uint bu = IMOS_MW_PTZAbsoluteMove(pcUserID, 0, pstPtzZoom, pstPtzPosition);
            if (bu == 0)
            {
                result.SetData("");
            }
            else
            {
                result.SetError(bu.ToString());
            }

            return result;
        }

        public unsafe ResultModel<string> ControlAbsZoom(float fPtzZoomNum, float fPtzZoomSpeed)
        {
            ResultModel<string> result = new ResultModel<string>();
            var pstPtzPosition =
                (IPCStructs.IMOS_MW_PTZ_ABSPOSITION_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_PTZ_ABSPOSITION_S));
            // Reads the current absolute position first. If the read fails, its status is returned
            // as the error and no move is sent.
            uint getT =IMOS_MW_GetDeviceStatus(pcUserID, 0, (uint)E_GET_SET_IPC_INFO_TYPE.IMOS_MW_GET_PTZ_ABS_POSITION, pstPtzPosition);
            if (getT!=0)
            {
                result.SetError(getT.ToString());
                return result;
            }
            // Reuses the current latitude and longitude with move speed 0 and the requested zoom,
            // so only the zoom changes. For example, a camera at latitude 10 and longitude 45
            // asked for zoom 4 results in ControlAbsPtz(10, 45, 0, 4, fPtzZoomSpeed).
            return ControlAbsPtz((*pstPtzPosition).fLatitude, (*pstPtzPosition).fLongitude,
                0, fPtzZoomNum, fPtzZoomSpeed);
        }

        /// <summary>
        /// 获取球机倍数
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ResultModel<string> GetAbsZoom(ref float fPtzZoomNum)
        {
            try
            {
                ResultModel<string> result = new ResultModel<string>();
                var pstPtzPosition =
                    (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S*)
                        System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S));
                // Fills the zoom struct using IMOS_MW_GET_PTZ_ABS_ZOOM. fPtzZoomNum is copied from
                // the buffer whether or not ret is 0, so read it only when the result reports
                // success.
                uint ret = IMOS_MW_GetDeviceStatus(pcUserID, 0, (uint) E_GET_SET_IPC_INFO_TYPE.IMOS_MW_GET_PTZ_ABS_ZOOM,
                    pstPtzPosition);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                fPtzZoomNum = (*pstPtzPosition).fPtzZoomNum;
                return result;
            }
            catch (Exception ex)
            {
                // 9999 marks a zoom that could not be read because an exception occurred,
                // including an access violation caught under the attributes above; the error text
                // is the full ex.ToString().
                fPtzZoomNum = 9999f;
                ResultModel<string> result = new ResultModel<string>();
                result.SetError(ex.ToString());
                return result;
            }
        }


        /// <summary>
        /// sn码
        /// </summary>
        public unsafe ResultModel<string> GetSerialNumber(ref string szSerialNumber, bool isLapi)
        {
            ResultModel<string> result = new ResultModel<string>();
            IPCStructs.IMOS_MW_BASIC_DEVICE_INFO_S pstBasicDeviceInfo =
                new IPCStructs.IMOS_MW_BASIC_DEVICE_INFO_S();

            // The struct is passed by ref to the status call, and szSerialNumber is decoded before
            // ret is checked. Encoding.GetString keeps trailing zero bytes as '\0' characters, so
            // the string may need TrimEnd('\0') before comparison.
            uint ret = IMOS_MW_GetDeviceStatus(pcUserID, 0, (uint)E_GET_SET_IPC_INFO_TYPE.IMOS_MW_GET_BASIC_DEVICE_INFO,
                ref pstBasicDeviceInfo);
            szSerialNumber = Encoding.Default.GetString(pstBasicDeviceInfo.szSerialNumber);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        /// <summary>
        ///     绝对位置控制控制 IMOS_MW_API
        /// </summary>
        public unsafe ResultModel<string> ControlAbsPtz(float fLatitude, float fLongitude, float fMoveSpeed)
        {
            ResultModel<string> result = new ResultModel<string>();

            var pstPtzPosition =
                (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_PTZ_ABSZOOM_S));
            // Reads the current zoom and returns that status as the error if the read fails.
            // Otherwise the five-argument overload moves to the given position with the current
            // zoom and zoom speed 0, so the zoom level is kept.
            uint ret = IMOS_MW_GetDeviceStatus(pcUserID, 0, (uint) E_GET_SET_IPC_INFO_TYPE.IMOS_MW_GET_PTZ_ABS_ZOOM,
                pstPtzPosition);
            if (ret != 0)
            {
                result.SetError(ret.ToString());
                return result;
            }
            return ControlAbsPtz(fLatitude, fLongitude, fMoveSpeed, (*pstPtzPosition).fPtzZoomNum, 0);
        }

        #endregion

        #region 图像warp

        public ResultModel<string> ControlFpnCaptureSwitch(bool state)
        {
            ResultModel<string> result = new ResultModel<string>();

            // Passes the flag straight to the native switch; GetFpnCaptureState reads a state back
            // through a ref uint.
            uint ret = IMOS_MW_EquipmentTest_SetFpnCapture(pcUserID, state);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        public ResultModel<string> GetFpnCaptureState(ref uint pbStatus)
        {
            ResultModel<string> result = new ResultModel<string>();
            // pbStatus is written through ref by the native call. Check the result before relying
            // on it, because the caller's prior value remains if the call does not write it.
            uint ret = IMOS_MW_EquipmentTest_GetFpnStatus(pcUserID, ref pbStatus);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 对焦清晰度数值

        public unsafe uint GetFocusValue()
        {
            // Builds a GET message for FOCUSVALUE in a buffer zeroed over sizeof plus 4 bytes,
            // sends it, and reads the answer from ucMsgData in the same buffer.
            var pstEquipmentMsg =
                (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(
                        sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 4);
            for (int i = 0; i < sizeof (IPCStructs.IMOS_MW_EQUIPMENT_MSG_S) + 4; i++)
            {
                System.Runtime.InteropServices.Marshal.WriteByte((IntPtr) pstEquipmentMsg, i, 0);
            }

            pstEquipmentMsg->ulChannel = 0;
            pstEquipmentMsg->ulMsgType = IMOS_MW_TEST_MSG_GET;
            pstEquipmentMsg->ulMsgCmd = IMOS_MW_EQUIPMENT_TEST_FOCUSVALUE;
            pstEquipmentMsg->ulChannel = 0;

            //需要注意如果枚举大小》1个字节则ulMsgLen需要时相应的倍数
            pstEquipmentMsg->ulMsgLen = 4;
            // The process status is not kept, so the method returns a bare uint with no success
            // flag. If the call leaves the buffer untouched, the zero fill makes the return value
            // 0.
            IMOS_MW_EquipmentTestProcess(pcUserID, pstEquipmentMsg);

            return pstEquipmentMsg->ucMsgData;
        }

        #endregion

        #region 摄像头链路

        public ResultModel<string> SetUUTIP(string IP)
        {
            // Delegates with a fixed netmask and gateway so that only the address varies. Use the
            // three-argument overload when the target network needs other values.
            return SetUUTIP(IP, "255.255.255.0", "192.168.0.1");
        }

        /// <summary>
        ///     设置uut的IP地址
        /// </summary>
        public ResultModel<string> SetUUTIP(string IP, string Netmask, string Gateway)
        {
            var result = new ResultModel<string>();
            // 设置新的网路参数
            // 获取源参数
            var strIp = IP;
            var strNetmask = Netmask;
            var strgateway = Gateway;
            string pcUserName_config = string.Empty;
            string pcPassword_config = string.Empty;

            var buf = new byte[48];
            // 测试IMOS_MW_SetConfig接口--IMOS_MW_GET_NETWORK_INTERFACE_CFG
            var stSetNetworkInterfaceCfg = new IPCStructs.IMOS_MW_NETWORK_INTERFACE_CFG_S();
            int NetworkInterfaceCfgSize =
                Marshal.SizeOf(typeof (IPCStructs.IMOS_MW_NETWORK_INTERFACE_CFG_S));
            // The interface struct is built from scratch, not read back: address type and work
            // mode 0, MTU 1500, an empty user name and password, and the three addresses supplied.
            stSetNetworkInterfaceCfg.ulIPGetType = 0;
            stSetNetworkInterfaceCfg.ulWorkMode = 0;
            stSetNetworkInterfaceCfg.ulMTULen = 1500;
            // Each string is padded with '\0' to a fixed character count before UTF-8 encoding: 36
            // for the credentials and 64 for the addresses. An 11-character ASCII address thus
            // becomes 11 bytes of text plus 53 zero bytes, 64 in all. Non-ASCII text encodes to
            // more bytes than characters.
            stSetNetworkInterfaceCfg.szUserName = Encoding.UTF8.GetBytes(pcUserName_config.PadRight(36, '\0'));
            stSetNetworkInterfaceCfg.szPassword = Encoding.UTF8.GetBytes(pcPassword_config.PadRight(36, '\0'));
            stSetNetworkInterfaceCfg.szIpAddress = Encoding.UTF8.GetBytes(strIp.PadRight(64, '\0'));
            stSetNetworkInterfaceCfg.szIpNetmask = Encoding.UTF8.GetBytes(strNetmask.PadRight(64, '\0'));
            stSetNetworkInterfaceCfg.szIpGateway = Encoding.UTF8.GetBytes(strgateway.PadRight(64, '\0'));
            Byte[] buflen = new Byte[4];
            buflen = Encoding.UTF8.GetBytes(NetworkInterfaceCfgSize.ToString());
            // The array has one uint per marshaled byte of the struct, so for a 300-byte struct it
            // holds 1200 bytes. It is pinned so that its address stays fixed while the native call
            // reads it.
            uint[] safeBuffer = new uint[Marshal.SizeOf(stSetNetworkInterfaceCfg)];
            GCHandle safeBufferHandle = GCHandle.Alloc(safeBuffer, GCHandleType.Pinned);
            uint ret;
            try
            {
                IntPtr safeBufferPtr = safeBufferHandle.AddrOfPinnedObject();

                // StructureToPtr copies the managed struct, including its byte arrays, into the
                // pinned buffer in native layout. SetConfig then sends it with ID 12 and the
                // marshaled size.
                Marshal.StructureToPtr(stSetNetworkInterfaceCfg, safeBufferPtr, true);
                ret = IMOS_MW_SetConfig(pcUserID, 12, 0, (uint) NetworkInterfaceCfgSize, safeBufferPtr);
            }
            finally
            {
                // The pin is released in finally, so it is freed even when marshaling or the
                // native call throws.
                safeBufferHandle.Free();
            }
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        /// <summary>
        ///     设置声音命令回采
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> ControlAudioLoopInfo(AUDIO_LOOP_MODE mode)
        {
            try
            {
                ResultModel<string> result = new ResultModel<string>();
                // The enum is converted to int and then to uint, unchecked unless overflow
                // checking is enabled for the project. A negative member such as -1 would then be
                // sent as 4294967295, while non-negative members pass through unchanged.
                Int32 a = (int) mode;
                uint MODE = (uint) a;
                uint ret = IMOS_MW_EquipmentTest_SetAudioLoopMode(pcUserID, MODE);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                return result;
            }
            catch (Exception ex)
            {
                // Any exception becomes an error result built from ex.ToString(), which includes
                // the stack trace, whereas ControlICRMode keeps only the message.
                ResultModel<string> result = new ResultModel<string>();
                result.SetError(ex.ToString());
                return result;
            }
        }

        /// <summary>
        ///     打开声音命令回采，只适合IMOS_AUDIO_LOOP_MIC模式，
        /// 如果开启此接口，必须在最终处理之后打开IMOS_MW_EquipmentTest_SetAudioLoopMode函数来重置为关闭，默认是关闭状态；
        /// 如果需要使用另一个模式，必须由IMOS_MW_EquipmentTest_SetAudioLoopMode打开
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> ControlAudioLoopInfoFor1000()
        {
            try
            {
                ResultModel<string> result = new ResultModel<string>();
                // Sends the literal mode 1. ControlAudioLoopInfo with an AUDIO_LOOP_MODE member
                // whose value is 1 makes the identical native call.
                uint ret = IMOS_MW_EquipmentTest_SetAudioLoopMode(pcUserID, 1);
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
                return result;
            }
            catch (Exception ex)
            {
                ResultModel<string> result = new ResultModel<string>();
                result.SetError(ex.ToString());
                return result;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public IPCStructs.IMOS_MW_AUDIO_LOOP_INFO_S GetAudioLoopInfo()
        {
            // 测试IMOS_MW_EquipmentTest_GetAudioLoopResult接口--!>
            IPCStructs.IMOS_MW_AUDIO_LOOP_INFO_S Test;
            // Both fields are preset to 59413 and set to it again on a non-zero status or an
            // exception, so a caller detects failure by finding 59413 in both. Only status 0
            // returns the fields as the native call wrote them.
            Test = new IPCStructs.IMOS_MW_AUDIO_LOOP_INFO_S();
            Test.ulAmplitude = 59413;
            Test.ulFrequency = 59413;
            try
            {
                uint ret = IMOS_MW_EquipmentTest_GetAudioLoopResult(pcUserID, ref Test);
                if (ret == 0)
                    return Test;
                Test.ulAmplitude = 59413;
                Test.ulFrequency = 59413;
                return Test;
            }
            catch (Exception e)
            {
                Test.ulAmplitude = 59413;
                Test.ulFrequency = 59413;
                return Test;
            }
        }

        /// <summary>
        ///     设置485协议类型
        /// </summary>
        /// <param name="mode">PZTCFG_PROTOCAL_TYPE_STANAR  "pelcoD"</param>
        public ResultModel<string> SetSerialCfg(string mode)
        {
            ResultModel<string> result = new ResultModel<string>();
            IPCStructs.IMOS_MW_PTZ_CFG_S pstPtzCfg = new IPCStructs.IMOS_MW_PTZ_CFG_S();
            // Reads config 50 into an unmanaged buffer sized for IMOS_MW_PTZ_CFG_S and copies it
            // into a managed struct. It then replaces factory name, address and PTZ mode, and
            // marshals the struct into a second buffer for the write.
            IntPtr Buffer = Marshal.AllocHGlobal(Marshal.SizeOf(pstPtzCfg));
            Marshal.StructureToPtr(pstPtzCfg, Buffer, false);
            uint bufferSize = 4096;
            uint m_ret = IMOS_MW_GetConfig(pcUserID, 50, 0, ref bufferSize, Buffer);
            pstPtzCfg = (IPCStructs.IMOS_MW_PTZ_CFG_S) Marshal.PtrToStructure(Buffer, typeof (IPCStructs.IMOS_MW_PTZ_CFG_S));
            // mode is padded with '\0' to 16 characters and converted with Encoding.Default. For
            // ASCII text such as "pelcoD" from the summary, that gives 6 bytes of text and 10 zero
            // bytes.
            pstPtzCfg.szPtzFactoryName = Encoding.Default.GetBytes(mode.PadRight(16, '\0'));
            // Address 1 and PTZ mode 0 are written on every call, replacing whatever the device
            // held.
            pstPtzCfg.ulAddr = 1;
            pstPtzCfg.ulPtzMode = 0;
            Buffer = Marshal.AllocHGlobal(Marshal.SizeOf(pstPtzCfg));
            Marshal.StructureToPtr(pstPtzCfg, Buffer, false);
            // The write uses the marshaled struct size rather than the 4096 given to the read, and
            // its status alone becomes the result.
            m_ret = IMOS_MW_SetConfig(pcUserID, 50, 0, (uint) Marshal.SizeOf(pstPtzCfg), Buffer);
            if (m_ret == 0)
                result.SetData("");
            else
                result.SetError(m_ret.ToString());
            Marshal.FreeHGlobal(Buffer);
            return result;
        }

        #endregion

        #region 镜组翻转

        public ResultModel<string> StartLensReversal(uint ulThreshold)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            // Passes ulThreshold unchanged. GetLensReversalResult is a separate call that fills a
            // ref uint, so the caller decides when and how often to call it.
            uint ResultNum = IMOS_MW_EquipmentTest_StartLensReversal(pcUserID, ulThreshold);
            if (ResultNum == 0)
                resultModel.SetData("");
            else
                resultModel.SetError(ResultNum.ToString());

            return resultModel;
        }

        public ResultModel<string> GetLensReversalResult(ref uint ResultNum)
        {
            ResultModel<string> resultModel = new ResultModel<string>();
            // ResultNum is filled through ref; the status lives in ret, not in ResultNum.
            uint ret = IMOS_MW_EquipmentTest_GetLensReversalResult(pcUserID, ref ResultNum);
            if (ret == 0)
                resultModel.SetData("");
            else
                resultModel.SetError(ret.ToString());
            return resultModel;
        }

        #endregion

        #region 曝光设置

        public unsafe ResultModel<string> ControlExposure(uint ulShutter, uint ulGain)
        {
            var result = new ResultModel<string>();

            // Read-modify-write of exposure config 20 that writes shutter, gain and mode 7, the
            // same mode ControlIRIS uses. Iris and day/night are left as read.
            var pstExposureCfg =
                (IPCStructs.IMOS_MW_EXPOSURE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_EXPOSURE_CFG_S);
            pstExposureCfg->ulImageType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 20, 0, ref ulBufferSize, pstExposureCfg);
            pstExposureCfg->ulImageType = 0;
            pstExposureCfg->stExposure.ulShutter = ulShutter;
            pstExposureCfg->stExposure.ulGain = ulGain;
            pstExposureCfg->stExposure.ulMode = 7;
            ret = IMOS_MW_SetConfig(pcUserID, 20, 0, ulBufferSize, pstExposureCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstExposureCfg);
            return result;
        }

        #endregion

        #region Sensor镜组

        public ResultModel<string> GetSensorOffset(ref int plOffsetX, ref int plOffsetY)
        {
            var result = new ResultModel<string>();
            // Both offsets come back through ref in one native call; SetSensorOffset takes the
            // same pair by value.
            uint ret = IMOS_MW_EquipmentTest_GetSensorOffset(pcUserID, ref plOffsetX, ref plOffsetY);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> SetSensorOffset(int plOffsetX, int plOffsetY, bool bSaveFlag)
        {
            var result = new ResultModel<string>();
            // bSaveFlag is forwarded as given alongside the offsets, and neither offset is
            // range-checked here.
            uint ret = IMOS_MW_EquipmentTest_SetSensorOffset(pcUserID, plOffsetX, plOffsetY, bSaveFlag);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> SetSensorReverse(bool bReverseFlag)
        {
            var result = new ResultModel<string>();
            // Forwards the flag in a single native call with the usual status mapping.
            uint ret = IMOS_MW_EquipmentTest_SetSensorReverse(pcUserID, bReverseFlag);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> ControlLensPower(bool powerOn)
        {
            var result = new ResultModel<string>();
            // The 999 start value is always replaced, because both branches call the device: power
            // on for true and power off for false.
            uint ret = 999;
            if (powerOn)
                ret = IMOS_MW_EquipmentTest_LensPowerOn(pcUserID);
            else
                ret = IMOS_MW_EquipmentTest_LensPowerOff(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> GetFocusPosition(ref uint plFocusSteps)
        {
            var result = new ResultModel<string>();
            uint ret = 99999;
            int count = 0;
            // Retries only when the native call throws, with at most three attempts. A return of
            // any status sets count to 100, and the following count++ makes it 101, which ends the
            // loop. Three exceptions in a row leave ret at 99999, reported as error "99999".
            while (count < 3)
            {
                try
                {
                    ret = IMOS_MW_EquipmentTest_GetFocusPosition(pcUserID, ref plFocusSteps);
                    count = 100;
                }
                catch (Exception ex)
                {
                    // 99999 marks an attempt that threw. A non-zero status returned by the device
                    // is not retried.
                    ret = 99999;
                }
                count++;
            }
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> SetFocusPosition(uint plFocusSteps)
        {
            var result = new ResultModel<string>();
            uint ret = 99999;
            int count = 0;
            // Same three-attempt loop as GetFocusPosition: only exceptions trigger another try,
            // and three of them produce error "99999".
            while (count < 3)
            {
                try
                {
                    ret = IMOS_MW_EquipmentTest_SetFocusPosition(pcUserID, plFocusSteps);
                    count = 100;
                }
                catch (Exception ex)
                {
                    ret = 99999;
                }
                count++;
            }
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> GetStandardBackFocusPos(ref uint plBackFocusPos)
        {
            var result = new ResultModel<string>();
            // Fills plBackFocusPos through ref. SaveStandardBackFocusPos below takes its position
            // as a ref int rather than a uint.
            uint ret = IMOS_MW_EquipmentTest_GetStandardBackFocusPos(pcUserID, ref plBackFocusPos);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> ControlResetABF()
        {
            var result = new ResultModel<string>();
            // Makes the call and returns at once with its status. GetABFResetStatus is the
            // separate call that reads a status into a ref uint.
            uint ret = IMOS_MW_EquipmentTest_ResetABF(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> GetABFResetStatus(ref uint pbStatus)
        {
            var result = new ResultModel<string>();
            // pbStatus is written through ref and should be trusted only when the result reports
            // success.
            uint ret = IMOS_MW_EquipmentTest_ABFResetStatus(pcUserID, ref pbStatus);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> StartLensMotorError()
        {
            var result = new ResultModel<string>();
            uint ret = IMOS_MW_EquipmentTest_StartLensMotorError(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> CheckLensMotorError(ref bool pbTestFinish,
            ref IPCStructs.IMOS_MW_EQUIPMENT_LENSMOTORERR pstLensMotorErr)
        {
            var result = new ResultModel<string>();
            // pbTestFinish and pstLensMotorErr are both written through ref by a single native
            // call issued after StartLensMotorError.
            uint ret = IMOS_MW_EquipmentTest_CheckLensMotorError(pcUserID, ref pbTestFinish, ref pstLensMotorErr);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> StartTeleFocus()
        {
            var result = new ResultModel<string>();
            // Makes the native call and returns its status at once; CheckTeleFocus is the separate
            // call that reads a value into a ref uint.
            uint ret = IMOS_MW_EquipmentTest_StartTeleFocus(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        public ResultModel<string> CheckTeleFocus(ref uint pulValue)
        {
            var result = new ResultModel<string>();
            // pulValue is written through ref; the status in ret, not pulValue, decides the
            // result.
            uint ret = IMOS_MW_EquipmentTest_CheckTeleFocus(pcUserID, ref pulValue);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 关闭算法以及相关功能

        /// <summary>
        /// 关锐度
        /// </summary>
        public unsafe ResultModel<string> SetSharpness2Zero()
        {
            var result = new ResultModel<string>();

            var pstEnhanceCfg =
                (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S));

            // 获取锐度配置信息
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S);
            // Read-modify-write of config 22 through IMOS_MW_IMAGE_ENHANCE_CFG_S that sets
            // sharpness mode 1 and level 0. The other enhancement settings keep the values read.
            uint ret = IMOS_MW_GetConfig(pcUserID, 22, 0, ref ulBufferSize, pstEnhanceCfg);
            pstEnhanceCfg->ulImageType = 0;
            pstEnhanceCfg->stImageEnhance.stSharpness.ulMode = 1;
            pstEnhanceCfg->stImageEnhance.stSharpness.ulSharpness = 0;
            ret = IMOS_MW_SetConfig(pcUserID, 22, 0, ulBufferSize, pstEnhanceCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstEnhanceCfg);

            return result;
        }

        public unsafe ResultModel<string> SetMirrorMode(MIRROR_MODE mirrorMode)
        {
            var result = new ResultModel<string>();

            var pstEnhanceCfg =
                (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S));

            // 获取图像增强配置信息
            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_IMAGE_ENHANCE_CFG_S);
            uint ret = IMOS_MW_GetConfig(pcUserID, 22, 0, ref ulBufferSize, pstEnhanceCfg);
            pstEnhanceCfg->ulImageType = 0;
            // The MIRROR_MODE value is cast to uint and written as is, so its members' numbers are
            // what the device receives. The other enhancement fields keep the values read.
            pstEnhanceCfg->stImageEnhance.ulMirrorMode = (uint) mirrorMode;
            ret = IMOS_MW_SetConfig(pcUserID, 22, 0, ulBufferSize, pstEnhanceCfg);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstEnhanceCfg);

            return result;
        }

        /// <summary>
        /// 关闭OSD
        /// </summary>
        public ResultModel<string> SetOSDClose()
        {
            var result = new ResultModel<string>();

            // No config struct is involved; the single native call takes only the session ID.
            uint ret = IMOS_MW_EquipmentTest_CleanUpOSD(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        /// <summary>
        /// 关闭视频流
        /// </summary>
        public ResultModel<string> SetVideoStreamClose()
        {
            var result = new ResultModel<string>();

            // Acts on the session through a native test call and leaves pulStreamHandle untouched.
            uint ret = IMOS_MW_EquipmentTest_CloseStream(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());

            return result;
        }

        /// <summary>
        /// 只保留一路码流
        /// </summary>
        public unsafe ResultModel<string> OnlyOneSTREAM()
        {
            var result = new ResultModel<string>();

            // 获取视频码流的配置参数；视频配置ID		IMOS_MW_VIDEO_ENCODER_CFG 		31
            var pstVideoEncCfg =
                (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEO_ENCODER_CFG_S);
            // Reads and disables stream 2, then reuses the same buffer and size to read and
            // disable stream 1. Stream 0 is never touched, so it is the one left enabled.
            pstVideoEncCfg->ulStreamID = 2;
            uint ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.bIsEnable = false;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);

            pstVideoEncCfg->ulStreamID = 1;
            ret = IMOS_MW_GetConfig(pcUserID, 31, 0, ref ulBufferSize, pstVideoEncCfg);
            pstVideoEncCfg->stVideoStreamCfg.bIsEnable = false;
            ret = IMOS_MW_SetConfig(pcUserID, 31, 0, ulBufferSize, pstVideoEncCfg);

            // Only the stream 1 write decides the result, because each stream 2 status in ret is
            // overwritten before this check.
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)pstVideoEncCfg);

            return result;
        }

        #endregion

        #region 获取变倍下的对焦电机中心位置

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> GetFocusPosByZoom(uint ulZoomRatio, ref int plFocusPos)
        {
            var result = new ResultModel<string>();
            uint ret = 99999;
            int count = 0;
            while (count < 3)
            {
                try
                {
                    // The ratio is multiplied by 100 before sending, so 3 becomes 300. Values
                    // above 42949672 wrap around in uint arithmetic unless overflow checking is
                    // enabled. The same three-attempt retry on exceptions only, as in
                    // GetFocusPosition, applies here.
                    ret = IMOS_MW_EquipmentTest_GetFocusPosByZoom(pcUserID, ulZoomRatio * 100, ref plFocusPos);
                    count = 100;
                }
                catch (Exception ex)
                {
                    ret = 99999;
                }
                count++;
            }

            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 获取当前的亮度值

        public unsafe ResultModel<string> GetCurrentLuma(ref uint luma)
        {
            var result = new ResultModel<string>();
            var pstConditionInfo =
                (IPCStructs.IMOS_MW_CONDITION_INFO_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_CONDITION_INFO_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_CONDITION_INFO_S);
            // ulType 0 selects what config 27 reports. luma is copied from ulValue before the
            // status check, so use it only when the result reports success.
            pstConditionInfo->ulType = 0;
            uint ret = IMOS_MW_GetConfig(pcUserID, 27, 0, ref ulBufferSize, pstConditionInfo);
            luma = (*pstConditionInfo).ulValue;
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstConditionInfo);

            return result;
        }

        #endregion

        #region 获取motor初始化状态

        public ResultModel<string> GetLensMotorInitStatus(uint ulMotorType, ref int pulStatus)
        {
            var result = new ResultModel<string>();
            uint ret = IMOS_MW_EquipmentTest_GetLensMotorInitStatus(pcUserID, ulMotorType, ref pulStatus);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 输入视频的朝向（常用于调整视频的方向）

        public unsafe ResultModel<string> SetVideoInMode(uint ulWidth, uint ulHeight, uint ulFrameRate)
        {
            var result = new ResultModel<string>();

            var pstVideoMode =
                (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S);
            // Writes config 30 without a prior read, assigning only frame rate, width and height
            // before the write.
            pstVideoMode->ulFrameRate = ulFrameRate;
            pstVideoMode->stResolution.ulWidth = ulWidth;
            pstVideoMode->stResolution.ulHeight = ulHeight;
            uint ret = IMOS_MW_SetConfig(pcUserID, 30, 0, ulBufferSize, pstVideoMode);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoMode);

            return result;
        }

        public unsafe ResultModel<string> GetVideoInMode(ref uint ulWidth, ref uint ulHeight, ref uint ulFrameRate)
        {
            var result = new ResultModel<string>();

            var pstVideoMode =
                (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S*)
                    System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S));

            var ulBufferSize = (uint*)sizeof (IPCStructs.IMOS_MW_VIDEOIN_MODE_CFG_S);
            // Reads config 30 and copies frame rate, width and height into the ref arguments
            // before ret is checked, so the outputs change even when the read fails.
            uint ret = IMOS_MW_GetConfig(pcUserID, 30, 0, ref ulBufferSize, pstVideoMode);
            ulFrameRate = (*pstVideoMode).ulFrameRate;
            ulWidth = (*pstVideoMode).stResolution.ulWidth;
            ulHeight = (*pstVideoMode).stResolution.ulHeight;
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) pstVideoMode);

            return result;
        }

        #endregion

        #region 回调正常关机后的初始设置

        public ResultModel<string> RestoreConfig()
        {
            var result = new ResultModel<string>();
            // A single native call on the session; no local state, such as the stream or window
            // handle, is reset.
            uint ret = IMOS_MW_RestoreConfig(pcUserID);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        /// <summary>
        /// 关闭Telnet连接
        /// </summary>
        /// <param name="enable">False为禁止连接，True为允许连接</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> SetTelnetConfig(bool enable)
        {
            var result = new ResultModel<string>();

            uint ret = 99999;
            try
            {
                uint ulCmd = 2007;
                bool stTelnetCfg = false;
                stTelnetCfg = enable;
                // Config 2007 carries a single bool. Marshal.SizeOf(typeof(bool)) is 4 because
                // bool marshals as a 4-byte Win32 BOOL, so 4 is the size sent.
                int stTelnetCfgSize = Marshal.SizeOf(typeof (bool));
                uint[] safeBuffer = new uint[Marshal.SizeOf(stTelnetCfg)];
                // The pinned uint array gives the native call a fixed address, and the inner
                // finally frees it even if marshaling or the call throws.
                GCHandle safeBufferHandle = GCHandle.Alloc(safeBuffer, GCHandleType.Pinned);
                try
                {
                    IntPtr safeBufferPtr = safeBufferHandle.AddrOfPinnedObject();
                    Marshal.StructureToPtr(stTelnetCfg, safeBufferPtr, true);
                    ret = IMOS_MW_SetConfig(pcUserID, ulCmd, 0, (uint) stTelnetCfgSize, safeBufferPtr);
                }
                finally
                {
                    safeBufferHandle.Free();
                }
            }
            catch (Exception ex)
            {
                ret = 99999;
            }
            finally
            {
                // The outer finally turns ret into the result on every path. Any exception leaves
                // ret at 99999, which gives error "99999".
                if (ret == 0)
                    result.SetData("");
                else
                    result.SetError(ret.ToString());
            }
            return result;
        }

        #region 设置后焦点ABF

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> ControlABF(BACK_FOCUS backfocus)
        {
            var result = new ResultModel<string>();
            // BACK_FOCUS is cast to uint and sent as is, so its members' numeric values are what
            // IMOS_MW_SetManualBackFocus receives.
            uint ret = IMOS_MW_SetManualBackFocus(pcUserID, (uint) backfocus);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> SaveStandardBackFocusPos(ref int plBackFocusPos)
        {
            var result = new ResultModel<string>();
            // plBackFocusPos is passed by ref, so the native call can both read the caller's value
            // and replace it.
            uint ret = IMOS_MW_EquipmentTest_SaveStandardBackFocusPos(pcUserID, ref plBackFocusPos);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public unsafe ResultModel<string> StartAutoBackFocusPos()
        {
            var result = new ResultModel<string>();
            // Writes config 208 from a 4-byte unmanaged buffer, with the size 4 carried in a
            // pointer-typed variable as in the other SetConfig callers. The buffer is freed after
            // the call.
            var cmd = (uint*)System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            var ulBufferSize = (uint*)4;
            uint ret = IMOS_MW_SetConfig(pcUserID, 208, 0, ulBufferSize, cmd);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) cmd);

            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public ResultModel<string> GetBackFocusStatus(ref uint pulStatus)
        {
            var result = new ResultModel<string>();
            // pulStatus is filled through ref; ControlABF and StartAutoBackFocusPos are the other
            // methods in this class that work on back focus.
            uint ret = IMOS_MW_EquipmentTest_GetBackFocusStatus(pcUserID, ref pulStatus);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #region 获取码流信息

        public ResultModel<string> GetVideoParam(ref IPCStructs.IMOS_MW_VIDEO_PARAM_S pstVideoParam)
        {
            var result = new ResultModel<string>();
            // Uses pulStreamHandle rather than the session ID, so it describes the last stream
            // started by StartRealPlay or StartMediaStream and needs that stream to be open.
            uint ret = IMOS_MW_GetVideoParam(pulStreamHandle, ref pstVideoParam);
            if (ret == 0)
                result.SetData("");
            else
                result.SetError(ret.ToString());
            return result;
        }

        #endregion

        #endregion

        #region 以下是接口定义的方法

        /// <summary>
        /// Every member from here to the end returns null without any device call, so a caller must
        /// check for null before using the returned ResultModel.
        /// </summary>
        public ResultModel<string> SetFocusStatistics(ScreenSpilt screenSpilt)
        {
            return null;
        }

        public ResultModel<FV> GetAreaFocusStat()
        {
            return null;
        }

        public ResultModel<ImageEnhanceInfo> GetEnhance()
        {
            return null;
        }

        public ResultModel<string> SetEnhance(ImageEnhanceInfo imageEnhanceInfo)
        {
            return null;
        }

        public ResultModel<string> SetImageFormat(VideoStreamInfo videoStreamInfo)
        {
            return null;
        }

        public ResultModel<VideoStreamInfo> GetImageFormat()
        {
            return null;
        }

        public ResultModel<string> SetAccessPolicy(AccessPolicy accessPolicy)
        {
            return null;
        }

        public ResultModel<AccessPolicy> GetAccessPolicy()
        {
            return null;
        }

        public ResultModel<VideoCapabilities> GetVideoCapabilities()
        {
            return null;
        }

        /// <summary>
        /// Returns null. IR levels are changed through ControlIR and ControlIRCutAndIRDefault,
        /// neither of which returns the levels.
        /// </summary>
        public ResultModel<IrCtrl> GetIrConfig()
        {
            return null;
        }

        public ResultModel<string> IrCtrl(IrCtrl irCtrl)
        {
            return null;
        }

        public ResultModel<string> SetWifiCfg(WifiCfg wifiCfg)
        {
            return null;
        }

        public ResultModel<WifiCfg> GetWiFiCfg()
        {
            return null;
        }

        public ResultModel<WiFiLinkStatus> WiFiLinkStatus()
        {
            return null;
        }

        /// <summary>
        /// Returns null. PTZ motion is sent by ControlPtz, ControlZoomFocus, ControlPtzOthers and
        /// the ControlAbsPtz overloads.
        /// </summary>
        public ResultModel<string> SetPTZControl(PTZControlModel control4PTZ)
        {
            return null;
        }

        /// <summary>
        /// Returns null. Exposure changes go through ControlExposure, ControlIRIS, ControlAutoIRIS
        /// and ControlWDR, each of which edits config 20.
        /// </summary>
        public ResultModel<string> SetExposure(Exposure exposure)
        {
            return null;
        }

        public ResultModel<Exposure> GetExposure()
        {
            return null;
        }

        public ResultModel<string> SetLightMode(ImageLightMode lightMode)
        {
            return null;
        }

        public ResultModel<ImageLightMode> GetLightMode()
        {
            return null;
        }

        public ResultModel<string> SetFishEyeCali(bool enable)
        {
            return null;
        }

        public ResultModel<string> SetFishEyeCaliInfo(FishEyeCaliInfo fishEyeCaliInfo)
        {
            return null;
        }

        public ResultModel<FishEyeCaliInfo> GetFishEyeCaliInfo()
        {
            return null;
        }

        public ResultModel<PTZAbsZoomFocusRate> GetPTZAbsZoomFocusRate()
        {
            return null;
        }

        public ResultModel<string> SetPTZAbsZoomFocusRate(PTZAbsZoomFocusRate ptzAbsZoomFocusRate)
        {
            return null;
        }

        public ResultModel<string> SetPTZAbsZoomFocusPos(PTZAbsZoomFocusPos ptzAbsZoomFocusPos)
        {
            return null;
        }

        public ResultModel<PTZAbsZoomFocusPos> GetPTZAbsZoomFocusPos()
        {
            return null;
        }

        public ResultModel<PTZAbsZoomFocusClearPos> GetPTZAbsZoomFocusClearPos()
        {
            return null;
        }

        public ResultModel<string> SetNetDetect(NetDetectEntity netDetectEntity)
        {
            return null;
        }

        public ResultModel<NetDetectEntity> GetNetDetect()
        {
            return null;
        }

        public ResultModel<AuthoServerQuoto> GetAuthoServerInfo()
        {
            return null;
        }

        public ResultModel<AuthServerRSAInfo> GetAuthServerRSA()
        {
            return null;
        }

        public ResultModel<AuthServerLicense> GetAuthServerLicense(ModuleAuthData moduleAuthData)
        {
            return null;
        }

        public ResultModel<string> SetSubDeviceSwitch(int olarizer)
        {
            return null;
        }

        public ResultModel<FactoryResetSwitch> GetFactoryReset()
        {
            return null;
        }

        public ResultModel<string> SetFactoryReset(FactoryResetSwitch factoryResetSwitch)
        {
            return null;
        }

        public ResultModel<string> SetLCDTestInfo(LCDTestInfo lCDTestInfo)
        {
            return null;
        }

        public ResultModel<StitchModeInputModel> GetStitchMode()
        {
            return null;
        }

        public ResultModel<string> SetStitchMode(StitchModeInputModel stitchMode)
        {
            return null;
        }

        public ResultModel<MultiviewCalibrationInputModel> GetMultiviewCalibration()
        {
            return null;
        }

        public ResultModel<string> SetMultiviewCalibration(MultiviewCalibrationInputModel MultiviewCalibration)
        {
            return null;
        }

        public ResultModel<string> CaptureNoPreview(CaptureNoPreviewModel CaptureNoPreview)
        {
            return null;
        }

        public ResultModel<string> MultiSnapShot(MultiviewSnapShotInputModel MultiviewSnapShot)
        {
            return null;
        }

        public ResultModel<string> UploadCalibrationFile(string file)
        {
            return null;
        }

        public ResultModel<string> ImportConfigurationFile(string file)
        {
            return null;
        }

        public ResultModel<string> ImportConfigurationFileGet()
        {
            return null;
        }

        public ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo()
        {
            return null;
        }

        public ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo()
        {
            return null;
        }

        public ResultModel<ZoomInfoModel> GetZoomInfo()
        {
            return null;
        }

        public ResultModel<ClearDataInfoModel> GetClearDataInfo()
        {
            return null;
        }

        public ResultModel<ImageClarDataInfoModel> GetImageClarDataInfo()
        {
            return null;
        }

        public ResultModel<SetImgChannel> GetImgChannel()
        {
            return null;
        }

        public ResultModel<PicModeSwitchInfoModel> GetPicModeSwitch()
        {
            return null;
        }

        public ResultModel<CurrentViedoModel> GetCurrentVideo()
        {
            return null;
        }

        public ResultModel<CurrentPhotoModel> GetCurrentPhoto()
        {
            return null;
        }

        public ResultModel<string> SetImgChannel(SetImgChannel ImgChannel)
        {
            return null;
        }

        public ResultModel<string> SetPicModeSwitch(PicModeSwitchInfoModel picModeSwitchInfoModel)
        {
            return null;
        }

        public ResultModel<string> SetCurrentVideo(CurrentViedoModel currentViedoModel)
        {
            return null;
            
        }

        public ResultModel<string> SetCurrentPhoto(CurrentPhotoModel currentPhotoModel)
        {
            return null;
        }

        public ResultModel<string> SetMCFCalibration()
        {
            return null;
        }

        public ResultModel<string> SetAudioMode(AudioMode audioMode)
        {
            return null;
        }

        public ResultModel<AudioMode> GetAudioInfo()
        {
            return null;
        }

        public ResultModel<string> SetAbsoluteZoom(AbsoluteZoom absoluteZoom)
        {
            return null;
        }

        /// <summary>
        /// Returns null; the current zoom is read by GetAbsZoom, which fills a ref float instead.
        /// </summary>
        public ResultModel<AbsoluteZoom> GetAbsoluteZoom()
        {
            return null;
        }

        /// <summary>
        /// Returns null; GetLensMotorInitStatus reads a motor initialization status into a ref int
        /// instead.
        /// </summary>
        public ResultModel<MotorInitStatusInfoModel> GetMotorInitInfo()
        {
            return null;
        }

        /// <summary>
        /// Returns null; StartLensMotorError and CheckLensMotorError make the corresponding native
        /// calls.
        /// </summary>
        public ResultModel<string> StartMotorErr()
        {
            return null;
        }

        public ResultModel<MotorErrModel> GetMotorErrInfo()
        {
            return null;
        }

        public ResultModel<string> PreLensCalibration()
        {
            return null;
        }

        public ResultModel<string> StartLensCalibration()
        {
            return null;
        }

        public ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatus()
        {
            return null;
        }

        public ResultModel<string> MotorReset()
        {
            return null;
        }

        public ResultModel<FocusInfo> GetFocusPosByZoomRatio(AbsoluteZoom ZoomRatio)
        {
            return null;
        }

        /// <summary>
        /// Returns null; GetFocusPosition with a ref uint is the method that reads from the device.
        /// </summary>
        public ResultModel<FocusInfo> GetFocusPos()
        {
            return null;
        }

        /// <summary>
        /// Returns null; SetFocusPosition(uint) makes the native write, with retries on exceptions.
        /// </summary>
        public ResultModel<string> SetFocusPos(FocusInfo focusInfo)
        {
            return null;
        }

        public ResultModel<BackFocusPosInfo> GetBackFocusPosInfo()
        {
            return null;
        }

        public ResultModel<LensMotorDeviation> GetLensMotorDeviation()
        {
            return null;
        }

        public ResultModel<string> SetLensMotorDeviation()
        {
            return null;
        }

        public ResultModel<string> SetBackFocus(BackFocus backFocus)
        {
            return null;
        }

        public ResultModel<CameraIOPortModel> GetCameraIOPort()
        {
            return null;
        }

        public ResultModel<string> SetCameraIOPort(CameraIOPortModel cameraIOPort)
        {
            return null;
        }

        public ResultModel<string> SetCameraLensParam(CameraLensParam cameraLensParam)
        {
            return null;
        }

        public ResultModel<CameraLensParam> GetCameraLensParam()
        {
            return null;
        }

        public ResultModel<CameraOSD> GetCameraOSD()
        {
            return null;
        }

        public ResultModel<string> SetCameraOSD(CameraOSD cameraOSD)
        {
            return null;
        }

        public ResultModel<CameraExposureVedio> GetCameraExposure()
        {
            return null;
        }

        public ResultModel<string> SetCameraExposure(CameraExposureVedio cameraExposure)
        {
            return null;
        }

        public ResultModel<CameraMonoExposureVedio> GetCameraMonoExposure()
        {
            return null;
        }

        public ResultModel<string> SetCameraMonoExposure(CameraMonoExposureVedio cameraMonoExposure)
        {
            return null;
        }

        public ResultModel<CameraTelnetEnable> GetCameraTelnetEnable()
        {
            return null;
        }

        public ResultModel<string> SetCameraTelnetEnable(CameraTelnetEnable cameraTelnetEnable)
        {
            return null;
        }

        public ResultModel<string> SetCameraCapture(CameraCaptureExecution cameraCaptureExecution)
        {
            return null;
        }

        public ResultModel<string> SetVideoModeInfo(VideoModeInfoList videoModeInfoList)
        {
            return null;
        }

        public ResultModel<VideoModeInfoList> GetVideoModeInfo()
        {
            return null;
        }

        public ResultModel<string> SetOSDCloseForChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetOSDForChannel(int channel, OSDContentInfo oSDContentInfo)
        {
            return null;
        }

        public ResultModel<OSDContentInfo> GetOSDInfoFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> GetURL(int channel)
        {
            return null;
        }

        public ResultModel<string> StartRealPlayByUrl(IntPtr intPtr, string url)
        {
            return null;
        }

        public ResultModel<string> SetVideoModeForChannel(int channel, VideoModeInfoList videoModeInfoList)
        {
            return null;
        }

        public ResultModel<VideoModeInfoList> GetVideoModeFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> StopRealPlayByUrl(string url)
        {
            return null;
        }

        public ResultModel<ExposureWithChannel> GetExposureFormChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetExposureForChannel(int channel, ExposureWithChannel exposureWithChannel)
        {
            return null;
        }

        /// <summary>
        /// Returns null; ControlIRCut(bool) is the method that changes the day/night mode.
        /// </summary>
        public ResultModel<string> ControlIRCutForChannel(int channel, bool IsDayMode)
        {
            return null;
        }

        public ResultModel<string> ControlICRModeForChannel(int channel, bool ColorCard)
        {
            return null;
        }

        public ResultModel<LightCtrl> GetLightModeFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetLightModeFromChannel(int channel, LightCtrl lightCtrl)
        {
            return null;
        }

        public ResultModel<string> LocalSnapShotByUrl(string url, string FileName, bool isBmp)
        {
            return null;
        }

        public ResultModel<string> SetPTZControlForChannel(int channel, PTZControlModel control4PTZ)
        {
            return null;
        }

        public ResultModel<AbsoluteMove> GetPTMoveFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetPTMoveForChannel(int channel, AbsoluteMove absoluteMove)
        {
            return null;
        }

        public ResultModel<AbsoluteZoom> GetAbsoluteZoomFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetAbsoluteZoomForChannel(int channel, AbsoluteZoom absoluteZoom)
        {
            return null;
        }

        public ResultModel<string> SetImageFormatForChannel(int channel, VideoStreamInfo videoStreamInfo)
        {
            return null;
        }

        public ResultModel<VideoStreamInfo> GetImageFormatFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<VideoCapabilities> GetVideoCapabilitiesFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<MotorInitStatusInfoModel> GetMotorInitInfoFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> StartMotorErrForChannel(int channel)
        {
            return null;
        }

        public ResultModel<MotorErrModel> GetMotorErrInfoFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> PreLensCalibrationForChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> StartLensCalibrationForChannel(int channel)
        {
            return null;
        }

        public ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatusFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> MotorResetForChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetExposureForChannel(int channel, Exposure exposure)
        {
            return null;
        }

        public ResultModel<Exposure> GetExposureFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<Focus> GetFocusFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<Focus> GetFocusFromChannelV1(int channel)
        {
            return null;
        }

        public ResultModel<string> SetFocusForChannel(int channel, Focus focus)
        {
            return null;
        }

        public ResultModel<string> SetFocusForChannelV1(int channel, Focus focus)
        {
            return null;
        }

        /// <summary>
        /// Returns null. A call with two int values binds to this overload, while a call with a ref
        /// int binds to GetFocusPosByZoom(uint, ref int), which reaches the device.
        /// </summary>
        public ResultModel<TheroeticFocusPos> GetFocusPosByZoom(int channel, int zoom)
        {
            return null;
        }

        public ResultModel<FocusPosition> GetFocusPosFromChannel(int channel)
        {
            return null;
        }

        public ResultModel<string> SetFocusPosForChannel(int channel, FocusPosition focusPosition)
        {
            return null;
        }

        public ResultModel<string> SetFishEyeCorrectMode(FishEyeCorrectMode fishEyeCorrectMode)
        {
            return null;
        }

        public ResultModel<MediaAudioOutput> GetMediaAudioOutput()
        {
            return null;
        }

        public ResultModel<string> SetMediaAudioOutput(MediaAudioOutput mediaAudioOutput)
        {
            return null;
        }

        public ResultModel<AudioInputModel> GetMediaAudioInput()
        {
            return null;
        }

        public ResultModel<string> PutMediaAudioInput(AudioInputModel audioInputMode)
        {
            return null;
        }

        public ResultModel<string> SetSSHConfig(bool enable)
        {
            return null;
        }

        public ResultModel<string> SetTeleZoom(int channel, TeleZoomRatio teleZoomRatio)
        {
            return null;
        }

        public ResultModel<string> ZoomFocusDataResume(int channel)
        {
            return null;
        }

        /// <summary>
        /// Returns null; SetTelnetConfig is the method that sends config 2007.
        /// </summary>
        public ResultModel<string> SetTelnetEnabled(bool enabled)
        {
            return null;
        }

        public ResultModel<string> SetFishEyeMode(int PtzMode, int InstallMode)
        {
            return null;
        }

        public ResultModel<string> CloseFishEyeRedSquare(bool enable)
        {
            return null;
        }

        public ResultModel<ExposureModel> GetExposureModelInfo()
        {
            return null;
        }

        public ResultModel<ExposureModel> GetCurrentDataType0ModelInfo()
        {
            return null;
        }

        public ResultModel<ExposureModel> GetCurrentDataType1ModelInfo()
        {
            return null;
        }

        public ResultModel<ExposureWDRInfoModel> GetExposureWDRInfo()
        {
            return null;
        }

        public ResultModel<string> SetExposureModelInfo(ExposureModel exposureModel)
        {
            return null;
        }

        public ResultModel<string> SetCurrentDataType0ModelInfo(ExposureModel exposureModel)
        {
            return null;
        }

        public ResultModel<string> SetCurrentDataType1ModelInfo(ExposureModel exposureModel)
        {
            return null;
        }

        public ResultModel<string> SetExposureWDRInfo(ExposureWDRInfoModel exposureWDRInfoModel)
        {
            return null;
        }

        public ResultModel<PTZCtrlInfoModel> GetPTZCtrlInfoModel()
        {
            return null;
        }

        public ResultModel<string> SetPTZCtrlInfoModel(PTZCtrlInfoModel pTZCtrlInfoModel)
        {
            return null;
        }

        public ResultModel<VideoTypeModel> GetVideoTypeModel()
        {
            return null;
        }

        public ResultModel<string> SetVideoTypeModel(VideoTypeModel videoTypeModel)
        {
            return null;
        }

        public ResultModel<CameraModuleClarDataModel> GetCameraModuleClarDataModel()
        {
            return null;
        }

        public ResultModel<string> SetCameraPLICRCtrlModel(CameraPLICRCtrlModel cameraCameraPLICRCtrl)
        {
            return null;
        }

        public ResultModel<CameraPLICRCtrlModel> GetCameraPLICRCtrlModel()
        {
            return null;
        }

        public ResultModel<string> SetCameraFocusStatModel(CameraFocusStatModel cameraFocusStatModel)
        {
            return null;
        }

        public ResultModel<CameraFocusStatModel> GetCameraFocusStatModel()
        {
            return null;
        }

        public ResultModel<string> SetFingerVeinDebugCfgModel(FingerVeinDebugCfgModel fingerVeinDebugCfgModel)
        {
            return null;
        }

        public ResultModel<FingerVeinDebugCfgModel> GetFingerVeinDebugCfgModel()
        {
            return null;
        }

        public ResultModel<string> SetFingerVeinCaptureModel(FingerVeinCaptureModel fingerVeinCaptureModel)
        {
            return null;
        }

        public ResultModel<FingerVeinCaptureModel> GetFingerVeinCaptureModel()
        {
            return null;
        }

        public ResultModel<FingerVeinReadyStatusModel> GetFingerVeinReadyStatusModel()
        {
            return null;
        }

        public ResultModel<string> SetFingerVeinUvfDelPersionModel(FingerVeinUvfDelPersion fingerVeinUvfDelPersion)
        {
            return null;
        }

        public ResultModel<FingerVeinUvfCompare> GetFingerVeinUvfCompareModel()
        {
            return null;
        }

        public ResultModel<string> AudioPlayControl(EchoesTestInfo echoesTestInfo)
        {
            return null;
        }

        public ResultModel<string> SetTherImgPaletteModel(TherImgPaletteModel therImgPaletteModel)
        {
            return null;
        }

        public ResultModel<CameraOSD> GetOSDModel1()
        {
            return null;
        }

        public ResultModel<string> SetOSDModel1(CameraOSD OSDModel)
        {
            return null;
        }

        public ResultModel<CameraOSD> GetOSDModel2()
        {
            return null;
        }

        public ResultModel<string> SetOSDModel2(CameraOSD OSDModel)
        {
            return null;
        }

        public ResultModel<BlackBodyModel> GetBlackBodyModel()
        {
            return null;
        }

        public ResultModel<string> SetBlackBodyModel(BlackBodyModel blackBodyModel)
        {
            return null;
        }

        public ResultModel<TemperatureDetectionModel> GetTemperatureDetectionModel()
        {
            return null;
        }

        public ResultModel<string> SetTemperatureDetectionModel(TemperatureDetectionModel temperatureDetectionModel)
        {
            return null;
        }

        public ResultModel<TempCommonRuleModel> GetTempCommonRuleModel()
        {
            return null;
        }

        public ResultModel<TemperatureDetectionCommonRuleInfo> PostTempCommonRuleModel(
            TemperatureDetectionCommonRuleInfo tempCommonRuleModel)
        {
            return null;
        }

        public ResultModel<string> PutTempCommonRuleModel(TempCommonRuleModel tempCommonRuleModel)
        {
            return null;
        }

        public ResultModel<TemperatureGetModel> GetTemperatureGetModel(int RuleID)
        {
            return null;
        }

        public ResultModel<object> DeleteTempRule(int RuleID)
        {
            return null;
        }

        public ResultModel<string> LidCalibration()
        {
            return null;
        }

        public ResultModel<string> RebootDevice()
        {
            return null;
        }

        public ResultModel<string> PutKFCalibrateModel(KFCalibrateModel kFCalibrateModel)
        {
            return null;
        }

        public ResultModel<KFcalibrateResultInfoModel> GetKFCalibrateModel()
        {
            return null;
        }

        public ResultModel<FocusStatisticsModel> GetFocusStatisticsModel()
        {
            return null;
        }

        public ResultModel<string> SetFocusStatisticsModel(FocusStatisticsModel focusStatisticsModel)
        {
            return null;
        }

        public ResultModel<AreaFocusModel> GetAreaFocusModel()
        {
            return null;
        }

        public ResultModel<string> SetBrushMode(BrushMode brushMode)
        {
            return null;
        }

        public ResultModel<IlluminationInfo> GetIllumination()
        {
            return null;
        }

        /// <summary>
        /// Returns null and leaves the stored credentials untouched; Login(ServerIP, UserName,
        /// Password) is the method that opens a session.
        /// </summary>
        public ResultModel<string> LoginWithoutOnvif(string strIP, string userName, string pwd)
        {
            return null;
        }

        public ResultModel<BlackBodyNew> GetBlackBodyNew()
        {
            return null;
        }

        public ResultModel<string> SetBlackBodyNew(BlackBodyNew blackBodyNew)
        {
            return null;
        }

        public ResultModel<SceneEnvironmentInfo> GetSceneEnvironment()
        {
            return null;
        }

        public ResultModel<ExposureInfo> GetExposureInfo()
        {
            return null;
        }

        public ResultModel<string> SetExposureInfo(ExposureInfo exposureInfo)
        {
            return null;
        }

        public ResultModel<LampCtrlInfo> GetLampCtrl()
        {
            return null;
        }

        public ResultModel<string> SetLampCtrl(LampCtrlInfo lampCtrlInfo)
        {
            return null;
        }

        /// <summary>
        /// Returns null. A call such as StartRealPlay(handle, 0, 0) binds to this overload, not to
        /// StartRealPlay(IntPtr, int), so no preview starts.
        /// </summary>
        public ResultModel<string> StartRealPlay(IntPtr intPtr, int streamType, int sensorIndex)
        {
            return null;
        }

        /// <summary>
        /// Returns null. An int argument binds here, while StopRealPlay() and StopRealPlay(Control)
        /// actually stop the preview.
        /// </summary>
        public ResultModel<string> StopRealPlay(int sensorIndex)
        {
            return null;
        }

        /// <summary>
        /// Returns null; LocalSnapShot(FileName, isBmp), without sensorIndex, is the overload that
        /// captures from the current stream.
        /// </summary>
        public ResultModel<string> LocalSnapShot(string FileName, bool isBmp, int sensorIndex)
        {
            return null;
        }


        public ResultModel<string> SetLCDRGBColor(LCDTestInfo lCDTestInfo)
        {
            return null;
        }

        public ResultModel<string> SetScrTouch(ScrTouchModel scrTouchModel)
        {
            return null;
        }

        public ResultModel<ScrTouchModel> GetScrTouch()
        {
            return null;
        }

        public ResultModel<string> SetBackLightLevel(BackLightInfo backLightInfo)
        {
            return null;
        }

        public ResultModel<string> SetBLEEnable(BLEEnableModel enableBLE)
        {
            return null;
        }

        public ResultModel<string> SetBLEReset(BLEResetModel resetBLE)
        {
            return null;
        }

        public ResultModel<BLEParamModel> GetBLEParam()
        {
            return null;
        }

        public ResultModel<BLEDataModel> GetBLEData()
        {
            return null;
        }

        public ResultModel<string> SendBLEData(BLEDataModel bleData)
        {
            return null;
        }

        public ResultModel<string> SetBLEConnect(BLEConnectModel bleConnect)
        {
            return null;
        }

        public ResultModel<string> StartTwoWayAudio()
        {
            return null;
        }

        public ResultModel<string> StopTalk()
        {
            return null;
        }

        public ResultModel<string> CtrlMicVolume(int dwVolume)
        {
            return null;
        }

        public ResultModel<string> CtrlSpeakerVolume(int dwVolume)
        {
            return null;
        }

        public ResultModel<int> GetMicVolume()
        {
            return null;
        }

        public ResultModel<int> GetSpeakerVolume()
        {
            return null;
        }

        public ResultModel<string> OpenTalkMic()
        {
            return null;
        }

        public ResultModel<string> CloseTalkMic()
        {
            return null;
        }

        public ResultModel<string> AudioPlayEnable(AudioPlayModel audioPlayInfo)
        {
            return null;
        }

        public ResultModel<ReaderTamperModel> GetTamperState()
        {
            return null;
        }

        public ResultModel<string> SetBuzzerEnable(ReaderBuzzerModel enableBuzzer)
        {
            return null;
        }

        public ResultModel<string> SetLEDColor(ReaderLEDModel ledColor)
        {
            return null;
        }

        public ResultModel<string> SetReaderPower(ReaderPowerModel readerPower)
        {
            return null;
        }

        public ResultModel<string> SetWiegandInfos(WiegandInfosModel wiegandInfos)
        {
            return null;
        }

        public ResultModel<WiegandInfosModel> GetWiegandInfos()
        {
            return null;
        }

        public ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo_New()
        {
            return null;
        }

        public ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo_New()
        {
            return null;
        }

        public ResultModel<string> ClearCache(CacheClearModel cacheClearModel)
        {
            return null;
        }

        public ResultModel<SCMVersionModel> GetSCMVersion()
        {
            return null;
        }

        public ResultModel<SCMPortStatusModel> GetSCMPortStatus()
        {
            return null;
        }

        public ResultModel<string> SetSCMLockStatus(SCMLockStatusModel LockStatus)
        {
            return null;
        }

        public ResultModel<string> SetSCMCfg(SCMCfgModel SCMCfg)
        {
            return null;
        }

        public ResultModel<SCMCfgModel> GetSCMCfg()
        {
            return null;
        }

        public ResultModel<ThermometryEquipMode> GetTEMPMInfo()
        {
            return null;
        }

        public ResultModel<string> SetTEMPMLED(ThermometryLEDMode thermometryLEDMode)
        {
            return null;
        }

        public ResultModel<ThermometrySetCalibrationMode> SetCalibrationInfo(
            ThermometrySetCalibrationMode thermometrySetCalibrationMode)
        {
            return null;
        }

        public ResultModel<ThermometryCalibrationDoubleEnvMode> SetCalibrationInfo_DoubleEnv(
            ThermometryCalibrationDoubleEnvMode thermometrySetCalibrationMode)
        {
            return null;
        }

        public ResultModel<CalibrationStateMode> GetCalibrationState()
        {
            return null;
        }

        public ResultModel<ThermometryEmissivityMode> GetEmissivityInfo()
        {
            return null;
        }

        public ResultModel<ThermometryEmissivityAndAverageNum> GetEmissivityAndAverageNumInfo()
        {
            return null;
        }

        public ResultModel<string> SetEmissivityInfo(ThermometryEmissivityMode thermometryEmissivityMode)
        {
            return null;
        }

        public ResultModel<string> SetThermometryVerification(ThermometryVerification thermometryVerification)
        {
            return null;
        }

        public ResultModel<string> GetThermometryVerification()
        {
            return null;
        }

        public ResultModel<string> SetCalibrationFailPoint(ThermometryCalibrationFailPoint thermometryEmissivityMode)
        {
            return null;
        }

        public ResultModel<ThermometryTemperature> SetThermometryTemperature(
            ThermometryTemperature thermometryEmissivityMode)
        {
            return null;
        }

        public ResultModel<string> SetEmissivityAndAverageNumInfo(
            ThermometryEmissivityAndAverageNum thermometryEmissivityAndAverageNum)
        {
            return null;
        }

        public ResultModel<string> SetThermometryReboot(ThermometryRebootMode thermometryRebootMode)
        {
            return null;
        }

        public ResultModel<string> PutThermometryOpeninterface(ThermometryOpeninterfaceMode thermometryOpeninterfaceMode)
        {
            return null;
        }

        public ResultModel<string> SetThermometryBaseInfo(ThermometryBaseInfoMode thermometryBaseInfoMode)
        {
            return null;
        }

        public ResultModel<ThermometryBaseInfoMode> GetThermometryBaseInfo()
        {
            return null;
        }

        public ResultModel<ThermometryOffsetMode> GetThermometryOffset()
        {
            return null;
        }

        public ResultModel<AnalogEnvironmentRateMode> GetAnalogEnvironmentRate()
        {
            return null;
        }

        public ResultModel<CalibrationRateMode> GetCalibrationRate()
        {
            return null;
        }

        public ResultModel<string> SetCalibrationRate(CalibrationRateMode calibrationRate)
        {
            return null;
        }

        public ResultModel<string> ThermometryProb(ThermometryProbMode thermometryProbMode)
        {
            return null;
        }

        public ResultModel<string> SetCalibrationDistance(CalibrationDistanceMode calibrationDistance)
        {
            return null;
        }

        #endregion
    }
}
