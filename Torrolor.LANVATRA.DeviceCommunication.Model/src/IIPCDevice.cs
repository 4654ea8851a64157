using System;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    public interface IIPCDevice
    {

        /// <summary>
        /// Read-only from the caller's side; each implementation fixes which API family it speaks,
        /// and callers can branch on this value to decide which members are meaningful for the
        /// connected device.
        /// </summary>
        ApiType ApiType { get; }
        #region 视频登录播放接口


        /// <summary>
        /// 图像显示
        /// </summary>
        /// <param name="controlIntptr"></param>
        /// <returns></returns>
        ResultModel<string> StartRealPlay(IntPtr controlIntptr,int streamType = 0);


        /// <summary>
        /// 开始播放
        /// </summary>
        /// <param name="intPtr"></param>
        /// <returns></returns>
        ResultModel<string> StartRealPlay(IntPtr intPtr, IntPtr callBackFunIntptr);
        
        /// <summary>
        /// 结束播放
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StopRealPlay();

        /// <summary>
        /// 发送视频流
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartMediaStream(string pcIpAddress, ushort usPort);
     
        /// <summary>
        /// 停止发送媒体流
        /// </summary>
        ResultModel<string> StopMediaStream( );
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="ServerIP"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        ResultModel<string> Login(string ServerIP, string UserName, string Password);

        /// <summary>
        /// 不用获取Onvif信息登录，目前针对面阵摄像机
        /// </summary>
        /// <param name="strIP"></param>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        ResultModel<string> LoginWithoutOnvif(string strIP, string userName, string pwd);

        /// <summary>
        /// 退出登录
        /// </summary>
        ResultModel<string> Logout();

        /// <summary>
        /// 设置sdk的日志路径
        /// </summary>
        /// <param name="filePath"></param>
        void SetLog(string filePath);

        /// <summary>
        /// 开启音频
        /// </summary>
        /// <returns></returns>
        ResultModel<string> OpenSound();

        /// <summary>
        /// 关闭音频
        /// </summary>
        /// <returns></returns>
        ResultModel<string> CloseSound();

        /// <summary>
        /// 视频快照
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="isBmp"></param>
        /// <returns></returns>
        ResultModel<string> LocalSnapShot(string FileName, bool isBmp);


        #endregion

        #region 焦点统计区域接口

        /// <param name="screenSpilt"></param>
        ResultModel<string> SetFocusStatistics(ScreenSpilt screenSpilt);


        /// <summary>
        /// 获取焦点统计区域
        /// </summary>
        ResultModel<FV> GetAreaFocusStat();

        #endregion

        #region 视频参数配置接口

        /// <summary>
        /// 获取图像增强参数
        /// </summary>
        /// <returns></returns>
        ResultModel<ImageEnhanceInfo> GetEnhance();

        /// <summary>
        /// 设置图像增强参数
        /// </summary>
        /// <param name="imageEnhanceInfo"></param>
        ResultModel<string> SetEnhance(ImageEnhanceInfo imageEnhanceInfo);

        #endregion



        #region Onvif接口


        /// <summary>
        /// 控制摄像头日夜切换
        /// </summary>
        /// <param name="ColorCard"></param>
        ResultModel<string> ControlICRMode(bool ColorCard);

        /// <summary>
        /// 关闭图像OSD
        /// </summary>
        ResultModel<string> SetOSDClose();

        /// <summary>
        /// 获取设备SN
        /// </summary>
        /// <param name="szSerialNumber"> 序列号的存储内存必须保证大于39字节</param>
        ResultModel<string> GetSerialNumber(ref string szSerialNumber, bool isLapi);

        /// <summary>
        /// 设置图像流格式
        /// </summary>
        /// <param name="videoStreamInfo"></param>
        ResultModel<string> SetImageFormat(VideoStreamInfo videoStreamInfo);
        /// <summary>
        /// 获取图像流格式
        /// </summary>
        ResultModel<VideoStreamInfo> GetImageFormat();

        /// <summary>
        /// 设置访问安全等级
        /// </summary>
        /// <param name="accessPolicy"></param>
        /// <returns></returns>
        ResultModel<string> SetAccessPolicy(AccessPolicy accessPolicy);

        /// <summary>
        /// 获取访问安全等级
        /// </summary>
        /// <returns></returns>
        ResultModel<AccessPolicy> GetAccessPolicy();

        /// <summary>
        /// 设置telnet
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        ResultModel<string> SetTelnetConfig(bool enable);

        /// <summary>
        /// 设置SSH（openSSH）
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        ResultModel<string> SetSSHConfig(bool enable);

        /// <summary>
        /// 获取编码能力
        /// </summary>
        /// <returns></returns>
        ResultModel<VideoCapabilities> GetVideoCapabilities();

        /// <summary>
        /// Ir补光灯配置
        /// </summary>
        /// <returns></returns>
        ResultModel<IrCtrl> GetIrConfig();
        /// <summary>
        /// Ir补光灯配置
        /// </summary>
        /// <param name="irCtrl"></param>
        /// <returns></returns>
        ResultModel<string> IrCtrl(IrCtrl irCtrl);


        /// <summary>
        /// 无线配置
        /// </summary>
        /// <param name="wifiCfg"></param>
        /// <returns></returns>
        ResultModel<string> SetWifiCfg(WifiCfg wifiCfg);
        /// <summary>
        /// 取wifi配置
        /// </summary>
        /// <returns></returns>
        ResultModel<WifiCfg> GetWiFiCfg();
        /// <summary>
        /// 查询wifi连接状态
        /// </summary>
        /// <returns></returns>
        ResultModel<WiFiLinkStatus> WiFiLinkStatus();

        /// <summary>
        /// PTZ控制
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetPTZControl(PTZControlModel ptzControlModel);

        /// <summary>
        /// 曝光模式配置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetExposure(Exposure exposure);
        /// <summary>
        /// 曝光模式配置
        /// </summary>
        /// <returns></returns>
        ResultModel<Exposure> GetExposure();

        /// <summary>
        /// IRCut控制
        /// </summary>
        /// <param name="IsDayMode"> 是否为白天模式</param>
        /// <returns></returns>
        ResultModel<string> ControlIRCut(bool IsDayMode);

        /// <summary>
        /// 照明模式配置
        /// </summary>
        /// <param name="lightMode"></param>
        /// <returns></returns>
        ResultModel<string> SetLightMode(ImageLightMode lightMode);

        /// <summary>
        /// 照明模式配置
        /// </summary>
        /// <returns></returns>
        ResultModel<ImageLightMode> GetLightMode();

        /// <summary>
        /// 广角算法开关   Axis鱼眼用这个
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        ResultModel<string> SetFishEyeCali(bool enable);

        /// <summary>
        /// 鱼眼摆安装正中间小格子开关
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        ResultModel<string> CloseFishEyeRedSquare(bool enable);


        /// <summary>
        /// 严格依照6倍鱼眼的规格书文档来进行配置，否则图片会被拉伸
        /// </summary>
        /// <param name="PtzMode">1: PTZ(仅鱼眼) 3: CaliPTZ（鱼眼 + LPR标准机）</param>
        /// <param name="InstallMode">1: 一拖 6 安装模式 130 度 3: 6倍鱼眼 Axis 专属，需提前设置 127 度 H 视场角</param>
        /// <returns></returns>
        ResultModel<string> SetFishEyeMode(int PtzMode, int InstallMode);

        /// <summary>
        /// 鱼眼正常切换模式
        /// </summary>
        /// <param name="fishEyeCaliInfo"></param>
        /// <returns></returns>
        ResultModel<string> SetFishEyeCaliInfo(FishEyeCaliInfo fishEyeCaliInfo);

        /// <summary>
        /// 鱼眼正常切换模式
        /// </summary>
        /// <returns></returns>
        ResultModel<FishEyeCaliInfo> GetFishEyeCaliInfo();

        /// <summary>
        /// HX11智能球机倍率等获取
        /// </summary>
        /// <returns></returns>
        [Obsolete] ResultModel<PTZAbsZoomFocusRate> GetPTZAbsZoomFocusRate();
        /// <summary>
        /// HX11智能球机倍率值设置
        /// </summary>
        /// <param name="ptzAbsZoomFocusRate"></param>
        /// <returns></returns>
        [Obsolete] ResultModel<string> SetPTZAbsZoomFocusRate(PTZAbsZoomFocusRate ptzAbsZoomFocusRate);


        /// <summary>
        /// 智能球机清晰度缓冲区
        /// </summary>
        /// <returns></returns>
        [Obsolete] ResultModel<string> SetPTZAbsZoomFocusPos(PTZAbsZoomFocusPos ptzAbsZoomFocusPos);

        /// <summary>
        /// 智能球机清晰度缓冲区
        /// </summary>
        /// <returns></returns>
        ResultModel<PTZAbsZoomFocusPos> GetPTZAbsZoomFocusPos();

        /// <summary>
        /// 智能球机清晰度缓冲区
        /// </summary>
        /// <returns></returns>
        ResultModel<PTZAbsZoomFocusClearPos> GetPTZAbsZoomFocusClearPos();

        /// <summary>
        /// Settable error callback shared by the whole device object. Assigning the property
        /// replaces any handler already there, so a caller wanting several handlers must combine
        /// delegates (the += operator on the property reads, combines and writes back). It may be
        /// null until a caller sets it, so an implementation invoking it must check for null first.
        /// The payload is typed as object, so each handler has to test the runtime type it
        /// receives.
        /// </summary>
        Action<object> ErrorFunc { get; set; }

        /// <summary>
        /// 网络环境检测，设置检测服务器IP地址
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetNetDetect(NetDetectEntity netDetectEntity);

        /// <summary>
        /// 网络环境检测，获取检测服务器IP地址
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        ResultModel<NetDetectEntity> GetNetDetect();

        /// <summary>
        /// 获取授权服务器信息
        /// </summary>
        /// <returns></returns>
        [Obsolete] ResultModel<AuthoServerQuoto> GetAuthoServerInfo();

        /// <summary>
        /// 获取授权服务器RSA信息
        /// </summary>
        /// <returns></returns>
        [Obsolete] ResultModel<AuthServerRSAInfo> GetAuthServerRSA();

        /// <summary>
        /// 请求授权服务器，获取授权
        /// </summary>
        /// <returns></returns>
        [Obsolete] ResultModel<AuthServerLicense> GetAuthServerLicense(ModuleAuthData moduleAuthData);


        /// <summary>
        /// 设置吸收镜面片功能
        /// </summary>
        /// <param name="olarizer">0 PL01 1 PL02 </param>
        /// <returns></returns>
        ResultModel<string> SetSubDeviceSwitch(int olarizer);
        /// <summary>
        /// 获取出厂设置开关
        /// </summary>
        /// <returns></returns>
        ResultModel<FactoryResetSwitch> GetFactoryReset();

        /// <summary>
        /// 设置出厂设置开关
        /// </summary>
        /// <param name="factoryResetSwitch"></param>
        /// <returns></returns>
        ResultModel<string> SetFactoryReset(FactoryResetSwitch factoryResetSwitch);

        /// <summary>
        /// 设置屏幕测试
        /// </summary>
        /// <param name="lCDTestInfo"></param>
        /// <returns></returns>
        ResultModel<string> SetLCDTestInfo(LCDTestInfo lCDTestInfo);

        /// <summary>
        /// 获取拼接模式
        /// </summary>
        /// <returns></returns>
        ResultModel<StitchModeInputModel> GetStitchMode();

        /// <summary>
        /// 设置拼接模式
        /// </summary>
        /// <param name="stitchMode"></param>
        /// <returns></returns>
        ResultModel<string> SetStitchMode(StitchModeInputModel stitchMode);
        /// <summary>
        /// 获取画面拼接校准
        /// </summary>
        /// <returns></returns>
        ResultModel<MultiviewCalibrationInputModel> GetMultiviewCalibration();
        /// <summary>
        /// 设置画面拼接校准
        /// </summary>
        /// <param name="MultiviewCalibration"></param>
        /// <returns></returns>
        ResultModel<string> SetMultiviewCalibration(MultiviewCalibrationInputModel MultiviewCalibration);
        /// <summary>
        /// 多画面无预览抓图
        /// </summary>
        /// <param name="CaptureNoPreview"></param>
        /// <returns></returns>
        ResultModel<string> CaptureNoPreview(CaptureNoPreviewModel CaptureNoPreview);
    
        /// <summary>
        /// 多画面快照
        /// </summary>
        /// <param name="MultiviewSnapShot"></param>
        /// <returns></returns>
        ResultModel<string> MultiSnapShot(MultiviewSnapShotInputModel MultiviewSnapShot);
    
        /// <summary>
        /// 上传校准文件
        /// </summary>
        /// <param name="file">file.tar存放的地址 外部调用的全路径</param>
        /// <returns></returns>
        ResultModel<string> UploadCalibrationFile(string file);
        /// <summary>
        /// 导入配置文件
        /// </summary>
        /// <param name="file">file.tar存放的地址 外部调用的全路径</param>
        /// <returns></returns>
        ResultModel<string> ImportConfigurationFile(string file);

        /// <summary>
        /// 导入配置文件GET接口（个别项目需要该接口，使用导入配置文件 POST 接口时调用）
        /// </summary>
        /// <returns></returns>
        ResultModel<string> ImportConfigurationFileGet();

        /// <summary>
        /// 获取IDCard检测信息
        /// </summary>
        /// <returns></returns>
        ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo();

        /// <summary>
        /// 获取ICCard检测信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo();

        /// <summary>
        /// 获取变倍调焦信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ZoomInfoModel> GetZoomInfo();
        /// <summary>
        /// 获取清晰度数据信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ClearDataInfoModel> GetClearDataInfo();
        /// <summary>
        /// 获取图像清晰度调试信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ImageClarDataInfoModel> GetImageClarDataInfo();
        

        /// <summary>
        /// 获取宽窄通道信息
        /// </summary>
        /// <returns></returns>
        ResultModel<SetImgChannel> GetImgChannel();
        /// <summary>
        /// 获取图像模式
        /// </summary>
        /// <returns></returns>
        ResultModel<Model.PicModeSwitchInfoModel> GetPicModeSwitch();

        /// <summary>
        /// 获取当前视频参数
        /// </summary>
        /// <returns></returns>
        ResultModel<CurrentViedoModel> GetCurrentVideo();

        /// <summary>
        /// 获取当前抓图参数
        /// </summary>
        /// <returns></returns>
        ResultModel<CurrentPhotoModel> GetCurrentPhoto();

        /// <summary>
        /// 修改宽窄通道信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetImgChannel(SetImgChannel ImgChannel);
        /// <summary>
        /// 修改图像模式
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetPicModeSwitch(Model.PicModeSwitchInfoModel picModeSwitchInfoModel);

        /// <summary>
        /// 设置预览参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCurrentVideo(CurrentViedoModel currentViedoModel);

        /// <summary>
        /// 设置抓图参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCurrentPhoto(CurrentPhotoModel currentPhotoModel);

        /// <summary>
        /// 标定校准,设置宽监控及调焦镜头参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetMCFCalibration();

        /// <summary>
        /// 设置声音模式
        /// </summary>
        /// <param name="audioMode"></param>
        /// <returns></returns>
        ResultModel<string> SetAudioMode(AudioMode audioMode);
        /// <summary>
        /// 获取声音
        /// </summary>
        /// <returns></returns>
        ResultModel<AudioMode> GetAudioInfo();
        /// <summary>
        /// 设置绝对倍率
        /// </summary>
        /// <param name="absoluteZoom"></param>
        /// <returns></returns>
        ResultModel<string> SetAbsoluteZoom(AbsoluteZoom absoluteZoom);
        /// <summary>
        /// 获取绝对倍率
        /// </summary>
        /// <returns></returns>
        ResultModel<AbsoluteZoom> GetAbsoluteZoom();
        /// <summary>
        /// 读取电机初始化信息
        /// </summary>
        /// <returns></returns>
        ResultModel<MotorInitStatusInfoModel> GetMotorInitInfo();

        /// <summary>
        /// 电机初始化开启
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartMotorErr();

        /// <summary>
        /// 读取电机错误信息
        /// </summary>
        /// <returns></returns>
        ResultModel<MotorErrModel> GetMotorErrInfo();

        /// <summary>
        /// 预标定调用
        /// </summary>
        /// <returns></returns>
        ResultModel<string> PreLensCalibration();

        /// <summary>
        /// 镜头标定开启
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartLensCalibration();

        /// <summary>
        /// 镜头标定信息
        /// </summary>
        /// <returns></returns>
        ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatus();

        /// <summary>
        /// 恢复镜头复位
        /// </summary>
        /// <returns></returns>
        ResultModel<string> MotorReset();

        /// <summary>
        /// 根据倍率获取清晰度
        /// </summary>
        /// <returns></returns>
        ResultModel<FocusInfo> GetFocusPosByZoomRatio(AbsoluteZoom ZoomRatio);

        /// <summary>
        /// 获取清晰度位置数据
        /// </summary>
        /// <returns></returns>
        ResultModel<FocusInfo> GetFocusPos();
        /// <summary>
        /// 设置清晰度信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFocusPos(FocusInfo focusInfo);
        /// <summary>
        /// 获取回焦位置
        /// </summary>
        /// <returns></returns>
        ResultModel<BackFocusPosInfo> GetBackFocusPosInfo();

        /// <summary>
        /// 获取电机变倍-清晰度偏差值
        /// </summary>
        /// <returns></returns>
        ResultModel<LensMotorDeviation> GetLensMotorDeviation();

        /// <summary>
        /// 设置电机变倍-清晰度偏差值
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetLensMotorDeviation();

        /// <summary>
        /// 设置backfocus或主动回焦校准
        /// </summary>
        /// <param name="backFocus"></param>
        /// <returns></returns>
        ResultModel<string> SetBackFocus(BackFocus backFocus);

        /// <summary>
        /// 设置telnet(VISA 4002A、K)
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetTelnetEnabled(bool enabled);
        /// <summary>
        /// 获取IO测试参数
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraIOPortModel> GetCameraIOPort();
        /// <summary>
        /// 设置IO测试参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraIOPort(CameraIOPortModel cameraIOPort);
        /// <summary>
        /// 设置镜头厂家程序通信参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraLensParam(CameraLensParam cameraLensParam);
        /// <summary>
        /// 获取镜头厂家程序通信参数
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraLensParam> GetCameraLensParam();
        /// <summary>
        /// 设置电网频率程序
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraOSD(CameraOSD cameraOSD);

        /// <summary>
        /// 获取电网频率程序信息
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraOSD> GetCameraOSD();

        /// <summary>
        /// 获取彩色曝光程序信息
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraExposureVedio> GetCameraExposure();
        /// <summary>
        /// 设置彩色曝光程序
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraExposure(CameraExposureVedio cameraExposure);
        /// <summary>
        /// 获取黑白曝光程序信息
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraMonoExposureVedio> GetCameraMonoExposure();
        /// <summary>
        /// 设置黑白曝光程序信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraMonoExposure(CameraMonoExposureVedio cameraMonoExposure);
        /// <summary>
        /// 读取telnet使能状态
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraTelnetEnable> GetCameraTelnetEnable();
        /// <summary>
        /// 设置telnet使能
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraTelnetEnable(CameraTelnetEnable cameraTelnetEnable);
        /// <summary>
        /// 设置抓图程序
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraCapture(CameraCaptureExecution cameraCaptureExecution);
        
        #region 多通道相关接口
        /// <summary>
        /// 设置视频模式接口(OSD)
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetVideoModeInfo(VideoModeInfoList videoModeInfoList);
        /// <summary>
        /// 获取视频模式接口(OSD)
        /// </summary>
        /// <returns></returns>
        ResultModel<VideoModeInfoList> GetVideoModeInfo();

  

        /// <summary>
        /// 通过通道设置视频模式关闭接口(OSD)
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetOSDCloseForChannel(int channel);
        /// <summary>
        /// 通过通道设置视频模式接口(OSD)
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetOSDForChannel(int channel, OSDContentInfo oSDContentInfo);
        /// <summary>
        /// 通过通道获取视频模式接口(OSD)
        /// </summary>
        /// <returns></returns>
        ResultModel<OSDContentInfo> GetOSDInfoFromChannel(int channel);
        /// <summary>
        /// 通过通道获取视频url
        /// </summary>
        /// <returns></returns>
        ResultModel<string> GetURL(int channel);
        /// <summary>
        /// 根据URL播放
        /// </summary>
        /// <param name="controlIntptr"></param>
        ResultModel<string> StartRealPlayByUrl(IntPtr controlIntptr, string url);
        /// <summary>
        /// 通道设置视频模式接口
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetVideoModeForChannel(int channel, VideoModeInfoList videoModeInfoList);

        /// <summary>
        /// 通道获取视频模式接口
        /// </summary>
        /// <returns></returns>
        ResultModel<VideoModeInfoList> GetVideoModeFromChannel(int channel);
        /// <summary>
        /// 通过URL停止播放视频
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StopRealPlayByUrl(string url);

        /// <summary>
        /// 通过通道获取曝光参数
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        ResultModel<ExposureWithChannel> GetExposureFormChannel(int channel);


        /// <summary>
        /// 通过通道设置曝光参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetExposureForChannel(int channel, ExposureWithChannel exposureWithChannel);

        /// <summary>
        /// 通过通道控制IRCut
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="IsDayMode"> 是否为白天模式</param>
        /// <returns></returns>
        ResultModel<string> ControlIRCutForChannel(int channel, bool IsDayMode);
        /// <summary>
        /// 控制摄像头日夜切换
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="ColorCard"></param>
        ResultModel<string> ControlICRModeForChannel(int channel, bool ColorCard);

        /// <summary>
        /// 通过通道得到照明信息
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        ResultModel<LightCtrl> GetLightModeFromChannel(int channel);
        /// <summary>
        /// 通过通道设置照明信息
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="lightCtrl"></param>
        /// <returns></returns>
        ResultModel<string> SetLightModeFromChannel(int channel, LightCtrl lightCtrl);

        /// <summary>
        /// 根据URL快照
        /// </summary>
        /// <param name="url"></param>
        /// <param name="FileName"></param>
        /// <param name="isBmp"></param>
        /// <returns></returns>
        ResultModel<string> LocalSnapShotByUrl(string url, string FileName, bool isBmp);

        /// <summary>
        /// 通过通道PTZ控制
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetPTZControlForChannel(int channel, PTZControlModel control4PTZ);
        /// <summary>
        /// 获取绝对位置值
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        ResultModel<AbsoluteMove> GetPTMoveFromChannel(int channel);
        /// <summary>
        /// 通过通道设置绝对位置值
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetPTMoveForChannel(int channel, AbsoluteMove absoluteMove);
        /// <summary>
        /// 通过通道设置绝对倍率
        /// </summary>
        /// <param name="absoluteZoom"></param>
        /// <returns></returns>
        ResultModel<string> SetAbsoluteZoomForChannel(int channel, AbsoluteZoom absoluteZoom);
        /// <summary>
        /// 通过通道获取绝对倍率
        /// </summary>
        /// <returns></returns>
        ResultModel<AbsoluteZoom> GetAbsoluteZoomFromChannel(int channel);

        /// <summary>
        /// 通过通道设置图像流格式
        /// </summary>
        /// <param name="videoStreamInfo"></param>
        ResultModel<string> SetImageFormatForChannel(int channel, VideoStreamInfo videoStreamInfo);
        /// <summary>
        /// 通过通道获取图像流格式
        /// </summary>
        ResultModel<VideoStreamInfo> GetImageFormatFromChannel(int channel);
       
        /// <summary>
        /// 通过通道获取编码能力
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        ResultModel<VideoCapabilities> GetVideoCapabilitiesFromChannel(int channel);
        /// <summary>
        /// 通过通道读取电机初始化信息
        /// </summary>
        /// <returns></returns>
        ResultModel<MotorInitStatusInfoModel> GetMotorInitInfoFromChannel(int channel);

        /// <summary>
        /// 通过通道电机初始化开启
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartMotorErrForChannel(int channel);

        /// <summary>
        /// 通过通道读取电机错误信息
        /// </summary>
        /// <returns></returns>
        ResultModel<MotorErrModel> GetMotorErrInfoFromChannel(int channel);

        /// <summary>
        /// 通过通道预标定调用
        /// </summary>
        /// <returns></returns>
        ResultModel<string> PreLensCalibrationForChannel(int channel);

        /// <summary>
        /// 通过通道镜头标定开启
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartLensCalibrationForChannel(int channel);

        /// <summary>
        /// 通过通道镜头标定信息
        /// </summary>
        /// <returns></returns>
        ResultModel<LensCalibrationInfoModel> GetLensCalibrationStatusFromChannel(int channel);

        /// <summary>
        /// 通过通道恢复镜头复位
        /// </summary>
        /// <returns></returns>
        ResultModel<string> MotorResetForChannel(int channel);

        /// <summary>
        /// 通过通道设置曝光
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetExposureForChannel(int channel, Exposure exposure);
        /// <summary>
        /// 通过通道获取曝光
        /// </summary>
        /// <returns></returns>
        ResultModel<Exposure> GetExposureFromChannel(int channel);

        /// <summary>
        /// 通过通道获取聚焦模式
        /// </summary>
        /// <returns></returns>
        ResultModel<Focus> GetFocusFromChannel(int channel);

        /// <summary>
        /// 通过通道获取聚焦模式（v1版本）
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        ResultModel<Focus> GetFocusFromChannelV1(int channel);

        /// <summary>
        /// 通过通道设置聚焦模式
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFocusForChannel(int channel, Focus focus);

        /// <summary>
        /// 通过通道设置聚焦模式（v1版本）
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFocusForChannelV1(int channel, Focus focus);

        /// <summary>
        /// 通过通道获取变倍焦距聚焦模式
        /// </summary>
        /// <returns></returns>
        ResultModel<TheroeticFocusPos> GetFocusPosByZoom(int channel, int zoom);
        /// <summary>
        /// 通过通道获取主动回焦值
        /// </summary>
        /// <returns></returns>
        ResultModel<FocusPosition> GetFocusPosFromChannel(int channel);
        /// <summary>
        /// 通过通道设置主动回焦值
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFocusPosForChannel(int channel, FocusPosition focusPosition);

        /// <summary>
        /// 设置鱼眼摄像机校准模式
        /// </summary>
        /// <param name="fishEyeCorrectMode"></param>
        /// <returns></returns>
        ResultModel<string> SetFishEyeCorrectMode(FishEyeCorrectMode fishEyeCorrectMode);


        /// <summary>
        /// 通过Onvif接口读取音频输入参数
        /// </summary>
        /// <returns></returns>
        ResultModel<AudioInputModel> GetMediaAudioInput();

        /// <summary>
        /// 通过Onvif接口设置音频输入参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> PutMediaAudioInput(AudioInputModel audioInputMode);

        /// <summary>
        /// 通过Onvif接口设置音频输出参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetMediaAudioOutput(MediaAudioOutput mediaAudioOutput);

        /// <summary>
        /// 通过Onvif接口读取音频输出参数
        /// </summary>
        /// <returns></returns>
        ResultModel<MediaAudioOutput> GetMediaAudioOutput();

        /// <summary>
        /// 变倍倍率配置
        /// </summary>
        /// <param name="teleZoomRatio"></param>
        /// <returns></returns>
        ResultModel<string> SetTeleZoom(int channel, TeleZoomRatio teleZoomRatio);

        /// <summary>
        /// 变倍聚焦数据恢复
        /// </summary>
        /// <returns></returns>
        ResultModel<string> ZoomFocusDataResume(int channel);
        #endregion
        /// <summary>
        /// 读取曝光参数信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ExposureModel> GetExposureModelInfo();


        /// <summary>
        /// 修改曝光参数信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetExposureModelInfo(ExposureModel exposureModel);

        /// <summary>
        /// 读取白日模式的曝光模式
        /// </summary>
        /// <returns></returns>
        ResultModel<ExposureModel> GetCurrentDataType0ModelInfo();

        /// <summary>
        /// 修改白日模式的曝光模式
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCurrentDataType0ModelInfo(ExposureModel exposureModel);

        /// <summary>
        /// 读取夜视模式的曝光模式
        /// </summary>
        /// <returns></returns>
        ResultModel<ExposureModel> GetCurrentDataType1ModelInfo();
        /// <summary>
        /// 修改夜视模式的曝光模式
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCurrentDataType1ModelInfo(ExposureModel exposureModel);

        /// <summary>
        /// 读取WDR曝光参数信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ExposureWDRInfoModel> GetExposureWDRInfo();
        /// <summary>
        /// 修改WDR曝光参数信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetExposureWDRInfo(ExposureWDRInfoModel exposureWDRInfoModel);


        /// <summary>
        /// 获取红外电源开关
        /// </summary>
        /// <returns></returns>
        ResultModel<PTZCtrlInfoModel> GetPTZCtrlInfoModel();
        /// <summary>
        /// 设置红外电源开关
        /// </summary>
        /// <param name="pTZCtrlInfoModel"></param>
        /// <returns></returns>
        ResultModel<string> SetPTZCtrlInfoModel(PTZCtrlInfoModel pTZCtrlInfoModel);

        /// <summary>
        /// 获取视频类型
        /// </summary>
        /// <returns></returns>
        ResultModel<VideoTypeModel> GetVideoTypeModel();
        /// <summary>
        /// 设置视频类型
        /// </summary>
        /// <param name="videoTypeModel"></param>
        /// <returns></returns>
        ResultModel<string> SetVideoTypeModel(VideoTypeModel videoTypeModel);

        /// <summary>
        /// 获取图像调清洁度参数信息
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraModuleClarDataModel> GetCameraModuleClarDataModel();
        /// <summary>
        /// 设置图像PLIRC调试信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraPLICRCtrlModel(CameraPLICRCtrlModel cameraPLICRCtrlModel);

        /// <summary>
        /// Read counterpart of SetCameraPLICRCtrlModel just above, using the same model type, so a
        /// value read here can be modified and written back through the setter.
        /// </summary>
        ResultModel<CameraPLICRCtrlModel> GetCameraPLICRCtrlModel();

        /// <summary>
        /// 设置焦点统计区域形状
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCameraFocusStatModel(CameraFocusStatModel cameraFocusStatModel);
        /// <summary>
        /// 获取焦点统计区域形状
        /// </summary>
        /// <returns></returns>
        ResultModel<CameraFocusStatModel> GetCameraFocusStatModel();

        /// <summary>
        /// 设置高级校准，灵图联合调试方式
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFingerVeinDebugCfgModel(FingerVeinDebugCfgModel fingerVeinDebugCfgModel);

        /// <summary>
        /// 获取校准
        /// </summary>
        /// <returns></returns>
        ResultModel<FingerVeinDebugCfgModel> GetFingerVeinDebugCfgModel();

        /// <summary>
        /// 设置开启灵图校准
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFingerVeinCaptureModel(FingerVeinCaptureModel fingerVeinCaptureModel);
        /// <summary>
        /// 获取开启灵图校准
        /// </summary>
        /// <returns></returns>
        ResultModel<FingerVeinCaptureModel> GetFingerVeinCaptureModel();

        /// <summary>
        /// 获取模块就绪状态
        /// </summary>
        /// <returns></returns>
        ResultModel<FingerVeinReadyStatusModel> GetFingerVeinReadyStatusModel();

        /// <summary>
        /// 设置灵图SN
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFingerVeinUvfDelPersionModel(FingerVeinUvfDelPersion fingerVeinUvfDelPersion);

        /// <summary>
        /// 按SN查询灵图 //获得灵图文件并进行判断
        /// </summary>
        /// <returns></returns>
        ResultModel<FingerVeinUvfCompare> GetFingerVeinUvfCompareModel();

        /// <summary>
        /// 扬声器回声测试
        /// </summary>
        /// <returns></returns>
        ResultModel<string> AudioPlayControl(EchoesTestInfo echoesTestInfo);
        /// <summary>
        /// 热成像图像伪彩参数配置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetTherImgPaletteModel(TherImgPaletteModel therImgPaletteModel);

        /// <summary>
        /// 获取OSD内容显示--U72中
        /// </summary>
        ResultModel<CameraOSD> GetOSDModel1();

        /// <summary>
        /// 设置OSD显示位置--U72中
        /// </summary>
        ResultModel<string> SetOSDModel1(CameraOSD OSDModel);

        /// <summary>
        /// 获取OSD内容显示--非U72中
        /// </summary>
        ResultModel<CameraOSD> GetOSDModel2();

        /// <summary>
        /// 设置OSD显示位置--非U72中
        /// </summary>
        ResultModel<string> SetOSDModel2(CameraOSD OSDModel);

        /// <summary>
        /// 获取黑体校准
        /// </summary>
        /// <returns></returns>
        ResultModel<BlackBodyModel> GetBlackBodyModel();

        /// <summary>
        /// 设置黑体校准
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBlackBodyModel(BlackBodyModel blackBodyModel);

        /// <summary>
        /// 获取main页面视频设置
        /// </summary>
        /// <returns></returns>
        ResultModel<TemperatureDetectionModel> GetTemperatureDetectionModel();

        /// <summary>
        /// 设置main页面视频设置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetTemperatureDetectionModel(TemperatureDetectionModel temperatureDetectionModel);

        /// <summary>
        /// 获取规则列表 OSD叠加 
        /// </summary>
        /// <returns></returns>
        ResultModel<TempCommonRuleModel> GetTempCommonRuleModel();

        /// <summary>
        /// 设置规则列表 OSD叠加
        /// </summary>
        /// <returns></returns>
        ResultModel<TemperatureDetectionCommonRuleInfo> PostTempCommonRuleModel(TemperatureDetectionCommonRuleInfo tempCommonRuleModel);

        /// <summary>
        /// 新建规则 
        /// </summary>
        /// <returns></returns>
        ResultModel<string> PutTempCommonRuleModel(TempCommonRuleModel tempCommonRuleModel);

        /// <summary>
        /// 编辑规则
        /// </summary>
        /// <returns></returns>
        ResultModel<TemperatureGetModel> GetTemperatureGetModel(int RuleID);

        /// <summary>
        /// 删除规则
        /// </summary>
        /// <returns></returns>
        ResultModel<object> DeleteTempRule(int RuleID);

        /// <summary>
        /// 马达校准
        /// </summary>
        /// <returns></returns>
        ResultModel<string> LidCalibration();

        /// <summary>
        /// 工程调试
        /// </summary>
        /// <returns></returns>
        ResultModel<string> RebootDevice();

        /// <summary>
        /// KF参数校准
        /// </summary>
        /// <returns></returns>
        ResultModel<string> PutKFCalibrateModel(KFCalibrateModel kFCalibrateModel);

        /// <summary>
        /// 参数查询
        /// </summary>
        /// <returns></returns>
        ResultModel<KFcalibrateResultInfoModel> GetKFCalibrateModel();

        /// <summary>
        /// 焦点统计区域获取
        /// </summary>
        /// <returns></returns>
        ResultModel<FocusStatisticsModel> GetFocusStatisticsModel();

        /// <summary>
        /// 焦点统计区域设置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetFocusStatisticsModel(FocusStatisticsModel focusStatisticsModel);

        /// <summary>
        /// 获取聚焦区
        /// </summary>
        /// <returns></returns>
        ResultModel<AreaFocusModel> GetAreaFocusModel();

        /// <summary>
        /// 毛刷调试
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBrushMode(BrushMode brushMode);

        /// <summary>
        /// 红外摄像头补光灯
        /// </summary>
        /// <returns></returns>
        ResultModel<IlluminationInfo> GetIllumination();
        /// <summary>
        /// 获取黑体参数
        /// </summary>
        /// <returns></returns>
        ResultModel<BlackBodyNew> GetBlackBodyNew();
        /// <summary>
        /// 设置黑体参数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBlackBodyNew(BlackBodyNew blackBodyNew);

        /// <summary>
        /// 获取RGB摄像机环境参数
        /// </summary>
        /// <returns></returns>
        ResultModel<SceneEnvironmentInfo> GetSceneEnvironment();

        /// <summary>
        /// 获取曝光参数
        /// </summary>
        /// <returns></returns>
        ResultModel<ExposureInfo> GetExposureInfo();

        /// <summary>
        /// 设置曝光参数
        /// </summary>
        /// <param name="exposureInfo"></param>
        /// <returns></returns>
        ResultModel<string> SetExposureInfo(ExposureInfo exposureInfo);

        /// <summary>
        /// 获取过期灯控制参数
        /// </summary>
        /// <returns></returns>
        ResultModel<LampCtrlInfo> GetLampCtrl();

        /// <summary>
        /// 设置过期灯控制参数
        /// </summary>
        /// <param name="lampCtrlInfo"></param>
        /// <returns></returns>
        ResultModel<string> SetLampCtrl(LampCtrlInfo lampCtrlInfo);

        /// <summary>
        /// 图像显示
        /// </summary>
        /// <param name="controlIntptr"></param>
        /// <returns></returns>
        ResultModel<string> StartRealPlay(IntPtr controlIntptr, int streamType, int sensorIndex);

        /// <summary>
        /// 结束播放
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StopRealPlay(int sensorIndex);

        /// <summary>
        /// 视频快照
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="isBmp"></param>
        /// <param name="sensorIndex"></param>
        /// <returns></returns>
        ResultModel<string> LocalSnapShot(string FileName, bool isBmp, int sensorIndex);


        /// <summary>
        /// RGB透明任务屏RGB三色背景色
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetLCDRGBColor(LCDTestInfo lCDTestInfo);

        /// <summary>
        /// 透明任务屏触控信息
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetScrTouch(ScrTouchModel ScrTouchInfo);

        /// <summary>
        /// 获取透明任务屏触控信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ScrTouchModel> GetScrTouch();

        /// <summary>
        /// 透明任务屏背光调节
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBackLightLevel(BackLightInfo backLightInfo);

        /// <summary>
        /// BLE开关GPIO设定
        /// </summary>
        /// <returns></returns>
        ResultModel<string>SetBLEEnable(BLEEnableModel enableBLE);

        /// <summary>
        /// BLE的复位GPIO设定
        /// </summary>
        /// <returns></returns>
        ResultModel<string>SetBLEReset(BLEResetModel resetBLE);

        /// <summary>
        /// 获取BLE初始化参数
        /// </summary>
        /// <returns></returns>
        ResultModel<BLEParamModel>GetBLEParam();

        /// <summary>
        /// BLE请求数据包
        /// </summary>
        /// <returns></returns>
        ResultModel<BLEDataModel> GetBLEData();

        /// <summary>
        /// BLE应答数据包
        /// </summary>
        /// <returns></returns>
        ResultModel<string>SendBLEData(BLEDataModel bleData);

        /// <summary>
        /// BLE链接状态
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBLEConnect(BLEConnectModel bleConnect);

        /// <summary>
        /// 两路对讲-开启对讲
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StartTwoWayAudio();

        /// <summary>
        /// 两路对讲-关闭对讲
        /// </summary>
        /// <returns></returns>
        ResultModel<string> StopTalk();

        /// <summary>
        /// 两路对讲-设置麦克风音量
        /// </summary>
        /// <returns></returns>
        ResultModel<string> CtrlMicVolume(int dwVolume);

        /// <summary>
        /// 两路对讲-设置扬声器音量
        /// </summary>
        /// <returns></returns>
        ResultModel<string> CtrlSpeakerVolume(int dwVolume);

        /// <summary>
        /// 两路对讲-查询麦克风音量
        /// </summary>
        /// <returns></returns>
        ResultModel<int> GetMicVolume();

        /// <summary>
        /// 两路对讲-查询扬声器音量
        /// </summary>
        /// <returns></returns>
        ResultModel<int> GetSpeakerVolume();

        /// <summary>
        /// 开启麦克风
        /// </summary>
        /// <returns></returns>
        ResultModel<string> OpenTalkMic();

        /// <summary>
        /// 关闭麦克风
        /// </summary>
        /// <returns></returns>
        ResultModel<string> CloseTalkMic();

        /// <summary>
        /// 音频播放开关
        /// </summary>
        /// <returns></returns>
        ResultModel<string> AudioPlayEnable(AudioPlayModel audioPlayInfo);

        /// <summary>
        /// 名称：获取防拆检测状态 接口名：getTamperState 功能描述：获取防拆检测状态。
        /// </summary>
        /// <returns></returns>
        ResultModel<ReaderTamperModel> GetTamperState();

        /// <summary>
        /// 蜂鸣器的开和关
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetBuzzerEnable(ReaderBuzzerModel enableBuzzer);

        /// <summary>
        /// 指示灯的控制
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetLEDColor(ReaderLEDModel ledColor);

        /// <summary>
        /// 电源的配置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetReaderPower(ReaderPowerModel readerPower);

        /// <summary>
        /// 韦根的配置
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetWiegandInfos(WiegandInfosModel wiegandInfos);


        /// <summary>
        /// 获取的韦根信息
        /// </summary>
        /// <returns></returns>
        ResultModel<WiegandInfosModel> GetWiegandInfos();

        /// <summary>
        /// IDcard-30S弱光检测配置获取
        /// </summary>
        /// <returns></returns>
        ResultModel<IDCardDetectInfoModel> GetIDCardDetectInfo_New();

        /// <summary>
        /// ICcard-30S弱光检测配置获取
        /// </summary>
        /// <returns></returns>
        ResultModel<ICCardDetectInfoModel> GetICCardDetectInfo_New();

        /// <summary>
        /// 清理指定cache目录
        /// </summary>
        /// <returns></returns>
        ResultModel<string> ClearCache(CacheClearModel cacheClearModel);

        /// <summary>
        /// 获取待集成开发件的版本
        /// </summary>
        /// <returns></returns>
        ResultModel<SCMVersionModel> GetSCMVersion();

        /// <summary>
        /// 获取SCM端口的数据
        /// </summary>
        /// <returns></returns>
        ResultModel<SCMPortStatusModel> GetSCMPortStatus();

        /// <summary>
        /// 设置SCM端口 lock的状态
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetSCMLockStatus(SCMLockStatusModel LockStatus);

        /// <summary>
        /// 设置SCM配置文件
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetSCMCfg(SCMCfgModel SCMCfg);

        /// <summary>
        /// 读取SCM配置文件
        /// </summary>
        /// <returns></returns>
        ResultModel<SCMCfgModel> GetSCMCfg();

        /// <summary>
        /// 获取测温模式
        /// </summary>
        /// <returns></returns>
        ResultModel<ThermometryEquipMode> GetTEMPMInfo();

        /// <summary>
        /// 设置补光灯状态
        /// </summary>
        /// <param name="thermometryLEDMode"></param>
        /// <returns></returns>
        ResultModel<string> SetTEMPMLED(ThermometryLEDMode thermometryLEDMode);

        /// <summary>
        /// 设置校准
        /// </summary>
        /// <param name="thermometrySetCalibrationMode"></param>
        /// <returns></returns>
        ResultModel<ThermometrySetCalibrationMode> SetCalibrationInfo(ThermometrySetCalibrationMode thermometrySetCalibrationMode);

        /// <summary>
        /// 设置双环境校准
        /// </summary>
        /// <param name="thermometrySetCalibrationMode"></param>
        /// <returns></returns>
        ResultModel<ThermometryCalibrationDoubleEnvMode> SetCalibrationInfo_DoubleEnv(ThermometryCalibrationDoubleEnvMode thermometrySetCalibrationMode);

        /// <summary>
        /// 获取校准状态
        /// </summary>
        /// <returns></returns>
        ResultModel<CalibrationStateMode> GetCalibrationState();


        /// <summary>
        /// 获取发射率
        /// </summary>
        /// <returns></returns>
        ResultModel<ThermometryEmissivityMode> GetEmissivityInfo();

        /// <summary>
        /// 获取估算温度及次数
        /// </summary>
        /// <returns></returns>
        ResultModel<ThermometryEmissivityAndAverageNum> GetEmissivityAndAverageNumInfo();


        /// <summary>
        /// 设置发射率
        /// </summary>
        /// <param name="thermometryEmissivityMode"></param>
        /// <returns></returns>
        ResultModel<string> SetEmissivityInfo(ThermometryEmissivityMode thermometryEmissivityMode);

        /// <summary>
        /// 设置校测模型参数
        /// </summary>
        /// <param name="thermometryVerification"></param>
        /// <returns></returns>
        ResultModel<string> SetThermometryVerification(ThermometryVerification thermometryVerification);

        /// <summary>
        /// 获取校测模型状态
        /// </summary>
        /// <returns></returns>
        ResultModel<string> GetThermometryVerification();


        /// <summary>
        /// Reports only a string result, unlike the neighbouring calibration setters that return a
        /// model. Callers get no echoed device state back from this call.
        /// </summary>
        ResultModel<string> SetCalibrationFailPoint(ThermometryCalibrationFailPoint thermometryEmissivityMode);

        /// <summary>
        /// Unlike most setters in this interface, which return ResultModel&lt;string&gt;, this one
        /// returns the ThermometryTemperature model type. Callers should read the device's reply
        /// from the returned model rather than reuse the object they passed in.
        /// </summary>
        ResultModel<ThermometryTemperature> SetThermometryTemperature(ThermometryTemperature thermometryEmissivityMode);

        /// <summary>
        /// 设置估算温度
        /// </summary>
        /// <param name="thermometryEmissivityAndAverageNum"></param>
        /// <returns></returns>
        ResultModel<string> SetEmissivityAndAverageNumInfo(ThermometryEmissivityAndAverageNum thermometryEmissivityAndAverageNum);

        /// <summary>
        /// 重启设备
        /// </summary>
        /// <param name="thermometryRebootMode"></param>
        /// <returns></returns>
        ResultModel<string> SetThermometryReboot(ThermometryRebootMode thermometryRebootMode);

        /// <summary>
        /// 设置开放接口与私有协议通信
        /// </summary>
        /// <param name="thermometryOpeninterfaceMode"></param>
        /// <returns></returns>
        ResultModel<string> PutThermometryOpeninterface(ThermometryOpeninterfaceMode thermometryOpeninterfaceMode);

        /// <summary>
        /// 设置测温基本信息
        /// </summary>
        /// <param name="thermometryBaseInfoMode"></param>
        /// <returns></returns>
        ResultModel<string> SetThermometryBaseInfo(ThermometryBaseInfoMode thermometryBaseInfoMode);

        /// <summary>
        /// 获取测温基本信息
        /// </summary>
        /// <returns></returns>
        ResultModel<ThermometryBaseInfoMode> GetThermometryBaseInfo();

        /// <summary>
        /// 获取温度补偿值
        /// </summary>
        /// <returns></returns>
        ResultModel<ThermometryOffsetMode> GetThermometryOffset();

        /// <summary>
        /// 获取模拟器环境温度
        /// </summary>
        /// <returns></returns>
        ResultModel<AnalogEnvironmentRateMode> GetAnalogEnvironmentRate();

        /// <summary>
        /// 获取校准系数
        /// </summary>
        /// <returns></returns>
        ResultModel<CalibrationRateMode> GetCalibrationRate();

        /// <summary>
        /// 设置校准系数
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCalibrationRate(CalibrationRateMode calibrationRate);

        /// <summary>
        /// 唤醒测温模块
        /// </summary>
        /// <returns></returns>
        ResultModel<string> ThermometryProb(ThermometryProbMode thermometryProbMode);

        /// <summary>
        /// 设置校准距离
        /// </summary>
        /// <returns></returns>
        ResultModel<string> SetCalibrationDistance(CalibrationDistanceMode calibrationDistance);

        #endregion
    }
}
