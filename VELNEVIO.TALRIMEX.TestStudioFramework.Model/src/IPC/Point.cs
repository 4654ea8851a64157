/*
 * An integer X and Y pair used for metering area corners.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 点
    /// </summary>
    public class Point
    {
        public int X { set; get; }
        public int Y { set; get; }
    }

}
