using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torrolor.LANVATRA.ATS.Common;
using Torrolor.LANVATRA.Common.AppSFC;
using Torrolor.LANVATRA.Common.Model;
using Xunit;

namespace FactoryTestTool.Tests.Ats
{
    public class SfcFileAndXmlTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ats-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public void Dispose()
        {
            // The folder may never have been created, for example when a test fails before
            // writing, hence the check.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        [Fact]
        public void CreateXML_WritesTheResultFile()
        {
            var sfc = new SFCFunction("UCA3H_Server", dir);
            var input = new SFCFunctionInputModel { Barcode = "SN001", Taskcode = "T01", Project = "P1", IsOK = "true", ResultInfo = "all pass" };
            input.AppendList["MAC"] = "021122AABBCC";
            string file = Path.Combine(dir, "result.xml");

            Assert.True(sfc.CreateXML(input, file).Result);
            var root = XDocument.Load(file).Root;
            Assert.Equal("ROOT", root.Name.LocalName);
            Assert.Equal("SN001", (string)root.Element("BARCODE"));
            Assert.Equal("P1", (string)root.Element("TSP"));
            // An AppendList entry becomes an element named by its key.
            Assert.Equal("021122AABBCC", (string)root.Element("MAC"));
            Assert.True(Directory.Exists(sfc.SFCFilePath));
        }

        [Fact]
        public void XmlHelper_ReadsTheConfigFile()
        {
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "config.xml");
            File.WriteAllText(file,
                "<Root><TestUnitList name=\"main\"><TestUnit type=\"Mac\" instance=\"CreateMacBasic\" describe=\"MAC\">" +
                "<Item key=\"mac\" value=\"021122AABBCC\" type=\"string\"/></TestUnit></TestUnitList></Root>");

            var config = new XmlHelper().GetConfig(file);

            var unit = config.TestUnitLists.Single().TestUnits.Single();
            Assert.Equal("main", config.TestUnitLists[0].Name);
            Assert.Equal("CreateMacBasic", unit.Instance);
            // The item key is "mac" but the lookup uses "MAC", so GetValueByKey is expected to
            // ignore case.
            Assert.Equal("021122AABBCC", new Helper().GetValueByKey(unit.Items, "MAC"));
            // A missing config file gives null rather than an exception.
            Assert.Null(new XmlHelper().GetConfig(Path.Combine(dir, "missing.xml")));
        }
    }
}
