/*
 * Plain settable properties that describe the current test setup. A new instance already has a
 * scheme ID, a scheme version, a project name and an empty, non-null unit list.
 */
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using System;
using System.Collections.Generic;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Model
{
    public class SysInfoModel : VELNEVIOViewModelBase
    {
        public string ID { get; set; }

        public string SCHEMEID { get; set; } = "1";

        public string TestBarCode { get; set; }


        public string SCHEMEVERSION { get; set; } = "7";

        public string TaskCode { get; set; }

        public string SensorCode { get; set; }

        public string LensCode { get; set; }

        public List<string> TestUnits { get; set; }= new List<string>();

        public string TPSName { get; set; } = "未知工程";

        /// <summary>
        /// The SN test unit accepts a device only when its serial number contains this value.
        /// </summary>
        public string Bom { get; set; }

        public string USER { get; set; }

        public bool IsInternalTestServer { get; set; }

        public int CMId { get; set; }

        public DateTime LastUpdate { get; set; }
    }
}
