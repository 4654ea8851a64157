/*
 * Carries the SN argument passed to ISFC.GetActiveCode alongside PlatformInput.
 */
namespace Torrolor.LANVATRA.ATS.Model
{
    public class SFCGetActiveCodeInput
    {
        /// <summary>
        /// SN码
        /// </summary>
        public string SN { set; get; }
    }
}
