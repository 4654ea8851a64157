/*
 * Models on-screen display areas as a counted list of entries, each with an index, an enable flag,
 * a rectangle and a list of type and value parameters. The rectangle uses its own TopLeft and
 * BotRight classes rather than the shared Point type, though each of them holds the same X and Y
 * integers.
 */
using System;
using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class BotRight
    {
        public int X { set; get; }
        public int Y { set; get; }
    }

    public class TopLeft
    {
        public int X { set; get; }
        public int Y { set; get; }
    }

    public class Area
    {
        public TopLeft TopLeft { set; get; }
        public BotRight BotRight { set; get; }
    }


    /// <summary>
    /// OSD区域信息
    /// </summary>
    public class OSDAreaInfo
    {
        /// <summary>
        /// Stored beside InfoOSD and not computed from it, so the count and the list length can
        /// differ.
        /// </summary>
        public int AreaNum { set; get; }
        public List<InfoOSD> InfoOSD { set; get; }
    }

    /// <summary>
    /// OSD信息
    /// </summary>
    public class InfoOSD
    {
        public int Index { set; get; }
        public int Enable { set; get; }
        public List<InfoParam> InfoParam { set; get; }
        public Area Area { set; get; }
    }

    /// <summary>
    /// OSD参数信息
    /// </summary>
    public class InfoParam
    {
        /// <summary>
        /// OSD信息类别
        /// </summary>
        public int InfoType { set; get; }

        /// <summary>
        /// 配置值
        /// </summary>
        public string Value { set; get; }
    }

}
