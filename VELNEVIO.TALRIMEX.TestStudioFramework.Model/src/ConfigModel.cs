/*
 * Holds one configuration entry, a key and a value, with enable and encrypt flags. Omitting the
 * constructor's last argument leaves Encrypt false.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class ConfigModel
    {
        public ConfigModel(string key, string value,bool isEnable, bool emcrypt=false)
        {
            this.Key = key;
            this.Value = value;
            this.Encrypt = emcrypt;
            this.IsEnable = isEnable;
        }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool Encrypt { get; set; }
        public bool IsEnable { get; set; }

    }
}
