/*
 * Pairs a Resolution with an integer frame rate.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class VideoModeInfo
    {
        public Resolution Resolution { set; get; }
        public int FrameRate { set; get; }
    }
}
