/*
 * Splits OSD text styling into a base part holding integer font, color, alpha and date and time
 * format codes, and an extended part holding alignment and margin.
 */
using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class OSDStyleInfo
    {
        public OSDStyleBase OSDStyleBase { set; get; }
        public OSDStyleExtend OSDStyleExtend { set; get; }
    }

    public class OSDStyleExtend
    {
        /// <summary>
        /// Holds several integer codes rather than a single value.
        /// </summary>
        public List<int> FontAlign { set; get; }
        public int Margin { set; get; }
    }

    public class OSDStyleBase
    {
        public int FontStyle { set; get; }
        public int FontSize { set; get; }
        public int FontType { set; get; }
        public int Color { set; get; }
        public int Alpha { set; get; }
        public int DateFormat { set; get; }
        public int TimeFormat { set; get; }
    }

}
