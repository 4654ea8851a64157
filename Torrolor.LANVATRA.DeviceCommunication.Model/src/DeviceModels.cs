using System;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    // 设备 LAPI 数据模型：调用方只读写下列成员，其余字段按设备返回的 JSON 原样忽略。

    public class AccessPolicy
    {
        /// <summary>
        /// SetAccessPolicy takes both switches in one object, and GetAccessPolicy returns both. A
        /// switch that was never set stays null.
        /// </summary>
        public EnableSwitch FriendlyPassword { get; set; }
        public EnableSwitch MacBind { get; set; }
    }

    public class AudioPlayModel
    {
    }

    public class BLEConnectModel
    {
    }

    public class BLEDataModel
    {
    }

    public class BLEEnableModel
    {
    }

    public class BLEParamModel
    {
    }

    public class BLEResetModel
    {
    }

    public class BackFocus
    {
    }

    public class BackFocusPosInfo
    {
    }

    public class BackLightInfo
    {
    }

    public class BlackBodyModel
    {
    }

    public class BlackBodyNew
    {
    }

    public class BrushMode
    {
    }

    public class CacheClearModel
    {
    }

    public class CameraCaptureExecution
    {
    }

    public class CameraExposureVedio
    {
    }

    public class CameraFocusStatModel
    {
    }

    public class CameraIOPortModel
    {
    }

    public class CameraLensParam
    {
    }

    public class CameraModuleClarDataModel
    {
    }

    public class CameraMonoExposureVedio
    {
    }

    public class CameraOSD
    {
    }

    public class CameraPLICRCtrlModel
    {
    }

    public class CameraTelnetEnable
    {
    }

    public class CaptureNoPreviewModel
    {
        public int ChannelsID { get; set; }
        public string FilePath { get; set; }
    }

    public class ClearDataInfoModel
    {
    }

    public class ContentList
    {
        public int Enabled { get; set; }
    }

    public class CurrentPhotoModel
    {
    }

    public class CurrentViedoModel
    {
    }

    public class CustomExposure
    {
    }

    /// <summary>
    /// DayNight declares nothing itself. The Mode that SetICRAutoMode writes comes from
    /// DayNightExposure.
    /// </summary>
    public class DayNight : DayNightExposure
    {
    }

    public class DeviceInfo
    {
        public string SerialNumber { get; set; }
    }

    public class EnableFishEyeCali
    {
        public int Enable { get; set; }
    }

    public class EnableFishEyeRedSquare
    {
        public int Enable { get; set; }
    }

    public class EnableSwitch
    {
        /// <summary>
        /// Enable is an int, not a bool, so values other than 0 and 1 can be stored. Which values
        /// the device accepts is not fixed here.
        /// </summary>
        public int Enable { get; set; }
    }

    public class Exposure
    {
        /// <summary>
        /// This is null when the data read back has no DayNight. BussinessLogicFunc.SetICRAutoMode
        /// dereferences it without a check, and then returns the exception text as its error.
        /// </summary>
        public DayNight DayNight { get; set; }
    }

    public class ExposureModel
    {
    }

    public class FV
    {
    }

    public class FactoryResetSwitch
    {
    }

    public class FingerVeinCaptureModel
    {
    }

    public class FingerVeinDebugCfgModel
    {
    }

    public class FingerVeinReadyStatusModel
    {
    }

    public class FingerVeinUvfCompare
    {
    }

    public class FingerVeinUvfDelPersion
    {
    }

    public class FishEyeCaliInfo
    {
    }

    public class ICCardDetectInfoModel
    {
    }

    public class IDCardDetectInfoModel
    {
    }

    public class IRCtrl4PTZ
    {
        public int PTZCmd { get; set; }
        public int Para1 { get; set; }
        public int Para2 { get; set; }
        public int Para3 { get; set; }
    }

    public class IlluminationInfo
    {
    }

    public class ImageClarDataInfoModel
    {
    }

    public class ImageEnhanceInfo
    {
    }

    public class ImageLightMode
    {
    }

    public class IrCtrl
    {
    }

    public class KFCalibrateModel
    {
    }

    public class KFcalibrateResultInfoModel
    {
    }

    public class LCDTestInfo
    {
    }

    public class LensCalibrationInfoModel
    {
    }

    public class MotorErrModel
    {
    }

    public class MotorInitStatusInfoModel
    {
    }

    public class MultiviewCalibrationInputModel
    {
    }

    public class MultiviewSnapShotInputModel
    {
        public int ChannelsID { get; set; }
        public string savePath { get; set; }
    }

    public class NetDetectEntity
    {
    }

    public class OSDContentInfo
    {
        /// <summary>
        /// This may be null, so code that walks the list must check it before enumerating.
        /// </summary>
        public List<ContentList> ContentList { get; set; }
    }

    public class PTZAbsZoom
    {
    }

    public class PTZAbsZoomFocusRate
    {
    }

    public class PTZControlModel
    {
        /// <summary>
        /// The command is typed as PTZCmd here, while IRCtrl4PTZ holds the same role as a plain
        /// int. Moving a command between the two models needs a cast.
        /// </summary>
        public PTZCmd ptzCmd { get; set; }
        public int Para1 { get; set; }
        public int Para2 { get; set; }
        public int Para3 { get; set; }
    }

    public class PTZCtrlInfoModel
    {
    }

    public class ReaderBuzzerModel
    {
    }

    public class ReaderLEDModel
    {
    }

    public class ReaderPowerModel
    {
    }

    public class ReaderTamperModel
    {
    }

    public class SCMCfgModel
    {
    }

    public class SCMLockStatusModel
    {
    }

    public class SCMPortStatusModel
    {
    }

    public class SCMVersionModel
    {
    }

    public class SceneEnvironmentInfo
    {
    }

    public class ScrTouchModel
    {
    }

    public class ScreenSpilt
    {
    }

    public class SetImgChannel
    {
    }

    public class SlowShutter
    {
    }

    public class StitchModeInputModel
    {
    }

    public class TempCommonRuleModel
    {
    }

    public class TemperatureDetectionCommonRuleInfo
    {
    }

    public class TemperatureDetectionModel
    {
    }

    public class TemperatureGetModel
    {
    }

    public class TherImgPaletteModel
    {
    }

    public class TopLeft
    {
    }

    public class VideoCapabilities
    {
    }

    public class VideoModeInfoList
    {
    }

    public class VideoStreamInfo
    {
    }

    public class VideoTypeModel
    {
    }

    public class WDR
    {
    }

    public class WiFiLinkStatus
    {
    }

    public class WiegandInfosModel
    {
    }

    public class WifiCfg
    {
    }

    public class ZoneValue
    {
    }

    public class ZoomInfoModel
    {
    }

}
