/*
 * Derives per-unit IP addresses from format strings and builds two regexes. TrueRegex matches only
 * this unit's network board address. ErrorRegex matches the address of any other unit numbered 0
 * to maxCount.
 */
using System.Text;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class TestBoardIPData
    {
        public string IP { get; set; }
        public string NetworkBoardIP { get; set; }
        public string NetworkBoardName { get; set; }
        public string TrueRegex { get; set; }
        public string ErrorRegex { get; set; }
        public bool Ignore { get; set; } = false;
        public TestBoardIPData()
        {
            
        }
        public TestBoardIPData(string ipFormat, string networkBoardIPFormat,int uutID, int maxCount)
        {
            IP = string.Format(ipFormat, uutID);
            NetworkBoardIP = string.Format(networkBoardIPFormat, uutID);
            NetworkBoardName = NetworkBoardIP;
            TrueRegex = $"^{NetworkBoardName}$";
            var strBuilder = new StringBuilder();
            for (int i = 0; i <= maxCount; i++)
            {
                if (i == uutID)
                    continue;
                strBuilder.Append($"^{string.Format(networkBoardIPFormat, i)}$");
                strBuilder.Append("|");
            }
            // This drops the trailing '|'. When no other unit is in range the builder is empty
            // and the regex matches nothing.
            ErrorRegex = strBuilder.Length > 0 ? strBuilder.ToString().Substring(0,strBuilder.Length-1) : "(?!)";
        }
        /// <summary>
        /// The default formats put the unit number in the third octet.
        /// </summary>
        public TestBoardIPData(int uutID, int maxCount) : this("192.168.{0}.12", "192.168.{0}.1", uutID, maxCount)
        {
        }
    }
}
