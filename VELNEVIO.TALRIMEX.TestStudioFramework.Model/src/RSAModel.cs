/*
 * Carries an RSA key with its timestamp and validity term, all as strings.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class RSAModel
    {
        public string RsaKey { get; set; }

        public string TimeStamp { get; set; }

        public string ValidTerm { get; set; }
    }
}
