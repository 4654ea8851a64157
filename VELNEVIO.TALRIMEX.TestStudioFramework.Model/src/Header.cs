/*
 * Parses an HTTP Digest authorization header. It strips the quotes and the word Digest, splits the
 * rest on commas and copies each recognised key=value part into the matching property. Unknown
 * keys and parts without '=' are ignored. ToString rebuilds a Digest header from the stored
 * fields.
 */
using Torrolor.LANVATRA.Frame.Utility.Encrypt;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class Header
    {
        public Header() { }
        public Header(string header, string method)
        {
            var header1 = header.Replace("\"", string.Empty);
            header1 = header1.Replace("Digest", string.Empty).Trim();

            var keys = header1.Split(',');
            foreach (var key in keys)
            {
                // Splits at the first '=' only, so padded values stay whole. For example,
                // nonce=ab== gives key nonce and value ab==.
                var pos = key.IndexOf("=", System.StringComparison.Ordinal);
                if (pos < 0) continue;
                var k = key.Substring(0, pos).Trim();
                var v = key.Substring(pos + 1).Trim();

                switch (k)
                {
                    case "username": UserName = v; break;
                    case "realm": Realm = v; break;
                    case "nonce": Nonce = v; break;
                    case "uri": Uri = v; break;
                    case "qop": Qop = v; break;
                    case "algorithm": Algorithm = v; break;
                    case "response": Response = v; break;
                    case "method": Method = v; break;
                }
            }

            // The method argument is used only when the header itself carried no method key.
            if (string.IsNullOrEmpty(Method)) Method = method;
        }

        public string Nonce { get; set; }
        public string Realm { get; set; }
        public string Uri { get; set; }
        public string Response { get; set; }
        public string Method { get; set; }
        public string UserName = "admin@torrolor.com";
        public string Qop { get; set; }
        public string Algorithm { get; set; }
        public string Cnonce = "0";
        public string NounceCounter = "00000001";

        public override string ToString()
        {
            // Always writes algorithm MD5 and qop auth, whatever the Algorithm and Qop properties
            // hold. Response is written as stored, because nothing in this class computes it.
            return "Digest username=\"" + UserName
                + "\", realm=\"" + Realm + "\",nonce=\"" + Nonce + "\",uri=\"" + Uri
                + "\",algorithm=MD5,qop=\"auth\",response=\"" + Response
                + "\",cnonce=\"" + Cnonce + "\",nc=" + NounceCounter;
        }
    }
}
