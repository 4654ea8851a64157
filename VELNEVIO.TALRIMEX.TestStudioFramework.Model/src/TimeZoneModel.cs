/*
 * Time zone option with separate strings for setting and reading. The constructor takes setValue,
 * getValue, key in that order, unlike the property order.
 */
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class TimeZoneModel : VELNEVIOViewModelBase
    {
        public TimeZoneModel(string setValue, string getValue, string key)
        {
            this.Key = key;
            GetValue = getValue;
            SetValue = setValue;
        }
        public string Key { get; set; }
        public string GetValue { get; set; }
        public string SetValue { get; set; }
    }
}
