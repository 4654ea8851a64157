/*
 * A single integer switch wrapped in a class of its own.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class WholeNet
    {
        /// <summary>
        /// 全局网口自适应使能开关，0:网口自适应关
        /// </summary>
        public int Enable { set; get; }
    }
}
