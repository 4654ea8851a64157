/*
 * Holds one lens entry: an integer type and a string key.
 */
using System;


namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class LensInfos
    {
        public int Type { set; get; }
        /// <summary>
        /// 镜头名称
        /// </summary>
        public string Key { set; get; }
    }
}
