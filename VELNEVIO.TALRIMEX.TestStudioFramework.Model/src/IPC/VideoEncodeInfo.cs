/*
 * Integer encoding parameters for one stream, with dimensions held both in a nested Resolution and
 * as top-level Width and Height.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class VideoEncodeInfo
    {
        public int EncodeFormat { set; get; }

        public Resolution Resolution { set; get;}

        /// <summary>
        /// Separate from Resolution; nothing here keeps the two in sync.
        /// </summary>
        public int Width { set; get; }

        public int Height { set; get; }

        public int Bitrate { set; get; }

        public int BitrateType { set; get; }

        public int FrameRate { set; get; }

        public int GOPType { set; get; }

        public int IFrameInterval { set; get; }

        public int ImageQuality { set; get; }

        public int SmoothLevel { set; get; }

        public int SVCMode { set; get; }

        public int SmartEncodeMode { set; get; }
    }
}
