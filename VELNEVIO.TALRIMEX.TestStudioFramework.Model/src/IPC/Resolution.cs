/*
 * Integer height and width, used by video encode and mode settings.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class Resolution
    {
        public int Height { set; get; }
        public int Width { set; get; }
    }
}
