/*
 * Language option pairing a key and a display value with a long Enum code. Unlike KeyValueModel,
 * it uses plain auto-properties.
 */
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class LanguageModel : VELNEVIOViewModelBase
    {
        public LanguageModel(string key,string value,long enumeration)
        {
            this.Key = key;
            Value = value;
            this.Enum = enumeration;
        }
        public string Key { get; set; }
        public string Value { get; set; }
        public long Enum { get; set; }
    }
}
