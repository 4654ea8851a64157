/*
 * Holds a list of test unit name strings in one public field.
 */
using System.Collections.Generic;

namespace NVRModuleCustomTool.Plugin.ConfigEditor.Controls
{
    public class TestUnitSource
    {
        public List<string> TestUnitName = new List<string>();
    }
}
