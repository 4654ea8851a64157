/*
 * Holds fixed texts to look for in device output: '|'-separated markers for test start and test
 * success, plus one further phrase.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    public class ExpectWords
    {

        public const string TEST_OK = @"EQUIPMENT_TEST_OK|_TEST_OK|equipment_test_ok|_test_ok|driver maintain cli";
        public const string TEST_START = @"EQUIPMENT_TEST_START|_TEST_START|equipment_test_start|_test_start";

        public const string strExpectChar = @"warm backup";
    }
}
