/*
 * Key/value pair whose properties store their values through the VELNEVIOViewModelBase GetValue
 * and SetValue helpers rather than backing fields.
 */
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class KeyValueModel : VELNEVIOViewModelBase
    {
        public KeyValueModel(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
        public string Key { get => GetValue<string>(() => Key); set => SetValue(() => Key, value); }
        public string Value { get => GetValue<string>(() => Value); set => SetValue(() => Value, value); }
    }
}
