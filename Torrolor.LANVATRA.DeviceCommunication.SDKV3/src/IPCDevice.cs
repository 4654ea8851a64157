/*
 * Wraps one IP camera behind two channels: native NETDEVSDK calls that work on device and preview
 * handles, and HTTP LAPI requests that reuse the IP address and credentials saved at login. Login
 * or LoginWithoutOnvif must run first: it sets m_lpDevHandle for the SDK calls and _strIP,
 * _userName and _pwd for every LAPI URL and request. StartRealPlay then sets m_lpRealHandle, which
 * the snapshot, fluency and sound methods act on. Every public operation reports through a
 * ResultModel rather than throwing: SDK failures carry the ErrorInfo name of NETDEV_GetLastError,
 * and LAPI failures carry the response StatusString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3;

public partial class IPCDevice : IIPCDevice
{
	/// <summary>
	/// Session handle from NETDEV_Login or NETDEV_Login_V30; IntPtr.Zero means no session, and
	/// Logout clears it only after the SDK confirms.
	/// </summary>
	public IntPtr m_lpDevHandle;

	/// <summary>
	/// Handle of the single tracked live preview; starting a new preview stops the old one first,
	/// and zero means no preview is open.
	/// </summary>
	public IntPtr m_lpRealHandle;

	public IntPtr m_talkHandle = IntPtr.Zero;

	/// <summary>
	/// Channel used for previews; it starts at 1 and Login may replace it with a channel reported
	/// by the device.
	/// </summary>
	public int m_lChannelID = 1;

	public int m_dwPtzSpeed;

	private string _strIP = string.Empty;

	private string _userName = string.Empty;

	private string _pwd = string.Empty;

	/// <summary>
	/// Sent as the content type of every LAPI request, including the PUT requests that carry JSON
	/// bodies.
	/// </summary>
	private string contentType = "application/x-www-form-urlencoded";

	/// <summary>
	/// Null when no output callback was given, so each ?. call in the LAPI methods writes nothing.
	/// </summary>
	private OutputMsg _outputmsg;

	private int _uutid;

	public IntPtr m_lpRealHandle_1;

	public IntPtr m_lpRealHandle_2;

	/// <summary>
	/// Streams tracked by key; Login stops each one by its key and then empties the map.
	/// </summary>
	private Dictionary<string, IntPtr> KeyValuePairs = new Dictionary<string, IntPtr>();

	private OutputMsg _output;

	private int _uutId;

	public ApiType ApiType => ApiType.SDK;

	public Action<object> ErrorFunc { get; set; }

	public IPCDevice(int uutId, Func<int, string, ColorType, bool, bool> outputMsgToDlg = null)
	{
		_uutid = uutId;
		_uutId = uutId;
		// The WebRequestModel-based methods write through _output; with no callback it writes nothing.
		_output = new OutputMsg(outputMsgToDlg, uutId);
		// Only a real callback produces _outputmsg, which the LAPI methods write their progress
		// through.
		if (outputMsgToDlg != null)
		{
			_outputmsg = new OutputMsg(outputMsgToDlg, uutId);
		}
		else
		{
			_outputmsg = null;
		}
	}

	/// <summary>
	/// Passes the exception to ErrorFunc when one is set and does nothing otherwise; only the OSD
	/// methods call it from their catch blocks.
	/// </summary>
	private void LogError(object msg)
	{
		if (ErrorFunc != null)
		{
			ErrorFunc(msg);
		}
	}

	/// <summary>
	/// Ends any previous session, logs in over port 80 and picks a preview channel. On .NET
	/// Framework, HandleProcessCorruptedStateExceptions lets the catch below also receive
	/// corrupted-state exceptions such as access violations raised inside the native calls, so they
	/// come back as an error result instead of ending the process.
	/// </summary>
	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> Login(string strIP, string userName, string pwd)
	{
		_strIP = strIP;
		_userName = userName;
		_pwd = pwd;
		ResultModel<string> resultModel = new ResultModel<string>();
		int port = 80;
		try
		{
			// Teardown runs before the new login, and its results are ignored. On a first call,
			// Logout sees a zero handle and only returns an error, so the login still goes ahead.
			if (IntPtr.Zero != m_lpRealHandle)
			{
				StopRealPlay();
			}
			foreach (KeyValuePair<string, IntPtr> keyValuePair in KeyValuePairs)
			{
				StopRealPlayByUrl(keyValuePair.Key);
			}
			Logout();
			// The handles and the stream map are reset whether or not the stops and the logout
			// above succeeded.
			m_lpRealHandle = IntPtr.Zero;
			m_lpDevHandle = IntPtr.Zero;
			KeyValuePairs.Clear();
			NETDEV_DEVICE_INFO_S deviceInfo = default(NETDEV_DEVICE_INFO_S);
			m_lpDevHandle = NETDEVSDK.NETDEV_Login(strIP, (short)port, userName, pwd, ref deviceInfo);
			if (m_lpDevHandle == IntPtr.Zero)
			{
				// The SDK error code is cast to the ErrorInfo enum. A code with no matching member
				// prints as its number.
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				// Capacity for the channel query: 32 records are allocated below.
				int channelCount = 32;
				IntPtr channelBuffer = default(IntPtr);
				// The buffer holds 32 channel records, matching channelCount. channelCount goes in as the capacity
				// and comes back as the number of records actually written.
				channelBuffer = Marshal.AllocHGlobal(32 * Marshal.SizeOf(typeof(NETDEV_VIDEO_CHL_DETAIL_INFO_S)));
				int queryResult = NETDEVSDK.NETDEV_QueryVideoChlDetailList(m_lpDevHandle, ref channelCount, channelBuffer);
				// The SDK reports success as 1 throughout. On any other result the channel list is
				// skipped, and m_lChannelID keeps its previous value.
				if (queryResult == 1)
				{
					for (int i = 0; i < channelCount; i++)
					{
						IntPtr ptr = IntPtr.Zero;
						// Record i starts i record sizes past the buffer start. For example, if a
						// record were 100 bytes, record 3 would start 300 bytes in. The pointer is
						// built from a 64-bit or 32-bit address depending on the process.
						ptr = (NETDEVSDK.Is64Bit ? new IntPtr(channelBuffer.ToInt64() + Marshal.SizeOf(typeof(NETDEV_VIDEO_CHL_DETAIL_INFO_S)) * i) : new IntPtr(channelBuffer.ToInt32() + Marshal.SizeOf(typeof(NETDEV_VIDEO_CHL_DETAIL_INFO_S)) * i));
						NETDEV_VIDEO_CHL_DETAIL_INFO_S channelInfo = (NETDEV_VIDEO_CHL_DETAIL_INFO_S)Marshal.PtrToStructure(ptr, typeof(NETDEV_VIDEO_CHL_DETAIL_INFO_S));
						// If several channels have status 1, the last one in the list wins; if
						// none does, the channel ID stays unchanged.
						if (channelInfo.enStatus == 1)
						{
							m_lChannelID = channelInfo.dwChannelID;
						}
					}
				}
				// The buffer is freed whether or not the query succeeded.
				Marshal.FreeHGlobal(channelBuffer);
				// Set only after a successful login.
				m_dwPtzSpeed = 5;
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	/// <summary>
	/// Logs in through NETDEV_Login_V30 with a filled login structure on port 80. Unlike Login, it
	/// does not stop open previews, log out an earlier session or query channels, so m_lChannelID
	/// keeps whatever value it had.
	/// </summary>
	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> LoginWithoutOnvif(string strIP, string userName, string pwd)
	{
		_strIP = strIP;
		_userName = userName;
		_pwd = pwd;
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			NETDEV_DEVICE_LOGIN_INFO_S deviceInfo = default(NETDEV_DEVICE_LOGIN_INFO_S);
			NETDEV_SELOG_INFO_S sELOGInfo = default(NETDEV_SELOG_INFO_S);
			int dwPort = 80;
			deviceInfo.szIPAddr = strIP;
			deviceInfo.dwPort = dwPort;
			deviceInfo.szUserName = userName;
			deviceInfo.szPassword = pwd;
			deviceInfo.dwLoginProto = 1;
			m_lpDevHandle = NETDEVSDK.NETDEV_Login_V30(ref deviceInfo, ref sELOGInfo);
			if (m_lpDevHandle == IntPtr.Zero)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> Logout()
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		int nResult = 0;
		try
		{
			// With no session, this returns an error without calling the SDK.
			if (m_lpDevHandle == IntPtr.Zero)
			{
				resultModel.SetError("空指针");
				return resultModel;
			}
			nResult = NETDEVSDK.NETDEV_Logout(m_lpDevHandle);
			if (1 != nResult)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				// The handle is cleared only when the SDK confirms the logout; a failed logout
				// keeps it so the call can be retried.
				m_lpDevHandle = IntPtr.Zero;
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	/// <summary>
	/// Opens a live preview of m_lChannelID on the given window handle with the requested stream
	/// type (0 by default) and link mode 1. It needs a prior successful login.
	/// </summary>
	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> StartRealPlay(IntPtr intPtr, int streamType = 0)
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			// Only one preview handle is tracked, so an existing preview is stopped first. Its
			// result is not checked.
			if (m_lpRealHandle != IntPtr.Zero)
			{
				StopRealPlay();
			}
			NETDEV_PREVIEWINFO_S preViewInfo = default(NETDEV_PREVIEWINFO_S);
			preViewInfo.dwChannelID = m_lChannelID;
			preViewInfo.hPlayWnd = intPtr;
			preViewInfo.dwStreamType = streamType;
			preViewInfo.dwLinkMode = 1;
			m_lpRealHandle = NETDEVSDK.NETDEV_RealPlay(m_lpDevHandle, ref preViewInfo, IntPtr.Zero, IntPtr.Zero);
			if (IntPtr.Zero == m_lpRealHandle)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	/// <summary>
	/// Opens a preview on stream 0 with link mode 0 and, when a callback pointer is given,
	/// registers it for decoded video frames.
	/// </summary>
	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> StartRealPlay(IntPtr intPtr, IntPtr callBack)
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			if (m_lpRealHandle != IntPtr.Zero)
			{
				StopRealPlay();
			}
			NETDEV_PREVIEWINFO_S preViewInfo = default(NETDEV_PREVIEWINFO_S);
			preViewInfo.dwChannelID = m_lChannelID;
			preViewInfo.hPlayWnd = intPtr;
			preViewInfo.dwStreamType = 0;
			preViewInfo.dwLinkMode = 0;
			m_lpRealHandle = NETDEVSDK.NETDEV_RealPlay(m_lpDevHandle, ref preViewInfo, IntPtr.Zero, IntPtr.Zero);
			if (IntPtr.Zero == m_lpRealHandle)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				if (callBack != IntPtr.Zero)
				{
					// If registration fails, the preview stays open and m_lpRealHandle remains set
					// even though an error is returned.
					int nResult = NETDEVSDK.NETDEV_SetPlayDecodeVideoCB(m_lpRealHandle, callBack, 1, (IntPtr)0);
					if (1 != nResult)
					{
						resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
						return resultModel;
					}
				}
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> SetPictureFluency(int dwFluency)
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			// With no open preview, the SDK is not called, and the result is returned with neither
			// data nor an error set.
			if (m_lpRealHandle != IntPtr.Zero)
			{
				int nResult = NETDEVSDK.NETDEV_SetPictureFluency(m_lpRealHandle, dwFluency);
				if (1 != nResult)
				{
					resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
				}
				else
				{
					resultModel.SetData("");
				}
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> LocalSnapShot(string FileName, bool isBmp)
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			// isBmp true selects picture format 0 and false selects 1.
			int dwPicFormat = ((!isBmp) ? 1 : 0);
			// The file name is converted before the preview check, so a bad name can fail even
			// when no capture would happen.
			GetUTF8Buffer(FileName, 260, out var buffer);
			// As in SetPictureFluency, having no preview returns an untouched result.
			if (m_lpRealHandle != IntPtr.Zero)
			{
				int nResult = NETDEVSDK.NETDEV_CapturePicture(m_lpRealHandle, buffer, dwPicFormat);
				if (1 != nResult)
				{
					resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
				}
				else
				{
					resultModel.SetData("");
				}
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	/// <summary>
	/// Starts a preview on the control's window, using the default stream type 0. In WinForms,
	/// reading Handle creates the window handle if it does not exist yet.
	/// </summary>
	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> StartRealPlay(Control control)
	{
		return StartRealPlay(control.Handle);
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> StopRealPlay()
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			int nResult = 0;
			// Having no preview counts as success, which lets Login and StartRealPlay call this
			// unconditionally.
			if (m_lpRealHandle != IntPtr.Zero)
			{
				nResult = NETDEVSDK.NETDEV_StopRealPlay(m_lpRealHandle);
				if (1 == nResult)
				{
					// The handle is cleared only on a confirmed stop, so a failed stop leaves the
					// preview tracked.
					m_lpRealHandle = IntPtr.Zero;
				}
				else
				{
					resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
					return resultModel;
				}
			}
			resultModel.SetData("");
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> OpenSound()
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			// m_lpRealHandle is passed without a zero check, so the SDK itself reports the error
			// when no preview is open.
			int nResult = NETDEVSDK.NETDEV_OpenSound(m_lpRealHandle);
			if (1 != nResult)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	[SecurityCritical]
	[HandleProcessCorruptedStateExceptions]
	public ResultModel<string> CloseSound()
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			int nResult = NETDEVSDK.NETDEV_CloseSound(m_lpRealHandle);
			if (1 != nResult)
			{
				resultModel.SetError(((ErrorInfo)NETDEVSDK.NETDEV_GetLastError()).ToString());
			}
			else
			{
				resultModel.SetData("");
			}
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.ToString());
			return resultModel;
		}
	}

	/// <summary>
	/// Passes the path straight to the SDK; nothing is returned or checked.
	/// </summary>
	public void SetLog(string filePath)
	{
		NETDEVSDK.NETDEV_SetLogPath(filePath);
	}

	/// <summary>
	/// PUTs the serialized screen split to the device's FocusStatistics LAPI resource. A StatusCode
	/// of 0 in the response envelope returns its Data; any other code returns its StatusString.
	/// </summary>
	public ResultModel<string> SetFocusStatistics(ScreenSpilt screenSpilt)
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Image/FocusStatistics";
			string body = screenSpilt.ToJson();
			// The request reuses the credentials stored at login. A failed or unparseable response
			// surfaces as an exception whose Message becomes the error.
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "PUT", body, contentType, out content, _outputmsg);
			Root<string> root = new Root<string>();
			root = strResXml.JsonDeserializeObject<Root<string>>();
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			return resultModel;
		}
	}

	/// <summary>
	/// GETs the area focus statistics and returns the deserialized Data on StatusCode 0.
	/// </summary>
	public ResultModel<FV> GetAreaFocusStat()
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<FV> resultModel = new ResultModel<FV>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Image/AreaFocusStat";
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out content, _outputmsg);
			Root<FV> root = strResXml.JsonDeserializeObject<Root<FV>>();
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			return resultModel;
		}
	}

	/// <summary>
	/// GETs the image enhancement settings. Its text rewriting is reversed by SetEnhance.
	/// </summary>
	public ResultModel<ImageEnhanceInfo> GetEnhance()
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<ImageEnhanceInfo> resultModel = new ResultModel<ImageEnhanceInfo>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Image/Enhance";
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out content, _outputmsg);
			// Every 2D and 3D in the raw text, not only key names, is rewritten to I2D and I3D
			// before deserializing. The rewritten text is also what gets logged below.
			strResXml = strResXml.Replace("2D", "I2D").Replace("3D", "I3D");
			Root<ImageEnhanceInfo> root = strResXml.JsonDeserializeObject<Root<ImageEnhanceInfo>>();
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			return resultModel;
		}
	}

	/// <summary>
	/// Serializes the settings, turns I2D and I3D back into 2D and 3D, and PUTs the result to the
	/// same Enhance resource that GetEnhance reads.
	/// </summary>
	public ResultModel<string> SetEnhance(ImageEnhanceInfo imageEnhanceInfo)
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Image/Enhance";
			string text = imageEnhanceInfo.ToJson().Replace("I2D", "2D").Replace("I3D", "3D");
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "PUT", text, contentType, out content, _outputmsg);
			Root<string> root = strResXml.JsonDeserializeObject<Root<string>>();
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			return resultModel;
		}
	}

	/// <summary>
	/// PUTs an enable switch to the ICR resource: ColorCard true sends Enable 1, and false sends
	/// Enable 0.
	/// </summary>
	public ResultModel<string> ControlICRMode(bool ColorCard)
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<string> resultModel = new ResultModel<string>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Image/ICR";
			EnableSwitch enableSwitch = new EnableSwitch();
			if (ColorCard)
			{
				enableSwitch.Enable = 1;
			}
			else
			{
				enableSwitch.Enable = 0;
			}
			string JsonstrData = enableSwitch.ToJson();
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "PUT", JsonstrData, contentType, out content, _outputmsg);
			Root<string> root = strResXml.JsonDeserializeObject<Root<string>>();
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			return resultModel;
		}
	}

	/// <summary>
	/// 关闭水印
	/// </summary>
	public ResultModel<string> SetOSDClose()
	{
		ResultModel<string> resultModel = new ResultModel<string>();
		string text = string.Empty;
		string content = string.Empty;
		ResultModel<OSDContentInfo> osdInfo;
		OSDContentInfo osdContent;
		string url;
		string JsonstrData;
		try
		{
			// Reads the current OSD contents first so that the write below sends back the full set
			// with only the Enabled flags changed.
			osdInfo = GetOSDInfo();
			if (!osdInfo.Result)
			{
				resultModel.SetError(osdInfo.Message);
				return resultModel;
			}
			osdContent = osdInfo.Data;
			if (osdContent == null)
			{
				resultModel.SetError("OSDContentInfo对象为null");
				return resultModel;
			}
			// Every entry is disabled. A null ContentList throws here, and the catch block turns
			// it into an error result.
			osdContent.ContentList.ForEach(delegate(ContentList x)
			{
				x.Enabled = 0;
			});
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			// The {0} inside the interpolated string formats the constant 0, so this is the same
			// channel 0 URL that GetOSDInfo reads.
			url = $"http://{_strIP}/LAPI/V1.0/Channels/{0}/Media/OSDs/Contents";
			JsonstrData = osdContent.ToJson();
			text = WebApiFunc.Request(url, _userName, _pwd, "PUT", JsonstrData, contentType, out content, _outputmsg);
			// An empty response body reports the content text filled in by the request alongside
			// the error.
			if (string.IsNullOrEmpty(text))
			{
				resultModel.SetError("Response为null:" + content);
				return resultModel;
			}
			Root<string> root = new Root<string>();
			root = text.JsonDeserializeObject<Root<string>>();
			if (root == null)
			{
				resultModel.SetError("JsonDeserialize Object null:");
				return resultModel;
			}
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(text);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(text, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
		}
		catch (Exception ex)
		{
			// The exception is also passed to ErrorFunc through LogError when a handler is set.
			resultModel.SetError(ex.Message);
			this.LogError(ex);
		}
		return resultModel;
	}

	/// <summary>
	/// GETs the channel 0 OSD contents and returns them as OSDContentInfo. An empty body or an
	/// unparseable response is reported as an error before the status code is checked.
	/// </summary>
	private ResultModel<OSDContentInfo> GetOSDInfo()
	{
		string strResXml = string.Empty;
		string content = string.Empty;
		ResultModel<OSDContentInfo> resultModel = new ResultModel<OSDContentInfo>();
		try
		{
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			string url = $"http://{_strIP}/LAPI/V1.0/Channels/0/Media/OSDs/Contents";
			strResXml = WebApiFunc.Request(url, _userName, _pwd, "GET", "", contentType, out content, _outputmsg);
			if (string.IsNullOrEmpty(strResXml))
			{
				// On an empty body, the error text is whatever the request placed in content.
				resultModel.SetError(content);
				return resultModel;
			}
			Root<OSDContentInfo> root = strResXml.JsonDeserializeObject<Root<OSDContentInfo>>();
			if (root == null)
			{
				resultModel.SetError("GetOSDInfo:JsonDeserialize Object NULL.");
				return resultModel;
			}
			_outputmsg?.OutputMsgToDlg("Result is as follows: ");
			// StatusCode 0 is success, and its Data may still be null; SetOSDClose checks for
			// that.
			if (root.Response.StatusCode == 0)
			{
				_outputmsg?.OutputMsgToDlg(strResXml);
				resultModel.SetData(root.Response.Data);
			}
			else
			{
				_outputmsg?.OutputMsgToDlg(strResXml, ColorType.Red);
				resultModel.SetError(root.Response.StatusString);
			}
			_outputmsg?.OutputMsgToDlg("*******************************************************************************", ColorType.Gray);
			return resultModel;
		}
		catch (Exception ex)
		{
			resultModel.SetError(ex.Message);
			this.LogError(ex);
			return resultModel;
		}
	}
}
