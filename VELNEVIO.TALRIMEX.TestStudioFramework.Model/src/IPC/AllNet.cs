/*
 * Wraps a single integer Enabled switch in a class of its own.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class AllNet
    {
        /// <summary>
        /// 1表示开启，0表示关闭
        /// </summary>
        public int Enabled { get; set; }
    }
}
