/*
 * Exposes device HTTP endpoints as synchronous methods on IPCDevice: one security-module
 * configuration read, plus thermometry test and calibration calls. Each method builds a fresh
 * WebRequestModel from the instance's address, user name, password, message output callback and
 * unit id. It then sets the shared contentType and a fixed relative URL, attaches the caller's
 * object as Data for writes, and runs a GET, a PUT or a put-and-get. Exceptions raised inside the
 * try are written into the result with SetError and passed to LogError, so callers inspect the
 * returned ResultModel. The code imposes no call order, and several endpoints are shared by a read
 * and a write.
 */
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;
using System;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// Reads the security module configuration from the IO path with a GET and returns the
        /// reply typed as SCMCfgModel; it is the only call in this file outside the PACS test path.
        /// </summary>
        public ResultModel<Model.SCMCfgModel> GetSCMCfg()
        {
            // Created before the try so the catch block has an object to mark as failed; when the
            // request throws, the caller receives this empty result, never a partly filled one.
            ResultModel<Model.SCMCfgModel> res = new ResultModel<Model.SCMCfgModel>();

            try
            {
                // A new request object per call carries the connection details and the callback
                // that receives output messages. Nothing is cached between calls, so the fields
                // are read again on every request.
                WebRequestModel<Model.SCMCfgModel> info = new WebRequestModel<Model.SCMCfgModel>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/IO/SecurityModuleCfg";
                // The result built by WebRequestGet replaces the placeholder; only a failure that
                // WebRequestGet throws reaches the catch, while anything it reports inside its own
                // result is returned as is.
                res = info.WebRequestGet();
                return res;
            }
            catch (Exception e)
            {
                // e.ToString() stores the exception type and stack trace in the error text, not
                // just the message.
                res.SetError(e.ToString());
                // LogError receives the exception object itself, separately from the text stored
                // in the result.
                LogError(e);
                return res;
            }
        }

        #region 测温新增功能

        /// <summary>
        /// GET on the ThermometryEquip test endpoint, with the reply typed as ThermometryEquipMode.
        /// </summary>
        public ResultModel<ThermometryEquipMode> GetTEMPMInfo()
        {
            ResultModel<ThermometryEquipMode> RES = new ResultModel<ThermometryEquipMode>();

            try
            {
                WebRequestModel<ThermometryEquipMode> info = new WebRequestModel<ThermometryEquipMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryEquip";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// Sends the LED settings with a PUT. The request is typed by the payload model, but the
        /// call returns ResultModel&lt;string&gt;, so no device data is mapped back into a model.
        /// </summary>
        public ResultModel<string> SetTEMPMLED(ThermometryLEDMode thermometryLEDMode)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryLEDMode> info = new WebRequestModel<ThermometryLEDMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryLED";
                // Data becomes the PUT body; the caller's object is handed over unchanged, with no
                // checks or null handling here.
                info.Data = thermometryLEDMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// Writes calibration settings to ThermometryCalibration through WebRequestPutAndGet. The
        /// result is typed as the same model that was sent, so the caller gets the reply in
        /// calibration form rather than as a plain string.
        /// </summary>
        public ResultModel<ThermometrySetCalibrationMode> SetCalibrationInfo(ThermometrySetCalibrationMode thermometrySetCalibrationMode)
        {
            ResultModel<ThermometrySetCalibrationMode> RES = new ResultModel<ThermometrySetCalibrationMode>();

            try
            {
                WebRequestModel<ThermometrySetCalibrationMode> info = new WebRequestModel<ThermometrySetCalibrationMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryCalibration";

                info.Data = thermometrySetCalibrationMode;
                RES = info.WebRequestPutAndGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// Same endpoint and put-and-get flow as SetCalibrationInfo, but the payload and result use
        /// the double-environment model. One URL therefore accepts either shape, and the chosen
        /// method decides which model is sent and returned.
        /// </summary>
        public ResultModel<ThermometryCalibrationDoubleEnvMode> SetCalibrationInfo_DoubleEnv(ThermometryCalibrationDoubleEnvMode thermometrySetCalibrationMode)
        {
            ResultModel<ThermometryCalibrationDoubleEnvMode> RES = new ResultModel<ThermometryCalibrationDoubleEnvMode>();

            try
            {
                WebRequestModel<ThermometryCalibrationDoubleEnvMode> info = new WebRequestModel<ThermometryCalibrationDoubleEnvMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryCalibration";

                info.Data = thermometrySetCalibrationMode;
                RES = info.WebRequestPutAndGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// Reads CalibrationState with a GET and no payload; this method does not wait or poll, so
        /// any waiting for a state change is left to the caller.
        /// </summary>
        public ResultModel<CalibrationStateMode> GetCalibrationState()
        {
            ResultModel<CalibrationStateMode> RES = new ResultModel<CalibrationStateMode>();

            try
            {
                WebRequestModel<CalibrationStateMode> info = new WebRequestModel<CalibrationStateMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationState";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// Reads ThermometryEmissivity. SetEmissivityInfo writes the same endpoint with the same
        /// model type, so a value read here can be passed back to it unchanged.
        /// </summary>
        public ResultModel<ThermometryEmissivityMode> GetEmissivityInfo()
        {
            ResultModel<ThermometryEmissivityMode> RES = new ResultModel<ThermometryEmissivityMode>();

            try
            {
                WebRequestModel<ThermometryEmissivityMode> info = new WebRequestModel<ThermometryEmissivityMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryEmissivity";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// Reads CalibrationCfg typed as ThermometryEmissivityAndAverageNum; it pairs with
        /// SetEmissivityAndAverageNumInfo, which puts the same model to the same path.
        /// </summary>
        public ResultModel<ThermometryEmissivityAndAverageNum> GetEmissivityAndAverageNumInfo()
        {
            ResultModel<ThermometryEmissivityAndAverageNum> RES = new ResultModel<ThermometryEmissivityAndAverageNum>();

            try
            {
                WebRequestModel<ThermometryEmissivityAndAverageNum> info = new WebRequestModel<ThermometryEmissivityAndAverageNum>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationCfg";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// PUT counterpart of GetEmissivityAndAverageNumInfo on CalibrationCfg; only a string
        /// result comes back, so reading the stored values needs a follow-up GET.
        /// </summary>
        public ResultModel<string> SetEmissivityAndAverageNumInfo(ThermometryEmissivityAndAverageNum thermometryEmissivityAndAverageNum)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryEmissivityAndAverageNum> info = new WebRequestModel<ThermometryEmissivityAndAverageNum>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationCfg";
                info.Data = thermometryEmissivityAndAverageNum;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// PUT of emissivity to ThermometryEmissivity, the write side of GetEmissivityInfo,
        /// returning a string-typed result.
        /// </summary>
        public ResultModel<string> SetEmissivityInfo(ThermometryEmissivityMode thermometryEmissivityMode)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryEmissivityMode> info = new WebRequestModel<ThermometryEmissivityMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryEmissivity";
                info.Data = thermometryEmissivityMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// PUT of a verification request to ThermometryVerification; GetThermometryVerification
        /// reads the same path.
        /// </summary>
        public ResultModel<string> SetThermometryVerification(ThermometryVerification thermometryVerification)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryVerification> info = new WebRequestModel<ThermometryVerification>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryVerification";
                info.Data = thermometryVerification;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// The request's type parameter is string instead of a model class, so this GET result is a
        /// ResultModel&lt;string&gt;, unlike the other readers in this file.
        /// </summary>
        public ResultModel<string> GetThermometryVerification()
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<string> info = new WebRequestModel<string>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryVerification";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// PUT to CalibrationFailPoint; no method in this file reads that path back.
        /// </summary>
        public ResultModel<string> SetCalibrationFailPoint(ThermometryCalibrationFailPoint thermometryCalibrationFailPoint)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryCalibrationFailPoint> info = new WebRequestModel<ThermometryCalibrationFailPoint>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationFailPoint";
                info.Data = thermometryCalibrationFailPoint;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// Despite the Set name, this uses WebRequestPutAndGet on CalibrationTemperature and
        /// returns the reply typed as ThermometryTemperature, like the two calibration writers
        /// above.
        /// </summary>
        public ResultModel<ThermometryTemperature> SetThermometryTemperature(ThermometryTemperature thermometryTemperature)
        {
            ResultModel<ThermometryTemperature> RES = new ResultModel<ThermometryTemperature>();

            try
            {
                WebRequestModel<ThermometryTemperature> info = new WebRequestModel<ThermometryTemperature>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationTemperature";

                info.Data = thermometryTemperature;
                RES = info.WebRequestPutAndGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }
        /// <summary>
        /// PUT of a reboot request to ThermometryReboot; this method returns once the request
        /// completes and adds no waiting or reconnect logic.
        /// </summary>
        public ResultModel<string> SetThermometryReboot(ThermometryRebootMode thermometryRebootMode)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryRebootMode> info = new WebRequestModel<ThermometryRebootMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryReboot";
                info.Data = thermometryRebootMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// PUT to ThermometryProb with a ThermometryOpeninterfaceMode body; ThermometryProb below
        /// targets the same path with a different model, so the method the caller picks decides the
        /// body shape the device receives.
        /// </summary>
        public ResultModel<string> PutThermometryOpeninterface(ThermometryOpeninterfaceMode thermometryOpeninterfaceMode)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryOpeninterfaceMode> info = new WebRequestModel<ThermometryOpeninterfaceMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryProb";
                info.Data = thermometryOpeninterfaceMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }
        /// <summary>
        /// PUT of base info to ThermometryBaseInfo, the write side of GetThermometryBaseInfo, which
        /// uses the same model.
        /// </summary>
        public ResultModel<string> SetThermometryBaseInfo(ThermometryBaseInfoMode thermometryBaseInfoMode)
        {
            ResultModel<string> RES = new ResultModel<string>();

            try
            {
                WebRequestModel<ThermometryBaseInfoMode> info = new WebRequestModel<ThermometryBaseInfoMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryBaseInfo";
                info.Data = thermometryBaseInfoMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }
        /// <summary>
        /// GET of ThermometryBaseInfo, with the reply typed as ThermometryBaseInfoMode.
        /// </summary>
        public ResultModel<ThermometryBaseInfoMode> GetThermometryBaseInfo()
        {
            ResultModel<ThermometryBaseInfoMode> RES = new ResultModel<ThermometryBaseInfoMode>();

            try
            {
                WebRequestModel<ThermometryBaseInfoMode> info = new WebRequestModel<ThermometryBaseInfoMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryBaseInfo";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// Reads ThermometryOffset with a GET; no method in this file writes that path.
        /// </summary>
        public ResultModel<ThermometryOffsetMode> GetThermometryOffset()
        {
            ResultModel<ThermometryOffsetMode> RES = new ResultModel<ThermometryOffsetMode>();
            try
            {
                WebRequestModel<ThermometryOffsetMode> info = new WebRequestModel<ThermometryOffsetMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryOffset";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// Reads AnalogEnvironmentRate with a GET; like the offset call, it has no matching writer
        /// in this file.
        /// </summary>
        public ResultModel<AnalogEnvironmentRateMode> GetAnalogEnvironmentRate()
        {
            ResultModel<AnalogEnvironmentRateMode> RES = new ResultModel<AnalogEnvironmentRateMode>();
            try
            {
                WebRequestModel<AnalogEnvironmentRateMode> info = new WebRequestModel<AnalogEnvironmentRateMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/AnalogEnvironmentRate";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// GET of CalibrationRate returning CalibrationRateMode; SetCalibrationRate puts the same
        /// model to the same path.
        /// </summary>
        public ResultModel<CalibrationRateMode> GetCalibrationRate()
        {
            ResultModel<CalibrationRateMode> RES = new ResultModel<CalibrationRateMode>();
            try
            {
                WebRequestModel<CalibrationRateMode> info = new WebRequestModel<CalibrationRateMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationRate";
                RES = info.WebRequestGet();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// PUT of a CalibrationRateMode; only a string result returns, so the stored rate is read
        /// back through GetCalibrationRate.
        /// </summary>
        public ResultModel<string> SetCalibrationRate(CalibrationRateMode calibrationRate)
        {
            ResultModel<string> RES = new ResultModel<string>();
            try
            {
                WebRequestModel<CalibrationRateMode> info = new WebRequestModel<CalibrationRateMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/CalibrationRate";
                info.Data = calibrationRate;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }

        /// <summary>
        /// Second PUT to ThermometryProb, here with a ThermometryProbMode body;
        /// PutThermometryOpeninterface sends the other body type that shares this URL.
        /// </summary>
        public ResultModel<string> ThermometryProb(ThermometryProbMode thermometryProbMode)
        {
            ResultModel<string> RES = new ResultModel<string>();
            try
            {
                WebRequestModel<ThermometryProbMode> info = new WebRequestModel<ThermometryProbMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                info.URL = "/LAPI/V1.0/PACS/Test/ThermometryProb";
                info.Data = thermometryProbMode;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }
        }

        /// <summary>
        /// PUT of a CalibrationDistanceMode, returning only a string-typed result; no method in
        /// this file reads the distance back.
        /// </summary>
        public ResultModel<string> SetCalibrationDistance(CalibrationDistanceMode calibrationDistance)
        {
            ResultModel<string> RES = new ResultModel<string>();
            try
            {
                WebRequestModel<CalibrationDistanceMode> info = new WebRequestModel<CalibrationDistanceMode>(_strIP, _userName, _pwd, _output.OutputMsgToDlg, _uutId);
                info.ContentType = contentType;
                // Unlike every other URL in this file, this path has no V1.0 segment; the request
                // goes to exactly this string.
                info.URL = "/LAPI/PACS/Test/CalibrateDistance";
                info.Data = calibrationDistance;
                RES = info.WebRequestPut();
                return RES;
            }
            catch (Exception e)
            {
                RES.SetError(e.ToString());
                LogError(e);
                return RES;
            }

        }
        #endregion
    }
}
