/*
 * Defines string names for hotkey actions and keys. The two token constants are format strings, so
 * string.Format(HotKeyDownEventToken, "Q") gives HotKeyDownEventToken_Q.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class HotKeyEvents
    {
        public const string FullScreen = "FullScreen";
        /// <summary>
        /// Fill the {0} placeholder with string.Format; used as-is, the braces stay in the token.
        /// </summary>
        public const string HotKeyDownEventToken = "HotKeyDownEventToken_{0}";
        public const string HotKeyUpEventToken = "HotKeyUpEventToken_{0}";
        public const string Success = "Success";
        public const string FocusFar = "FocusFar";
        public const string FocusNear = "FocusNear";
        public const string AutoZoom = "AutoZoom";
        public const string CheckPicture = "CheckPicture";
        public const string MaxScreen = "MaxScreen";
        public const string PTZUp = "PTZUp";
        public const string PTZDown = "PTZDown";
        public const string PTZLeft = "PTZLeft";
        public const string PTZRight = "PTZRight";
        public const string Q = "Q";
        public const string W = "W";
        public const string E = "E";
        public const string R = "R";
        public const string Ctrl = "Ctrl";
    }
}
