using System;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    /// <summary>
    /// Binds one log callback to a single unit id, so callers pass only text, colour and the
    /// line-break flag.
    /// </summary>
    public class OutputMsg
    {
        #region Properities

        Func<int, string, ColorType, bool,bool> _outputMsg { get; set; }

        int _uutId { get; set; }

        #endregion Properities

        #region Ctor

        public OutputMsg(Func<int, string ,ColorType, bool, bool> outputMsg, int uutId)
        {
            _outputMsg = outputMsg;
            _uutId = uutId;
        }

        /// <summary>
        /// With no callback nothing is written. Its result is discarded and this always returns
        /// true.
        /// </summary>
        public  bool OutputMsgToDlg(string msg,ColorType color = ColorType.Black,bool isLine = true)
        {
            _outputMsg?.Invoke(_uutId,msg, color, isLine);
            return true;
        }

        #endregion Ctor
    }
}
