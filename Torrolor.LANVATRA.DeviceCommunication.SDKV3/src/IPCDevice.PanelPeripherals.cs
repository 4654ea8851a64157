/*
 * Runs test and control operations on a networked panel device. Most methods build a
 * WebRequestModel from this instance's address, credentials, output callback and unit id, set a
 * LAPI path, and then either PUT a request model or GET one back as a typed ResultModel.
 * Exceptions raised while building or sending a request are caught, written into the result with
 * SetError, and logged with LogError. The two-way audio methods call the native NETDEVSDK voice
 * API and share the m_talkHandle field. StartTwoWayAudio opens a session, StopTalk closes it and
 * resets the field to zero, and the volume and microphone methods open a session themselves when
 * the field is zero. A nonzero handle, or a return code of 1, counts as SDK success; anything else
 * is turned into text from NETDEV_GetLastError cast to ErrorInfo.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using System.Security;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// 访问控制设备（EAD）的基本操作类
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        #region 其他测试与功能

        #region 设置屏幕背光亮度

        /// <summary>
        /// 设置屏幕背光亮度
        /// </summary>
        public ResultModel<string> SetBackLightLevel(BackLightInfo backLightInfo)
        {
            // The result is created before the try block so the catch has an object to write into
            // if setup or the request throws. On success it is replaced by the object that
            // WebRequestPut returns.
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // A new request model is built on every call from the instance's connection
                // fields: address, user name, password, message output callback and unit id.
                // Nothing from earlier calls is reused.
                WebRequestModel<BackLightInfo> webRequestModel = new WebRequestModel<BackLightInfo>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                // contentType is a field shared by every HTTP method here, so all of them send the
                // same content type.
                webRequestModel.ContentType = contentType;

                // Only the resource path is set here; the device address was passed to the
                // constructor above.
                webRequestModel.URL = "/LAPI/V1.0/PACS/Test/ScreenBackLight";
                // The caller's object is used as the request body as given; this method does not
                // check it for null or validate its values.
                webRequestModel.Data = backLightInfo;


                // The PUT result carries a string payload, and it is passed back unchanged whether
                // the device accepted the request or not.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                // ex.ToString() stores the exception type, message and stack trace in the result,
                // and LogError also records it, so the caller gets an error result rather than an
                // exception.
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 启用停用踢出蓝牙钥匙功能

        /// <summary>
        /// 启用停用踢出蓝牙钥匙功能
        /// </summary>
        public ResultModel<string> SetBLEEnable(BLEEnableModel enableBLE)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // Same request pattern as the backlight call, with BLEEnableModel as the body
                // type.
                WebRequestModel<BLEEnableModel> webRequestModel = new WebRequestModel<BLEEnableModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Enabling and disabling share this one path; only the body differs between them.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothEnable";
                webRequestModel.Data = enableBLE;


                // A failure reported by the request comes back inside the ResultModel; only thrown
                // exceptions reach the catch.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 启用停用踢出蓝牙钥匙功能

        /// <summary>
        /// 启用停用踢出蓝牙钥匙功能
        /// </summary>
        public ResultModel<string> SetBLEReset(BLEResetModel resetBLE)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // Same pattern as SetBLEEnable, but with a reset model as the body.
                WebRequestModel<BLEResetModel> webRequestModel = new WebRequestModel<BLEResetModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // This is a separate path from BlueToothEnable, so a reset is never sent through
                // the enable method.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothReset";
                webRequestModel.Data = resetBLE;


                // The device's answer is returned without being inspected here.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 获取蓝牙钥匙参数

        /// <summary>
        /// 获取蓝牙钥匙参数
        /// </summary>
        public ResultModel<BLEParamModel> GetBLEParam()
        {
            ResultModel<BLEParamModel> resReturn = new ResultModel<BLEParamModel>();
            try
            {
                // For a GET, the type argument is the response type: the reply is returned as a
                // ResultModel of BLEParamModel. No Data is set because a GET sends no body.
                WebRequestModel<BLEParamModel> webRequestModel = new WebRequestModel<BLEParamModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothParam";
                // On success this assignment replaces the empty result created above, and the
                // shared return after the catch hands it back.
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                // If the request throws, the result still holds the empty object created above,
                // now carrying the error text.
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region 获取蓝牙数据信息
        /// <summary>
        /// 获取蓝牙数据信息
        /// </summary>
        public ResultModel<BLEDataModel> GetBLEData()
        {
            ResultModel<BLEDataModel> resReturn = new ResultModel<BLEDataModel>();
            try
            {
                // BLEDataModel serves as the response type here and as the request body type in
                // SendBLEData.
                WebRequestModel<BLEDataModel> webRequestModel = new WebRequestModel<BLEDataModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothData";


                // The returned model holds whatever the device sent; no fields are checked here.
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                // Unlike the other GET methods, this catch does not return; control falls through
                // to the shared return below, which gives the same outcome.
                resReturn.SetError(ex.ToString());
                LogError(ex);


            }
            return resReturn;
        }

        #endregion

        #region 发送蓝牙数据信息

        /// <summary>
        /// 发送蓝牙数据信息
        /// </summary>
        public ResultModel<string> SendBLEData(BLEDataModel bleData)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // Sends the same model type that GetBLEData reads, so data read from one device
                // can be passed straight back to this method.
                WebRequestModel<BLEDataModel> webRequestModel = new WebRequestModel<BLEDataModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // The read and send operations use different paths, BlueToothData and
                // BlueToothSendData.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothSendData";
                webRequestModel.Data = bleData;


                // The result carries a string payload; no typed data is read back after sending.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 连接解绑蓝牙功能

        /// <summary>
        /// 连接解绑蓝牙功能
        /// </summary>
        public ResultModel<string> SetBLEConnect(BLEConnectModel bleConnect)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // Same PUT pattern as the other Bluetooth setters, using BLEConnectModel as the
                // body type.
                WebRequestModel<BLEConnectModel> webRequestModel = new WebRequestModel<BLEConnectModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Both actions named in the summary use this one path.
                webRequestModel.URL = "/LAPI/V1.0/EntranceGuard/BlueToothConnect";
                webRequestModel.Data = bleConnect;


                // The outcome is passed through unchanged; no retry or follow-up call is made.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 开启NVR双向音频测试

        /// <summary>
        /// 开启NVR双向音频测试
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> StartTwoWayAudio()
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            // HandleProcessCorruptedStateExceptions on this method lets the catch below also
            // receive corrupted-state exceptions, such as access violations raised inside the
            // native SDK call, which .NET Framework would otherwise not deliver to managed catch
            // blocks.
            try
            {
                // An open session is closed first, so m_talkHandle only ever tracks one session.
                // Overwriting it would lose the earlier handle, and StopTalk could no longer close
                // that session.
                if (m_talkHandle != IntPtr.Zero)
                {
                    // When StopTalk is called from here the handle is nonzero, so StopTalk does
                    // not call back into this method.
                    this.StopTalk();
                }

                // The session is opened on the device handle and channel held by this instance;
                // the two IntPtr.Zero arguments are passed for the SDK's remaining parameters.
                IntPtr track = m_lpDevHandle;
                m_talkHandle = NETDEVSDK.NETDEV_StartVoiceCom(track, m_lChannelID, IntPtr.Zero, IntPtr.Zero);
                // A zero handle means the SDK could not open a voice session. The field then stays
                // zero, so later calls treat audio as not started.
                if (IntPtr.Zero == m_talkHandle)
                {
                    // The SDK's last error code is cast to the ErrorInfo enum, and its name or
                    // number becomes the error text.
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                // An empty string marks success; there is no payload for this operation.
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                // Unlike the HTTP methods, the exception is only stored in the result and not
                // passed to LogError.
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 停止NVR双向音频测试

        /// <summary>
        /// 停止NVR双向音频测试
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> StopTalk()
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                // With no session open, one is started first so the stop call below has a handle
                // to act on. StartTwoWayAudio's own result is not examined; success is judged only
                // by the stop call's return code.
                if (m_talkHandle == IntPtr.Zero)
                {
                    this.StartTwoWayAudio();
                }

                // The SDK returns 1 on success, and any other value is treated as failure.
                int hr = NETDEVSDK.NETDEV_StopVoiceCom(m_talkHandle);
                if (1 != hr)
                {
                    // On failure the field keeps the old handle, so a later StopTalk or
                    // StartTwoWayAudio can try to close that session again.
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                // The field is cleared only after a successful stop, so StartTwoWayAudio will not
                // try to stop a session that is already closed.
                m_talkHandle = IntPtr.Zero;
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 设置双向音频麦克风音量

        /// <summary>
        /// 设置双向音频麦克风音量
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> CtrlMicVolume(int dwVolume)
        {
            ResultModel<string> resReturn = new ResultModel<string>();

            // The field is copied into a local before the call, and that local is what the SDK
            // receives.
            IntPtr talkHandle = m_talkHandle;
            try
            {
                // An audio session is started on demand, so a caller can set the volume without
                // calling StartTwoWayAudio first.
                if (talkHandle == IntPtr.Zero)
                {
                    this.StartTwoWayAudio();
                    // The local is read again because StartTwoWayAudio stores the new handle only
                    // in m_talkHandle. If that start failed, the field is zero and the SDK call
                    // below receives zero.
                    talkHandle = m_talkHandle;
                }

                // dwVolume goes to the SDK unchanged; this method does not check its range.
                int hr = NETDEVSDK.NETDEV_MicVolumeControl(talkHandle, dwVolume);
                if (1 != hr)
                {
                    // Any return other than 1 is reported with the SDK's last error; the session
                    // is left open either way.
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 设置双向音频扬声器音量

        /// <summary>
        /// 设置双向音频扬声器音量
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> CtrlSpeakerVolume(int dwVolume)
        {
            ResultModel<string> resReturn = new ResultModel<string>();

            // Same handle handling as CtrlMicVolume, but for the speaker side of the session.
            IntPtr talkHandle = m_talkHandle;
            try
            {
                if (talkHandle == IntPtr.Zero)
                {
                    // Starts a session when none is open, so this setter can be the first audio
                    // call made.
                    this.StartTwoWayAudio();
                    talkHandle = m_talkHandle;
                }

                // The speaker volume is passed through without a range check, as with the
                // microphone.
                int hr = NETDEVSDK.NETDEV_SoundVolumeControl(talkHandle, dwVolume);
                if (1 != hr)
                {
                    // On failure the session stays open and the handle is unchanged.
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 读取双向音频麦克风音量

        /// <summary>
        /// 读取双向音频麦克风音量
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<int> GetMicVolume()
        {
            ResultModel<int> resReturn = new ResultModel<int>();

            IntPtr talkHandle = m_talkHandle;
            try
            {
                if (talkHandle == IntPtr.Zero)
                {
                    this.StartTwoWayAudio();
                    talkHandle = m_talkHandle;
                }

                // lpVolume must be assigned before it can be passed by ref. It stays 0 unless the
                // SDK writes a value.
                int lpVolume = 0;
                // The SDK writes the current microphone volume into lpVolume and returns 1 on
                // success.
                int hr = NETDEVSDK.NETDEV_GetMicVolume(talkHandle, ref lpVolume);
                if (1 != hr)
                {
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                // The value read from the SDK becomes the result's data. On the failure path above
                // no data is set, so the 0 never reaches the caller as a valid reading.
                resReturn.SetData(lpVolume);
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 读取双向音频扬声器音量

        /// <summary>
        /// 读取双向音频扬声器音量
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<int> GetSpeakerVolume()
        {
            ResultModel<int> resReturn = new ResultModel<int>();

            IntPtr talkHandle = m_talkHandle;
            try
            {
                if (talkHandle == IntPtr.Zero)
                {
                    // Reading the speaker volume also opens a session if none exists, as the
                    // setters do.
                    this.StartTwoWayAudio();
                    talkHandle = m_talkHandle;
                }

                int lpVolume = 0;
                // The current speaker volume is written into lpVolume by reference.
                int hr = NETDEVSDK.NETDEV_GetSoundVolume(talkHandle, ref lpVolume);
                if (1 != hr)
                {
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                // Only a value read successfully is returned; the failure branch returns before
                // this line.
                resReturn.SetData(lpVolume);
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 开启麦克风采集音频

        /// <summary>
        /// 开启麦克风采集音频
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> OpenTalkMic()
        {
            ResultModel<string> resReturn = new ResultModel<string>();

            IntPtr talkHandle = m_talkHandle;
            try
            {
                if (talkHandle == IntPtr.Zero)
                {
                    // The microphone can only be opened on a talk session, so one is started here
                    // when the field is zero.
                    this.StartTwoWayAudio();
                    talkHandle = m_talkHandle;
                }

                // The return code is checked against 1, as for every NETDEVSDK call in this file.
                int hr = NETDEVSDK.NETDEV_OpenMic(talkHandle);
                if (1 != hr)
                {
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 关闭麦克风采集音频

        /// <summary>
        /// 关闭麦克风采集音频
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> CloseTalkMic()
        {
            ResultModel<string> resReturn = new ResultModel<string>();

            IntPtr talkHandle = m_talkHandle;
            try
            {
                if (talkHandle == IntPtr.Zero)
                {
                    // Even closing the microphone starts a session when none exists, so that the
                    // SDK has a handle to act on.
                    this.StartTwoWayAudio();
                    talkHandle = m_talkHandle;
                }

                // This closes only microphone capture; the talk session and m_talkHandle stay open
                // until StopTalk is called.
                int hr = NETDEVSDK.NETDEV_CloseMic(talkHandle);
                if (1 != hr)
                {
                    resReturn.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                    return resReturn;
                }
                resReturn.SetData("");
                return resReturn;

            }
            catch (System.Exception ex)
            {
                resReturn.SetError(ex.ToString());
                return resReturn;
            }
        }
        #endregion

        #region 选通线路接口
        /// <summary>
        /// 选通线路
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical()]
        public ResultModel<string> AudioPlayEnable(AudioPlayModel audioPlayInfo)
        {
            ResultModel<string> resReturn = new ResultModel<string>();

            try
            {
                // Although this method carries the same corrupted-state attributes as the audio
                // methods, it only makes an HTTP request and calls no native SDK function.
                WebRequestModel<AudioPlayModel> webRequestModel = new WebRequestModel<AudioPlayModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);

                webRequestModel.ContentType = contentType;

                // The audio path selection is sent to this echo-test path as a PUT with
                // AudioPlayModel as the body.
                webRequestModel.URL = "/LAPI/V1.0/PACS/EchoesTest";
                webRequestModel.Data = audioPlayInfo;


                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (System.Exception ex)
            {
                // This catch both stores and logs the exception, like the other HTTP methods and
                // unlike the native audio methods.
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region IC卡阅读器防拆接口（无线面板Ⅱ型，无线面板Ⅲ型）

        /// <summary>
        /// 读取IC卡阅读器防拆状态
        /// </summary>
        public ResultModel<ReaderTamperModel> GetTamperState()
        {
            ResultModel<ReaderTamperModel> resReturn = new ResultModel<ReaderTamperModel>();
            try
            {
                // Reads the tamper state; the reply is returned as a ReaderTamperModel.
                WebRequestModel<ReaderTamperModel> webRequestModel = new WebRequestModel<ReaderTamperModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                webRequestModel.URL = "/LAPI/V1.0/PACS/Test/ICTamper";
                // Without an exception, the request's own result, success or error, is returned by
                // the shared return below.
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region IC卡阅读器蜂鸣器接口（无线面板Ⅱ型，无线面板Ⅲ型）

        /// <summary>
        /// 设置蜂鸣器状态
        /// </summary>
        public ResultModel<string> SetBuzzerEnable(ReaderBuzzerModel enableBuzzer)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<ReaderBuzzerModel> webRequestModel = new WebRequestModel<ReaderBuzzerModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);

                webRequestModel.ContentType = contentType;

                // The buzzer state is written to its own test path; the body is the caller's
                // ReaderBuzzerModel.
                webRequestModel.URL = "/LAPI/V1.0/PACS/Test/ICBuzzer";
                webRequestModel.Data = enableBuzzer;


                // The result is returned as is; the buzzer state is not read back afterwards.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region IC卡阅读器LED灯接口（无线面板Ⅱ型，无线面板Ⅲ型）

        /// <summary>
        /// 设置LED灯颜色
        /// </summary>
        public ResultModel<string> SetLEDColor(ReaderLEDModel ledColor)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<ReaderLEDModel> webRequestModel = new WebRequestModel<ReaderLEDModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);

                webRequestModel.ContentType = contentType;

                // The requested LED color goes to the ICLED test path as a PUT body.
                webRequestModel.URL = "/LAPI/V1.0/PACS/Test/ICLED";
                webRequestModel.Data = ledColor;


                // No check is made here that the color was applied.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region IC卡阅读器供电接口（无线面板Ⅱ型，无线面板Ⅲ型）

        /// <summary>
        /// 设置供电状态
        /// </summary>
        public ResultModel<string> SetReaderPower(ReaderPowerModel readerPower)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<ReaderPowerModel> webRequestModel = new WebRequestModel<ReaderPowerModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Unlike the other reader setters, which use PACS/Test paths, reader power is
                // written through the IO port configuration path.
                webRequestModel.URL = "/LAPI/V1.0/IO/VGIOPortCfg";
                webRequestModel.Data = readerPower;


                // The body is the caller's ReaderPowerModel, sent as given.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region IC卡阅读器韦根数据接口（无线面板Ⅱ型，无线面板Ⅲ型）

        /// <summary>
        /// 设置IC卡阅读器韦根数据
        /// </summary>
        public ResultModel<string> SetWiegandInfos(WiegandInfosModel wiegandInfos)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<WiegandInfosModel> webRequestModel = new WebRequestModel<WiegandInfosModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);

                webRequestModel.ContentType = contentType;

                // SetWiegandInfos and GetWiegandInfos use the same path: PUT writes the data and
                // GET reads it back, so a test can compare the two.
                webRequestModel.URL = "/LAPI/V1.0/IO/WiegandInfos";
                webRequestModel.Data = wiegandInfos;


                // Returns the device's reply to the write without inspecting it.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }

        /// <summary>
        /// 获取IC卡阅读器韦根数据
        /// </summary>
        public ResultModel<WiegandInfosModel> GetWiegandInfos()
        {
            ResultModel<WiegandInfosModel> resReturn = new ResultModel<WiegandInfosModel>();
            try
            {
                WebRequestModel<WiegandInfosModel> webRequestModel = new WebRequestModel<WiegandInfosModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // The reply is returned as a WiegandInfosModel, the same type that SetWiegandInfos
                // sends.
                webRequestModel.URL = "/LAPI/V1.0/IO/WiegandInfos";
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region 身份证阅读器卡片检测接口

        /// <summary>
        /// 读取身份证阅读器卡片检测状态
        /// </summary>
        public ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo_New()
        {
            ResultModel<IDCardDetectInfoModel> resReturn = new ResultModel<IDCardDetectInfoModel>();
            try
            {
                WebRequestModel<IDCardDetectInfoModel> webRequestModel = new WebRequestModel<IDCardDetectInfoModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Reads the ID card detection state from the IO path and returns it as an
                // IDCardDetectInfoModel.
                webRequestModel.URL = "/LAPI/V1.0/IO/IDCardDetectInfo";
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                // A request failure leaves the result without data and with the exception text.
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region IC卡阅读器卡片检测接口

        /// <summary>
        /// 读取IC卡阅读器卡片检测状态
        /// </summary>
        public ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo_New()
        {
            ResultModel<ICCardDetectInfoModel> resReturn = new ResultModel<ICCardDetectInfoModel>();
            try
            {
                WebRequestModel<ICCardDetectInfoModel> webRequestModel = new WebRequestModel<ICCardDetectInfoModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // The IC card counterpart of the ID card method above, reading from its own IO
                // path.
                webRequestModel.URL = "/LAPI/V1.0/IO/ICCardDetectInfo";
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                // Same error handling as the other GET methods: store the exception text, log it,
                // and return.
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region 清除缓存接口

        /// <summary>
        /// 清除缓存
        /// </summary>
        public ResultModel<string> ClearCache(CacheClearModel cacheClearModel)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<CacheClearModel> webRequestModel = new WebRequestModel<CacheClearModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // The caller's CacheClearModel is sent as the body to the cache-clear test path.
                webRequestModel.URL = "/LAPI/V1.0/PACS/Test/CacheClear";
                webRequestModel.Data = cacheClearModel;


                // The reply has a string payload; no follow-up check is made that the cache was
                // cleared.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 获取SCM版本信息

        /// <summary>
        /// 读取SCM版本
        /// </summary>
        public ResultModel<SCMVersionModel> GetSCMVersion()
        {
            ResultModel<SCMVersionModel> resReturn = new ResultModel<SCMVersionModel>();
            try
            {
                WebRequestModel<SCMVersionModel> webRequestModel = new WebRequestModel<SCMVersionModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;
                // Reads the security module version from the PACS/SecurityModule path and returns
                // it as an SCMVersionModel.
                webRequestModel.URL = "/LAPI/V1.0/PACS/SecurityModule/Version";
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region 读取安防模块输入通道

        /// <summary>
        /// 读取安防模块输入通道
        /// </summary>
        public ResultModel<SCMPortStatusModel> GetSCMPortStatus()
        {
            ResultModel<SCMPortStatusModel> resReturn = new ResultModel<SCMPortStatusModel>();
            try
            {
                WebRequestModel<SCMPortStatusModel> webRequestModel = new WebRequestModel<SCMPortStatusModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Reads the security module input status as an SCMPortStatusModel from the same
                // PACS/SecurityModule branch as the version.
                webRequestModel.URL = "/LAPI/V1.0/PACS/SecurityModule/InputStatus";
                resReturn = webRequestModel.WebRequestGet();


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
            return resReturn;
        }
        #endregion

        #region 设置安防模块输出通道

        /// <summary>
        /// 设置安防模块输出通道
        /// </summary>
        public ResultModel<string> SetSCMLockStatus(SCMLockStatusModel LockStatus)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<SCMLockStatusModel> webRequestModel = new WebRequestModel<SCMLockStatusModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Output status is written to the same PACS/SecurityModule branch used to read
                // inputs and version.
                webRequestModel.URL = "/LAPI/V1.0/PACS/SecurityModule/OutputStatus";
                webRequestModel.Data = LockStatus;

                // The reply is returned without the new state being read back.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion

        #region 设置安防模块输出

        /// <summary>
        /// 设置安防模块输出
        /// </summary>
        public ResultModel<string> SetSCMCfg(SCMCfgModel SCMCfg)
        {
            ResultModel<string> resReturn = new ResultModel<string>();
            try
            {
                WebRequestModel<SCMCfgModel> webRequestModel = new WebRequestModel<SCMCfgModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                webRequestModel.ContentType = contentType;

                // Unlike the other security module methods, the configuration goes to an IO path
                // rather than the PACS/SecurityModule branch.
                webRequestModel.URL = "/LAPI/V1.0/IO/SecurityModuleCfg";
                webRequestModel.Data = SCMCfg;



                // The caller's SCMCfgModel is sent as given, and the device's reply is returned
                // unchanged.
                resReturn = webRequestModel.WebRequestPut();
                return resReturn;


            }
            catch (Exception ex)
            {
                resReturn.SetError(ex.ToString());
                LogError(ex);
                return resReturn;
            }
        }
        #endregion
        #endregion
    }
}
