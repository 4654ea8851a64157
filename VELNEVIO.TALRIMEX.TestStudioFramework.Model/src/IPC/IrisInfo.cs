/*
 * Holds a current iris value with its minimum and maximum, all integers.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 光圈
    /// </summary>
    public class IrisInfo
    {
        public int Iris { set; get; }

        public int MinIris { set; get; }

        public int MaxIris { set; get; }
    }
}
