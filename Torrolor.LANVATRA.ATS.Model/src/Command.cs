/*
 * Fixed device console text; most commands end with a carriage return to submit them, while
 * TEST_OK and strExpectChar are text to match, not send.
 */
namespace Torrolor.LANVATRA.ATS.Model
{
	public class Command
	{
		public const string strCmdEnter = "\r";
		public const string strCmdHideBox = "_hide box\r";
		public const string TEST_OK = "EQUIPMENT_TEST_OK|_TEST_OK|equipment_test_ok|_test_ok";

		public const string strIPCCmdRoot = "root\r";

		public const string strIPCCmdPassWd = "<password>\r";

		public const string strExpectChar = "warm backup";

		public const string strCmdMACGet = "test ethernet get mac\r";

		/// <summary>
		/// The {0} placeholder is filled with the MAC text, for example through string.Format,
		/// before sending.
		/// </summary>
		public const string strCmdMACSet = "test ethernet set mac {0}\r";
	}
}
