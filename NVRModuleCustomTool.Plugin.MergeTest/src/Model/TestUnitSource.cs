/*
 * Holds two lists of key/value entries, one for upgrade test units and one for customized test
 * units; both are created empty with the object, so neither starts out null.
 */
using System.Collections.Generic;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class TestUnitSource
    {
        public List<KeyValueModel> UpgradeTestUnits = new List<KeyValueModel>();

        public List<KeyValueModel> CustomizedTestUnits = new List<KeyValueModel>();
    }
}
