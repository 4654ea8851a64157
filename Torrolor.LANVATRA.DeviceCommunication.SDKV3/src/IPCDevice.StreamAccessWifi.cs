/*
 * Reads and writes a network camera's settings, mostly through HTTP calls to the device's LAPI
 * endpoints. The URLs are built from the instance's _strIP, and _userName, _pwd and contentType go
 * with every request. Each LAPI method formats a URL and sends a GET, or a PUT with a JSON body,
 * through WebApiFunc.Request. It then parses the reply into Root<T> and maps Response.StatusCode
 * to a ResultModel: 0 gives Data, and any other code gives StatusString as the error.
 * GetSerialNumber can instead ask the native NETDEVSDK using the instance's device handle and
 * channel, and ControlIRCut chains GetExposure into SetExposure. Exceptions are caught in each
 * method, passed to LogError and returned as error results rather than rethrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using System.Drawing;
using Torrolor.LANVATRA.Common.BasicModel;


using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// IPCamera类,用于控制Camera
    /// </summary>
    public partial class IPCDevice : IIPCDevice
    {
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="szSerialNumber"></param>
        /// <param name="isLapi"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public ResultModel<string> GetSerialNumber(ref string szSerialNumber, bool isLapi)
        {

            // Locals for the LAPI branch. outString only receives the out value of
            // WebApiFunc.Request and is not read after the call.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string outString = string.Empty;
            var result = new ResultModel<string>();       //返回结果集
            try
            {
                // isLapi picks the source. true queries the HTTP DeviceInfo endpoint, and false
                // asks the native SDK through m_lpDevHandle. In both branches the serial number
                // reaches the caller through the ref parameter, never through the result's Data.
                if (isLapi) //如果是通过webapi的方式获取的
                {
                    // Gray banner that opens this call's block in the output. _outputmsg is used
                    // with ?. so that every print is skipped when no output target is set.
                    _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                    webUrl = String.Format("http://{0}/LAPI/V1.0/System/DeviceInfo", _strIP);

                  

                    // GET with an empty body. Credentials and contentType come from instance
                    // state, and _outputmsg is passed along to the request as well.
                    openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out outString, _outputmsg);


                    // The raw reply text is parsed as Root<DeviceInfo>. If the parse yields null
                    // or has no Response, the member accesses below throw, and the catch turns
                    // that into an error result.
                    var info = openString.JsonDeserializeObject<Root<DeviceInfo>>();

                    // The serial number is copied out before StatusCode is checked. The caller's
                    // ref string is therefore overwritten whenever Response.Data is present, even
                    // if the device reports a non-zero status. A null Data throws instead and
                    // leaves the ref string unchanged.
                    szSerialNumber = info.Response.Data.SerialNumber;

                    _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                    // StatusCode 0 is the success case. The result's Data receives StatusString,
                    // the device's status text, not the serial number.
                    if (info.Response.StatusCode==0)
                    {

                        _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                        result.SetData(info.Response.StatusString);
                    }
                    else
                    {
                        // A non-zero status prints the full reply in red. The device's
                        // StatusString becomes the error message.
                        _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                        result.SetError(info.Response.StatusString);
                    }
                    // Closing banner. It is printed only when no exception occurred, so a failed
                    // call leaves an unclosed block in the output.
                    _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                }else
                {

                    // Native path. The struct starts with default field values. Marshal.SizeOf
                    // gives its unmanaged size, which is passed as the buffer length, and iRetLen
                    // is passed by ref.
                    NETDEV_DEVICE_BASICINFO_S struDevBasicInfo = new NETDEV_DEVICE_BASICINFO_S();
                    int iRetLen = 0;
                    // The command value 100 is passed as written. m_lpDevHandle and m_lChannelID
                    // must already hold a usable handle and channel on this instance.
                    int lRet=  NETDEVSDK.NETDEV_GetDevConfig(m_lpDevHandle, m_lChannelID,
                        100,
                        ref struDevBasicInfo,
                        Marshal.SizeOf(struDevBasicInfo),
                        ref iRetLen);
                    // Only a return of 1 counts as success. Any other value reads the SDK's last
                    // error code and casts it to ErrorInfo. ToString then gives the enum member's
                    // name, or just the number when the code matches no member.
                    if (1 != lRet)
                    {
                        result.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
                        return result;
                    }
                    // On success the serial number comes from szSerialNum, and Data is set to an
                    // empty string so the result carries no text.
                    szSerialNumber = struDevBasicInfo.szSerialNum;
                    result.SetData( "");
                    return result;
                }
                // Only the LAPI branch reaches this return, with the result set from StatusCode
                // above.
                return result;
            }
            catch (Exception e)
            {
                // Catches anything thrown in either branch: request, parse, null member access or
                // the native call. The HandleProcessCorruptedStateExceptions and SecurityCritical
                // attributes let this catch also receive corrupted-state exceptions such as access
                // violations on .NET Framework; those would otherwise pass by it.
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
            
        }


       /// <summary>
       /// 设置图像格式
       /// </summary>
       /// <param name="videoStreamInfo"></param>
       /// <returns></returns>
        public ResultModel<string> SetImageFormat(VideoStreamInfo videoStreamInfo)
        {
            // Serializes videoStreamInfo to JSON and PUTs it to the same DetailInfos URL that
            // GetImageFormat reads. A value obtained from GetImageFormat can therefore be edited
            // and sent back in the same shape.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // This path uses Channels/0 (plural), while the access policy, Telnet, IR and
                // exposure paths use Channel/0. Each URL string has to be kept exactly as its
                // endpoint expects.
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Video/Streams/DetailInfos", _strIP);

                // ToJson produces the PUT body. Whatever properties videoStreamInfo serializes are
                // sent unchanged.
                string strContent = videoStreamInfo.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                // The reply is read as Root<string>, so on success Data holds whatever string the
                // device returns in Response.Data for this PUT.
                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Same status rule as the other LAPI calls: 0 stores Data, and anything else
                // stores StatusString as the error. The raw reply is printed in black or red to
                // match.
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                // A network failure, an unparsable reply or a null Response all end here. The
                // exception message becomes the error and the closing banner is skipped.
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }


        /// <summary>
        /// 获取图像格式
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoStreamInfo> GetImageFormat()
        {
            // GET counterpart of SetImageFormat on the same URL. Response.Data is parsed as
            // VideoStreamInfo and handed back as the result's Data.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<VideoStreamInfo>();     //返回结果集
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Video/Streams/DetailInfos", _strIP);

               

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // The generic type argument fixes how Response.Data is mapped. A reply whose Data
                // does not fit VideoStreamInfo either fails the parse, which is caught below, or
                // leaves unmatched fields at their defaults as the parser decides.
                var info = openString.JsonDeserializeObject<Root<VideoStreamInfo>>();

           

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // On a non-zero status the result carries no VideoStreamInfo, only StatusString as
                // the error.
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }



        /// <summary>
        /// 设置访问策略
        /// </summary>
        /// <param name="accessPolicy"></param>
        /// <returns></returns>
        public ResultModel<string> SetAccessPolicy(AccessPolicy accessPolicy)
        {
            // PUTs the serialized AccessPolicy to the AccessPolicy endpoint. GetAccessPolicy reads
            // the same URL, so the two form a read/write pair.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // Singular Channel/0 here, unlike the Channels/0 used for image format and
                // capabilities.
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/System/Security/AccessPolicy", _strIP);

                string strContent = accessPolicy.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                // Parsed as Root<string>. Any Data the device returns for the PUT is passed back
                // as a string.
                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }




        /// <summary>
        /// 获取访问策略
        /// </summary>
        /// <returns></returns>
        public ResultModel<AccessPolicy> GetAccessPolicy()
        {
            // GET of the AccessPolicy endpoint. The parsed Response.Data becomes the result's Data
            // when StatusCode is 0.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<AccessPolicy>();     //返回结果集
            string szSerialNumber = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/System/Security/AccessPolicy", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // If the parsed object or its Response is null, the StatusCode check below throws
                // and the catch records the message.
                var info = openString.JsonDeserializeObject<Root<AccessPolicy>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }


        /// <summary>
        ///设置telnet开关
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public ResultModel<string> SetTelnetConfig(bool enable)
        {
            // Turns the bool into the device's numeric switch and PUTs it to the Telnet endpoint,
            // using the same reply handling as the other setters.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/Telnet", _strIP);
                // EnableSwitch carries the on/off flag as an integer. For example, enable = true
                // sends Enable 1 and enable = false sends Enable 0, in the JSON that ToJson
                // produces.
                EnableSwitch enableSwitch = new EnableSwitch();
                enableSwitch.Enable = enable ? 1 : 0;



                string strContent = enableSwitch.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                var info = new Root<string>();

                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 stores the reply's Data string. Otherwise the device's StatusString
                // becomes the error.
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);

                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }



        /// <summary>
        /// 设置SSH开关，与 telnet 开关同一形式
        /// </summary>
        public ResultModel<string> SetSSHConfig(bool enable)
        {
            // Same request shape as SetTelnetConfig but on the SSH path. This method prints no
            // banners and no result lines of its own, so the only output it can produce comes from
            // what WebApiFunc.Request does with _outputmsg.
            var result = new ResultModel<string>();
            try
            {
                string webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/NetWork/SSH", _strIP);
                EnableSwitch enableSwitch = new EnableSwitch();
                // true maps to 1 and false to 0, as in SetTelnetConfig.
                enableSwitch.Enable = enable ? 1 : 0;
                // The JSON body is built inline, and strresp takes the request's out value without
                // being read.
                string openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", enableSwitch.ToJson(), contentType, out string strresp, _outputmsg);
                var info = openString.JsonDeserializeObject<Root<string>>();
                // Status 0 puts Response.Data into the result. Any other code puts StatusString as
                // the error, with no colored output.
                if (info.Response.StatusCode == 0)
                    result.SetData(info.Response.Data);
                else
                    result.SetError(info.Response.StatusString);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }

        /// <summary>
        /// 获取视频采集能力
        /// </summary>
        /// <returns></returns>
        public ResultModel<VideoCapabilities> GetVideoCapabilities()
        {
            // Reads the video capability description from the Capabilities endpoint under
            // Channels/0 and returns it as VideoCapabilities. No write counterpart appears in this
            // class part.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<VideoCapabilities>();     //返回结果集
            string szSerialNumber = string.Empty;
            

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channels/0/Media/Video/Capabilities", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // Response.Data is mapped to VideoCapabilities. A null Response throws on the
                // status check and is reported through the catch.
                var info = openString.JsonDeserializeObject<Root<VideoCapabilities>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }



        /// <summary>
        /// 获取ir配置
        /// </summary>
        /// <returns></returns>
        public ResultModel<IrCtrl> GetIrConfig()
        {
            // Reads the IR control settings from Channel/0/Image/IrCtrl/Video. The IrCtrl method
            // below PUTs to this same URL.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<IrCtrl>();     //返回结果集
            string szSerialNumber = string.Empty;


            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/Image/IrCtrl/Video", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // Parsed as Root<IrCtrl>. On status 0 the whole IrCtrl object is returned as Data.
                var info = openString.JsonDeserializeObject<Root<IrCtrl>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }




        /// <summary>
        /// 设置ir配置
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> IrCtrl(IrCtrl irCtrl)
        {
            // Writes IR control settings by PUTting the serialized irCtrl to the URL that
            // GetIrConfig reads. The method shares its name with its parameter's type.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/Image/IrCtrl/Video", _strIP);

                // The full object is serialized, so every field it carries is sent. Values read
                // through GetIrConfig can be edited and passed back here.
                string strContent = irCtrl.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }




        /// <summary>
        /// 设置wi-fi
        /// </summary>
        /// <param name="wifiCfg"></param>
        /// <returns></returns>
        public ResultModel<string> SetWifiCfg(WifiCfg wifiCfg)
        {
            // PUTs the serialized WifiCfg to the WiFi Configuration endpoint, which GetWiFiCfg
            // reads with a GET.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // No Channel segment in this path. The WiFi endpoints sit directly under NetWork.
                webUrl = String.Format("http://{0}/LAPI/V1.0/NetWork/WiFi/Configuration", _strIP);

                // Every property that WifiCfg serializes is included in the body and sent over the
                // http URL built above.
                string strContent = wifiCfg.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }




        /// <summary>
        /// 获取wi-fi信息
        /// </summary>
        /// <returns></returns>
        public ResultModel<WifiCfg> GetWiFiCfg()
        {
            // GET of the WiFi Configuration endpoint. Response.Data is returned as WifiCfg when
            // StatusCode is 0.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<WifiCfg>();     //返回结果集
            string szSerialNumber = string.Empty;


            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/NetWork/WiFi/Configuration", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // A reply that does not parse, or that has no Response, throws here or at the
                // status check and is turned into an error result.
                var info = openString.JsonDeserializeObject<Root<WifiCfg>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }


        /// <summary>
        /// 获取wi-fi连接状态
        /// </summary>
        /// <returns></returns>
        public ResultModel<WiFiLinkStatus> WiFiLinkStatus()
        {
            // Reads the WiFi link state from NetWork/WiFi/LinkStatus. The method has the same name
            // as its return's Data type.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<WiFiLinkStatus>();     //返回结果集
            string szSerialNumber = string.Empty;


            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/NetWork/WiFi/LinkStatus", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // Parsed as Root<WiFiLinkStatus>. Only status 0 passes Data on.
                var info = openString.JsonDeserializeObject<Root<WiFiLinkStatus>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }







        /// <summary>
        /// ptz方向控制
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SetPTZControl(PTZControlModel control4PTZ)
        {
            // Sends one PTZ command. The caller's PTZControlModel is copied into the IRCtrl4PTZ
            // shape that is serialized for the PTZCtrl endpoint.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<string>();     //返回结果集
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                // IRCtrl4PTZ is the request body type. Only the four fields assigned below are set
                // before serialization.
                Model.IRCtrl4PTZ irCtrl4PTZ = new IRCtrl4PTZ();

                // The ptzCmd enum is sent as its underlying integer value. Para1 to Para3 are
                // copied unchanged, and their meaning depends on the command.
                irCtrl4PTZ.PTZCmd = (int)control4PTZ.ptzCmd;
                irCtrl4PTZ.Para1 = control4PTZ.Para1;
                irCtrl4PTZ.Para2 = control4PTZ.Para2;
                irCtrl4PTZ.Para3 = control4PTZ.Para3;
                // Plural Channels/0 path for PTZ control.
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channels/0/PTZ/PTZCtrl", _strIP);

                string strContent = irCtrl4PTZ.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                // The reply's Data string is returned on status 0, and StatusString otherwise.
                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }




        /// <summary>
        /// 曝光设置
        /// </summary>
        /// <param name="exposure"></param>
        /// <returns></returns>
        public ResultModel<string> SetExposure(Model.Exposure exposure)
        {
            // PUTs the serialized exposure settings to Channel/0/Image/Exposure/Video.
            // ControlIRCut calls this after editing a value read by GetExposure.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<string>();     //返回结果集
            string szSerialNumber = string.Empty;
            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);

                // The whole Exposure object is sent, so every field in it is written back, not
                // only the field a caller changed.
                string strContent = exposure.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 returns the reply's Data string. Otherwise StatusString becomes the
                // error, which ControlIRCut sees through the result's Result flag.
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }





        /// <summary>
        /// 获取曝光设置
        /// </summary>
        /// <returns></returns>
        public ResultModel<Model.Exposure> GetExposure()
        {
            // GET of the exposure endpoint. ControlIRCut uses it as the read step before writing,
            // and on status 0 Response.Data comes back as Model.Exposure.
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            var result = new ResultModel<Model.Exposure>();     //返回结果集
            string szSerialNumber = string.Empty;


            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channel/0/Image/Exposure/Video", _strIP);



                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "GET", "", contentType, out szSerialNumber, _outputmsg);


                // The generic argument is qualified as Model.Exposure, the same type SetExposure
                // takes.
                var info = openString.JsonDeserializeObject<Root<Model.Exposure>>();



                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                if (info.Response.StatusCode == 0)
                {

                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                result.SetError(e.Message);
                LogError(e);
                return result;
            }
        }


        /// <summary>
        /// 控制日夜模式切换
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> ControlIRCut(bool IsDayMode)
        {
            // Switches day/night by a read-modify-write. It reads the current exposure, changes
            // only DayNight.Mode, and writes the whole object back with SetExposure.
            var result = new ResultModel<string>();
            try
            {
                // Device values for DayNight.Mode: IsDayMode true sends 1, and false sends 2.
                const int DayMode = 1;     //白天模式
                const int IRCutMode = 2;    //黑天模式
                // GetExposure catches its own errors and returns an error result instead of
                // throwing. A failed read therefore surfaces here only as whatever Data that
                // result holds, and a null Data or DayNight makes the next line throw into the
                // catch.
                Model.Exposure exposure = GetExposure().Data;
                // Only Mode is changed. All other exposure fields go back exactly as read.
                exposure.DayNight.Mode = IsDayMode ? DayMode : IRCutMode;
                // SetExposure's result replaces the local one, so the caller receives its Data or
                // its error, including the StatusString of a rejected write.
                result = SetExposure(exposure);
                // When the write did not succeed, SetError is called again with the message
                // already on that result.
                if (!result.Result)
                {
                    result.SetError(result.Message);
                }

            }
            catch (Exception e)
            {
                // Catches failures from the read or from null member access. SetExposure handles
                // its own exceptions internally.
                result.SetError(e.Message);
                LogError(e);
            }
            // The single return point for both success and failure.
            return result;
        }






        /// <summary>
        /// 设置灯光工作模式
        /// </summary>
        /// <param name="lightMode"></param>
        /// <returns></returns>
        public ResultModel<string> SetLightMode(ImageLightMode lightMode)
        {
            // PUTs the serialized ImageLightMode to Channels/0/Image/LightMode, with the same
            // reply handling as the other setters.
            var result = new ResultModel<string>();
            string webUrl = string.Empty;        //WEB接口url
            string openString = string.Empty;    //接口返回字符串
            string szSerialNumber = string.Empty;

            try
            {
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                webUrl = String.Format("http://{0}/LAPI/V1.0/Channels/0/Image/LightMode", _strIP);

                // Every property of lightMode that ToJson emits is sent as the body.
                string strContent = lightMode.ToJson();

                openString = WebApiFunc.Request(webUrl, _userName, _pwd, "PUT", strContent, contentType, out szSerialNumber, _outputmsg);

                Root<string> info = new Root<string>();

                info = openString.JsonDeserializeObject<Root<string>>();

                _outputmsg?.OutputMsgToDlg("Result is as follows: ", ColorType.Black, true);
                // Status 0 returns the reply's Data string. Any other code returns StatusString as
                // the error.
                if (info.Response.StatusCode == 0)
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Black, true);
                    result.SetData(info.Response.Data);
                }
                else
                {
                    _outputmsg?.OutputMsgToDlg(openString, ColorType.Red, true);
                    result.SetError(info.Response.StatusString);
                }
                _outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray, true);
                return result;
            }
            catch (Exception e)
            {
                // Unlike the other methods, this one stores e.ToString() as the error. The message
                // therefore includes the exception type and stack trace, not just e.Message.
                result.SetError(e.ToString());
                LogError(e);
                return result;
            }
        }

    }//end class



}
