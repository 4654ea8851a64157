namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// key-value的Model
    /// </summary>
    public class KeyValueModel
    {
        /// <summary>
        /// key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// value
        /// </summary>
        public string Value { get; set; }
    }
}
