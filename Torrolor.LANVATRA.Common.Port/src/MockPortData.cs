/*
 * Holds one scripted exchange for a mock port: a command test, by exact text, by regex or both,
 * and a list of replies handed out in turn.
 */
using VELNEVIO.ATSProject.Common.Port;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Torrolor.LANVATRA.Common.Port
{
    public class MockPortData
    {
        public string SendMessage { get; set; } = string.Empty;

        public List<string> Receives = new List<string>();
        public string RegexString { get; set; } = string.Empty;

        public int Index { get; private set; }

        /// <summary>
        /// Cycles round robin: with three replies, calls return items 0, 1, 2, then 0 again; an
        /// empty list throws.
        /// </summary>
        public string GetReceive()
        {
            var str = Receives[Index++];
            if (Index == Receives.Count)
            {
                Index = 0;
            }
            return str;
        }

        public void ResetIndex()
        {
            Index = 0;
        }

        public bool Check(string value)
        {
            // With both fields empty, the final branch runs: an empty command equals SendMessage
            // and any other command matches the empty pattern, so the entry accepts every non-null
            // command.
            if (!string.IsNullOrEmpty(SendMessage) && string.IsNullOrEmpty(RegexString))
            {
                return SendMessage.Equals(value);
            }
            else if (!string.IsNullOrEmpty(RegexString) && string.IsNullOrEmpty(SendMessage))
            {
                return Regex.IsMatch(value, RegexString);
            }
            else
            {
                if (SendMessage.Equals(value))
                {
                    return true;
                }
                else
                {
                    return Regex.IsMatch(value, RegexString);
                }
            }
        }
    }
}
