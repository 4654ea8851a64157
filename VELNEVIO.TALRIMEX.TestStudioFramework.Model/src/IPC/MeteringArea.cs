/*
 * A metering region given by two corner points, embedded in metering settings with mode,
 * brightness and hold-time integers.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class MeteringArea
    {
        public Point TopLeft { set; get; }

        public Point BottomRight { set; get; }
    }


    public class MeteringInfo
    {
        public int Mode { set; get; }

        public int RefBrightness { set; get; }

        public int HoldTime { set; get; }

        public MeteringArea Area { set; get; }
    }
}
