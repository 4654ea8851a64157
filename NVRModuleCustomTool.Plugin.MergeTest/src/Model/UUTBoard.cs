/*
 * Adds to CBoard the IsNeedSoftwareUpdate flag, true by default, which the upgrade test units read
 * and set.
 */
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class UUTBoard : CBoard
    {
        /// <summary>
        /// 升级前是否需要做软件升级
        /// </summary>
        public Boolean IsNeedSoftwareUpdate { get; set; } = true;
    }
}
