/*
 * A video player for one unit under test that adds behaviour to a few of the base class's
 * connection lifecycle hooks. On disconnect it closes and releases the telnet port of the matching
 * board. After a successful login it reads the device serial number. The other hooks just return
 * true.
 */
using System;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.WinFormControls;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Functions
{
    public class VideoPlayerF14 : VideoPlayerBL
    {
        public VideoPlayerF14(IPCControler controler, string magnetId, int uutid, WinformPictureBox realPlay)
            : base(controler, magnetId, uutid, realPlay)
        {

        }
        protected override bool AfterConnecting()
        {
            return true;
        }

        protected override bool AfterDisconnected()
        {
            // UUTID is 1-based, so unit 1 uses list entry 0.
            CBoard board = Global.Instance.VideoControlModelList[UUTID - 1].testBoard;
            try
            {
                board.m_TelnetPort?.Close();
            }
            catch (Exception)
            {
                // A failing Close is ignored, so disconnecting still succeeds.
                ;
            }
            finally
            {
                // The port is cleared even when Close throws, so the board never keeps the old
                // port object.
                board.m_TelnetPort = null;
            }

            return true;
        }

        protected override bool AfterLoginFail()
        {
            return true;
        }

        protected override bool AfterLoginOK()
        {
            // 登录成功后读取序列号，供条码校验项与BOM编码比对
            var info = new IPCLapiHelper(IPCControler.IP, Global.Instance.Username, Global.Instance.Password).GetDeviceInfo();
            IsGetSerialNumber = info.Result;
            // On failure the serial number is empty, and IsGetSerialNumber being false tells
            // callers it was not read.
            SerialNumber = info.Result ? info.Data.SerialNumber : string.Empty;
            return true;
        }

        protected override bool AfterRealPlayFail()
        {
            return true;
        }

        protected override bool AfterRealPlayOK()
        {
            return true;
        }
    }
}
