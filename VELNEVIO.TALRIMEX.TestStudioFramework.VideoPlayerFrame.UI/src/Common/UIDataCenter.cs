/*
 * Provides two settable values, a video player init object and a magnet ID string, on a class
 * derived from Singleton<UIDataCenter>.
 */
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Common
{
    public class UIDataCenter : Singleton<UIDataCenter>
    {
        public IVideoPlayerInit VideoPlayerInit
        {
            get; set;
        }


        public string MagnetID
        {
            get;
            set;
        }
    }
}
