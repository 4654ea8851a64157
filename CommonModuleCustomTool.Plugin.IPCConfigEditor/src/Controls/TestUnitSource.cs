/*
 * Holds one mutable list of test unit names, created empty with each instance.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Model
{
    public class TestUnitSource
    {
        public List<string> TestUnitName = new List<string>();
    }
}
