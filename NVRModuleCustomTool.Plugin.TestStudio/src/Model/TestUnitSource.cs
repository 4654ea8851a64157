/*
 * Holds two separately kept lists of KeyValueModel test-unit entries, both starting empty.
 */
using System.Collections.Generic;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.Model
{
    public class TestUnitSource
    {
        public List<KeyValueModel> UpgradeTestUnits = new List<KeyValueModel>();

        public List<KeyValueModel> CustomizedTestUnits = new List<KeyValueModel>();
    }
}
