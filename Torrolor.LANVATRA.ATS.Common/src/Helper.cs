/*
 * Drives a device under test over its command port and records sub-item results on the platform.
 * EnterEquipmentMode brings the unit to a prompt containing "ment", logging in first when a login
 * prompt appears. SendCmdAndMatch sends one command and reads a result word from the reply by
 * regex. On a mismatch it passes the raw reply to SaveByLines, which stores it as chunked
 * sub-items. GetValueByKey is a separate lookup over key/value items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Model;
using VELNEVIO.ATSProject.Common.Port;

namespace Torrolor.LANVATRA.ATS.Common
{
    public class Helper
    {
       

        #region 进入标记模式
        public bool EnterEquipmentMode(PlatformInput platformInput, DeviceCommunicationInput deviceCommunicationInput)
        {
            // A CR that draws "ment" within 3 seconds means the unit is already in the mode, and
            // the empty branch falls through to return true. Otherwise the code logs in if needed
            // and starts the mode.
            string strBuffer = string.Empty;
            //single wait
            if (-1 != deviceCommunicationInput.UUTCmdPort.SendAndReceive("\r", "ment", out strBuffer, new TimeSpan(0, 0, 3), new TimeSpan(0), "warm backup")) { }
            else
            {
                //login
                deviceCommunicationInput.UUTCmdPort.SendCmd("\r\r", new TimeSpan(0));
                // Two CRs wake the console. A reply containing "oot" within 5 seconds skips the
                // login. If it does not come, the login: check below waits another 5 seconds.
                if (0 == deviceCommunicationInput.UUTCmdPort.WaitReply("oot", out strBuffer, new TimeSpan(0, 0, 5)))
                {
                    //get to and test the equipment
                    deviceCommunicationInput.UUTCmdPort.SendCmd("_hide box\r", new TimeSpan(0));
                    // Starting the test may take long, so the wait is 2 minutes 40 seconds. Any of
                    // the four spellings listed in the pattern counts as success.
                    if (-1 == deviceCommunicationInput.UUTCmdPort.WaitReply("EQUIPMENT_TEST_OK|_TEST_OK|equipment_test_ok|_test_ok", out strBuffer, new TimeSpan(0, 2, 40)))
                    {
                        platformInput.SaveSubItem("Item", 1, "Get testUnit mode test:Find keyword(TEST_OK) error", "FAIL", 1);
                        return false;
                    }
                    //redirect to "ment" mode
                    if (-1 == deviceCommunicationInput.UUTCmdPort.SendAndReceive("\r", "ment", out strBuffer, new TimeSpan(0, 0, 5), new TimeSpan(0), "warm backup"))
                    {
                        // Once the test reports OK, a CR must bring back the "ment" prompt within
                        // 5 seconds.
                        platformInput.SaveSubItem("Item", 1, "Get testUnit mode test:From 'ment' mode Fail", "FAIL", 1);
                        return false;
                    }
                }
                else if (0 == deviceCommunicationInput.UUTCmdPort.WaitReply("login:", out strBuffer, new TimeSpan(0, 0, 5)))
                {
                    // Sends the user name, then the password, waiting for the password prompt and
                    // then for the "oot" prompt. After that, the steps repeat those of the
                    // logged-in branch.
                    deviceCommunicationInput.UUTCmdPort.SendAndReceive("root\r", "word:", out strBuffer, new TimeSpan(0, 0, 5), new TimeSpan(0), "warm backup");
                    deviceCommunicationInput.UUTCmdPort.SendAndReceive("torrolor\r", "oot", out strBuffer, new TimeSpan(0, 0, 5), new TimeSpan(0), "warm backup");
                    //get to and test the equipment
                    deviceCommunicationInput.UUTCmdPort.SendCmd("_hide box\r", new TimeSpan(0));
                    if (-1 == deviceCommunicationInput.UUTCmdPort.WaitReply("EQUIPMENT_TEST_OK|_TEST_OK|equipment_test_ok|_test_ok", out strBuffer, new TimeSpan(0, 2, 40)))
                    {
                        platformInput.SaveSubItem("Item", 1, "Get testUnit mode test:Find keyword(TEST_OK) error", "FAIL", 1);
                        return false;
                    }
                    //redirect to "ment" mode
                    if (-1 == deviceCommunicationInput.UUTCmdPort.SendAndReceive("\r", "ment", out strBuffer, new TimeSpan(0, 0, 5), new TimeSpan(0), "warm backup"))
                    {
                        platformInput.SaveSubItem("Item", 1, "Get testUnit mode test:From 'ment' mode Fail", "FAIL", 1);
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion


        #region 通过key读取value
        /// <summary>
        ///  通过key读取value
        /// </summary>
        public string GetValueByKey(List<Item> lst, string key)
        {
            string strValue = string.Empty;

            // Keys match case-insensitively under the current culture, so "Port" and "PORT" both
            // match "port".
            List<string> _cmdChooses = lst.Where(x => x.key.Equals(key, StringComparison.CurrentCultureIgnoreCase)).Select(x => x.value).ToList<string>();

            // Both zero matches and a duplicated key give an empty string, so a caller cannot tell
            // a missing key from an ambiguous one.
            if (1 != _cmdChooses.Count)
                return strValue;

            strValue = _cmdChooses[0];
            return strValue;
        }
        #endregion

        #region 发送命令，匹配结果
        /// <summary>
        /// 发送命令，匹配正则表达式，
        /// </summary>
        /// <param name="platformInput">平台基类</param>
        /// <param name="cmdPort">串口对象</param>
        /// <param name="strCmd">发送的命令</param>
        /// <param name="strItemNameForSave">保存Item List中ItemName列的字符串</param>
        /// <param name="isSaveBuffer">是否保存中间的结果，用于错误查找</param>
        /// <param name="nTimeOut">超时时长</param>
        /// <param name="strRegex">正则表达式字符串</param>
        /// <param name="strResult">需要的结果</param>
        public ResultCommonModel SendCmdAndMatch(PlatformInput platformInput, IDllATSPort cmdPort,
           string strCmd, string strItemNameForSave, int nTimeOut = 30, bool isSaveBuffer = true, string strRegex = @"test\s*result\s*:\s*(\w+)", string strResult = "pass")
        {
            ResultCommonModel retValue = new ResultCommonModel(false);

            //发送测试命令获取返回值
            string strBuffer = string.Empty;
            // The reply is read until "$$" appears, with each $ escaped in the pattern. nTimeOut
            // is in seconds, and -1 is treated as no terminator before the timeout.
            if (-1 == cmdPort.SendAndReceive(strCmd, @"\$\$", out strBuffer, new TimeSpan(0, 0, nTimeOut), new TimeSpan(0), "warm backup"))
            {
                platformInput.SaveSubItem("Item", 1, strItemNameForSave + ":No Response", "FAIL", 1);
                retValue = new ResultCommonModel(false, strBuffer, "命令无响应");
                return retValue;
            }

            //正则表达式匹配
            Regex reg = new Regex(strRegex);
            // Only the first match is used. A pattern without a capture group leaves group 1
            // empty, so the comparison below fails.
            Match mtc = reg.Match(strBuffer);
            if (!mtc.Success)
            {
                platformInput.SaveSubItem("Item", 1, strItemNameForSave + ":Regular Search Error", "FAIL", 1);
                retValue = new ResultCommonModel(false, strBuffer, "正则匹配失败");
                return retValue;
            }

            //取出结果，判断测试结果
            if (!mtc.Groups[1].ToString().ToLower().Equals(strResult))
            {
                //把单步执行线索保存到csv，用于错误分析
                if (isSaveBuffer)
                    SaveByLines(platformInput, strBuffer);

                platformInput.SaveSubItem("Item", 1, string.Format("{0}:Find '{1}' Error", strItemNameForSave, strResult), "FAIL", 1);
                retValue = new ResultCommonModel(false, strBuffer, "关键字匹配失败");
                return retValue;
            }
            // Reached only when the lowercased group 1 equals strResult, so strResult must be
            // lowercase. For example, "test result: PASS" captures "PASS", which becomes "pass"
            // and equals the default.
            retValue = new ResultCommonModel(true, strBuffer, "");
            return retValue;
        }
        #endregion

        #region 按行保存数据结果
        /// <summary>
        /// 按行保存数据结果
        /// </summary>
        /// <param name="platformInput">平台基类</param>
        /// <param name="strBuffer">需要保存的字符串</param>
        public void SaveByLines(PlatformInput platformInput, string strBuffer)
        {
            try
            {
                // The slice runs from just after the first "@" to the start of "test result". For
                // "@ab\ntest result", nStart is 0, nEnd is 3, and Substring(1, 3) gives "ab\n".
                // Without "@" the slice starts at 0. Without "test result" the length turns
                // negative, and the exception is logged below.
                int nStart = strBuffer.IndexOf("@");
                int nEnd = strBuffer.IndexOf("test result") - 1;

                string str = strBuffer.Substring(nStart + 1, nEnd - nStart);
                string _strResult = string.Empty;
                // Each match starts at a non-whitespace character and runs to the next \r, so
                // blank lines and leading indentation are dropped.
                Regex rex = new Regex(@"\S[^\r]*");
                foreach (Match ms in rex.Matches(str))
                {
                    // A chunk is saved when adding the next line would pass 250 characters. A
                    // single longer line still forms an oversized chunk of its own.
                    if ((_strResult.Length + ms.ToString().Length) > 250)
                    {
                        platformInput.SaveSubItem("Item", 0, _strResult, "result", 0);
                        _strResult = (ms.ToString() + "\r\n");
                    }
                    else
                    {
                        _strResult = _strResult + ms.ToString() + "\r\n";
                    }
                }
                if (_strResult != string.Empty)
                {
                    // Earlier chunks are saved with status "result" and the last with "SUCCESS".
                    // An empty slice saves placeholder text instead.
                    platformInput.SaveSubItem("Item", 0, _strResult, "SUCCESS", 0);
                }
                else
                {
                    platformInput.SaveSubItem("Item", 0, "strBuffer is null", "SUCCESS", 0);
                }
            }
            catch (Exception ex)
            {
                //写入本地日志，以备查看
                platformInput.OutputToDebug("SaveByLines Exception:" + ex.ToString(), ColorType.Red);
            }
        }
        #endregion
    }
}
