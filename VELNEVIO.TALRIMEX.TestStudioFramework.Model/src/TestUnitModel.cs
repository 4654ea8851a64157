/*
 * Test unit entry of key, value and enabled flag, all set by the constructor and settable
 * afterwards.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class TestUnitModel
    {
        public TestUnitModel(string key,string value,bool isEnable)
        {
            this.Key = key;
            this.Value = value;
            IsEnable = isEnable;
        }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsEnable { get; set; }
    }
}
